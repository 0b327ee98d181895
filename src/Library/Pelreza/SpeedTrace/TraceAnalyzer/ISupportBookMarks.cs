using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// T is the bookmark identity, and the same T value is passed back to RemoveBookMark. Duplicate
    /// and missing-id behaviour is left to implementers.
    /// </summary>
    public interface ISupportBookMarks<T>
    {
        /// <summary>
        /// Adds bookmark for specified id
        /// </summary>
        void AddBookMark(T id);
        /// <summary>
        /// Clears all the bookmarks
        /// </summary>
        void ClearAll();
        /// <summary>
        /// Removes specified bookmark
        /// </summary>
        /// <param name="id">id of the bookmark</param>
        void RemoveBookMark(T id);

        /// <summary>
        ///  Save all the bookmarks to the specified file
        /// </summary>
        void SaveBookMarks(string fileName);

        /// <summary>
        ///  Load the bookmarks from the specified file
        /// </summary>
        void LoadBookMarks(string fileName);
        /// <summary>
        /// Returns an enumerator rather than a collection, so callers can only walk the bookmarks
        /// once per call and cannot count them directly.
        /// </summary>
        IEnumerator<T> GetBookMarks();
    }
}
