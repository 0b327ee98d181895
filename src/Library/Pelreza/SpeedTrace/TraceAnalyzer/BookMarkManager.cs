/*
 * Holds bookmarked ids in an in-memory list that is enumerated in insertion order; loading from
 * and saving to a file throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public class BookMarkManager : ISupportBookMarks<long>
	{

        private List<long> bookMarks = new List<long>();

		public BookMarkManager()
		{
		}

		#region ISupportBookMarks<long> Members

		public void AddBookMark(long id)
		{
			bookMarks.Add(id);
		}

		public void ClearAll()
		{
			bookMarks.Clear();
		}

		public void RemoveBookMark(long id)
		{
			// List.Remove drops only the first match, so an id added twice stays bookmarked once;
			// an id not in the list is ignored.
			bool found = bookMarks.Remove(id);
		}

		public IEnumerator<long> GetBookMarks()
		{
			return bookMarks.GetEnumerator();
		}

		public void LoadBookMarks(string fileName)
		{
			throw new NotSupportedException();
		}

		public void SaveBookMarks(string fileName)
		{
			throw new NotSupportedException();
		}



		#endregion
    }
}
