/*
 * Turns a raw data minimum and maximum into a padded, tick-aligned axis range, and fills the major
 * and minor tick arrays for linear, logarithmic or time scales. The Set methods store padding,
 * rounding flags, a minimum step and the scale kind, and they must be called before ResolveRange,
 * which reads them all. ResolveRange normalises sign and order, then calls one Pad method and one
 * Layout method for the kind. The Layout method picks a step, rounds the ends when rounding is
 * enabled, and passes everything to GenerateTicks. GenerateTicks stores the arrays that
 * GetTickValues and GetMinorTickValues return, so those getters return null until ResolveRange has
 * run once.
 */
namespace Charting;

internal class AxisScale2
{
	/// <summary>
	/// Pair produced by ComputeNiceInterval and ComputeTimeStep: Start carries the major step and
	/// Step the minor step, not a start position.
	/// </summary>
	private class Interval
	{
		internal double Start;

		internal double Step;

		internal Interval(double start, double step)
		{
			Start = start;
			Step = step;
		}
	}

	/// <summary>
	/// Result of AlignTimeStart: Unit is the aligned start time and Count is the calendar step used
	/// to move that start backward in LayoutTimeTicks.
	/// </summary>
	private class TimeStep
	{
		internal double Unit;

		internal double Count;

		internal TimeStep(double unit, double count)
		{
			Unit = unit;
			Count = count;
		}
	}

	/// <summary>
	/// Mutable range that the Pad and Layout methods widen and round in place; ResolveRange returns
	/// it to the caller.
	/// </summary>
	internal class DataRange
	{
		internal double Minimum;

		internal double Maximum;

		internal DataRange(double minimum, double maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}
	}

	/// <summary>
	/// Kind codes compared as raw numbers in ResolveRange (3 log, 2 time). Every other value,
	/// ScaleSqrt included, takes the linear path.
	/// </summary>
	internal const int ScaleLinear = 0;

	internal const int ScaleSqrt = 1;

	internal const int ScaleLog = 3;

	internal const int ScaleTime = 2;

	private int scaleKind;

	/// <summary>
	/// Applied only when zeroAffinity is unset; see PadLinearRange.
	/// </summary>
	private double defaultZeroAffinity;

	/// <summary>
	/// Lower bound on the major and minor steps. Zero disables it; in log layout it is instead a
	/// lower bound on the start value.
	/// </summary>
	private double minimumStep;

	private double[] majorTicks;

	private double[] minorTicks;

	/// <summary>
	/// 1.7E+308 marks "not set by SetPadding", so the defaults (or zero for time scales) apply
	/// instead.
	/// </summary>
	private double upperPadding = 1.7E+308;

	private double lowerPadding = 1.7E+308;

	private double zeroAffinity = 1.7E+308;

	private double defaultUpperPadding = 0.1;

	private double defaultLowerPadding = 0.1;

	/// <summary>
	/// -1 means not set; SetAutoFlags stores 1 or 0. Linear and log layouts round on any non-zero
	/// value, while the time layout treats -1 as "round only if explicit padding was given".
	/// </summary>
	private int maxRounding = -1;

	private int minRounding = -1;

	/// <summary>
	/// Each row is a span threshold followed by up to three candidate minor steps in increasing
	/// order; a zero entry is skipped. ComputeTimeStep uses the first row whose threshold is at
	/// least the requested span.
	/// </summary>
	private static readonly int[][] TimeSteps = new int[31][]
	{
		new int[4] { 15, 1, 5, 0 },
		new int[4] { 20, 1, 5, 10 },
		new int[4] { 30, 5, 10, 15 },
		new int[4] { 60, 10, 15, 30 },
		new int[4] { 120, 20, 30, 60 },
		new int[4] { 300, 60, 150, 0 },
		new int[4] { 600, 60, 120, 300 },
		new int[4] { 1200, 120, 300, 600 },
		new int[4] { 1800, 300, 600, 900 },
		new int[4] { 3600, 300, 900, 1800 },
		new int[4] { 7200, 900, 1800, 3600 },
		new int[4] { 10800, 900, 1800, 3600 },
		new int[4] { 21600, 3600, 7200, 10800 },
		new int[4] { 43200, 7200, 10800, 21600 },
		new int[4] { 86400, 10800, 21600, 43200 },
		new int[4] { 172800, 21600, 43200, 86400 },
		new int[4] { 259200, 21600, 43200, 86400 },
		new int[4] { 345600, 43200, 86400, 172800 },
		new int[4] { 432000, 21600, 43200, 86400 },
		new int[4] { 864000, 86400, 172800, 432000 },
		new int[4] { 1296000, 86400, 259200, 432000 },
		new int[4] { 2592000, 432000, 864000, 1296000 },
		new int[4] { 5184000, 864000, 1296000, 2592000 },
		new int[4] { 7776000, 864000, 1296000, 2592000 },
		new int[4] { 15552000, 2592000, 5184000, 7776000 },
		new int[4] { 31104000, 5184000, 7776000, 15552000 },
		new int[4] { 62208000, 15552000, 31104000, 0 },
		new int[4] { 93312000, 31104000, 0, 0 },
		new int[4] { 124416000, 31104000, 62208000, 0 },
		new int[4] { 155520000, 31104000, 0, 0 },
		new int[4] { 311040000, 31104000, 62208000, 155520000 }
	};

