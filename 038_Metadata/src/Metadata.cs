/*
 * Reads a binary file of id/begin/end records into a list of time intervals and answers two
 * queries over them. Seek moves a cursor kept per id forward through that list to find the
 * interval holding a trace entry's time, and SumOverlap adds up how much of a time range the
 * intervals cover. ValidateFiles checks that an index file is long enough for its data file.
 * TraceEntryLoader reads a file of 64-bit keys plus an optional companion trace and
 * binary-searches the keys. CallSignature compares two signatures by name, shared tags and value,
 * giving a MatchScore whose Score weights those terms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Metadata {
	public class TraceIndex {
		protected string SourcePath;
		public long TimeOrigin;
		private CursorList<IndexEntry> currentCursor;
		private uint currentId;
		protected List<IndexEntry> Entries = new List<IndexEntry>();
		private Dictionary<uint, CursorList<IndexEntry>> cursors = new Dictionary<uint, CursorList<IndexEntry>>();
		/// <summary>
		/// A null or missing path leaves Entries empty. Each record is 20 bytes (uint id, long
		/// begin, long end), and reading stops at id zero or on any read failure.
		/// </summary>
		public TraceIndex(string path) {
			if (path == null) {
				return;
			}
			if (!File.Exists(path)) {
				return;
			}
			SourcePath = path;
			BinaryReader reader = new BinaryReader(new StreamReader(SourcePath).BaseStream);
			while (!IsAtEnd(reader)) {
				try {
					uint id = reader.ReadUInt32();
					long begin = reader.ReadInt64();
					long end = reader.ReadInt64();
					if (id == 0u) {
						break;
					}
					IndexEntry entry = new IndexEntry();
					entry.Id = id;
					// Shifting right by 4 divides by 16, so a raw begin of 160 is stored as 10;
					// Seek and SumOverlapTicks shift their inputs the same way so the units match.
					entry.Begin = begin >> 4;
					entry.End = end >> 4;
					Entries.Add(entry);
				} catch {
					break;
				}
			}
			reader.Close();
			// Cursors from an earlier state of Entries are dropped, so GetCursor builds fresh ones
			// over the list just read.
			ClearCache();
		}
		public List<IndexEntry> GetEntries() {
			return Entries;
		}
		public virtual void ClearCache() {
			cursors.Clear();
		}
		/// <summary>
		/// The stream counts as ended while at most one byte remains, so a single trailing byte is
		/// never read.
		/// </summary>
		private static bool IsAtEnd(BinaryReader reader) {
			return reader.BaseStream.Position >= reader.BaseStream.Length - 1L;
		}
		/// <summary>
		/// The id only picks a cursor, and each cursor runs over all entries whatever their Id.
		/// Cursors only move forward, so a time earlier than the cursor's current entry gives null.
		/// An empty index returns a SeekResult whose Entry is null, not null itself.
		/// </summary>
		public SeekResult Seek(TraceEntry traceEntry) {
			if (Entries.Count == 0) {
				return new SeekResult();
			}
			uint id = traceEntry.Id;
			long time = traceEntry.Timestamp >> 4;
			CursorList<IndexEntry> cursor = this.GetCursor(id);
			if (cursor.Current == null) {
				return null;
			}
			// Entries that end before the time are skipped. When the cursor runs out, an empty one
			// is stored under the id and currentId is reset, so the next GetCursor call for that
			// id reads the replacement from the dictionary.
			while (cursor.Current.End < time) {
				if (!cursor.MoveNext()) {
					cursor = new CursorList<IndexEntry>();
					this.cursors[id] = cursor;
					this.currentId = 0u;
				}
				if (cursor.Current == null) {
					return null;
				}
			}
			// With Begin 10 and End 20, timestamp 240 gives time 15 and a result with Offset 10,
			// while timestamp 80 gives time 5 and null, leaving the cursor where it was.
			if (cursor.Current.Begin <= time) {
				SeekResult result = new SeekResult();
				result.Entry = cursor.Current;
				result.Offset = result.Entry.Begin;
				return result;
			}
			return null;
		}
		/// <summary>
		/// Raw ticks are shifted by 4 and made relative to TimeOrigin, and SumOverlap adds
		/// TimeOrigin back.
		/// </summary>
		public long SumOverlapTicks(long begin, long end) {
			return this.SumOverlap((begin >> 4) - this.TimeOrigin, (end >> 4) - this.TimeOrigin);
		}
		/// <summary>
		/// The scan stops at the first entry that starts at or after end, so the sum covers every
		/// overlapping entry only when entries are ordered by Begin. With entry 10–20 and range
		/// 15–30, headCut 5 is subtracted and the negative tailCut is ignored, giving 5.
		/// </summary>
		public long SumOverlap(long begin, long end) {
			int count = this.Entries.Count;
			if (count == 0) {
				return 0L;
			}
			begin += this.TimeOrigin;
			end += this.TimeOrigin;
			long total = 0L;
			int index = 0;
			while (index < count) {
				IndexEntry entry = this.Entries[index];
				if (entry.End > begin) {
					if (entry.Begin >= end) {
						break;
					}
					long overlap = entry.Length;
					long headCut = begin - entry.Begin;
					long tailCut = entry.End - end;
					if (headCut > 0L) {
						overlap -= headCut;
					}
					if (tailCut > 0L) {
						overlap -= tailCut;
					}
					total += overlap;
				}
				index++;
			}
			return total;
		}
		/// <summary>
		/// Repeated calls with the same id return the cached cursor at once. An id seen for the
		/// first time gets a rewound cursor over the whole Entries list.
		/// </summary>
		private CursorList<IndexEntry> GetCursor(uint id) {
			if (id == this.currentId) {
				return this.currentCursor;
			}
			if (!this.cursors.ContainsKey(id)) {
				CursorList<IndexEntry> cursor = new CursorList<IndexEntry>(this.Entries);
				cursor.Rewind();
				this.cursors[id] = cursor;
			}
			this.currentCursor = this.cursors[id];
			this.currentId = id;
			return this.currentCursor;
		}
		/// <summary>
		/// 4 bytes of id plus two 8-byte longs, matching the constructor's reads.
		/// </summary>
		public static int RecordSize {
			get {
				return 20;
			}
		}
		/// <summary>
		/// Returns 0 when the data holds no whole entry or the index is long enough, 1 when the
		/// index file is missing, and 2 when it is shorter than recordSize times entryCount. For
		/// example, 101 data bytes with entrySize 10 give entryCount 10, so a 20-byte record size
		/// needs at least 200 index bytes. indexCount is left unchanged on early returns.
		/// </summary>
		public static int ValidateFiles(string path, long entrySize, ref long entryCount, ref long indexCount) {
			int recordSize = RecordSize;
			string indexPath = path + StringTable.GetCode(5295);
			string alternatePath = path + StringTable.GetCode(5314);
			if (File.Exists(alternatePath)) {
				indexPath = alternatePath;
				recordSize = TraceReader.RecordSize;
			}
			long dataLength = new FileInfo(path).Length - 1L;
			entryCount = dataLength / entrySize;
			if (entryCount == 0L) {
				return 0;
			}
			if (!File.Exists(indexPath)) {
				return 1;
			}
			FileInfo fileInfo = new FileInfo(indexPath);
			indexCount = fileInfo.Length / (long)recordSize;
			long expectedLength = (long)recordSize * entryCount;
			if (fileInfo.Length < expectedLength) {
				return 2;
			}
			return 0;
		}
	}
	public class SeekResult {
		public long Offset;
		public IndexEntry Entry;
	}
	public class IndexEntry {
		public uint Id;
		public long Begin;
		public long End;
		public long Length {
			get {
				return this.End - this.Begin;
			}
		}
	}
	public class TraceEntryLoader {
		private string tracePath;
		private string indexedTracePath;
		private int position;
		private long[] keys;
		private List<TraceEntry> records = new List<TraceEntry>();
		/// <summary>
		/// Trailing bytes short of 8 are ignored. If the file is missing, keys stays null. HasIndex
		/// becomes false when the companion file is missing or empty. Otherwise only entries with a
		/// Method are kept, and CurrentRecord reads them at the same position as the keys.
		/// </summary>
		public TraceEntryLoader(string path) {
			this.tracePath = path;
			this.indexedTracePath = path + StringTable.GetCode(5710);
			if (!File.Exists(path)) {
				return;
			}
			using (FileStream fileStream = File.OpenRead(path)) {
				using (BinaryReader binaryReader = new BinaryReader(fileStream)) {
					int count = (int)(binaryReader.BaseStream.Length / 8L);
					this.keys = new long[count];
					int index = 0;
					while (index < this.keys.Length) {
						this.keys[index] = binaryReader.ReadInt64();
						index++;
					}
					binaryReader.Close();
					this.records.Clear();
					if (!File.Exists(this.indexedTracePath) || new FileInfo(this.indexedTracePath).Length == 0L) {
						this.indexedTracePath = null;
						return;
					}
					VirtualTraceEntryList virtualTraceEntryList = new VirtualTraceEntryList(this.indexedTracePath, false, 0L, 0u, 0L);
					virtualTraceEntryList.KeepAlive = true;
					virtualTraceEntryList.SetFormatOfTrace(VirtualTraceEntryList.TraceFormat.CommonFormat2, false);
					using (IEnumerator<TraceEntry> enumerator = virtualTraceEntryList.GetEnumerator()) {
						while (enumerator.MoveNext()) {
							TraceEntry current = enumerator.Current;
							if (current.Method != null) {
								this.records.Add(current);
							}
						}
					}
					virtualTraceEntryList.ReleaseResources(true);
				}
			}
		}
		public bool HasIndex {
			get {
				return this.indexedTracePath != null;
			}
		}
		public void ResetPosition() {
			this.position = 0;
		}
		/// <summary>
		/// Position stops at the last key and stays there.
		/// </summary>
		public bool MoveNextKey() {
			if (this.position < this.keys.Length - 1) {
				this.position++;
				return true;
			}
			return false;
		}
		/// <summary>
		/// After a match, position is left on the key found and stride is set to that key.
		/// </summary>
		public bool TrySeek(ref long stride) {
			if (this.keys == null) {
				return false;
			}
			if (this.keys.Length == 0) {
				return false;
			}
			long nearest = this.FindNearestKey(stride);
			this.ResetPosition();
			bool found = false;
			do {
				long key = this.keys[this.position];
				if (key == nearest) {
					found = true;
					break;
				}
			} while (this.MoveNextKey());
			if (found) {
				stride = nearest;
				return true;
			}
			return false;
		}
		public TraceEntry CurrentRecord {
			get {
				return this.records[this.position];
			}
		}
		public long CurrentKey {
			get {
				return this.keys[this.position];
			}
		}
		/// <summary>
		/// The keys are treated as ascending, and the result is the greatest key not above the
		/// argument, or 0 if it precedes all of them. For keys 10, 20, 30, the argument 25 narrows
		/// to low 1 and returns 20, and 5 narrows high to 0 and returns 0.
		/// </summary>
		public long FindNearestKey(long key) {
			if (this.keys.Length == 0) {
				return 0L;
			}
			int low = 0;
			int high = this.keys.Length;
			int middle;
			long value;
			do {
				middle = low + (high - low) / 2;
				value = this.keys[middle];
				if (value > key) {
					if (middle == high) {
						return value;
					}
					high = middle;
				} else {
					if (value < key) {
						if (middle == low) {
							return value;
						}
						low = middle;
					} else {
						if (value == key) {
							return value;
						}
					}
				}
			} while (high != low);
			if (high == 0) {
				return 0L;
			}
			return value;
		}
	}
	public class MatchScore {
		public double NameDistance;
		public double KeyDissimilarity;
		public double LengthDistance;
		public double ValueDistance;
		public double Offset;
		public Dictionary<string, bool> Tags = new Dictionary<string, bool>();
		/// <summary>
		/// The weights make the name term dominate, then tags, then value. LengthDistance is not
		/// part of the sum.
		/// </summary>
		public double Score {
			get {
				return 1000000.0 * this.NameDistance + 1000.0 * this.KeyDissimilarity + 10.0 * this.ValueDistance + this.Offset;
			}
		}
	}
	public class CallSignature {
		public double Length;
		public double Value;
		public double Offset;
		public Dictionary<string, bool> Tags = new Dictionary<string, bool>();
		public string Name = "";
		/// <summary>
		/// Returns null when no tags are shared. Offset is never set here and stays 0.
		/// </summary>
		public MatchScore Compare(CallSignature other) {
			double dissimilarity = this.TagDissimilarity(other);
			if (dissimilarity == 1.0) {
				return null;
			}
			double value = this.Value;
			double length = this.Length;
			string name = this.Name;
			double otherValue = other.Value;
			double otherLength = other.Length;
			string otherName = other.Name;
			MatchScore score = new MatchScore();
			score.NameDistance = (double)Math.Abs(string.Compare(name, otherName));
			score.KeyDissimilarity = this.TagDissimilarity(other);
			score.ValueDistance = (double)Math.Abs(value - otherValue);
			// Dividing by the sum scales the difference, so values 30 and 10 give 20/40 = 0.5.
			if (otherValue + value != 0.0) {
				score.ValueDistance /= (double)(otherValue + value);
			}
			score.LengthDistance = (double)Math.Abs(length - otherLength);
			if (otherLength + length != 0.0) {
				score.LengthDistance /= (double)(otherLength + length);
			}
			return score;
		}
		/// <summary>
		/// Tags {a,b} against {b,c,d} share 1 key out of a largest count of 3, giving about 0.667.
		/// </summary>
		private double TagDissimilarity(CallSignature other) {
			CallSignature self = this;
			double shared = 0.0;
			using (Dictionary<string, bool>.KeyCollection.Enumerator enumerator = self.Tags.Keys.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					string current = enumerator.Current;
					if (other.Tags.ContainsKey(current)) {
						shared += 1.0;
					}
				}
			}
			double largest = Math.Max((double)self.Tags.Keys.Count, (double)other.Tags.Keys.Count);
			return 1.0 - shared / largest;
		}
	}
}
