/*
 * Turns raw clock-tick counts into text, nanosecond values and heat colours, and drives the
 * processing of a trace. ProcessTrace calls PrepareContext, which fills a TraceContext from a
 * TraceRequest and attaches the GUI, CPU and clock-time event managers with their files. When the
 * trace starts past zero, a first pass over the same virtual entries finds the raw start time
 * before the main pass runs. Afterwards the managers are closed, and on cancellation the CPU and
 * clock-time event files are deleted.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Metadata
{
    public class TraceTimingReport
    {
        private ProfilerOverhead profilerOverheadList;

        public System.Collections.ArrayList Items;

        ulong WinFreq;

        public long Duration;

        public uint SampleCount;

        private TimePair tp = new TimePair();

        public TraceTimingReport()
        {
            // Items starts as null, so callers must assign a list before adding to it.
            Items = null;
        }

        public ulong Ticks
        {
            get
            {
                return WinFreq;
            }
            set
            {
                WinFreq = value;
            }
        }

        public ProfilerOverhead Overhead
        {
            get
            {
                return profilerOverheadList;
            }
            set
            {
                profilerOverheadList = value;
            }
        }

        public TimePair Timing
        {
            get
            {
                return tp;
            }
            set
            {
                tp = value;
            }
        }

        /// <summary>
        /// Divides ticks by the frequency to get seconds, then splits them into hours, minutes,
        /// seconds and a nine-digit fraction. For example, 3,725,500,000 ticks at 1,000,000,000 per
        /// second gives 3725.5 s, which becomes h=1, m=2, sec=5 and nano=500000000, so the result
        /// is "01:02:05.500000000".
        /// </summary>
        public static string FormatDuration(long FirstSum, long clkFreq)
        {
            double decSec;
            decSec = ((double)FirstSum) / ((double)clkFreq);

            int sec = (int)decSec;
            // The fractional second is truncated, not rounded, to whole nanoseconds.
            int nano = (int)((decSec - sec) * (Math.Pow(10, (double)9.0)));

            // Hours are not capped, so a duration past 99 hours simply prints more than two hour
            // digits.
            int h = (int)sec / 3600;
            sec -= h * 3600;
            int m = (int)sec / 60;
            sec -= m * 60;

            string strOut = String.Format("{0}:{1}:{2}.{3}", h.ToString("00"), m.ToString("00"), sec.ToString("00"), nano.ToString("000000000"));

            return strOut;
        }

        /// <summary>
        /// Same tick-to-seconds conversion as FormatDuration, but returned unrounded as a double
        /// scaled by 1e9.
        /// </summary>
        public static double ToNanoseconds(long FirstSum, long clkFreq)
        {
            double decSec;
            decSec = ((double)FirstSum) / ((double)clkFreq);
            double NanoSec = (decSec) * (Math.Pow(10, (double)9.0));
            return NanoSec;
        }

        /// <summary>
        /// Picks a unit and precision by the decade the duration falls in. Below 1 µs it prints
        /// whole nanoseconds, below 1 ms microseconds, below 1 s milliseconds, and above that
        /// seconds. Within each unit the first decade uses an integer format, the second one
        /// decimal and the third an integer again. For example, 0.0345 s falls below 1e-1, becomes
        /// 34.5 and prints as "34.5 ms".
        /// </summary>
        public static string FormatTimeWithUnit(long FirstSum, long clkFreq)
        {
            double decSec;
            decSec = ((double)FirstSum) / ((double)clkFreq);
            string result = null;
            UTF8Encoding encoding = new UTF8Encoding();
            if(decSec < Math.Pow(10,-8))
            {
                result = String.Format("{0} ns", (decSec * (Math.Pow(10, (double)9.0))).ToString("####0"));
            }
            else if(decSec < Math.Pow(10,-7))
            {
                result = String.Format("{0} ns", (decSec * (Math.Pow(10, (double)9.0))).ToString("####0"));
            }
            else if(decSec < Math.Pow(10,-6))
            {
                result = String.Format("{0} ns", (decSec * (Math.Pow(10, (double)9.0))).ToString("####0"));
            }
            else if(decSec < Math.Pow(10,-5))
            {
                result = String.Format("{0}" + encoding.GetString(new byte[]{0xc2,0xb5,0x73}), (decSec * (Math.Pow(10, (double)6.0))).ToString("#####0"));
            }
            else if(decSec < Math.Pow(10,-4))
            {
                // The "####.0" format keeps one decimal; values here are at least 10, so the
                // missing leading zero never shows.
                result = String.Format("{0}" + encoding.GetString(new byte[]{0xc2,0xb5,0x73}), (decSec * (Math.Pow(10, (double)6.0))).ToString("####.0"));
            }
            else if(decSec < Math.Pow(10,-3))
            {
                result = String.Format("{0}" + encoding.GetString(new byte[]{0xc2,0xb5,0x73}), (decSec * (Math.Pow(10, (double)6.0))).ToString("###0"));
            }
            else if(decSec < Math.Pow(10,-2))
            {
                result = String.Format("{0} ms", (decSec * 1000.0).ToString("#####0"));
            }
            else if(decSec < Math.Pow(10,-1))
            {
                result = String.Format("{0} ms", (decSec * 1000).ToString("####.0"));
            }
            else if(decSec < Math.Pow(10,0))
            {
                result = String.Format("{0} ms", (decSec * 1000).ToString("###0"));
            }
            else if(decSec < Math.Pow(10,1))
            {
                result = String.Format("{0} s", (decSec).ToString("#####0"));
            }
            else if(decSec < Math.Pow(10,2))
            {
                result = String.Format("{0} s", (decSec).ToString("####.0"));
            }
            else if(decSec < Math.Pow(10,3))
            {
                result = String.Format("{0} s", (decSec).ToString("###0"));
            }
            else
            {
                // Durations of 1000 s or more stay in seconds with no decimals, however large they
                // are.
                result = String.Format("{0} s", (decSec).ToString("####0"));
            }

            return result;
        }

        /// <summary>
        /// Maps a runtime to a pale tint by decade: bluish below 1 µs, greenish below 1 ms,
        /// yellowish below 1 s, and reddish from 1 s up. For example, 2,000,000 ticks at
        /// 1,000,000,000 per second is 2 ms and gets the yellowish tint.
        /// </summary>
        public static Color GetHeatColor(ulong Runtime, ulong WinScaleFreq)
        {
            double decSec;
            decSec = ((double)Runtime) / ((double)WinScaleFreq);

            if(decSec < Math.Pow(10,-6))
            {
                return Color.FromArgb(235,235,255);
            }
            else if(decSec < Math.Pow(10,-3))
            {
                return Color.FromArgb(235,255,235);
            }
            else if(decSec < Math.Pow(10,0))
            {
                return Color.FromArgb(255,255,225);
            }
            else
            {
                return Color.FromArgb(255,235,235);
            }
        }

        public static EntryMetadata ProcessTrace(TraceRequest HPFprocessingArgs)
        {
            // tprA is the main context. Its event managers are shared with the optional pre-pass
            // context, so they are closed only after both passes have run.
            TraceContext tprA = new TraceContext();
            string CpuEventsFileName;
            string OverheadEventFileName;
            string GuiEventFileName;
            PrepareContext(HPFprocessingArgs, tprA, out CpuEventsFileName, out OverheadEventFileName, out GuiEventFileName);

            TraceContext tprB;

            // A positive start position needs a pre-pass. tprB processes entries only up to
            // TraceFrom, with the memory filter off and sync points suspended, to learn the raw
            // time at that point.
            if(tprA.TraceFrom > 0)
            {
                HPFprocessingArgs.VirtualEntries.KeepAlive = true;
                tprB = new TraceContext();
                tprB.TraceProfileInfo = tprA.TraceProfileInfo;
                tprB.RingBufferStartPosition = tprA.RingBufferStartPosition;
                tprB.RingBufferEndPosition = tprA.RingBufferEndPosition;
                tprB.RingBufferStopPosition = tprA.RingBufferStopPosition;
                tprB.TraceFrom = tprA.TraceFrom;
                tprB.UseMemoryFilter = false;
                tprB.ClockTimeEventManager = tprA.ClockTimeEventManager;
                tprB.CpuEventManager = tprA.CpuEventManager;
                tprB.AsyncEventManager = tprA.AsyncEventManager;
                // Setting the end to the start limits the pre-pass to the entries before the
                // requested range.
                tprB.TraceTill = tprB.TraceFrom;
                EntryMetadata hlB;
                HPFprocessingArgs.VirtualEntries.SyncPointManagerUsage = VirtualTraceEntryList.SyncPointUsageMode.Suspended;
                tprB.BlockProgress += HPFprocessingArgs.ProgressChanged;
                tprB.FinishedProgress += HPFprocessingArgs.StatusChanged;
                hlB = tprB.Process(true, HPFprocessingArgs.VirtualEntries, HPFprocessingArgs.Options, HPFprocessingArgs.Progress);

                // The raw start time found by the pre-pass is handed to the main context. The
                // entry list is then rewound and its sync point manager restored, so the main pass
                // reads from the beginning again.
                tprA.TraceFromRawTime = tprB.TraceFromRawTime;
                HPFprocessingArgs.VirtualEntries.ResetPosition(true);
                HPFprocessingArgs.VirtualEntries.RestoreSyncPointManager(false);
                HPFprocessingArgs.VirtualEntries.KeepAlive = true;
            }

            // The main pass records only if AllowRecording is set, whereas the pre-pass always
            // passes true.
            EntryMetadata HPFresult = tprA.Process(HPFprocessingArgs.AllowRecording, HPFprocessingArgs.VirtualEntries, HPFprocessingArgs.Options, HPFprocessingArgs.Progress);

            tprA.CpuEventManager.Close();
            tprA.ClockTimeEventManager.Close();
            tprA.AsyncEventManager.Dispose();
            // On cancellation the partly written CPU and clock-time event files are deleted, and
            // any failure to delete is ignored. The GUI event file is left in place.
            if(HPFresult.WasCancelled)
            {
                try {System.IO.File.Delete(CpuEventsFileName);}
                catch {}
                try {System.IO.File.Delete(OverheadEventFileName);}
                catch {}
            }
            return HPFresult;
        }
        public static void PrepareContext(TraceRequest HPFprocessingArgs, TraceContext tprA, out string CpuEventsFileName, out string OverheadEventFileName, out string GuiEventFileName)
        {
            tprA.TraceProfileInfo = HPFprocessingArgs.TraceProfileInfo;
            // Ticks per millisecond. For example, a 3,000,000,000 Hz clock gives 3,000,000, and
            // noise thresholds are this value times the configured millisecond amounts.
            long TmpClkF = tprA.TraceProfileInfo.ClockFrequency / 1000L;
            tprA.TraceFrom = HPFprocessingArgs.TraceFrom;
            if(HPFprocessingArgs.RingBufferStartPosition > 0)
            {
                tprA.RingBufferStartPosition = HPFprocessingArgs.RingBufferStartPosition;
            }
            if(HPFprocessingArgs.RingBufferEndPosition > 0)
            {
                tprA.RingBufferEndPosition = HPFprocessingArgs.RingBufferEndPosition;
            }
            if(HPFprocessingArgs.RingBufferStopPosition > 0)
            {
                tprA.RingBufferStopPosition = HPFprocessingArgs.RingBufferStopPosition;
            }

            // When TraceTill is not below the entry count, or there is no entry list, the end is
            // left open at Int64.MaxValue.
            if((HPFprocessingArgs.VirtualEntries != null) && (HPFprocessingArgs.TraceTill < HPFprocessingArgs.VirtualEntries.Count))
            { 
                tprA.TraceTill = HPFprocessingArgs.TraceTill;
            }
            else
            {
                tprA.TraceTill = Int64.MaxValue;
            }

            tprA.UseMemoryFilter = HPFprocessingArgs.UseMemoryFilter;
            tprA.BlockProgress += HPFprocessingArgs.ProgressChanged;
            tprA.FinishedProgress += HPFprocessingArgs.StatusChanged;

            // onlyHeap is true only for a run over the whole trace (start 0, end 0 or open). Only
            // such a run may create the event files that are missing.
            bool onlyHeap = ((tprA.TraceFrom == 0) && ((tprA.TraceTill == 0) || (tprA.TraceTill == Int64.MaxValue)));
            GuiEventFileName = HPFprocessingArgs.OutputPrefix + @"guieffects.config";

            // The GUI event manager stays read-only unless its file is missing and the run covers
            // the whole trace.
            tprA.AsyncEventManager = new EventFileManager() { EventFileName = GuiEventFileName, ReadOnly = true };
            if (!System.IO.File.Exists(GuiEventFileName))
            {
                if (onlyHeap)
                {
                    tprA.AsyncEventManager.ReadOnly = false;
                }
                else
                {
                    tprA.AsyncEventManager.ReadOnly = true;
                }
            }

            CpuEventsFileName = HPFprocessingArgs.OutputPrefix + @"namesForCpuAddr.config";
            // The CPU noise threshold is the configured value in milliseconds converted to ticks
            // and truncated to a long.
            long NoiseFilterThresholdInTicks = (long)(TmpClkF * (double)SpeedTraceConfiguration.TraceProcessingCPUCIV);
            tprA.CpuEventManager = new CpuTimeEventManager(NoiseFilterThresholdInTicks);

            // FromFile is set only when the CPU events file does not exist yet and the run covers
            // the whole trace.
            if (!System.IO.File.Exists(CpuEventsFileName))
            {
                if (onlyHeap)
                {
                    tprA.CpuEventManager.FromFile = CpuEventsFileName;
                }
            }

            OverheadEventFileName = HPFprocessingArgs.OutputPrefix + @"clockTimeEvents.config";
            string OverheadEventStackFileName = HPFprocessingArgs.OutputPrefix + @"clockTimeStackEvents.config";
            NoiseFilterThresholdInTicks = Convert.ToInt64(TmpClkF * SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV);

            Pelreza.SpeedTrace.TraceProcessing.Profiling.ClockTimeLineEventManagerType enumTmp = Pelreza.SpeedTrace.TraceProcessing.Profiling.ClockTimeLineEventManagerType.ProvideCallstacks;
            // The clock-time mode is parsed from its configuration string by member name, and
            // Enum.Parse throws if the name is not a member.
            enumTmp = (ClockTimeLineEventManagerType)Enum.Parse(enumTmp.GetType(), SpeedTraceConfiguration.TraceProcessionClockTimeType);
            // In ProvideCallstacks mode the main writer records only times and frequencies, while
            // a second writer records the call stacks to a separate file.
            if (enumTmp == ClockTimeLineEventManagerType.ProvideCallstacks)
            {
                tprA.ClockTimeEventManager = new ClockTimeLineEventWriter(NoiseFilterThresholdInTicks, ClockTimeLineEventManagerType.TimeAndFrequencies);
            }
            else
            {
                tprA.ClockTimeEventManager = new ClockTimeLineEventWriter(NoiseFilterThresholdInTicks, enumTmp);
            }

            if (!System.IO.File.Exists(OverheadEventFileName))
            {
                if (onlyHeap)
                {
                    if (enumTmp == ClockTimeLineEventManagerType.ProvideCallstacks)
                    {
                        // Both files are created with FileMode.Create, which truncates any
                        // existing file, and each uses a 1 MiB buffer.
                        FileStream fstmp = new FileStream(OverheadEventFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
                        tprA.ClockTimeEventManager.EventWriter = new System.IO.BinaryWriter(fstmp);
                        FileStream fs2 = new FileStream(OverheadEventStackFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
                        ClockTimeLineEventWriter clk2 = new ClockTimeLineEventWriter(NoiseFilterThresholdInTicks, ClockTimeLineEventManagerType.ProvideCallstacks);
                        clk2.EventWriter = new System.IO.BinaryWriter(fs2);
                        // The stack writer's threshold is raised to at least one millisecond of
                        // ticks, so it skips shorter events than the main writer would keep.
                        if (TmpClkF > clk2.NoiseFilterThreshold)
                        {
                            clk2.NoiseFilterThreshold = TmpClkF;
                        }
                        tprA.ClockTimeEventManager.ClockTimeLineStackEventManager = clk2;
                    }
                    else
                    {
                        // Event writers are attached only when the clock-time file is missing and
                        // the run covers the whole trace; otherwise no EventWriter is assigned
                        // here.
                        FileStream fstmp = new FileStream(OverheadEventFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
                        tprA.ClockTimeEventManager.EventWriter = new System.IO.BinaryWriter(fstmp);
                    }
                }
            }
        }
    }
}
