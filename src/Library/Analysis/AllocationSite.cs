/*
 * Holds one allocation site record, an id with a count and a size, each freely set and read
 * through plain properties.
 */
namespace Analysis
{
	internal sealed class AllocationSite
	{
		private int siteId;
		private int count;
		private uint size;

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
	}
}