	/// <summary>
	/// Snaps value to 1, 2, 5 or 10 times a power of ten. For value 37 the mantissa is 3.7, so the
	/// step becomes 50. The minor step is then picked: with minorCount 1 it is (50, 50), with 4 it
	/// is (50, 25), and with 5 it is the snapped 10, giving (50, 10).
	/// </summary>
	private Interval ComputeNiceInterval(double value, int minorCount)
	{
		value = System.Math.Log10(value);
		int exponent = (int)System.Math.Floor(value);
		value = System.Math.Pow(10.0, value - (double)exponent);
		// The 1e-7 slack keeps a mantissa such as 2.0000000001 from floating-point error from
		// being bumped up to the next nice value.
		if (value <= 1.0000001)
		{
			value = 1.0;
		}
		else if (value <= 2.0000001)
		{
			value = 2.0;
		}
		else if (value <= 5.0000001)
		{
			value = 5.0;
		}
		else
		{
			value = 10.0;
		}
		double step = value * System.Math.Pow(10.0, exponent);
		return (1 >= minorCount) ? new Interval(step, step) : ((5.0 == value && minorCount < 5) ? new Interval(step, step / 2.0) : new Interval(step, ComputeNiceInterval(step / (double)minorCount, 0).Step));
	}

	/// <summary>
	/// Picks a nice step for about tickCount intervals. When the range crosses zero and rounding is
	/// not disabled on both ends, the intervals are split between the positive and negative sides
	/// so that zero falls on a tick.
	/// </summary>
	private Interval ComputeStep(double maximum, double minimum, int tickCount, int minorCount)
	{
		if (minimum >= 0.0 || maximum <= 0.0 || (maxRounding == 0 && minRounding == 0))
		{
			return ComputeNiceInterval((maximum - minimum) / (double)tickCount, minorCount);
		}
		if (tickCount < 2)
		{
			tickCount = 2;
		}
		// The positive share of the ticks is found from maximum's fraction of the span. It is then
		// kept within 1 to tickCount-1, so each side of zero gets at least one interval.
		int positiveCount = (int)MathUtil.cbc867ea4e4d1b8e5328793d874ff2461(maximum / (maximum - minimum) * (double)tickCount);
		if (positiveCount == 0)
		{
			positiveCount = 1;
		}
		else if (positiveCount == tickCount)
		{
			positiveCount--;
		}
		// Takes the larger per-side step so that both sides fit. For maximum 30, minimum -10, four
		// ticks and a positive share of 3, this is max(30/3, 10/1) = 10.
		return ComputeNiceInterval(System.Math.Max(maximum / (double)positiveCount, (0.0 - minimum) / (double)(tickCount - positiveCount)), minorCount);
	}

