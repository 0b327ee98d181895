/*
 * Extends the suspend reader to 36-byte records. After the thread id and the two shifted wall
 * times, each record carries a CPU-time start and end. Each record feeds both the base entry list
 * and a separate CPU list. getCPUSuspendTimeEx sums overlaps against the CPU list by the same rule
 * as the base sum, and Reset also clears the per-thread cursors kept for the CPU list.
 */
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	public class SavePointManagerEx : SavePointManager
	{
		private GenericEnumerator<Entry> _suspendIndexManagerCpuEx;
		private uint currentCpususpendThreadIdEx;
		private readonly List<Entry> _entriesCPUSuspend = new List<Entry>();
		private readonly Dictionary<uint, GenericEnumerator<Entry>> localEntryCPU = new Dictionary<uint, GenericEnumerator<Entry>>();
		public new static int EntryLength => 36;

		/// <summary>
		/// Passing null makes the base constructor return before opening anything, so this
		/// constructor does all of the reading.
		/// </summary>
		public SavePointManagerEx(string fileName) : base(null)
		{

			_suspendFileName = fileName;
			if (File.Exists(fileName))
			{
				BinaryReader reader = new BinaryReader(new StreamReader(_suspendFileName, Encoding.Default, false, 1024 * 1024).BaseStream);
				while (!isEndReached(reader))
				{
					try
					{
						uint tid = reader.ReadUInt32();
						long suspendST = reader.ReadInt64();
						long suspendET = reader.ReadInt64();

						// CPU times are kept as read, without the shift that is applied to the
						// wall times.
						long suspendCPUST = reader.ReadInt64();
						long suspendCPUET = reader.ReadInt64();

						if (tid == 0)
							break;
						Entry entryObj = new Entry()
						{
							tid = tid,
							SuspendStartTime = suspendST >> 4, // stored >> 4
							SuspendEndTime = suspendET >> 4
						};
						_entries.Add(entryObj);

						entryObj = new Entry()
						{
							tid = tid,
							SuspendStartTime = suspendCPUST,
							SuspendEndTime = suspendCPUET
						};
						_entriesCPUSuspend.Add(entryObj);

					}
					catch
					{
						break;
					}
				}
				reader.Close();
			}
			Reset();

		}
		public override void Reset()
		{
			base.Reset();
			localEntryCPU.Clear();
		}

		private static bool isEndReached(BinaryReader a) => a.BaseStream.Position >= a.BaseStream.Length - 1;

		/// <summary>
		/// The range is used as given, with no shift and no StartTimeOffset, so it must be in the
		/// same units as the stored CPU times.
		/// </summary>
		public long getCPUSuspendTimeEx(long absStartTime, long absEndTime)
		{
			int n = _entriesCPUSuspend.Count;

			if (n == 0)
				return 0;
			long localTime = 0;

			for (int i = 0; i < n; i++)
			{
				// suspendEntries are ordered
				var entry = _entriesCPUSuspend[i];

				if (entry.SuspendEndTime > absStartTime)
				{
					// if end time after given endTime, it is not relevant.
					if (entry.SuspendStartTime >= absEndTime)
						break;
					// receive difference
					long diff = entry.TimeSpan;

					// remove difference within absStartTime
					long x = absStartTime - entry.SuspendStartTime;
					// remove difference outside absEndTime
					long y = entry.SuspendEndTime - absEndTime;
					if (x > 0)
						diff -= x;
					if (y > 0)
						diff -= y;

					localTime += diff;
				}
			}
			return localTime;
		}
		/// <summary>
		/// Works like the base cursor cache, but over the CPU list and with its own cached thread
		/// id.
		/// </summary>
		private GenericEnumerator<Entry> InitializeThenGetSuspendIndexForTid(uint tid)
		{
			if (tid == currentCpususpendThreadIdEx)
				return _suspendIndexManagerCpuEx;
			if (!localEntryCPU.ContainsKey(tid))
			{
				GenericEnumerator<Entry> newEntry = new GenericEnumerator<Entry>(_entriesCPUSuspend);
				newEntry.Reset();
				localEntryCPU[tid] = newEntry;
			}
			_suspendIndexManagerCpuEx = localEntryCPU[tid];
			currentCpususpendThreadIdEx = tid;
			return _suspendIndexManagerCpuEx;

		}
	}
}
