/*
 * Checks whether timestamp counter readings ever go backwards as the thread runs on different
 * processors. Main runs two one-minute passes at highest thread priority. The first lets the
 * scheduler place the thread and records the processor number it reports. The second pins the
 * process to each processor in turn through its affinity mask. Each pass repeatedly samples the
 * counter ten times per processor, prints every reading in hex, and marks in red any reading lower
 * than the one before it.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SpeedTraceDataWrapper;

namespace SpeedTrace
{
    internal class ClockSkewProbe
    {
        /// <summary>
        /// Its result becomes the recorded processor number of each sample when affinity is not
        /// forced.
        /// </summary>
        [DllImport("Pelreza.speedtrace.collector.dll")]
        public static extern int GetCurrentProcessorNumberXP();
        /// <summary>
        /// Holds the previous reading across batches and across both passes; it starts at zero, so
        /// the very first reading can never be flagged.
        /// </summary>
        static ulong prevTSC;

        static void Main(string[] args)
        {
            Thread.CurrentThread.Priority = ThreadPriority.Highest;

            Process p = Process.GetCurrentProcess();
            int NumberOfProcessors = Environment.ProcessorCount;
            int ProcessorNumberFromRDTSCP = GetCurrentProcessorNumberXP();

            RunForNSeconds(p, NumberOfProcessors, 60000, false);
            Thread.Sleep(1000);
            Console.WriteLine();
            Console.WriteLine();
            RunForNSeconds(p, NumberOfProcessors, 60000, true);
        }

        static void RunForNSeconds(Process p, int NumberOfProcessors, int NumberOfMilliseconds, bool setProcessAffinity)
        {
            Console.WriteLine(@"setProcessAffinity: " + setProcessAffinity);
            int iterations = 0;
            DateTime startTime = DateTime.Now;
            while (true)
            {
                TimeSpan ts = DateTime.Now - startTime;
                if (ts.TotalMilliseconds > NumberOfMilliseconds)
                    break;

                // One slot per round and processor at index i * NumberOfProcessors + proc; with 4
                // processors, round 2 on processor 3 lands in slot 11.
                ulong[] times = new ulong[10 * NumberOfProcessors];
                ulong[] procNums = new ulong[times.Length];
                
                // Collect the TSCs on each processor, 10 times... Otherwise we can't see much data.
                for (int i = 0; i < 10; i++)
                {
                    for (int proc = 0; proc < NumberOfProcessors; proc++)
                    {
                        // Selects a single processor, e.g. proc 3 gives mask 0x8.
                        int bitmask = 1 << proc;
                        
                        //
                        // Context switch and then read the TSC
                        //
                        if (setProcessAffinity)
                            p.ProcessorAffinity = new IntPtr(bitmask);

                        // With affinity set, the requested processor is recorded rather than
                        // queried.
                        ulong actualProcNum = (ulong)proc;
                        if (!setProcessAffinity)
                            actualProcNum = (ulong)GetCurrentProcessorNumberXP();

                        ulong t = Utilities.RDTSC();

                        times[i * NumberOfProcessors + proc] = t;
                        procNums[i * NumberOfProcessors + proc] = actualProcNum;
                    }
                }

                Console.WriteLine("Iteration #{0}", iterations);
                for (int i = 0; i < times.Length; i++)
                {
                    long t = (long)times[i];
                    // Slot 0 is instead compared with the last reading of the previous batch.
                    if (i > 0)
                        prevTSC = times[i - 1];

                    if (times[i] < prevTSC)
                    {
                        // Counts backward readings rather than batches, so the printed iteration
                        // number is the number of backward steps seen so far.
                        iterations++;
                        
                        // Found a backwards time, mark it as such!
                        Console.ForegroundColor = ConsoleColor.Red;

                        // Size of the backward step, e.g. previous 0x1000 and current 0xF00 give
                        // 0x100.
                        long elapsed = (long)(prevTSC - times[i]);
                        Console.WriteLine(procNums[i].ToString() + @" : " +
                            t.ToString(@"X16") + @" -- Elapsed: " + elapsed.ToString(@"X16") + @" -- Backwards!!!"
                            );

                        Console.ForegroundColor = ConsoleColor.White;
                    }
                    else
                    {
                        Console.ForegroundColor = ConsoleColor.White;

                        // Print out each measured value.
                        Console.WriteLine(procNums[i].ToString() + @" : " +
                            t.ToString(@"X16"));
                    }
                }
                prevTSC = times[times.Length - 1];
            }
        }

    }
}
