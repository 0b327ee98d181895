/*
 * Holds per-thread, per-function call counts and clock times for instrumented code.
 */
namespace Pelreza.RuntimeAnalyzer.Performance.Instrumentation
{
	public partial class PerformanceData
	{
		public long ThreadID;
		public long FunctionID;
		public long NumberOfCalls;
		public long RecursiveNumberOfCalls;
		public long ClockOwnTime;
		public long ClockTotalTime;
		private long focusAddedClockTime;
		public long FocusAddedClockTime { get { return this.focusAddedClockTime; } internal set { this.focusAddedClockTime = value; } }
		public override string ToString()
		{
		    // Both times are divided by the same constant and formatted with "N0", which gives
		    // thousands separators and no decimals.
		    double divisor = 2.4e+06;
		    return string.Format("{0} Total: {1}, Own: {2}", NumberOfCalls, (ClockTotalTime / divisor).ToString("N0"), (ClockOwnTime / divisor).ToString("N0"));
		}
		/// <summary>
		/// Identity depends only on the thread and function ids, and the hash code uses the same
		/// two fields, so records with different timings still compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
		    PerformanceData other = (obj as PerformanceData);
		    return other != null && (ThreadID == other.ThreadID) && (FunctionID == other.FunctionID);
		}
		public override int GetHashCode()
		{
		    return ThreadID.GetHashCode() ^ FunctionID.GetHashCode();
		}
	}
}
