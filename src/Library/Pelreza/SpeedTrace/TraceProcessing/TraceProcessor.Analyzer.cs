using System;
using System.Collections;
using System.Text;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// What the analyzer asks of the trace processing beside the analysis: the raw-data format of a
    /// trace output and the text of a recorded argument.
    /// </summary>
    public partial class TraceProcessor
    {
        /// <summary>
        /// The raw-data format that the product version of the output wrote, and the version as
        /// major*10000 + minor*100 + patch (the same rule TraceProcessorX applies to the main output).
        /// </summary>
        public static VirtualTraceEntryList.TraceFormat GetTraceFormat(TraceOutput output, out int loadedVersion)
        {
            VirtualTraceEntryList.TraceFormat format = output.Project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk
                ? VirtualTraceEntryList.TraceFormat.AutoSave : VirtualTraceEntryList.TraceFormat.OldReverted;
            string[] version = output.ProductVersion.Split('.');
            loadedVersion = Convert.ToInt32(version[0]) * 100 * 100 + Convert.ToInt32(version[1]) * 100 + Convert.ToInt32(version[2]);
            if (loadedVersion > 30108)
                format = VirtualTraceEntryList.TraceFormat.CommonFormat2;
            if (loadedVersion > 30405)
                format = VirtualTraceEntryList.TraceFormat.CommonFormat3;
            return format;
        }

        /// <summary>
        /// A recorded argument or return value as one line of text: lists and arrays as their items
        /// separated by commas, anything else as its text.
        /// </summary>
        public static object StripComplexObject(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive)
                return value;
            IEnumerable items = value as IEnumerable;
            if (items == null)
                return value.ToString();
            StringBuilder text = new StringBuilder();
            foreach (object item in items)
            {
                if (text.Length > 0)
                    text.Append(", ");
                text.Append(StripComplexObject(item));
            }
            return text.ToString();
        }
    }
}
