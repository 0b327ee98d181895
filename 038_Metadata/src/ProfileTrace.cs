/*
 * Holds the state of one open profiling trace: tick range, clock frequency, call tree, symbol
 * registry and lookup tables, most of which other code reads and writes directly through public
 * fields. The constructor opens a save-point index from files next to the trace path, and setting
 * CurrentTicks pushes the new time origin into that index and the reader. Tick and time
 * conversions depend on TimeBase, ClockFrequency and CurrentTicks, so these must be set before
 * BeginTime, EndTime or the conversion methods are used. Duplicate gives a shallow copy that
 * shares most collections with the original, and TryParsePattern turns a brace pattern into method
 * ids through Symbols.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Metadata
{
    /// <summary>
	/// This class stores information about the currently open
	/// Speedtrace instance (trace data, document path etc...)
    /// </summary>
    public class ProfileTrace
    {
        public uint TraceId;
        public CallTree CallTreeRoot;
        public MethodRegistry Symbols;
        public uint SampleCount;
        public long ClockFrequency;
        public long StartTickValue;
        public long EndTickValue;
        public TimePair TimePair;
        public long CurrentTickValue;
        public NameTable Samples;
        public double Scale;
        public Dictionary<int, FunctionInfo> Functions = new Dictionary<int, FunctionInfo>();
        public RecordCollection<FilterEntry> Records = new RecordCollection<FilterEntry>();
        public Dictionary<long, string> FunctionNames = new Dictionary<long, string>();
        public Dictionary<long, DateTime> Timestamps = new Dictionary<long, DateTime>();
        public Dictionary<FunctionInfo, Dictionary<CallerKey, FunctionInfo>> CallerCounts = new Dictionary<FunctionInfo, Dictionary<CallerKey, FunctionInfo>>();
        public ProfileSession Options = new ProfileSession();
        public List<TimeMarker> TimeMarkers = new List<TimeMarker>();

        /// <summary>
        /// Duplicate passes null here; C# concatenation treats null as empty, and any failure while
        /// opening the index is swallowed by InitializeSavePointManager.
        /// </summary>
        public ProfileTrace(string path)
        {
            this.TraceFileFullPath = path;
            InitializeSavePointManager(path + Messages.GetCode(5532));
            this.SelectedStackViewerOffsets = new List<double>();

        }

        /// <summary>
        /// Static, so one map is shared by every ProfileTrace instance, including clones.
        /// </summary>
        public static Dictionary<uint, uint> ThreadIdMap = new Dictionary<uint, uint>();

        /// <summary>
        /// Builds a new list on each read from the FunctionNames keys, each cast to uint, so
        /// changing the list leaves the dictionary untouched.
        /// </summary>
        public List<uint> ThreadIds
        {
            get
            {
                List<uint> newList = new List<uint>();

                foreach (long m_id in FunctionNames.Keys)
                {
                    newList.Add((uint)m_id);
                }
                return newList;
            }
        }

        /// <summary>
        /// Prefers a TraceReader when the second file exists and otherwise falls back to a
        /// TraceIndex on the first path. The reader is also stored as _savePointManager, so both
        /// fields then point at one object. Any exception leaves both null, and GetSavePoints then
        /// returns an empty list.
        /// </summary>
        private void InitializeSavePointManager(string path)
        {
            try
            {
                string path1 = path + Messages.GetCode(5295);
                string path2 = path + Messages.GetCode(5314);
                if (File.Exists(path2))
                {
                    traceReader = new TraceReader(path2);
                    _savePointManager = traceReader;
                }
                else
                {
                    _savePointManager = new TraceIndex(path1);
                }
            }
            catch { }
        }

        /// <summary>
        /// The reader is checked first, so its entries win whenever both fields are set.
        /// </summary>
        public List<IndexEntry> GetSavePoints()
        {
            if (traceReader != null)
                return traceReader.GetEntries();
            else if (_savePointManager != null)
                return _savePointManager.GetEntries();
            else
                return new List<IndexEntry>();
        }

        #region public properties

        // These times are NOT in seconds, but in CPU Ticks.
        public long Duration
        {
            // In CPU ticks: a start of 1000 and an end of 5000 give 4000.
            get
            {
                return EndTickValue - StartTickValue;
            }
        }

        public TimePair TimeBase
        {
            get { return TimePair; }
            set { TimePair = value; }
        }
        public long StartTicks
        {
            set { StartTickValue = value; }
            get { return StartTickValue; }
        }
        public long EndTicks
        {
            set { EndTickValue = value; }
            get { return EndTickValue; }
        }
        public long CurrentTicks
        {
            get { return CurrentTickValue; }
            // With a reader, _savePointManager is the same object, so its origin is simply set
            // twice to the same value.
            set
            {
                CurrentTickValue = value;

                if (_savePointManager != null)
                {
                    _savePointManager.TimeOrigin = CurrentTicks;
                }
                if (traceReader != null)
                {
                    traceReader.TimeOrigin = CurrentTicks;
                }
            }
        }
        public int CpuTimeOverhead
        {
            // Requires Overhead to have been set first; reading this before that dereferences
            // null.
            get { return Overhead.GetCPUTimeOverhead; }
        }
        public ProfilerOverhead Overhead
        {
            // Caches the derived times when the value is set; the half uses integer division, so 7
            // becomes 3.
            set
            {
                overhead = value;
                timeWithoutChildren = value.TimeWithoutChildren;
                halfTimeWithoutChildren = timeWithoutChildren / 2;
                blackboxChildTime = value.TimeBlackboxChildren;
            }
            get
            {
                return overhead;
            }
        }
        public int HalfExclusiveTime
        {
            get { return halfTimeWithoutChildren; }
        }
        public int ExclusiveTime
        {
            get { return timeWithoutChildren; }
        }
        public int BlackboxChildTime
        {
            set { blackboxChildTime = value; }
            get { return blackboxChildTime; }
        }
        public CallTree RootNode
        {
            get
            {
                return CallTreeRoot;
            }
            set
            {
                CallTreeRoot = value;
            }
        }

        #endregion

        /// <summary>
        /// Shifts the tick by how far CurrentTicks lies past the TimeBase anchor. It converts the
        /// result to nanoseconds with ClockFrequency and divides by 100, because a DateTime tick is
        /// 100 ns, then adds that to the anchor's wall-clock time.
        /// </summary>
        public DateTime TicksToDateTime(long cpuTicks)
        {
            long myTick = CurrentTicks - TimeBase.CPUTicks + cpuTicks;

            long ticksInSeconds = (long)(TraceTimingReport.ToNanoseconds(myTick, ClockFrequency) / 100d);

            return TimeBase.Time.AddTicks(ticksInSeconds);
        }

        /// <summary>
        /// Converts the wall-clock distance from TimeBase.Time back to CPU ticks. For example, 1 ms
        /// is 10,000 DateTime ticks, which is 1,000,000 ns, and at 2e9 Hz that gives 2,000,000 CPU
        /// ticks added to TimeBase.CPUTicks. Unlike TicksToDateTime, no CurrentTicks offset enters
        /// here.
        /// </summary>
        public long DateTimeToTicks(DateTime stackTime)
        {

            TimeSpan ms = stackTime - TimeBase.Time;
            long ticks = ms.Ticks;
            // 1 tick == 100 ns
            // 10 ticks = 1us
            long CPUTicks100ns = ticks * 100;

            double CPUTicks = ClockFrequency / 1e9 * CPUTicks100ns;

            return (long)CPUTicks + TimeBase.CPUTicks;
        }

        /// <summary>
        /// Specifies the time when the capture started.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                // The minimum and maximum of EndTickValue act as markers and map straight to the
                // DateTime limits without conversion.
                if (EndTickValue == long.MinValue) return DateTime.MinValue;
                if (EndTickValue == long.MaxValue) return DateTime.MaxValue;
                return TicksToDateTime(StartTickValue);
            }
        }

        /// <summary>
        /// Specifies the time when the capture ended.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // The same markers as in BeginTime, checked before any conversion so no
                // overflowing arithmetic runs on them.
                if (EndTickValue == long.MinValue) return DateTime.MinValue;
                if (EndTickValue == long.MaxValue) return DateTime.MaxValue;
                return TicksToDateTime(EndTickValue);
            }
        }

        /// <summary>
        /// After this, AddSymbol and TryParsePattern need Symbols to be assigned again before they
        /// can run.
        /// </summary>
        internal void ClearCaches()
        {
            Records.Clear();
            CallTreeRoot = null;
            Symbols = null;
        }


        public List<double> SelectedStackViewerOffsets
        {
            get { return selectedStackViewerOffsets; }
            set { selectedStackViewerOffsets = value; }
        }
  
        /// <summary>
        /// Builds a shallow copy: Functions, Records, Symbols, the call tree, name and timestamp
        /// tables and markers are shared by reference, so changes through either object show in
        /// both. Only Options is cloned. Annotations, stack viewer offsets, thread info and the
        /// save-point reader are left at the defaults of a fresh instance.
        /// </summary>
        public ProfileTrace Duplicate()
        {
            ProfileTrace clone = new ProfileTrace(null);

            clone.Functions = Functions;
            clone.TraceFileFullPath = TraceFileFullPath;
            clone.Options = Options.Clone();
            clone.TraceId = TraceId;
            clone.StartTicks = StartTicks;
            clone.EndTicks = EndTicks;
            // Going through the property setter recomputes the cached exclusive and blackbox times
            // on the copy.
            if (Overhead != null)
                clone.Overhead = Overhead;
            clone.CallTreeRoot = CallTreeRoot;
            clone.SampleCount = SampleCount;
            clone.TimePair = TimePair;
            clone.Records = Records;
            clone.ClockFrequency = ClockFrequency;
            clone.Symbols = Symbols;
            clone.FunctionNames = FunctionNames;
            // This goes through the property setter, so it also updates the copy's own save-point
            // index if construction produced one.
            clone.CurrentTicks = CurrentTicks;
            clone.Timestamps = Timestamps;
            clone.TimeMarkers = TimeMarkers;
            return clone;
        }

        public TraceType CpuTraceType
        {
            get { return cpuTraceType; }
            set { cpuTraceType = value; }
        }

        public string TraceFileFullPath
        {
            get { return traceFileFullPath; }
            set { traceFileFullPath = value; }
        }

        public bool HasNewBlackBoxFormat
        {
            get { return hasNewBlackBoxFormat; }
            set { hasNewBlackBoxFormat = value; }
        }

        public int CurrentID
        {
            get { return currentId; }
            set { currentId = value; }
        }

        public CachedDictionary<uint, ThreadInfo> Thread2Info
        {
            get { return thread2Info; }
            set { thread2Info = value; }
        }

        public TraceIndex _savePointManager
        {
            get { return savePointManager; }
            set { savePointManager = value; }
        }

        public double CPUCummulationInterval
        {
            get { return cpuCummulationInterval; }
            set { cpuCummulationInterval = value; }
        }

        public string SimplifyFilter
        {
            get { return simplifyFilter; }
            set { simplifyFilter = value; }
        }

        public List<Annotation> GetAnnotations()
        {
            return annotations;
        }

        public void AddAnnotation(Annotation annotation)
        {
            annotations.Add(annotation);
        }

        public void SetAnnotations(List<Annotation> list)
        {
            annotations = list;
        }

        public void AddSymbol(string name)
        {
            Symbols.UpdatePublicFlags(name);
        }

        /// <summary>
        /// Reads a pattern such as "*{Foo}?" into ids, here MultiWildcard, Foo's method id and
        /// SingleWildcard. It returns false on a nested '{', on a '}' without an opening brace, on
        /// any other character outside braces, and on a name that has id 0 or whose lookup throws.
        /// Ids added before a failure stay in the list.
        /// </summary>
        public bool TryParsePattern(string pattern, ref List<uint> ids)
        {
            int braceCount = 0;
            bool insideBraces = false;
            int nameStart = -1;
            for (int i = 0; i < pattern.Length; i++)
            {
                char current = pattern[i];
                if (current == '{')
                {
                    braceCount++;
                    if (insideBraces)
                        return false;
                    insideBraces = true;
                    nameStart = i + 1;
                }
                else if (current == '}')
                {
                    if (!insideBraces)
                        return false;
                    insideBraces = false;
                    int length = i - nameStart;
                    if (length < 0)
                        return false;
                    string name = pattern.Substring(nameStart, length);
                    try
                    {
                        uint id = Symbols.FindMethodId(name);
                        if (id == 0u)
                            return false;
                        ids.Add(id);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else if (!insideBraces)
                {
                    if (current == '*')
                        ids.Add(WildcardTokens.MultiWildcard);
                    else if (current == '?')
                        ids.Add(WildcardTokens.SingleWildcard);
                    else
                        return false;
                }
            }
            // A pattern with no brace group, such as "*?" or an empty string, is rejected even
            // though every character was accepted.
            return braceCount > 0;
        }

        private ProfilerOverhead overhead;
        private int timeWithoutChildren;
        private int halfTimeWithoutChildren;
        private int blackboxChildTime;
        private TraceReader traceReader;
        private List<double> selectedStackViewerOffsets;

        /// <summary>
        /// The way CPU time is measured.
        /// </summary>
        private TraceType cpuTraceType;

        /// <summary>
        /// This is the file path of the speedTrace file.
        /// </summary>
        private string traceFileFullPath;

        /// <summary>
        /// Has the running trace the new blackbox format?
        /// </summary>
        private bool hasNewBlackBoxFormat;

        private int currentId;

        private CachedDictionary<uint, ThreadInfo> thread2Info;

        private TraceIndex savePointManager;

        private double cpuCummulationInterval;

        private string simplifyFilter;

        private List<Annotation> annotations = new List<Annotation>();

        /// <summary>
        /// Set through CpuTraceType to record whether CPU time came from sampling or
        /// instrumentation.
        /// </summary>
        public enum TraceType
        {

            Sampled = 1,
            Instrumented = 2,
        }
    }
}
