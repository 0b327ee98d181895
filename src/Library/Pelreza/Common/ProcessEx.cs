using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Management;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Pelreza.Common
{
    /// <summary>
    /// Represents a process that can be exported as a resource for Performance Counter purposes
    /// </summary>
    [ComVisible(true)]
    public class ProcessEx : IEquatable<ProcessEx>
    {
        private int _Id;
        private string _ProcessName;
        private string _InstanceName;
        private ProcessStartInfo _StartInfo;
        private DateTime _StartTime;
        private TimeSpan _TotalProcessorTime;
        private double _PrivateMemorySize;
        private string _CommandLine;

        private static Dictionary<long, string> processList = new Dictionary<long, string>();

        /// <summary>
        /// Returns a tab-delimited list of fields in the resource
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The field order must match GetHeaderInfo and the indexes read by the string
            // constructor. Processor time is written in milliseconds with the invariant culture,
            // so 1.5 seconds becomes "1500".
            return String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", ProcessName, Id, TotalProcessorTime.TotalMilliseconds.ToString(CultureInfo.InvariantCulture), PrivateMemorySize, CommandLine, StartTime.ToString(CultureInfo.InvariantCulture), InstanceName);
        }

        /// <summary>
        /// Returns a tab-delimited list of header information, based on the elements listed in the ToString member.
        /// </summary>
        /// <returns></returns>
        public static string GetHeaderInfo()
        {
            return "ProcessName\tId\tTotalProcessorTime\tPrivateMemorySize\tCommandLine\tStartTime\tInstanceName";
        }

        /// <summary>
        /// Instantiate an instance of the ProcessEx object from a running process
        /// </summary>
        /// <param name="p"></param>
        public ProcessEx(Process p)
        {
            Id = p.Id;

            // Id is set before the try so it survives when later reads throw, for example when the
            // process has exited. A throw leaves every later property at its default.
            try
            {
                CommandLine = getProcPath(p);
                ProcessName = p.ProcessName;
                TotalProcessorTime = p.TotalProcessorTime;
                PrivateMemorySize = p.PrivateMemorySize64;
                StartInfo = p.StartInfo;
                StartTime = p.StartTime;
                InstanceName = getInstanceName(p);
            }
            catch
            {
                // Well, at least we tried!
            }
        }

        /// <summary>
        /// Initializes an instance of ProcessEx based on a previously exported instance of ProcessEx
        /// </summary>
        /// <param name="s"></param>
        public ProcessEx(string s)
        {
            // Fields 0 and 4 are read without a guard, so a line with fewer than five
            // tab-separated fields throws. Every other field that fails to parse keeps its default
            // value.
            string[] fields = s.ToString().Split('\t');

            ProcessName = fields[0];

            try
            {
                Id = Int32.Parse(fields[1]);
            }
            catch { }

            try
            {
                // This reads back the invariant-culture milliseconds written by ToString, so
                // "1500" becomes 1.5 seconds.
                TotalProcessorTime = TimeSpan.FromMilliseconds(Double.Parse(fields[2], CultureInfo.InvariantCulture));
            }
            catch { }

            try
            {
                PrivateMemorySize = Int64.Parse(fields[3]);
            }
            catch { }

            CommandLine = fields[4];

            try
            {
                StartTime = DateTime.Parse(fields[5], CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                InstanceName = fields[6];
            }
            catch { }
        }        

        #region Properties
        /// <summary>
        /// Provides the ProcessID field, which is a unique identifier for the instance of the service
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Provides the ProcessName field, which is the name of the underlying executing process
        /// </summary>
        public string ProcessName
        {
            get { return _ProcessName; }
            set { _ProcessName = value; }
        }

        /// <summary>
        /// Provides the InstanceName field, which is the unique identifier for the instance of a given service
        /// </summary>
        public string InstanceName
        {
            get { return _InstanceName; }
            set { _InstanceName = value; }
        }

        /// <summary>
        /// Provides the ProcessStartInfo field, used to execute a Process.Start
        /// </summary>
        public ProcessStartInfo StartInfo
        {
            get { return _StartInfo; }
            set { _StartInfo = value; }
        }

        /// <summary>
        /// Provides the StartTime field, the time the process was last started
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        /// <summary>
        /// Provides the TotalProcessorTime field, the amount of time all threads in the process have spent executing
        /// </summary>
        public TimeSpan TotalProcessorTime
        {
            get { return _TotalProcessorTime; }
            set { _TotalProcessorTime = value; }
        }

        /// <summary>
        /// Provides the PrivateMemorySize field, the amount of private memory allocated to the process, in bytes
        /// </summary>
        public double PrivateMemorySize
        {
            get { return _PrivateMemorySize; }
            set { _PrivateMemorySize = value; }
        }

        /// <summary>
        /// Determines the full command line path to execute
        /// </summary>
        public string CommandLine
        {
            get { return _CommandLine; }
            private set { _CommandLine = value; }
        }

        #endregion

        /// <summary>
        /// The hash uses only Id. Instances that Equals treats as equal share Id and StartTime, so
        /// their hashes always agree.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id;
        }

        private static string getProcPath(Process pr)
        {
            try
            {
                StringBuilder finalBuff = new StringBuilder();
                // The shared path cache is refilled with one WMI query over every process whenever
                // it is empty or lacks this id. Entries are only overwritten, never removed, until
                // ClearCache runs.
                if (processList.Count == 0 || !processList.TryGetValue(pr.Id, out var proc))
                {
                    var buffpath = "SELECT ProcessId,ExecutablePath FROM Win32_Process";
                    using (var p = new ManagementObjectSearcher(buffpath))
                    {

                        foreach (var item in p.Get())
                        {
                            var buff = item;
                            try
                            {
                                // A row whose id or path cannot be converted is skipped without
                                // stopping the rest of the query.
                                var id = Convert.ToInt64(buff["ProcessId"]);
                                var path = Convert.ToString(buff["ExecutablePath"]);
                                processList[id] = path;
                            }
                            catch { }
                        }
                    }
                }


                string tmpbuff = string.Empty;

                // A found path is wrapped in double quotes. An id with
                // no entry gives an empty string.
                if (processList.TryGetValue(pr.Id, out tmpbuff))
                    finalBuff.Append("\"").Append(tmpbuff).Append("\"");

                return finalBuff.ToString();
            }
            catch (Exception e)
            {
                // Any failure is traced and yields an empty path, so the constructor can carry on.
                Trace.WriteLine(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Calculates the InstanceName from the process name and its position among same-named processes ordered by start time
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string getInstanceName(Process p)
        {
            // Get all running processes that share the specified process name
            Process[] procs = Process.GetProcessesByName(p.ProcessName);

            // And place them in a dictionary keyed by process name
            Dictionary<string, List<Process>> procsByName = new Dictionary<string, List<Process>>();
            // Every process here has the requested name, so the dictionary normally holds one
            // list.
            foreach (Process proc in procs)
            {
                List<Process> procList;
                if (!procsByName.TryGetValue(proc.ProcessName, out procList))
                {
                    procList = new List<Process>();
                    procsByName[proc.ProcessName] = procList;
                }
                procList.Add(proc);
            }

            foreach (List<Process> list in procsByName.Values)
                list.Sort(delegate(Process a, Process b) { return Math.Sign(a.StartTime.Ticks - b.StartTime.Ticks); });

            string buff = string.Empty;
            List<Process> dupProcs;
            if (!procsByName.TryGetValue(p.ProcessName, out dupProcs))
                return p.ProcessName ?? "";

            // FindIndex gives -1 when the pid is no longer in the snapshot, which produces "#0".
            // Otherwise three same-named processes become name#1, name#2 and name#3 in start
            // order.
            int processIndex = 1 + dupProcs.FindIndex(delegate(Process item) { return item.Id == p.Id; });
            buff += string.Format("{0}#{1}", p.ProcessName, processIndex);

            return buff;
        }

        #region IEquatable<ProcessEx> Members

        /// <summary>
        /// Determines if two instances of a ProcessEx are the same (determined by PID and StartTime)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ProcessEx other)
        {
            // Both the pid and the start time must match, so a reused pid on a later process
            // counts as a different instance.
            if ((other.Id == this.Id) && (other.StartTime == this.StartTime))
                return true;
            else
                return false;
        }

        #endregion

        /// <summary>
        /// Clears a collective cache of paths to processes
        /// </summary>
        public static void ClearCache()
        {
            // Clearing forces the next lookup to run a fresh WMI query. This affects every
            // instance, because the cache is static.
            processList.Clear();
        }
    }
}
