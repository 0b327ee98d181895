using System;

namespace Metadata
{
    /// <summary>
    /// Holds the last recorded values of a profiled call.
    /// </summary>
    public class ProfilerCallState : IEquatable<ProfilerCallState>
    {
        /// <summary>
        /// Last number of profiler overhead min calls
        /// </summary>
        public uint LastNumberOfProfilerOverheadMinCalls { get; set; }
        /// <summary>
        /// Total BlackBoxCount
        /// </summary>
        public uint LastTotalBlackBoxCount { get; set; }
        /// <summary>
        /// Last Call NumberOfChildren
        /// </summary>
        public uint LastCallNumberOfChildren { get; set; }
        /// <summary>
        /// Last OwnBlackBoxCount
        /// </summary>
        public int LastOwnBlackBoxCount { get; set; }
        /// <summary>
        /// Last ChildEndTime
        /// </summary>
        public long LastChildEndTime { get; set; }
        /// <summary>
        /// Temporary own clock time
        /// </summary>
        public long ClockTempOwnTime { get; set; }
        /// <summary>
        /// Last own auto save time
        /// </summary>
        public long LastOwnAutoSaveTime { get; set; }
        /// <summary>
        /// Last auto save time
        /// </summary>
        public long LastAutoSaveTime { get; set; }
        /// <summary>
        /// Raw Data_Last EndTime
        /// </summary>
        public long RawData_LastEndTime { get; set; }
        /// <summary>
        /// Raw Data_Last StartTime
        /// </summary>
        public long RawData_LastStartTime { get; set; }
        /// <summary>
        /// Last CPU Time
        /// </summary>
        public long LastCPUTime { get; set; }
        /// <summary>
        /// Last CPUChild Time
        /// </summary>
        public long LastCPUChildEndTime { get; set; }
        /// <summary>
        /// Last Enter Position
        /// </summary>
        public long LastEnterPosition { get; set; }
        /// <summary>
        /// Last number of filtered profiler overhead min calls
        /// </summary>
        public uint LastNumberOfFilteredProfilerOverheadMinCalls { get; set; }
        /// <summary>
        /// Last number of CPU profiler overhead min calls
        /// </summary>
        public uint LastNumberOfCPUProfilerOverheadMinCalls { get; set; }

        /// <summary>
        /// Get Hash Code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Only the overhead call count feeds the hash, so two states that are equal under
            // Equals always hash alike; the cast to int can wrap to a negative value for counts
            // above int.MaxValue, which is harmless for hashing.
            return (int)LastNumberOfProfilerOverheadMinCalls;
        }
        /// <summary>
        /// Compares the overhead call count and the raw data start time.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ProfilerCallState other)
        {
            // Equality looks at just two fields; states that differ in any other recorded value
            // still compare equal. A null argument throws here because other is dereferenced
            // without a check.
            if (LastNumberOfProfilerOverheadMinCalls != other.LastNumberOfProfilerOverheadMinCalls)
            {
                return false;
            }
            // Second field of the identity: the raw data start time must also match.
            if (RawData_LastStartTime != other.RawData_LastStartTime)
            {
                return false;
            }
            return true;
        }
    }
}
