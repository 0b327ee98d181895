/*
 * Aggregates profiler call-tree nodes (FunctionInfo) for one method into three views: a root
 * summary node, per-caller records and per-callee records or a merged subtree. The seeding
 * constructor copies a source node's times into the root and then runs MergeNode, which in turn
 * calls AddCaller, AddToRoot and AddCallees in that order. MergeFrom folds a second aggregate into
 * this one by summing records that share a key. The depth properties rank each collected record
 * against the shared profile filter list in CallTree3. Recursive nodes add only recursive time and
 * min/max values, not inclusive, kernel or user time.
 */
using System;
using System.Collections.Generic;
namespace Metadata {
	public class CallTree2 {
		/// <summary>
		/// Only the root carries over, through Clone(false); the caller and callee dictionaries and
		/// MergedRoot start empty. If other has no root, this one gets a fresh empty FunctionInfo.
		/// </summary>
		public CallTree2(CallTree2 other) {
			this.thread = new FunctionInfo();
			if (other.thread != null) {
				this.thread = other.thread.Clone(false);
			}
		}

		/// <summary>
		/// At function aggregation level the root's thread id is cleared to 0, so nodes from
		/// different threads end up under the same keys. The times are copied here by hand because
		/// MergeNode is then called with isTimeLink true, which makes AddToRoot add nothing to the
		/// root.
		/// </summary>
		public CallTree2(FunctionInfo source, bool atAggregationLevel, bool atFunctionAggregationLevel) {
			this.thread = source.CreateCopy();
			this.thread.Record = source.Record.Clone();
			if (atFunctionAggregationLevel) {
				this.thread.Record.ThreadId = 0u;
			}
			this.thread.Record.UserTime = source.Record.UserTime;
			this.thread.Record.KernelTime = source.Record.KernelTime;
			this.thread.InclusiveTime = source.InclusiveTime;
			this.thread.ExclusiveTime = source.ExclusiveTime;
			this.thread.Depth = source.Depth;
			this.thread.StartIndex = source.StartIndex;
			this.MergeNode(source, true, atAggregationLevel, atFunctionAggregationLevel);
		}

		internal void MergeFrom(CallTree2 other) {
			this.MergeFrom(other, 0u, this.thread.Record.MethodId);
		}

		/// <summary>
		/// Each top-level child of other's merged tree is deep-cloned before merging, so other's
		/// tree is left unchanged. StartIndex is simply taken from other, unlike AddToRoot, which
		/// keeps the first nonzero value.
		/// </summary>
		internal void MergeFrom(CallTree2 other, uint overrideThreadId, uint overrideMethodId) {
			if (other.MergedRoot != null) {
				if (this.MergedRoot == null) {
					this.MergedRoot = new FunctionInfo();
				}
				foreach (FunctionInfo child in other.MergedRoot.ChildNodes) {
					bool merged = this.MergedRoot.Merge(child.Clone(true));
				}
			}
			// The override ids are written to both roots before and after the Add, so the two
			// roots agree on ids after the merge. With the parameterless overload, the thread id
			// becomes 0 and the method id stays this root's.
			this.thread.Record.MethodId = overrideMethodId;
			this.thread.Record.ThreadId = overrideThreadId;
			this.thread.Record.Add(other.thread.Record);
			this.thread.StartIndex = other.thread.StartIndex;
			other.thread.Record.MethodId = overrideMethodId;
			other.thread.Record.ThreadId = overrideThreadId;
			// A key found here has other's record added into the existing one. Otherwise this
			// dictionary stores other's record object itself, not a clone, so later Add calls on
			// that key also change the record that other holds.
			foreach (CallerKey callerKey in other.methods.Keys) {
				CallRecord2 record = this.methods[callerKey];
				if (record != null) {
					CallRecord2 otherRecord = other.methods[callerKey];
					record.Add(otherRecord);
				} else {
					this.methods[callerKey] = other.methods[callerKey];
				}
			}
			// Callee records are combined by the same rule as the caller records above.
			foreach (CallerKey key in other.runtimeCallMethods.Keys) {
				CallerKey calleeKey = key;
				CallRecord2 record = this.runtimeCallMethods[calleeKey];
				if (record != null) {
					CallRecord2 otherRecord = other.runtimeCallMethods[calleeKey];
					record.Add(otherRecord);
				} else {
					this.runtimeCallMethods[calleeKey] = other.runtimeCallMethods[calleeKey];
				}
			}
		}

