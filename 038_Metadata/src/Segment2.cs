/*
 * Pairs an offset with a ScanState; the fields are read-only, but the ScanState they refer to
 * stays mutable.
 */
namespace Metadata
{
    public struct Segment2
    {
        public readonly int Offset;
        public readonly ScanState Info;

        public Segment2(int offset, ScanState info)
        {
            Offset = offset;
            Info = info;
        }
    }
}
