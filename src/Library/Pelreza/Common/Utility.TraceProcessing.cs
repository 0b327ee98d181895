using System;
using System.IO;

namespace Pelreza.Common
{
    public static partial class Utility
    {
        /// <summary>
        /// True when the filter matches everything: nothing given, or only "*".
        /// </summary>
        public static bool IsEmptyFilter(string filter)
        {
            return string.IsNullOrWhiteSpace(filter) || filter.Trim() == "*";
        }

        /// <summary>
        /// The folder of a file path; empty when the path has none or is no valid path.
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            try
            {
                return Path.GetDirectoryName(path) ?? "";
            }
            catch (ArgumentException)
            {
                return "";
            }
        }
    }
}
