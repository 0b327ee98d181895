namespace Charting
{
  internal class ScaledTickGenerator : TickGeneratorBase
  {
    public ScaledTickGenerator()
    {
    }

    internal override double Advance(double value, double step)
    {
      return DateHelper.NextStep(value, step);
    }

    internal override double SnapToStep(double lower, double upper, double initial, double increment)
    {
      // Step initial down with a negated increment until it lies at or below lower
      while (initial > lower)
      {
        double decdown = DateHelper.NextStep(initial, -increment);
        initial = decdown;
      }
      return initial;
    }
  }
}
