using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.IO;

namespace Pelreza.SpeedTrace.Analysis
{
    /// <summary>
    /// A profile of a trace. An object of this class provides methods for analyzing a trace.
    /// </summary>
    public class Profile
    {
        private Shared.AnalysisData _analyzedData;

        internal Shared.TraceConverter TheTraceProcessor;
        internal string TraceFileName;

        private Dictionary<long, ProfileInfo.Data.Thread> _threadID2Thread = new Dictionary<long, ProfileInfo.Data.Thread>();
        private Dictionary<long, EventName> _functionID2FunctionName = new Dictionary<long, EventName>();

        private CallTreeProfileNode _convertedCallTree;

        internal Profile(Shared.AnalysisData data)
        {
            _analyzedData = data;
            // Fills the thread and function lookup tables before any conversion, since
            // convertCallTreeNodeToFunction reads names and threads from them.
            Pelreza.SpeedTrace.Analysis.Trace.Init(data, _threadID2Thread, _functionID2FunctionName);
        }

        internal Shared.AnalysisData AnalyzedData
        {
            get { return _analyzedData; }
            set { _analyzedData = value; }
        }

        internal ProfileInfo.Data.EventName GetFunctionName(long methodID)
        {
            // Throws KeyNotFoundException for an ID missing from the table.
            return _functionID2FunctionName[methodID];
        }

        internal ProfileInfo.Data.Thread GetThread(long threadID)
        {
            return _threadID2Thread[threadID];
        }

        public Shared.TraceSummary GetGeneralInfo()
        {
            Shared.TraceSummary gpi = new Shared.TraceSummary();

            // Reads the process-wide current trace, not anything tied to this Profile, so it must
            // be set before this call.
            TraceOutput traceOutput = Shared.TraceState.CurrentTrace;
            // Merged traces carry one summary per part; use GetGeneralInfoCollection for those.
            if (traceOutput.MergedOutputs != null)
                throw new NotSupportedException("Method is not supported for merged traces");

            // Only the first target computer and first target process are read.
            ProjectTargetComputer target = traceOutput.Project.TargetComputer[0];
            
            gpi.Thread = new Shared.TraceSummary.ThreadDescriptor
            {
                Name = target.Name,
                Id = Shared.Clocks.Current.Frequency
            };
			
			gpi.Period = new Shared.TraceSummary.TimeRange
			{
                StartTime = Shared.Clocks.Current.StartTime,
                EndTime = Shared.Clocks.Current.EndTime
            };
			
			gpi.Module = new Shared.TraceSummary.ModuleDescriptor{
                Path = target.TargetProcess[0].StartArguments,
                FileName = target.TargetProcess[0].Name,
                Size = long.Parse(Shared.TraceState.CurrentTrace.TraceItems.PID),
			};

            return gpi;
        }

        public List<Shared.TraceSummary> GetGeneralInfoCollection()
        {
            TraceOutput traceOutput = Shared.TraceState.CurrentTrace;
            if (traceOutput.MergedOutputs == null)
                throw new NotSupportedException("Method is supported only for merged traces");

            List<Shared.TraceSummary> toReturn = new List<Shared.TraceSummary>();

            // Every entry takes its timing from Clocks.Current, so all entries share the same
            // frequency and time range.
            foreach (var trace in traceOutput.MergedOutputs)
            {
                Shared.TraceSummary gpi = new Shared.TraceSummary();

                ProjectTargetComputer target = trace.Project.TargetComputer[0];

                gpi.Thread = new Shared.TraceSummary.ThreadDescriptor
                {
                    Name = target.Name,
                    Id = Shared.Clocks.Current.Frequency
                };

                gpi.Period = new Shared.TraceSummary.TimeRange
                {
                    StartTime = Shared.Clocks.Current.StartTime,
                    EndTime = Shared.Clocks.Current.EndTime
                };

                gpi.Module = new Shared.TraceSummary.ModuleDescriptor
                {
                    Path = target.TargetProcess[0].StartArguments,
                    FileName = target.TargetProcess[0].Name,
                    Size = long.Parse(trace.TraceItems.PID),
                };

                toReturn.Add(gpi);
            }

            return toReturn;
        }
		
