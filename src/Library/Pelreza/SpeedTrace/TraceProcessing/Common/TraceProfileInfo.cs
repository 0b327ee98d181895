/*
 * Holds the state of one loaded trace: method table, trace root, filters, thread names and start
 * times, call tree lookups, comment ranges and profile data, along with save point managers found
 * beside the trace file. TraceProfilersInfo keeps two static slots, one for a main instance and
 * one for a reference instance. The constructor records the path and looks for save point files;
 * Clone builds a second instance that shares most tables by reference.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;


namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
	public class TraceProfilersInfo
	{
		static TraceProfileInfo ourTraceInfo;

		public static TraceProfileInfo InfoMain
		{
			get { return ourTraceInfo; }
			set { ourTraceInfo = value; }
		}

		public static TraceProfileInfo InfoReference;
	}

	public partial class TraceProfileInfo
	{
		/// <summary>
		/// Sampling is 1 and Tracing implicitly takes 2; a field that is never assigned, such as
		/// _CpuTraceType, holds 0, which matches neither.
		/// </summary>
		public enum CPUInfoType
		{
			Sampling = 1,
			Tracing,
		}

		public uint TotalItems;
		public TraceNode ourTraceRoot;
		public MethodInfo MethodTable;
		public uint ourTraceFilterUpdateTime;
		public long ourClockSpeedLong;
		public long ourFirstRelativeTimeStamp;
		public long ourLastRelativeTimeStamp;
		public TimePair ourSynchroTimePair;
		public long ourTraceStartTime;

		public LayerDefintion LayerDefiniton;

		private SavePointManagerEx _savePointManagerEx;

		string _TraceFileFullPath;
		bool _HasNewBlackBoxFormat;
		int _CurrentID;
		HashtableEx<uint, ThreadInfo> _Thread2Info;
		SavePointManager _SavePointManager;
		double _cpuCummulationInterval;
		string _SimplifyFilter;

		public Dictionary<int, CallTreeNode> CallStackID2CTN = new Dictionary<int, CallTreeNode>();

		public FilterList<FilterEntry> ourFilter = new FilterList<FilterEntry>();

		public Dictionary<long, string> Thread2Name = new Dictionary<long, string>();

		public Dictionary<long, DateTime> Thread2ThreadStartTime = new Dictionary<long, DateTime>();

		public Dictionary<CallTreeNode, Dictionary<ThreadMethod, CallTreeNode>> CallTreeNode2Children = new Dictionary<CallTreeNode, Dictionary<ThreadMethod, CallTreeNode>>();

		public ProfileInfo StaticProfileInfo = new ProfileInfo();

		public List<CommentRange> CommentRanges  = new List<CommentRange>();

		/// <summary>
		/// Static, so one mapping is shared by every instance, clones included.
		/// </summary>
		public static Dictionary<uint, uint> ThreadReference2ThreadCurrent = new Dictionary<uint, uint>();

		public List<uint> ThreadList
		{
			get
			{
				// A new list is built from Thread2Name's keys on each read, each key cast to uint,
				// so edits to the result do not reach the dictionary.
				List<uint> retlist = new List<uint>();

				foreach (long l in Thread2Name.Keys)
					retlist.Add((uint)l);

				return retlist;
			}
		}

		/// <summary>
		/// For a trace at run, the constructor passes run.speedtrace, so run.speedtrace.spsaveex is
		/// tried first and run.speedtrace.spsave otherwise. The extended manager is stored in both
		/// fields, so code that uses only _savePointManager reaches it. Any exception is swallowed,
		/// leaving the managers null.
		/// </summary>
		private void InitSaveManager(String traceFileFullPath)
		{
			try
			{
				String savePointFileFull = traceFileFullPath + ".spsave";
				String savePointFileFullEx = traceFileFullPath + ".spsaveex";

				if (File.Exists(savePointFileFullEx))
				{
					_savePointManagerEx = new SavePointManagerEx(savePointFileFullEx);

					_savePointManager = _savePointManagerEx;
				}
				else
				{
					_savePointManager = new SavePointManager(savePointFileFull);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The extended manager is preferred; when neither manager exists, an empty list is
		/// returned rather than null.
		/// </summary>
		public List<Entry> GetSuspendEntries()
		{
			if (_savePointManagerEx != null)
				return _savePointManagerEx.GetSuspendEntries();

			if (_savePointManager != null)
				return _savePointManager.GetSuspendEntries();

			return new List<Entry>();
		}

		public TraceProfileInfo(string traceFileFullPath)
		{
			TraceFileFullPath = traceFileFullPath;

			InitSaveManager(traceFileFullPath + ".speedtrace");

			// Set here so that SelectedStackViewerOffsets is not null unless a caller assigns
			// null.
			SelectedStackViewerOffsets = new List<double>();
		}
	
		public double StackViewerMarkPoint;

		private List<double> _selectedStackViewerOffsets ;

		public List<double> SelectedStackViewerOffsets
		{
			get
			{
				return _selectedStackViewerOffsets;
			}
			set
			{
				_selectedStackViewerOffsets = value;
			}
		}		

		/// <summary>
		/// The new instance is built with a null path, so it gets no save point managers of its
		/// own. Tables, filters, roots and comment ranges are shared by reference, while
		/// StaticProfileInfo is copied shallowly. ProfilerOverheadTimes is copied only when set,
		/// because its setter reads the value. Thread2Info, the layer definition and the GC entries
		/// are not copied.
		/// </summary>
		public TraceProfileInfo Clone()
		{
			TraceProfileInfo ret = new TraceProfileInfo(null);

			ret.CallStackID2CTN = CallStackID2CTN;
			ret.TraceFileFullPath = TraceFileFullPath;

			ret.StaticProfileInfo = StaticProfileInfo.Clone();

			ret.TotalItems = TotalItems;

			ret.RelativeTraceStartTime = RelativeTraceStartTime;
			ret.RelativeTraceEndTime = RelativeTraceEndTime;

			if (ProfilerOverheadTimes != null)
				ret.ProfilerOverheadTimes = ProfilerOverheadTimes;

			ret.ourTraceRoot = ourTraceRoot;

			ret.ourTraceFilterUpdateTime = ourTraceFilterUpdateTime;
			ret.ourSynchroTimePair = ourSynchroTimePair;
			ret.ourFilter = ourFilter;
			ret.ourClockSpeedLong = ourClockSpeedLong;
			ret.MethodTable = MethodTable;
			ret.Thread2Name = Thread2Name;
			// Assigned through the property so its setter also pushes the offset into any save
			// point manager the clone holds.
			ret.TraceStartTime = TraceStartTime;

			ret.Thread2ThreadStartTime = Thread2ThreadStartTime;

			ret.CommentRanges = CommentRanges;

			return ret;
		}

		public CPUInfoType CpuTraceType
		{
			get { return _CpuTraceType; }
			set { _CpuTraceType = value; }
		}

		public String TraceFileFullPath
		{
			get { return _TraceFileFullPath; }
			set { _TraceFileFullPath = value; }
		}

		public bool HasNewBlackBoxFormat
		{
			get { return _HasNewBlackBoxFormat; }
			set { _HasNewBlackBoxFormat = value; }
		}

		public int CurrentID
		{
			get { return _CurrentID; }
			set { _CurrentID = value; }
		}

		public HashtableEx<uint, ThreadInfo> Thread2Info
		{
			get { return _Thread2Info; }
			set { _Thread2Info = value; }
		}

		public SavePointManager _savePointManager
		{
			get { return _SavePointManager; }
			set { _SavePointManager= value; }
		}

		public double CPUCummulationInterval
		{
			get { return _cpuCummulationInterval; }
			set { _cpuCummulationInterval = value; }
		}

		public String SimplifyFilter
		{
			get { return _SimplifyFilter; }
			set { _SimplifyFilter = value; }
		}
	}
}
