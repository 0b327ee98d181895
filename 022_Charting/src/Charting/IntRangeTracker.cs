/*
 * Tracks the running minimum and maximum of two integer series fed through Include; before any
 * call, the minimums hold Int32.MaxValue and the maximums its negation.
 */
using System;

namespace Charting
{
  internal class IntRangeTracker
  {
    public IntRangeTracker()
    {
    }

    internal void Include(int first, int second)
    {
      if (MinFirst > first) MinFirst = first;
      if (MaxFirst < first) MaxFirst = first;
      if (MinSecond > second) MinSecond = second;
      if (MaxSecond < second) MaxSecond = second;
    }
    internal int MinFirst = Int32.MaxValue; internal int MinSecond = Int32.MaxValue; internal int MaxFirst = -Int32.MaxValue; internal int MaxSecond = -Int32.MaxValue;
  }
}