	/// <summary>
	/// Widens the range in place before linear layout: it separates equal ends, snaps to zero when
	/// the data lies close enough to it, and adds the padding fractions.
	/// </summary>
	private void PadLinearRange(DataRange range)
	{
		// An equal range is widened by half its magnitude each way, so 10..10 becomes 5..15. A
		// 0..0 range becomes 0..100.
		if (range.Minimum == range.Maximum)
		{
			range.Maximum += System.Math.Abs(range.Minimum / 2.0);
			range.Minimum -= System.Math.Abs(range.Minimum / 2.0);
			if (range.Minimum == 0.0)
			{
				range.Maximum = 100.0;
			}
		}
		double upper = ((upperPadding == 1.7E+308) ? defaultUpperPadding : upperPadding);
		double lower = ((lowerPadding == 1.7E+308) ? defaultLowerPadding : lowerPadding);
		double zeroRatio = ((zeroAffinity == 1.7E+308) ? defaultZeroAffinity : zeroAffinity);
		// Zero affinity: with ratio 0.8, data 80..100 satisfies 100*0.8 >= 80, so the axis starts
		// at 0. The same rule mirrored applies to all-negative data and its maximum.
		if (range.Minimum > 0.0 && range.Maximum * zeroRatio >= range.Minimum)
		{
			range.Minimum = 0.0;
		}
		else if (range.Maximum < 0.0 && range.Minimum * zeroRatio <= range.Maximum)
		{
			range.Maximum = 0.0;
		}
		if (range.Minimum == 0.0)
		{
			lower = 0.0;
		}
		if (range.Maximum == 0.0)
		{
			upper = 0.0;
		}
		// Padding is skipped when both fractions are zero or when together they would take up the
		// whole axis.
		if ((upper == 0.0 && lower == 0.0) || !(upper + lower < 1.0))
		{
			return;
		}
		// The extras are scaled so that the paddings end up as the requested fractions of the
		// final span. For a span of 100 with 0.1 each way, each extra is 100*0.1/0.8 = 12.5, and
		// 12.5 is 0.1 of the new span of 125.
		double upperExtra = (range.Maximum - range.Minimum) * upper / (1.0 - upper - lower);
		double lowerExtra = (range.Maximum - range.Minimum) * lower / (1.0 - upper - lower);
		// Padding never pushes a non-negative range below zero or a non-positive range above zero.
		if (range.Minimum >= 0.0)
		{
			range.Maximum += upperExtra;
			range.Minimum = System.Math.Max(0.0, range.Minimum - lowerExtra);
		}
		else if (range.Maximum <= 0.0)
		{
			range.Maximum = System.Math.Min(0.0, range.Maximum + upperExtra);
			range.Minimum -= lowerExtra;
		}
		else
		{
			range.Maximum += upperExtra;
			range.Minimum -= lowerExtra;
		}
	}

	/// <summary>
	/// Chooses the major and minor steps, rounds the ends to multiples of the major step when
	/// rounding is enabled, and generates ticks.
	/// </summary>
	private void LayoutLinearTicks(DataRange range, int tickCount, int minorCount)
	{
		double minorStep;
		double start;
		double step;
		// With at most one tick, the step comes from minorCount, and the major step spans the
		// whole floored-to-ceiled range, so only its two ends are major ticks.
		if (tickCount <= 1)
		{
			minorStep = ComputeStep(range.Maximum, range.Minimum, minorCount, 1).Step;
			if (minorStep < minimumStep)
			{
				minorStep = ComputeNiceInterval(minimumStep, 1).Start;
			}
			start = System.Math.Floor(range.Minimum / minorStep) * minorStep;
			step = System.Math.Ceiling(range.Maximum / minorStep) * minorStep - start;
			if (minorCount == 1)
			{
				minorStep = step;
			}
		}
		else
		{
			Interval interval = ComputeStep(range.Maximum, range.Minimum, tickCount, minorCount);
			step = interval.Start;
			minorStep = interval.Step;
			if (step < minimumStep)
			{
				step = ComputeNiceInterval(minimumStep, 1).Start;
				minorStep = step;
			}
			else if (minorStep < minimumStep)
			{
				// When minimumStep raises the minor step, minimumStep (or its nice value) is used
				// only if MathUtil.cd6f708ac2c3b9c378be50e7eb840a002 accepts it against the major
				// step; otherwise minor ticks coincide with major ones.
				if (MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(step, minimumStep, 0.0001))
				{
					minorStep = minimumStep;
				}
				else
				{
					minorStep = ComputeNiceInterval(minimumStep, 1).Start;
					if (!MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(step, minorStep, 0.0001))
					{
						minorStep = step;
					}
				}
			}
			start = System.Math.Floor(range.Minimum / step) * step;
		}
		// Rounding runs unless the flag was explicitly set to 0, so the default -1 rounds too.
		if (minRounding != 0)
		{
			range.Minimum = start;
		}
		if (maxRounding != 0)
		{
			// The 1e-10 slack keeps a maximum already on a tick, give or take rounding error, from
			// being pushed one whole step further.
			range.Maximum = start + System.Math.Ceiling((range.Maximum - start) / step - 1E-10) * step;
		}
		GenerateTicks(new LinearTickGenerator(), range.Minimum, range.Maximum, start, step, minorStep);
	}

