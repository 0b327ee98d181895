using System;

namespace Charting
{
  /// <summary>
  /// Maps axis values to a 0-1 position, either linearly or by the log of their ratio to the lower
  /// limit.
  /// </summary>
  internal class AxisScale
  {
    internal AxisScale()
    {
      InitializeLinear(0, 100);
    }

    internal void InitializeLinear(double lower, double upper)
    {
      // a zero-width range cannot be scaled - nudge parameters if necessary
      if (lower == upper) // upper and lower are identical
      {
        double nudge = Math.Max(0.00001, Math.Abs(lower) * 0.00001); // stays representable for large values
        lower -= nudge; // subtract a tiny amount
        upper += nudge; // add a tiny amount
      }
      // Example: lower 0, upper 100 gives scaleFactor 0.01, so 25 maps to 0.25.
      minimum = lower; maximum = upper; isLogarithmic = false; origin = lower; scaleFactor = 1 / (upper - lower);
    }

    internal void InitializeLogarithmic(double lower, double upper)
    {
      // a zero-width range cannot be scaled - nudge parameters if necessary
      if (lower == upper) // upper and lower are identical
      {
        // Scaling by a factor keeps the ratio away from 1, so Math.Log does not return 0.
        lower *= 0.99999;
        upper *= 1.00001;
      }
      // Example: lower 1, upper 100 gives scaleFactor 1/ln 100, so 10 maps to 0.5.
      minimum = lower; maximum = upper; isLogarithmic = true; origin = lower; scaleFactor = 1 / Math.Log(upper / lower); // scale factor for logarithmic transformation
    }

    internal double ToNormalized(double value)
    {
      // Log is undefined for a zero or negative ratio, so such values go to the lower end, or to 1
      // for a descending range.
      if (isLogarithmic && value / origin <= 0)
        return scaleFactor >= 0 ? 0 : 1;
      if (isLogarithmic)
        return (Math.Log(value / origin)) * scaleFactor;
      else
        return (value - origin) * scaleFactor;
    }

    internal double FromNormalized(double value)
    {
      if (isLogarithmic)
        return Math.Exp(value / scaleFactor) * origin;
      else
        return value / scaleFactor + origin;
    }

    internal double GetMaximum()
    {
      return maximum;
    }

    internal double GetMinimum()
    {
      return minimum;
    }

    private bool isLogarithmic;
    private double minimum;
    private double maximum;
    private double origin;
    private double scaleFactor;
  }
}
