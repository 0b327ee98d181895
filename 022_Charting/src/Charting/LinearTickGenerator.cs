using System;

namespace Charting
{
  internal class LinearTickGenerator : TickGeneratorBase
  {
    public LinearTickGenerator()
    {
    }

    // Add one step
    internal override double Advance(double value, double step)
    {
      return value + step;
    }

    // Back up to an even step at or below lower
    internal override double SnapToStep(double lower, double upper, double initial, double increment)
    {
      // Example: initial 7, lower 2, increment 2 gives 7 - 3*2 = 1.
      return initial - Math.Ceiling((initial - lower) / increment) * increment;
    }
  }
}