	/// <summary>
	/// Same as PadLinearRange, but a non-positive minimum is replaced by maximum/10000 and padding
	/// is applied to the natural-log span. For 1..1000 with 0.1 each way, about 0.86 is added to
	/// each log end, giving roughly 0.42..2371.
	/// </summary>
	private void PadLogRange(DataRange range)
	{
		if (range.Minimum == range.Maximum)
		{
			range.Maximum += System.Math.Abs(range.Minimum / 2.0);
			range.Minimum -= System.Math.Abs(range.Minimum / 2.0);
			if (range.Minimum == 0.0)
			{
				range.Maximum = 100.0;
			}
		}
		if (range.Minimum <= 0.0)
		{
			range.Minimum = range.Maximum / 10000.0;
		}
		double upper = ((upperPadding == 1.7E+308) ? defaultUpperPadding : upperPadding);
		double lower = ((lowerPadding == 1.7E+308) ? defaultLowerPadding : lowerPadding);
		if ((upper == 0.0 && lower == 0.0) || !(upper + lower < 1.0))
		{
			return;
		}
		double logMax = System.Math.Log(range.Maximum);
		double logMin = System.Math.Log(range.Minimum);
		double upperExtra = (logMax - logMin) * upper / (1.0 - upper - lower);
		double lowerExtra = (logMax - logMin) * lower / (1.0 - upper - lower);
		logMax += upperExtra;
		logMin -= lowerExtra;
		range.Maximum = System.Math.Exp(logMax);
		range.Minimum = System.Math.Exp(logMin);
	}

	/// <summary>
	/// Snaps a log10 value down to the log of 1, 2 or 5 times its decade, using the
	/// LogTickGenerator constants. The tolerance lets a value just short of the next level count as
	/// reaching it.
	/// </summary>
	private double FloorLogOneTwoFive(double value, double tolerance)
	{
		double whole = System.Math.Floor(value);
		double fraction = value - whole;
		return (fraction > 1.0 - tolerance) ? (whole + 1.0) : ((fraction > LogTickGenerator.Log10Five - tolerance) ? (whole + LogTickGenerator.Log10Five) : ((!(fraction > LogTickGenerator.Log10Two - tolerance)) ? whole : (whole + LogTickGenerator.Log10Two)));
	}

	/// <summary>
	/// Upward counterpart of FloorLogOneTwoFive; a fraction within tolerance above a level stays at
	/// that level.
	/// </summary>
	private double CeilLogOneTwoFive(double value, double tolerance)
	{
		double whole = System.Math.Floor(value);
		double fraction = value - whole;
		return (fraction > LogTickGenerator.Log10Five + tolerance) ? (whole + 1.0) : ((fraction > LogTickGenerator.Log10Two + tolerance) ? (whole + LogTickGenerator.Log10Five) : ((!(fraction > tolerance)) ? whole : (whole + LogTickGenerator.Log10Two)));
	}

	/// <summary>
	/// Snaps a log10 value down to an integer mantissa within its decade: log10(370) gives
	/// log10(300). CeilLogMantissa gives log10(400).
	/// </summary>
	private double FloorLogMantissa(double value, double tolerance)
	{
		double whole = System.Math.Floor(value);
		return whole + System.Math.Log10(System.Math.Floor(System.Math.Pow(10.0, value - whole + tolerance)));
	}

	private double CeilLogMantissa(double value, double tolerance)
	{
		double whole = System.Math.Floor(value);
		return whole + System.Math.Log10(System.Math.Ceiling(System.Math.Pow(10.0, value - whole - tolerance)));
	}

