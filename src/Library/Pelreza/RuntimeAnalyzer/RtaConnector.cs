using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.Migration;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// A session's link to the processes it profiles (the tracees). A process becomes a tracee when a
    /// trace job that waits for its name sees it start, or when it is attached or handed on from another
    /// session; its profiler then reports through the notification pipe (TargetProcessInfo: online
    /// counters, messages) and takes the session's commands through its command pipe. Commands that need
    /// no tracee (overhead measurement, dumps) go to the instrumentation tool.
    /// </summary>
    public class RtaConnector : IDisposable
    {
        private const int MessageSize = 4096;
        private const int CommandMessageId = 16;
        private static readonly List<RtaConnector> Connectors = new List<RtaConnector>();
        private static readonly Dictionary<int, string> SitePaths = new Dictionary<int, string>();
        private static List<string> processSelection = new List<string>();

        private readonly IRtaConnectorClient client;
        private readonly List<TargetProcessInfo> tracees = new List<TargetProcessInfo>();
        private readonly List<TraceJob> jobs = new List<TraceJob>();
        private readonly HashSet<int> seenProcesses = new HashSet<int>();
        private Timer jobTimer;
        private bool disposed;

        public RtaConnector(IRtaConnectorClient client)
        {
            this.client = client;
            lock (Connectors)
            {
                Connectors.Add(this);
            }
        }

        public static bool IsShuttingDown { get; set; }

        public event EventHandler ProcessExited;

        public event DebugMessageDelegate DebugMessageReceived;

        public event OnlineInfoDelegate OnlineInfosReceived;

        public int TraceeCount
        {
            get
            {
                lock (tracees)
                {
                    return tracees.Count(t => !HasExited(t.Process));
                }
            }
        }

        private static bool HasExited(Process process)
        {
            try
            {
                return process == null || process.HasExited;
            }
            catch
            {
                return true;
            }
        }

        public static void DisposeAll()
        {
            IsShuttingDown = true;
            List<RtaConnector> all;
            lock (Connectors)
            {
                all = Connectors.ToList();
            }
            all.ForEach(c => c.Dispose());
        }

        #region trace jobs and tracees

        /// <summary>Waits for the next numberOfProcesses starts of the program (its file name, lower case).</summary>
        public TraceJob AddTraceJob(string processName, string arguments, int numberOfProcesses)
        {
            TraceJob job = new TraceJob
            {
                ProcessName = Path.GetFileNameWithoutExtension(processName ?? string.Empty).ToLowerInvariant(),
                Arguments = arguments,
                NumberOfProcesses = Math.Max(1, numberOfProcesses)
            };
            TraceJob.LastJobTime = job.Created;
            lock (jobs)
            {
                jobs.Add(job);
                foreach (Process running in Process.GetProcesses())
                {
                    seenProcesses.Add(running.Id);
                }
                if (jobTimer == null)
                {
                    jobTimer = new Timer(CheckJobs, null, 250, 250);
                }
            }
            return job;
        }

        public void RemoveTraceJob(TraceJob job)
        {
            lock (jobs)
            {
                jobs.Remove(job);
                if (jobs.Count == 0)
                {
                    TraceJob.LastJobTime = DateTime.MinValue;
                }
            }
        }

        private void CheckJobs(object state)
        {
            if (disposed || IsShuttingDown)
            {
                return;
            }
            List<Tuple<TraceJob, Process>> started = new List<Tuple<TraceJob, Process>>();
            lock (jobs)
            {
                foreach (TraceJob job in jobs.Where(j => !j.IsComplete))
                {
                    foreach (Process process in Process.GetProcessesByName(job.ProcessName))
                    {
                        if (seenProcesses.Add(process.Id))
                        {
                            job.ProcessesTaken++;
                            started.Add(Tuple.Create(job, process));
                            if (job.IsComplete)
                            {
                                break;
                            }
                        }
                    }
                }
                jobs.RemoveAll(j => j.IsComplete);
            }
            foreach (Tuple<TraceJob, Process> taken in started)
            {
                if (TraceeCount == 0)
                {
                    AddTracee(taken.Item2, taken.Item1);
                    client?.OnAfterAttach(taken.Item2, false);
                }
                else
                {
                    client?.DispatchJob(new ExtendedTraceJob
                    {
                        ProcessName = taken.Item1.ProcessName,
                        Arguments = taken.Item1.Arguments,
                        Pid = taken.Item2.Id
                    });
                }
            }
        }

        /// <summary>Takes a process handed on by another session's job.</summary>
        public void AddCollector(ExtendedTraceJob job, bool isExternActivation, Process process)
        {
            if (process == null)
            {
                return;
            }
            AddTracee(process, job);
            client?.OnAfterAttach(process, isExternActivation);
        }

        private TargetProcessInfo AddTracee(Process process, TraceJob job)
        {
            TargetProcessInfo tracee = new TargetProcessInfo
            {
                Process = process,
                ActivationTime = DateTime.Now,
                TraceJob = job,
                Context = client as IProgressContext
            };
            tracee.OnlineInfosReceived += (sender, info) => OnlineInfosReceived?.Invoke(sender, info);
            tracee.DebugMessageReceived += (sender, text) => DebugMessageReceived?.Invoke(sender, text);
            try
            {
                process.EnableRaisingEvents = true;
                process.Exited += (sender, e) => OnTraceeExited(tracee);
            }
            catch
            {
            }
            lock (tracees)
            {
                tracees.Add(tracee);
            }
            tracee.StartObject();
            return tracee;
        }

        private void OnTraceeExited(TargetProcessInfo tracee)
        {
            lock (tracees)
            {
                tracees.Remove(tracee);
            }
            tracee.Dispose();
            ProcessExited?.Invoke(tracee.Process, EventArgs.Empty);
        }

        /// <summary>
        /// Attaches the profiler to a running process. The runtime loads a profiler into a running
        /// process only through its attach interface, from the profiler's own module; where that module
        /// is not installed the attach fails.
        /// </summary>
        public bool AttachProfiler(int processId)
        {
            Process process;
            try
            {
                process = Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (!Analysis.ProfilerSetup.IsProfilerInstalled)
            {
                return false;
            }
            AddTracee(process, null);
            return true;
        }

        public void DetachProcess(Process process, bool stopTracing)
        {
            List<TargetProcessInfo> detached;
            lock (tracees)
            {
                detached = tracees.Where(t => process == null || t.Process?.Id == process.Id).ToList();
                detached.ForEach(t => tracees.Remove(t));
            }
            foreach (TargetProcessInfo tracee in detached)
            {
                if (stopTracing)
                {
                    SendCommand("detach", tracee.Process);
                }
                tracee.Dispose();
            }
        }

        /// <summary>The tracee of the process, with its processor time brought up to date.</summary>
        public TargetProcessInfo GetTargetProcessInfo(int processId, bool waitForResults)
        {
            lock (tracees)
            {
                TargetProcessInfo tracee = tracees.FirstOrDefault(t => t.Process?.Id == processId);
                tracee?.StoreProcessTimes();
                return tracee;
            }
        }

        /// <summary>The profiler's own module is loaded into the process already.</summary>
        public static bool DetermineIfProcessAlreadyHasProfilerInstalled(Process process)
        {
            try
            {
                return process.Modules.Cast<ProcessModule>().Any(m =>
                    string.Equals(m.ModuleName, Analysis.ProfilerSetup.ProfilerModuleName, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region commands

        /// <summary>Sends a command to the profiler in the process (its command pipe, RTA_CMD_pid).</summary>
        public bool SendCommand(string command, Process process)
        {
            if (process == null || HasExited(process))
            {
                return false;
            }
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "RTA_CMD_" + process.Id, PipeDirection.InOut))
                {
                    pipe.Connect(2000);
                    byte[] payload = Encoding.ASCII.GetBytes(command);
                    byte[] message = new byte[MessageSize];
                    BitConverter.GetBytes(CommandMessageId).CopyTo(message, 0);
                    BitConverter.GetBytes(payload.Length).CopyTo(message, 4);
                    Array.Copy(payload, 0, message, 8, Math.Min(payload.Length, MessageSize - 8));
                    pipe.Write(message, 0, message.Length);
                    pipe.Flush();
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (TimeoutException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>A command about a crash dump; the session key names the dump's open session.</summary>
        public bool SendCommand(string dumpId, ref string sessionKey, string command, int timeout, IProgressContext context)
        {
            if (string.IsNullOrEmpty(sessionKey))
            {
                sessionKey = Guid.NewGuid().ToString("N");
            }
            return RunInstrumentTool(command + " " + sessionKey, Environment.Is64BitProcess, dumpId, null, context);
        }

        /// <summary>Clears the recorded data in every tracee.</summary>
        public void SendClear()
        {
            List<Process> processes;
            lock (tracees)
            {
                processes = tracees.Select(t => t.Process).ToList();
            }
            processes.ForEach(p => SendCommand("clear", p));
        }

        /// <summary>Sends the session's settings (options.ini) to the profiler of the process.</summary>
        public void SendConfigToTracee(Process process, bool waitForResults)
        {
            string settings = Path.Combine(PathUtils.BaseDir, "options.ini");
            SendCommand("config " + settings, process);
        }

        /// <summary>
        /// Runs a command of the instrumentation tool (32- or 64-bit), which writes its results to the
        /// files the command names; false where the tool is missing or fails.
        /// </summary>
        public static bool RunInstrumentTool(string command, bool x64, object argument1, object argument2, object argument3)
        {
            string tool = SpeedTraceConfiguration.GetBestPath(x64 ? "Pelreza.SpeedTrace.Instrument.exe" : @"x86\Pelreza.SpeedTrace.Instrument.exe");
            if (string.IsNullOrEmpty(tool) || !File.Exists(tool))
            {
                return false;
            }
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(tool, command) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Asks the tool for the paths of the GC root sites (kept for GetSitePath).</summary>
        public static void FillPaths(long[] rootIndexes, bool x64, object context)
        {
            if (rootIndexes == null || rootIndexes.Length == 0)
            {
                return;
            }
            string resultFile = Path.GetTempFileName();
            try
            {
                if (RunInstrumentTool("getsitepaths \"" + resultFile + "\" " + string.Join(",", rootIndexes), x64, null, null, context))
                {
                    foreach (string line in File.ReadAllLines(resultFile))
                    {
                        string[] parts = line.Split(new[] { '\t' }, 2);
                        int index;
                        if (parts.Length == 2 && int.TryParse(parts[0], out index))
                        {
                            lock (SitePaths)
                            {
                                SitePaths[index] = parts[1];
                            }
                        }
                    }
                }
            }
            finally
            {
                try
                {
                    File.Delete(resultFile);
                }
                catch
                {
                }
            }
        }

        public static string GetSitePath(int rootIndex)
        {
            lock (SitePaths)
            {
                string path;
                return SitePaths.TryGetValue(rootIndex, out path) ? path : string.Empty;
            }
        }

        #endregion

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            jobTimer?.Dispose();
            DetachProcess(null, false);
            lock (Connectors)
            {
                Connectors.Remove(this);
            }
        }

        /// <summary>The processes chosen for attaching (names or "name (pid)"), for RtaConnectorKernel.GetProcess.</summary>
        internal static List<string> ProcessSelection
        {
            get { return processSelection; }
            set { processSelection = value ?? new List<string>(); }
        }
    }

    /// <summary>The processes the user chose to attach to.</summary>
    public static class RtaConnectorKernel
    {
        public static void SetProcessSelection(List<string> processes)
        {
            RtaConnector.ProcessSelection = processes;
        }

        /// <summary>The process a choice names: "name (pid)", a process id, or a process name.</summary>
        public static Process GetProcess(string choice)
        {
            string text = (choice ?? string.Empty).Trim();
            int open = text.LastIndexOf('(');
            int pid;
            if (open >= 0 && text.EndsWith(")") && int.TryParse(text.Substring(open + 1, text.Length - open - 2), out pid))
            {
                return Process.GetProcessById(pid);
            }
            if (int.TryParse(text, out pid))
            {
                return Process.GetProcessById(pid);
            }
            Process found = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(text)).FirstOrDefault();
            if (found == null)
            {
                throw new ArgumentException("No process " + text);
            }
            return found;
        }
    }
}
