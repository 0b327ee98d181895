using System;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.Engine;
using System.Threading;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Analysis
{
  /// <summary>
  /// Regroups call-tree rows under one shared "All Visible Rows" root, by thread, namespace and
  /// class. Header rows are looked up by key in groupNodes, so one key yields one header per pass.
  /// </summary>
  internal sealed class VirtualTreeGrouper2
  {
    public VirtualTreeGrouper2(VirtualTree tree)
    {
      this.tree = tree;
      VirtualTreeGrouper2.CreateAllVisibleRowsNode(out this.allVisibleRowsNode);
    }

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
    /// Argument e is the list of top-level rows; m groups by thread, p by namespace, s merges rows
    /// into headers rather than attaching them, and v is passed through. A null list leaves the
    /// tree untouched.
    /// </summary>
    public void ApplyGrouping(List<CallTreeNode2> e, bool m, bool p, bool s, bool v)
    {
      if (e == null)
      {
        return;
      }
      SpareNodeStub rootNode = this.allVisibleRowsNode;
      // Children may still be null before the first grouping, so it is cleared only when present.
      if (this.allVisibleRowsNode.Children != null)
      {
        this.allVisibleRowsNode.Children.Clear();
      }
      // Header keys from a previous pass must not be reused, or new rows would land under detached
      // headers.
      this.groupNodes.Clear();
      // Updates and layout stay suspended while the tree is rebuilt, and the finally block resumes
      // them even when cancellation throws.
      this.tree.SuspendDataUpdate();
      this.tree.SuspendLayout();
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Applying grouping...");
      try
      {
        this.groupingRoot = rootNode;
        if (m)
        {
          this.GroupByThread(e, m, p, s, v);
        }
        else
        {
          this.GroupWithoutThreads(e, p, s, v, rootNode);
          if (p)
          {
            this.GroupByNamespace(rootNode, m, s, v, true);
          }
        }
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
    /// Walks a thread's rows and hangs each under thread header v, under a class header, or
    /// recurses into rows that have no locator.
    /// </summary>
    private void GroupThreadChildren(List<CallTreeNode2> e, bool m, bool p, bool s, ThreadTreeNode v)
    {
      using (List<CallTreeNode2>.Enumerator enumerator = e.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CallTreeNode2 node = enumerator.Current;
          // Cancellation surfaces as OperationCanceledException, which escapes ApplyGrouping after
          // its cleanup runs.
          if (this.TokenSource.IsCancellationRequested)
          {
            throw new OperationCanceledException();
          }
          // Rows without a locator are marked as native code so that class keys and headers can
          // still be built for them.
          if (node.LocatorInfo == null)
          {
            node.LocatorInfo = LocatorInfo.NativeCode;
          }
          ThreadNodeWrapper node2 = new ThreadNodeWrapper(node, true);
          if (!m && p)
          {
            string classKey = VirtualTreeGrouper2.GetClassKey(node2);
            this.GetClassNode(v, node2, classKey, true, true, s, true).Parent = v;
          }
          else if (!m)
          {
            if (node2.LocatorInfo != null)
            {
              VirtualTreeGrouper2.AttachNode(s, v, node2);
            }
            else
            {
              this.GroupThreadChildren(node.Children, m, p, s, v);
            }
          }
          else
          {
            node2.Parent = v;
          }
        }
      }
    }

    /// <summary>
    /// Builds the class key from namespace and class name, falling back to placeholders when either
    /// is empty; for example, a missing namespace with class Foo gives "no_namespace.Foo".
    /// </summary>
    private static string GetClassKey(ThreadNodeWrapper wrapper)
    {
      string text = wrapper.LocatorInfo?.FunctionInfo?.Namespace;
      if (string.IsNullOrEmpty(text))
      {
        text = "no_namespace";
      }
      text += ".";
      string text2 = wrapper.LocatorInfo?.FunctionInfo?.ClassName;
      if (string.IsNullOrEmpty(text2))
      {
        text2 = "no_classname";
      }
      text += text2;
      return text;
    }

    /// <summary>
    /// Groups the top-level rows straight under v with no thread headers, reporting one progress
    /// step per row.
    /// </summary>
    private void GroupWithoutThreads(List<CallTreeNode2> e, bool m, bool p, bool s, ThreadTreeNode v)
    {
      int num = 0;
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Threadless Grouping");
      rtaProgressInfo.TotalCount = e.Count;
      try
      {
        using (List<CallTreeNode2>.Enumerator enumerator = e.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CallTreeNode2 node = enumerator.Current;
            if (this.TokenSource.IsCancellationRequested)
            {
              throw new OperationCanceledException();
            }
            num++;
            ThreadNodeWrapper wrapper = new ThreadNodeWrapper(node, true);
            if (!m && p)
            {
              string classKey = VirtualTreeGrouper2.GetClassKey(wrapper);
              CallTreeNode2 classNode = this.GetClassNode(v, wrapper, classKey, true, true, s, true);
            }
            else if (!m)
            {
              VirtualTreeGrouper2.AttachNode(s, v, wrapper);
            }
            else
            {
              if (v.Children == null)
              {
                v.Children = new List<CallTreeNode2>();
              }
              v.Children.Add(wrapper);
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
    /// When e is set, p is merged into m; otherwise p is attached under m, but only if it has a
    /// locator, so rows without one are dropped.
    /// </summary>
    private static void AttachNode(bool e, CallTreeNode2 m, ThreadNodeWrapper p)
    {
      if (e)
      {
        m.Merge(p);
        return;
      }
      if (p.LocatorInfo != null)
      {
        p.Parent = m;
      }
    }

    /// <summary>
    /// Builds one header per row's ThreadId under the shared root, merges the row's totals into it,
    /// then groups that row's children beneath it.
    /// </summary>
    private void GroupByThread(List<CallTreeNode2> e, bool m, bool p, bool s, bool v)
    {
      // The table is shared by all rows, so rows with the same thread id reuse one header.
      HashtableEx<long, CallTreeNode2> hashtableEx = new HashtableEx<long, CallTreeNode2>();
      using (List<CallTreeNode2>.Enumerator enumerator = e.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CallTreeNode2 node = enumerator.Current;
          if (this.TokenSource.IsCancellationRequested)
          {
            throw new OperationCanceledException();
          }
          object obj = hashtableEx[node.ThreadId];
          ThreadTreeNode threadNode = ((obj != null) ? obj : null) as ThreadTreeNode;
          if (threadNode == null)
          {
            string functionName = string.Format("<Thread {0}>", node.ThreadId);
            // ThreadId 0 stands for rows already merged across threads, so it gets its own label.
            if (node.ThreadId == 0L)
            {
              functionName = "<All Threads Merged>";
            }
            else
            {
              functionName = string.Format("<Thread {0}>", node.ThreadId);
            }
            FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo(functionName);
            threadNode = new RootProfileView
            {
              LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
            };
            threadNode.LocatorInfo.FunctionInfo = functionInfo;
            hashtableEx[node.ThreadId] = threadNode;
          }
          // The header is attached to the shared root only once, so repeated merges do not
          // re-parent it.
          if (threadNode.Parent == null)
          {
            threadNode.Parent = this.allVisibleRowsNode;
          }
          threadNode.Merge(node, false, false, false, null, null);
          if (node.LocatorInfo != null)
          {
            node.CloneTree(false, false, null, null).Parent = threadNode;
            this.groupNodes.Clear();
            this.GroupThreadChildren(new List<CallTreeNode2> { node }, p, s, v, threadNode);
          }
          else
          {
            // Class and namespace keys are cleared for each thread so that headers from one thread
            // are never reused under another.
            this.groupNodes.Clear();
            this.GroupThreadChildren(node.Children, p, s, v, threadNode);
          }
          if (p)
          {
            this.GroupByNamespace(threadNode, m, s, v, true);
          }
        }
      }
    }

    /// <summary>
    /// Detaches e's children and re-inserts them beneath a chain of namespace headers, one per
    /// namespace part. Rows with no locator are not re-added.
    /// </summary>
    private void GroupByNamespace(CallTreeNode2 e, bool m, bool p, bool s, bool v)
    {
      if (this.TokenSource.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }
      if (e.Children == null)
      {
        return;
      }
      // A copy is taken before Children is cleared so the loop does not enumerate a list it is
      // changing.
      List<CallTreeNode2> list = new List<CallTreeNode2>(e.Children);
      e.Children.Clear();
      this.groupNodes.Clear();
      RtaProgressInfo rtaProgressInfo = this.Context.UpdateProgressStart("Applying Namespace Grouping");
      try
      {
        rtaProgressInfo.TotalCount = list.Count;
        using (List<CallTreeNode2>.Enumerator enumerator = list.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CallTreeNode2 node = enumerator.Current;
            if (this.TokenSource.IsCancellationRequested)
            {
              throw new OperationCanceledException();
            }
            string[] array = null;
            if (node.LocatorInfo != null)
            {
              if (node.LocatorInfo.FunctionInfo != null)
              {
                array = node.LocatorInfo.FunctionInfo.NamespaceParts;
              }
              else
              {
                // A function with no FunctionInfo is filed under one "unknown" namespace level.
                array = new string[] { "unknown" };
              }
              CallTreeNode2 parent = e;
              for (int i = 0; i < array.Length; i++)
              {
                string text = array[i];
                bool flag = i == array.Length - 1;
                bool flag2 = p;
                // Only the last namespace part receives the row itself, and only when no class
                // header will be added below it.
                parent = this.GetNamespaceNode(parent, node, text, !flag2 && flag, m, s, v);
                if (flag && flag2)
                {
                  // If a namespace part is null, this key has empty segments, e.g. ".Foo", so it
                  // differs from the keys GetClassKey builds.
                  string text2 = node.LocatorInfo?.FunctionInfo?.Namespace + "." + node.LocatorInfo?.FunctionInfo?.ClassName;
                  this.GetClassNode(parent, node, text2, true, m, s, v);
                }
              }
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
    /// Returns the header for namespace part p, creating it under e on first use, and adds m's
    /// totals into it each time it is called.
    /// </summary>
    private CallTreeNode2 GetNamespaceNode(CallTreeNode2 e, CallTreeNode2 m, string p, bool s, bool v, bool x, bool y)
    {
      // Keys combine the parent's id with the part, so equal part names under different parents
      // resolve to different headers.
      string key = e.LocatorInfo?.FunctionInfo?.FunctionId + ":" + p;
      CallTreeNode2 groupNode = this.groupNodes[key];
      if (groupNode == null)
      {
        groupNode = new ReferenceNodeStub();
        FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<" + p + ">");
        groupNode.LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
        {
          FunctionInfo = functionInfo
        };
        this.groupNodes[key] = groupNode;
        groupNode.Parent = e;
      }
      groupNode.Merge(m, false, false, false, null, null);
      if (s)
      {
        ThreadNodeWrapper wrapper = new ThreadNodeWrapper(m, true);
        VirtualTreeGrouper2.AttachNode(x, groupNode, wrapper);
      }
      return groupNode;
    }

    /// <summary>
    /// Same as GetNamespaceNode, but for a class key; a row without a locator takes the new
    /// header's locator.
    /// </summary>
    private CallTreeNode2 GetClassNode(CallTreeNode2 e, CallTreeNode2 m, string p, bool s, bool v, bool x, bool y)
    {
      CallTreeNode2 groupNode = this.groupNodes[p];
      if (groupNode == null)
      {
        groupNode = new SourceNodeStub();
        FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<" + p + ">");
        LocatorInfo locatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
        {
          FunctionInfo = functionInfo
        };
        groupNode.LocatorInfo = locatorInfo;
        groupNode.Parent = e;
        this.groupNodes[p] = groupNode;
        if (m.LocatorInfo == null)
        {
          m.LocatorInfo = locatorInfo;
        }
      }
      groupNode.Merge(m, false, false, false, null, null);
      if (s)
      {
        ThreadNodeWrapper wrapper = new ThreadNodeWrapper(m, true);
        VirtualTreeGrouper2.AttachNode(x, groupNode, wrapper);
      }
      return groupNode;
    }

    /// <summary>
    /// Puts the root under a fixed hidden parent, then merges leaves from the grouping root into
    /// it; the ref lets the merge replace the root.
    /// </summary>
    private void FinishGrouping()
    {
      this.allVisibleRowsNode.Parent = this.rootParent;
      this.groupingRoot.MergeLeavesInto(ref this.allVisibleRowsNode);
    }

    private static void CreateAllVisibleRowsNode(out SpareNodeStub e)
    {
      e = new SpareNodeStub();
      FunctionInfo functionInfo = VirtualTreeGrouper2.CreateFunctionInfo("<All Visible Rows>");
      e.LocatorInfo = new LocatorInfo(functionInfo.FunctionId, "0")
      {
        FunctionInfo = functionInfo
      };
    }

    /// <summary>
    /// Every synthetic header gets a fresh id from a shared counter; Interlocked keeps ids distinct
    /// when called from more than one thread.
    /// </summary>
    private static FunctionInfo CreateFunctionInfo(string e)
    {
      long m = Interlocked.Increment(ref VirtualTreeGrouper2.nextFunctionId);
      return new FunctionInfo(new MemberFunctionInfo(e, false, 0L, 0L, 0))
      {
        FunctionId = VirtualTreeGrouper2.nextFunctionId
      };
    }

    private readonly VirtualTree tree;

    private CallTreeNode2 groupingRoot;

    private SpareNodeStub allVisibleRowsNode;

    private IAnalysisContext context;

    private CancellationTokenSource tokenSource;

    private readonly HashtableEx<string, CallTreeNode2> groupNodes = new HashtableEx<string, CallTreeNode2>();

    private readonly CallTreeNode2 rootParent = new CallTreeNode2(0L);

    /// <summary>
    /// Synthetic ids start at this large value and count upward from it.
    /// </summary>
    private static long nextFunctionId = 8358680908399640576L;
  }
}
