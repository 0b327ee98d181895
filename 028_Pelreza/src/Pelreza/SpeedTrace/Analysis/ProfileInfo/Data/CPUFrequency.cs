/*
 * Wraps a tick frequency in a mutable long; the implicit conversion lets a plain long be passed
 * wherever a CPUFrequency is expected, for example to Time.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class CPUFrequency
    {
        private long _value;

        public CPUFrequency(long l)
        {
            this.Value = l;
        }

        public static implicit operator CPUFrequency(long l)
        {
          return new CPUFrequency(l);
        }

        #region Value as Property
        public long Value
        {
            get{ return _value; }
            set{ _value = value; }
        }
        #endregion
    }
}
