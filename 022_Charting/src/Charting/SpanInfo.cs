/*
 * Stores start, end and depth integers as given; the constructor checks neither order nor range.
 */
namespace Charting
{
    internal class SpanInfo
    {
        internal int Start;
        internal int End;
        internal int Depth;

        internal SpanInfo(int start, int end, int depth)
        {
            this.Start = start;
            this.End = end;
            this.Depth = depth;
        }
    }
}
