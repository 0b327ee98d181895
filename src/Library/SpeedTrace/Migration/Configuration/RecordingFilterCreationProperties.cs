namespace SpeedTrace.Migration.Configuration
{
    /// <summary>
    /// How recording filters are generated from a profile; SpeedTraceConfiguration stores the
    /// chosen values as ints (the values are those of the settings' documented defaults).
    /// </summary>
    public class RecordingFilterCreationProperties
    {
        /// <summary>Fully automated generation.</summary>
        public enum GenerationType
        {
            FTRACE_INCLUDE_EXCLUDE = 3,
        }

        /// <summary>Exclusion filter.</summary>
        public enum InclusionExclusionType
        {
            FTRACE_EXCLUSIVE = 1,
        }

        /// <summary>Low aggregation: entries derived from the call stacks.</summary>
        public enum AggregationLevelType
        {
            STACK_DERIVED = 1,
        }
    }
}
