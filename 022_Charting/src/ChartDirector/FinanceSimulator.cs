using System;
using System.Collections;
using Charting;


namespace ChartDirector
{
	/// <summary>
	/// Simulate financial data series
	/// </summary>
	public class FinanceSimulator
	{
		private DateTime[] timeStamps;
		private RanTable rantable;

		/// <summary>
		/// Generate a simulated financial data stream for a given ticker.
		/// </summary>
		public FinanceSimulator(string ticker, DateTime startTime, DateTime endTime,
			int resolution)
			: this(HashCode(ticker), startTime, endTime, resolution)
		{
		}

		/// <summary>
		/// Generate a simulated financial data stream based on a seed.
		/// </summary>
		public FinanceSimulator(int seed, DateTime startTime, DateTime endTime, int resolution)
		{
			//
			// Generate the timestamps
			//
			long start = (long)Chart.CTime(startTime);
			long end = (long)Chart.CTime(endTime);
			ArrayList list = new ArrayList();
			if (resolution >= 30 * 86400)
			{
				// Month resolution
				CivilDateTime d = new CivilDateTime(start - (start % 86400));
				// A start that is not on the 1st moves to the 1st of the next month, at midnight.
				if (d.Day() != 1)
				{
					d = new CivilDateTime(d.Year(), d.Month(), 1);
					d.Add(0, 1, 0);
				}

				// Whole 30-day blocks become calendar months, so 90 days steps 3 months.
				resolution = resolution / (30 * 86400);
				while ((start = d.TotalSeconds()) <= end)
				{
					list.Add(start);
					d.Add(0, resolution, 0);
				}
			}
			else if (resolution >= 7 * 86400)
			{
				// Week resolution
				resolution = resolution - (resolution % (7 * 86400));
				// Resolution is already cut to whole weeks, so 10 days becomes 7. Stamps begin at
				// midnight of the first day with week day 1.
				start = start - (start % 86400);
				while (Chart.getChartWeekDay(start) != 1)
					start += 86400;

				while (start <= end)
				{
					list.Add(start);
					start += resolution;
				}
			}
			else
			{
				// Sub-week resolution
				if (resolution >= 86400)
				{
					resolution = resolution - (resolution % 86400);
					start = start - (start % 86400);
				}

				// Every stamp passes through checkWorkHour, including the first, so a step that
				// passes the end of the day resumes at the day's opening time.
				start = checkWorkHour(start);
				while (start <= end)
				{
					list.Add(start);
					start = checkWorkHour(start + resolution);
				}
			}

			timeStamps = new System.DateTime[list.Count];
			// The list holds boxed long values. They must be unboxed as long before widening,
			// because unboxing straight to double throws.
			for (int i = 0; i < timeStamps.Length; ++i)
				timeStamps[i] = Chart.NTime((double)(long)list[i]);

			//
			// Generate the data table
			//
			rantable = new RanTable(seed, 5, list.Count);

			//
			// Generate the High, Low, Open and Close columns
			//
			rantable.setHLOCCols(0, 1000, -20, 20);

			//
			// Generate the Volume column
			//
			rantable.setCol(4, 500000, 2500000);
		}

		private static int HashCode(string str)
		{
			if (str == null)
				return 0;

			// The same ticker always yields the same seed, so its data is reproducible. Only the
			// low 32 bits survive the cast. Example: "A" hashes to 97.
			long hash = str.Length;
			for (int i = 0; i < str.Length; ++i)
				hash = (hash << 5) ^ (hash >> 27) ^ (int)str[i];
			return (int)hash;
		}

		/// <summary>
		/// Get an array timestamps for the simulated data series.
		/// </summary>
		public virtual DateTime[] getTimeStamps()
		{
			return timeStamps;
		}

		/// <summary>
		/// Get an array of High values for the simulated data series.
		/// </summary>
		public virtual double[] getHighData()
		{
			return rantable.getCol(0);
		}

		/// <summary>
		/// Get an array of Low values for the simulated data series.
		/// </summary>
		public virtual double[] getLowData()
		{
			return rantable.getCol(1);
		}


		/// <summary>
		/// Get an array of Open values for the simulated data series.
		/// </summary>
		public virtual double[] getOpenData()
		{
			return rantable.getCol(2);
		}

		/// <summary>
		/// Get an array of Close values for the simulated data series.
		/// </summary>
		public virtual double[] getCloseData()
		{
			return rantable.getCol(3);
		}

		/// <summary>
		/// Get an array of Volumn values for the simulated data series.
		/// </summary>
		public virtual double[] getVolData()
		{
			return rantable.getCol(4);
		}

		private long checkWorkHour(long time)
		{
			long hour = time % 86400;
			// Times before 34200 seconds into the day move forward to 34200. Times after 57600
			// move to 34200 on the next day. 57600 itself is kept.
			if (hour < 34200)
				time += 34200 - hour;
			else if (hour > 57600)
				time += 86400 + 34200 - hour;

			int weekDay = Chart.getChartWeekDay(time);
			// The weekend check runs after the time-of-day shift, because that shift can roll into
			// Saturday. Day 6 moves two days and day 0 one, keeping the time of day.
			if (weekDay == 0)
				time += 86400;
			else if (weekDay == 6)
				time += 2 * 86400;

			return time;
		}
	}
}