	/// <summary>
	/// Lays out ticks in log10 space, then turns the ticks back into data values. Narrow ranges are
	/// handed to linear layout.
	/// </summary>
	private void LayoutLogTicks(DataRange range, int tickCount, int minorCount)
	{
		double logMax = System.Math.Log10(range.Maximum);
		double logMin = System.Math.Log10(range.Minimum);
		// Less than 0.8 decades is laid out linearly. The log path still runs afterwards when
		// linear rounding brought the minimum down to exactly 0.
		if (logMax - logMin < 0.8)
		{
			LayoutLinearTicks(range, tickCount, minorCount);
			if (range.Minimum != 0.0)
			{
				return;
			}
		}
		double decadesPerTick = (logMax - logMin) / (double)tickCount;
		double start;
		double step;
		double minorStep;
		// Three densities by decades per tick: below 0.05, integer mantissas; below 0.3, the 1-2-5
		// levels; otherwise whole decades with a step of ceil(decadesPerTick).
		if (decadesPerTick < 0.05)
		{
			start = FloorLogMantissa(logMin, 1E-06);
			if (minimumStep > 0.0)
			{
				double logMinimumStep = System.Math.Log10(minimumStep);
				if (start < logMinimumStep)
				{
					start = CeilLogMantissa(logMinimumStep, 1E-06);
				}
			}
			// 1.5E+308 and 1.6E+308 are not real steps. They are markers that the maxRounding
			// branch below compares against to pick CeilLogMantissa or CeilLogOneTwoFive, and they
			// are also passed to LogTickGenerator.
			step = 1.5E+308;
			minorStep = 0.0;
		}
		else if (decadesPerTick < 0.3)
		{
			start = FloorLogOneTwoFive(logMin, 1E-06);
			if (minimumStep > 0.0)
			{
				double logMinimumStep = System.Math.Log10(minimumStep);
				if (start < logMinimumStep)
				{
					start = CeilLogOneTwoFive(logMinimumStep, 1E-06);
				}
			}
			step = 1.6E+308;
			minorStep = (((double)minorCount * 0.3 / decadesPerTick >= 6.0) ? 1.5E+308 : 0.0);
		}
		else
		{
			start = System.Math.Floor(logMin);
			if (minimumStep > 0.0)
			{
				start = System.Math.Max(start, System.Math.Ceiling(System.Math.Log10(minimumStep) - 1E-06));
			}
			// For 1..1e6 with five ticks, 6/5 = 1.2 decades per tick gives a step of 2 decades.
			step = System.Math.Ceiling(decadesPerTick);
			minorStep = step;
			if (step > 1.0)
			{
				// Looks for a divisor i of the step that
				// MathUtil.cd6f708ac2c3b9c378be50e7eb840a002 accepts and that gives fewer than
				// minorCount sub-steps; the first such match sets the minor step.
				for (int i = 1; (double)i < step / 2.0; i++)
				{
					if (MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(step, i, 1E-05) && step / (double)i < (double)minorCount)
					{
						minorStep = (long)MathUtil.cbc867ea4e4d1b8e5328793d874ff2461(step / (double)i);
						break;
					}
				}
			}
			else
			{
				double ratio = (double)minorCount / decadesPerTick;
				if (ratio >= 20.0)
				{
					minorStep = 1.5E+308;
				}
				else if (ratio >= 3.0 && minorCount > 1)
				{
					minorStep = 1.6E+308;
				}
			}
		}
		// When rounding is off, logMin stays at the data's own log, so ticks are generated from
		// the unrounded minimum.
		if (minRounding != 0)
		{
			logMin = start;
			range.Minimum = System.Math.Pow(10.0, logMin);
		}
		if (maxRounding != 0)
		{
			if (step == 1.6E+308)
			{
				logMax = CeilLogOneTwoFive(logMax, 1E-06);
			}
			else if (step == 1.5E+308)
			{
				logMax = CeilLogMantissa(logMax, 1E-06);
			}
			else
			{
				logMax = start + System.Math.Ceiling((logMax - start) / step) * step;
			}
			range.Maximum = System.Math.Pow(10.0, logMax);
		}
		// Ticks come back as exponents and are raised to 10^x in place below.
		GenerateTicks(new LogTickGenerator(), logMin, logMax, start, step, minorStep);
		for (int j = 0; j < majorTicks.Length; j++)
		{
			majorTicks[j] = System.Math.Pow(10.0, majorTicks[j]);
		}
		for (int k = 0; k < minorTicks.Length; k++)
		{
			minorTicks[k] = System.Math.Pow(10.0, minorTicks[k]);
		}
	}

