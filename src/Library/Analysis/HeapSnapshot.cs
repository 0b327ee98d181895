using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
namespace Analysis
{
	/// <summary>
	/// Is the loaded heap snapshot data.
	/// </summary>
	internal sealed class HeapSnapshot
	{
		/// <summary>
		/// Default-Constructor
		/// </summary>
		public HeapSnapshot()
		{
			// Both lists start empty so callers can add rows without null checks.
			classStats = new List<TypeStatistics>();
			stackRecords = new List<TypeStatistic>();
		}


		/// <summary>
		/// Is Dictionary of names 
		/// </summary>
		public Dictionary<int, string> Names { get; set; } = new Dictionary<int, string>();
		/// <summary>
		/// Is list of type statistics
		/// </summary>
		internal List<TypeStatistics> classStats;
		/// <summary>
		/// Is list of type statistic entries
		/// </summary>
		internal readonly List<TypeStatistic> stackRecords;



		/// <summary>
		/// Is the list of detail roots
		/// </summary>
		internal List<DetailRoot> DetailRoots { get; set; } = new List<DetailRoot>();

		/// <summary>
		/// Is Allocation site unique id and parent item info
		/// </summary>
		internal Dictionary<long, ObjectDetailsNode> AllocationStackSiteId2SiteInfo { get; set; }

		/// <summary>
		/// Is the bucket distribution per dictionary object address
		/// </summary>
		internal Dictionary<long, Dictionary<int, int>> DictionaryObjectAddress2BucketDistribution { get; set; } = new Dictionary<long, Dictionary<int, int>>();

		/// <summary>
		/// Counts per type name for types rooted by event handlers.
		/// </summary>
		internal Dictionary<string, int> EventHandlerRootedTypes { get; set; } = new Dictionary<string, int>();

		/// <summary>
		/// Is the count of performance warnings per type
		/// </summary>
		internal Dictionary<string, int> DictionaryPerformanceWarningsTypes { get; set; } = new Dictionary<string, int>();

		/// <summary>
		/// Is the set of objects rooted by event handlers
		/// </summary>
		internal HashSet<ulong> EventHandlerRootedObjects { get; set; } = new HashSet<ulong>();

		/// <summary>
		/// Is the object node map
		/// </summary>
		internal ObjectNodeMap rootSummary;




		/// <summary>
		/// Returns the function infos along the allocation stack of the given site
		/// </summary>
		internal List<Pelreza.RuntimeAnalyzer.FunctionInfo> GetAllocationStack(int AllocationStackSiteId, Dictionary<long, Pelreza.RuntimeAnalyzer.FunctionInfo> FunctionInfos)
		{
			// Entries are added leaf first, walking from the given site up through its parents.
			List<Pelreza.RuntimeAnalyzer.FunctionInfo> results = new List<Pelreza.RuntimeAnalyzer.FunctionInfo>();
			while (true)
			{
				// A missing id leaves the out value null, which ends the walk; the returned bool
				// is not used.
				bool isAvailable = AllocationStackSiteId2SiteInfo.TryGetValue(AllocationStackSiteId, out ObjectDetailsNode allocationStackSite);
				// The walk stops at the first id with no site entry, so a parent id absent from
				// the map marks the top of the stack.
				if (allocationStackSite == null)
					break;
				// A function id without a known info still yields an entry, named by its number
				// plus "///", so the stack depth is kept.
				if (!FunctionInfos.TryGetValue(allocationStackSite.FunctionId, out Pelreza.RuntimeAnalyzer.FunctionInfo functionInfo))
					functionInfo = new Pelreza.RuntimeAnalyzer.FunctionInfo(allocationStackSite.FunctionId.ToString() + "///");
				results.Add(functionInfo);
				// A parent chain that loops back on itself would never reach a missing id and
				// keeps the loop running.
				AllocationStackSiteId = allocationStackSite.ParentId;
			}
			return results;
		}
		/// <summary>
		/// Loads the binary file of object bucket distributions
		/// </summary>
		public void LoadBucketDistribution(string filePath)
		{
			// A missing file leaves any earlier distributions in place; only an opened file clears
			// them.
			if (!File.Exists(filePath))
				return;
			// Cleared before reading, so a file that fails part way leaves only the entries read
			// before the failure.
			this.DictionaryObjectAddress2BucketDistribution.Clear();
			try
			{
				// A 10 MB buffer cuts the number of disk reads for large files.
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 10 * 1024 * 1024))
				using (BinaryReader s = new BinaryReader(fs))
				{
					// The header is a version and an object count, each Int32; the version is read
					// only to move past it.
					int version = s.ReadInt32();
					int bucketObjCount = s.ReadInt32();
					for (int i = 0; i < bucketObjCount; i++)
					{
						// Each object is an Int64 address, an Int32 pair count, then that many
						// Int32 pairs of type id and bucket count.
						long p = s.ReadInt64();
						Dictionary<int, int> sb = new Dictionary<int, int>();
						// A repeated address replaces the earlier distribution.
						this.DictionaryObjectAddress2BucketDistribution[p] = sb;
						int count = s.ReadInt32();
						for (int j = 0; j < count; j++)
						{
							int typeId = s.ReadInt32();
							int bucketCount = s.ReadInt32();
							sb[typeId] = bucketCount;
						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
