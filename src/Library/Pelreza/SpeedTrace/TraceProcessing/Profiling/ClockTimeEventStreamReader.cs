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

        public void Close()
        {
            Reader.Close();
        }
    }
}
