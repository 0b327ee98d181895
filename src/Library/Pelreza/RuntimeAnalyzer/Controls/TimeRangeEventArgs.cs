/*
 * Carries a start and end time; the range counts as empty when it spans MinValue to MaxValue or
 * has zero duration.
 */
using System;

namespace Pelreza.RuntimeAnalyzer.Controls
{
	public class TimeRangeEventArgs : EventArgs
	{
		public TimeRangeEventArgs()
		{ }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public double DurationMs => (EndTime - StartTime).TotalMilliseconds;

        public bool IsEmpty => (StartTime.Equals(DateTime.MinValue) && EndTime.Equals(DateTime.MaxValue)) || DurationMs == 0;
	}
}
