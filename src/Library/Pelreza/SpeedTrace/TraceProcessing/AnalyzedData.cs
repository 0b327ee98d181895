using System.Collections;
using System.Collections.Generic;
using System.Data;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// 	Container for the analyzed trace data.
    /// </summary>
    public class AnalyzedData
    {
        #region private phields

        /// <summary>
        /// Backing field for FunctionsAllThreads; while it is null the getter returns Functions
        /// instead.
        /// </summary>
        private FunctionList _myFunctionsAllThreads;

        private TraceProfileInfo _myTraceProfilerInfo;

        /// <summary>
        /// Gets or sets the trace output containing information about binaries.
        /// </summary>
        /// <value>The trace output.</value>
        public TraceOutput TraceOutput { get; set; }

        /// <summary>
        /// Indicates if the trace procesing was cancelled.
        /// </summary>
        private bool _myWasCancelled;

        /// <summary>
        /// Keyed by thread id; the property setter replaces the whole map, so readers may hold a
        /// previous instance.
        /// </summary>
        private HashtableEx<uint, ThreadInfo> _myThread2Info;
        private Dictionary<int, AsyncTaskEntry> _asyncTaskList;

        #endregion

        #region public fields

        /// <summary>
        /// CallTree, containing CallTreeNodes.
        /// </summary>
        public CallTreeNode CallTree;

        /// <summary>
        /// CallTree, containing CallTreeNodes where all focus information has been removed.
        /// Use to calculate call tree snapshots.
        /// </summary>
        public CallTreeNode CallTreeWithoutFocus;

        /// <summary>
        /// Caller Callee List, containing CallerCalleeEntries.
        /// </summary>
        public CallerCalleeList CallerCallee;

        /// <summary>
        /// CallerCallee list without focus
        /// </summary>
        public CallerCalleeList CallerCalleeWithoutFocus;

        /// <summary>
        /// A CallTree Containing the MemberInfos from all thread focused on the main thread.
        /// </summary>
        public CallTreeNode CallTreeAllThreads;

        /// <summary>
        /// CallTreeWithoutFocus focused on all threads
        /// </summary>
        public CallTreeNode CallTreeAllThreadsWithoutFocus;

        /// <summary>
        /// A CallerCallee list containing the MemberInfos from all thread focused on the main thread.
        /// </summary>
        public CallerCalleeList CallerCalleeAllThreads;

        /// <summary>
        /// CallerCalleeWithoutFocus focused on all threads
        /// </summary>
        public CallerCalleeList CallerCalleeAllThreadsWithoutFocus;

        /// <summary>
        /// A hastable, containing all call-history items, the key is the functionInfo, 
        /// the value is a list of callStackEntries
        /// </summary>
        public HashtableEx<MemberFunctionInfo, ArrayList> CallHistory;

        /// <summary>
        /// A hastable, containing all call-history items, the key is the callTreeNode, 
        /// the value is a list of callStackEntries
        /// </summary>
        public HashtableEx<CallTreeNode, ArrayList> CallstackHistory;

        /// <summary>
        /// Trace raw data (cleaned up by removal of non matching/unclosed functions)
        /// </summary>
        public ArrayList Trace;

        /// <summary>
        /// All Functions of all threads.
        /// </summary>
        public FunctionList Functions;

        /// <summary>
        /// Table of loaded modules/libraries, only if this wasn't a Net profiling session.
        /// </summary>
        public DataTable Modules;

        /// <summary>
        /// The ID of the main thread of the examined process.
        /// </summary>
        public uint StartThread;

        /// <summary>
        /// A data-table containing the managed IDs of all threads.
        /// </summary>
        public DataTable Threads;

        /// <summary>
        /// Thread2FilePath[uint threadId] ===> trace-filename of thread
        /// </summary>
        public readonly HashtableEx<uint, string> ThreadId2TraceFileFullPath = new HashtableEx<uint, string>();

        /// <summary>
        /// Instrumentation tree-view.
        /// </summary>
        public TraceNode TraceByThread;

        /// <summary>
        /// Global trace end-time.
        /// </summary>
        public long TraceEndTime;

        /// <summary>
        /// Global trace start-time.
        /// </summary>
        public long TraceStartTime;

        /// <summary>
        /// List of recorded usermarks
        /// </summary>
        public Usermarks UserMarks;

        /// <summary>
        /// The trace profile information
        /// </summary>
        public TraceProfileInfo TraceProfilerInfo
        {
            // Plain pass-through accessors; no validation or change notification happens on set.
            get => _myTraceProfilerInfo;
            set => _myTraceProfilerInfo = value;
        }

        /// <summary>
        /// Indicates if the trace procesing was cancelled.
        /// </summary>
        public bool WasCancelled
        {
            // Only records the flag; nothing in this class stops or undoes processing when it is
            // set.
            get => _myWasCancelled;
            set => _myWasCancelled = value;
        }

        /// <summary>
        /// Maps a ThreadId into a ThreadInfo
        /// </summary>
        public HashtableEx<uint, ThreadInfo> Thread2Info
        {
            // The getter can return null until a caller assigns a map.
            get => _myThread2Info;
            set => _myThread2Info = value;
        }
        
        /// <summary>
        /// Clock-time events per trace file.
        /// </summary>
        public readonly ClockTimeEventSet ClockTimeEvents = new ClockTimeEventSet();

        /// <summary>
        /// CPU-time events per trace file.
        /// </summary>
        public readonly CpuEventSet CpuEvents = new CpuEventSet();

        /// <summary>
        /// The functions of all threads; falls back to Functions when not set.
        /// </summary>
        public FunctionList FunctionsAllThreads
        {
            // Checked on every read, so assigning a list later takes effect at once without
            // copying.
            get
            {
                if (_myFunctionsAllThreads != null)
                {
                    return _myFunctionsAllThreads;
                }

                // Without a separately assigned all-threads list, callers get the same list as
                // Functions, so setting the backing field to null restores that fallback.
                return Functions;
            }
            set => _myFunctionsAllThreads = value;
        }
        /// <summary>
        /// Async task entries keyed by an int; this class never creates the dictionary, so it stays
        /// null until a caller assigns one.
        /// </summary>
        public Dictionary<int, AsyncTaskEntry> AsyncTaskList
        {
            get => _asyncTaskList;
            set => _asyncTaskList = value;
        }

        #endregion
    }
}
