/*
 * Builds function-level and call-tree statistics from analyzed trace data, and reads machine,
 * timing and process details from the globally loaded trace. Each call tree node becomes a
 * FunctionProfile through convertCallTreeNodeToFunction, which converts raw tick counts with the
 * node's clock speed, resolves names and threads through two ID maps, and adds deltas when a
 * reference run is linked. The function listings, the name-pattern filter, the own-time filter,
 * the CSV export and the call-tree conversion all go through that one conversion. The two ID maps
 * are handed to Trace.Init in the constructor, and conversion may later add threads to the thread
 * map. The converted call tree is built once and cached.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.FlatInfo;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.IO;

namespace Pelreza.SpeedTrace.Analysis
{
    /// <summary>
    /// A profile of a trace. An object of this class provides methods for analyzing a trace.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// Source of every statistic here: the children of Functions are listed as functions, and
        /// CallTree is used as the root of the call hierarchy.
        /// </summary>
        private AnalyzedData _analyzedData;

        internal TraceProcessorX TheTraceProcessor;
        internal string TraceFileName;

        /// <summary>
        /// Shared with Trace.Init at construction, and convertCallTreeNodeToFunction adds an entry
        /// for any non-zero thread ID not yet present.
        /// </summary>
        private Dictionary<long, ProfileInfo.Data.Thread> _threadID2Thread = new Dictionary<long, ProfileInfo.Data.Thread>();
        /// <summary>
        /// Shared with Trace.Init at construction and only read in this class, so a node whose
        /// method ID is missing gets no name.
        /// </summary>
        private Dictionary<long, EventName> _functionID2FunctionName = new Dictionary<long, EventName>();

        /// <summary>
        /// Cache for GetCallTree that stays null until the first call. After that, the same tree is
        /// returned every time, even if AnalyzedData is later replaced.
        /// </summary>
        private CallTreeProfileNode _convertedCallTree;

        internal Profile(AnalyzedData data)
        {
            _analyzedData = data;
            // Both maps are still empty at this point. Trace.Init receives them along with the
            // data, and every lookup below relies on what it leaves in them.
            Pelreza.SpeedTrace.Analysis.Trace.Init(data, _threadID2Thread, _functionID2FunctionName);
        }

        internal AnalyzedData AnalyzedData
        {
            get { return _analyzedData; }
            set { _analyzedData = value; }
        }

        internal ProfileInfo.Data.EventName GetFunctionName(long methodID)
        {
            return _functionID2FunctionName[methodID];
        }

        internal ProfileInfo.Data.Thread GetThread(long threadID)
        {
            // Dictionary indexer, as in GetFunctionName: an unknown ID throws
            // KeyNotFoundException, and threads created during conversion are found here too.
            return _threadID2Thread[threadID];
        }

        public GeneralInfo GetGeneralInfo()
        {
            GeneralInfo gpi = new GeneralInfo();

            TraceOutput traceOutput = MainClass.TraceOutput;
            // A merged trace has several outputs, and GetGeneralInfoCollection handles that case
            // instead.
            if (traceOutput.MergedOutputs != null)
                throw new NotSupportedException("Method is not supported for merged traces");

            // Only the first target computer and its first target process are read.
            ProjectTargetComputer target = traceOutput.Project.TargetComputer[0];
            
            gpi.TheMachineData = new GeneralInfo.MachineData
            {
                MachineName = target.Name,
                CPUFrequency = TraceProfilersInfo.InfoMain.ourClockSpeedLong
            };
			
			gpi.TheTraceInfo = new GeneralInfo.TraceInfo
			{
                StartTime = TraceProfilersInfo.InfoMain.AbsoluteStartTime,
                EndTime = TraceProfilersInfo.InfoMain.AbsoluteEndTime
            };
			
			gpi.TheProcessData = new GeneralInfo.ProcessData{
                StartArguments = target.TargetProcess[0].StartArguments,
                ProcessName = target.TargetProcess[0].Name,
                PID = long.Parse(MainClass.TraceOutput.TraceItems.PID),
			};

            return gpi;
        }

        public List<GeneralInfo> GetGeneralInfoCollection()
        {
            TraceOutput traceOutput = MainClass.TraceOutput;
            if (traceOutput.MergedOutputs == null)
                throw new NotSupportedException("Method is supported only for merged traces");

            List<GeneralInfo> toReturn = new List<GeneralInfo>();

            // Every entry takes its timing from the main trace's profile info, so all entries share the same
            // frequency and time range.
            foreach (var trace in traceOutput.MergedOutputs)
            {
                GeneralInfo gpi = new GeneralInfo();

                // Machine and process details are read from each merged trace itself.
                ProjectTargetComputer target = trace.Project.TargetComputer[0];

                gpi.TheMachineData = new GeneralInfo.MachineData
                {
                    MachineName = target.Name,
                    CPUFrequency = TraceProfilersInfo.InfoMain.ourClockSpeedLong
                };

                gpi.TheTraceInfo = new GeneralInfo.TraceInfo
                {
                    StartTime = TraceProfilersInfo.InfoMain.AbsoluteStartTime,
                    EndTime = TraceProfilersInfo.InfoMain.AbsoluteEndTime
                };

                gpi.TheProcessData = new GeneralInfo.ProcessData
                {
                    StartArguments = target.TargetProcess[0].StartArguments,
                    ProcessName = target.TargetProcess[0].Name,
                    PID = long.Parse(trace.TraceItems.PID),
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
			// A reference trace to compare against switches the export to the differential layout,
			// which adds three delta columns.
			isDifferential = MainClass.CompareToReference != null;
			
			StreamWriter sw = new StreamWriter(filePath);
			
			if (!isDifferential)
			    sw.WriteLine("Thread,Function,Calls,TotalTime(ms),OwnTime(ms),MinTotalTime(ms),MaxTotalTime(ms),MinOwnTime(ms),MaxOwnTime(ms),SuspensionTime(ms),RecursiveCalls");
            else
			    sw.WriteLine("Thread,Function,Calls,TotalTime(ms),OwnTime(ms),MinTotalTime(ms),MaxTotalTime(ms),MinOwnTime(ms),MaxOwnTime(ms),SuspensionTime(ms),RecursiveCalls,DeltaCalls,DeltaOwnTime(ms),DeltaTotalTime(ms)");

            // Sorting a copy leaves the analyzed data in its own order, and rows come out ordered
            // by function name using string.Compare.
            List<CallTreeNode> sortedCallTreeNodes = new List<CallTreeNode>(_analyzedData.Functions.Children);
            sortedCallTreeNodes.Sort((x,y) => { return string.Compare(x.Name, y.Name); });

            for (int i=0; i<sortedCallTreeNodes.Count; i++)
            {
                CallTreeNode ctn = sortedCallTreeNodes[i];
                var pf = convertCallTreeNodeToFunction(ctn);

                // A function with no thread (thread ID 0) is written with thread ID 0.
                if (!isDifferential)
					sw.WriteLine(string.Format("{0:d},{1:s},{2:d},{3:f4},{4:f4},{5:f4},{6:f4},{7:f4},{8:f4},{9:f4},{10:d}", 
					  pf.Thread?.ID ?? 0L, pf?.Name?.Text ?? "<unknown>",
					  pf.NumberOfCalls, 
					  pf.TotalTime.Sum.ToMilliseconds(), pf.OwnTime.Sum.ToMilliseconds(),
					  pf.TotalTime.Min.ToMilliseconds(), pf.TotalTime.Max.ToMilliseconds(), 
					  pf.OwnTime.Min.ToMilliseconds(), pf.OwnTime.Max.ToMilliseconds(), 
					  pf.SuspensionTime.ToMilliseconds(), pf.NumberOfRecursiveCalls));
				else
				    sw.WriteLine(string.Format("{0:d},{1:s},{2:d},{3:f4},{4:f4},{5:f4},{6:f4},{7:f4},{8:f4},{9:f4},{10:d},{11:d},{12:f4},{13:f4}", 
					  pf.Thread?.ID ?? 0L, pf?.Name?.Text ?? "<unknown>",
					  pf.NumberOfCalls, 
					  pf.TotalTime.Sum.ToMilliseconds(), pf.OwnTime.Sum.ToMilliseconds(),
					  pf.TotalTime.Min.ToMilliseconds(), pf.TotalTime.Max.ToMilliseconds(), 
					  pf.OwnTime.Min.ToMilliseconds(), pf.OwnTime.Max.ToMilliseconds(), 
					  pf.SuspensionTime.ToMilliseconds(), pf.NumberOfRecursiveCalls,
					  pf.DeltaCalls, pf.DeltaOwnTime, pf.DeltaTotalTime));
            }

            // Closing flushes the buffered rows to the file.
            sw.Close();
        }
        
        internal FunctionProfile convertCallTreeNodeToFunction(CallTreeNode ctn)
        {
            // Each node carries its own profiler info, so its ticks are converted with the clock
            // speed of the trace the node came from.
            CPUFrequency cpuFreq = new CPUFrequency(ctn.TraceProfilerInfo.ourClockSpeedLong);

            FunctionProfile fp = null;

            // A node with any CPU time becomes a FunctionCPUProfile carrying CPU total and own
            // times, and any other node becomes a plain FunctionProfile.
            if (ctn.TotalCPUTime > 0)
            {
                fp = new FunctionCPUProfile();
                (fp as FunctionCPUProfile).CPUTotalTime = new Time(cpuFreq, ctn.TotalCPUTime);
				(fp as FunctionCPUProfile).CPUOwnTime   = new Time(cpuFreq, ctn.OwnCPUTime);
            }
            else
                fp = new FunctionProfile();

            fp.TheProfile = this;
            fp.NumberOfCalls = ctn.RawData.Calls;
            // Own and total times are aggregated from the raw minimum, maximum and summed tick
            // values, together with the call count.
            fp.OwnTime = new AggregatedValue(cpuFreq, ctn.RawData.OwnTime_MinValue, ctn.RawData.OwnTime_MaxValue, ctn.RawData.OwnTime_Value, fp.NumberOfCalls);
            fp.TotalTime = new AggregatedValue(cpuFreq, ctn.RawData.MethodTime_MinValue, ctn.RawData.MethodTime_MaxValue, ctn.RawData.MethodTime_Value, fp.NumberOfCalls);
            fp.SuspensionTime = new Time(cpuFreq, ctn.RawData.SuspensionTime);
            // A method ID missing from the name map leaves Name unassigned, and the CSV export
            // then prints <unknown> if Name or its Text is null.
            if (_functionID2FunctionName.ContainsKey(ctn.RawData.MethodId))
                fp.Name = _functionID2FunctionName[ctn.RawData.MethodId];
            // Thread ID 0 leaves Thread unassigned. Any other ID reuses the mapped thread, or gets
            // a new unnamed thread that is stored so later nodes on that thread share the same
            // object.
            if (ctn.RawData.ThreadID != 0)
            {
                if (_threadID2Thread.ContainsKey(ctn.RawData.ThreadID))
                    fp.Thread = _threadID2Thread[ctn.RawData.ThreadID];
                else
                {
                    ProfileInfo.Data.Thread thrd = new ProfileInfo.Data.Thread();
                    _threadID2Thread[ctn.RawData.ThreadID] = thrd;
                    thrd.ID = (long) ctn.RawData.ThreadID;
                    thrd.Name = "";
                    fp.Thread = thrd;
                }
            }
            fp._methodID = ctn.RawData.MethodId;
			
			// Deltas are filled only when the raw data links to a reference run, and each is
			// current minus reference. For example, 10 calls against 7 in the reference gives
			// DeltaCalls 3.
			if (ctn.RawData.RawDataReference != null)
			{
			    fp.DeltaCalls = fp.NumberOfCalls - ctn.RawData.RawDataReference.Calls;

                // Reference values use the reference trace's clock speed, while current values use
                // the node's own clock speed, so both sides are in milliseconds before
                // subtracting.
                long baseFreq = TraceProfilersInfo.InfoReference.ourClockSpeedLong;
                /* Get deltas normalized to single cpu frequency. */
			    fp.DeltaOwnTime   = fp.OwnTime.Sum.ToMilliseconds() - (new Time(baseFreq, ctn.RawData.RawDataReference.OwnTime)).ToMilliseconds();
			    fp.DeltaTotalTime = fp.TotalTime.Sum.ToMilliseconds() - (new Time(baseFreq, ctn.RawData.RawDataReference.MethodTime)).ToMilliseconds();

				// A CPU delta is computed when either side recorded CPU time, so a function with
				// CPU time only in the reference still gets one.
				if (ctn.TotalCPUTime > 0 || ctn.RawData.RawDataReference.CPUTotalTime > 0)
					fp.DeltaCPUTotalTime = fp.CPUTotalTime.ToMilliseconds() - (new Time(baseFreq, ctn.RawData.RawDataReference.CPUTotalTime)).ToMilliseconds();
				
				if (ctn.OwnCPUTime > 0 || ctn.RawData.RawDataReference.CPUTime > 0)
					fp.DeltaCPUOwnTime = fp.CPUOwnTime.ToMilliseconds() - (new Time(baseFreq, ctn.RawData.RawDataReference.CPUTime)).ToMilliseconds();
			}

            return fp;
        }

        /// <summary>
        /// Returns all functions with TIME statistics
        /// </summary>
        /// <returns>List of FunctionProfile objects</returns>
        public List<FunctionProfile> GetFunctions()
        {
            // Using double.MinValue as the threshold lets any own-time sum above the lowest double
            // pass.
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
            foreach (CallTreeNode ctn in _analyzedData.Functions.Children)
            {
                FunctionProfile fp = convertCallTreeNodeToFunction(ctn);
                // The test is strictly greater than, so a function whose own-time sum equals
                // minTime is left out.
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
            foreach (CallTreeNode ctn in _analyzedData.Functions.Children)
            {
                // Matching is done on the node's Name, and every matching node is converted with
                // no time threshold.
                if (Pelreza.Common.Utility.IsMatch(functionPattern, ctn.Name))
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
            if (_convertedCallTree != null)
                return _convertedCallTree;

            // The root node goes through the same conversion as any function, and then its subtree
            // is mirrored below it.
            FunctionProfile root = convertCallTreeNodeToFunction(_analyzedData.CallTree);
            CallTreeProfileNode rootNode = new CallTreeProfileNode(null, root);
            recConvert(_analyzedData.CallTree, ref rootNode);
            _convertedCallTree = rootNode;
            return rootNode;
        }
        
        /// <summary>
        /// Works depth-first: each child is converted, linked to its parent and fully expanded
        /// before its next sibling, so source order is kept. A node with a null ChildList returns
        /// early, leaving its Children unset.
        /// </summary>
        private void recConvert(CallTreeNode parent, ref CallTreeProfileNode resultParent)
        {
            if (parent.ChildList == null)
                return;
            resultParent.Children = new List<CallTreeProfileNode>();
            foreach (CallTreeNode child in parent.Children)
            {
                FunctionProfile fp = convertCallTreeNodeToFunction(child);
                CallTreeProfileNode newNode = new CallTreeProfileNode(resultParent, fp);
                resultParent.Children.Add(newNode);
                recConvert(child, ref newNode);
            }
        }

    }
}
