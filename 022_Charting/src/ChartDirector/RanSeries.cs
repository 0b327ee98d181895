using System;
using Charting;

namespace ChartDirector
{
	/// <summary>
	/// The RanSeries class generates a random data series.
	/// </summary>
	public class RanSeries
	{
		/// <summary>
		/// Each instance owns its generator, so the same seed and the same sequence of calls
		/// reproduce the same data.
		/// </summary>
		private SeededRandom random;     // The underlying random number generator

		/// <summary>
		/// Construct a RanSeries object.
		/// </summary>
		/// <param name="seed">The seed to use for the random data</param>
		public RanSeries(int seed)
		{
			random = new SeededRandom(seed);
		}

		/// <summary>
		/// Construct a random data series.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="minValue">The minimum value for the random data.</param>
		/// <param name="maxValue">The maximum value for the random data.</param>
		/// <returns>A random data series.</returns>
		public virtual double[] getSeries(int len, double minValue, double maxValue)
		{
			// len must be non-negative, otherwise the allocation throws.
			double[] function = new double[len];
			for (int i = 0; i < len; ++i)
			{
				// Compute a random number in range(minValue, maxValue)
				function[i] = random.NextScaled(maxValue - minValue) + minValue;
			}
			return function;
		}

		/// <summary>
		/// Construct a trended random data series.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		/// <param name="lowerLimit">The low limit to stop the trend.</param>
		/// <param name="upperLimit">The upper limit to stop the trend.</param>
		/// <returns>A random data series.</returns>
		public virtual double[] getSeries2(int len, double startValue, double minDelta,
			double maxDelta, double lowerLimit, double upperLimit)
		{
			double[] function = new double[len];
			// The first element is startValue itself. Each later element is one clamped trend step
			// from the previous one.
			for (int i = 0; i < len; ++i)
			{
				function[i] = startValue;
				startValue = nextTrendValue(startValue, minDelta, maxDelta, lowerLimit, upperLimit);
			}
			return function;
		}

		/// <summary>
		/// Construct a trended random data series.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		/// <param name="lowerLimit">The low limit to stop the trend.</param>
		/// <returns>A random data series.</returns>
		public virtual double[] getSeries2(int len, double startValue, double minDelta,
			double maxDelta, double lowerLimit)
		{
			// 1e+308 is near the largest double, so the upper limit has no practical effect.
			return getSeries2(len, startValue, minDelta, maxDelta, lowerLimit, 1e+308);
		}

		/// <summary>
		/// Construct a trended random data series.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		/// <returns>A random data series.</returns>
		public virtual double[] getSeries2(int len, double startValue, double minDelta,
			double maxDelta)
		{
			// Both limits sit near the ends of the double range, so the trend is effectively
			// unbounded.
			return getSeries2(len, startValue, minDelta, maxDelta, -1e+308, 1e+308);
		}

		/**
		 * <summary>Same as getSeries2. Please use getSeries2 instead.</summary>
		 */
		public virtual double[] getSeries(int len, double startValue, double minDelta,
			double maxDelta, double lowerLimit, double upperLimit)
		{
			return getSeries2(len, startValue, minDelta, maxDelta, lowerLimit, upperLimit);
		}

		/**
		 * <summary>Same as getSeries2. Please use getSeries2 instead.</summary>
		 */
		public virtual double[] getSeries(int len, double startValue, double minDelta,
			double maxDelta, double lowerLimit)
		{
			return getSeries2(len, startValue, minDelta, maxDelta, lowerLimit);
		}

		/**
		 * <summary>Same as getSeries2. Please use getSeries2 instead.</summary>
		 */
		public virtual double[] getSeries(int len, double startValue, double minDelta,
			double maxDelta)
		{
			return getSeries2(len, startValue, minDelta, maxDelta);
		}