	/// <summary>
	/// Chooses major and minor time steps for a span in seconds. Spans shorter than the first table
	/// row use plain nice numbers.
	/// </summary>
	private Interval ComputeTimeStep(double span, int minorCount)
	{
		if (span < (double)TimeSteps[0][0])
		{
			return ComputeNiceInterval(span, minorCount);
		}
		// Spans beyond the table are sized in units of 360 × 86400 = 31104000 seconds, then scaled
		// back.
		if (span > (double)TimeSteps[TimeSteps.Length - 1][0])
		{
			double years = span / 360.0 / 86400.0;
			Interval interval = ComputeNiceInterval(years, minorCount);
			interval.Start *= 31104000.0;
			interval.Step *= 31104000.0;
			return interval;
		}
		for (int i = 0; i < TimeSteps.Length; i++)
		{
			int[] row = TimeSteps[i];
			if (!(span <= (double)row[0]))
			{
				continue;
			}
			double minorStep = (double)row[0];
			// This reduces to span/minorCount. For span 50 and minorCount 4, the row {60, 10, 15,
			// 30} gives a target of 12.5, so 15 is picked and the result is (60, 15).
			double target = minorStep / (double)minorCount * span / (double)row[0];
			for (int j = 1; j < row.Length; j++)
			{
				if (row[j] != 0 && target < (double)row[j])
				{
					minorStep = row[j];
					break;
				}
			}
			return new Interval(row[0], minorStep);
		}
		return new Interval(span, span);
	}

	/// <summary>
	/// Time ranges are never padded below zero. Unlike the other kinds, unset padding means none
	/// rather than the defaults.
	/// </summary>
	private void PadTimeRange(DataRange range)
	{
		if (range.Minimum == range.Maximum)
		{
			range.Maximum += 60.0;
			range.Minimum -= 60.0;
			if (range.Minimum < 0.0)
			{
				range.Minimum = 0.0;
				range.Maximum = 120.0;
			}
		}
		double upper = ((upperPadding == 1.7E+308) ? 0.0 : upperPadding);
		double lower = ((lowerPadding == 1.7E+308) ? 0.0 : lowerPadding);
		if ((upper != 0.0 || lower != 0.0) && upper + lower < 1.0)
		{
			range.Maximum += (range.Maximum - range.Minimum) * upper / (1.0 - upper - lower);
			range.Minimum -= (range.Maximum - range.Minimum) * lower / (1.0 - upper - lower);
			range.Minimum = System.Math.Max(0.0, range.Minimum);
		}
	}

	/// <summary>
	/// Chooses a calendar boundary at or before time, using CivilDateTime, that suits the step
	/// size. It returns that boundary and the unit that LayoutTimeTicks uses to walk backward from
	/// it.
	/// </summary>
	private TimeStep AlignTimeStart(double time, double step, double span)
	{
		CivilDateTime date = new CivilDateTime((long)MathUtil.cbc867ea4e4d1b8e5328793d874ff2461(time));
		int year = date.Year();
		int month = date.Month();
		int day = date.Day();
		int hour = date.Hour();
		int minute = date.Minute();
		date.Second();
		if (step >= 31104000.0)
		{
			return new TimeStep(new CivilDateTime(year, 1, 1).TotalSeconds(), 31104000.0);
		}
		if (step >= 2592000.0)
		{
			// When the span covers at least three steps and the next larger unit, the coarser
			// boundary is used but the requested step is kept.
			if (span >= 3.0 * step && span >= 31104000.0)
			{
				return new TimeStep(new CivilDateTime(year, 1, 1).TotalSeconds(), step);
			}
			return new TimeStep(new CivilDateTime(year, month, 1).TotalSeconds(), 2592000.0);
		}
		if (step >= 86400.0)
		{
			return new TimeStep(new CivilDateTime(year, month, day).TotalSeconds(), 86400.0);
		}
		if (step >= 3600.0)
		{
			if (span >= 3.0 * step && span >= 86400.0)
			{
				return new TimeStep(new CivilDateTime(year, month, day).TotalSeconds(), step);
			}
			return new TimeStep(new CivilDateTime(year, month, day, hour, 0, 0).TotalSeconds(), 3600.0);
		}
		if (step >= 60.0)
		{
			if (span >= 3.0 * step && span >= 3600.0)
			{
				return new TimeStep(new CivilDateTime(year, month, day, hour, 0, 0).TotalSeconds(), step);
			}
			return new TimeStep(new CivilDateTime(year, month, day, hour, minute, 0).TotalSeconds(), 60.0);
		}
		if (step > 1.0)
		{
			return new TimeStep(new CivilDateTime(year, month, day, hour, minute, 0).TotalSeconds(), step);
		}
		return new TimeStep(System.Math.Floor(time), step);
	}