		/// <summary>
		/// Exports time functions statistics to a text file separating the fields with commas
		/// </summary>
		/// <param name="filePath">Path of the export file</param>
		public void ExportFunctionsAsCSV(string filePath)
		{
			bool isDifferential = false;
			// A non-null export template switches to differential output with three extra delta
			// columns.
			isDifferential = Shared.TraceState.ExportTemplate != null;
			
			StreamWriter sw = new StreamWriter(filePath);
			
			if (!isDifferential)
			    sw.WriteLine("Thread,Function,Calls,TotalTime(ms),OwnTime(ms),MinTotalTime(ms),MaxTotalTime(ms),MinOwnTime(ms),MaxOwnTime(ms),SuspensionTime(ms),RecursiveCalls");
            else
			    sw.WriteLine("Thread,Function,Calls,TotalTime(ms),OwnTime(ms),MinTotalTime(ms),MaxTotalTime(ms),MinOwnTime(ms),MaxOwnTime(ms),SuspensionTime(ms),RecursiveCalls,DeltaCalls,DeltaOwnTime(ms),DeltaTotalTime(ms)");

            List<Shared.CallNodeRecord> sortedCallTreeNodes = new List<Shared.CallNodeRecord>(_analyzedData.FunctionTable.Children);
            // Rows are ordered by name with culture-sensitive string.Compare, so the output order
            // is the same on every run.
            sortedCallTreeNodes.Sort((x,y) => { return string.Compare(x.Name, y.Name); });

            for (int i=0; i<sortedCallTreeNodes.Count; i++)
            {
                Shared.CallNodeRecord ctn = sortedCallTreeNodes[i];
                var pf = convertCallTreeNodeToFunction(ctn);

                // The thread ID is read before the null-safe name lookup, so a function with no
                // thread (thread ID 0) throws here.
                if (!isDifferential)
					sw.WriteLine(string.Format("{0:d},{1:s},{2:d},{3:f4},{4:f4},{5:f4},{6:f4},{7:f4},{8:f4},{9:f4},{10:d}", 
					  pf.Thread.ID, pf?.Name?.Text ?? "<unknown>",
					  pf.NumberOfCalls, 
					  pf.TotalTime.Sum.ToMilliseconds(), pf.OwnTime.Sum.ToMilliseconds(),
					  pf.TotalTime.Min.ToMilliseconds(), pf.TotalTime.Max.ToMilliseconds(), 
					  pf.OwnTime.Min.ToMilliseconds(), pf.OwnTime.Max.ToMilliseconds(), 
					  pf.SuspensionTime.ToMilliseconds(), pf.NumberOfRecursiveCalls));
				else
				    sw.WriteLine(string.Format("{0:d},{1:s},{2:d},{3:f4},{4:f4},{5:f4},{6:f4},{7:f4},{8:f4},{9:f4},{10:d},{11:d},{12:f4},{13:f4}", 
					  pf.Thread.ID, pf?.Name?.Text ?? "<unknown>",
					  pf.NumberOfCalls, 
					  pf.TotalTime.Sum.ToMilliseconds(), pf.OwnTime.Sum.ToMilliseconds(),
					  pf.TotalTime.Min.ToMilliseconds(), pf.TotalTime.Max.ToMilliseconds(), 
					  pf.OwnTime.Min.ToMilliseconds(), pf.OwnTime.Max.ToMilliseconds(), 
					  pf.SuspensionTime.ToMilliseconds(), pf.NumberOfRecursiveCalls,
					  pf.DeltaCalls, pf.DeltaOwnTime, pf.DeltaTotalTime));
            }

            // Close flushes the writer. An exception thrown earlier leaves the file open and
            // partly written.
            sw.Close();
        }
        
