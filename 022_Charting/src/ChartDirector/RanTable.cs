using System;
using Charting;

namespace ChartDirector
{
	/// <summary>
	/// RanTable represents a 2D table of random data
	/// </summary>
	public class RanTable
	{
		private SeededRandom random;     // The underlying random number generator
		private double[][] columns;    // The columns of the table


		/// <summary>
		/// Create a RanTable with all zeros
		/// </summary>
		/// <param name="seed">The seed to use for the random data</param>
		/// <param name="noOfCols">The number of columns in the RanTable</param>
		/// <param name="noOfRows">The number of rows in the RanTable</param>
		public RanTable(int seed, int noOfCols, int noOfRows)
		{
			// Negative counts are clamped to zero, so the arrays below are allocated empty instead
			// of throwing.
			noOfRows = Math.Max(0, noOfRows);
			noOfCols = Math.Max(0, noOfCols);

			random = new SeededRandom(seed);
			// Storage is column-major, as columns[col][row]. Every column has the same row count,
			// and selectDate keeps them in step by trimming all columns together.
			columns = new double[noOfCols][];
			for (int i = 0; i < noOfCols; ++i)
				columns[i] = new double[noOfRows];
		}

		/**
		 * <summary>Select a start and end date to extract a table out of the RanTable.</summary>
		 * <param name="colNo">The column number containing the date values.</param>
		 * <param name="minDate">The minimum date to extract.</param>
		 * <param name="maxDate">The maximum date to extract.</param>
		 * <returns>The number of rows in the new table.</returns>
		 */
		public virtual int selectDate(int colNo, double minDate, double maxDate)
		{
			// Determine the starting and ending row that fall within the date range
			int startRow = Array.BinarySearch(columns[colNo], minDate);
			// BinarySearch needs the date column sorted ascending. A miss returns the complement
			// of the insertion point, so ~startRow is the first row at or after minDate.
			if (startRow < 0)
				startRow = ~startRow;
			int endRow = Array.BinarySearch(columns[colNo], maxDate);
			// On a miss, ~endRow - 1 is the last row at or before maxDate. Example: dates
			// {10,20,30,40} with minDate 15 and maxDate 35 give startRow 1, endRow 2 and rows 2.
			if (endRow < 0)
				endRow = ~endRow - 1;
			int rows = endRow - startRow + 1;
			// Every column, not just colNo, is cut to the same row range, so rows stay aligned
			// across columns.
			for (int i = 0; i < columns.Length; ++i)
			{
				double[] @new = new double[rows];
				Array.Copy(columns[i], startRow, @new, 0, rows);
				// The column is replaced by a new array, so arrays obtained earlier from getCol
				// keep the untrimmed data.
				columns[i] = @new;
			}
			return rows;
		}

		/// <summary>
		/// Select a start and end date to extract a table out of the RanTable.
		/// </summary>
		/// <param name="colNo">The column number containing the date values.</param>
		/// <param name="minDate">The minimum date to extract.</param>
		/// <param name="maxDate">The maximum date to extract.</param>
		/// <returns>The number of rows in the new table.</returns>
		public virtual int selectDate(int colNo, DateTime minDate, DateTime maxDate)
		{
			return selectDate(colNo, Chart.CTime(minDate), Chart.CTime(maxDate));
		}

		/// <summary>
		/// <para>Set a column to random data.</para>
		/// </summary>
		/// <param name="colNo">The column number.</param>
		/// <param name="minValue">The minimum value for the random data.</param>
		/// <param name="maxValue">The maximum value for the random data.</param>
		public virtual void setCol(int colNo, double minValue, double maxValue)
		{
			if ((colNo < 0) || (colNo >= columns.Length))
				return;
			double temp;
			// Swapping keeps the scale passed to NextScaled non-negative when the bounds arrive in
			// reverse order.
			if (minValue > maxValue)
			{
				temp = minValue;
				minValue = maxValue;
				maxValue = temp;
			}
			double[] @base = columns[colNo];
			for (int i = 0; i < @base.Length; ++i)
			{
				// Compute a random number in range(minValue, maxValue)
				@base[i] = random.NextScaled(maxValue - minValue) + minValue;
			}
		}

