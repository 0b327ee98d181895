using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// A clock timeline record that also keeps the call stack (the call tree node's ID) and the number
    /// of calls. Written by every timeline kind but Time.
    /// </summary>
    public class BlockInfoClockInfoEntry2 : BlockInfoClockInfoEntry
    {
        private uint _callStack;
        private uint _numberOfCalls;

        public override uint CallStack
        {
            get { return _callStack; }
            set { _callStack = value; }
        }

        public override uint NumberOfCalls
        {
            get { return _numberOfCalls; }
            set { _numberOfCalls = value; }
        }

        /// <summary>
        /// The base record's 20 bytes and two more uints.
        /// </summary>
        public static new int Length
        {
            get { return BlockInfoClockInfoEntry.Length + 8; }
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(CallStack);
            bw.Write(NumberOfCalls);
        }

        public static new BlockInfoClockInfoEntry2 Read(BinaryReader br, TraceProfileInfo tpi)
        {
            BlockInfoClockInfoEntry2 ret = new BlockInfoClockInfoEntry2();
            ret.ThreadID = br.ReadUInt32();
            ret.MethodID = br.ReadUInt32();
            ret.Frequency = br.ReadUInt32();
            ret.OwnTime = br.ReadInt64();
            ret.CallStack = br.ReadUInt32();
            ret.NumberOfCalls = br.ReadUInt32();
            ret.FunctionInfo = tpi.MethodTable.GetInfo(ret.MethodID);
            return ret;
        }
    }
}
