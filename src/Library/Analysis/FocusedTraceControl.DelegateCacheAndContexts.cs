/*
 * Holds the small helper objects that a focused trace view hands to LINQ queries, tree builders,
 * background work and sorting. DelegateCache supplies getters and predicates, and merges
 * per-thread performance records that share a function ID into one record per function.
 * RefreshContext and ChildrenLoadContext carry state into background callbacks, and each sets
 * isDone after its work ends, even when that work throws. RootBuildContext, ChildBuildContext and
 * ThreadBuildContext filter nodes by function ID and by average time per call before attaching
 * them to a parent. RecordComparer gives per-column comparisons whose sign Direction flips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
  internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, IDisposable, INotifyPropertyChanged
  {
    private sealed partial class DelegateCache
    {
      internal bool IsTreeNotNull(VirtualTreeEx tree)
      {
        return tree != null;
      }

      internal long CountNodes(CallTreeNode2 node)
      {
        return node.CountNodes();
      }

      internal bool HasPerformanceRoot(ThreadInfo thread)
      {
        return thread.ThreadPerformanceRoot != null;
      }

      internal CallTreeNode2 GetPerformanceRoot(ThreadInfo thread)
      {
        return thread.ThreadPerformanceRoot;
      }

      internal bool HasChildren(CallTreeNode2 node)
      {
        // Returns false for a null node, for null Children, and for an empty child sequence.
        return node?.Children?.Any() ?? false;
      }

      internal bool IsViewNotNull(ITimelineView view)
      {
        return view != null;
      }

      internal void ExportAndClear(ITimelineView view)
      {
        // Exports the data before the filters are cleared.
        view.ExportData();
        view.ClearFilters();
      }

      internal bool HasNodeCalls(CallTreeNode node)
      {
        return node.NumberOfCalls > 0L;
      }

      internal bool HasDataCalls(PerformanceData data)
      {
        return data.NumberOfCalls > 0L;
      }

      internal void EnableHighlighting(ProfileTreeBase tree)
      {
        tree.IsHighlightingActive = true;
      }

      internal void DisableHighlighting(ProfileTreeBase tree)
      {
        tree.IsHighlightingActive = false;
      }

      internal long GetFunctionId(PerformanceData data)
      {
        return data.FunctionID;
      }

      /// <summary>
      /// Sums every field of the records in one function's group, so a function seen on several
      /// threads becomes one record; ThreadID is set to zero because the result spans threads. Each
      /// selector field is filled with a getter of Instance on first use and reused after that. For
      /// example, key 42 with own times 10 and 5 gives FunctionID 42 and ClockOwnTime 15.
      /// </summary>
      internal PerformanceData MergeGroup(IGrouping<long, PerformanceData> group)
      {
        return new PerformanceData
        {
          ThreadID = 0L,
          FunctionID = group.Key,
          ClockOwnTime = group.Sum(TotalTimeSelector ?? (TotalTimeSelector = Instance.GetClockOwnTime)),
          FocusAddedClockTime = group.Sum(CallCountSelector ?? (CallCountSelector = Instance.GetFocusAddedClockTime)),
          ClockTotalTime = group.Sum(RecursiveCallCountSelector ?? (RecursiveCallCountSelector = Instance.GetClockTotalTime)),
          NumberOfCalls = group.Sum(OwnClockSelector ?? (OwnClockSelector = Instance.GetNumberOfCalls)),
          RecursiveNumberOfCalls = group.Sum(TotalClockSelector ?? (TotalClockSelector = Instance.GetRecursiveNumberOfCalls))
        };
      }

      internal long GetClockOwnTime(PerformanceData data)
      {
        return data.ClockOwnTime;
      }

      internal long GetFocusAddedClockTime(PerformanceData data)
      {
        return data.FocusAddedClockTime;
      }

      internal long GetClockTotalTime(PerformanceData data)
      {
        return data.ClockTotalTime;
      }

      internal long GetNumberOfCalls(PerformanceData data)
      {
        return data.NumberOfCalls;
      }

      internal long GetRecursiveNumberOfCalls(PerformanceData data)
      {
        return data.RecursiveNumberOfCalls;
      }

      internal long GetThreadId(PerformanceData data)
      {
        return data.ThreadID;
      }

      internal long GetGroupKey(IGrouping<long, PerformanceData> group)
      {
        return group.Key;
      }

      internal ProfileFilterProfileFilterEntry CreateModuleFilterEntry(string module)
      {
        // Builds an included filter entry whose pattern is the module name followed by "!"; for
        // example, "core" gives "core!".
        return new ProfileFilterProfileFilterEntry { Included = true, FunctionPattern = module + "!" };
      }

      internal long GetAverageTotalTime(PerformanceData data)
      {
        // Integer division truncates, so a total of 10 over 3 calls gives 3.
        return data.ClockTotalTime / data.NumberOfCalls;
      }

      internal long NumberOfCallsKey(PerformanceData data)
      {
        return data.NumberOfCalls;
      }

      internal long NumberOfCallsValue(PerformanceData data)
      {
        return data.NumberOfCalls;
      }

      internal long ClockOwnTimeKey(PerformanceData data)
      {
        return data.ClockOwnTime;
      }

      internal long ClockOwnTimeValue(PerformanceData data)
      {
        return data.ClockOwnTime;
      }

      /// <summary>
      /// Adds a trailing "*" only when one is missing, so "Foo" gives "Foo*" and "Foo*" stays as it
      /// is.
      /// </summary>
      internal string EnsureWildcardSuffix(string pattern)
      {
        if (!pattern.EndsWith("*"))
        {
          return pattern + "*";
        }
        return pattern;
      }
    }

    private sealed class FocusValidator
    {
      public string pattern;

      internal bool Matches(string value)
      {
        // A null value never matches, so Utility.IsMatch is only called with a string.
        if (value != null)
        {
          return Utility.IsMatch(value, pattern);
        }
        return false;
      }
    }

    private sealed class ShowByThreadSetter
    {
      public bool showByThread;

      internal void Apply(ProfileTreeBase tree)
      {
        tree.SetShowByThread(showByThread);
      }
    }

    private sealed class RefreshContext
    {
      /// <summary>
      /// Shared between the caller and the background callbacks below; the callbacks write
      /// filteredRoot, callers, callees and isDone, and the caller reads them.
      /// </summary>
      public CallTreeNode2 sourceRoot;
      public RtaProgressInfo progress;
      public FocusedTraceControl Owner;
      public CallTreeNode selectedNode;
      public CallTreeNode2 filteredRoot;
      public Action action;
      public bool isDone;
      public List<CallTreeNode2> callers;
      public List<CallTreeNode2> callees;

      internal void FilterRoot()
      {
        filteredRoot = sourceRoot.FilterFocused(progress);
      }

      /// <summary>
      /// The object parameter fits a callback signature such as WaitCallback and is not used.
      /// Exceptions from the action are swallowed so that isDone is still set and a caller waiting
      /// on it can stop waiting.
      /// </summary>
      internal void InvokeRefreshAction(object state)
      {
        try
        {
          action();
        }
        catch
        {
        }
        isDone = true;
      }

      internal void CalculateContributors()
      {
        // Fills callers and callees for the selected node's LocatorInfo through the owner's
        // contribution calculator.
        Owner.contributionCalculator.Analyze(selectedNode.LocatorInfo, out callers, out callees, true);
      }

      internal void InvokeContributorAction(object state)
      {
        try
        {
          action();
        }
        catch
        {
        }
        isDone = true;
      }
    }

    private sealed class ContributorContext
    {
      public ThreadSummaryNode2 threadNode;
      public FocusedTraceControl.RefreshContext refreshContext;

      internal void AddThreadChild(CallTreeNode2 node)
      {
        // Attaches a clone of the node rather than the node itself, so the source tree stays
        // unchanged. Its own time and call count are added to the thread summary's totals.
        node.CloneTree(true, true, refreshContext.progress, null).Parent = threadNode;
        threadNode.ownTime += node.ownTime;
        threadNode.numberOfCalls += node.numberOfCalls;
      }
    }

    private sealed class RootLookup
    {
      public CallTreeNode selectedNode;

      /// <summary>
      /// Compares the node's thread with the selected node's thread; when selectedNode is null, the
      /// comparison is with null and gives false.
      /// </summary>
      internal bool MatchesThread(CallTreeNode2 node)
      {
        return node.ThreadId.Equals(selectedNode?.ThreadId);
      }
    }

    private sealed class NodeCountLookup
    {
      public CallTreeNode selectedNode;

      internal bool MatchesThread(ThreadInfo thread)
      {
        return thread.ThreadId.Equals(selectedNode?.ThreadId);
      }
    }

    private sealed class ExpandClosure
    {
      public VirtualTreeEx tree;
      public bool isActive;

      /// <summary>
      /// Adds the column to the tree if it is missing. Any column whose name contains "Percent" is
      /// switched off whatever isActive says, and every other column follows isActive.
      /// </summary>
      internal void ActivateColumn(Column column)
      {
        if (!((VirtualTree)tree).Columns.Contains(column))
        {
          ((VirtualTree)tree).Columns.Add(column);
        }
        if (column.Name.Contains("Percent"))
        {
          column.Active = false;
          return;
        }
        column.Active = isActive;
      }
    }

    private sealed class ColumnMatcher
    {
      public string columnName;

      internal bool Matches(Column column)
      {
        // Removing "Delta" lets a delta column match its base column; for example,
        // "ClockTimeOwnDelta" matches "ClockTimeOwn".
        return column.Name.Replace("Delta", "") == columnName;
      }
    }

    private sealed class ChildrenLoadContext
    {
      public FocusedTraceControl Owner;
      public CallTreeNode root;
      public bool isDone;

      /// <summary>
      /// Builds the tree in the background. If building throws, root keeps its previous value,
      /// usually null, and isDone is still set so the caller can stop waiting.
      /// </summary>
      internal void BuildTree(object state)
      {
        try
        {
          root = Owner.BuildPerformanceTree(null);
        }
        catch
        {
        }
        isDone = true;
      }
    }

    private sealed class RootBuildContext
    {
      public FocusedTraceControl Owner;
      public double Threshold;
      public Func<CallTreeNode, bool> nodeFilter;

      /// <summary>
      /// A null matchingFunctionIds means no function filter is active, and every node passes.
      /// </summary>
      internal bool IsMatchingRootFunction(CallTreeNode node)
      {
        if (Owner.matchingFunctionIds != null)
        {
          return Owner.matchingFunctionIds.Contains(node.FunctionId);
        }
        return true;
      }

      /// <summary>
      /// Applies the same test as IsMatchingRootFunction, used here for child nodes.
      /// </summary>
      internal bool IsMatchingChildFunction(CallTreeNode node)
      {
        if (Owner.matchingFunctionIds != null)
        {
          return Owner.matchingFunctionIds.Contains(node.FunctionId);
        }
        return true;
      }
    }

    private sealed class ChildBuildContext
    {
      public CallTreeNode parent;
      public FocusedTraceControl.RootBuildContext rootContext;

      /// <summary>
      /// When tiny methods are not hidden, every node is added. Otherwise a node is kept only if
      /// its average total time per call is above Threshold. For example, 1000 over 4 calls gives
      /// 250, which is kept when Threshold is 100. The calls &gt; 0 test comes first, so a node
      /// with no calls is dropped before any division by zero.
      /// </summary>
      internal void AddFilteredChild(CallTreeNode node)
      {
        if (!rootContext.Owner.host.Options.PerformanceHideTinyMethods)
        {
          parent.AddChild(node);
          return;
        }
        if (node.NumberOfCalls > 0L && node.ClockTimeTotal / node.NumberOfCalls > rootContext.Threshold)
        {
          parent.AddChild(node);
        }
      }
    }

    private sealed class ThreadBuildContext
    {
      public CallTreeNode threadNode;
      public FocusedTraceControl.RootBuildContext rootContext;

      /// <summary>
      /// Uses the same tiny-method rule as ChildBuildContext. It also adds the node's total time,
      /// own time, calls and recursive calls to the thread node, so the thread row shows the sum of
      /// its accepted children.
      /// </summary>
      internal void AddToThread(CallTreeNode node)
      {
        bool hideTinyMethods = rootContext.Owner.host.Options.PerformanceHideTinyMethods;
        if (!hideTinyMethods || (node.NumberOfCalls > 0L && node.ClockTimeTotal / node.NumberOfCalls > rootContext.Threshold))
        {
          threadNode.AddChild(node);
          threadNode.ClockTimeTotal += node.ClockTimeTotal;
          threadNode.ClockTimeOwn += node.ClockTimeOwn;
          threadNode.NumberOfCalls += node.NumberOfCalls;
          threadNode.RecursiveCalls += node.RecursiveCalls;
        }
      }
    }

    private sealed partial class RecordComparer
    {
      /// <summary>
      /// Multiplies each sign, so 1 keeps the natural order and -1 reverses it.
      /// </summary>
      public int Direction;
      public FocusedTraceControl Owner;

      internal int CompareNumberOfCalls(CallTreeNode x, CallTreeNode y)
      {
        return Math.Sign(x.NumberOfCalls - y.NumberOfCalls) * Direction;
      }

      /// <summary>
      /// Sorts by the raw call count, exactly as CompareNumberOfCalls does.
      /// </summary>
      internal int CompareNumberOfCallsShare(CallTreeNode x, CallTreeNode y)
      {
        return Math.Sign(x.NumberOfCalls - y.NumberOfCalls) * Direction;
      }

      internal int CompareRecursiveCalls(CallTreeNode x, CallTreeNode y)
      {
        return Math.Sign(x.RecursiveCalls - y.RecursiveCalls) * Direction;
      }

      /// <summary>
      /// Looks up the ThreadInfo of each node in the host's thread list and orders by Rank. When
      /// either lookup finds nothing, or both ranks are equal, it falls back to comparing the raw
      /// thread IDs.
      /// </summary>
      internal int CompareThreads(CallTreeNode x, CallTreeNode y)
      {
        FocusedTraceControl.ThreadMatchFilter filter = new FocusedTraceControl.ThreadMatchFilter();
        filter.FirstThread = x;
        filter.SecondThread = y;
        ThreadInfo firstThread = Owner.host.ThreadList.FirstOrDefault(filter.MatchesFirstThread);
        ThreadInfo secondThread = Owner.host.ThreadList.FirstOrDefault(filter.MatchesSecondThread);
        if (firstThread == null || secondThread == null || firstThread.Rank == secondThread.Rank)
        {
          return Math.Sign(filter.FirstThread.ThreadId - filter.SecondThread.ThreadId) * Direction;
        }
        return Math.Sign(firstThread.Rank - secondThread.Rank) * Direction;
      }

      /// <summary>
      /// Equal own times are broken by total time, giving a stable order among ties.
      /// </summary>
      internal int CompareClockTimeOwn(CallTreeNode x, CallTreeNode y)
      {
        long difference = x.ClockTimeOwn - y.ClockTimeOwn;
        if (difference == 0L)
        {
          return Math.Sign(x.ClockTimeTotal - y.ClockTimeTotal) * Direction;
        }
        return Math.Sign(difference * Direction);
      }

      /// <summary>
      /// Sorts by the own-time delta first, with ties broken by the total-time delta.
      /// </summary>
      internal int CompareDeltaClockTime(CallTreeNode x, CallTreeNode y)
      {
        long difference = x.ClockTimeOwnDelta - y.ClockTimeOwnDelta;
        if (difference == 0L)
        {
          return Math.Sign(x.ClockTimeTotalDelta - y.ClockTimeTotalDelta) * Direction;
        }
        return Math.Sign(difference * Direction);
      }

      /// <summary>
      /// Equal averages are broken by own time.
      /// </summary>
      internal int CompareClockTimeAverage(CallTreeNode x, CallTreeNode y)
      {
        long difference = x.AverageClockTime - y.AverageClockTime;
        if (difference == 0L)
        {
          return Math.Sign(x.ClockTimeOwn - y.ClockTimeOwn) * Direction;
        }
        return Math.Sign(difference * Direction);
      }

      /// <summary>
      /// Equal totals are broken by own time.
      /// </summary>
      internal int CompareClockTimeTotal(CallTreeNode x, CallTreeNode y)
      {
        long difference = x.ClockTimeTotal - y.ClockTimeTotal;
        if (difference == 0L)
        {
          return Math.Sign(x.ClockTimeOwn - y.ClockTimeOwn) * Direction;
        }
        return Math.Sign(difference * Direction);
      }
    }
  }
}