        internal FunctionProfile convertCallTreeNodeToFunction(Shared.CallNodeRecord ctn)
        {
            CPUFrequency cpuFreq = new CPUFrequency(ctn.Clock.Frequency);

            FunctionProfile fp = null;

            // A CPU-time profile is built only when CPU time was recorded. Otherwise the plain
            // profile carries no CPU fields.
            if (ctn.TotalCpuTime > 0)
            {
                fp = new FunctionCPUProfile();
                (fp as FunctionCPUProfile).CPUTotalTime = new Time(cpuFreq, ctn.TotalCpuTime);
				(fp as FunctionCPUProfile).CPUOwnTime   = new Time(cpuFreq, ctn.OwnCpuTime);
            }
            else
                fp = new FunctionProfile();

            fp.TheProfile = this;
            fp.NumberOfCalls = ctn.Statistics.Calls;
            // Aggregates are built from raw ticks plus the call count, and converted with this
            // node's own clock frequency.
            fp.OwnTime = new AggregatedValue(cpuFreq, ctn.Statistics.OwnTimeSum, ctn.Statistics.OwnTimeMin, ctn.Statistics.OwnTimeMax, fp.NumberOfCalls);
            fp.TotalTime = new AggregatedValue(cpuFreq, ctn.Statistics.TotalTimeSum, ctn.Statistics.TotalTimeMin, ctn.Statistics.TotalTimeMax, fp.NumberOfCalls);
            fp.SuspensionTime = new Time(cpuFreq, ctn.Statistics.SuspensionTime);
            if (_functionID2FunctionName.ContainsKey(ctn.Statistics.MethodId))
                fp.Name = _functionID2FunctionName[ctn.Statistics.MethodId];
            // Thread ID 0 means no thread, and fp.Thread stays null.
            if (ctn.Statistics.ThreadId != 0)
            {
                if (_threadID2Thread.ContainsKey(ctn.Statistics.ThreadId))
                    fp.Thread = _threadID2Thread[ctn.Statistics.ThreadId];
                else
                {
                    ProfileInfo.Data.Thread thrd = new ProfileInfo.Data.Thread();
                    // An unknown thread is added to the shared table with an empty name, so later
                    // nodes reuse the same Thread object.
                    _threadID2Thread[ctn.Statistics.ThreadId] = thrd;
                    thrd.ID = (long) ctn.Statistics.ThreadId;
                    thrd.Name = "";
                    fp.Thread = thrd;
                }
            }
            fp._methodID = ctn.Statistics.MethodId;
			
			if (ctn.Statistics.Baseline != null)
			{
			    // Deltas are current minus baseline. For example, 120 calls against a baseline of
			    // 100 gives 20.
			    fp.DeltaCalls = fp.NumberOfCalls - ctn.Statistics.Baseline.Calls;

                // Baseline ticks are converted with the baseline clock's frequency, so both sides
                // are in milliseconds before subtracting. For example, 3,000,000 ticks at
                // 3,000,000 Hz is 1000 ms.
                long baseFreq = Shared.Clocks.Baseline.Frequency;
                /* Get deltas normalized to single cpu frequency. */
			    fp.DeltaOwnTime   = fp.OwnTime.Sum.ToMilliseconds() - (new Time(baseFreq, ctn.Statistics.Baseline.OwnTime)).ToMilliseconds();
			    fp.DeltaTotalTime = fp.TotalTime.Sum.ToMilliseconds() - (new Time(baseFreq, ctn.Statistics.Baseline.MethodTime)).ToMilliseconds();

				// CPU deltas are computed only when either side recorded CPU time; otherwise they
				// keep their defaults.
				if (ctn.TotalCpuTime > 0 || ctn.Statistics.Baseline.TotalCPUTime > 0)
					fp.DeltaCPUTotalTime = fp.CPUTotalTime.ToMilliseconds() - (new Time(baseFreq, ctn.Statistics.Baseline.TotalCPUTime)).ToMilliseconds();
				
				if (ctn.Statistics.OwnCpuTime > 0 || ctn.Statistics.Baseline.OwnCPUTime > 0)
					fp.DeltaCPUOwnTime = fp.CPUOwnTime.ToMilliseconds() - (new Time(baseFreq, ctn.Statistics.Baseline.OwnCPUTime)).ToMilliseconds();
			}

            return fp;
        }

