/*
 * Holds the min, max and sum of a measured duration in clock ticks, plus the call count, with each
 * tick value wrapped in a Time bound to one shared CPUFrequency so it can be turned into
 * milliseconds.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class AggregatedValue
    {
        private CPUFrequency CPUFrequency;
        private Time _min;
        public long NumberOfInvocations;
        public Time Max;
        public Time Sum;

        internal AggregatedValue(CPUFrequency frequency, long min, long max, long sum, long count)
        {
            CPUFrequency = frequency;
            Min = new Time(CPUFrequency, min);
            Max = new Time(CPUFrequency, max);
            Sum = new Time(CPUFrequency, sum);
            NumberOfInvocations = count;
        }

        public Time Min {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Integer division truncates, so a sum of 10 ticks over 3 calls gives 3 ticks; with zero
        /// calls the sum itself is returned instead of dividing by zero.
        /// </summary>
        public Time Avg
        {
            get { return new Time(CPUFrequency, NumberOfInvocations > 0 ? Sum.Value / NumberOfInvocations : Sum.Value); }
        }
    }
}
