/*
 * Loads a trace agent configuration from XML only when the file's SchemaVersion equals
 * LatestVersion; any other version throws NotImplementedException. An XmlException raised inside
 * the try is shown in a message box, and the method then returns null, so callers must handle a
 * null result.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml; 
using System.IO; 
using System.Xml.Schema; 
using System.Xml.Serialization; 
using Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Migration
{
  [ComVisible(true)]
  public class TraceAgentConfigurationConverter
  {
    public static TraceAgentConfiguration LoadTraceAgentConfiguration( string fileName )
    {
      VersionInfo versionInfo = new VersionInfo(fileName);
      //check if latest configuration file
      if (versionInfo.SchemaVersion == LatestVersion)
      {
        TraceAgentConfiguration configuration = null;
        XmlSerializer serializer = new XmlSerializer(typeof(TraceAgentConfiguration));
        try
        {
          StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default);
          configuration = (TraceAgentConfiguration)serializer.Deserialize(reader.BaseStream);
          reader.Close();
        }
        catch (XmlException e)
        {
          MessageBox.Show(e.Message);
        }
        return configuration;
      }
      else
      {
        throw new NotImplementedException("Filter file version not supported.");
      }
    }

    /// <summary>
    /// The version is compared as an exact string, so "1.00" does not match "1.0".
    /// </summary>
    public static String LatestVersion = "1.0";
  }
}