        /// <summary>
        /// Returns all functions with TIME statistics
        /// </summary>
        /// <returns>List of FunctionProfile objects</returns>
        public List<FunctionProfile> GetFunctions()
        {
            // double.MinValue lets every function pass the own-time filter.
            return GetFunctions(double.MinValue);
        }
        
        /// <summary>
        /// Returns all functions with TIME statistics greater than <paramref name="minTime"/>
        /// </summary>
        /// <param name="minTime">Minimum OWN time</param>
        /// <returns>List of FunctionProfile objects</returns>
        public List<FunctionProfile> GetFunctions(double minTime)
        {
            List<FunctionProfile> functions = new List<FunctionProfile>();
            foreach (Shared.CallNodeRecord ctn in _analyzedData.FunctionTable.Children)
            {
                FunctionProfile fp = convertCallTreeNodeToFunction(ctn);
                // The test is strictly greater than, and compares the raw own-time sum value
                // rather than milliseconds.
                if (fp.OwnTime.Sum.Value > minTime)
                    functions.Add(fp);
            }

            return functions;
        }
        
        /// <summary>
        /// Returns function profiles matching given <paramref name="functionPattern"/>
        /// </summary>
        /// <param name="functionPattern">Wild-card patterns can be used in function name.</param>
        /// <returns>List of FunctionProfile objects</returns>
        public List<FunctionProfile> GetFunctions(string functionPattern)
        {
            List<FunctionProfile> functions = new List<FunctionProfile>();
            foreach (Shared.CallNodeRecord ctn in _analyzedData.FunctionTable.Children)
            {
                // The pattern is matched against the node name, and only matching nodes are
                // converted.
                if (Shared.PatternMatcher.Matches(functionPattern, ctn.Name))
                {
                    FunctionProfile fp = convertCallTreeNodeToFunction(ctn);
                    functions.Add(fp);
                }
            }
            
            return functions;
        }

        /// <summary>
        /// Gets a CallTreeProfileNode representing the root tree. This can be quite time-consuming.
        /// </summary>
        /// <returns>CallTreeProfileNode representing the tree.</returns>
        public CallTreeProfileNode GetCallTree()
        {
            // The tree is built once and cached; later calls return the same object.
            if (_convertedCallTree != null)
                return _convertedCallTree;

            FunctionProfile root = convertCallTreeNodeToFunction(_analyzedData.CallTreeRoot);
            CallTreeProfileNode rootNode = new CallTreeProfileNode(null, root);
            // Conversion is recursive, so a very deep call tree can overflow the stack.
            recConvert(_analyzedData.CallTreeRoot, ref rootNode);
            _convertedCallTree = rootNode;
            return rootNode;
        }
        
        private void recConvert(Shared.CallNodeRecord parent, ref CallTreeProfileNode resultParent)
        {
            // Nodes whose ChildList is null keep Children null rather than an empty list.
            if (parent.ChildList == null)
                return;
            resultParent.Children = new List<CallTreeProfileNode>();
            foreach (Shared.CallNodeRecord child in parent.Children)
            {
                FunctionProfile fp = convertCallTreeNodeToFunction(child);
                CallTreeProfileNode newNode = new CallTreeProfileNode(resultParent, fp);
                resultParent.Children.Add(newNode);
                recConvert(child, ref newNode);
            }
        }

    }
}