		/// <summary>
		/// The record is wrapped in a temporary node so the node-level filter match can be used.
		/// Filters are checked in list order and the first match decides: an included entry at
		/// index i gives i+1, an excluded one gives -(i+1), and no match gives 0. For example, with
		/// [excluded A, included B] and a record matching both, the result is -1. Entries that are
		/// neither included nor excluded are skipped.
		/// </summary>
		private int GetFilterDepth(CallRecord2 record) {
			FunctionInfo node = new FunctionInfo();
			node.Record = record;
			UintTriplet position = new UintTriplet();
			int index = 0;
			while (index < CallTree3.ProfileFilters.Count) {
				Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry entry = CallTree3.ProfileFilters.GetEntry(index);
				if (entry.Included) {
					if (node.MatchesFilter(entry, null, true, ref position)) {
						return index + 1;
					}
				} else if (entry.Excluded && node.MatchesFilter(entry, null, true, ref position)) {
					return -(index + 1);
				}
				index++;
			}
			return 0;
		}

		/// <summary>
		/// The steps run in the order caller, root, callees. An exception from any step is caught
		/// and ignored, so the steps before it stay applied.
		/// </summary>
		public void MergeNode(FunctionInfo source, bool isTimeLink, bool atAggregationLevel, bool atFunctionAggregationLevel) {
			try {
				if (atAggregationLevel) {
					this.AddCaller(source, atFunctionAggregationLevel);
				}
				this.AddToRoot(source, isTimeLink);
				if (atAggregationLevel) {
					this.AddCallees(source, atAggregationLevel, atFunctionAggregationLevel);
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Caller records are keyed by thread id (0 at function level) and the parent's method id.
		/// A node with no parent, or whose parent is the root, adds nothing here.
		/// </summary>
		private void AddCaller(FunctionInfo source, bool atFunctionAggregationLevel) {
			uint threadId = source.Record.ThreadId;
			if (atFunctionAggregationLevel) {
				threadId = 0u;
			}
			if (source.Parent != null) {
				if (!source.Parent.IsRoot) {
					CallerKey key = new CallerKey(threadId, source.Parent.Record.MethodId);
					object obj = this.methods[key];
					if (obj != null) {
						CallRecord2 record = (CallRecord2)obj;
						record.CallCount += source.Record.CallCount;
						record.AddNode(source);
						if (source.Record.Counters != null) {
							if (record.Counters == null) {
								record.Counters = new CallCounters();
							}
							record.Counters.Calls += source.Record.Counters.Calls;
						}
						// Inclusive time and AddTimes are skipped only when both the node and its
						// parent are recursive. In that case only recursive time and min/max are
						// folded in.
						if (!source.IsRecursive || !source.Parent.IsRecursive) {
							record.InclusiveTime += source.InclusiveTime;
							record.AddTimes(source.Record);
							if (source.Record.Counters != null) {
								record.Counters.MethodTime += source.Record.Counters.MethodTime;
							}
						} else {
							record.RecursiveTime += source.Record.RecursiveTime;
							record.MinTime = Math.Min(source.Record.MinTime, record.MinTime);
							record.MaxTime = Math.Max(source.Record.MaxTime, record.MaxTime);
						}
						// This is the same condition written as two branches: kernel and user time
						// are added unless both the node and its parent are recursive.
						if (!source.IsRecursive) {
							record.KernelTime += source.Record.KernelTime;
							record.UserTime += source.Record.UserTime;
						} else if (!source.Parent.IsRecursive) {
							record.KernelTime += source.Record.KernelTime;
							record.UserTime += source.Record.UserTime;
						}
						record.MergeStatistics(source.Record);
						record.ExclusiveTime += source.ExclusiveTime;
						if (source.Record.Counters != null) {
							record.Counters.OwnTime += source.Record.Counters.OwnTime;
						}
					} else {
						// The new caller record is cloned from the callee node's own record but
						// relabelled with the parent's method id. The entry therefore names the
						// caller but holds the callee's counts and times, and its Nodes list
						// starts with this source.
						CallRecord2 newRecord = source.Record.Clone();
						newRecord.ExclusiveTime = source.ExclusiveTime;
						newRecord.InclusiveTime = source.InclusiveTime;
						newRecord.MethodId = source.Parent.Record.MethodId;
						this.methods[key] = newRecord;
						newRecord.Nodes = new CachedDictionary<CallerKey, CallRecord2>();
						newRecord.AddNode(source);
					}
				}
			}
		}

		/// <summary>
		/// When isTimeLink is true, nothing is added at all. Call counts and statistics are always
		/// summed, but a recursive source adds only recursive time and min/max values.
		/// </summary>
		private void AddToRoot(FunctionInfo source, bool isTimeLink) {
			if (!isTimeLink) {
				this.thread.Record.CallCount += source.Record.CallCount;
				if (source.Record.Counters != null) {
					if (this.thread.Record.Counters == null) {
						this.thread.Record.Counters = new CallCounters();
					}
					this.thread.Record.Counters.Calls += source.Record.Counters.Calls;
				}
				if (!source.IsRecursive) {
					this.thread.Record.AddTimes(source.Record);
					this.thread.InclusiveTime += source.InclusiveTime;
					if (source.Record.Counters != null) {
						this.thread.Record.Counters.MethodTime += source.Record.Counters.MethodTime;
					}
					this.thread.Record.KernelTime += source.Record.KernelTime;
					this.thread.Record.UserTime += source.Record.UserTime;
				} else {
					this.thread.Record.RecursiveTime += source.Record.RecursiveTime;
					this.thread.Record.MinTime = Math.Min(source.Record.MinTime, this.thread.Record.MinTime);
					this.thread.Record.MaxTime = Math.Max(source.Record.MaxTime, this.thread.Record.MaxTime);
				}
				this.thread.Record.MergeStatistics(source.Record);
				this.thread.ExclusiveTime += source.ExclusiveTime;
				// The first nonzero start index wins: with the root at 0 and sources 5 then 3, the
				// root keeps 5.
				if (source.StartIndex > 0) {
					if (this.thread.StartIndex == 0) {
						this.thread.StartIndex = source.StartIndex;
					}
				}
				if (source.Record.Counters != null) {
					this.thread.Record.Counters.OwnTime += source.Record.Counters.OwnTime;
				}
			}
		}

		/// <summary>
		/// MergeNode only calls this at aggregation level, so the branch depends on
		/// CallTree3.IsFilterActive. Without a filter, each child is deep-cloned with the current
		/// filters attached and merged into MergedRoot, and a recursive source adds no children.
		/// With a filter, each child is summed into the callee records by AddCallee.
		/// </summary>
		private void AddCallees(FunctionInfo source, bool atAggregationLevel, bool atFunctionAggregationLevel) {
			uint threadId = source.Record.ThreadId;
			if (atFunctionAggregationLevel) {
				threadId = 0u;
			}
			if (source.ChildList != null) {
				bool addedCallee = false;
				foreach (FunctionInfo child in source.ChildNodes) {
					if (atAggregationLevel && !CallTree3.IsFilterActive) {
						if (!source.IsRecursive) {
							if (this.MergedRoot == null) {
								this.MergedRoot = new FunctionInfo();
							}
							FunctionInfo childCopy = child.Clone(true);
							childCopy.ProfileFilters = CallTree3.ProfileFilters;
							bool merged = this.MergedRoot.Merge(childCopy);
						}
					} else {
						if (this.MergedRoot == null) {
							this.MergedRoot = new FunctionInfo();
							this.MergedRoot.Initialize();
						}
						this.AddCallee(source, child, atFunctionAggregationLevel);
						addedCallee = true;
					}
				}
				// After all children, a node is appended once for every callee record collected.
				if (addedCallee) {
					// All records collected so far are cloned, including those from earlier
					// MergeNode calls, not only this source's children.
					foreach (CallRecord2 record in this.runtimeCallMethods.Values) {
						CallerKey key = new CallerKey(threadId, record.MethodId);
						FunctionInfo calleeNode = new FunctionInfo
						{
							Record = record.Clone()
						};
						this.MergedRoot.AddChild(calleeNode);
					}
				}
			}
		}

		/// <summary>
		/// The key is (thread id or 0, child's method id). The recursion test looks at the calling
		/// source, not at the child. A first sighting just stores a clone of the child's record.
		/// </summary>
		private void AddCallee(FunctionInfo source, FunctionInfo child, bool atFunctionAggregationLevel) {
			uint threadId = source.Record.ThreadId;
			if (atFunctionAggregationLevel) {
				threadId = 0u;
			}
			CallerKey key = new CallerKey(threadId, child.Record.MethodId);
			object obj = this.runtimeCallMethods[key];
			if (obj != null) {
				CallRecord2 record = (CallRecord2)obj;
				record.CallCount += child.Record.CallCount;
				if (child.Record.Counters != null) {
					if (record.Counters == null) {
						record.Counters = new CallCounters();
					}
					record.Counters.Calls += child.Record.Counters.Calls;
				}
				if (!source.IsRecursive) {
					record.AddTimes(child.Record);
					if (child.Record.Counters != null) {
						record.Counters.MethodTime += child.Record.Counters.MethodTime;
					}
					record.UserTime += child.Record.UserTime;
					record.KernelTime += child.Record.KernelTime;
				} else {
					record.RecursiveTime += child.Record.RecursiveTime;
					record.MinTime = Math.Min(child.Record.MinTime, record.MinTime);
					record.MaxTime = Math.Max(child.Record.MaxTime, record.MaxTime);
				}
				record.MergeStatistics(child.Record);
				if (child.Record.Counters != null) {
					record.Counters.OwnTime += child.Record.Counters.OwnTime;
					return;
				}
			} else {
				CallRecord2 newRecord = child.Record.Clone();
				this.runtimeCallMethods[key] = newRecord;
			}
		}

		/// <summary>
		/// The thread id and method id are joined by a message text looked up from Messages.
		/// </summary>
		public override string ToString() {
			string text = this.thread.Record.ThreadId.ToString() + Messages.GetCode(1236) + this.thread.Record.MethodId.ToString();
			return text;
		}

		public FunctionInfo RootNode {
			get {
				return this.thread;
			}
		}

		public CachedDictionary<CallerKey, CallRecord2> Nodes {
			get {
				return this.methods;
			}
		}

		public CachedDictionary<CallerKey, CallRecord2> ChildNodes {
			get {
				return this.runtimeCallMethods;
			}
		}

		/// <summary>
		/// Caller records that match no filter (0) or an included filter (positive) are kept;
		/// records whose first match is an excluded filter are left out.
		/// </summary>
		public CachedDictionary<CallRecord2, int> IncludedDepths {
			get {
				CachedDictionary<CallRecord2, int> depths = new CachedDictionary<CallRecord2, int>();
				foreach (KeyValuePair<CallerKey, CallRecord2> keyValuePair in this.methods) {
					CallerKey key = keyValuePair.Key;
					CallRecord2 value = keyValuePair.Value;
					int depth = this.GetFilterDepth(value);
					if (depth >= 0) {
						depths.Add(value, depth);
					}
				}
				return depths;
			}
		}

		/// <summary>
		/// Like IncludedDepths, but negative (excluded) depths are kept too, so every caller record
		/// appears.
		/// </summary>
		public CachedDictionary<CallRecord2, int> AllDepths {
			get {
				CachedDictionary<CallRecord2, int> depths = new CachedDictionary<CallRecord2, int>();
				foreach (KeyValuePair<CallerKey, CallRecord2> keyValuePair in this.methods) {
					CallerKey key = keyValuePair.Key;
					CallRecord2 value = keyValuePair.Value;
					int depth = this.GetFilterDepth(value);
					depths.Add(value, depth);
				}
				return depths;
			}
		}

		/// <summary>
		/// Applies the IncludedDepths rule to the callee records instead of the caller records.
		/// </summary>
		public CachedDictionary<CallRecord2, int> ChildIncludedDepths {
			get {
				CachedDictionary<CallRecord2, int> depths = new CachedDictionary<CallRecord2, int>();
				foreach (KeyValuePair<CallerKey, CallRecord2> keyValuePair in this.runtimeCallMethods) {
					CallerKey key = keyValuePair.Key;
					CallRecord2 value = keyValuePair.Value;
					int depth = this.GetFilterDepth(value);
					if (depth >= 0) {
						depths.Add(value, depth);
					}
				}
				return depths;
			}
		}

		/// <summary>
		/// Nothing in this class fills this dictionary; the setter replaces it as a whole.
		/// </summary>
		public CachedDictionary<ThreadKey, FunctionInfo> RootsByThread {
			get {
				return this.synchronizationModelDepedencies;
			}
			set {
				this.synchronizationModelDepedencies = value;
			}
		}

		public string ThreadName {
			get {
				return this.thread.ThreadName;
			}
		}

		/// <summary>
		/// The uint method id is widened to ulong.
		/// </summary>
		public ulong MethodId {
			get {
				return this.thread.Record.MethodId;
			}
		}

		/// <summary>
		/// This is the root summary node that holds the summed totals for the aggregated method.
		/// </summary>
		private FunctionInfo thread;

		/// <summary>
		/// Stays null until AddCallees or MergeFrom first needs it.
		/// </summary>
		public FunctionInfo MergedRoot;

		/// <summary>
		/// Holds the caller records, keyed by thread id (0 at function level) and caller method id.
		/// </summary>
		private CachedDictionary<CallerKey, CallRecord2> methods = new CachedDictionary<CallerKey, CallRecord2>();

		/// <summary>
		/// Holds the callee records, keyed by thread id (0 at function level) and callee method id.
		/// </summary>
		private CachedDictionary<CallerKey, CallRecord2> runtimeCallMethods = new CachedDictionary<CallerKey, CallRecord2>();

		private CachedDictionary<ThreadKey, FunctionInfo> synchronizationModelDepedencies = new CachedDictionary<ThreadKey, FunctionInfo>();
	}
}
