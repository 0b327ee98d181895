/*
 * Handles the view's timer callbacks and supplies small helper objects whose methods serve as
 * predicates, projections, comparers and per-column actions. Both timer handlers dispose
 * refreshTimer2 and then run a UI update through UiHelper. The refresh handler also replaces the
 * shared cancellationSource before UpdateTreeSelection runs. FilterPredicates and the
 * closure-style classes keep their inputs (direction, target name, owner view, flags) in public
 * fields, so each method needs only the item it is handed. SiteStatComparer turns one
 * TypeStatistics field into an ascending or descending ordering.
 */
using System;
using System.Collections.Generic;

namespace Analysis
{
	sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, System.IDisposable
	{
		/// <summary>
		/// Runs when the refresh timer fires: it retires any earlier cancellation source, starts a
		/// new one, then requests the tree selection update.
		/// </summary>
		void OnRefreshTimerElapsed(object sender, System.Timers.ElapsedEventArgs args)
		{
			// Disposing the System.Timers.Timer stops its further Elapsed events, so one arming of
			// the timer leads to a single refresh.
			refreshTimer2.Dispose();
			
			// Cancelling the previous source signals any earlier work still observing that token.
			// Exceptions from Cancel are swallowed. If Cancel throws, the null assignment is
			// skipped, but the field is replaced on the next step either way.
			if (cancellationSource != null) {
				try {
					cancellationSource.Cancel();
					cancellationSource = null;
				} catch {
				}
			}
			
			// A new source is created before UpdateTreeSelection runs, so work started by that
			// update can observe this token.
			cancellationSource = new System.Threading.CancellationTokenSource();
			UiHelper.InvokeSynchronously(SummaryTree, new System.Action(UpdateTreeSelection));
		}

		/// <summary>
		/// Only trailing whitespace is removed from the entry's value, and selectedTypeName is
		/// compared as is, ordinally and case-sensitively. For example, "Foo  " matches "Foo", but
		/// " Foo" does not. A null value throws.
		/// </summary>
		bool MatchesTypeName(KeyValuePair<int, string> entry)
		{
			return entry.Value.TrimEnd().Equals(selectedTypeName);
		}

		/// <summary>
		/// An object counts when any one of three tests holds: its root summary has a positive
		/// RootKind, it is in EventHandlerRootedObjects, or GetDistributionWarning for its address
		/// is positive. All three are evaluated before they are combined.
		/// </summary>
		bool IsRetainedObject(Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode node)
		{
			AllocationSiteRef site = null;
			// When rootSummary is null or has no entry for the address, site stays null and the
			// RootKind test is false. The address is cast to long to match the dictionary key.
			if (allocationData.rootSummary != null) allocationData.rootSummary.TryGetValue((long)node.ObjectAddress, out site);
			bool isEventHandlerRooted = allocationData.EventHandlerRootedObjects.Contains(node.ObjectAddress);
			bool hasWarning = GetDistributionWarning(node.ObjectAddress) > 0;
			return (((site != null && (int)site.RootKind > 0)) || isEventHandlerRooted || hasWarning);
		}

		/// <summary>
		/// Unlike the refresh handler, this one leaves cancellationSource alone and only asks for
		/// the details to be rebuilt from the current selection.
		/// </summary>
		void OnDelayedTimerElapsed(object sender, System.Timers.ElapsedEventArgs args)
		{
			refreshTimer2.Dispose();
			UiHelper.InvokeSynchronously(this, new System.Action(UpdateDetailsFromSelection));
		}

		/// <summary>
		/// Skips both timers and calls UpdateDetails directly on the caller's thread.
		/// </summary>
		void RefreshNow()
		{
			UpdateDetails();
		}

		/// <summary>
		/// Holds no instance state, so the single Instance is enough to bind its methods. The
		/// static delegate fields are null until something assigns them.
		/// </summary>
		[Serializable]
		sealed class FilterPredicates
		{
			public static System.Func<Pelreza.RuntimeAnalyzer.FunctionInfo, bool> IsFunctionMatch;
			public static System.Func<KeyValuePair<long, Pelreza.RuntimeAnalyzer.FunctionInfo>, bool> FunctionEntryHasValue;
			public static System.Func<KeyValuePair<long, Pelreza.RuntimeAnalyzer.FunctionInfo>, bool> FunctionEntryHasValueCheck;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, bool> HasSiteIssues;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> DisposedObjectsOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> DisposeCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> PerformanceWarningsOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> EventHandlerRootsOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> SiteCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> SizeOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> LiveCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> RetainedSizeOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> CountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> TotalSizeOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> DisposedCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> LiveSizeOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> WarningCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, int> RootedEventCountOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> BufferSizeOf;
			public static System.Func<Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat, uint> PendingSizeOf;
			public static System.Func<Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx, bool> IsTreeNodeRoot;
			public static System.Func<TypeStatistics, bool> HasTypeStatLeaks;
			public static System.Func<TypeStatistics, bool> HasTypeStatWarnings;
			public static readonly AllocationStacksView.FilterPredicates Instance = new AllocationStacksView.FilterPredicates();

			internal bool IsMatchingFunction(Pelreza.RuntimeAnalyzer.FunctionInfo function)
			{
				// A null function yields false rather than throwing.
				return function != null && function.IsMatchingFilter;
			}

			internal bool HasEntryValue(KeyValuePair<long, Pelreza.RuntimeAnalyzer.FunctionInfo> entry)
			{
				return entry.Value != null;
			}

			internal bool HasNonNullEntry(KeyValuePair<long, Pelreza.RuntimeAnalyzer.FunctionInfo> entry)
			{
				return entry.Value != null;
			}

			/// <summary>
			/// True when any one of the four disposal, event-handler or warning counters is
			/// positive. A stat whose counters are all zero gives false.
			/// </summary>
			internal bool HasSiteIssue(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return (stat.DisposedObjectsCount > 0 || stat.DisposeCount > 0 || stat.EventHandlerRootedCount > 0 || stat.PerformanceWarningCount > 0);
			}

			internal int GetDisposedObjectsCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.DisposedObjectsCount;
			}

			internal int ReadDisposedObjectsCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.DisposedObjectsCount;
			}

