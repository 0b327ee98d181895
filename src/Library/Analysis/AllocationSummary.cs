/*
 * Builds an allocation summary from one tab-separated text line. The first field is kept as the
 * type name. The next two hex fields give the total size and the number of sites. Each later group
 * of three hex fields becomes one AllocationSite in PathList.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;

namespace Analysis
{
	internal sealed class AllocationSummary
	{
		private readonly string type;
		private ulong size;
		private readonly int count;
		private readonly List<AllocationSite> pathList;

		internal string Type
		{
			get
			{
				return type;
			}
		}

		private ulong Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		private int Count
		{
			get
			{
				return count;
			}
		}

		internal List<AllocationSite> PathList
		{
			get
			{
				return pathList;
			}
		}

		public AllocationSummary(string line)
		{
			string[] fields = line.Split(new char[1] { '\t' });
			type = fields[0];
			Size = (ulong)ParseHex(fields[1]);
			count = (int)ParseHex(fields[2]);
			pathList = new List<AllocationSite>();
			// Count decides how many triples are read, so a count of 2 reads fields 3 through 8. A
			// line with fewer than 3 + 3 * Count fields throws IndexOutOfRangeException.
			for (int index = 0; index < Count; index++)
			{
				AllocationSite site = new AllocationSite
				{
					SiteId = (int)ParseHex(fields[3 + index * 3]),
					Count = (int)ParseHex(fields[4 + index * 3]),
					Size = (uint)ParseHex(fields[5 + index * 3])
				};
				PathList.Add(site);
			}
		}

		private static long ParseHex(string text)
		{
			return Utility.FromHexString(text);
		}
	}
}
