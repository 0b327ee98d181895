/*
 * Turns analyzed trace data into lists of TraceEventNode objects for querying. The constructor
 * runs Init, which fills two lookup tables from the shared TraceProfilersInfo.InfoMain and from
 * the thread rows of the data. Each conversion reads those tables to attach a Thread and an
 * EventName to a node. The GetTraceEvents overloads walk the trace enumerator and pass each kept
 * TraceNode to one converter, and GetProfile passes the same data, processor and file name on to a
 * Profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Shared;
using Thread = Pelreza.SpeedTrace.Analysis.ProfileInfo.Data.Thread;

namespace Pelreza.SpeedTrace.Analysis
{
	public class Trace
	{
		private AnalyzedData _analyzedData;
		internal TraceProcessorX TheTraceProcessor;
		internal string TraceFileName;

		//for query
		private Dictionary<long, Thread> _threadID2Thread = new Dictionary<long, Thread>();
		/// <summary>
		/// Keyed by method ID from the method table; the converter looks nodes up here by
		/// RawData.MethodID.
		/// </summary>
		private Dictionary<long, EventName> _functionID2FunctionName = new Dictionary<long, EventName>();

		internal Trace(AnalyzedData data)
		{
			_analyzedData = data;

			Init(data, _threadID2Thread, _functionID2FunctionName);
		}

		/// <summary>
		/// Only adds or overwrites entries in the dictionaries it is given and never clears them.
		/// </summary>
		internal static void Init(AnalyzedData data, Dictionary<long, Thread> _threadID2Thread, Dictionary<long, EventName> _functionID2FunctionName)
		{
			//init threads
			foreach (uint threadID in TraceProfilersInfo.InfoMain.Thread2Name.Keys)
			{
				var threadName = TraceProfilersInfo.InfoMain.Thread2Name[threadID];
				var thread = new Thread();
				_threadID2Thread[threadID] = thread;
				thread.ID = threadID;
				thread.Name = threadName;
			}

			long threadId;
			Thread unnamedThread;

#pragma warning disable 168
			// Row thread IDs are added only when missing, with an empty name, so names taken from
			// InfoMain above are kept.
			foreach (DataRow row in data.Threads.Rows)
			{
				var columnName = ResourceStrings.ReadString(1125);
				var threadValue = row[columnName];
				var threadIdNow = Convert.ToInt64(threadValue);
				threadId = threadIdNow;
				if (!_threadID2Thread.ContainsKey(threadId))
				{
					unnamedThread = new Thread();
					_threadID2Thread[threadId] = unnamedThread;
					unnamedThread.ID = threadId;
					unnamedThread.Name = "";
				}
			}
#pragma warning restore 168

			//init functions
			foreach (uint functionID in TraceProfilersInfo.InfoMain.MethodTable.Keys)
			{
				var func = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(functionID);
				_functionID2FunctionName[functionID] = new EventName()
				{
					ClassName = func.ClassName,
					Namespace = func.Namespace,
					Signature = func.ParameterAsLongString,
					MethodName = func.FunctionName,
					Text = func.AsDisplayText,
					Module = func.Module
				};
			}
		}

		public List<TraceEventNode> GetTraceEvents()
		{
			var result = new List<TraceEventNode>();
			var enumerator = _analyzedData.Trace.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var tn = enumerator.Current as TraceNode;
				// The trace root itself is left out of the unfiltered list.
				if (tn != tn.TraceProfilerInfo.TraceRoot)
				{
					var eventNode = convertTraceNode2TraceNodeX(tn);
					result.Add(eventNode);
				}
			}

			return result;
		}

		public List<TraceEventNode> GetTraceEvents(DateTime start, DateTime end)
		{
			var result = new List<TraceEventNode>();
			var enumerator = _analyzedData.Trace.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var tn = enumerator.Current as TraceNode;
				// Keeps any node whose span overlaps the window, with both ends inclusive. For
				// example, a node running 5 to 9 with start 9 and end 12 is kept, because 9 is not
				// before 9.
				if (tn.AbsoluteEndTime < start)
					continue;
				if (tn.AbsoluteStartTime > end)
					continue;
				var eventNode = convertTraceNode2TraceNodeX(tn);
				result.Add(eventNode);
			}

			return result;
		}

		public List<TraceEventNode> GetTraceEvents(long startID, long endID)
		{
			var result = new List<TraceEventNode>();
			var enumerator = _analyzedData.Trace.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var tn = enumerator.Current as TraceNode;
				// Uses the same inclusive overlap test as the time overload, applied to the node's
				// start and end IDs.
				if (tn.IDEnd < startID)
					continue;
				if (tn.IDStart > endID)
					continue;
				var eventNode = convertTraceNode2TraceNodeX(tn);
				result.Add(eventNode);
			}

			return result;
		}

		private TraceEventNode convertTraceNode2TraceNodeX(TraceNode tn)
		{
			TraceEventNode rn;
			// A data node is built when either the arguments or the result is non-null, even if
			// the other one is null.
			if (tn.FunctionArguments != null || tn.FunctionResult != null)
			{
				var node = new TraceEventDataNode
				{
					Arguments = tn.FunctionArguments,
					ReturnValue = tn.FunctionResult
				};
				rn = node;
			}
			else
			{
				rn = new TraceEventNode();
			}

			// A thread missing from the table gets a new default Thread, which is not stored back
			// into the table.
			if (_threadID2Thread.ContainsKey(tn.RawData.ThreadID))
				rn.Thread = _threadID2Thread[tn.RawData.ThreadID];
			else
				rn.Thread = new Thread();

			// Duration in raw timestamp units, turned into a Time with the clock speed. For
			// example, start 1000 and end 4000 give 3000 units.
			var totalTime = tn.RawData.RelativeEndTimeStamp - tn.RawData.RelativeStartTimeStamp;
			rn.TotalTime = new Time((CPUFrequency)TraceProcessorX.ClockSpeed, totalTime);

			if (_functionID2FunctionName.ContainsKey(tn.RawData.MethodID))
				rn.Name = _functionID2FunctionName[tn.RawData.MethodID];
			else
			{
				// Unknown method IDs get a fresh EventName whose only set field is the fallback
				// text.
				rn.Name = new EventName();
				rn.Name.Text = ResourceStrings.ReadString(991);
			}

			rn.AbsoluteStartTime = tn.AbsoluteStartTime;
			rn.AbsoluteEndTime = tn.AbsoluteEndTime;
			rn.StartPosition = tn.IDStart;
			rn.EndPosition = tn.IDEnd;
			// Event nodes are not linked to a profile here.
			rn.TheProfile = null;
			rn.Stack = tn.Stack;

			return rn;
		}

		public Profile GetProfile()
		{
			return new Profile(_analyzedData)
			{
				TheTraceProcessor = TheTraceProcessor,
				TraceFileName = TraceFileName
			};
		}
	}
}
