/*
 * Measures the per-call overhead of the profiler's enter and leave hooks, along with the CPU clock
 * rate, and saves the results as two XML files in the all-users configuration folder. Main may
 * first wait for a line of input, then calls Run. Run pins the process to one CPU and samples
 * overhead through ProfilerSampler. It then reduces each figure by a gain percentage, times the
 * timestamp counter against the wall clock, and hands everything to SaveResults. All user-facing
 * text and both file names are read from StringTable by offset.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Profiling
{
	class OverheadCalibrator
	{
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				// When the command line contains a particular marker string, the process blocks on
				// a line of console input before measuring.
				if (System.Environment.CommandLine.Contains(StringTable.GetString(1)))
				{
					Console.WriteLine(StringTable.GetString(14));
					string s = Console.ReadLine();
				}
				// Any exception from the run is written to the error stream, and the process
				// ends with a failure exit code.
				Run(args, true);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				System.Environment.ExitCode = 1;
			}
		}

		private static void Run(string[] args, bool reserved)
		{
			try
			{
				// Set the process to run on a single CPU
				Process.GetCurrentProcess().ProcessorAffinity = new IntPtr(0x01);
			}
			catch { }
			if (args.Length == 0)
			{
				ShowHelp();
				return;
			}
			// The last argument picks the output mode; it is lower-cased and has one substring
			// replaced before being compared, and two mode values lead to help instead of a
			// measurement.
			String outputMode = args[args.Length - 1].ToLower();
			outputMode = outputMode.Replace(StringTable.GetString(29), StringTable.GetString(32));

			if (outputMode == StringTable.GetString(35))
			{
				ShowHelp();
				return;
			}
			else if (outputMode == StringTable.GetString(40))
			{
				ShowHelp();
				return;
			}

			String directoryToTrace = args[0];

			int durationMs = 2000;
			// The first argument is parsed as the duration in milliseconds; text that is not a
			// number leaves the 2000 ms default.
			try { durationMs = Int32.Parse(directoryToTrace); }
			catch { }
			int gainMax = 15;//%
			// The second argument is the gain percentage; with only one argument, args[1] throws,
			// the catch absorbs it, and 15 stays.
			try { gainMax = Int32.Parse(args[1]); }
			catch { }

			bool tryTLS = true;
			bool tryAffinity = true;
			long UNCOVERED_CPUCallOverheadEnter = long.MaxValue;
			long UNCOVERED_CPUCallOverheadLeave = long.MaxValue;
			long UNCOVERED_CPUCallOverhead = long.MaxValue;

			ProfilerMeasurement lastTao;

			// The body runs once, or repeats without end while the output mode equals one
			// particular value.
			do
			{
				lastTao = ProfilerSampler.MeasureProfilerOverhead(durationMs, (MeasurementListener)null, tryTLS, tryAffinity);

				// The smaller of the two estimates is doubled and divided by 1 plus the gain; for
				// example, a minimum of 1000 with gainMax 15 gives 1000*2*100/115 = 1739 after
				// integer division.
				UNCOVERED_CPUCallOverheadEnter =
					(Math.Min(lastTao.UncoveredEnterTimeSD, lastTao.UncoveredEnterTimeWCTC) * 2 * 100) / (100 + gainMax);//2=enter+leave
				UNCOVERED_CPUCallOverheadLeave =
					(Math.Min(lastTao.UncoveredLeaveTimeSD, lastTao.UncoveredLeaveTimeWCTC) * 2 * 100) / (100 + gainMax);//2=enter+leave

				UNCOVERED_CPUCallOverhead =
					(Math.Min(lastTao.CPUCallOverheadEnter, lastTao.CPUCallOverheadLeave) * 2 * 100) / (100 + gainMax);//2=enter+leave

				Console.WriteLine(StringTable.GetString(45), UNCOVERED_CPUCallOverheadEnter);
				Console.WriteLine(StringTable.GetString(90), UNCOVERED_CPUCallOverheadLeave);

				Console.WriteLine(StringTable.GetString(153), lastTao.CPUTime);
				Console.WriteLine(StringTable.GetString(196), lastTao.FastLocks);
				Console.WriteLine(StringTable.GetString(243), lastTao.SafeLocks);
				Console.WriteLine(StringTable.GetString(290), UNCOVERED_CPUCallOverhead);
			}
			while (outputMode == StringTable.GetString(333));

			// Raise the thread priority
			Thread.CurrentThread.Priority = ThreadPriority.Highest;

			// Measure HZ
			DateTime start = DateTime.Now;
			// A busy-wait of a quarter of the duration at highest priority brackets the counter
			// readings; ticks per millisecond times 1000 gives ticks per second, so 1,500,000,000
			// ticks over 500 ms yields 3,000,000,000.
			ulong hzStart = SpeedTraceDataWrapper.Utilities.RDTSC();
			DateTime now = DateTime.Now;
			while (now.Subtract(start).TotalMilliseconds < durationMs / 4)
				now = DateTime.Now;
			ulong hzEnd = SpeedTraceDataWrapper.Utilities.RDTSC();
			now = DateTime.Now;

			// Restore normal priority
			Thread.CurrentThread.Priority = ThreadPriority.Normal;

			ulong cpuClockSpeed = (ulong)((1000 * (hzEnd - hzStart)) / now.Subtract(start).TotalMilliseconds);
			Console.WriteLine(StringTable.GetString(344), cpuClockSpeed);

			//Serializamos el resultado
			SaveResults(
				UNCOVERED_CPUCallOverheadEnter,
				UNCOVERED_CPUCallOverheadLeave,
				lastTao.CPUTime,
				cpuClockSpeed,
				lastTao.SafeLocks,
				lastTao.FastLocks,
				UNCOVERED_CPUCallOverhead);

		}

		static private void SaveResults(
			long CPUCallOverheadEnter,
			long CPUCallOverheadLeave,
			long GetCPUTime,
			ulong ClockSpeed,
			long SafeLock,
			long FastLock,
			long CPUCallOverhead
			)
		{
			TraceOutputProfilerOverhead toTO = new TraceOutputProfilerOverhead();
			// The enter time and the lock figures are scaled by 100/107 and the CPU time by
			// 100/112, while leave and call overhead pass through unchanged; 1739 becomes 1625,
			// and Convert.ToInt32 throws OverflowException beyond the Int32 range, which Main then
			// reports.
			toTO.TimeWithoutChildren = (Convert.ToInt32(CPUCallOverheadEnter) * 100) / 107;
			toTO.TimeBlackBoxed = Convert.ToInt32(CPUCallOverheadLeave);
			toTO.TimeBlackBoxedSpecified = true;
			toTO.GetCPUTime = (Convert.ToInt32(GetCPUTime) * 100) / 112;
			toTO.SafeLocks = (Convert.ToInt32(SafeLock) * 100) / 107;
			toTO.FastLocks = (Convert.ToInt32(FastLock) * 100) / 107;
			toTO.CPUCallOverhead = Convert.ToInt32(CPUCallOverhead);

			// XmlSerializer writes an optional value element only when its matching Specified flag
			// is true, so without these lines the fields would be left out of the file.
			toTO.GetCPUTimeSpecified = true;
			toTO.SafeLocksSpecified = true;
			toTO.FastLocksSpecified = true;
			toTO.CPUCallOverheadSpecified = true;

			try
			{
				// If the folder cannot be created, the error becomes an ArgumentException with a
				// formatted message, and Main prints it.
				if (!Directory.Exists(SpeedTraceConfiguration.AllUsersConfigDir))
				{
					DirectoryInfo attr = Directory.CreateDirectory(SpeedTraceConfiguration.AllUsersConfigDir);
				}
			}
			catch
			{
				throw new ArgumentException(String.Format(StringTable.GetString(381), SpeedTraceConfiguration.AllUsersConfigDir));
			}

			String fileName = StringTable.GetString(519);

			String FileOut = Path.Combine(SpeedTraceConfiguration.AllUsersConfigDir, fileName);

			XmlSerializer si = new XmlSerializer(toTO.GetType());
			// The StreamWriter creates or overwrites the file; serialization goes straight to its
			// BaseStream, and Close releases the file.
			StreamWriter sw = new StreamWriter(FileOut);
			si.Serialize(sw.BaseStream, toTO);
			sw.Close();

			Console.WriteLine();
			Console.WriteLine(String.Format(StringTable.GetString(564), FileOut));

			// The second file holds only the measured clock speed.
			FileOut = Path.Combine(SpeedTraceConfiguration.AllUsersConfigDir, StringTable.GetString(639));
			TraceOutputTraceItems toTIS = new TraceOutputTraceItems();
			toTIS.ClockSpeed = (long)ClockSpeed;
			XmlSerializer siTIs = new XmlSerializer(toTIS.GetType());
			StreamWriter swTIs = new StreamWriter(FileOut);
			siTIs.Serialize(swTIs.BaseStream, toTIS);
			swTIs.Close();

			Console.WriteLine();
			Console.WriteLine(String.Format(StringTable.GetString(672), FileOut));

		}

		private static void ShowHelp()
		{
			Console.WriteLine(StringTable.GetString(741));
		}
	}
}
