/*
 * Turns one tab separated text row into a root entry: the first field is read as a hex object
 * address, the second as the type name and the fourth as a hex incoming reference count.
 */
using System;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
namespace Analysis
{
	internal sealed class DetailRoot
	{
		/// <summary>
		/// Name of Root
		/// </summary>
		public string typeName;
		/// <summary>
		/// Is Reference Address
		/// </summary>
		public ulong objectAddress;
		/// <summary>
		/// Is Count
		/// </summary>
		public int incomingRefCount;
		public DetailRoot(string txt)
		{
			// Fields are indexed directly, so a row with fewer than four fields throws
			// IndexOutOfRangeException.
			string[] row = txt.Split('\t');
			for (int i = 0; i < row.Length; i++)
			{
				objectAddress = Reference_Converter(row[0]);
				typeName = (row[1]);
				incomingRefCount = (int)Count_Converter(row[3]);
			}
		}
		private static ulong Reference_Converter(string v1)
		{
			return Utility.FromUlongHexString(v1);
		}
		private static long Count_Converter(string v2)
		{
			return Utility.FromHexString(v2);
		}
	}
}
