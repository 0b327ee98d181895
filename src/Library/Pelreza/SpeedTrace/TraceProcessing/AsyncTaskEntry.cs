using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// An asynchronous task of the trace: the call that started it (TraceNode) and the thread it was
    /// started on. Stored in the trace's ".AsyncTasks" side file.
    /// </summary>
    public partial class AsyncTaskEntry
    {
        public uint ThreadStart;
        public TraceNode TraceNode;

        public void WriteTo(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(ThreadStart);
            writer.Write(TraceNode.RawData.ThreadID);
            writer.Write(TraceNode.RawData.MethodID);
            writer.Write(TraceNode.RawData.RelativeStartTimeStamp);
            writer.Write(TraceNode.RawData.RelativeEndTimeStamp);
            writer.Write(TraceNode.IDStart);
            writer.Write(TraceNode.IDEnd);
            writer.Flush();
        }

        /// <summary>
        /// The next entry of the stream, or null at its end.
        /// </summary>
        public static AsyncTaskEntry ReadItem(StreamReader stream)
        {
            BinaryReader reader = new BinaryReader(stream.BaseStream);
            if (reader.BaseStream.Length - reader.BaseStream.Position < 44)
                return null;
            AsyncTaskEntry entry = new AsyncTaskEntry { ThreadStart = reader.ReadUInt32(), TraceNode = new TraceNode() };
            entry.TraceNode.RawData.ThreadID = reader.ReadUInt32();
            entry.TraceNode.RawData.MethodID = reader.ReadUInt32();
            entry.TraceNode.RawData.RelativeStartTimeStamp = reader.ReadInt64();
            entry.TraceNode.RawData.RelativeEndTimeStamp = reader.ReadInt64();
            entry.TraceNode.IDStart = reader.ReadInt64();
            entry.TraceNode.IDEnd = reader.ReadInt64();
            return entry;
        }
    }
}
