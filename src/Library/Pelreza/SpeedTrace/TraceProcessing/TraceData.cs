/*
 * Turns raw tick counts into time strings, nanosecond values and background colours, and runs
 * trace analysis for one job. AnalyzeTraceData first calls AttachTimeLineCreators, which sets up a
 * TraceProcessor from a ConcreteAnalyzerJob: the range, ring buffer positions and event handlers,
 * plus the async, CPU and clock event managers, whose side files sit next to the raw data file. If
 * the range starts past zero, a second processor runs only up to the start point to get
 * TraceFromRawTime. The main pass runs after that. The managers are then closed, and on cancel the
 * partial side files are deleted.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Text;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
	/// <summary>
	/// Instance fields here are only stored and exposed. The static helpers and analysis methods
	/// below take every value as a parameter and never read them.
	/// </summary>
	public class TraceData
	{
		private ProfilerOverhead			m_ProfilerOverhead;
		public	System.Collections.ArrayList	m_TraceData;
		private ulong						m_ClockSpeedLong;
		private TimePair					m_TimePair = new TimePair();
		public	long						StartHighTime;
		public	uint						StartThreadID;

		public TraceData()
		{
			m_TraceData = null;
		}

		public ulong ClockSpeedLong
		{
			get
			{
				return m_ClockSpeedLong;
			}
			set
			{
				m_ClockSpeedLong = value;
			}
		}

		public ProfilerOverhead ProfilerOverhead
		{
			get
			{
				return m_ProfilerOverhead;
			}
			set
			{
				m_ProfilerOverhead = value;
			}
		}

		public TimePair TimePair
		{
			get
			{
				return m_TimePair;
			}
			set
			{
				m_TimePair = value;
			}
		}

		/// <summary>
		/// Divides ticks by clockSpeed to get seconds, then splits that into hours, minutes,
		/// seconds and a nine-digit nanosecond fraction. Example: 7,384,500,000 ticks at
		/// 1,000,000,000 gives 7384.5 s, so hours 2, 184 s left, minutes 3, seconds 4, giving
		/// "02:03:04.500000000 hrs". Hours are not wrapped at 24.
		/// </summary>
		public static string GetTimeString(long timeStamp, long clockSpeed)
		{
			double time = ((double)timeStamp)/((double)clockSpeed);
			int seconds = (int)time;
			// The fraction is truncated to whole nanoseconds, not rounded.
			int nanoseconds = (int)((time - seconds) * 1000000000.0);

			int overflow = seconds / 3600;
			seconds -= overflow * 3600;
			int minutes = seconds / 60;
			seconds -= minutes * 60;
			return String.Format("{0}:{1}:{2}.{3} hrs", overflow.ToString("00"), minutes.ToString("00"), seconds.ToString("00"), nanoseconds.ToString("000000000"));
		}

		/// <summary>
		/// Same tick-to-seconds division scaled to nanoseconds, kept as a double. Example: 3000
		/// ticks at 3,000,000,000 gives 1e-6 s, which is 1000.0.
		/// </summary>
		public static double GetNanos(long timeStamp, long clockSpeed)
		{
			double time = ((double)timeStamp)/((double)clockSpeed);

			return time * 1000000000.0;			
		}

		/// <summary>
		/// Picks the unit by decade: under 1 µs prints nanoseconds padded to nine digits, under 1
		/// ms microseconds, under 1 s milliseconds, otherwise seconds. Within each unit the zero
		/// padding shrinks as the value grows, so the number stays about three digits wide.
		/// Example: 0.0042 s hits the under-0.01 branch and prints "004 ms". From 1000 s up,
		/// seconds are padded to nine digits. Negative spans land in the first branch.
		/// </summary>
		public static string GetTimeSpanString(long timeStamp, long clockSpeed)
		{
			double time = ((double)timeStamp)/((double)clockSpeed);
			string strText = null;
			ASCIIEncoding enc = new ASCIIEncoding();


			if (time < 0.00000001)
			{
				strText = String.Format("{0} ns", (time*1000000000.0).ToString("000000000"));
			}
			else if (time < 0.0000001)
			{
				strText = String.Format("{0} ns", (time*1000000000.0).ToString("000000000"));
			}
			else if (time < 0.000001)
			{
				strText = String.Format("{0} ns", (time*1000000000.0).ToString("000000000"));
			}
			else if (time < 0.00001)
			{
				strText = String.Format("{0} us", (time*1000000.0).ToString("000"));
			}
			else if (time < 0.0001)
			{
				strText = String.Format("{0} us", (time*1000000.0).ToString("00"));
			}
			else if (time < 0.001)
			{
				strText = String.Format("{0} us", (time*1000000.0).ToString("0"));
			}
			else if (time < 0.01)
			{
				strText = String.Format("{0} ms", (time*1000.0).ToString("000"));
			}
			else if (time < 0.1)
			{
				strText = String.Format("{0} ms", (time*1000.0).ToString("00"));
			}
			else if (time < 1)
			{
				strText = String.Format("{0} ms", (time*1000.0).ToString("0"));
			}
			else if (time < 10)
			{
				strText = String.Format("{0} s", time.ToString("000"));
			}
			else if (time < 100)
			{
				strText = String.Format("{0} s", time.ToString("00"));
			}
			else if (time < 1000)
			{
				strText = String.Format("{0} s", time.ToString("0"));
			}
			else
			{
				strText = String.Format("{0} s", time.ToString("000000000"));
			}

			return strText;
		}

		/// <summary>
		/// Maps a span to a pale background tint by band: under 1 µs blue, under 1 ms green, under
		/// 1 s yellow, otherwise red. Unlike the string helpers it takes unsigned ticks.
		/// </summary>
		public static System.Drawing.Color GetTimeSpanColor(ulong timeStamp, ulong clockSpeed)
		{
			double time = ((double)timeStamp)/((double)clockSpeed);

			if (time < 0.000001)
			{
				return System.Drawing.Color.FromArgb(235, 235, 255);
			}
			if (time < 0.001)
			{
				return System.Drawing.Color.FromArgb(235, 255,235);
			}
			if (time < 1)
			{
				return System.Drawing.Color.FromArgb(255, 255, 225);
			}
			return System.Drawing.Color.FromArgb(255, 235, 235);
		}


		/// <summary>
		/// Builds the processor, optionally runs a pre-pass to find the raw time of the start
		/// point, then runs the real analysis. It always closes the managers it shares, and on
		/// cancel removes the partial side files named by AttachTimeLineCreators.
		/// </summary>
		public static AnalyzedData AnalyzeTraceData(ConcreteAnalyzerJob job)
		{
			TraceProcessor processor = new TraceProcessor();

			string cpuEventsFullPath;
			string clockEventsFullPath;
			string asyncTasksFullPath;
			AttachTimeLineCreators(job,processor,out cpuEventsFullPath, out clockEventsFullPath, out asyncTasksFullPath);
			AnalyzedData pAnalyzedData = null;

			// A nonzero start needs the raw time at that position before the main pass. A second
			// processor reuses the same profile info, ring buffer positions and event managers,
			// and stops exactly at TraceFrom.
			if (processor.TraceFrom > 0)
			{
				job.traceData.KeepAlive = true;

				// Only TraceFromRawTime is taken from this pass. It is copied to the main
				// processor before the entry list is reset and marked KeepAlive again.
				TraceProcessor onlyForException = new TraceProcessor();
				onlyForException.TraceProfilerInfo = processor.TraceProfilerInfo;
				onlyForException.RingBufferStartPosition = processor.RingBufferStartPosition;
				onlyForException.RingBufferEndPosition = processor.RingBufferEndPosition;
				onlyForException.RingBufferStopPosition = processor.RingBufferStopPosition;

				onlyForException.TraceFrom = processor.TraceFrom;
				onlyForException.TraceTill = onlyForException.TraceFrom; // only until here 
				onlyForException.UseMemoryFilter = false;
				onlyForException.ClockTimeEventManager = processor.ClockTimeEventManager;
				onlyForException.CpuEventManager = processor.CpuEventManager;
				onlyForException.AsyncEventManager = processor.AsyncEventManager;
				job.traceData.SyncPointManagerUsage = VirtualTraceEntryList.SyncPointManagerUsageType.Recycle;

				// Handlers are attached here too, so drift or overhead reported during the
				// pre-pass still reaches the job.
				onlyForException.TscDrift += job.TSCDriftHandler;
				onlyForException.OverheadTooHigh += job.wrongOverheadHandler;

				AnalyzedData preAnalyzedData = onlyForException.AnalyzeTraceData(true,job.traceData, job.LoadProgress, job.WasCancelled);
				processor.TraceFromRawTime = onlyForException.TraceFromRawTime;
				job.traceData.Reset(true);
				job.traceData.RecycleSyncPointManger(false);
				job.traceData.KeepAlive = true;
			}

			// The managers are shared with the pre-pass, so they are closed or disposed only here,
			// after both passes.
			pAnalyzedData = processor.AnalyzeTraceData(job.IncludeTrace, job.traceData, job.LoadProgress, job.WasCancelled);
			processor.CpuEventManager.Close();
			processor.ClockTimeEventManager.Close();
			processor.AsyncEventManager.Dispose();
			// On cancel, the CPU, clock and written async side files hold only part of the trace. Leaving them
			// would make the next run open them read-only because they already exist. A failed
			// delete is ignored.
			if (pAnalyzedData.WasCancelled)
			{
				try
				{
					File.Delete(cpuEventsFullPath);
				}
				catch {}
				try
				{
					File.Delete(clockEventsFullPath);
				}
				catch {}
				if (!processor.AsyncEventManager.ReadOnly)
				{
					try
					{
						File.Delete(asyncTasksFullPath);
					}
					catch {}
				}
			}

			return pAnalyzedData;
		}


		/// <summary>
		/// Copies job settings onto the processor and creates the three event managers. The
		/// side-file paths are returned so the caller can delete them after a cancelled run.
		/// </summary>
		public static void AttachTimeLineCreators(ConcreteAnalyzerJob job, TraceProcessor processor, out string cpuEventsFullPath, out string clockEventsFullPath, out string asyncTasksFullPath)
		{
			processor.TraceProfilerInfo = job.TraceProfileInfo;
			// Ticks per millisecond, e.g. 2,400,000,000 / 1000 = 2,400,000. Both interval values
			// below and the stack noise floor scale from this.
			long speedInMilliSeconds = processor.TraceProfilerInfo.ourClockSpeedLong/1000L;

			processor.TraceFrom = job.StartPosition;
			// Ring buffer positions are copied only when positive, so zero leaves the processor's
			// own values.
			if (job.RingBufferStartPosition > 0)
			{
				processor.RingBufferStartPosition = job.RingBufferStartPosition;
			}
			if (job.RingBufferEndPosition > 0)
			{
				processor.RingBufferEndPosition = job.RingBufferEndPosition;
			}
			if (job.RingBufferStopPosition > 0)
			{
				processor.RingBufferStopPosition = job.RingBufferStopPosition;
			}
			// EndPosition applies only when an entry list exists and the end lies before its
			// Count. Otherwise long.MaxValue means no upper limit.
			if (job.traceData != null && job.EndPosition < job.traceData.Count)
			{
				processor.TraceTill = job.EndPosition;
			}
			else
			{
				processor.TraceTill = long.MaxValue;
			}
			processor.UseMemoryFilter = job.UseMemoryFilter;

			processor.TscDrift += job.TSCDriftHandler;
			processor.OverheadTooHigh += job.wrongOverheadHandler;

			// True only for a range that starts at 0 and has no real end. Side files are created
			// only in this case, so a partial range never produces one.
			bool bLoadWholeFile = ((processor.TraceFrom == 0) && ((processor.TraceTill == 0) || (processor.TraceTill == long.MaxValue)));

			asyncTasksFullPath = job.RawDataFileName + ".AsyncTasks";

			processor.AsyncEventManager = new AsyncEventManager();
			processor.AsyncEventManager.EventFileName = asyncTasksFullPath;

			if (File.Exists(asyncTasksFullPath) == false)
			{
				// Create new
				if (bLoadWholeFile)
				{
					// Create in write mode
					processor.AsyncEventManager.ReadOnly = false;
				}
				else
				{
					// Cannot create, Just read
					processor.AsyncEventManager.ReadOnly = true;
				}
			}
			else
			{
				// open in read mode
				processor.AsyncEventManager.ReadOnly = true;
			}

			cpuEventsFullPath = job.RawDataFileName + ".cpuevts";
			// The configured factor is applied as a double and the result truncated. Example:
			// 2,400,000 ticks/ms × 10 = 24,000,000.
			long cpuCIV = (long)(speedInMilliSeconds*(double)SpeedTraceConfiguration.TraceProcessingCPUCIV);
			processor.CpuEventManager = new CPUEventManager(cpuCIV);
			// A file name is set only when the file is missing and the whole trace is being
			// loaded. Otherwise no name is given to the CPU manager here.
			if (File.Exists(cpuEventsFullPath) == false)
			{
				// Create new
				if (bLoadWholeFile)
				{
					// Create in write mode
					processor.CpuEventManager.CPUEventFileName = cpuEventsFullPath;
				}
			}

			clockEventsFullPath = job.RawDataFileName + ".clkevts";
			string stackFileName = job.RawDataFileName + ".stackevts";
			long contextSwitchCIV = speedInMilliSeconds;
			// Integer multiply of ticks per millisecond by the configured clock-time factor.
			contextSwitchCIV*=SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV;
			ClockTimeLineEventManagerType clockTimeLineEventManagerType = ClockTimeLineEventManagerType.ProvideCallstacks;
			// The configured name replaces the default above. Enum.Parse throws if the name is not
			// a member of the enum.
			clockTimeLineEventManagerType = (ClockTimeLineEventManagerType)Enum.Parse(clockTimeLineEventManagerType.GetType(), SpeedTraceConfiguration.TraceProcessionClockTimeType);
			// In callstack mode the main manager records times and frequencies only. A separate
			// callstack manager, attached as ClockTimeLineStackEventManager, writes the .stackevts
			// file.
			if (clockTimeLineEventManagerType == ClockTimeLineEventManagerType.ProvideCallstacks)
			{
				processor.ClockTimeEventManager = new ClockTimeLineEventManager(contextSwitchCIV, ClockTimeLineEventManagerType.TimeAndFrequencies);
			}
			else
			{
				processor.ClockTimeEventManager = new ClockTimeLineEventManager(contextSwitchCIV, clockTimeLineEventManagerType);
			}
			if (File.Exists(clockEventsFullPath) == false)
			{
				// Create new
				if (bLoadWholeFile)
				{
					if (clockTimeLineEventManagerType == ClockTimeLineEventManagerType.ProvideCallstacks)
					{
						// FileMode.Create truncates any file of that name. Each stream gets a 1
						// MiB buffer.
						FileStream timeStream = new FileStream(clockEventsFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1024 * 1024);
						processor.ClockTimeEventManager.EventWriter = new BinaryWriter(timeStream);
						FileStream stackStream = new FileStream(stackFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1024 * 1024);
						ClockTimeLineEventManager pStackTimeLineManager = new ClockTimeLineEventManager(contextSwitchCIV, ClockTimeLineEventManagerType.ProvideCallstacks);
						pStackTimeLineManager.EventWriter = new BinaryWriter(stackStream);
						// Raises the stack manager's noise floor to at least one millisecond of
						// ticks. It is never lowered.
						if (speedInMilliSeconds > pStackTimeLineManager.NoiseFilterThreshold)
						{
							pStackTimeLineManager.NoiseFilterThreshold = speedInMilliSeconds;
						}
						processor.ClockTimeEventManager.ClockTimeLineStackEventManager = pStackTimeLineManager;
					}
					else
					{
						FileStream stream = new FileStream(clockEventsFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1024 * 1024);
						processor.ClockTimeEventManager.EventWriter = new BinaryWriter(stream);
					}
				}
			}
		}
	}


	/// <summary>
	/// Inputs for one analysis run. A StartPosition above zero triggers the pre-pass, and both
	/// handlers are attached to every processor the run creates.
	/// </summary>
	public class ConcreteAnalyzerJob
	{
		public string				RawDataFileName           = null;
		public bool					IncludeTrace;
		public bool					UseMemoryFilter           = false;
		public long	StartPosition;
		public long	EndPosition;
		public VirtualTraceEntryList traceData;
		public ProgressDelegate		LoadProgress;
		public WasCanceledDelegate	WasCancelled;
		public EventHandler<TscEventArgs> TSCDriftHandler;
		public EventHandler<OverheadTooHighEventArgs> wrongOverheadHandler;

		private TraceProfileInfo m_TraceProfileInfo;
		public TraceProfileInfo TraceProfileInfo
		{
			get { return m_TraceProfileInfo; }
			set { m_TraceProfileInfo = value; }
		}

		private long m_RingBufferStartPosition;
		public long RingBufferStartPosition
		{
			get { return m_RingBufferStartPosition; }
			set { m_RingBufferStartPosition = value; }
		}

		private long m_RingBufferEndPosition;
		public long RingBufferEndPosition
		{
			get { return m_RingBufferEndPosition; }
			set { m_RingBufferEndPosition = value; }
		}

		private long m_RingBufferStopPosition;
		public long RingBufferStopPosition
		{
			get { return m_RingBufferStopPosition; }
			set { m_RingBufferStopPosition = value; }
		}
	}
}
