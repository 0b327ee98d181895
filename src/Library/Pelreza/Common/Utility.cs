using System.Text.RegularExpressions;

namespace Pelreza.Common
{
    public static partial class Utility
    {
        /// <summary>
        /// Whether the text matches the wildcard pattern as a whole: '*' stands for any run of
        /// characters and '?' for one; case counts. A null pattern or text matches nothing.
        /// </summary>
        public static bool IsMatch(string pattern, string text)
        {
            if (pattern == null || text == null)
                return false;
            string expression = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(text, expression, RegexOptions.Singleline);
        }
    }
}
