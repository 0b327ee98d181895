using System;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
namespace Analysis
{
	/// <summary>
	/// Is one tab separated row of class statistics.
	/// </summary>
	internal sealed class ClassStatsRecord
	{
		/// <summary>
		/// Parses the tab separated row.
		/// </summary>
		/// <exception cref="IO.EndOfStreamException"></exception>
		public ClassStatsRecord(string line)
		{
			// Only a null or empty row is reported as end of stream; a row with too few fields
			// fails later on indexing.
			if (string.IsNullOrEmpty(line))
				throw new System.IO.EndOfStreamException();

			// Split never returns an empty array, so the length check below does not catch short
			// rows; at least 17 fields are needed.
			string[] row = line.Split('\t');
			if (0 == row.Length)
				throw new System.IO.EndOfStreamException();
			// Fields 0 to 15 are parsed as hex numbers in fixed column order; moving a column
			// shifts every later property.
			ClassMetaDataToken = Utility.FromHexString(row[0]);
			ModuleLoadAddress = Utility.FromHexString(row[1]);
			DisposeCount = Utility.FromHexString(row[2]);
			DisposeLeaks = Utility.FromHexString(row[3]);
			Count = Utility.FromHexString(row[4]);
			Size = Utility.FromHexString(row[5]);
			// Counts and sizes for generations 0 to 4 follow in two runs of five, counts first,
			// then sizes.
			Gen0Count = Utility.FromHexString(row[6]);
			Gen1Count = Utility.FromHexString(row[7]);
			Gen2Count = Utility.FromHexString(row[8]);
			Gen3Count = Utility.FromHexString(row[9]);
			Gen4Count = Utility.FromHexString(row[10]);
			Gen0Size = Utility.FromHexString(row[11]);
			Gen1Size = Utility.FromHexString(row[12]);
			Gen2Size = Utility.FromHexString(row[13]);
			Gen3Size = Utility.FromHexString(row[14]);
			Gen4Size = Utility.FromHexString(row[15]);
			// The class name is the last field, taken as raw text without hex parsing.
			ClassName = row[16];
		}

		/// <summary>
		/// Is actual size of type
		/// </summary>
		public long Size { get; set; }

		/// <summary>
		/// Name of the class
		/// </summary>
		public string ClassName { get; set; }

		/// <summary>
		/// Is Generation 4 Size of Type
		/// </summary>
		public long Gen4Size { get; set; }

		/// <summary>
		/// Is Generation 3 Size of Type
		/// </summary>
		public long Gen3Size { get; set; }

		/// <summary>
		/// Is Generation 2 Size of Type
		/// </summary>
		public long Gen2Size { get; set; }

		/// <summary>
		/// Is Generation 1 Size of Type
		/// </summary>
		public long Gen1Size { get; set; }

		/// <summary>
		/// Is Generation 0 Size of Type
		/// </summary>
		public long Gen0Size { get; set; }

		/// <summary>
		/// Is Generation 4 Count of Type
		/// </summary>
		public long Gen4Count { get; set; }

		/// <summary>
		/// Is Generation 3 Count of Type
		/// </summary>
		public long Gen3Count { get; set; }

		/// <summary>
		/// Is Generation 2 Count of Type
		/// </summary>
		public long Gen2Count { get; set; }

		/// <summary>
		/// Is Generation 1 Count of Type
		/// </summary>
		public long Gen1Count { get; set; }

		/// <summary>
		/// Is Generation 0 Count of Type
		/// </summary>
		public long Gen0Count { get; set; }

		/// <summary>
		/// Is Count of type
		/// </summary>
		public long Count { get; set; }
		/// <summary>
		/// Is the Count of DisposeLeaks 
		/// </summary>
		public long DisposeLeaks { get; set; }
		/// <summary>
		/// Is the Count of Dispose Invoke
		/// </summary>
		public long DisposeCount { get; set; }

		/// <summary>
		/// Is Load Address of the Module 
		/// </summary>
		public long ModuleLoadAddress { get; set; }

		/// <summary>
		/// Is the metadata token of the class
		/// </summary>
		public long ClassMetaDataToken { get; set; }


	}
}
