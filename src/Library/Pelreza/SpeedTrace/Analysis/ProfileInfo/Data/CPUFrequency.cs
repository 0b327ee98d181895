/*
 * Wraps a clock rate as a mutable long; the implicit conversion lets a plain long stand in
 * wherever a CPUFrequency is expected, as Time(0, 0) does.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class CPUFrequency
    {
        private long _value;
        public CPUFrequency(long l)
        {
            Value = l;
        }
        public static implicit operator CPUFrequency(long l)
        {
            return new CPUFrequency(l);
        }
        public long Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

}