	/// <summary>
	/// Picks a time step, aligns the start to a calendar boundary, rounds the ends and generates
	/// ticks with ScaledTickGenerator.
	/// </summary>
	private void LayoutTimeTicks(DataRange range, int tickCount, int minorCount)
	{
		double span = range.Maximum - range.Minimum;
		Interval interval = ComputeTimeStep(span / (double)tickCount, minorCount);
		double step = interval.Start;
		double minorStep = interval.Step;
		// Some table steps are replaced by rounder ones once the whole span is long enough.
		if (step == 15552000.0 && span >= 93312000.0)
		{
			step = 31104000.0;
		}
		else if ((step == 864000.0 && span >= 7776000.0) || (step == 1296000.0 && span >= 7776000.0))
		{
			step = 2592000.0;
		}
		else if (step == 43200.0 && span >= 172800.0)
		{
			step = 86400.0;
		}
		else if (step <= 0.0)
		{
			step = range.Maximum - range.Minimum;
		}
		if (step < minimumStep)
		{
			step = ComputeTimeStep(minimumStep, 1).Start;
			minorStep = step;
		}
		else if (minorStep < minimumStep)
		{
			if (MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(step, minimumStep, 0.0001))
			{
				minorStep = minimumStep;
			}
			else
			{
				minorStep = ComputeTimeStep(minimumStep, 1).Start;
				if (!MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(step, minorStep, 0.0001))
				{
					minorStep = step;
				}
			}
		}
		TimeStep aligned = AlignTimeStart(range.Minimum, step, span);
		double start = aligned.Unit;
		double alignStep = aligned.Count;
		double next;
		// Moves the aligned start forward with DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b while
		// the next step is still at or before the minimum.
		while ((next = DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b(start, step)) <= range.Minimum)
		{
			start = next;
		}
		// By default the minimum is only snapped to start when an explicit non-zero lower padding
		// was set.
		if (minRounding == 1 || (minRounding == -1 && lowerPadding != 0.0 && lowerPadding != 1.7E+308))
		{
			range.Minimum = start;
		}
		// When start is off the minimum and the step is coarser than the alignment unit, start
		// moves back by alignStep while one step ahead of the candidate still reaches the minimum.
		if (start != range.Minimum && step > alignStep)
		{
			double previous = DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b(start, 0.0 - alignStep);
			while (DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b(previous, step) >= range.Minimum)
			{
				start = previous;
				previous = DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b(previous, 0.0 - alignStep);
			}
		}
		// Steps forward from start until reaching or passing the maximum, which then becomes the
		// new maximum.
		if (maxRounding == 1 || (maxRounding == -1 && upperPadding != 0.0 && upperPadding != 1.7E+308))
		{
			double end = start;
			while (end < range.Maximum)
			{
				next = DateHelper.cc3454d9ceda9d3ac2c8de244fa2a2d1b(end, step);
				end = next;
			}
			range.Maximum = end;
		}
		GenerateTicks(new ScaledTickGenerator(), range.Minimum, range.Maximum, start, step, minorStep);
	}

	/// <summary>
	/// When the generator yields fewer than two major ticks and no minor ticks, the two range ends
	/// become the major ticks.
	/// </summary>
	private void GenerateTicks(TickGeneratorBase generator, double minimum, double maximum, double start, double step, double minorStep)
	{
		bool generated = generator.TryGenerate(minimum, maximum, start, step, minorStep);
		if (generator.GetMajorTicks().Length < 2 && generator.GetMinorTicks().Length <= 0)
		{
			majorTicks = new double[2] { minimum, maximum };
		}
		else
		{
			majorTicks = generator.GetMajorTicks();
		}
		minorTicks = generator.GetMinorTicks();
	}

	/// <summary>
	/// Passing 1.7E+308 for any argument leaves that setting as it was. Negative paddings become 0.
	/// </summary>
	internal void SetPadding(double upper, double lower, double zero)
	{
		double previousUpper = upperPadding;
		double previousLower = lowerPadding;
		if (upper != 1.7E+308)
		{
			upperPadding = System.Math.Max(upper, 0.0);
		}
		if (lower != 1.7E+308)
		{
			lowerPadding = System.Math.Max(lower, 0.0);
		}
		// If the new paddings together reach the whole axis, both upper and lower revert to their
		// earlier values.
		if (((upperPadding == 1.7E+308) ? 0.0 : upperPadding) + ((lowerPadding == 1.7E+308) ? 0.0 : lowerPadding) >= 1.0)
		{
			upperPadding = previousUpper;
			lowerPadding = previousLower;
		}
		if (zero != 1.7E+308)
		{
			zeroAffinity = MathUtil.cf6a88dd008dbeacb4b62f8c43a48fe1d(0.0, zero, 1.0);
		}
	}