		/// <summary>
		/// <para>Set a column to a series that trends randomly.</para>
		/// </summary>
		/// <param name="colNo">The column number.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		/// <param name="lowerLimit">The low limit to stop the trend.</param>
		/// <param name="upperLimit">The upper limit to stop the trend.</param>
		public virtual void setCol(int colNo, double startValue, double minDelta,
			double maxDelta, double lowerLimit, double upperLimit)
		{
			if ((colNo < 0) || (colNo >= columns.Length))
				return;
			if (minDelta > maxDelta)
			{
				double temp;
				temp = minDelta;
				minDelta = maxDelta;
				maxDelta = temp;
			}
			double[] @base = columns[colNo];
			// Each row stores the current value before stepping. Row 0 is therefore always
			// startValue itself, unclamped even if it lies outside the limits.
			for (int i = 0; i < @base.Length; ++i)
			{
				@base[i] = startValue;
				startValue = nextTrendValue(startValue, minDelta, maxDelta, lowerLimit, upperLimit);
			}
		}

		/// <summary>
		/// <para>Set a column to a series that trends randomly.</para>
		/// </summary>
		/// <param name="colNo">The column number.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		/// <param name="lowerLimit">The low limit to stop the trend.</param>
		public virtual void setCol(int colNo, double startValue, double minDelta,
			double maxDelta, double lowerLimit)
		{
			// 1e+308 is near the largest double, so the upper limit has no practical effect.
			setCol(colNo, startValue, minDelta, maxDelta, lowerLimit, 1e+308);
		}

		/// <summary>
		/// <para>Set a column to a series that trends randomly.</para>
		/// </summary>
		/// <param name="colNo">The column number.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="minDelta">The minimum trend delta value.</param>
		/// <param name="maxDelta">The maximum trend delta value.</param>
		public virtual void setCol(int colNo, double startValue, double minDelta,
			double maxDelta)
		{
			// Both limits sit near the ends of the double range, so the trend is effectively
			// unbounded.
			setCol(colNo, startValue, minDelta, maxDelta, -1e+308, 1e+308);
		}

		/**
		 * <summary>Same as setCol. Please use setCol instead.</summary>
		 */
		public virtual void setCol2(int colNo, double startValue, double minDelta,
			double maxDelta, double lowerLimit, double upperLimit)
		{
			setCol(colNo, startValue, minDelta, maxDelta, lowerLimit, upperLimit);
		}

		/**
		 * <summary>Same as setCol. Please use setCol instead.</summary>
		 */
		public virtual void setCol2(int colNo, double startValue, double minDelta,
			double maxDelta, double lowerLimit)
		{
			setCol(colNo, startValue, minDelta, maxDelta, lowerLimit);
		}

		/**
		 * <summary>Same as setCol. Please use setCol instead.</summary>
		 */
		public virtual void setCol2(int colNo, double startValue, double minDelta,
			double maxDelta)
		{
			setCol(colNo, startValue, minDelta, maxDelta);
		}

