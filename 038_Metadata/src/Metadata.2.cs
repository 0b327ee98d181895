/*
 * Holds the state of a profiling session and several small containers around it. ProfileSession
 * keeps the process and thread ids, a root node, four filter collections and a time range, and
 * Clone copies all of these by assignment. CursorList and UntypedCursorList add a movable cursor
 * over a List, differing only in whether Current is typed. CachedDictionary remembers the last key
 * read or written so a repeated lookup skips the hash lookup. ContextHolder exposes static trace
 * slots shared by every caller in the process.
 */
using System;
using System.Collections.Generic;

namespace Metadata
{
	public class ProfileSession
	{
		public uint ProcessId;

		public uint ThreadId;

		public FunctionInfo RootNode;

		private int depth;

		public RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> Filters = new RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>();

		public RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> IncludeFilters = new RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>();

		public RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> ExcludeFilters = new RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>();

		public RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry> SuppressFilters = new RecordCollection<Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry>();

		public DateTime StartTime = DateTime.MinValue;

		public DateTime EndTime = DateTime.MinValue;

		/// <summary>
		/// Both sentinels equal uint.MaxValue, so an id and an index marked invalid compare equal.
		/// </summary>
		public static uint InvalidId = uint.MaxValue;

		public static uint InvalidIndex = uint.MaxValue;

		public static bool IsCapturing = false;

		/// <summary>
		/// Filters, the other three filter collections and RootNode are assigned, not rebuilt, so
		/// where they are reference types the clone shares them with this session.
		/// </summary>
		public ProfileSession Clone()
		{
			ProfileSession clone = new ProfileSession();
			clone.ProcessId = this.ProcessId;
			clone.ThreadId = this.ThreadId;
			clone.Filters = this.Filters;
			clone.IncludeFilters = this.IncludeFilters;
			clone.ExcludeFilters = this.ExcludeFilters;
			clone.SuppressFilters = this.SuppressFilters;
			clone.StartTime = this.StartTime;
			clone.EndTime = this.EndTime;
			clone.depth = this.depth;
			clone.RootNode = this.RootNode;
			return clone;
		}

		public int Depth
		{
			get
			{
				return this.depth;
			}
			set
			{
				this.depth = value;
			}
		}

		/// <summary>
		/// Only Filters is cleared; the include, exclude and suppress collections, ids, times and
		/// depth keep their values.
		/// </summary>
		public void Reset()
		{
			this.Filters.Clear();
			this.RootNode = null;
		}

		public FunctionInfo Root
		{
			get
			{
				return this.RootNode;
			}
			set
			{
				this.RootNode = value;
			}
		}
	}

	public class UntypedCursorList<T> : List<T>
	{
		private int position;

		private object current;

		public UntypedCursorList()
		{
		}

		public UntypedCursorList(List<T> items) : base(items)
		{
		}

		public object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Position starts at 0 while Current starts at its default, so on a new list the first
		/// MoveNext sets Current to index 1; call Rewind first to put Current on index 0.
		/// </summary>
		public bool MoveNext()
		{
			if (base.Count == 0)
			{
				return false;
			}
			// Stops at the last index: with Count 3 and position 2, 3 > 2 returns false and
			// Current is unchanged.
			if (this.position + 1 > base.Count - 1)
			{
				return false;
			}
			this.position++;
			this.current = base[this.position];
			return true;
		}

		public bool MovePrevious()
		{
			if (base.Count == 0)
			{
				return false;
			}
			if (this.position - 1 < 0)
			{
				return false;
			}
			this.position--;
			this.current = base[this.position];
			return true;
		}

		/// <summary>
		/// On an empty list, position and Current keep their old values.
		/// </summary>
		public void Rewind()
		{
			if (base.Count == 0)
			{
				return;
			}
			this.position = 0;
			this.current = base[this.position];
		}
	}

	public class CursorList<T> : List<T>
	{
		private int position;

		private T current;

		public CursorList()
		{
		}

		public CursorList(List<T> items) : base(items)
		{
		}

		public T Current
		{
			get
			{
				return this.current;
			}
		}

		public bool MoveNext()
		{
			if (base.Count == 0)
			{
				return false;
			}
			if (this.position + 1 > base.Count - 1)
			{
				return false;
			}
			this.position++;
			this.current = base[this.position];
			return true;
		}

		public bool MovePrevious()
		{
			if (base.Count == 0)
			{
				return false;
			}
			if (this.position - 1 < 0)
			{
				return false;
			}
			this.position--;
			this.current = base[this.position];
			return true;
		}

		public void Rewind()
		{
			if (base.Count == 0)
			{
				return;
			}
			this.position = 0;
			this.current = base[this.position];
		}
	}

	/// <summary>
	/// The new indexer hides the Dictionary indexer, so code holding this object as a Dictionary
	/// bypasses the cache and its default-on-missing read.
	/// </summary>
	public class CachedDictionary<TKey, TValue> : Dictionary<TKey, TValue> where TKey : IEquatable<TKey>
	{
		public TKey LastKey;

		public TValue LastValue;

		private bool hasLastEntry;

		/// <summary>
		/// A read returns default(TValue) for a missing key rather than throwing, so a missing key
		/// is indistinguishable from a stored default value.
		/// </summary>
		public new TValue this[TKey key]
		{
			get
			{
				TValue result;
				if (!this.TryGetCached(key, out result))
				{
					return default(TValue);
				}
				return result;
			}
			set
			{
				base[key] = value;
				this.LastKey = key;
				this.LastValue = value;
				this.hasLastEntry = true;
			}
		}

		/// <summary>
		/// The cached entry is checked first; a hit in the base dictionary then becomes the new
		/// cached entry.
		/// </summary>
		public bool TryGetCached(TKey key, out TValue value)
		{
			if (this.hasLastEntry && key.Equals(this.LastKey))
			{
				value = this.LastValue;
				return true;
			}
			if (base.TryGetValue(key, out value))
			{
				this.LastKey = key;
				this.LastValue = value;
				this.hasLastEntry = true;
				return true;
			}
			return false;
		}

		public void ClearCache()
		{
			base.Clear();
			this.LastValue = default(TValue);
			this.LastKey = default(TKey);
			this.hasLastEntry = false;
		}

		/// <summary>
		/// The cached entry is dropped as well, so a removed key cannot still be served from it.
		/// </summary>
		public void RemoveEntry(TKey key)
		{
			base.Remove(key);
			this.LastValue = default(TValue);
			this.LastKey = default(TKey);
			this.hasLastEntry = false;
		}
	}

	public class UintTriplet
	{
		public uint Low;

		public uint Mid;

		public uint High;
	}

	public class FilterOptions
	{
		public string Pattern;

		public bool IsRegex;

		public bool IsCaseSensitive;

		public bool IsInverted;

		/// <summary>
		/// The parameterless constructor leaves a filter enabled unless IsEnabled is set to false.
		/// </summary>
		public bool IsEnabled = true;

		public FilterOptions()
		{
		}

		public FilterOptions(string pattern, bool isRegex, bool isCaseSensitive, bool isEnabled, bool isInverted)
		{
			this.Pattern = pattern;
			this.IsRegex = isRegex;
			this.IsEnabled = isEnabled;
			this.IsCaseSensitive = isCaseSensitive;
			this.IsInverted = isInverted;
		}
	}

	public class ContextHolder
	{
		public static ProfileTrace Default;

		private static ProfileTrace current;

		public static ProfileTrace Current
		{
			get
			{
				return ContextHolder.current;
			}
			set
			{
				ContextHolder.current = value;
			}
		}
	}
}
