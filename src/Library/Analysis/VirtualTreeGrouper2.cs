/*
 * Builds the grouped view of profiling call-tree rows for a VirtualTree control under one
 * synthetic "<All Visible Rows>" root node. ApplyGrouping empties that root and the shared header
 * table and suspends tree updates. It then routes the rows either through per-thread headers
 * (GroupByThread feeding GroupThreadChildren) or straight under the root (GroupWithoutThreads),
 * and can then layer namespace and class headers on top. Every header is a synthetic node whose
 * FunctionInfo gets a fresh id from a static counter, and each header accumulates totals by
 * merging every row that passes through it. Context and TokenSource are read without null checks,
 * so both must be set before ApplyGrouping is called, and cancellation surfaces as
 * OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.Engine;
using System.Threading;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Analysis
{
  internal sealed class VirtualTreeGrouper2
  {
    /// <summary>
    /// Stores the tree and builds the root header, while Context and TokenSource stay null until
    /// they are set through their internal setters.
    /// </summary>
    public VirtualTreeGrouper2(VirtualTree tree)
    {
      this.tree = tree;
      VirtualTreeGrouper2.CreateAllVisibleRowsNode(out this.allVisibleRowsNode);
    }

    /// <summary>
    /// FinishGrouping passes the backing field by ref, so the reference returned here may differ
    /// after an ApplyGrouping call and should be read afresh each time.
    /// </summary>
    public SpareNodeStub AllVisibleRowsNode
    {
      get
      {
        return this.allVisibleRowsNode;
      }
    }

    public IAnalysisContext Context
    {
      get
      {
        return this.context;
      }
      internal set
      {
        this.context = value;
      }
    }

    public CancellationTokenSource TokenSource
    {
      get
      {
        return this.tokenSource;
      }
      internal set
      {
        this.tokenSource = value;
      }
    }

    /// <summary>
    /// Argument nodes is the list of top-level rows; splitByThread groups by thread, groupByNamespace
    /// by namespace, groupByClass by class, and mergeEqual merges rows into headers rather than
    /// attaching them. A null list leaves the tree untouched.
    /// </summary>
    public void ApplyGrouping(List<CallTreeNode2> nodes, bool splitByThread, bool groupByNamespace, bool groupByClass, bool mergeEqual)
    {
      if (nodes == null)
      {
        return;
      }
      // rootNode and the field refer to the same node at this point, so every pass below fills the
      // root in place.
      SpareNodeStub rootNode = this.allVisibleRowsNode;
      // A fresh root has no Children list yet, hence the null check, and clearing groupNodes stops
      // headers built by an earlier call from being found again.
      if (this.allVisibleRowsNode.Children != null)
      {
        this.allVisibleRowsNode.Children.Clear();
      }
      this.groupNodes.Clear();
      // Updates and layout are suspended before any node changes so the control does not redraw
      // per row, and the finally block resumes both even on cancellation.
      this.tree.SuspendDataUpdate();
      this.tree.SuspendLayout();
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Applying grouping...");
      try
      {
        this.groupingRoot = rootNode;
        // With a thread split, namespace grouping runs inside GroupByThread once per thread
        // header, and without it, namespace grouping runs once over the whole root after all rows
        // are placed.
        if (splitByThread)
        {
          this.GroupByThread(nodes, splitByThread, groupByNamespace, groupByClass, mergeEqual);
        }
        else
        {
          this.GroupWithoutThreads(nodes, groupByNamespace, groupByClass, mergeEqual, rootNode);
          if (groupByNamespace)
          {
            this.GroupByNamespace(rootNode, splitByThread, groupByClass, mergeEqual, true);
          }
        }
        // FinishGrouping is skipped when an exception escapes, so a cancelled run leaves the root
        // holding whatever rows were added before the cancellation.
        this.FinishGrouping();
      }
      finally
      {
        rtaProgressInfo.Finish();
        this.tree.ResumeDataUpdate();
        this.tree.ResumeLayout();
      }
    }

    /// <summary>
    /// Walks a thread's rows and hangs each under thread header target, under a class header, or
    /// recurses into rows that have no locator.
    /// </summary>
    private void GroupThreadChildren(List<CallTreeNode2> nodes, bool groupByNamespace, bool groupByClass, bool mergeEqual, ThreadTreeNode target)
    {
      using (List<CallTreeNode2>.Enumerator enumerator = nodes.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CallTreeNode2 node = enumerator.Current;
          // Cancellation is checked once per row, and the exception propagates out through
          // ApplyGrouping.
          if (this.TokenSource.IsCancellationRequested)
          {
            throw new OperationCanceledException();
          }
          if (node.LocatorInfo == null)
          {
            // This assigns to the caller's row itself, so the missing locator stays set after
            // grouping ends.
            node.LocatorInfo = LocatorInfo.NativeCode;
          }
          ThreadNodeWrapper wrapper = new ThreadNodeWrapper(node, true);
          // With class-only grouping the row goes under a class header, with no grouping it is
          // attached or merged directly, and with namespace grouping it is only parented to target
          // so GroupByNamespace can redistribute it afterwards.
          if (!groupByNamespace && groupByClass)
          {
            string classKey = VirtualTreeGrouper2.GetClassKey(wrapper);
            // Parent is assigned here as well, which also covers a header that was found in
            // groupNodes instead of being created.
            this.GetClassNode(target, wrapper, classKey, true, true, mergeEqual, true).Parent = target;
          }
          else if (!groupByNamespace)
          {
            if (wrapper.LocatorInfo != null)
            {
              VirtualTreeGrouper2.AttachNode(mergeEqual, target, wrapper);
            }
            else
            {
              this.GroupThreadChildren(node.Children, groupByNamespace, groupByClass, mergeEqual, target);
            }
          }
          else
          {
            wrapper.Parent = target;
          }
        }
      }
    }

    /// <summary>
    /// Builds "Namespace.ClassName" with placeholders for missing parts; for example, namespace
    /// "A.B" and class "C" give "A.B.C", and both missing give "no_namespace.no_classname".
    /// </summary>
    private static string GetClassKey(ThreadNodeWrapper wrapper)
    {
      string key = wrapper.LocatorInfo?.FunctionInfo?.Namespace;
      if (string.IsNullOrEmpty(key))
      {
        key = "no_namespace";
      }
      key += ".";
      string className = wrapper.LocatorInfo?.FunctionInfo?.ClassName;
      if (string.IsNullOrEmpty(className))
      {
        className = "no_classname";
      }
      key += className;
      return key;
    }

    /// <summary>
    /// Groups the top-level rows straight under target with no thread headers, reporting one progress
    /// step per row.
    /// </summary>
    private void GroupWithoutThreads(List<CallTreeNode2> nodes, bool groupByNamespace, bool groupByClass, bool mergeEqual, ThreadTreeNode target)
    {
      int rowCount = 0;
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Threadless Grouping");
      // Each row below adds one step, so the bar reaches TotalCount once every row is processed.
      rtaProgressInfo.TotalCount = nodes.Count;
      try
      {
        using (List<CallTreeNode2>.Enumerator enumerator = nodes.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CallTreeNode2 node = enumerator.Current;
            if (this.TokenSource.IsCancellationRequested)
            {
              throw new OperationCanceledException();
            }
            rowCount++;
            ThreadNodeWrapper wrapper = new ThreadNodeWrapper(node, true);
            if (!groupByNamespace && groupByClass)
            {
              string classKey = VirtualTreeGrouper2.GetClassKey(wrapper);
              // On first use GetClassNode creates the header and parents it to target, and on
              // every call it merges this row's totals into it.
              CallTreeNode2 classNode = this.GetClassNode(target, wrapper, classKey, true, true, mergeEqual, true);
            }
            else if (!groupByNamespace)
            {
              VirtualTreeGrouper2.AttachNode(mergeEqual, target, wrapper);
            }
            else
            {
              // In the namespace case the wrapper is added straight to the Children list, which is
              // created when absent, and GroupByNamespace later moves it under namespace headers.
              if (target.Children == null)
              {
                target.Children = new List<CallTreeNode2>();
              }
              target.Children.Add(wrapper);
            }
            rtaProgressInfo.Increment(1L);
          }
        }
      }
      finally
      {
        rtaProgressInfo.Finish();
      }
    }

    /// <summary>
    /// When merge is set, node is merged into target; otherwise node is attached under target, but
    /// only if it has a locator, so rows without one are dropped.
    /// </summary>
    private static void AttachNode(bool merge, CallTreeNode2 target, ThreadNodeWrapper node)
    {
      if (merge)
      {
        target.Merge(node);
        return;
      }
      if (node.LocatorInfo != null)
      {
        node.Parent = target;
      }
    }

    /// <summary>
    /// For each top-level row this finds or creates a header for its ThreadId, hangs it under the
    /// root, merges the row's totals into it and groups the row's contents beneath it.
    /// </summary>
    private void GroupByThread(List<CallTreeNode2> nodes, bool splitByThread, bool groupByNamespace, bool groupByClass, bool mergeEqual)
    {
      // The table is shared by all rows, so rows with the same thread id reuse one header.
      HashtableEx<long, CallTreeNode2> threadNodes = new HashtableEx<long, CallTreeNode2>();
      using (List<CallTreeNode2>.Enumerator enumerator = nodes.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CallTreeNode2 node = enumerator.Current;
          if (this.TokenSource.IsCancellationRequested)
          {
            throw new OperationCanceledException();
          }
          // A missing key is treated as a null entry, which sends the row into header creation.
          object entry = threadNodes[node.ThreadId];
          ThreadTreeNode threadNode = ((entry != null) ? entry : null) as ThreadTreeNode;
          if (threadNode == null)
          {
            string functionName = string.Format("<Thread {0}>", node.ThreadId);
            // ThreadId 7 gives "<Thread 7>", while id 0 gives "<All Threads Merged>".
            if (node.ThreadId == 0L)
            {
              functionName = "<All Threads Merged>";
            }
            else
            {
              functionName = string.Format("<Thread {0}>", node.ThreadId);
            }
            FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo(functionName);
            // The header is a RootProfileView whose locator uses the new function id, and its
            // FunctionInfo is attached after construction so the label can be shown.
            threadNode = new RootProfileView
            {
              LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
            };
            threadNode.LocatorInfo.FunctionInfo = functionInfo;
            threadNodes[node.ThreadId] = threadNode;
          }
          // Parent is set only when the header is first used, so later rows of the same thread do
          // not re-attach it.
          if (threadNode.Parent == null)
          {
            threadNode.Parent = this.allVisibleRowsNode;
          }
          // The totals of every row with this ThreadId accumulate in one header.
          threadNode.Merge(node, false, false, false, null, null);
          // For a row with a locator, a clone of its subtree goes under the header and the row
          // itself is also passed to GroupThreadChildren, whereas a row without a locator
          // contributes only its children.
          if (node.LocatorInfo != null)
          {
            node.CloneTree(false, false, null, null).Parent = threadNode;
            // The table is cleared before each row's pass, so class headers created for earlier
            // rows are not found again.
            this.groupNodes.Clear();
            this.GroupThreadChildren(new List<CallTreeNode2> { node }, groupByNamespace, groupByClass, mergeEqual, threadNode);
          }
          else
          {
            this.groupNodes.Clear();
            this.GroupThreadChildren(node.Children, groupByNamespace, groupByClass, mergeEqual, threadNode);
          }
          // Namespace grouping reruns on the thread header after every row, each time regrouping
          // whatever children the header holds at that moment.
          if (groupByNamespace)
          {
            this.GroupByNamespace(threadNode, splitByThread, groupByClass, mergeEqual, true);
          }
        }
      }
    }

    /// <summary>
    /// Detaches parent's children and re-inserts them beneath a chain of namespace headers, one per
    /// namespace part. Rows with no locator are not re-added.
    /// </summary>
    private void GroupByNamespace(CallTreeNode2 parent, bool splitByThread, bool groupByClass, bool mergeEqual, bool reserved)
    {
      if (this.TokenSource.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }
      if (parent.Children == null)
      {
        return;
      }
      // The children are copied before Clear because the loop below re-parents nodes into parent,
      // and iterating the live list while it changes would fail.
      List<CallTreeNode2> children = new List<CallTreeNode2>(parent.Children);
      parent.Children.Clear();
      this.groupNodes.Clear();
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Applying Namespace Grouping");
      try
      {
        rtaProgressInfo.TotalCount = children.Count;
        using (List<CallTreeNode2>.Enumerator enumerator = children.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CallTreeNode2 node = enumerator.Current;
            if (this.TokenSource.IsCancellationRequested)
            {
              throw new OperationCanceledException();
            }
            // For example, NamespaceParts ["System","IO"] produce <System> under parent and <IO>
            // under <System>, with the row attached to <IO>, or to a class header under <IO> when
            // grouping by class.
            string[] parts = null;
            if (node.LocatorInfo != null)
            {
              if (node.LocatorInfo.FunctionInfo != null)
              {
                parts = node.LocatorInfo.FunctionInfo.NamespaceParts;
              }
              else
              {
                // A row whose locator has no FunctionInfo is filed under a single "unknown"
                // header.
                parts = new string[] { "unknown" };
              }
              CallTreeNode2 current = parent;
              for (int i = 0; i < parts.Length; i++)
              {
                string part = parts[i];
                bool isLast = i == parts.Length - 1;
                bool byClass = groupByClass;
                // Only the last part attaches the row, and only when class grouping is off, so
                // intermediate headers gain totals but no leaf.
                current = this.GetNamespaceNode(current, node, part, !byClass && isLast, splitByThread, mergeEqual, reserved);
                if (isLast && byClass)
                {
                  // Unlike GetClassKey, this key uses no placeholders, so a missing namespace
                  // yields a key that starts with ".".
                  string key = node.LocatorInfo?.FunctionInfo?.Namespace + "." + node.LocatorInfo?.FunctionInfo?.ClassName;
                  this.GetClassNode(current, node, key, true, splitByThread, mergeEqual, reserved);
                }
              }
              // Rows without a locator are skipped without an increment, so the bar can stop short
              // of TotalCount.
              rtaProgressInfo.Increment(1L);
            }
          }
        }
      }
      finally
      {
        rtaProgressInfo.Finish();
      }
    }

    /// <summary>
    /// Returns the header for namespace part name, creating it under parent on first use, and adds
    /// node's totals into it each time it is called.
    /// </summary>
    private CallTreeNode2 GetNamespaceNode(CallTreeNode2 parent, CallTreeNode2 node, string name, bool addLeaf, bool unusedFlag, bool mergeEqual, bool reserved)
    {
      // Keys combine the parent's id with the part, so equal part names under different parents
      // resolve to different headers.
      string key = parent.LocatorInfo?.FunctionInfo?.FunctionId + ":" + name;
      CallTreeNode2 groupNode = this.groupNodes[key];
      if (groupNode == null)
      {
        // The header is labelled "<part>" and gets a fresh function id, so its own children's
        // keys, for example "5:IO" under a parent with id 5, cannot collide with keys under
        // another header.
        groupNode = new ReferenceNodeStub();
        FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<" + name + ">");
        groupNode.LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
        {
          FunctionInfo = functionInfo
        };
        this.groupNodes[key] = groupNode;
        groupNode.Parent = parent;
      }
      // Merge runs on every call, not only on creation, so an intermediate header sums all rows in
      // its namespace subtree.
      groupNode.Merge(node, false, false, false, null, null);
      if (addLeaf)
      {
        ThreadNodeWrapper wrapper = new ThreadNodeWrapper(node, true);
        VirtualTreeGrouper2.AttachNode(mergeEqual, groupNode, wrapper);
      }
      return groupNode;
    }

    /// <summary>
    /// Class headers are keyed by name alone, so within one pass the same class under two parents
    /// shares the header created under the first parent.
    /// </summary>
    private CallTreeNode2 GetClassNode(CallTreeNode2 parent, CallTreeNode2 node, string name, bool addLeaf, bool unusedFlag, bool mergeEqual, bool reserved)
    {
      CallTreeNode2 groupNode = this.groupNodes[name];
      if (groupNode == null)
      {
        groupNode = new SourceNodeStub();
        FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<" + name + ">");
        LocatorInfo locatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
        {
          FunctionInfo = functionInfo
        };
        groupNode.LocatorInfo = locatorInfo;
        groupNode.Parent = parent;
        this.groupNodes[name] = groupNode;
        if (node.LocatorInfo == null)
        {
          // This assigns to the caller's row, and only when its class header is first created.
          node.LocatorInfo = locatorInfo;
        }
      }
      groupNode.Merge(node, false, false, false, null, null);
      if (addLeaf)
      {
        ThreadNodeWrapper wrapper = new ThreadNodeWrapper(node, true);
        VirtualTreeGrouper2.AttachNode(mergeEqual, groupNode, wrapper);
      }
      return groupNode;
    }

    /// <summary>
    /// This runs after all passes have filled the root, and groupingRoot is the root itself in
    /// every call from ApplyGrouping.
    /// </summary>
    private void FinishGrouping()
    {
      this.allVisibleRowsNode.Parent = this.rootParent;
      // The field is passed by ref, so MergeLeavesInto can replace the root that
      // AllVisibleRowsNode returns.
      this.groupingRoot.MergeLeavesInto(ref this.allVisibleRowsNode);
    }

    private static void CreateAllVisibleRowsNode(out SpareNodeStub root)
    {
      root = new SpareNodeStub();
      FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<All Visible Rows>");
      root.LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
      {
        FunctionInfo = functionInfo
      };
    }

    private static FunctionInfo CreateFunctionInfo(string name)
    {
      // Interlocked keeps ids distinct even when several instances create headers at once, because
      // the counter is static.
      long incrementedId = Interlocked.Increment(ref VirtualTreeGrouper2.nextFunctionId);
      return new FunctionInfo(new MemberFunctionInfo(name, false, 0L, 0L, 0))
      {
        FunctionId = VirtualTreeGrouper2.nextFunctionId
      };
    }

    private readonly VirtualTree tree;

    /// <summary>
    /// This is the subtree FinishGrouping merges leaves from, set at the start of each
    /// ApplyGrouping.
    /// </summary>
    private CallTreeNode2 groupingRoot;

    private SpareNodeStub allVisibleRowsNode;

    private IAnalysisContext context;

    private CancellationTokenSource tokenSource;

    /// <summary>
    /// Header lookup for the current pass, keyed by class name or by "parentId:part" for namespace
    /// headers.
    /// </summary>
    private readonly HashtableEx<string, CallTreeNode2> groupNodes = new HashtableEx<string, CallTreeNode2>();

    /// <summary>
    /// Placeholder parent given to the root in FinishGrouping.
    /// </summary>
    private readonly CallTreeNode2 rootParent = new CallTreeNode2(0L);

    /// <summary>
    /// This counter is shared by every instance and advanced once per synthetic header.
    /// </summary>
    private static long nextFunctionId = 8358680908399640576L;
  }
}
