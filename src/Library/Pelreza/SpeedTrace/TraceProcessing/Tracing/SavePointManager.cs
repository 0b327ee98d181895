/*
 * Loads suspend intervals from a file of 20-byte records, each a thread id plus a start and an end
 * time stored shifted right by 4, and reports how much of a time range fell inside them.
 * getSuspendTime keeps a forward-only cursor per thread id over the whole shared entry list, so
 * calls for one thread must come in rising time order. Reset rewinds all cursors. getSuspendTimeEx
 * sums a range's overlap with the intervals, and CheckConsistency compares file sizes to judge
 * whether enough records exist.
 */
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Collections.Generic;
using System.IO;
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	public class Entry
	{
		public uint tid;
		public long  TimeSpan => (SuspendEndTime - SuspendStartTime);
		public long SuspendStartTime;
		public long SuspendEndTime;
	}

	public class SavePointInfo
	{
		public long SavePointID;
		public Entry RawEntry;
	}
	public class SavePointManager
	{
		protected string _suspendFileName;
		private GenericEnumerator<Entry> _suspendIndexManager;
		private uint currentThreadId;
		protected readonly List<Entry> _entries = new List<Entry>();
		private readonly Dictionary<uint, GenericEnumerator<Entry>> localEntry = new Dictionary<uint, GenericEnumerator<Entry>>();
		public long StartTimeOffset = 0;
		public static int EntryLength => 20;



		/// <summary>
		/// Returns 0 when the sizes agree or no record is expected, 1 when the suspend file is
		/// absent, and 2 when it is too short. For example, a raw file of 3,145,729 bytes with
		/// autoCacheSize 1,048,576 expects 3 records, and a 40-byte file of 20-byte records gives
		/// realEntries 2 and returns 2.
		/// </summary>
		public static int CheckConsistency(string rawFileName, long autoCacheSize, ref long expectedNumberOfSuspendEntries, ref long realEntries)
		{
			int size = EntryLength;
			string suspendFileName = rawFileName + ".suspend";
			string perThreadFileName = rawFileName + ".cpususpend";
			// When the per-thread file is present, it is checked instead, using its longer record
			// size.
			if (File.Exists(perThreadFileName))
			{
				suspendFileName = perThreadFileName;
				size = SavePointManagerEx.EntryLength;
			}

			FileInfo info = new FileInfo(rawFileName);
			long sizeInFile = info.Length - 1; // -1 because data file's first item is 1 byte wide.
			expectedNumberOfSuspendEntries = sizeInFile / autoCacheSize;

			if (expectedNumberOfSuspendEntries == 0) 
				return 0;

			if (!File.Exists(suspendFileName))
			{
				// bypass check. normally then we should check whether expectedNumberOfSuspendEntries is 0
				// for the save point we check twice (outside by checking whether the file exists or not.)
				return 1;
			}

			info = new FileInfo(suspendFileName);
			long sizeInSPFile = info.Length;
			realEntries = (sizeInSPFile / size);
			long expectedBytes = size * expectedNumberOfSuspendEntries;
			if (sizeInSPFile < expectedBytes)
			{
				return 2;
			}
			return 0;
		}

		public SavePointManager(string fileName)
		{
			if (fileName == null)
				return;
			if (!File.Exists(fileName))
				return;

			_suspendFileName = fileName;
			BinaryReader reader = new BinaryReader(new StreamReader(_suspendFileName).BaseStream);
			// Reading stops when at most one unread byte remains, at a record whose thread id is
			// 0, or on any read error; records read so far are kept.
			while (!isEndReached(reader))
			{
				try
				{
					uint tid = reader.ReadUInt32();
					long suspendST = reader.ReadInt64();
					long suspendET = reader.ReadInt64();
					if (tid == 0)
						break;
					Entry entryObj = new Entry()
					{
						tid = tid,
						SuspendStartTime = suspendST >> 4, // stored >> 4
						SuspendEndTime = suspendET >> 4
					};

					_entries.Add(entryObj);
				}
				catch
				{
					break;
				}
			}
			reader.Close();
			Reset();
		}
		public List<Entry> GetSuspendEntries()
		{
			return _entries;
		}
		public virtual void Reset()
		{
			localEntry.Clear();
			_suspendIndexManager = null;
			currentThreadId = 0;
		}

		private static bool isEndReached(BinaryReader a) => a.BaseStream.Position >= a.BaseStream.Length - 1;
		public SavePointInfo getSuspendTime(TraceItem t)
		{
			if (_entries.Count == 0)
				return new SavePointInfo();

			uint tid = t.threadId;
			// The timestamp gets the same shift as the stored times, so both use one scale.
			long rawt = t.rawTimeStamp >> 4;

			GenericEnumerator<Entry> localEntry = InitializeThenGetSuspendIndexForTid(tid);
			if (localEntry.Current == null)
				return null;

			// The cursor moves past intervals that ended before the timestamp and never moves
			// back.
			while (localEntry.Current.SuspendEndTime < rawt)
			{
				if (!localEntry.MoveNext())
				{
					// if the next entry doesnt exist
					// replace the enumerator for this thread
					localEntry = new GenericEnumerator<Entry>();
					this.localEntry[tid] = localEntry;
					currentThreadId = 0;
				}
				if (localEntry.Current == null)
					return null;
			}
			// A match requires the interval to have started at or before the timestamp; otherwise
			// the timestamp lies before the next interval and the result is null.
			if (localEntry.Current.SuspendStartTime <= rawt)
			{
				SavePointInfo info = new SavePointInfo()
				{
					RawEntry = localEntry.Current,
					SavePointID = localEntry.Current.SuspendStartTime
				};
				return info;
			}

			return null;
		}


		public long getSuspendTimeAbsEx(long absStartTime, long absEndTime)
		{
			// Both ends are shifted and offset here, and the callee adds the offset back, so in
			// effect only the shift applies.
			return getSuspendTimeEx((absStartTime >> 4) - StartTimeOffset, (absEndTime >> 4) - StartTimeOffset);
		}
		public long getSuspendTimeEx(long relativeStartTime, long relativeEndTime)
		{
			int n = _entries.Count;
			if (n == 0)
				return 0;

			relativeStartTime += StartTimeOffset;
			relativeEndTime += StartTimeOffset;
			// then subtract the diffs from the edges

			long localTime = 0;
			for (int i = 0; i < n; i++)
			{
				// suspendEntries are ordered
				var entry = _entries[i];

				// Overlap is the interval length minus any part before the range start and any
				// part after the range end. For an interval of 100 to 200 and a range of 150 to
				// 300, 100 minus 50 gives 50. The break at the first interval starting at or after
				// the range end relies on time order.
				if (entry.SuspendEndTime > relativeStartTime)
				{
					// if end time after given endTime, it is not relevant.
					if (entry.SuspendStartTime >= relativeEndTime)
						break;
					// receive difference
					long diff = entry.TimeSpan;

					// remove difference within relativeStartTime
					long x = relativeStartTime - entry.SuspendStartTime;
					// remove difference outside relativeEndTime
					long y = entry.SuspendEndTime - relativeEndTime;
					if (x > 0)
						diff -= x;
					if (y > 0)
						diff -= y;

					localTime += diff;
				}
			}
			return localTime;
		}

		private GenericEnumerator<Entry> InitializeThenGetSuspendIndexForTid(uint tid)
		{
			// The last thread looked up is cached, so repeated calls for it skip the dictionary.
			if (tid == currentThreadId)
				return _suspendIndexManager;
			if (!localEntry.ContainsKey(tid))
			{
				GenericEnumerator<Entry> newEntry = new GenericEnumerator<Entry>(_entries);
				newEntry.Reset();
				localEntry[tid] = newEntry;
			}
			_suspendIndexManager = localEntry[tid];
			currentThreadId = tid;
			return _suspendIndexManager;
		}
	}

}
