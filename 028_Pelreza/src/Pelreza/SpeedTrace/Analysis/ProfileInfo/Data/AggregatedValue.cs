/*
 * Holds the minimum, maximum and sum of a measured duration, each as a Time at one CPU frequency,
 * together with the call count, and derives the per-call average from the sum and the count.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class AggregatedValue
    {
        private CPUFrequency CPUFrequency;
        
        public long NumberOfInvocations;
        
        private Time _min;
        
        public Time Max;
        
        public Time Sum;

        internal AggregatedValue(CPUFrequency frequency, long min, long max, long sum, long count)
        {
            this.CPUFrequency = frequency;
            Min = new Time(CPUFrequency, min);
            Max = new Time(CPUFrequency, max);
            Sum = new Time(CPUFrequency, sum);
            NumberOfInvocations = count;
        }

        #region Min as Property
        public Time Min
        {
            get { return _min; }
            set { _min = value; }
        }
        #endregion

        #region Avg as Property
        public Time Avg
        {
            get
            {
                // With zero invocations the sum itself is returned rather than dividing by zero; a
                // sum of 1003 ticks over 4 calls gives 250 ticks, because long division truncates.
                return new Time(CPUFrequency, NumberOfInvocations > 0 ? Sum.Value / NumberOfInvocations : Sum.Value);
            }
        }
        #endregion
    }
}
