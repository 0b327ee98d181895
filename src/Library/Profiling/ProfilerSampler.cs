using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using SpeedTraceDataWrapper;

namespace Profiling
{
    /// <summary>
    /// Measures the profiler's own overhead on this machine. The hooks below do per call what the
    /// collector's enter and leave callbacks do: stamp the time-stamp counter and store the record in
    /// the calling thread's buffer. Each stage times its work in batches with Utilities.RDTSC, and
    /// every result is per call, less the cost of the bare loop.
    /// </summary>
    public static class ProfilerSampler
    {
        private const int Batch = 1000;

        [ThreadStatic]
        private static List<long> threadBuffer;
        private static readonly Dictionary<int, List<long>> sharedBuffers = new Dictionary<int, List<long>>();
        private static readonly object bufferLock = new object();
        private static bool useTls;
        private static long lastStamp;
        private static int spinFlag;

        public static ProfilerMeasurement MeasureProfilerOverhead(int durationMs, MeasurementListener listener, bool tryTLS, bool tryAffinity)
        {
            useTls = tryTLS;
            int stageMs = Math.Max(1, durationMs / 6);
            ProfilerMeasurement m = new ProfilerMeasurement();
            if (tryAffinity)
                Thread.BeginThreadAffinity();
            try
            {
                double empty = Stage(stageMs, EmptyLoop, null);
                double stampPair = Stage(stageMs, StampPairLoop, null);
                Report(listener, m);

                m.CPUCallOverheadEnter = Ticks(Stage(stageMs, EnterLoop, null) - empty);
                m.CPUCallOverheadLeave = Ticks(Stage(stageMs, LeaveLoop, null) - empty);
                Report(listener, m);

                List<double> batches = new List<double>();
                m.UncoveredEnterTimeWCTC = Ticks(Stage(stageMs, UncoveredEnterLoop, batches) - stampPair);
                m.UncoveredEnterTimeSD = Ticks(Median(batches) - stampPair);
                batches.Clear();
                m.UncoveredLeaveTimeWCTC = Ticks(Stage(stageMs, UncoveredLeaveLoop, batches) - stampPair);
                m.UncoveredLeaveTimeSD = Ticks(Median(batches) - stampPair);
                Report(listener, m);

                m.CPUTime = Ticks(Stage(stageMs, CpuTimeLoop, null) - empty);
                m.FastLocks = Ticks(Stage(stageMs, FastLockLoop, null) - empty);
                m.SafeLocks = Ticks(Stage(stageMs, SafeLockLoop, null) - empty);
                Report(listener, m);
            }
            finally
            {
                if (tryAffinity)
                    Thread.EndThreadAffinity();
            }
            return m;
        }

        /// <summary>
        /// Runs batches of one loop for about the given time and gives the ticks per call over the
        /// whole stage; each batch's ticks per call go into the list when one is given.
        /// </summary>
        private static double Stage(int ms, Func<long> loop, List<double> perBatch)
        {
            long ticks = 0, calls = 0;
            Stopwatch clock = Stopwatch.StartNew();
            do
            {
                long batchTicks = loop();
                ticks += batchTicks;
                calls += Batch;
                if (perBatch != null)
                    perBatch.Add((double)batchTicks / Batch);
                Buffer().Clear();
            }
            while (clock.ElapsedMilliseconds < ms);
            return (double)ticks / calls;
        }

        private static void Report(MeasurementListener listener, ProfilerMeasurement m)
        {
            if (listener != null)
                listener(m);
        }

        private static long Ticks(double perCall)
        {
            return (long)Math.Round(Math.Max(0, perCall));
        }

        private static double Median(List<double> values)
        {
            values.Sort();
            return values[values.Count / 2];
        }

        /// <summary>The calling thread's record buffer: from thread-local storage, or else from a
        /// table of all threads' buffers under a lock.</summary>
        private static List<long> Buffer()
        {
            if (useTls)
                return threadBuffer ?? (threadBuffer = new List<long>(2 * Batch));
            lock (bufferLock)
            {
                List<long> buffer;
                int id = Thread.CurrentThread.ManagedThreadId;
                if (!sharedBuffers.TryGetValue(id, out buffer))
                    sharedBuffers[id] = buffer = new List<long>(2 * Batch);
                return buffer;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Enter(long functionId)
        {
            long stamp = lastStamp = (long)Utilities.RDTSC();
            List<long> buffer = Buffer();
            buffer.Add(functionId);
            buffer.Add(stamp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Leave(long functionId)
        {
            List<long> buffer = Buffer();
            long stamp = lastStamp = (long)Utilities.RDTSC();
            buffer.Add(-functionId);
            buffer.Add(stamp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Nothing(long functionId)
        {
        }

        private static long EmptyLoop()
        {
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
                Nothing(i);
            return (long)Utilities.RDTSC() - start;
        }

        private static long StampPairLoop()
        {
            long ticks = 0;
            for (int i = 0; i < Batch; i++)
            {
                long before = (long)Utilities.RDTSC();
                ticks += (long)Utilities.RDTSC() - before;
            }
            return ticks;
        }

        private static long EnterLoop()
        {
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
                Enter(i);
            return (long)Utilities.RDTSC() - start;
        }

        private static long LeaveLoop()
        {
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
                Leave(i);
            return (long)Utilities.RDTSC() - start;
        }

        private static long UncoveredEnterLoop()
        {
            long ticks = 0;
            for (int i = 0; i < Batch; i++)
            {
                Enter(i);
                ticks += (long)Utilities.RDTSC() - lastStamp;
            }
            return ticks;
        }

        private static long UncoveredLeaveLoop()
        {
            long ticks = 0;
            for (int i = 0; i < Batch; i++)
            {
                long before = (long)Utilities.RDTSC();
                Leave(i);
                ticks += lastStamp - before;
            }
            return ticks;
        }

        private static long CpuTimeLoop()
        {
            Process process = Process.GetCurrentProcess();
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
                Nothing(process.TotalProcessorTime.Ticks);
            return (long)Utilities.RDTSC() - start;
        }

        private static long FastLockLoop()
        {
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
            {
                while (Interlocked.CompareExchange(ref spinFlag, 1, 0) != 0)
                {
                }
                Nothing(i);
                Volatile.Write(ref spinFlag, 0);
            }
            return (long)Utilities.RDTSC() - start;
        }

        private static long SafeLockLoop()
        {
            long start = (long)Utilities.RDTSC();
            for (int i = 0; i < Batch; i++)
            {
                lock (bufferLock)
                {
                    Nothing(i);
                }
            }
            return (long)Utilities.RDTSC() - start;
        }
    }
}
