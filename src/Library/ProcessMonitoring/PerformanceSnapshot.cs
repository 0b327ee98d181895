using System.Diagnostics;

namespace ProcessMonitoring
{
    /// <summary>
    /// Memory of a traced process in MB: working set (Primary), private bytes (Secondary) and
    /// virtual size (Tertiary).
    /// </summary>
    public class PerformanceSnapshot
    {
        private const double MB = 1024 * 1024;
        private readonly Process process;

        public PerformanceSnapshot()
        {
        }

        public PerformanceSnapshot(Process process)
        {
            this.process = process;
        }

        public double Primary { get; private set; }

        public double Secondary { get; private set; }

        public double Tertiary { get; private set; }

        /// <summary>
        /// Reads the process's current values; a snapshot without a process keeps its values.
        /// </summary>
        public void UpdateValuesInMB()
        {
            if (process == null)
                return;
            process.Refresh();
            Primary = process.WorkingSet64 / MB;
            Secondary = process.PrivateMemorySize64 / MB;
            Tertiary = process.VirtualMemorySize64 / MB;
        }

        /// <summary>
        /// Leaves the difference to the start values.
        /// </summary>
        public void SubtractFrom(PerformanceSnapshot start)
        {
            Primary -= start.Primary;
            Secondary -= start.Secondary;
            Tertiary -= start.Tertiary;
        }
    }
}
