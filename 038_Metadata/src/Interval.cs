using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Metadata
{
	/// <summary>
	/// Specifies a range delimited by two integer values: start and end.
	/// </summary>
	public class Interval
	{
		/// <summary>
		/// First value of the range.
		/// </summary>
		public int Start;

		/// <summary>
		/// Second value of the range.
		/// </summary>
		public int End;

		public override string ToString()
		{
			// N0 adds group separators based on the current culture.
			string result = string.Format("{0} - {1}", Start.ToString("N0"), End.ToString("N0"));

			return result;
		}

		/// <summary>
		/// Merges all Interval objects that have an intersection between them.
		/// </summary>
		/// <param name="coll">List of Interval objects that must be merged.</param>
		/// <returns>The ranges where the intersections have been merged.</returns>
		public static List<Interval> Merge(IEnumerable<Interval> coll)
		{
			if (coll == null)
			{
				throw new ArgumentNullException("coll");
			}

			// Remove invalid entries
			IEnumerable<Interval> validRanges = coll.Where((Interval r) =>
			{
				return (r != null);
			});

			// Order by starting point
			List<Interval> ranges = validRanges.OrderBy((Interval r) =>
			{
				return r.Start;
			}).ToList();

			// Join all ranges that overlap
			int i = 0;
			while (i < ranges.Count - 1)
			{
				Interval currentRange = ranges[i];
				Interval nextRange = ranges[i + 1];

				// Sorting by Start makes the first condition always true; ranges that only touch,
				// such as 0-5 and 5-8, also merge into 0-8.
				if (currentRange.Start <= nextRange.Start && nextRange.Start <= currentRange.End)
				{
					// Join the two ranges
					ranges[i] = new Interval()
					{
						Start = currentRange.Start,
						End = Math.Max(currentRange.End, nextRange.End)
					};

					// The entries stay at index i, so the widened range is compared again with its
					// new neighbour.
					ranges.RemoveAt(i + 1);
				}
				else
				{
					i = i + 1;
				}
			}

			return ranges;
		}

		/// <summary>
		/// Lists the gaps between zero and the specified length that are not covered by the given ranges.
		/// </summary>
		/// <param name="coll">Ranges that cover parts of the length.</param>
		/// <param name="nrLength">Total length to inspect.</param>
		/// <returns>Collection of uncovered intervals.</returns>
		public static IEnumerable<Interval> FindGaps(IEnumerable<Interval> coll, int nrLength)
		{
			if (coll == null)
			{
				throw new ArgumentNullException("coll");
			}

			if (nrLength <= 0)
			{
				throw new ArgumentException("Length must be positive.");
			}

			List<Interval> merged = Merge(coll);

			// When the input is empty or holds only nulls, the whole length 0 to nrLength is one
			// gap.
			if (merged.Count == 0)
			{
				Interval initial = new Interval()
				{
					Start = 0,
					End = nrLength
				};

				yield return initial;
				yield break;
			}

			if (merged.First().Start != 0)
			{
				Interval head = new Interval()
				{
					Start = 0,
					End = merged.First().Start
				};

				yield return head;
			}

			// Each gap runs from one merged End to the next Start; after merging, the next Start
			// is always greater than the previous End.
			for (int index = 0; index < merged.Count - 1; index++)
			{
				Interval gap = new Interval()
				{
					Start = merged[index].End,
					End = merged[index + 1].Start
				};

				yield return gap;
			}

			Debug.Assert(merged.Last().End <= nrLength);

			// With merged 2-4 and 6-7 and a length of 10, the gaps are 0-2, 4-6 and 7-10.
			if (merged.Last().End != nrLength)
			{
				Interval tail = new Interval()
				{
					Start = merged.Last().End,
					End = nrLength
				};

				yield return tail;
			}
		}
	}
}
