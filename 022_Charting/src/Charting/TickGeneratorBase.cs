using System;
using System.Collections;

namespace Charting
{
  /// <summary>
  /// Ticks are appended and the lists are never cleared, so each TryGenerate call adds to earlier
  /// results.
  /// </summary>
  internal abstract class TickGeneratorBase
  {
    // Returns the next tick position after value
    internal abstract double Advance(double value, double step);

    // Moves initial back so that it lies at or below lower
    internal abstract double SnapToStep(double lower, double upper, double initial, double increment);

    private System.Collections.ArrayList majorTicks = new System.Collections.ArrayList();
    private System.Collections.ArrayList minorTicks = new System.Collections.ArrayList();

    protected TickGeneratorBase()
    {
    }

    internal bool TryGenerate(double lower, double upper, double initial, double increment, double minorIncrement)
    {
      // Rejects a zero step or a step pointing away from upper, and leaves the lists unchanged.
      if (increment == 0 || (lower > upper && increment > 0) || (lower < upper && increment < 0))
        return false;
      // Descending limits are swapped so that Generate always walks upward.
      if (lower > upper)
      {
        double temp = lower; lower = upper; upper = temp;
        increment = -increment;
        minorIncrement = -minorIncrement;
        initial = SnapToStep(lower, upper, initial, increment); // Call abstract method
      }
      if (initial > lower)
      {
        // Example: initial 7, lower 2, increment 2 gives 7 - 3*2 = 1. The two log sentinel steps
        // start at the whole decade instead.
        if (increment != 1.6e308 && increment != 1.5e308)
          initial -= Math.Ceiling((initial - lower) / increment) * increment;
        else
          initial = Math.Floor(lower);
      }

      if (minorIncrement < 0)
        minorIncrement = 0;

      Generate(lower, upper, initial, increment, minorIncrement);
      return true;
    }

    private static double[] ToArray(System.Collections.ArrayList list)
    {
      double[] array = new double[list.Count];
      list.CopyTo(array);
      return array;
    }

    internal double[] GetMajorTicks()
    {
      return ToArray(majorTicks);
    }

    internal double[] GetMinorTicks()
    {
      return ToArray(minorTicks);
    }

    private void Generate(double lower, double upper, double initial, double increment, double minorIncrement)
    {
      int lookback = 0;
      // Ticks within 1e-7 of the span outside the limits are still kept. Within 1e-10 of the span,
      // values snap to a limit or to 0.
      double baseline = (upper - lower) * 1.0E-07;
      double global_baseline = baseline * 1.0E-03;
      while (initial <= upper + baseline)
      {
        // The 10000 cap is shared by the major and minor loops.
        if (++lookback > 10000) return;
        if (Math.Abs(upper - initial) < global_baseline) // Snap to axis limit if appropriate
          initial = upper;
        else if (Math.Abs(initial - lower) < global_baseline)
          initial = lower;
        if (initial >= lower - baseline && initial <= upper + baseline) // Exclude values outside of axis limits
          majorTicks.Add(Math.Abs(initial) < global_baseline ? 0.0 : initial);
        double prior = initial; // Remember old point, in case we need to interpolate.
        initial = Advance(initial, increment); // Compute next point up the axis
        // Minor ticks are made only for a log sentinel step, or for a positive minor step smaller
        // than the major step.
        if (minorIncrement == 1.6e308 || minorIncrement == 1.5e308 || (minorIncrement > 0 && minorIncrement < increment))
        {
          // Find the minor tick values between 'prior' and the current
          // major tick, stepping up from 'prior'.
          double current_minor_pos = Advance(prior, minorIncrement); // Take first possible minor tick for current interval
          // Stops when the gap left is under half the last step. Example: prior 0, step 0.3, major
          // tick 1 gives 0.3 and 0.6, but not 0.9.
          while (current_minor_pos < initial && (current_minor_pos - prior) < (initial - current_minor_pos) * 2.0)
          {
            if (++lookback > 10000) break; // Prevent infinite loop
            prior = current_minor_pos; // Set 'prior' value for next iteration
            if (prior >= lower - baseline && prior <= upper + baseline) // Exclude values outside of axis limits
              minorTicks.Add(Math.Abs(prior) < global_baseline ? 0.0 : prior);
            current_minor_pos = Advance(prior, minorIncrement); // Take next possible position for minor tick of this interval
          }
        }
      }
    }
  }
}
