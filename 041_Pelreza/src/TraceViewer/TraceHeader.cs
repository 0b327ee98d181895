/*
 * Holds a trace's title, its start and end tick counts and its record count, all exposed as public
 * fields.
 */
namespace TraceViewer
{
    public class TraceHeader
    {
        public long StartTicks;
        public string Title;
        public long EndTicks;
        public long RecordCount;
        public TraceHeader()
        {
        }
    }
}
