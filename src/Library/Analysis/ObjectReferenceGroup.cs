using System;
using System.Collections.Generic;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;

namespace Analysis
{
	/// <summary>
	/// Represents the readed line in .csv coming from file
	/// </summary>
	internal sealed class ObjectReferenceGroup
	{
		/// <summary>
		/// Is Id
		/// </summary>
		public readonly int groupId;
		/// <summary>
		/// Is list of Names and references 
		/// </summary>
		public readonly List<TypeReferenceKey> references;
		/// <summary>
		/// Creates a new class
		/// </summary>
		public ObjectReferenceGroup(string row, Dictionary<int, string> names, bool readTypeReferences = false)
		{
			// Empty fields are dropped, so consecutive tabs do not shift the positions below.
			string[] fields = row.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
			groupId = (int)Number_cnv(fields[0]);
			int count = (int)Number_cnv(fields[1]);
			// References stay null unless requested, so callers must check readTypeReferences
			// before using the list.
			references = readTypeReferences ? new List<TypeReferenceKey>(count/*count of IncomingReferences*/) : null;
			if (readTypeReferences)
				for (int i = 0; i < count; i++)
				{
					// Pairs start at field 2: for count 2 the fields are 2,3 and 4,5.
					int idx = i * 2;
					int typeId = (int)Number_cnv(fields[2 + idx]);
					int incomingRef = (int)Number_cnv(fields[3 + idx]);
					TypeReferenceKey sc = new TypeReferenceKey(names);
					sc.TypeNameId = typeId;
					sc.IncomingRefId = incomingRef;
					references.Add(sc);
				}
		}

		/// <summary>
		/// Is Converter method 
		/// </summary>
		private static long Number_cnv(string text)
		{
			return Utility.FromHexString(text);
		}
	}
}
