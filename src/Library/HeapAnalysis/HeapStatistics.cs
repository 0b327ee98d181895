/*
 * Holds the totals for one group of heap objects: object count, byte size, dispose and rooting
 * counters, a site id, and the minimum, maximum and sum of ages. Every property just stores what
 * it is given, so keeping the counts, sizes and age range consistent is up to the code that fills
 * them in.
 */
namespace HeapAnalysis
{
	internal sealed class HeapStatistics : StatisticsBase
	{
		private int count;

		private int disposedObjectsCount;

		private int disposeCount;

		private int eventHandlerRootedCount;

		private int performanceWarningCount;

		/// <summary>
		/// Size is a uint, so a total above 4,294,967,295 bytes wraps around.
		/// </summary>
		private uint size;

		private int siteId;

		private int minAge;

		private int maxAge;

		private long sumAge;

		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		public int DisposedObjectsCount
		{
			get
			{
				return disposedObjectsCount;
			}
			set
			{
				disposedObjectsCount = value;
			}
		}

		public int DisposeCount
		{
			get
			{
				return disposeCount;
			}
			set
			{
				disposeCount = value;
			}
		}

		public int EventHandlerRootedCount
		{
			get
			{
				return eventHandlerRootedCount;
			}
			set
			{
				eventHandlerRootedCount = value;
			}
		}

		public int PerformanceWarningCount
		{
			get
			{
				return performanceWarningCount;
			}
			set
			{
				performanceWarningCount = value;
			}
		}

		public uint Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		public int SiteId
		{
			get
			{
				return siteId;
			}
			set
			{
				siteId = value;
			}
		}

		public int MinAge
		{
			get
			{
				return minAge;
			}
			set
			{
				minAge = value;
			}
		}

		public int MaxAge
		{
			get
			{
				return maxAge;
			}
			set
			{
				maxAge = value;
			}
		}

		public long SumAge
		{
			get
			{
				return sumAge;
			}
			set
			{
				sumAge = value;
			}
		}

		public override string ToString()
		{
			// Both numbers use the current culture's N0 format; under en-US, 1234567 objects
			// totalling 2048 bytes print as "1,234,567, 2,048".
			return Count.ToString("N0") + ", " + Size.ToString("N0");
		}
	}
}