	/// <summary>
	/// After this call both flags are explicit, so ResolveFlag no longer falls back to its default.
	/// </summary>
	internal void SetAutoFlags(bool roundMinimum, bool roundMaximum)
	{
		minRounding = (roundMinimum ? 1 : 0);
		maxRounding = (roundMaximum ? 1 : 0);
	}

	/// <summary>
	/// Returns the stored flag for the chosen end, or defaultValue while that flag is still -1.
	/// </summary>
	internal bool ResolveFlag(bool forMinimum, bool defaultValue)
	{
		int flag = (forMinimum ? minRounding : maxRounding);
		if (flag != -1)
		{
			return flag == 1;
		}
		return defaultValue;
	}

	internal void SetMinimumStep(double step)
	{
		minimumStep = step;
	}

	internal void SetScaleKind(int kind)
	{
		scaleKind = kind;
	}

	internal void SetDefaultPadding(double upper, double lower, double zero)
	{
		defaultUpperPadding = upper;
		defaultLowerPadding = lower;
		defaultZeroAffinity = zero;
	}

	internal int GetScaleKind()
	{
		return scaleKind;
	}

	/// <summary>
	/// Main entry point. It widens and rounds the range and recomputes both tick arrays. Counts
	/// below 1 are raised to 1.
	/// </summary>
	internal DataRange ResolveRange(double minimum, double maximum, int tickCount, int minorCount)
	{
		DataRange range = new DataRange(minimum, maximum);
		tickCount = System.Math.Max(1, tickCount);
		minorCount = System.Math.Max(1, minorCount);
		// A log range that includes zero or crosses it keeps the end with the larger magnitude.
		// The other end becomes that end /10000, so -50..2 becomes -50..-0.005.
		if (scaleKind == 3 && ((range.Minimum < 0.0 && range.Maximum >= 0.0) || (range.Maximum < 0.0 && range.Minimum >= 0.0)))
		{
			if (System.Math.Abs(range.Minimum) > System.Math.Abs(range.Maximum))
			{
				range.Maximum = range.Minimum / 10000.0;
			}
			else
			{
				range.Minimum = range.Maximum / 10000.0;
			}
		}
		if (scaleKind == 2)
		{
			range.Minimum = System.Math.Max(0.0, range.Minimum);
			range.Maximum = System.Math.Max(0.0, range.Maximum);
		}
		// All-negative log ranges are mirrored to positive so that log10 applies, then mirrored
		// back along with the ticks below.
		bool negated = scaleKind == 3 && range.Minimum < 0.0 && range.Maximum < 0.0;
		if (negated)
		{
			range.Minimum = 0.0 - range.Minimum;
			range.Maximum = 0.0 - range.Maximum;
		}
		// Reversed input is laid out in ascending order and swapped back afterwards, so the
		// returned range keeps the caller's direction.
		bool swapped = range.Maximum < range.Minimum;
		if (swapped)
		{
			double maximumValue = range.Maximum;
			range.Maximum = range.Minimum;
			range.Minimum = maximumValue;
		}
		switch (scaleKind)
		{
		case 3:
			PadLogRange(range);
			LayoutLogTicks(range, tickCount, minorCount);
			break;
		case 2:
			PadTimeRange(range);
			LayoutTimeTicks(range, tickCount, minorCount);
			break;
		default:
			PadLinearRange(range);
			LayoutLinearTicks(range, tickCount, minorCount);
			break;
		}
		if (swapped)
		{
			double maximumValue = range.Maximum;
			range.Maximum = range.Minimum;
			range.Minimum = maximumValue;
		}
		if (negated)
		{
			range.Minimum = 0.0 - range.Minimum;
			range.Maximum = 0.0 - range.Maximum;
			for (int i = 0; i < ((majorTicks == null) ? 0 : majorTicks.Length); i++)
			{
				majorTicks[i] = 0.0 - majorTicks[i];
			}
			for (int i = 0; i < ((minorTicks == null) ? 0 : minorTicks.Length); i++)
			{
				minorTicks[i] = 0.0 - minorTicks[i];
			}
		}
		return range;
	}

	internal double[] GetTickValues()
	{
		return majorTicks;
	}

	internal double[] GetMinorTickValues()
	{
		return minorTicks;
	}
}
