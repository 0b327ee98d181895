namespace HeapAnalysis
{
	/// <summary>
	/// Base of the per-type counters (HeapStatistics).
	/// </summary>
	internal abstract class StatisticsBase
	{
	}
}