		/// <summary>
		/// This method generates a series of date/time values.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <param name="weekDayOnly">True if the date/time should occur only on weekdays. Saturdays and
		/// Sundays are excluded.</param>
		/// <returns>A data series of date/time values.</returns>
		public virtual double[] getDateSeries(int len, double startTime, double tickInc, bool weekDayOnly)
		{
			double[] function = new double[len];
			// 2592000 seconds is 30 days. Only shorter steps without weekday filtering use plain
			// addition. The calendar path rounds tickInc to whole seconds.
			if ((tickInc < 2592000) && !weekDayOnly)
			{
				for (int j = 0; j < len; ++j)
				{
					function[j] = startTime;
					startTime += tickInc;
				}
			}
			else
			{
				// For the period is longer than 30 days, setting the data points using simple increment can
				// result in DateTime accuracy error. Instead of using simple increment, we parse the period
				// into years, months, days, hours, minutes and seconds, and use these components to
				// increment the data points.
				long rp1 = (long)MathUtil.Round(tickInc);
				bool forward = (rp1 >= 0);
				if (!forward)
					rp1 = -rp1;
				// The step is split with 30-day months and 12-month years. Example: 31536000 s
				// (365 days) becomes 1 year, 0 months and 5 days.
				int seconds = (int)(rp1 % 60);
				rp1 /= 60;
				int minutes = (int)(rp1 % 60);
				rp1 /= 60;
				int hours = (int)(rp1 % 24);
				rp1 /= 24;
				int days = (int)(rp1 % 30);
				rp1 /= 30;
				int months = (int)(rp1 % 12);
				int years = (int)(rp1 / 12);
				CivilDateTime d = new CivilDateTime((long)MathUtil.Round(startTime));
				for (int k = 0; k < len; ++k)
				{
					// The value is recorded before stepping, so the first entry may fall on a
					// weekend. The do-while steps at least once, then repeats while on week day 0
					// or 6.
					function[k] = d.TotalSeconds();
					do
					{
						if (forward)
							d.Add(years, months, days, hours, minutes, seconds);
						else
							d.Subtract(years, months, days, hours, minutes, seconds);
					} while (weekDayOnly && ((d.DayOfWeek() == 0) || (d.DayOfWeek() == 6)));
				}
			}
			return function;
		}

		/// <summary>
		/// This method generates a series of date/time values.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <returns>A data series of date/time values.</returns>
		public virtual double[] getDateSeries(int len, double startTime, double tickInc)
		{
			return getDateSeries(len, startTime, tickInc, false);
		}

		/// <summary>
		/// This method generates a series of date/time values.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <param name="weekDayOnly">True if the date/time should occur only on weekdays. Saturdays and
		/// Sundays are excluded.</param>
		/// <returns>A data series of date/time values.</returns>
		public virtual DateTime[] getDateSeries(int len, DateTime startTime, double tickInc, bool weekDayOnly)
		{
			// The DateTime start is converted to chart seconds and the result converted back, so
			// calendar-path results land on whole seconds.
			return Chart.NTime(getDateSeries(len, Chart.CTime(startTime), tickInc, weekDayOnly));
		}

		/// <summary>
		/// This method generates a series of date/time values.
		/// </summary>
		/// <param name="len">The length of the series.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <returns>A data series of date/time values.</returns>
		public virtual DateTime[] getDateSeries(int len, DateTime startTime, double tickInc)
		{
			return getDateSeries(len, startTime, tickInc, false);
		}


