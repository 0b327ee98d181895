/*
 * Loads a trace filter XML file written in schema 1.1, 1.2 or 1.3 and returns it as the 1.3 object
 * model. LoadOutput first reads the file's SchemaVersion through VersionInfo. It then deserializes
 * the file with the XmlSerializer for the matching generated type. For 1.1 or 1.2 input it copies
 * each entry field by field into a fresh 1.3 filter built by CreateDefaultTraceFilter. A converted
 * filter therefore carries the latest schema version and the running executable's product version,
 * not the values stored in the old file.
 */
using System;
using System.Windows.Forms;
using System.IO; 
using System.Xml.Schema; 
using System.Xml.Serialization; 
 using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Migration
{
  [ComVisible(true)]
  public class FilterConverter
  {
    public static TraceFilterV1_3.TraceFilter LoadOutput(string fileName)
    {
      // VersionInfo opens and scans the file on its own before the serializer opens it again, and
      // throws if no element has a SchemaVersion attribute.
      VersionInfo versionInfo = new VersionInfo(fileName);
      if (versionInfo.SchemaVersion == "1.1")
      {
        TraceFilterV1_1.TraceFilter filter = null;
        XmlSerializer serializer = new XmlSerializer(typeof(TraceFilterV1_1.TraceFilter));
        StreamReader reader = new StreamReader(fileName);
        // The serializer is given the raw BaseStream, so the text decoding comes from the XML
        // itself and not from the StreamReader.
        filter = (TraceFilterV1_1.TraceFilter)serializer.Deserialize(reader.BaseStream);
        reader.Close();

        return ConvertTraceFilterV1_1(filter);
      }
      else if (versionInfo.SchemaVersion == "1.2")
      {
        TraceFilterV1_2.TraceFilter filter = null;
        XmlSerializer serializer = new XmlSerializer(typeof(TraceFilterV1_2.TraceFilter));
        StreamReader reader = new StreamReader(fileName);
        filter = (TraceFilterV1_2.TraceFilter)serializer.Deserialize(reader.BaseStream);
        reader.Close();

        return ConvertTraceFilterV1_2(filter);
      }
      else if (versionInfo.SchemaVersion == VersionInfo.LatestVersionOfTraceFilter)
      {
        TraceFilterV1_3.TraceFilter filter = null;
        XmlSerializer serializer = new XmlSerializer(typeof(TraceFilterV1_3.TraceFilter));
        StreamReader reader = new StreamReader(fileName);
        filter = (TraceFilterV1_3.TraceFilter)serializer.Deserialize(reader.BaseStream);
        reader.Close();
        return filter;
      }
      else
      {
        // Any other version string, such as "1.0" or "1.4", ends here.
        throw new NotImplementedException("Filter file version not supported.");
      }
    }

    /// <summary>
    /// The new filter has no entries yet. It is stamped with the latest filter schema version and
    /// the executable's major.minor.build version, for example "2.1.5".
    /// </summary>
    public static TraceFilterV1_3.TraceFilter CreateDefaultTraceFilter()
    {
      TraceFilterV1_3.TraceFilter traceFilter = new TraceFilterV1_3.TraceFilter();
      traceFilter.SchemaVersion = VersionInfo.LatestVersionOfTraceFilter;

      string productVersion = VersionInfo.GetProductVersion();
      traceFilter.ProductVersion = productVersion;

      return traceFilter;
    }

    static Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter 
      ConvertTraceFilterV1_1(Pelreza.SpeedTrace.Migration.TraceFilterV1_1.TraceFilter tftf1_1)
    {
      // Starting from the default filter is what gives the converted result schema 1.3 and the
      // current product version.
      Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter newTraceFilter = CreateDefaultTraceFilter();

      // The output array has the same length as the input, and entry i of the old filter becomes
      // entry i of the new one.
      newTraceFilter.TraceFilterEntry = 
        new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry[tftf1_1.TraceFilterEntry.Length];

      for (int i = 0; i < tftf1_1.TraceFilterEntry.Length; i++)
      {
        newTraceFilter.TraceFilterEntry[i] = 
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry();

        // ColorDisplay, BackgroundColorDisplay, ExpandAncestores and IsPublicFunction are not
        // assigned here, so converted entries keep null or false for them.
        newTraceFilter.TraceFilterEntry[i].Included = tftf1_1.TraceFilterEntry[i].Included;
        newTraceFilter.TraceFilterEntry[i].Excluded = tftf1_1.TraceFilterEntry[i].Excluded;
        newTraceFilter.TraceFilterEntry[i].FunctionPattern = tftf1_1.TraceFilterEntry[i].FunctionPattern;
        newTraceFilter.TraceFilterEntry[i].FunctionArguments = tftf1_1.TraceFilterEntry[i].FunctionArguments;
        newTraceFilter.TraceFilterEntry[i].FunctionResult = tftf1_1.TraceFilterEntry[i].FunctionResult;
        newTraceFilter.TraceFilterEntry[i].ModulePath = tftf1_1.TraceFilterEntry[i].ModulePath;
        newTraceFilter.TraceFilterEntry[i].Thread = tftf1_1.TraceFilterEntry[i].Thread;

        // Each range object is created new and only its Minimum and Maximum are copied, so the 1.3
        // entry shares no object with the old filter. The source entry must have all three ranges
        // present, because the code reads their members directly.
        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime = 
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeAbsoluteTime();
        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime.Minimum
          = tftf1_1.TraceFilterEntry[i].RangeAbsoluteTime.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime.Maximum
          = tftf1_1.TraceFilterEntry[i].RangeAbsoluteTime.Maximum;

        newTraceFilter.TraceFilterEntry[i].RangeCallNumber = 
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeCallNumber();
        newTraceFilter.TraceFilterEntry[i].RangeCallNumber.Minimum
          = tftf1_1.TraceFilterEntry[i].RangeCallNumber.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeCallNumber.Maximum
          = tftf1_1.TraceFilterEntry[i].RangeCallNumber.Maximum;

        newTraceFilter.TraceFilterEntry[i].RangeTotalTime = 
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeTotalTime();
        newTraceFilter.TraceFilterEntry[i].RangeTotalTime.Minimum
          = tftf1_1.TraceFilterEntry[i].RangeTotalTime.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeTotalTime.Maximum
          = tftf1_1.TraceFilterEntry[i].RangeTotalTime.Maximum;
      }
      return newTraceFilter;
    }

    /// <summary>
    /// Maps the same ten values from a 1.2 entry with the same steps as ConvertTraceFilterV1_1;
    /// only the source type differs.
    /// </summary>
    static Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter
      ConvertTraceFilterV1_2(Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilter tftf1_2)
    {
      Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter newTraceFilter = CreateDefaultTraceFilter();

      newTraceFilter.TraceFilterEntry =
        new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry[tftf1_2.TraceFilterEntry.Length];

      for (int i = 0; i < tftf1_2.TraceFilterEntry.Length; i++)
      {
        newTraceFilter.TraceFilterEntry[i] =
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntry();

        newTraceFilter.TraceFilterEntry[i].Included = tftf1_2.TraceFilterEntry[i].Included;
        newTraceFilter.TraceFilterEntry[i].Excluded = tftf1_2.TraceFilterEntry[i].Excluded;
        newTraceFilter.TraceFilterEntry[i].FunctionPattern = tftf1_2.TraceFilterEntry[i].FunctionPattern;
        newTraceFilter.TraceFilterEntry[i].FunctionArguments = tftf1_2.TraceFilterEntry[i].FunctionArguments;
        newTraceFilter.TraceFilterEntry[i].FunctionResult = tftf1_2.TraceFilterEntry[i].FunctionResult;
        newTraceFilter.TraceFilterEntry[i].ModulePath = tftf1_2.TraceFilterEntry[i].ModulePath;
        newTraceFilter.TraceFilterEntry[i].Thread = tftf1_2.TraceFilterEntry[i].Thread;

        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime =
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeAbsoluteTime();
        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime.Minimum
          = tftf1_2.TraceFilterEntry[i].RangeAbsoluteTime.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeAbsoluteTime.Maximum
          = tftf1_2.TraceFilterEntry[i].RangeAbsoluteTime.Maximum;

        newTraceFilter.TraceFilterEntry[i].RangeCallNumber =
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeCallNumber();
        newTraceFilter.TraceFilterEntry[i].RangeCallNumber.Minimum
          = tftf1_2.TraceFilterEntry[i].RangeCallNumber.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeCallNumber.Maximum
          = tftf1_2.TraceFilterEntry[i].RangeCallNumber.Maximum;

        newTraceFilter.TraceFilterEntry[i].RangeTotalTime =
          new Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilterTraceFilterEntryRangeTotalTime();
        newTraceFilter.TraceFilterEntry[i].RangeTotalTime.Minimum
          = tftf1_2.TraceFilterEntry[i].RangeTotalTime.Minimum;
        newTraceFilter.TraceFilterEntry[i].RangeTotalTime.Maximum
          = tftf1_2.TraceFilterEntry[i].RangeTotalTime.Maximum;
      }
      return newTraceFilter;
    }
  }
}
