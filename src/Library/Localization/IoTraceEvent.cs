/*
 * Holds one file I/O trace record as plain fields that callers fill through the setters, with no
 * checks and no required order. OperationName turns the numeric Operation into display text by
 * passing it to GetOperationName, which reads names from StringPool's decoded table, and
 * IsDataOperation sorts the same code into data and non-data operations. Each name is looked up
 * again on every read of OperationName and is never cached on the record.
 */
namespace Localization
{
    /// <summary>
    /// One file I/O record. Operation is a 1-based code that is named by GetOperationName.
    /// </summary>
    internal sealed class IoTraceEvent
    {
        /// <summary>
        /// Backing fields keep the defaults of zero or null until set, and no setter in this class
        /// rejects or changes a value.
        /// </summary>
        private int threadId;
        private int errorCode;
        private long operation;
        private long duration;
        private long length;
        private string fileName;
        private long time;
        private long relativeTime;
        private string dataString;
        /// <summary>
        /// The setter keeps the array reference it is given. Outside callers cannot replace it, but
        /// they can still change its contents through the getter.
        /// </summary>
        private byte[] data;

        public IoTraceEvent()
        {
        }

        public int ThreadId
        {
            get{ return this.threadId; }
            set{ this.threadId = value; }
        }


        public int ErrorCode
        {
            get{ return this.errorCode; }
            set{ this.errorCode = value; }
        }


        public long Operation
        {
            get{ return this.operation; }
            set{ this.operation = value; }
        }


        public long Duration
        {
            get{ return this.duration; }
            set{ this.duration = value; }
        }


        public long Length
        {
            get{ return this.length; }
            set{ this.length = value; }
        }


        public string FileName
        {
            get{ return this.fileName; }
            set{ this.fileName = value; }
        }


        public long Time
        {
            get{ return this.time; }
            set{ this.time = value; }
        }

        /// <summary>
        /// This is worked out from Operation on every get. For example, code 5 becomes index 4 and
        /// reads offset 5572, while code 9 becomes index 8, matches no case and gets the fallback.
        /// </summary>
        public string OperationName
        {
            get{ return GetOperationName(Operation); }
        }

        /// <summary>
        /// Maps an operation code to its display name. The switch runs on code minus 1, so code 1
        /// is case 0. Codes 9, 18, 19 and 20 have no case and get the fallback name at offset 6031.
        /// So does any code above 25.
        /// </summary>
        public static string GetOperationName(long operation)
        {
            long operationIndex = operation - 1L;
            string result;
            // This check keeps large codes away from the uint cast. Without it, code 4294967297
            // would wrap to case 0. Codes of 0 or below pass the check, but the cast turns them
            // into large values that match no case.
            if (operationIndex <= 24L)
            {
                // The cases are indexes, not codes. To find the case for code n, look at case n-1.
                switch ((uint)operationIndex)
                {
                    case 0u:
                        result = StringPool.GetString(5490);
                        return result;
                    case 1u:
                        result = StringPool.GetString(5511);
                        return result;
                    case 2u:
                        result = StringPool.GetString(5532);
                        return result;
                    case 3u:
                        result = StringPool.GetString(5549);
                        return result;
                    case 4u:
                        result = StringPool.GetString(5572);
                        return result;
                    case 5u:
                        result = StringPool.GetString(5591);
                        return result;
                    case 6u:
                        result = StringPool.GetString(5614);
                        return result;
                    case 7u:
                        result = StringPool.GetString(5635);
                        return result;
                    case 9u:
                        result = StringPool.GetString(5652);
                        return result;
                    case 10u:
                        result = StringPool.GetString(5679);
                        return result;
                    case 11u:
                        result = StringPool.GetString(5710);
                        return result;
                    case 12u:
                        result = StringPool.GetString(5749);
                        return result;
                    case 13u:
                        result = StringPool.GetString(5780);
                        return result;
                    case 14u:
                        result = StringPool.GetString(5797);
                        return result;
                    case 15u:
                        result = StringPool.GetString(5818);
                        return result;
                    case 16u:
                        result = StringPool.GetString(5841);
                        return result;
                    case 20u:
                        result = StringPool.GetString(5864);
                        return result;
                    case 21u:
                        result = StringPool.GetString(5899);
                        return result;
                    case 22u:
                        result = StringPool.GetString(5930);
                        return result;
                    case 23u:
                        result = StringPool.GetString(5961);
                        return result;
                    case 24u:
                        result = StringPool.GetString(5992);
                        return result;
                }
            }

            // Two paths reach this line: an index that fails the range check, such as 25 for code
            // 26, or an index with no case. RegistryTraceEvent.ReadRecord compares names against
            // this same offset to detect unknown operations, so changing it affects both tables.
            result = StringPool.GetString(6031);
            return result;
        }

        /// <summary>
        /// True for codes 2–5 and 10–12. This range is kept separately from the name table.
        /// </summary>
        public bool IsDataOperation
        {
            // This tests the 1-based code directly, not the switch index. So code 2 here is case 1
            // in GetOperationName. Code 6 and code 9 are both false.
            get{ return (Operation >= 2L && Operation < 6L) || (Operation >= 10L && Operation <= 12L); }
        }

        /// <summary>
        /// Nothing in this class derives this from Time. It stays whatever value the caller stores.
        /// </summary>
        public long RelativeTime
        {
            get{ return this.relativeTime; }
            set{ this.relativeTime = value; }
        }

        /// <summary>
        /// This is kept apart from Data, and nothing here keeps the two in sync.
        /// </summary>
        public string DataString
        {
            get{ return this.dataString; }
            set{ this.dataString = value; }
        }

        public byte[] Data
        {
            get{ return this.data; }
            internal set{ this.data = value; }
        }
    }
}