		/// <summary>
		/// Generate an array containing values in 2D Random Walk.
		/// </summary>
		/// <param name="xLen">The length of the X-axis</param>
		/// <param name="yLen">The length of the Y-axis</param>
		/// <param name="minValue">The minimum value around which the data oscillates</param>
		/// <param name="maxValue">The maximum value around which the data oscillates</param>
		/// <returns>The created array</returns>
		public virtual double[] get2DSeries(int xLen, int yLen, double minValue, double maxValue)
		{
			//
			// Generate temporary array in the range (-1, 1)
			//
			double[] value = getSeries(xLen * yLen, - 1, 1);
			// A zero-size grid is returned before value[0] is read.
			if ((value == null) || (value.Length == 0))
				return value;

			//
			// Iterate over the Y-axis
			//
			double yMin = value[0];
			// Min and max start at the [0,0] point, which the walk leaves unchanged.
			double yMax = value[0];
			for (int yIndex = 0; yIndex < yLen; ++yIndex)
			{
				//
				// Iterate over the X-axis
				//
				int offset = yIndex * xLen;
				// Values are row-major: point (x, y) is at y*xLen + x. So p - 1 is the left
				// neighbour and p - xLen the one in the previous row.
				for (int xIndex = 0; xIndex < xLen; ++xIndex)
				{
					//
					// The current [X,Y] point is computed as its random value plus the average
					// of the previous X and Y points. The return values will form a 2D Random Walk.
					//
					int p = offset + xIndex;

					// Skip the [0, 0] point
					if (p == 0)
						continue;

					if (yIndex == 0)
					{
						// For the first row, it only depends on the previous X point
						value[p] += value[p - 1];
					}
					else if (xIndex == 0)
					{
						// For other rows, the first point depends on the previous Y point
						value[p] += value[p - xLen];
					}
					else
					{
						// For the remaining points, it depends on the average of the previous X
						// and Y points
						value[p] += (value[p - 1] + value[p - xLen]) / 2;
					}

					// Keep track of the minimum and maximum in the Y-range
					yMin = Math.Min(yMin, value[p]);
					yMax = Math.Max(yMax, value[p]);
				}
			}

			//
			// Check if there is any variation in the Y-range
			//
			double yWidth = yMax - yMin;
			// If every value is equal, as in a 1x1 grid, the division below would be by zero, so
			// all points take the midpoint of the range.
			if (yWidth == 0)
			{
				// The value is constant across all the Y-range. Just set the value to the average Y
				// value
				double offset = (maxValue + minValue) / 2;
				for (int j9 = 0; j9 < value.Length; ++j9)
					value[j9] = offset;
			}
			else // Y-range has variation
			{
				//
				// Do a linear transformation so that the value fits within the desired Y-range.
				//
				double scaleFactor = (maxValue - minValue) / yWidth;
				// This linear map sends yMin to minValue and yMax to maxValue. Example: yMin -2
				// and yMax 6 with range 0..100 give scale 12.5 and offset 25, so -2 maps to 0 and
				// 6 to 100.
				double offset = minValue - yMin * scaleFactor;
				for (int count = 0; count < value.Length; ++count)
					value[count] = value[count] * scaleFactor + offset;
			}

			return value;
		}

		/// <summary>
		/// Generates a series of Gaussian distributed random numbers by sampling from the normal
		/// distribution using the polar form of the Box-Muller transform.
		/// </summary>
		/// <param name="len">length of the data series to generate</param>
		/// <param name="mean">the mean (the center of the distribution).</param>
		/// <param name="stdDev">the standard deviation.</param>
		/// <returns>the array of Gaussian distributed random numbers</returns>
		public virtual double[] getGaussianSeries(int len, double mean, double stdDev)
		{
			double[] ret = new double[len];

			int i = 0;
			while (i < len)
			{
				//
				// The calculations for this sampling method come in pairs, so we have to reject points
				// until we get one that we can use.
				//
				double x1 = random.NextScaled(2) - 1, x2 = random.NextScaled(2) - 1;
				double w = x1 * x1 + x2 * x2;
				// Pairs outside the unit circle are rejected. So is the origin, where Log(0) and
				// the division by w fail.
				if (w > 1 || w == 0)
					continue;
				// stdDev is applied to the shared factor, so both samples of the pair get the same
				// scale.
				w = System.Math.Sqrt(-2 * System.Math.Log(w) / w) * stdDev;

				ret[i] = x1 * w + mean;
				// Each accepted pair fills two slots. For an odd len, the second sample of the
				// last pair is dropped.
				if (i + 1 < len)
					ret[i + 1] = x2 * w + mean;

				i += 2;
			}

			return ret;
		}


		//
		// Compute the next value of a random trend, keeping it within the lower and upper limits.
		//
		private double nextTrendValue(double value, double minDelta, double maxDelta, double lowerLimit,
			double upperLimit)
		{
			double temp = 0;
			// Up to 10 draws look for a step inside the limits. If all of them miss, the last draw
			// is clamped to the limit it crossed.
			for (int i = 0; i < 10; ++i)
			{
				temp = value + random.NextScaled(maxDelta - minDelta) + minDelta;
				if (temp >= lowerLimit && temp <= upperLimit)
					break;
			}
			if (temp < lowerLimit)
				return lowerLimit;
			else if (temp > upperLimit)
				return upperLimit;
			else
				return temp;
		}
	}
}
