/*
 * Indexes heap segments by the 4096-byte page their base falls on and answers range queries by
 * merging every indexed segment that overlaps a requested span. Register rounds a segment's base
 * down to its page, keeps the first segment seen for each page and folds later ones into it.
 * GetRange sorts the page bases lazily, binary-searches for the starting point, walks forward and
 * merges each overlapping segment into a fresh result. The last successful query is cached by
 * address and length, and Register empties that cache whenever it adds a new page. Segments read
 * the profiler heap handles held here to build their display names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
	internal sealed class HeapRegistry
	{
		private long profilerHeap1;
		private long profilerHeap2;
		private long profilerHeap3;
		private long profilerHeap4;
		private long profilerHeap5;
		private long profilerHeap6;
		private long profilerHeap7;
		private long profilerHeap8;
		private long profilerHeap9;
		private long profilerHeap10;
		private long easyHookHeap;
		private int numberOfHeaps;
		private int numberOfProfilerOverheadRegions;
		private bool isSorted;

		/// <summary>
		/// Result of the last query that found at least one segment; queries that find nothing
		/// leave it unchanged.
		/// </summary>
		private HeapSegment cachedSegment;

		private long cachedLength;

		private readonly Dictionary<ulong, HeapSegment> segments = new Dictionary<ulong, HeapSegment>();
		private readonly List<ulong> sortedBases = new List<ulong>();
		/// <summary>
		/// ulong.MaxValue marks the cache as empty; Register and GetRange reset it to this value.
		/// </summary>
		private ulong cachedAddress = 18446744073709551615uL;

		public HeapRegistry()
		{
		}

		public long ProfilerHeap1
		{
			get
			{
				return profilerHeap1;
			}
			set
			{
				profilerHeap1 = value;
			}
		}

		public long ProfilerHeap2
		{
			get
			{
				return profilerHeap2;
			}
			set
			{
				profilerHeap2 = value;
			}
		}

		public long ProfilerHeap3
		{
			get
			{
				return profilerHeap3;
			}
			set
			{
				profilerHeap3 = value;
			}
		}

		public long ProfilerHeap4
		{
			get
			{
				return profilerHeap4;
			}
			set
			{
				profilerHeap4 = value;
			}
		}

		public long ProfilerHeap5
		{
			get
			{
				return profilerHeap5;
			}
			set
			{
				profilerHeap5 = value;
			}
		}

		public long ProfilerHeap6
		{
			get
			{
				return profilerHeap6;
			}
			set
			{
				profilerHeap6 = value;
			}
		}

		public long ProfilerHeap7
		{
			get
			{
				return profilerHeap7;
			}
			set
			{
				profilerHeap7 = value;
			}
		}

		public long ProfilerHeap8
		{
			get
			{
				return profilerHeap8;
			}
			set
			{
				profilerHeap8 = value;
			}
		}

		public long ProfilerHeap9
		{
			get
			{
				return profilerHeap9;
			}
			set
			{
				profilerHeap9 = value;
			}
		}

		public long ProfilerHeap10
		{
			get
			{
				return profilerHeap10;
			}
			set
			{
				profilerHeap10 = value;
			}
		}

		public long EasyHookHeap
		{
			get
			{
				return easyHookHeap;
			}
			set
			{
				easyHookHeap = value;
			}
		}

		public int NumberOfHeaps
		{
			get
			{
				return numberOfHeaps;
			}
			set
			{
				numberOfHeaps = value;
			}
		}

		public int NumberOfProfilerOverheadRegions
		{
			get
			{
				return numberOfProfilerOverheadRegions;
			}
			internal set
			{
				numberOfProfilerOverheadRegions = value;
			}
		}

		internal void Register(HeapSegment segment)
		{
			// Set even when the segment is about to be merged away, so its DisplayName can still
			// reach the profiler handles.
			segment.HeapInfo = this;
			// Rounds down to the page start, e.g. base 10000: 10000 % 4096 = 1808, giving page
			// base 8192.
			ulong pageBase = segment.Base - segment.Base % 4096uL;
			if (!segments.ContainsKey(pageBase))
			{
				segments[pageBase] = segment;
				segment.Base = pageBase;
				// New bases are appended unsorted; GetRange sorts only while isSorted is false,
				// so it is cleared here along with the cached lookup.
				sortedBases.Add(pageBase);
				isSorted = false;
				cachedAddress = 18446744073709551615uL;
			}
			else
			{
				// A later segment on an already known page is folded into the stored one and is
				// not kept itself; its own Base stays unrounded.
				segments[pageBase].Merge(segment);
			}
		}

		/// <summary>
		/// Returns a new segment merging every region that starts at or before address + length and
		/// whose committed span ends past address, or null when none do. The cache is keyed on
		/// both address and length.
		/// </summary>
		internal HeapSegment GetRange(ulong address, long length)
		{
			// BinarySearch needs a sorted list, so the sort must happen before the search.
			if (!isSorted)
			{
				sortedBases.Sort();
				isSorted = true;
			}
			if (cachedAddress == address && cachedLength == length)
			{
				return cachedSegment;
			}
			bool found = false;
			// The result's Base is the queried address, not a page base, and it starts with zero
			// counts that Merge accumulates.
			HeapSegment result = new HeapSegment
			{
				Base = address,
				HeapInfo = this
			};
			int index = sortedBases.BinarySearch(address);
			if (index < 0)
			{
				// The complement gives the insertion point, and stepping back one reaches the last
				// base below the address, so a segment that starts earlier but reaches into the
				// range is still checked. E.g. bases [4096, 8192] with address 5000 give ~1, so
				// index 0. An address below every base gives -1, which Skip treats as zero.
				index = ~index - 1;
			}
			using (IEnumerator<ulong> enumerator = sortedBases.Skip(index).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ulong segmentBase = enumerator.Current;
					// Bases are sorted, so once one lies past the end of the range no later one
					// can qualify; a base exactly at address + length is still examined.
					if (segmentBase > address + (ulong)length)
					{
						break;
					}
					HeapSegment segment = segments[segmentBase];
					// Overlap uses the committed size, e.g. base 4096 with 1000 committed reaches
					// 5096, which is past address 5000, so it is merged.
					if (segmentBase + (ulong)segment.Committed > address)
					{
						result.Merge(segment);
						found = true;
					}
				}
			}
			if (!found)
			{
				return null;
			}
			// The address is written last, so at no point does it match the new query while the
			// stored segment or length are still from the previous one.
			cachedAddress = 18446744073709551615uL;
			cachedSegment = result;
			cachedLength = length;
			cachedAddress = address;
			return result;
		}
	}
}
