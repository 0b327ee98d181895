/*
 * Holds one per-function sample record from a profile trace and reads and writes it as fixed-size
 * binary. DetailedCallRecord appends call-stack and call-count values, which the base class
 * exposes only as zero-returning virtual properties. Deserialize reads fields in the order
 * Serialize writes them, then resolves FunctionInfo through the trace's symbol table. Accumulate
 * sums one record into another, and Parent links records into a CallGroup tree.
 */
using System.IO;

namespace Metadata
{
	public class CallRecord
	{
		/// <summary>
		/// These four public fields make up the serialized form, written and read in this order.
		/// </summary>
		public uint ThreadId;
		public uint FunctionId;
		public uint SampleCount;
		public long ElapsedTicks;
		FunctionDetails _FunctionInfo;
		TraceBlock _BlockInfo;
		CallGroup _Parent;
        #region Properties
        /// <summary>
        /// The base record stores no call-stack or call-count data: both read as 0 and assignments
        /// are discarded, so Accumulate adds nothing to NumberOfCalls on a plain CallRecord.
        /// </summary>
        public virtual uint CallStack
        {
            get { return 0; }
            set { }
        }
        public virtual uint NumberOfCalls
        {
            get { return 0; }
            set { }
        }
        public virtual FunctionDetails FunctionInfo
        {
            get { return _FunctionInfo; }
            set { _FunctionInfo = value; }
        }
        public string LayerName
        {
            get { return NameTable.DecodeString(FunctionId); }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Base layout in bytes: three 4-byte uints plus one 8-byte long, 12 + 8 = 20.
        /// </summary>
        public static int SerializedSize
        {
            get
            {
                return 3 * 4 + 8;
            }
        }

        public virtual void Serialize(BinaryWriter writer)
        {
            
            writer.Write(ThreadId);
            writer.Write(FunctionId);
            writer.Write(SampleCount);
            writer.Write(ElapsedTicks);
        }
		/// <summary>
		/// FunctionInfo is not in the stream; it is looked up from data.Symbols by FunctionId.
		/// </summary>
		public static CallRecord Deserialize(BinaryReader reader, ProfileTrace data)
		{
			CallRecord current = new CallRecord();

			current.ThreadId =reader.ReadUInt32();
			current.FunctionId = reader.ReadUInt32();
			current.SampleCount = reader.ReadUInt32();
			current.ElapsedTicks = reader.ReadInt64();
			current.FunctionInfo = data.Symbols.LookupFunction(current.FunctionId);
			return current;
        }
        #endregion

        #region Flat Performance Data Methods
        public TraceBlock BlockInfo
        {
            get { return _BlockInfo; }
            set { _BlockInfo = value; }
        }
        public string GetFunctionName (ProfileTrace data)
        {
            return data.Symbols.GetFunctionName(FunctionId, true, false);
        }
        /// <summary>
        /// Returns an empty string rather than null when the symbol table has no entry for
        /// FunctionId.
        /// </summary>
        public string GetModulePath(ProfileTrace data)
        {
            FunctionDetails info = data.Symbols.LookupFunction(FunctionId);
            if (info != null)
                return info.FilePath;
            return "";
        }
        internal virtual void Accumulate(CallRecord item)
        {
            ElapsedTicks += item.ElapsedTicks;
            SampleCount += item.SampleCount;
            NumberOfCalls += item.NumberOfCalls;
        }
        public CallGroup Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        #endregion
    }
    public class DetailedCallRecord : CallRecord
    {
        uint _CallStack;
        uint _NumberOfCalls;
        public DetailedCallRecord()
        {
        }
        public override uint CallStack
        {
            get { return _CallStack; }
            set { _CallStack = value; }
        }
        public override uint NumberOfCalls
        {
            get { return _NumberOfCalls; }
            set { _NumberOfCalls = value; }
        }
        /// <summary>
        /// Adds 8 bytes for the two uints CallStack and NumberOfCalls, giving 28; declared new, so
        /// the size obtained depends on the class named at the call.
        /// </summary>
        public static new int SerializedSize
        {
            get
            {
                return CallRecord.SerializedSize + 8;
            }
        }
        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);
            writer.Write(CallStack);
            writer.Write(NumberOfCalls);
        }
        /// <summary>
        /// Reads the base fields inline, then the two extra uints, matching Serialize above.
        /// </summary>
        public static new DetailedCallRecord Deserialize(BinaryReader reader, ProfileTrace data)
        {
            DetailedCallRecord current = new DetailedCallRecord();

            current.ThreadId = reader.ReadUInt32() ;
            current.FunctionId = reader.ReadUInt32() ;
            current.SampleCount = reader.ReadUInt32() ;
            current.ElapsedTicks = reader.ReadInt64() ;
            current.CallStack = reader.ReadUInt32();
            current.NumberOfCalls = reader.ReadUInt32();
            current.FunctionInfo = data.Symbols.LookupFunction(current.FunctionId);
            return current;
        }
    }
}
