/*
 * Plain data holder grouping a long tick with two uninitialized strings.
 */
namespace ProcessMonitoring
{
    public class Snapshot
    {
        public long Tick;
        public string Label;
        public string Note;
    }
}
