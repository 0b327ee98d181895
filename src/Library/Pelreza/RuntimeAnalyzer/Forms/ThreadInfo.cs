/*
 * Holds per-thread data for the analyzer: raw thread fields such as priority, locale, last error,
 * lock count and stack bounds, plus timing, CPU time and a rank used for its display name. It
 * implements IStackInfo with stack lists of its own, created empty in the constructor and replaced
 * only by CopyFrom. It also carries internal call-tree roots and counters that only this assembly
 * sets. Stack sizes are derived on each read from the raw bounds.
 */
using System.Collections.Generic;
namespace Pelreza.RuntimeAnalyzer.Forms {
    public class ThreadInfo : IStackInfo {
        public ThreadInfo() {
            // Creating both lists here means Stack and IPStack are not null after construction.
            // Their setters are private, so only this constructor and CopyFrom can replace them.
            Stack = new List<FunctionInfo>();
            IPStack = new List<LocatorInfo>();
            SkipWaitForSingleObject = false;
        }
        /// <summary>
        /// Gives StackBase minus StackLimit: for example, a base of 1,048,576 and a limit of
        /// 1,040,384 give 8,192. The subtraction is done in ulong before the cast to int, so it
        /// assumes StackBase is not below StackLimit and that the difference fits in an int.
        /// </summary>
        public int StackSize { get { return (int)(this.StackBase - this.StackLimit); } }
        /// <summary>
        /// Uses the same arithmetic against StackDeallocationBase. Neither size reads StackBase64
        /// or StackDeallocationBase64.
        /// </summary>
        public int StackMaxSize { get { return (int)(this.StackBase - this.StackDeallocationBase); } }
        public int AffinityMask;
        public int BasePriority;
        public int ClonedThread;
        public int CountOfOwnedCriticalSections;
        public int CsrClientThread;
        public int CurrentLocale;
        public int CurrentTransactionHandle;
        public long DeallocationStack;
        public int DisableUserStackWalk;
        public long EnvironmentPointer;
        public long ExceptionCode;
        public int ExitStatus;
        public int InternalVersion;
        public int IsImpersonating;
        public long LastErrorValue;
        public long LastStatusValue;
        public int LockCount;
        public int Priority;
        public uint SessionAware;
        public ulong StackBase;
        public ulong StackDeallocationBase;
        public ulong StackLimit;
        private long threadId;
        public long ThreadId { get { return threadId; } set { threadId = value; } }
        private string threadName;
        public string ThreadName { get { return threadName; } set { threadName = value; } }
        private long relativeStartTime;
        public long RelativeStartTime { get { return relativeStartTime; } set { relativeStartTime = value; } }
        private long relativeStopTime;
        public long RelativeStopTime { get { return relativeStopTime; } set { relativeStopTime = value; } }
        private long cpuTime;
        public long CpuTime { get { return cpuTime; } set { cpuTime = value; } }
        private List<FunctionInfo> stack;
        public List<FunctionInfo> Stack { get { return stack; } private set { stack = value; } }
        private List<LocatorInfo> ipStack;
        public List<LocatorInfo> IPStack { get { return ipStack; } private set { ipStack = value; } }
        /// <summary>
        /// As in ProcessInfo, SkipLevel and SiteId are fixed at 0, and the SkipLevel setter ignores
        /// its value.
        /// </summary>
        public int SkipLevel { get => 0; set {} }
        private bool skipWaitForSingleObject;
        public bool SkipWaitForSingleObject { get { return skipWaitForSingleObject; } set { skipWaitForSingleObject = value; } }
        public uint SiteId => 0;
        private int rank;
        public int Rank { get { return rank; } set { rank = value; } }
        /// <summary>
        /// Rank 3 with no name gives "#3", and with ThreadName "Worker" gives "#3-Worker". An empty
        /// name counts the same as null.
        /// </summary>
        public string RankName => string.IsNullOrEmpty(ThreadName) ?
                    string.Format("#{0}", Rank) :
                        string.Format("#{0}-{1}", Rank, ThreadName);
        private ulong stackBase64;
        public ulong StackBase64 { get { return stackBase64; } set { stackBase64 = value; } }
        private ulong stackDeallocationBase64;
        public ulong StackDeallocationBase64 { get { return stackDeallocationBase64; } set { stackDeallocationBase64 = value; } }
        private long threadCalls;
        public long ThreadCalls { get { return threadCalls; } internal set { threadCalls = value; } }
        private long nodeCount;
        public long NodeCount { get { return nodeCount; } internal set { nodeCount = value; } }
        private int threadRank;
        public int ThreadRank { get { return threadRank; } internal set { threadRank = value; } }
        /// <summary>
        /// Three call-tree roots are kept separately, and their properties are internal, so only
        /// this assembly attaches or reads them.
        /// </summary>
        private Analysis.CallTreeNode2 threadPerformanceRoot;
        internal Analysis.CallTreeNode2 ThreadPerformanceRoot { get { return threadPerformanceRoot; } set { threadPerformanceRoot = value; } }
        private Analysis.CallTreeNode2 threadPerformanceRootWithFocus;
        internal Analysis.CallTreeNode2 ThreadPerformanceRootWithFocus { get { return threadPerformanceRootWithFocus; } set { threadPerformanceRootWithFocus = value; } }
        private Analysis.CallTreeNode2 threadPerformanceRootWithoutFocus;
        internal Analysis.CallTreeNode2 ThreadPerformanceRootWithoutFocus { get { return threadPerformanceRootWithoutFocus; } set { threadPerformanceRootWithoutFocus = value; } }
        /// <summary>
        /// Stack and IPStack are assigned by reference, so afterwards both instances share the same
        /// lists, and a change made through one shows in the other. ThreadId, Rank, the relative
        /// times, the 64-bit stack fields, InternalVersion, ThreadCalls, NodeCount, ThreadRank and
        /// the call-tree roots are not assigned and keep this instance's values.
        /// </summary>
        internal void CopyFrom(ThreadInfo other) {
            Stack = other.Stack;
            IPStack = other.IPStack;
            CpuTime = other.CpuTime;
            ThreadName = other.ThreadName;
            StackBase = other.StackBase;
            StackLimit = other.StackLimit;
            StackDeallocationBase = other.StackDeallocationBase;
            AffinityMask = other.AffinityMask;
            BasePriority = other.BasePriority;
            ClonedThread = other.ClonedThread;
            CountOfOwnedCriticalSections = other.CountOfOwnedCriticalSections;
            CsrClientThread = other.CsrClientThread;
            CurrentLocale = other.CurrentLocale;
            CurrentTransactionHandle = other.CurrentTransactionHandle;
            DeallocationStack = other.DeallocationStack;
            DisableUserStackWalk = other.DisableUserStackWalk;
            EnvironmentPointer = other.EnvironmentPointer;
            ExceptionCode = other.ExceptionCode;
            ExitStatus = other.ExitStatus;
            IsImpersonating = other.IsImpersonating;
            LastErrorValue = other.LastErrorValue;
            LastStatusValue = other.LastStatusValue;
            LockCount = other.LockCount;
            Priority = other.Priority;
            SessionAware = other.SessionAware;
        }
    }
}