			internal int GetDisposeCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.DisposeCount;
			}

			internal int ReadDisposeCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.DisposeCount;
			}

			internal int GetPerformanceWarningCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.PerformanceWarningCount;
			}

			internal uint GetSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			internal int ReadPerformanceWarningCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.PerformanceWarningCount;
			}

			internal uint ReadSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			internal int GetEventHandlerRootedCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.EventHandlerRootedCount;
			}

			internal uint GetRetainedSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			internal int ReadEventHandlerRootedCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.EventHandlerRootedCount;
			}

			internal uint ReadRetainedSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			internal int GetCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Count;
			}

			internal int ReadCount(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Count;
			}

			internal uint GetTotalSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			internal uint ReadTotalSize(Pelreza.RuntimeAnalyzer.AttachHelper.IRootSiteStat stat)
			{
				return stat.Size;
			}

			/// <summary>
			/// Only tests the reference for null.
			/// </summary>
			internal bool HasTreeNode(Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx tree)
			{
				return tree != null;
			}

			internal bool HasTypeStatIssue(TypeStatistics stat)
			{
				// Applies the same four-counter test to TypeStatistics: any positive counter among
				// DisposeCounts, DisposesLeaks, EventHandlerDirectedRootedCount or
				// NumberOfPerformanceWarnings gives true.
				return (stat.DisposeCounts > 0 || stat.DisposesLeaks > 0 || stat.EventHandlerDirectedRootedCount > 0 || stat.NumberOfPerformanceWarnings > 0);
			}

			internal bool HasTypeStatProblem(TypeStatistics stat)
			{
				return (stat.DisposeCounts > 0 || stat.DisposesLeaks > 0 || stat.EventHandlerDirectedRootedCount > 0 || stat.NumberOfPerformanceWarnings > 0);
			}
		}

		/// <summary>
		/// Carries one flag so a single ApplyActive method can set that same Active value on every
		/// column it is handed.
		/// </summary>
		sealed class ColumnActiveSetter
		{
			public bool isActive;

			internal void ApplyActive(Infralution.Controls.VirtualTree.Column column)
			{
				column.Active = isActive;
			}
		}

		sealed class ColumnNameMatcher
		{
			public string targetName;

			internal bool MatchesDeltaName(Infralution.Controls.VirtualTree.Column column)
			{
				// Replace strips every "Delta" from the name, case-sensitively. With targetName
				// "Size", both "Size" and "SizeDelta" match, so one pass reaches a column and its
				// delta partner. A column with a null name throws.
				return column.Name.Replace("Delta", "") == targetName;
			}
		}

		sealed class ColumnActiveUpdater
		{
			public bool isActive;

			internal void ApplyActiveState(Infralution.Controls.VirtualTree.Column column)
			{
				column.Active = isActive;
			}
		}

		sealed class DeltaColumnMatcher
		{
			public string targetName;

			internal bool MatchesDeltaColumn(Infralution.Controls.VirtualTree.Column column)
			{
				return column.Name.Replace("Delta", "") == targetName;
			}
		}

		/// <summary>
		/// CopyNodes adds each stat into owner.baselineInfo. Only stats that have a Baseline add
		/// that baseline into targetStat.
		/// </summary>
		sealed class ChildrenContext
		{
			public AllocationStacksView owner;
			public TypeStatistics targetStat;

			internal void CopyNodes(TypeStatistics stat)
			{
				owner.baselineInfo.Accumulate(stat);
				
				if (stat.Baseline != null) {
					targetStat.Accumulate(stat.Baseline);
				}
			}
		}

		sealed class ColumnVisibilityUpdater
		{
			public AllocationStacksView owner;

			public bool visible;

			public string typeName;

			/// <summary>
			/// Hiding the matching-only button also unchecks it, so a hidden filter cannot stay
			/// switched on. The separator then takes the button's visibility.
			/// </summary>
			internal void UpdateVisibility()
			{
				owner.matchingOnlyButton.Visible = visible;
				
				if (!visible) {
					owner.matchingOnlyButton.Checked = false;
				}
				
				owner.toolStripSeparatorWarning.Visible = owner.matchingOnlyButton.Visible;
			}

			internal bool MatchesSiteFilter(TypeStatistics stat)
			{
				// Delegates to the owner's IsTypeMatch, using the type name stored in this object.
				return owner.IsTypeMatch(stat, typeName);
			}
		}

		sealed class GcRunner
		{
			public AllocationStacksView owner;

			public bool done;

			internal void RunCollection(object state)
			{
				// Exceptions from BuildFilteredTypes are swallowed, so done becomes true whether
				// the build succeeds or throws.
				try {
					owner.BuildFilteredTypes();
				} catch {
				}
				
				done = true;
			}
		}

		/// <summary>
		/// Each compare method multiplies its result by direction. A direction of 1 sorts ascending
		/// and -1 sorts descending.
		/// </summary>
		sealed class SiteStatComparer
		{
			public int direction;

			internal int CompareWarnings(TypeStatistics left, TypeStatistics right)
			{
				// Widening to long before subtracting keeps the difference from overflowing. For
				// example, with warnings 3 and 5, the sign of -2 is -1, and with direction -1 the
				// result is 1, so left sorts after right.
				return Math.Sign((long)left.NumberOfPerformanceWarnings - (long)right.NumberOfPerformanceWarnings) * direction;
			}

			internal int CompareEventHandlerRoots(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign((long)left.EventHandlerDirectedRootedCount - (long)right.EventHandlerDirectedRootedCount) * direction;
			}

			internal int CompareTypeNames(TypeStatistics left, TypeStatistics right)
			{
				// The ordinal comparison ignores culture. Its result can be any sign-carrying
				// magnitude, and direction flips only the sign.
				return string.CompareOrdinal(left.TypeName, right.TypeName) * direction;
			}

			internal int CompareTotalSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.TotalSize - right.TotalSize) * direction;
			}

			internal int CompareLiveSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.TotalSizeDelta - right.TotalSizeDelta) * direction;
			}

			internal int CompareRetainedSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.RetainedSize - right.RetainedSize) * direction;
			}

			internal int CompareAllocatedSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.RetainedSizeDelta - right.RetainedSizeDelta) * direction;
			}

			internal int CompareMinSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign((long)(left.MinSize - right.MinSize)) * direction;
			}

			internal int CompareMaxSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign((long)(left.MaxSize - right.MaxSize)) * direction;
			}

			internal int CompareLohSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.LohSize - right.LohSize) * direction;
			}

			internal int CompareGcSize(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.LohSizeDelta - right.LohSizeDelta) * direction;
			}

			/// <summary>
			/// Counts are widened to long, as in CompareWarnings, before the difference is taken.
			/// </summary>
			internal int CompareLohCount(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign((long)left.LohCount - (long)right.LohCount) * direction;
			}

			internal int CompareGcCount(TypeStatistics left, TypeStatistics right)
			{
				// The delta LOH count column sorts by LohCountDelta.
				return Math.Sign((long)left.LohCountDelta - (long)right.LohCountDelta) * direction;
			}

			internal int CompareCount(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign((long)left.Count - (long)right.Count) * direction;
			}

			internal int CompareLiveCount(TypeStatistics left, TypeStatistics right)
			{
				// The delta count column sorts by CountDelta.
				return Math.Sign((long)left.CountDelta - (long)right.CountDelta) * direction;
			}

			internal int CompareRetainedCount(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.RetainedCount - right.RetainedCount) * direction;
			}

			internal int CompareRetainedCountCopy(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.RetainedCount - right.RetainedCount) * direction;
			}

			/// <summary>
			/// The counts are subtracted in their own type, and only the sign of the difference is
			/// kept.
			/// </summary>
			internal int CompareDisposeCounts(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.DisposeCounts - right.DisposeCounts) * direction;
			}

			internal int CompareDisposesLeaks(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.DisposesLeaks - right.DisposesLeaks) * direction;
			}

			/// <summary>
			/// The same sign-of-difference pattern repeats for the Gen0, Gen1 and Gen2 size and
			/// count fields below.
			/// </summary>
			internal int CompareGen2Size(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen2Size - right.Gen2Size) * direction;
			}

			internal int CompareGen1Size(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen1Size - right.Gen1Size) * direction;
			}

			internal int CompareGen0Size(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen0Size - right.Gen0Size) * direction;
			}

			internal int CompareGen2Count(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen2Count - right.Gen2Count) * direction;
			}

			internal int CompareGen1Count(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen1Count - right.Gen1Count) * direction;
			}

			internal int CompareGen0Count(TypeStatistics left, TypeStatistics right)
			{
				return Math.Sign(left.Gen0Count - right.Gen0Count) * direction;
			}
		}

		sealed partial class CaptureClosure
		{
			/// <summary>
			/// Groups the options, owner view, progress info, capture process, completion flags and
			/// file paths of one capture run in one object, so they travel together.
			/// </summary>
			public Pelreza.RuntimeAnalyzer.Options Options;

			public AllocationStacksView Owner;

			public Pelreza.RuntimeAnalyzer.RtaProgressInfo ProgressInfo;

			public bool RootsCaptured;

			public System.Diagnostics.Process CaptureProcess;

			public string OutputPath;

			public bool Completed;

			public string BasePath;

			public string ManagedObjectsPath;

			public string ManagedObjectsIndexPath;

			public string ObjectRootsPath;
		}
	}
}
