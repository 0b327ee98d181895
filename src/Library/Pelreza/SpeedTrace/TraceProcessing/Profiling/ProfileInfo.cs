/*
 * Holds per-trace profile state: call stack, caller-callee, function and CPU usage filters, the
 * call tree root and update times, plus static IDs shared by all instances.
 */
using System;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;


namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
	public class ProfileInfo
	{
		/// <summary>
		/// Both IDs start at UInt32.MaxValue and are static, so an assignment affects every
		/// instance.
		/// </summary>
		public static uint _idThreadSuspend = UInt32.MaxValue;
		public static uint _idJITCompile = UInt32.MaxValue;
		public uint _TotalItemsMerged;
		public uint _TotalItemsUnMerged;
		/// <summary>
		/// Show parents that are invisible
		/// </summary>
		public static bool ShowInvisibleParents = false;

		public FilterList<ProfileFilterEntry> ourCallstackFilter = new FilterList<ProfileFilterEntry>();
		public FilterList<ProfileFilterEntry> ourCCFilter = new FilterList<ProfileFilterEntry>();
		public FilterList<ProfileFilterEntry> ourFunctionFilter = new FilterList<ProfileFilterEntry>();
		public FilterList<ProfileFilterEntry> ourCPUUsageFilter = new FilterList<ProfileFilterEntry>();


		public CallTreeNode ourRoot;

		public DateTime ourCallstackUpdateTime = DateTime.MinValue;
		public DateTime ourCallerCalleeUpdateTime = DateTime.MinValue;

		public ProfileInfo()
		{
			
		}

		/// <summary>
		/// Filters and the root are shared by reference. ourCPUUsageFilter and
		/// ourCallerCalleeUpdateTime are not copied, so the clone has a fresh filter and
		/// DateTime.MinValue.
		/// </summary>
		public ProfileInfo Clone()
		{
			ProfileInfo ret = new ProfileInfo();
			ret._TotalItemsMerged = _TotalItemsMerged;
			ret._TotalItemsUnMerged = _TotalItemsUnMerged;
			ret.ourCallstackFilter = ourCallstackFilter;
			ret.ourCCFilter = ourCCFilter;
			ret.ourFunctionFilter = ourFunctionFilter;
			ret.ourCallstackUpdateTime = ourCallstackUpdateTime;
			ret.ourRoot = ourRoot;

			return ret;
		}

		public int LoadedTraceProcessorVersion
		{
			get { return _LoadedTraceProcessorVersion; }
			set { _LoadedTraceProcessorVersion = value; }
		}

		int _LoadedTraceProcessorVersion;

		/// <summary>
		/// Clears the callstack filter in place, which also empties it for any clone made by Clone,
		/// since they share it.
		/// </summary>
		public void Dispose()
		{
			ourCallstackFilter.Clear();
			ourRoot = null;
		}

		public CallTreeNode InstanceRoot
		{
			get { return ourRoot; }
			set { ourRoot = value; }
		}
	}
}
