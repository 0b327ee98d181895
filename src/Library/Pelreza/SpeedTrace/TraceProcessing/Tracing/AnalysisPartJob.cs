/*
 * Plain data carrier: a trace file range, its starting time and thread, string limit, and result
 * tree.
 */
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
  public class AnalysisPartJob
  {
    public string FileName;
    public long StartPosition;

    public long EndPosition;

    public long StartHighTime;

    public uint StartThreadID;

    public long MaxStringLength;

    public AnalyzedData PartTree;

  }
}
