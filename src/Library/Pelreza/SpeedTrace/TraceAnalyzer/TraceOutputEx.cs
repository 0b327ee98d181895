/*
 * Pairs a trace output with the file path it was loaded from, exposing that path, its bare file
 * name and the wrapped output.
 */
using System.IO;

using Pelreza.LicenseManager64;

using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  public class TraceOutputEx : TraceOutput
  {
    readonly string _FullPath;
    readonly TraceOutput _TraceOutput;

    public TraceOutputEx(TraceOutput output, string fullPath)
    {
      _FullPath = fullPath;
      _TraceOutput = output;
    }


    public string FullPath
    {
      get
      {
        return _FullPath;
      }
    }


    public string ShortPath
    {
      get
      {
        // Strips the directories, so a full path of traces/run1.trace yields run1.trace.
        return System.IO.Path.GetFileName(FullPath);
      }
    }

    public TraceOutput TraceOutput
    {
      get
      {
        return _TraceOutput;
      }
    }
  }
}