		/// <summary>
		/// This method sets a column to a series of date/time values.
		/// </summary>
		/// <param name="i">The column number.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <param name="weekDayOnly">True if the date/time should occur only on weekdays. Saturdays and
		/// Sundays are excluded.</param>
		public virtual void setDateCol(int i, double startTime, double tickInc, bool weekDayOnly)
		{
			if (i < 0 || i >= columns.Length)
				return;
			double[] col = columns[i];
			// 2592000 seconds is 30 days. Shorter steps without weekday filtering are plain
			// additions. Everything else goes through calendar arithmetic, which also rounds
			// tickInc to whole seconds.
			if ((tickInc < 2592000) && !weekDayOnly)
			{
				for (int j = 0; j < col.Length; ++j)
				{
					col[j] = startTime;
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
				// A negative increment walks backward in time, using the magnitude of the step.
				bool forward = (rp1 >= 0);
				if (!forward)
					rp1 = -rp1;
				// The step is split into calendar units, with 30-day months and 12-month years.
				// Example: 31536000 s (365 days) becomes 1 year, 0 months and 5 days.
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
				for (int m = 0; m < col.Length; ++m)
				{
					// The value is recorded before stepping, so the first entry is startTime
					// rounded to whole seconds, even when it falls on a weekend.
					col[m] = d.TotalSeconds();
					int lastWd = d.DayOfWeek();
					while (true)
					{
						if (forward)
							d.Add(years, months, days, hours, minutes, seconds);
						else
							d.Subtract(years, months, days, hours, minutes, seconds);
						if (!weekDayOnly)
							break;
						// Week days 0 and 6 are the weekend. Stepping repeats until the date lands
						// on another day.
						int wd = d.DayOfWeek();
						if (wd != 0 && wd != 6)
							break;
						// A step of whole weeks keeps the same week day, so it moves one more day to
						// leave the weekend.
						if (wd == lastWd && years == 0 && months == 0 && hours == 0 && minutes == 0 && seconds == 0)
						{
							if (forward)
								d.Add(0, 0, 1, 0, 0, 0);
							else
								d.Subtract(0, 0, 1, 0, 0, 0);
							wd = d.DayOfWeek();
							if (wd != 0 && wd != 6)
								break;
						}
						lastWd = wd;
					}
				}
			}
		}

		/// <summary>
		/// This method sets a column to a series of date/time values.
		/// </summary>
		/// <param name="i">The column number.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		public virtual void setDateCol(int i, double startTime, double tickInc)
		{
			setDateCol(i, startTime, tickInc, false);
		}

		/// <summary>
		/// This method sets a column to a series of date/time values.
		/// </summary>
		/// <param name="i">The column number.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		/// <param name="weekDayOnly">True if the date/time should occur only on weekdays. Saturdays and
		/// Sundays are excluded.</param>
		public virtual void setDateCol(int i, DateTime startTime, double tickInc, bool weekDayOnly)
		{
			setDateCol(i, Chart.CTime(startTime), tickInc, weekDayOnly);
		}

		/// <summary>
		/// This method sets a column to a series of date/time values.
		/// </summary>
		/// <param name="i">The column number.</param>
		/// <param name="startTime">The start date/time.</param>
		/// <param name="tickInc">The date/time increment between the columns as
		/// number of seconds.</param>
		public virtual void setDateCol(int i, DateTime startTime, double tickInc)
		{
			setDateCol(i, startTime, tickInc, false);
		}

		/// <summary>
		/// <para>Set High, Low, Open, Close columns to trended random data.</para>
		/// </summary>
		/// <param name="i">The high column number. The low, open, close columns are the next 3 columns.</param>
		/// <param name="startValue">The starting value for the trend.</param>
		/// <param name="minDelta">The minimum trending delta between open and close.</param>
		/// <param name="maxDelta">The maximum trending delta between open and close.</param>
		/// <param name="lowerLimit">The lower bound of the trend.</param>
		/// <param name="upperLimit">The upper and of the trend.</param>
		public virtual void setHLOCCols(int i, double startValue, double minDelta, double maxDelta,
			double lowerLimit, double upperLimit)
		{
			// Needs four consecutive columns: i is High, i+1 Low, i+2 Open and i+3 Close.
			if ((i < 0) || (i > columns.Length - 4))
				return;
			if (minDelta > maxDelta)
			{
				double temp;
				temp = minDelta;
				minDelta = maxDelta;
				maxDelta = temp;
			}
			// For each row, High is a step from the larger of Open and Close using the delta range
			// 0 to maxDelta. Low is a step from the smaller using minDelta to 0. This places them
			// outside the bar body while the limits still clamp them.
			for (int j = 0; j < columns[i].Length; ++j)
			{
				// Open
				columns[i + 2][j] = startValue;
				// Close is one trend step from this row's Open. The step after Close becomes the
				// next row's Open, so consecutive bars continue one walk.
				startValue = hlocRound1(nextTrendValue(startValue, minDelta, maxDelta,
						lowerLimit, upperLimit));
				// Close
				columns[i + 3][j] = startValue;
				// High and Low read Open and Close back from the columns, because startValue
				// already holds the next row's Open.
				startValue = hlocRound1(nextTrendValue(startValue, minDelta, maxDelta,
						lowerLimit, upperLimit));

				// High
				columns[i][j] = hlocRound1(nextTrendValue(Math.Max(
							columns[i + 2][j], columns[i + 3][j]), 0,
						maxDelta, lowerLimit, upperLimit));
				// Low
				columns[i + 1][j] = hlocRound1(nextTrendValue(Math.Min(
							columns[i + 2][j], columns[i + 3][j]), minDelta,
						0, lowerLimit, upperLimit));
			}
		}

		/// <summary>
		/// Round the given value to a precision that depends on its magnitude.
		/// </summary>
		private double hlocRound1(double value)
		{
			// Precision shrinks with magnitude: 1234.56 becomes 1235, 45.678 becomes 45.7 and
			// 3.14159 becomes 3.14. Values below 2, including negatives, are left as they are.
			// Math.Round rounds halves to even, so 250.5 becomes 250.
			if (value >= 200)
				return Math.Round(value);
			else if (value >= 20)
				return Math.Round(value, 1);
			else if (value >= 2)
				return Math.Round(value, 2);
			else
				return value;
		}

		/// <summary>
		/// <para>Set High, Low, Open, Close columns to trended random data.</para>
		/// </summary>
		/// <param name="i">The high column number. The low, open, close columns are the next 3 columns.</param>
		/// <param name="startValue">The starting value for the trend.</param>
		/// <param name="minDelta">The minimum trending delta between open and close.</param>
		/// <param name="maxDelta">The maximum trending delta between open and close.</param>
		/// <param name="lowerLimit">The lower bound of the trend.</param>
		public virtual void setHLOCCols(int i, double startValue, double minDelta, double maxDelta,
			double lowerLimit)
		{
			setHLOCCols(i, startValue, minDelta, maxDelta, lowerLimit, 1e+308);
		}

		/// <summary>
		/// <para>Set High, Low, Open, Close columns to trended random data.</para>
		/// </summary>
		/// <param name="i">The high column number. The low, open, close columns are the next 3 columns.</param>
		/// <param name="startValue">The starting value for the trend.</param>
		/// <param name="minDelta">The minimum trending delta between open and close.</param>
		/// <param name="maxDelta">The maximum trending delta between open and close.</param>
		public virtual void setHLOCCols(int i, double startValue, double minDelta, double maxDelta)
		{
			// This overload passes maxDelta as the lower limit and uses no practical upper limit.
			setHLOCCols(i, startValue, minDelta, maxDelta, maxDelta, 1e+308);
		}

		/// <summary>
		/// <para>Get a column of data.</para>
		/// </summary>
		/// <param name="i">The column number.</param>
		public virtual double[] getCol(int i)
		{
			// Returns the live column array, so writes through it change the table. An
			// out-of-range index gets a new empty array rather than an exception.
			return ((i >= 0) && (i < columns.Length)) ? columns[i] : new double[0];
		}

		//
		// Compute the next value of a random trend, keeping it within the lower and upper limits.
		//
		private double nextTrendValue(double value, double minDelta, double maxDelta, double lowerLimit,
			double upperLimit)
		{
			double temp = 0;
			// Up to 10 draws look for a step that lands inside the limits. If all of them miss,
			// the last draw is clamped to the limit it crossed.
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
