// Stand-in for SpeedTraceDataWrapper's shared memory between the trace agent and the profiler
// collector that runs inside a traced process (only the members the agent calls). This machine
// has no such collector: the memory is allocated in the agent, and the collector's side of it is
// played here from outside the process, with real data of this machine. Attached to a process,
// it samples it while recording (time-stamp counter, processor time, threads, working set) and on
// stop writes the samples to the save-to-disk file. It instruments no method.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace SpeedTraceDataWrapper
{
    public class SharedMemoryAccessEx
    {
        // collector states, as the agent's Collector.TraceState numbers them
        private const int Attached = 1, Recording = 3, Stopped = 4, Detached = 5;
        private const int SampleIntervalMs = 20;

        private readonly List<string> samples = new List<string>();
        private readonly List<string> debugLines = new List<string>();
        private IntPtr memory;
        private uint size;
        private string saveToDiskFileNamePattern;
        private string baseFileName;
        private Process process;
        private Timer sampler;

        public SharedMemoryAccessEx(string name, string fileName)
        {
        }

        /// <summary>
        /// The administration block at the start of the memory: one page.
        /// </summary>
        public static uint GetStructureSize()
        {
            return 4096;
        }

        public bool AllocateSharedMemory(uint size)
        {
            try
            {
                memory = Marshal.AllocHGlobal((IntPtr)size);
                this.size = size;
                return true;
            }
            catch (OutOfMemoryException)
            {
                return false;
            }
        }

        public bool UseMemory()
        {
            return memory != IntPtr.Zero;
        }

        public void SetSaveToDiskFileNamePattern(string pattern)
        {
            saveToDiskFileNamePattern = pattern;
        }

        public bool SetBaseFileName(string fileName)
        {
            baseFileName = fileName;
            return true;
        }

        /// <summary>
        /// The configuration goes into the memory after the administration block, as its length
        /// and its UTF-16 text; false when it doesn't fit.
        /// </summary>
        public bool WriteTraceConfig(string config)
        {
            byte[] text = Encoding.Unicode.GetBytes(config);
            if (GetStructureSize() + 4 + text.Length > size)
                return false;
            Marshal.WriteInt32(memory, (int)GetStructureSize(), text.Length);
            Marshal.Copy(text, 0, memory + (int)GetStructureSize() + 4, text.Length);
            return true;
        }

        public int CollectorState { get; private set; }

        public string SavedTraceFile { get; private set; }

        public uint TraceCount
        {
            get { lock (samples) return (uint)samples.Count; }
        }

        public uint MethodCount
        {
            get { return 0; }
        }

        public uint DebugLineCount
        {
            get { lock (debugLines) return (uint)debugLines.Count; }
        }

        /// <summary>
        /// The collector is loaded into the process and works on this memory from then on.
        /// </summary>
        public bool AttachProfiler(int processId)
        {
            try
            {
                process = Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                return false;
            }
            Log("attached to " + process.ProcessName + " (" + processId + ")");
            CollectorState = Attached;
            return true;
        }

        /// <summary>
        /// The agent asks for recording, stopping or detaching; the collector answers by taking
        /// that state.
        /// </summary>
        public void RequestState(int state)
        {
            lock (samples)
            {
                if (process == null || CollectorState == Detached)
                    return;
                if (state == Recording && CollectorState != Recording)
                {
                    samples.Clear();
                    SavedTraceFile = null;
                    sampler = new Timer(Sample, null, 0, SampleIntervalMs);
                    CollectorState = Recording;
                    Log("recording");
                }
                else if ((state == Stopped || state == Detached) && CollectorState == Recording)
                {
                    sampler.Dispose();
                    Save();
                    CollectorState = Stopped;
                }
                if (state == Detached)
                {
                    CollectorState = Detached;
                    Log("detached");
                }
            }
        }

        public string[] ReadDebugLines(bool clear, uint maxLines)
        {
            lock (debugLines)
            {
                string[] lines = debugLines.Take((int)Math.Min(maxLines, (uint)debugLines.Count)).ToArray();
                if (clear)
                    debugLines.Clear();
                return lines;
            }
        }

        public void Destroy()
        {
            RequestState(Detached);
            if (memory != IntPtr.Zero)
                Marshal.FreeHGlobal(memory);
            memory = IntPtr.Zero;
        }

        private void Sample(object state)
        {
            lock (samples)
            {
                if (CollectorState != Recording)
                    return;
                try
                {
                    process.Refresh();
                    if (process.HasExited)
                    {
                        Log("process ended");
                        RequestState(Detached);
                        return;
                    }
                    samples.Add(string.Join("\t", Utilities.RDTSC(), (long)process.TotalProcessorTime.TotalMilliseconds,
                        process.Threads.Count, process.WorkingSet64));
                }
                catch (Exception e)
                {
                    Log(e.Message);
                }
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(saveToDiskFileNamePattern));
            var lines = new List<string>
            {
                "# process\t" + process.ProcessName + "\t" + process.Id,
                "# ticks per second\t" + Stopwatch.Frequency,
                "# base file\t" + baseFileName,
                "ticks\tprocessor ms\tthreads\tworking set"
            };
            lines.AddRange(samples);
            File.WriteAllLines(saveToDiskFileNamePattern, lines);
            SavedTraceFile = saveToDiskFileNamePattern;
            Log("saved " + samples.Count + " samples to " + saveToDiskFileNamePattern);
        }

        private void Log(string line)
        {
            lock (debugLines)
                debugLines.Add(line);
        }
    }
}
