/*
 * Steps tick positions in log10 space: ordinary steps just add, while the sentinel steps 1.6e308
 * and 1.5e308 give ticks at 1, 2 and 5 per decade or at each integer 1 to 9 per decade.
 */
using System;

namespace Charting
{
  internal class LogTickGenerator : TickGeneratorBase
  {
    internal static readonly double Log10Two = Math.Log10(2);
    internal static readonly double Log10Five = Math.Log10(5);

    public LogTickGenerator()
    {
    }

    internal override double Advance(double value, double step)
    {
      if (step == 1.6e308) // 1, 2, 5 per decade
      {
        double decimal_part = value - Math.Floor(value);
        if (decimal_part < (Log10Two - 0.0001)) return Log10Two + Math.Floor(value);
        if (decimal_part < (Log10Five - 0.0001)) return Log10Five + Math.Floor(value);
        return Math.Ceiling(value);
      }
      if (step == 1.5e308) // 1 <<--> 10
      {
        // For value 2.301 (about log10 of 200), 10^0.301 rounds to 2, so n is 3 and the next tick
        // is log10(3) + 2.
        int n = (int)Math.Round(Math.Pow(10, (value - Math.Floor(value)))) + 1;
        if (n < 10) return Math.Log10(n) + Math.Floor(value);
        return Math.Ceiling(value);
      }
      return value + step; // Standard; just add increment
    }

    internal override double SnapToStep(double lower, double upper, double initial, double increment)
    {
      if (increment != 1.6e308 && increment != 1.5e308)
        return initial - Math.Ceiling((initial - lower) / increment) * increment;
      return Math.Floor(lower);
    }
  }
}
