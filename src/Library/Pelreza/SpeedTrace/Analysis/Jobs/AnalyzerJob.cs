/*
 * Carries a path plus a starting time value and starting thread ID, all as mutable public fields.
 */
namespace Pelreza.SpeedTrace.Analysis.Jobs;

internal class AnalyzerJob
{
	public string path;

	public long startHighTime;

	public uint startThreadID;
}
