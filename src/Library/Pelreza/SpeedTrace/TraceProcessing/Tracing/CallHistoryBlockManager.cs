/*
 * Answers call-history queries over a recorded trace: for a set of method IDs it returns one
 * TraceNode per call whose total exceeds a threshold and whose caller chain fits an optional path
 * pattern. At construction it loads the trace output and reads a block index that lists, for each
 * block offset, the method IDs seen there. A query unions the blocks of the wanted methods with
 * those of the internal start method, maps them to sync point blocks and replays the trace range
 * by range through a VirtualTraceEntryList. During the replay each thread's open calls sit on a
 * stack in m_pendingMethods, which is cleared at the start of every query and carried from range
 * to range. Calls still open at the end are reported afterwards with no end time, and the cancel
 * callback is polled before each range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.Common;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{

	public class CallHistoryBlockManager
	{
		private string m_fileName;
		/// <summary>
		/// Index file name is the trace path plus ".methods"; the position and sync index names are
		/// built from it in LoadFileNames.
		/// </summary>
		private string m_indexName;
		private string m_positionIndexName;
		private string m_syncIndexName;
		/// <summary>
		/// ID of the internal start method; every block holding it is scanned in each query (see
		/// ApplyIndex).
		/// </summary>
		private uint m_startMethodID;
		private uint m_endMethodID;
		private TraceOutput m_traceOutput;
		/// <summary>
		/// Default 1,048,576, in the same units as the index offsets; ranges end two blocks past
		/// their start, and the unindexed tail is counted in whole blocks of this size.
		/// </summary>
		private int m_blockSize = 1024 * 1024;
		private ProgressDelegate m_ProgressNotificationDelegate;
		private WasCanceledDelegate m_WasCanceledDelegate;
		/// <summary>
		/// Method ID to the start offsets of every block whose index record lists that method, in
		/// file order; filled once by ReadIndex.
		/// </summary>
		private HashtableEx<uint, List<long>> m_IndexData = new HashtableEx<uint, List<long>>();
		/// <summary>
		/// Thread ID to that thread's stack of calls entered but not yet returned; cleared by each
		/// GetHistory, carried across all ranges of a query and read last by GetEntriesFromPending.
		/// </summary>
		private HashtableEx<uint, ThreadObject> m_pendingMethods = new HashtableEx<uint, ThreadObject>();
		private HashtableEx<long, List<uint>> m_pendingBlocks = new HashtableEx<long, List<uint>>();
		/// <summary>
		/// Start offset of every index record in file order, followed by the last record's
		/// next-offset, so the last element marks where indexed data ends.
		/// </summary>
		private List<long> m_positionIndex = new List<long>();
		/// <summary>
		/// Set from the trace list after its Reset; when present, its suspend time replaces the
		/// accumulated AutoSaveTime as a node's profiler overhead.
		/// </summary>
		private SavePointManager m_SavePointManager = null;
		/// <summary>
		/// Null when the sync index could not be opened; the scan then starts at offset 0 and reads
		/// to the end.
		/// </summary>
		private SyncPointManager m_SyncPointManager = null;
		private VirtualTraceEntryList.TraceFormat m_FormatOfTrace;
		private TraceProfileInfo m_TraceProfilerInfo;
		private string m_SimplifyRules;
		/// <summary>
		/// Counts every trace item read by this instance across all queries; copied into
		/// StackEntry.GlobalCounter.
		/// </summary>
		private int m_DebugCounter = 0;		
		private TraceItem m_ProcessStartTraceItem;
		private TraceItem m_SessionStartTraceItem;

		/// <summary>
		/// Rejects the output with ArgumentException when the version check returns a negative
		/// value. LoadFileNames must run before LoadIndex, which reads the derived file names.
		/// </summary>
		public CallHistoryBlockManager(TraceProfileInfo info)
		{
			string fileName = info.TraceFileFullPath;
			TraceProfilerInfo = info;
			LoadFileNames(fileName);
			m_traceOutput = OutputConverter.LoadOutput(m_fileName);
			int ret = VersionInfo.DoVersionCheck(m_traceOutput);
			if (ret < 0)
				throw new ArgumentException();

			LoadIndex();
		}

		/// <summary>
		/// The version check runs before any field is set, and TraceProfilerInfo is built before
		/// LoadIndex because LoadIndex reads its method table.
		/// </summary>
		public CallHistoryBlockManager(String fileName, TraceOutput traceOutput)
		{
			int ret = VersionInfo.DoVersionCheck(traceOutput);
			if (ret < 0)
				throw new ArgumentException();

			LoadFileNames(fileName);
			m_traceOutput = traceOutput;
			TraceProfilerInfo = Pelreza.SpeedTrace.Analysis.BasicTraceProcessing.TraceProcessorX.GetTpi(fileName, traceOutput);
			LoadIndex();
		}

		#region Public Properties

		/// <summary>
		/// Changing this does not reread the index; it only alters range lengths and the tail
		/// estimate of later queries.
		/// </summary>
		public int BlockSize
		{
			get { return m_blockSize; }
			set { m_blockSize = value; }
		}

		public event ProgressDelegate LoadProgress
		{
			// Lock-free add: retries the combine until no other thread replaced the delegate
			// between the read and the CompareExchange.
			add
			{
				ProgressDelegate original;
				ProgressDelegate modified;
				do
				{ 
					original = this.m_ProgressNotificationDelegate;
					modified = (ProgressDelegate) Delegate.Combine(original, value);
				} while (Interlocked.CompareExchange(ref this.m_ProgressNotificationDelegate,modified, original) != original);
			}
			// Same retry loop as add, removing the handler instead.
			remove 
			{
				ProgressDelegate original;
				ProgressDelegate modified;
				do
				{
					original = this.m_ProgressNotificationDelegate;
					modified = (ProgressDelegate) Delegate.Remove(original, value);
				} while (Interlocked.CompareExchange(ref this.m_ProgressNotificationDelegate, modified, original) != original);
			}
		}

		public event WasCanceledDelegate WasCanceled
		{
			// Same retry scheme as LoadProgress; a handler returning true stops the scan before
			// the next range.
			add 
			{
				WasCanceledDelegate original;
				WasCanceledDelegate modified;
				do
				{
					original = this.m_WasCanceledDelegate;
					modified = (WasCanceledDelegate)Delegate.Combine(original, value);
				} while (Interlocked.CompareExchange(ref this.m_WasCanceledDelegate, modified, original) != original);
			}
			remove 
			{
				WasCanceledDelegate original;
				WasCanceledDelegate modified;
				do
				{
					original = this.m_WasCanceledDelegate;
					modified = (WasCanceledDelegate)Delegate.Remove(original, value);
				} while (Interlocked.CompareExchange(ref this.m_WasCanceledDelegate, modified, original) != original);
			}
		}

		public VirtualTraceEntryList.TraceFormat FormatOfTrace
		{
			get { return this.m_FormatOfTrace; }
			set { this.m_FormatOfTrace = value; }
		}

		public TraceProfileInfo TraceProfilerInfo
		{
			get { return this.m_TraceProfilerInfo; }
			set { this.m_TraceProfilerInfo = value; }
		}

		/// <summary>
		/// Only tested for null or empty here: any non-empty value turns on group-based stack
		/// simplification in SimplifyStackByRule.
		/// </summary>
		public string SimplifyRules
		{
			get { return this.m_SimplifyRules; }
			set { this.m_SimplifyRules = value; }
		}
		#endregion	

		/// <summary>
		/// The start ID must be known before ReadIndex so ApplyIndex can add the start method's
		/// blocks.
		/// </summary>
		private void LoadIndex()
		{
			m_startMethodID = TraceProfilerInfo.MethodTable.GetIDByName("Pelreza::SpeedTrace::Trace::startMethodId");
			m_endMethodID = TraceProfilerInfo.MethodTable.GetIDByName("Pelreza::SpeedTrace::Trace::endMethodId");
			ReadIndex();
		}

		/// <summary>
		/// Example: "trace.bin" gives "trace.bin.methods" and "trace.bin.methods.positions". A
		/// failure to open the sync index is swallowed, leaving m_SyncPointManager null.
		/// </summary>
		private void LoadFileNames(string fileName)
		{
			m_fileName = fileName;
			m_indexName = fileName + ".methods";
			m_positionIndexName = m_indexName + ".positions";
			m_syncIndexName = m_indexName + ".syncpoints";
			try
			{
				m_SyncPointManager = new SyncPointManager(m_indexName + @".SyncIndex");
			}
			catch { }
		}

		/// <summary>
		/// Reads records of a UInt64 next-block offset, an Int32 count and that many UInt32 method
		/// IDs; the current offset starts at 0 and becomes each record's next-offset in turn.
		/// Example: (next 4096, IDs 7,9) then (next 8192, ID 7) give 7 → [0, 4096], 9 → [0] and
		/// m_positionIndex [0, 4096, 8192].
		/// </summary>
		private void ReadIndex()
		{
			long minSyncPosition = 0;
			// The StreamReader serves only as a 1 MiB-buffered base stream; the data is read as
			// binary.
			StreamReader reader = new StreamReader(m_positionIndexName,Encoding.Default, false, 1024 * 1024);
			BinaryReader br = new BinaryReader(reader.BaseStream);
			long pos = 0;
			long length = br.BaseStream.Length;
			while (br.BaseStream.Position <= length - 1)
			{
				long index = br.BaseStream.Position;
				long nextPosition = (long)br.ReadUInt64();
				int entries = br.ReadInt32();
				for (int i = 0; i < entries; i++)
				{
					uint mid = br.ReadUInt32();
					List<long> locations = m_IndexData[mid];
					if (locations == null)
					{
						locations = new List<long>();
						m_IndexData[mid] = locations;
					}

					locations.Add(pos);
					// Stops mid-record when the file ends early, keeping the IDs already read for
					// that block.
					if (br.BaseStream.Position > length - 1)
						break;
				}
				m_positionIndex.Add(pos);
				pos = nextPosition;
			}
			// The final next-offset is kept as the end of indexed data for the tail estimate in
			// GetEntriesFromOutputStream.
			m_positionIndex.Add(pos);
		}

		/// <summary>
		/// With no threshold any call whose total is above 0 ticks passes, and a null parentPath
		/// accepts every caller chain.
		/// </summary>
		public ArrayList GetHistory(uint mid)
		{
			List<uint> mids = new List<uint>();
			mids.Add(mid);
			return GetHistory(mids);
		}

		public ArrayList GetHistory(List<uint> mids)
		{
			return GetHistory(mids, 0.0d, null);
		}

		public ArrayList GetHistory(uint mid,double thresholdMilliseconds)
		{
			return GetHistory(mid,thresholdMilliseconds,null);
		}
		
		public ArrayList GetHistory(uint mid, double thresholdMilliseconds, List<string> parentPath)
		{
			List<uint> mids = new List<uint>();
			mids.Add(mid);
			return GetHistory(mids, thresholdMilliseconds, parentPath);
		}

		/// <summary>
		/// A description is kept only if its display text resolves to a nonzero ID and the table
		/// entry for that ID, and again for that entry's own MethodId, shows the same text; the ID
		/// added is that MethodId.
		/// </summary>
		public ArrayList GetHistory(List<MemberFunctionInfo> mdescs, double thresholdMilliseconds, List<string> parentPath)
		{
			List<uint> list = new List<uint>();
			MethodInfo mt = TraceProfilerInfo.MethodTable;
			foreach (MemberFunctionInfo m in mdescs)
			{
				uint mid = mt.GetIDByName(m.AsDisplayText);
				if (mid != 0)
				{
					MemberFunctionInfo me = mt.GetInfo(mid);
					if (me != null)
					{
						if (me.AsDisplayText == m.AsDisplayText)
						{
							mid = me.MethodId;
							me = mt.GetInfo(mid);
							if (me != null)
							{
								if (me.AsDisplayText == m.AsDisplayText)
								{
									list.Add(mid);
								}
							}
						}
					}
				}
			}
			return GetHistory(list, thresholdMilliseconds, parentPath);
		}

		/// <summary>
		/// Converts the threshold to trace-clock ticks, e.g. 2 ms at a ClockSpeed of 3,000,000,000
		/// gives 6,000,000. Completed calls come first, then calls still open; both share
		/// instanceID so InstanceIDs keep counting up. parentPath, when given, is indexed by
		/// position in mids.
		/// </summary>
		public ArrayList GetHistory(List<uint> mids, double thresholdMilliseconds, List<string> parentPath)
		{
			// Open stacks from an earlier query must not leak into this one.
			m_pendingMethods.Clear();
			// Nothing has been handled yet, so no item is skipped as already seen.
			long minPosition = long.MinValue;
			List<long> blocks = ApplyIndex(mids);
			long thresholdTicks = (long)(thresholdMilliseconds / 1000.0d * m_traceOutput.TraceItems.ClockSpeed);
			uint instanceID = 0;
			ArrayList aux = GetEntriesFromOutputStream(mids, thresholdTicks, m_traceOutput, ref minPosition, blocks, ref instanceID,parentPath);
			ArrayList res = GetEntriesFromPending(mids, thresholdTicks, m_pendingMethods, ref instanceID,parentPath);
			ArrayList allMatches = aux;
			allMatches.AddRange(res);
			return allMatches;
		}

		/// <summary>
		/// Maps each block to m_SyncPointManager.Left(block), dropping repeats in first-seen order.
		/// Without a sync point manager the whole scan starts at 0; if Left throws, the raw block
		/// offsets serve as range starts.
		/// </summary>
		private List<long> DefineSyncPointBlocks(List<long> blocks)
		{
			try
			{
				List<long> results = new List<long>();
				if (m_SyncPointManager == null)
				{
					results.Add(0L);
					return results;

				}

				foreach (long block in blocks)
				{
					long res = m_SyncPointManager.Left(block);
					if (!results.Contains(res))
					{
						results.Add(res);
					}
				}

				return results;
			}
			catch
			{
				return blocks;
			}
		}

		private void OptimizeSyncPointBlocks(List<long> syncPointBlocks)
		{
		}

		private long GetNewPosition(List<long> blocks, long position)
		{
			long pos = 0; 
			for (int i = 0; i < blocks.Count; i ++)
			{
				long blockID = blocks[i];
				long blockEnd = blockID / 4;
				if (blockEnd < position)
				{
					pos = blockEnd;
				}
				else
				{
					if (position <= (pos + BlockSize/4))
					{
						return pos;
					}
					else
					{
						throw new ArgumentException("Closest previos block was not found.");
					}
				}
			}
			throw new ArgumentException("Closest previos block was not found.");
		}


		/// <summary>
		/// Builds nodes for calls still open after the scan, with end timestamp and end position 0.
		/// Overhead is the suspend time from the start to long.MaxValue / 2 when a save point
		/// manager exists, else the accumulated AutoSaveTime.
		/// </summary>
		private ArrayList GetEntriesFromPending(List<uint> mids, long thresholdTicks, Dictionary<uint, ThreadObject> pendingMethodsTable, ref uint instanceID, List<string> parentPath)
		{
			ArrayList matches = new ArrayList();
			foreach (uint threadID in pendingMethodsTable.Keys)
			{
				Stack<StackEntry> stack = pendingMethodsTable[threadID].Stack;
				// Iterates a snapshot, top of stack first, because the live stack is popped inside
				// the loop.
				foreach (StackEntry entry in stack.ToArray())
				{
					if (IsMethodInList(entry.MethodID, mids))
					{
						TraceNode node = new TraceNode();
						node.RawData.ThreadID = entry.ThreadID;
						node.RawData.MethodID = entry.MethodID;
						node.RawData.RelativeStartTimeStamp = entry.TimeStamp;
						node.RawData.RelativeEndTimeStamp = 0L;
						node.ProfilerOverhead = entry.AutoSaveTime;
						if (this.m_SavePointManager != null)
						{
							node.ProfilerOverhead = m_SavePointManager.getSuspendTimeEx(node.RawData.RelativeStartTimeStamp, long.MaxValue / 2);
						}
						instanceID++;
						node.InstanceID = instanceID;
						node.IDStart = entry.Position;
						node.IDEnd = 0L;
						node.TraceProfilerInfo = TraceProfilerInfo;
						node.FunctionArguments = entry.FunctionArgs;
						bool incomplete = false;
						long total = node.GetTotal(ref incomplete);

						if (total > thresholdTicks)
						{
							// A method listed more than once in mids is checked once per listing,
							// each with that listing's path, so the same node can be added several
							// times.
							List<int> indexes = new List<int>();
							for (int i = 0; i < mids.Count; i ++)
							{
								if (mids[i] == entry.MethodID)
								{
									indexes.Add(i);
								}
							}

							foreach (int index in indexes)
							{
								string path = null;
								if (parentPath != null)
								{
									path = parentPath[index];
								}
								if (DoesStackContains(path, stack))
								{
									int sz = matches.Add(node);
								}
							}
						}
						// Popped once per matched entry, so the path test of each later match sees
						// a shorter stack.
						stack.Pop();
					}
				}
			}
			return matches;
		}


		/// <summary>
		/// Debug output: the sorted block offsets in hex for one method, including the start
		/// method's blocks that ApplyIndex always adds.
		/// </summary>
		public void DumpPositions(uint mid)
		{
			List<long> positions = ApplyIndex(mid);
			foreach (long position in positions)
			{
				Console.WriteLine(String.Format("{0}", position.ToString("X")));
			}
		}

		/// <summary>
		/// Debug output: each indexed method ID in hex with its number of block entries.
		/// </summary>
		public void DumpAll()
		{
			
			foreach (uint key in m_IndexData.Keys)
			{
				Console.WriteLine(String.Format("{0}, {1}", key.ToString("X"), m_IndexData[key].Count));
			}
		}

		private List<long> ApplyIndex(uint mid)
		{
			List<uint> list = new List<uint>();
			list.Add(mid);
			return ApplyIndex(list);
		}

		/// <summary>
		/// Returns sorted offsets: all start-method blocks plus each requested ID's blocks not
		/// already present. Unknown IDs add nothing, since the indexer yields null for a missing
		/// key. Example: start [0], ID 7 → [0, 4096], ID 9 → [8192] gives [0, 4096, 8192].
		/// </summary>
		private List<long> ApplyIndex(List<uint> mids)
		{
			List<long> blocks = new List<long>();
			if (m_IndexData.ContainsKey(m_startMethodID))
			{
				List<long> startBlocks = m_IndexData[m_startMethodID];
				blocks.AddRange(startBlocks);
			}

			foreach (uint mid in mids)
			{
				List<long> methodsInBlock = m_IndexData[mid];
				if (methodsInBlock == null)
				{
					methodsInBlock = new List<long>();
				}
				foreach (long blockID in methodsInBlock)
				{

					if (!blocks.Contains(blockID))
					{
						blocks.Add(blockID);
					}
				}
			}

			blocks.Sort();
			return blocks;
		}

		/// <summary>
		/// Scans once per sync point block, from its offset to two blocks later or the next sync
		/// point block, whichever is sooner; offsets are divided by 4 for TraceFrom and TraceTill.
		/// minPosition stops overlapping ranges from replaying items, and m_pendingMethods carries
		/// open calls into the next range.
		/// </summary>
		private ArrayList GetEntriesFromOutputStream(List<uint> mids, long thresholdTicks, TraceOutput traceOutput, ref long minPosition, List<long> blocks, ref uint instanceID, List<string> parentPath)
		{
			ArrayList matches = new ArrayList();
			CachedStreamReader cachedReader = null;
			try
			{
				int totalBlocks = blocks.Count;
				// Progress about every 1% of blocks, e.g. 250 blocks give a notice every 2nd
				// range; the Max keeps the modulo divisor at least 1.
				int notifyFrequency = Math.Max(1, totalBlocks / 100);
				cachedReader = new CachedStreamReader(m_indexName); 
				// Default trace string limit, replaced by the first target process's callback API
				// setting when present.
				long maxTraceStringLength = 256;
                var callbackAPI = traceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;
                if (callbackAPI != null)
                {
                    if (callbackAPI.CallbackAPIParameters.MaxTraceStringLength != null)
                    {
                        maxTraceStringLength = traceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
                    }
                }
				VirtualTraceEntryList forwardList = new VirtualTraceEntryList(m_indexName, true, traceOutput.TraceItems.StartHighTime, traceOutput.TraceItems.StartThreadID, maxTraceStringLength);
				forwardList.RingBufferStartPosition = traceOutput.TraceItems.TraceEndIndex / 4;
				forwardList.KeepAlive = true;
				if (traceOutput.TraceItems.RingBufferEndPositionSpecified)
				{
					forwardList.RingBufferEndPosition = (traceOutput.TraceItems.RingBufferEndPosition / 4);
				}
				if (traceOutput.TraceItems.RingBufferStopPositionSpecified)
				{
					forwardList.RingBufferStopPosition = (traceOutput.TraceItems.RingBufferStopPosition / 4);
				}
				// Whole blocks of data past the last indexed offset, at 4 offset units per list
				// entry. Example: 1,000,000 entries (4,000,000) with the index ending at 2,000,000
				// and BlockSize 1,048,576 give 1.
				long topExtraBlocks = ((4 * forwardList.Count) - m_positionIndex[m_positionIndex.Count - 1]) / BlockSize;
				totalBlocks = totalBlocks + (int)topExtraBlocks;
				forwardList.CacheReader = cachedReader;

                forwardList.FormatOfTrace = FormatOfTrace;
				forwardList.MultiThreadSession = false;
				forwardList.KeepAlive = true;
                TraceProfilerInfo.TraceStartTime = forwardList.TraceStartTime;
                forwardList.SyncPointManagerUsage = VirtualTraceEntryList.SyncPointManagerUsageType.Always;
                forwardList.Reset(true);

				// Taken after Reset; GetEntriesFromReader and GetEntriesFromPending both read it.
				this.m_SavePointManager = forwardList.SavePointManager;
				// Adds a range start one block past the indexed end so the unindexed tail gets
				// scanned.
				if (topExtraBlocks > 0)
				{
					long diff = m_positionIndex[m_positionIndex.Count - 1] + BlockSize;
					blocks.Add(diff);
				}
				List<long> syncPointBlocks = DefineSyncPointBlocks(blocks);
				// Ensures at least one range, starting at 0.
				if (syncPointBlocks.Count == 0)
				{
					syncPointBlocks.Add(0L);
				}
				int blocksCount = 0;
				int spbCount = syncPointBlocks.Count;
				for (int blockIndex = 0; blockIndex < syncPointBlocks.Count; blockIndex++)
				{
					long blockID = syncPointBlocks[blockIndex];
					long forwardBlockEnd = long.MaxValue;
					if (this.m_SyncPointManager != null)
					{
						// With sync points a range spans at most two blocks from its start;
						// without them it is unbounded.
						forwardBlockEnd = blockID + (2 * BlockSize);
					}
					if (this.m_WasCanceledDelegate != null)
					{
						// A cancel returns the matches found so far; Complete is sent here and
						// again by the finally block.
						if (m_WasCanceledDelegate.Invoke(this))
						{
							if (m_ProgressNotificationDelegate != null)
							{
								m_ProgressNotificationDelegate(this, ProgressInfo.Complete);
							}
							return matches;
						}
					}

					if (blocksCount % notifyFrequency == 0 && m_ProgressNotificationDelegate != null)
					{
						ProgressInfo progressInfo = new ProgressInfo();
						progressInfo.Text = "Processing Block...";
						// Fraction of ranges done, with the tail blocks counted in totalBlocks.
						progressInfo.Progress = ((double)blocksCount) / ((double)totalBlocks);
						m_ProgressNotificationDelegate(this, progressInfo);
					}
					
					blocksCount ++;

					forwardList.TraceFrom = blockID / 4;
					// The last range ends two blocks after its start, or stays open when there is
					// unindexed tail data.
					if (blocksCount == spbCount)
					{
						forwardList.TraceTill = forwardBlockEnd / 4;
						if (topExtraBlocks > 0)
						{
							forwardList.TraceTill = long.MaxValue;
						}
					}
					else
					{
						// The range stops at the next sync point block if that is sooner.
						if (syncPointBlocks[blocksCount] < forwardBlockEnd)
						{
							forwardBlockEnd = syncPointBlocks[blocksCount];
						}
						// Example: BlockSize 1,048,576 and ranges at 0 and 1,500,000 end the first
						// at 1,500,000, so TraceTill is 375,000.
						forwardList.TraceTill = forwardBlockEnd / 4;
					}
					if (this.m_SyncPointManager == null)
					{
						// Without sync points every range reads to the end, and minPosition skips
						// what earlier ranges already handled.
						forwardList.TraceTill = long.MaxValue;
					}
					forwardList.SeekToStartPosition();

					// Null means the reader threw; that range's matches are lost but the scan goes
					// on.
					ArrayList res = GetEntriesFromReader(mids, thresholdTicks, forwardList, ref minPosition, ref instanceID, parentPath);
					if (res != null)
					{
						matches.AddRange(res);
					}
				}

				forwardList.KeepAlive = false;
				forwardList.Dispose(true);
				cachedReader.Dispose(true);
			}
			finally
			{
				// Complete is sent whether the scan finished, was cancelled or threw.
				if (m_ProgressNotificationDelegate != null)
				{
					m_ProgressNotificationDelegate(this, ProgressInfo.Complete);
				}
			}
			
			return matches;
		}

		/// <summary>
		/// Used for completed calls, where the stack no longer holds the call itself, only its
		/// callers.
		/// </summary>
		private bool IsDescendant(string key,Stack<StackEntry> st)
		{
			Stack<StackEntry> stk = SimplifyStackByRule(st);
			return DoesStackMatch(key, stk);
		}

		/// <summary>
		/// Walks outermost first and keeps an entry whose group is 0 or differs from the last kept
		/// group, so a run of same-group calls collapses to its outermost one. The tracker starts
		/// at 1, so an outermost run of group 1 is dropped. Example: groups 0,2,2,3,0 keep 0,2,3,0.
		/// </summary>
		private Stack<StackEntry> SimplifyStackByRule(Stack<StackEntry> st)
		{
			if (string.IsNullOrEmpty(SimplifyRules))
				return st;

			Stack<StackEntry> simplifiedStack = new Stack<StackEntry>();
			int lastSimplifyGroup = 1;
			StackEntry[] stkArray = st.ToArray();
			for (int i = stkArray.Length - 1; i >= 0; i--)
			{
				StackEntry stkEntry = stkArray[i];
				MemberFunctionInfo mInfo = TraceProfilerInfo.MethodTable.GetInfo(stkEntry.MethodID);
				int groupNumber = mInfo.SimplifyGroup;

				if (groupNumber == 0 || groupNumber != lastSimplifyGroup)
				{

					simplifiedStack.Push(stkEntry);
					lastSimplifyGroup = groupNumber;
				}
			}
			return simplifiedStack;
		}

		/// <summary>
		/// Builds the whole chain as "&lt;Outer&gt;&lt;Inner&gt;..." from the outermost call and
		/// matches it in one Utility.IsMatch call. A null pattern accepts any chain; an empty
		/// pattern fails on any non-empty stack.
		/// </summary>
		private bool DoesStackMatch(string pattern, Stack<StackEntry> stk)
		{
			if (pattern == null)
				return true;

			if (pattern.Equals(string.Empty))
			{
				if (stk.Count > 0)
					return false;
			}

			StackEntry[] stkArray = stk.ToArray();
			StringBuilder stack = new StringBuilder();
			for (int i = stk.Count - 1; i >= 0; i--)
			{
				StackEntry stkEntry = stkArray[i];
				string name = "<" + TraceProfilerInfo.MethodTable.GetName(stkEntry.MethodID) + ">";
				stack.Append(name);
			}
			string s = stack.ToString();
			if (Utility.IsMatch(pattern, s))
				return true;
			return false;
		}

		/// <summary>
		/// Tests each prefix of the chain, outermost first, e.g. "&lt;A&gt;" then
		/// "&lt;A&gt;&lt;B&gt;", and succeeds at the first match; a non-null pattern against an
		/// empty stack fails.
		/// </summary>
		private bool DoesStackContains(string pattern, Stack<StackEntry> stk)
		{
			if (pattern == null)
				return true;

			StackEntry[] stkArray = stk.ToArray();
			StringBuilder stack = new StringBuilder();
			for (int i = stk.Count - 1; i >= 0; i--)
			{
				StackEntry stkEntry = stkArray[i];
				string name = "<" + TraceProfilerInfo.MethodTable.GetName(stkEntry.MethodID) + ">";
				stack.Append(name);

				if (Utility.IsMatch(pattern, stack.ToString()))
					return true;
			}

			return false;
		}

		private void RaiseExceptionStackEntries(TraceItem ti, MemberFunctionInfo exceptionFrame)
		{
			TraceProcessor.RaiseExceptionStackEntries(ti, exceptionFrame, TraceProfilerInfo, null);            
		}

		private bool IsMethodInList(uint MID, List<uint> mids)
		{
			return mids.Contains(MID);
		}

		/// <summary>
		/// Adds a suspend interval to the AutoSaveTime of every open call on every thread, so each
		/// open call's overhead covers it.
		/// </summary>
		private void IncrementThreadSuspendTimeInstack(long time)
		{
			foreach (ThreadObject thread in m_pendingMethods.Values)
			{
				Stack<StackEntry> stack = (thread).Stack;

				// Newer funcs are in the beginning of the list
				StackEntry se = null;
				foreach (StackEntry entry in stack.ToArray())
				{
					se = entry;
					se.AutoSaveTime += time;
				}
			}
		}

		/// <summary>
		/// Calls push a StackEntry on their thread's stack; returns pop it and, for requested
		/// methods over the threshold whose callers fit the path, yield a TraceNode. Items at or
		/// before minPosition, or before TraceFrom, are skipped. Any exception discards this
		/// range's matches and returns null.
		/// </summary>
		private ArrayList GetEntriesFromReader(List<uint> mids, long thresholdTicks, VirtualTraceEntryList reader, ref long minPosition, ref uint instanceID, List<string> parentPath)
		{
			ArrayList matches = new ArrayList();
			try
			{
				Stack<StackEntry> localPending = new Stack<StackEntry>();
				long curr = 0;
				object[] tempArgs = null;
                object tempResult = null;
				foreach (TraceItem ti in reader)
				{
					m_DebugCounter ++;
					if (ti.Position > reader.TraceTill)
					{
						break;
					}
					// The item exactly at minPosition was the last one handled by the previous
					// range, so it is skipped too.
					if (ti.Position != minPosition)
					{
						if (ti.Position < minPosition)
						{
							curr = ti.Position;
							continue;
						}
						if (ti.Position < reader.TraceFrom)
						{
							curr = ti.Position;
							continue;
						}

						// Created on first sight of a thread, since the indexer yields null for an
						// unknown key.
						ThreadObject thread = m_pendingMethods[ti.threadId];

						if (thread == null)
						{
							thread = new ThreadObject();
							m_pendingMethods[ti.threadId] = thread;
						}

						// Each listed thread's stack is rebuilt from the sync point's stack, but
						// requested-method entries are replaced, oldest first, by the ones already
						// pending so their earlier start data survives. Example: pending A,X1,B
						// and sync A',X',C' (outermost first, X requested) give A',X1,C'.
						if (ti.SyncPoint != null)
						{
							SyncPoint sp = ti.SyncPoint;
							foreach (uint key in sp.ThreadStacks.Keys)
							{
								Stack<StackEntry> stack = new Stack<StackEntry>();
								Stack<StackEntry> temp = new Stack<StackEntry>();
								if (m_pendingMethods.ContainsKey(key))
								{
									stack = m_pendingMethods[key].Stack;
									foreach (StackEntry se in stack)
									{
										if (IsMethodInList(se.MethodID, mids))
										{
											temp.Push(se);
										}
									}
								}
								else
								{
									m_pendingMethods[key] = new ThreadObject();
								}

								Stack<StackEntry> spStack = sp.GetStackByThread(key);
								StackEntry[] lastStack = temp.ToArray();
								StackEntry[] spStackArray = spStack.ToArray();
								Stack<StackEntry> joinStack = new Stack<StackEntry>();
								int n = 0;
								for (int i = 0; i < spStack.Count; i++)
								{
									int index = spStack.Count - 1 - i;
									StackEntry se = spStackArray[index];
									if (!IsMethodInList(se.MethodID, mids))
									{
										joinStack.Push(se);
									}
									else
									{
										// Requested entries beyond those already pending keep the
										// sync point's own entry.
										if (n < temp.Count)
										{
											se = lastStack[n];
											n ++;
										}
										joinStack.Push(se);
									}
								}
								m_pendingMethods[key].Stack = joinStack;
							}
						}

						// Read after the sync point step, which may have replaced this thread's
						// stack.
						localPending = thread.Stack;

						MemberFunctionInfo func = null;
						
						if (ti.methodId > 0)
						{
							func = TraceProfilerInfo.MethodTable.GetInfo(ti.methodId);
							// Arguments and result of a suspend-flagged method are held back and
							// handed to the next non-suspend method item.
							if (func.IsSuspendFunction)
							{
								if (ti.FunctionArgs != null)
								{
									tempArgs = ti.FunctionArgs;
									ti.FunctionArgs = null;
								}
                                if (ti.FunctionResult != null)
                                {
                                    tempResult = ti.FunctionResult;
                                    ti.FunctionResult = null;
                                }
							}
							else
							{
								if (tempArgs != null || tempResult != null)
								{
									ti.FunctionArgs = tempArgs;
									ti.FunctionResult = tempResult;
									tempResult = null;
									tempArgs = null;
								}
							}



							// The internal start method is still pushed, but the thread's next
							// return item is skipped instead of popping.
							if (func.IsInternalTraceStartMethod)
							{
								thread.IgnoreNextReturn = true;
								RaiseExceptionStackEntries(ti, func);
							}
							// Passes its result to the call on top of the stack, then becomes a
							// return that IgnoreNextReturn makes this very item skip, so it
							// neither pushes nor pops.
							if (func.IsInternalTraceEndMethod)
							{
								if (localPending.Count > 0)
								{
									RaiseExceptionStackEntries(ti, func);
									StackEntry topEntry = localPending.Peek();
									topEntry.FunctionResult = ti.FunctionResult;
								}
								ti.methodId = 0;
								thread.IgnoreNextReturn = true;
							}
						}
						if (ti.methodId > 0)
						{
							StackEntry entry = new StackEntry();
							entry.ThreadID = ti.threadId;
							entry.TimeStamp = ti.timeStamp;
							entry.Position = ti.Position;
							entry.GlobalCounter = m_DebugCounter;
							entry.AltPosition = reader.Position;
							// Internal trace methods keep the raw ID from the item; others take
							// the table's MethodId.
							entry.MethodID = func.IsSpeedTraceInternalTraceMethod ? ti.methodId : func.MethodId;
							entry.FunctionArgs = ti.FunctionArgs;
							localPending.Push(entry);
						}
						else
						{
							if (thread.IgnoreNextReturn)
							{
								thread.IgnoreNextReturn = false;
								// This continue also skips the resume-time and curr updates for
								// this item.
								continue;
							}

							if (localPending.Count == 0)
								continue;

							StackEntry entry = localPending.Pop();
							if (IsMethodInList(entry.MethodID, mids))
							{
								long startpos = entry.Position;
								TraceNode node = new TraceNode();
								node.RawData.ThreadID = entry.ThreadID;
								node.RawData.MethodID = entry.MethodID;
								node.RawData.RelativeStartTimeStamp = entry.TimeStamp;
								node.RawData.RelativeEndTimeStamp = ti.timeStamp;
								node.IDStart = entry.Position;
								node.IDEnd = ti.Position;
								node.TraceProfilerInfo = TraceProfilerInfo;
								node.ProfilerOverhead = entry.AutoSaveTime;
								// Suspend time between start and end replaces the accumulated
								// AutoSaveTime when a save point manager exists.
								if (m_SavePointManager != null)
								{
									node.ProfilerOverhead = m_SavePointManager.getSuspendTimeEx(node.RawData.RelativeStartTimeStamp, node.RawData.RelativeEndTimeStamp);
								}
								node.FunctionArguments = entry.FunctionArgs;
								// For resolved user traces the result comes from the internal end
								// method, stored on the entry, not from the return item.
								if (!node.FunctionInfo.IsResolvedUserTrace)
								{
									node.FunctionResult = ti.FunctionResult;
								}
								else
								{
									node.FunctionResult = entry.FunctionResult;
								}
								long atime = entry.AutoSaveTime;
								instanceID++;
								node.InstanceID = instanceID;
								bool incomplete = false;
								long total = node.GetTotal(ref incomplete);

								if (total > thresholdTicks)
								{
									List<int> indexes = new List<int>();
									for (int i = 0; i < mids.Count; i++)
									{
										if (mids[i] == entry.MethodID)
										{
											indexes.Add(i);
										}
									}

									foreach (int index in indexes)
									{
										string path = null;
										if (parentPath != null)
										{
											path = parentPath[index];
										}
										// The call was already popped, so only its callers are
										// matched; duplicate IDs in mids can add the node more
										// than once.
										if (IsDescendant(path, localPending))
										{

											int sz = matches.Add(node);
										}
									}
								}
							}
						}
						if (ti.ResumeTimeStamp != 0L)
						{
							// The suspension just resumed counts as overhead for all open calls on
							// all threads.
							IncrementThreadSuspendTimeInstack(ti.ResumeTimeStamp - ti.SuspendTimeStamp);
						}
						curr = ti.Position;
                        // An item exactly at TraceTill is handled, then the range ends.
                        if (ti.Position >= reader.TraceTill)
                            break;

					}
				}

				// Only ever raised, so later ranges skip everything up to the furthest item
				// reached.
				if (curr > minPosition)
				{
					minPosition = curr;
				}

				return matches;
			}
			catch
			{
				return null;
			}
		}
	}
}
