/*
 * Parses one tab-separated line into a type name and two numeric fields, count and size, with each
 * number converted by Utility.FromHexString.
 */
using Utility = Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper.Utility;

namespace Analysis
{
    internal sealed class TypeStatistic
    {

        private readonly string type;
        private readonly long count;
        private readonly long size;

        public TypeStatistic(string line)
        {
            // Lines starting with a bracket throw an ArgumentException carrying the line; any
            // other line needs at least three tab-separated fields.
            if (line.StartsWith("["))
                throw new System.ArgumentException(line);
            string[] pieces = line.Split('\t');
            type = pieces[0];
            count = ParseHex(pieces[1]);
            size = ParseHex(pieces[2]);
        }

        public string Type { get { return type; } }
        public long Count { get { return count; } }
        public long Size { get { return size; } }

        private static long ParseHex(string text) { return Utility.FromHexString(text); }
    }
}
