using System.Collections.Generic;
using System.Diagnostics;

namespace ProcessMonitoring
{
    /// <summary>
    /// Samples a traced process with unmanaged code: its handle and thread counts, one value of
    /// each per update.
    /// </summary>
    public class NativeTraceAttacher : PerformanceMonitor
    {
        public NativeTraceAttacher(Process process)
        {
            Series["Handles"] = new List<double>();
            Series["Threads"] = new List<double>();
            Reset();
            TargetProcess = process;
        }

        protected override void OnUpdate()
        {
            if (Suspended || CurrentIndex >= BufferSize)
                return;
            Process process = TargetProcess;
            process.Refresh();
            lock (TimeStamps)
            {
                Series["Handles"][CurrentIndex] = process.HandleCount;
                Series["Threads"][CurrentIndex] = process.Threads.Count;
                TimeStamps[CurrentIndex] = System.DateTime.Now;
                CurrentIndex++;
            }
        }
    }
}
