using System;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// MainClass contains the static members, which allows users of the library to programatically start processing
    /// trace files. The Trace Analyzer Console C# code may serve as an example, because it essentially is a thin wrapper
    /// around this class.
    /// </summary>
    ///
    /// <include file='Reference.xml' path='class[@name="MainClass"]/*' />
    internal class MainClass
    {
        /// <summary>
        /// Gets or sets the trace output, which is object representation of a loaded trace file and contains all the profiling data
        /// available for querying, export, etc.
        /// </summary>
        ///
        /// <include file='Reference.xml' path='class[@name="MainClass"]/*' />
        public static Migration.TraceOutputV1_3.TraceOutput TraceOutput
        {
            // Plain pass-through to ourTraceOutput with no locking, so concurrent readers and
            // writers are not coordinated here.
            get => ourTraceOutput;
            set => ourTraceOutput = value;
        }
        /// <summary>
        /// FileName and SimplifyFilterFileName start as null, and their setters store any value,
        /// null included, without checking it.
        /// </summary>
        static private string ourFileName = null;
        static private string ourSimplifyFilterFileName = null;
        ///<summary>
        ///In this option PerfTraceAnalyzer tell if you want to give PerfTraceAnalyzer access to trace data.
        ///</summary>
        static private bool ourOption_GetTrace = true;
        ///<summary>
        ///In this option PerfTraceAnalyzer tell if you want to give PerfTraceAnalyzer access to cached data from loded Perftrace File.
        ///</summary>
        static private bool ourOption_GetCache = false;
        ///<summary>
        ///In this option PerfTraceAnalyzer tell if you want to give PerfTraceAnalyzer access to Filter from loded Perftrace File.
        ///</summary>
        static private bool ourOption_ShowFilter = false;

        /// <summary>
        /// Source access starts switched on, like trace access, while cache and filter access start
        /// switched off.
        /// </summary>
        static private bool ourOption_GetSource = true;


        /// <summary>
        /// Shared static state: every user of MainClass in the process sees the same loaded trace,
        /// and assigning a new one replaces it for all of them. Stays null until something sets
        /// TraceOutput.
        /// </summary>
        static private Migration.TraceOutputV1_3.TraceOutput ourTraceOutput = null;

        /// <summary>
        /// -1 for From and Till is the starting value when no window has been set; the setters
        /// accept any long without checking that From is not after Till.
        /// </summary>
        private static long _from = -1;
        private static long _till = -1;
        /// <summary>
        /// Starts at long.MaxValue, so before a caller sets it the call-history limit is as large
        /// as a long allows.
        /// </summary>
        private static long _callHistory = long.MaxValue;

        /// <summary>
        /// Null until set; it holds the reference trace that the loaded trace is compared against.
        /// </summary>
        private static string _compareToReference = null;

        public static string FileName
        {
            get
            {
                return ourFileName;
            }
            set
            {
                ourFileName = value;
            }
        }

        public static string SimplifyFilterFileName
        {
            get
            {
                return ourSimplifyFilterFileName;
            }
            set
            {
                ourSimplifyFilterFileName = value;
            }
        }

        public static long From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }

        public static long Till
        {
            get
            {
                return _till;
            }
            set
            {
                _till = value;
            }
        }

        public static long CallHistory
        {
            get
            {
                return _callHistory;
            }
            set
            {
                _callHistory = value;
            }
        }

        /// <summary>
        /// This option tell if you want to give PerfTraceAnalyzer access to trace data.
        /// </summary>
        public static bool GetTrace
        {
            get
            {
                return ourOption_GetTrace;
            }
            set
            {
                ourOption_GetTrace = value;
            }

        }

        /// <summary>
        /// Read-only and derived, not stored: true whenever user trace messages are enabled in
        /// TraceProcessing.MethodInfo, even if GetTrace is false. Changing either source changes
        /// this value.
        /// </summary>
        public static bool GetArgs
        {
            get
            {
                return TraceProcessing.MethodInfo.UserTraceMessagesEnabled || GetTrace;
            }
        }

        /// <summary>
        /// This option tell if you want to give PerfTraceAnalyzer access to cached data from loded Perftrace File.
        /// </summary>
        public static bool GetCache
        {
            get
            {
                return ourOption_GetCache;
            }
            set
            {
                ourOption_GetCache = value;
            }
        }

        public static string CompareToReference
        {
            get
            {
                return _compareToReference;
            }
            set
            {
                _compareToReference = value;
            }
        }

        /// <summary>
        /// This option tell if you want to give PerfTraceAnalyzer access to Filter from loded Perftrace File.
        /// </summary>
        public static bool ShowFilter
        {
            get
            {
                return ourOption_ShowFilter;
            }
            set
            {
                ourOption_ShowFilter = value;
            }

        }

        public static bool GetSource
        {
            get
            {
                return ourOption_GetSource;
            }
            set
            {
                ourOption_GetSource = value;
            }
        }
    }
}
