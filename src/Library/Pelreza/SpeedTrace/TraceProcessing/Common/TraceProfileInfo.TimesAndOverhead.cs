/*
 * Covers the time and overhead side of a loaded trace: it keeps GC entries, derives run length and
 * wall-clock times from relative CPU tick stamps and a synchronization pair, and caches overhead
 * figures from a ProfilerOverhead object. TraceStartTime, SynchroTimePair and ourClockSpeedLong
 * must be set before the absolute-time conversions give meaningful results. IsPrecompilable turns
 * a brace-and-wildcard pattern into method IDs and wildcard markers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTrace.Common;


namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
	public partial class TraceProfileInfo
	{
		private List<GCEntry> _gcEntries = new List<GCEntry>();

		public List<GCEntry> GetGCEntries()
		{
			return _gcEntries;
		}

		public long TotalRuntime
		{
			get { return ourLastRelativeTimeStamp - ourFirstRelativeTimeStamp; }
		}

		public TimePair SynchroTimePair
		{
			get { return ourSynchroTimePair; }
			set { ourSynchroTimePair = value; }
		}

		public long RelativeTraceStartTime
		{
			get { return ourFirstRelativeTimeStamp; }
			set { ourFirstRelativeTimeStamp = value; }
		}

		public long RelativeTraceEndTime
		{
			get { return ourLastRelativeTimeStamp; }
			set { ourLastRelativeTimeStamp = value; }
		}

		public long TraceStartTime
		{
			get { return ourTraceStartTime; }
			set 
			{ 
				ourTraceStartTime = value;

				// InitSaveManager may store one object in both fields, and in that case that
				// object receives the offset twice.
				if (this._savePointManager != null)
				{
					this._savePointManager.StartTimeOffset = TraceStartTime;
				}
				if (_savePointManagerEx != null)
				{
					_savePointManagerEx.StartTimeOffset = TraceStartTime;
				}
			}
		}
		
		public void AddGCEntry(GCEntry entry)
		{
			_gcEntries.Add(entry);
		}

		/// <summary>
		/// The list is stored by reference, so later changes made by the caller show up in
		/// GetGCEntries.
		/// </summary>
		public void SetGCEntries(List<GCEntry> entries)
		{
			_gcEntries = entries;
		}

		TraceProfileInfo.CPUInfoType _CpuTraceType;

		public void SetFocus(string focus)
		{
			MethodTable.ApplyFormatForFocusFilter(focus);
		}

		private ProfilerOverhead ourProfilerOverheadTimes = null;
		private int ourOverhead = 0;
		private int ourHalfOverhead = 0;
		private int ourOverheadBlackboxChildren = 0;

		public int GetCpuTimeOverhead
		{
			get
			{
				return ProfilerOverheadTimes.GetCPUTimeOverhead;
			}
		}

		public ProfilerOverhead ProfilerOverheadTimes
		{
			get { return ourProfilerOverheadTimes; }
			set
			{
				// The value is dereferenced at once, so assigning null throws; HalfOverhead uses
				// integer division, so a TimeWithoutChildren of 7 gives 3.
				ourProfilerOverheadTimes = value;
				ourOverhead = value.TimeWithoutChildren;
				ourHalfOverhead = ourOverhead / 2;
				ourOverheadBlackboxChildren = value.TimeBlackboxChildren;
			}
		}

		public int HalfOverhead
		{
			get { return ourHalfOverhead; }
		}

		public int Overhead
		{
			get { return ourOverhead; }
		}

		public int OverheadBlackboxChildren
		{
			get { return ourOverheadBlackboxChildren; }
			set { ourOverheadBlackboxChildren = value; }
		}

		public TraceNode TraceRoot
		{
			get { return ourTraceRoot; }
			set { ourTraceRoot = value; }
		}

		/// <summary>
		/// Accepts only {name} groups plus * or ? outside them. A nested or unmatched brace, any
		/// other character outside braces, or a name whose ID lookup gives 0 or throws returns
		/// false, possibly after earlier tokens were already added. For "{Foo}*" the ID of Foo is
		/// added, then STAR, and the result is true. A pattern with no group, such as "*", returns
		/// false.
		/// </summary>
		public bool IsPrecompilable(string searchstring, ref List<uint> precompiledSearch)
		{
			int c = 0;
			bool opennd = false;
			int startnd = -1;

			for (int i = 0; i < searchstring.Length; i++)
			{
				char m = searchstring[i];

				switch (m)
				{
					case '{':

						c++;

						if (opennd)
							return false;

						opennd = true;
						startnd = i + 1;
						break;

					case '}':

						if (!opennd)
							return false;

						opennd = false;

						int end = i - 1;
						int length = end - startnd + 1;

						if (length < 0)
							return false;

						string nativename = searchstring.Substring(startnd, length);

						try
						{
							uint idndname = MethodTable.GetIDByName(nativename);
							if (idndname == 0)
								throw new ArgumentException("miscalculated Hashtable");

							precompiledSearch.Add(idndname);
						}
						catch (ArgumentException)
						{
							return false;
						}
						catch 
						{
							return false;
						}

						break;

					default:
						if (!opennd)
						{
							if (m == '*')
							{
								precompiledSearch.Add(WildcardComparer.STAR);
							}
							else if (m == '?')
							{
								precompiledSearch.Add(WildcardComparer.QUESTIONMARK);
							}
							else
							{
								return false;
							}															
						}
						break;
				}
			}

			return (c > 0 && !opennd);
		}

		public DateTime GetAbsoluteTime(long time)
		{
			// The offset from the synchronization point in CPU ticks is converted with
			// TraceData.GetNanos and then divided by 100, because a DateTime tick is 100 ns.
			long TicksTillTime = TraceStartTime - SynchroTimePair.CPUTicks + time;
            long TicksTillTimeInSpeedTrace100Nanos = (long)(TraceData.GetNanos(TicksTillTime, ourClockSpeedLong) / 100.0);

			return SynchroTimePair.Time.AddTicks(TicksTillTimeInSpeedTrace100Nanos);
		}

		public long GetTimeAsLong(DateTime dateTime)
		{
			System.TimeSpan ts = dateTime - SynchroTimePair.Time;

			long clrlong = ts.Ticks;

			long l100 = clrlong* 100;

			// At 2,000,000,000 ticks per second, 1 ms after the sync time gives 10,000 DateTime
			// ticks, then 1,000,000 ns, then 2,000,000 CPU ticks; SynchroTimePair.CPUTicks is
			// added and TraceStartTime is not subtracted.
			double valueticks = ((double)ourClockSpeedLong / (1000 * 1000 * 1000) * (double)l100);

			return ((long)(valueticks)) + (SynchroTimePair.CPUTicks);
		}

		public DateTime AbsoluteStartTime
		{
			get
			{
				// Both start and end properties test the end stamp against the min and max
				// sentinels and map them to DateTime.MinValue and MaxValue.
				if (ourLastRelativeTimeStamp == long.MinValue)
					return DateTime.MinValue;
				if (ourLastRelativeTimeStamp == long.MaxValue)
					return DateTime.MaxValue;

				return GetAbsoluteTime(ourFirstRelativeTimeStamp);
			}
		}

		public DateTime AbsoluteEndTime
		{
			get
			{
				if (ourLastRelativeTimeStamp == long.MinValue)
					return DateTime.MinValue;
				if (ourLastRelativeTimeStamp == long.MaxValue)
					return DateTime.MaxValue;

				return GetAbsoluteTime(ourLastRelativeTimeStamp);
			}
		}

		internal void ClearMe()
		{
			// ourFilter is cleared in place, so clones that share it by reference lose their
			// entries too.
			ourFilter.Clear();
			ourTraceRoot = null;

			MethodTable = null;
		}
	}
}
