/*
 * Public fields for one thread's id, name, CPU and own time.
 */
namespace TAControlLibrary.TimeLineControls.CPU
{
    public class ThreadStatInfo
    {
        public long ThreadId;
        public string Name;

        public long CPUTime;
        public long OwnTime;
    }
}
