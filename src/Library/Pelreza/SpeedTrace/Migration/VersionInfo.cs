/*
 * Reads the schema and product version attributes from a SpeedTrace XML file and supplies the
 * running product's name and version strings. The constructor walks the elements in document order
 * until one has a non-empty SchemaVersion and takes ProductVersion from that same element. The
 * static members compute the executable and assembly versions on first use and keep them in static
 * fields.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.Runtime.InteropServices;


namespace Pelreza.SpeedTrace.Migration
{
  [ComVisible(true)]
  public class VersionInfo 
  {
    public VersionInfo(string FileName)
    {
      XmlTextReader textReader = new XmlTextReader(FileName);
      XmlValidatingReader reader = new XmlValidatingReader(textReader);

      textReader.Normalization = true; // normalizes white space and attribute values.
      textReader.WhitespaceHandling = WhitespaceHandling.None; // don't return whitespaces as separate nodes.

      reader = new XmlValidatingReader(textReader);
      reader.XmlResolver = null;
      try
      {
        string attributeValue = "";
        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            // A missing attribute gives null, which is turned into "" so the length test works;
            // the first element with a non-empty value wins.
            attributeValue = reader["SchemaVersion"] ?? "";
            if (attributeValue.Length > 0)
              break;
          }
        }
        SchemaVersion = attributeValue;
        // This is read while the reader still sits on the element that supplied SchemaVersion, so
        // both values come from one element.
        ProductVersion = reader["ProductVersion"];
      }
      catch (Exception e)
      {
        throw new Exception("Could not read TraceOutputTraceFilter or TraceOutputProject version info from file.", e);
      }
      finally
      {
        if (reader != null)
          reader.Close();

        // A file that parses but has no SchemaVersion on any element ends with this exception.
        if (this.SchemaVersion.Length == 0)
          throw new Exception("Could not read TraceOutputTraceFilter or TraceOutputProject version info from file.");
      }
    }

    public string SchemaVersion;
    public string ProductVersion;
    public static string SchemaVersionOutput_V1_1 = "1.1";
    public static string SchemaVersionOutput_V1_2 = "1.2";
    public static string SchemaVersionOutput_V1_3 = "1.3";
    public static string LatestVersionOfPreprocessingFilter = "1.1";
    public static string LatestVersionOfProject = "1.3";
    public static string LatestVersionOfOutput = "1.3";
    public static string LatestVersionOfTraceFilter = "1.3";
    public static string LatestVersionOfProfileFilter = "1.3";

    static string productVersion = null;
    static string productVersionMinMaj = null;
    static string productNameAndVersion = null;
    static string productNameAndBuildNumber = null;

    /// <summary>
    /// Example: output "2.1.5" gives (2*100+1)*100+5 = 20105, and the application "2.1" becomes
    /// "2.1.00", which gives 20100. Dividing both by 100 compares only major and minor (201 vs
    /// 201), so the result is 20105. Output from "2.2.0" gives 202 &gt; 201, and the method returns
    /// -20200; a negative result marks output newer than this application.
    /// </summary>
    public static int DoVersionCheck(TraceOutput traceOutput)
    {
      int outputProductVersion = ConvertVersionStringToInt(traceOutput.ProductVersion);
      int appProductVersion = ConvertVersionStringToInt(VersionInfo.VersionWithoutBuild + ".00");

      if (appProductVersion / 100 < outputProductVersion / 100)
        return -outputProductVersion;
      else
        return outputProductVersion;
    }

    private static int ConvertVersionStringToInt(string productVersion)
    {
      string[] versionParts = productVersion.Split(new char[] { '.' });

      // The string needs at least three dot-separated numeric parts, and each part after the first
      // must stay below 100 to keep the encoding unambiguous.
      return (Convert.ToInt32(versionParts[0]) * 100 + Convert.ToInt32(versionParts[1])) * 100 + Convert.ToInt32(versionParts[2]);
    }

    public static string GetProductVersion()
    {
      if (productVersion != null)
        return productVersion;

      string FullAppPath = System.Windows.Forms.Application.ExecutablePath;

      System.Diagnostics.FileVersionInfo FileVersion = 
        System.Diagnostics.FileVersionInfo.GetVersionInfo(FullAppPath);

      // This uses the executable's file version, while VersionWithoutBuild uses this library's
      // assembly version.
      productVersion = FileVersion.FileMajorPart + "." + FileVersion.FileMinorPart + "." + FileVersion.FileBuildPart;
      return productVersion;
    }

    public static string ProductName { 
      get { return string.Format("SpeedTrace"); } 
    }

    public static string VersionWithoutBuild
    {
      get
      {
        if (productVersionMinMaj != null)
          return productVersionMinMaj;

        Assembly myAssembly = Assembly.GetAssembly(typeof(VersionInfo));
        Version ver = myAssembly.GetName().Version;
        productVersionMinMaj = string.Format("{0}.{1}", ver.Major, ver.Minor);
        return productVersionMinMaj;
      }
    }

    public static string ProductNameAndVersion   
    { 
      get 
      {
        if (productNameAndVersion != null)
          return productNameAndVersion;
        productNameAndVersion = string.Format("{0} {1}", ProductName, VersionWithoutBuild);
        return productNameAndVersion;
      } 
      set 
      {
        // A value set here is returned from then on instead of the computed name and version.
        productNameAndVersion = value;
      }
    }

    public static string ProductNameAndBuildVersion
    {
      get
      {
        if (productNameAndBuildNumber != null)
          return productNameAndBuildNumber;
        productNameAndBuildNumber = string.Format("{0} {1}", ProductName, GetProductVersion());
        return productNameAndBuildNumber;
      }
    }
  }
}
