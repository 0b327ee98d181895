/*
 * Orders ThreadStatInfo objects for a non-generic sort: SortKey is matched against three pooled
 * strings selecting thread id, name or own time, and any other key, null included, falls back to
 * CPU time.
 */
using System;

namespace Localization
{
    internal sealed class ThreadStatComparer : System.Collections.IComparer
    {
		public string SortKey;

		public int Direction;

		public ThreadStatComparer()
		{
			// The default of -1 inverts every comparison, so sorts run descending unless the
			// caller sets 1.
			this.Direction = -1;
		}

		public int Compare(object x, object y)
		{
			return this.CompareThreadStats(x as TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo, y as TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo);
		}

		public int CompareThreadStats(TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo a, TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo b)
		{
			string left = this.SortKey;
			if (left == StringPool.GetString(77671))
			{
				return ((int)(a.ThreadId - b.ThreadId)) * this.Direction;
			}
			if (left == StringPool.GetString(77700))
			{
				if (string.IsNullOrEmpty(a.Name) && string.IsNullOrEmpty(b.Name))
				{
					return 0;
				}
				// An empty or null name counts as smaller than any name before Direction applies,
				// so with -1 such threads sort last.
				if (string.IsNullOrEmpty(a.Name))
				{
					return -this.Direction;
				}
				if (string.IsNullOrEmpty(b.Name))
				{
					return this.Direction;
				}
				return string.Compare(a.Name, b.Name) * this.Direction;
			}
			if (left == StringPool.GetString(40144))
			{
				return Math.Sign(a.OwnTime - b.OwnTime) * this.Direction;
			}
			return Math.Sign((a.CPUTime - b.CPUTime) * this.Direction);
		}
    }
}
