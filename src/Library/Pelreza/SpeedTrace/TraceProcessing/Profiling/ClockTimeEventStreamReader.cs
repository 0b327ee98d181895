using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// A clock timeline file (".clkevts" or ".stackevts") opened for reading, with the record format
    /// it was written in.
    /// </summary>
    public class ClockTimeEventStreamReader
    {
        public readonly BinaryReader Reader;
        public readonly ClockTimeLineEventManagerType FormatType;

        public ClockTimeEventStreamReader(string fileName, ClockTimeLineEventManagerType formatType)
        {
            Reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            FormatType = formatType;
        }

        /// <summary>
        /// The clock timeline side file of a trace (the analyzer's calls pass the trace's path): ".clkevts", in the
        /// format TraceData wrote it in for the configured clock time type.
        /// </summary>
        public ClockTimeEventStreamReader(string traceFullPath)
            : this(traceFullPath, false)
        {
        }

        /// <summary>
        /// With <paramref name="callstacks"/>, the ".stackevts" side file when the configured clock time type
        /// provides call stacks (TraceData then writes times to ".clkevts" and stacks to ".stackevts").
        /// </summary>
        public ClockTimeEventStreamReader(string traceFullPath, bool callstacks)
            : this(SideFile(traceFullPath, callstacks, out ClockTimeLineEventManagerType format), format)
        {
        }

        private static string SideFile(string traceFullPath, bool callstacks, out ClockTimeLineEventManagerType format)
        {
            format = ClockTimeLineEventManagerType.ProvideCallstacks;
            try
            {
                format = (ClockTimeLineEventManagerType)System.Enum.Parse(typeof(ClockTimeLineEventManagerType), Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.TraceProcessionClockTimeType);
            }
            catch (System.ArgumentException)
            {
            }
            if (format == ClockTimeLineEventManagerType.ProvideCallstacks)
            {
                if (callstacks)
                    return traceFullPath + ".stackevts";
                format = ClockTimeLineEventManagerType.TimeAndFrequencies;
            }
            return traceFullPath + ".clkevts";
        }

        public void Close()
        {
            Reader.Close();
        }
    }
}
