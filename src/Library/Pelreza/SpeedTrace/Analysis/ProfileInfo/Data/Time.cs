/*
 * Pairs a tick count with the frequency it was measured at.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class Time
    {
        private CPUFrequency CPUFrequency;
        private long _value;

        public Time(CPUFrequency frequency, long value)
        {
            CPUFrequency = frequency;
            Value = value;
        }

        public long Value { 
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Computes 1000 × ticks / frequency on doubles, so 5000 ticks at 1000000 per second give 5
        /// ms, and a zero frequency gives NaN or infinity instead of an exception.
        /// </summary>
        public double ToMilliseconds()
        {
            double d = Value;
            return 1000.0*(d/CPUFrequency.Value);
        }
    }
}
