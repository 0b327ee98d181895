/*
 * Stores a tick count together with the frequency it was measured at, and converts that count to
 * milliseconds.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class Time
    {
        private CPUFrequency CPUFrequency;
        
        private long _value;

        public Time(CPUFrequency frequency, long value)
        {
            this.CPUFrequency = frequency;
            this.Value = value;
        }

        #region Value as Property
        public long Value
        {
            get{ return _value; }
            set{ _value = value; }
        }
        #endregion

        public double ToMilliseconds()
        {
            double l = (double)this.Value;
            // Ticks are divided by ticks per second and then scaled by 1000: 5000 ticks at a
            // frequency of 1000000 gives 1000 * 0.005 = 5 ms.
            return (1000 * (l / CPUFrequency.Value));
        }
    }
}
