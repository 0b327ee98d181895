/*
 * Holds one heap region's address, block count, committed and allocated sizes, flags and identity,
 * plus a back-reference to the registry that indexes it. Merge adds another segment's counts into
 * this one and takes over its handle and id, which is how the registry combines segments sharing a
 * page or overlapping a query. DisplayName labels a heap by its one-based id and, for profiler
 * heaps, also by which of the registry's ten profiler handles it matches.
 */
namespace Analysis
{
	internal sealed class HeapSegment
	{
		private ulong baseAddress;
		private int blockCount;
		private long committed;
		private long allocated;
		private int flags;
		private int id;
		private int isProfilerHeap;
		private ulong heapHandle;
		private HeapRegistry heapInfo;

		public HeapSegment()
		{
		}

		public HeapSegment(long baseAddress)
		{
			Base = (ulong)baseAddress;
		}

		public ulong Base
		{
			get
			{
				return baseAddress;
			}
			set
			{
				baseAddress = value;
			}
		}

		public int BlockCount
		{
			get
			{
				return blockCount;
			}
			set
			{
				blockCount = value;
			}
		}

		public long Committed
		{
			get
			{
				return committed;
			}
			set
			{
				committed = value;
			}
		}

		public long Allocated
		{
			get
			{
				return allocated;
			}
			set
			{
				allocated = value;
			}
		}

		public int Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		public string DisplayName
		{
			get
			{
				// Ordinary heaps show only the one-based id, e.g. Id 0 gives "Heap ID=1".
				if (IsProfilerHeap == 0)
				{
					return string.Format("Heap ID={0}", Id + 1);
				}
				// HeapInfo must be set here. The number stays 0 when no handle matches, and if two
				// profiler properties hold the same handle, the first in the order checked below
				// wins. E.g. Id 2 matching ProfilerHeap2 gives "Profiler, Heap ID=3 - 2".
				int heapNumber = 0;
				if ((long)HeapHandle == HeapInfo.ProfilerHeap3)
				{
					heapNumber = 3;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap2)
				{
					heapNumber = 2;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap4)
				{
					heapNumber = 4;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap5)
				{
					heapNumber = 5;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap1)
				{
					heapNumber = 1;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap6)
				{
					heapNumber = 6;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap7)
				{
					heapNumber = 7;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap8)
				{
					heapNumber = 8;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap9)
				{
					heapNumber = 9;
				}
				else if ((long)HeapHandle == HeapInfo.ProfilerHeap10)
				{
					heapNumber = 10;
				}
				return string.Format("Profiler, Heap ID={0} - {1}", Id + 1, heapNumber);
			}
		}

		internal void Merge(HeapSegment other)
		{
			// A segment with no block count still counts as one block, so merging two zero-count
			// segments into an empty result gives 2.
			if (other.BlockCount == 0)
			{
				int count = BlockCount;
				BlockCount = count + 1;
			}
			else
			{
				BlockCount = BlockCount + other.BlockCount;
			}
			Committed = Committed + other.Committed;
			Allocated = Allocated + other.Allocated;
			// OR makes the profiler mark sticky: once any merged part is a profiler heap, so is
			// the result.
			IsProfilerHeap |= other.IsProfilerHeap;
			// Handle and id are overwritten, so the last segment merged wins; Flags is not touched
			// by a merge.
			HeapHandle = other.HeapHandle;
			Id = other.Id;
		}

		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public int IsProfilerHeap
		{
			get
			{
				return isProfilerHeap;
			}
			set
			{
				isProfilerHeap = value;
			}
		}

		public ulong HeapHandle
		{
			get
			{
				return heapHandle;
			}
			set
			{
				heapHandle = value;
			}
		}

		internal HeapRegistry HeapInfo
		{
			get
			{
				return heapInfo;
			}
			set
			{
				heapInfo = value;
			}
		}
	}
}
