/*
 * Fills the details area of a focused call-tree view. When the details panel is expanded for a
 * selected call-tree node, the code clones the matching thread tree (or the all-threads tree)
 * flattened around that node, builds a call graph, and fills the callee, caller and contributor
 * grids. Heavy steps run on the thread pool while the UI thread pumps messages until a flag is
 * set. One CancellationTokenSource, shared by the progress bars and the graph builder, lets a
 * newer refresh cancel an older one. Root trees are cached lazily and mapped onto a parent view's
 * tree through a ReferenceNodeMapper, whose binding is kept in rootBinding and passed to
 * CallGraphBuilder.
 */
using Infralution.Controls.VirtualTree;
using MakarovDev.ExpandCollapsePanel;
using Pelreza.RuntimeAnalyzer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, IDisposable, INotifyPropertyChanged
    {
        void OnDetailsExpandCollapse(object ss, ExpandCollapseEventArgs ee)
        {
            // The handler removes itself, so each subscription gives one refresh, and thread rows
            // get no details.
            detailsExpandCollapsePanel.ExpandCollapse -= OnDetailsExpandCollapse;
            CallTreeNode node = callTree.SelectedItem as CallTreeNode;
            if (node is ThreadProfileNode) return;
            RefreshDetails(node);
        }

        void RefreshDetails(CallTreeNode node)
        {

            // A refresh that is still running is cancelled before its source is replaced. The new
            // source is created before any work starts because both progress bars and the call
            // graph builder share it.
            if (cancellationSource != null)
            {
                if (!cancellationSource.IsCancellationRequested)
                {
                    cancellationSource.Cancel();
                }
            }
            cancellationSource = new CancellationTokenSource();

            // With a null node the grids keep their old contents. FindThreadRoot below then finds
            // no thread root in by-thread mode, so the method returns early, and otherwise uses
            // the all-threads cache.
            if (node != null)
            {
                Dictionary<long, FunctionInfo> asFunction = AnalyzerSession.FunctionInfoMap;
                FunctionInfo asInterFunction = null;
                asFunction.TryGetValue(node.FunctionId, out asInterFunction);
                if (asInterFunction != null)
                {
                    detailsExpandCollapsePanel.Text = "Details (" + asInterFunction.MethodNameWithoutArgs + ")";
                }
                else detailsExpandCollapsePanel.Text = "Details";

                // The grids are emptied up front, so a refresh that returns early leaves them
                // blank instead of showing the previous node's data.
                calleeGrid.FocusNode = node;
                calleeGrid.FocusFunction = null;
                calleeGrid.DataSource = null;
                calleeGrid.ClearFilters();

                callerGrid.FocusNode = node;
                callerGrid.FocusFunction = null;
                callerGrid.DataSource = null;
                callerGrid.ClearFilters();

                contributorGrid.FocusNode = node;
                contributorGrid.DataSource = null;
                contributorGrid.ClearFilters();
            }

            RtaProgressInfo uProgress = null;
            CallTreeNode2 btRoot = null;
            long treeNodeCount = 0;
            try
            {
                // Each BeginWait has its EndWait in the finally block, so the early returns below
                // still release the grids.
                host?.ProgressIndicator?.BeginWait(calleeGrid);
                host?.ProgressIndicator?.BeginWait(callerGrid);
                host?.ProgressIndicator?.BeginWait(contributorGrid);

                // A null root ends the refresh. That happens when no thread matches in by-thread
                // mode, or when no all-threads cache could be built.
                btRoot = FindThreadRoot(node);
                if (btRoot == null) return;
                // This runs only after the root check. In by-thread mode it reads node.ThreadId
                // directly, which a null node never reaches because FindThreadRoot already
                // returned null for it.
                treeNodeCount = GetThreadNodeCount(node);

                if (contributionCalculator != null)
                {
                    contributionCalculator.Cancel();
                }

                CallTreeNode2 lEmpty = null;

                uProgress = host.UpdateProgressStart("Preparing contribution calculation...");
                uProgress.TokenSource = cancellationSource;
                // The bar length is the node count of the source tree, and invokeAction advances
                // it one step per callback from the clone.
                uProgress.TotalCount = btRoot.CountNodes();

                Action invokeAction = () => uProgress.IncreaseBarPosition();

                bool endThreadProc = false;
                // The clone runs on a pool thread while the loop below pumps messages every 10 ms
                // until the worker sets the flag, so this method does not go on until the clone
                // has finished.
                ThreadPool.QueueUserWorkItem(ptp =>
                {
                    lEmpty = btRoot.CloneAsFlattenedTreeByFocus(
                    node, this.PerformanceFocus,
                    showByThread, invokeAction);
                    endThreadProc = true;
                });
                while (!endThreadProc)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                uProgress.CloseProgress();

                // Stops when the clone produced no tree.
                if (lEmpty == null) return;

                // rootBinding comes from BindRootCache or EnsureAllThreadsRoot, whichever built
                // the root used here. IsUIThread records whether this code runs on the control's
                // own thread.
                contributionCalculator = new CallGraphBuilder(lEmpty, false, PerformanceFocus,
                    showByThread, rootBinding, host, treeNodeCount)
                {
                    IsUIThread = !this.InvokeRequired,
                    TokenSource = cancellationSource
                };
                // Stops if the builder reports cancellation, leaving the grids empty.
                if (contributionCalculator.IsCancelled) return;

                LocatorInfo info  = node?.LocatorInfo;

                var listTlCallParentsLL = new List<CallTreeNode2>();
                var listTlContributorsLL = new List<CallTreeNode2>();

                // Without locator info both lists stay empty, and the grids below are bound to
                // empty lists.
                if (info != null)
                {

                    invokeAction = () => uProgress.IncreaseBarPosition();

                    endThreadProc = false;
                    var tap = ThreadPool.QueueUserWorkItem(ptp =>
                    {
                        FillListsContributorsCalledParents7longReady(node,
                            listTlCallParentsLL, listTlContributorsLL,
                            showByThread, invokeAction);
                        endThreadProc = true;
                    });
                    while (!endThreadProc)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }

                if (listTlContributorsLL != null)
                {
                    calleeGrid.FocusNode = node;
                    calleeGrid.FocusFunction = info;
                    calleeGrid.DataSource = listTlContributorsLL;
                    calleeGrid.ClearFilters();
                }

                if (listTlCallParentsLL != null)
                {
                    callerGrid.FocusNode = node;
                    callerGrid.FocusFunction = info;
                    callerGrid.DataSource = listTlCallParentsLL;
                    callerGrid.ClearFilters();
                }

                if (listTlContributorsLL != null)
                {
                    uProgress = host.UpdateProgressStart("Calculating Contributors...");
                    uProgress.TokenSource = cancellationSource;
                    // The total is the summed node count of every contributor subtree. For
                    // example, two contributors with 3 and 5 nodes give a bar of 8.
                    uProgress.TotalCount = listTlContributorsLL.Sum(x => x.CountNodes());

                    // The thread id comes from the first contributor, or 0 when there are none.
                    // Every contributor is marked as not an ancestor before the selection is set.
                    ThreadSummaryNode2 threadedRoot = new ThreadSummaryNode2(
                        listTlContributorsLL.Count > 0 ? listTlContributorsLL[0].ThreadId : 0);
                    listTlContributorsLL?.ForEach(tn => tn.SetIsAnchestor(false));
                    // This node carries the focused node's thread (0 for a null node) and its
                    // locator info, and it goes to SetSelection together with threadedRoot.
                    ThreadSummaryNode2 ccTn = new ThreadSummaryNode2(
                        node?.ThreadId ?? 0) { LocatorInfo = info };
                    contributorGrid.FocusNode = node;
                    contributorGrid.SetSelection(threadedRoot, ccTn);
                }
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(calleeGrid);
                host?.ProgressIndicator?.EndWait(callerGrid);
                host?.ProgressIndicator?.EndWait(contributorGrid);
                // Closes the contributor bar. The first bar was already closed after the clone,
                // unless an exception cut that step off.
                uProgress?.CloseProgress();
            }

        }

        CallTreeNode2 FindThreadRoot(CallTreeNode node)
        {
            CallTreeNode2 rootTree = null;
            if (showByThread)
            {
                // With a null node the lifted comparison never matches, so the result is null.
                rootTree = ByThreadRootCache.ChildList.Find(rr => rr.ThreadId == node?.ThreadId);
            }
            else
            {
                // The all-threads root is built on first use. If EnsureAllThreadsRoot returns
                // early, the value returned here can still be null.
                if (host.CachedAllThreadsRoot == null)
                {
                    EnsureAllThreadsRoot(parentView);
                }
                rootTree = host.CachedAllThreadsRoot;
            }
            return rootTree;
        }

        long GetThreadNodeCount(CallTreeNode node)
        {
            long treeNodeCount = 0;
            if (showByThread)
            {
                // A thread missing from the host list gives a count of 0.
                ThreadInfo asTreeNodeCount = host.ThreadList.ToList().Find(il => il.ThreadId == node.ThreadId);
                if (asTreeNodeCount != null)
                {
                    treeNodeCount = asTreeNodeCount.NodeCount;
                }
            }
            else
            {
                // In all-threads mode the count is computed from the cached tree instead of being
                // read from thread info.
                treeNodeCount = CountNodes(host.CachedAllThreadsRoot);
            }
            return treeNodeCount;
        }

        CallTreeNode2 ByThreadRootCache
        {
            get
            {
                // The cache is built first and then bound. BindRootCache reads this property
                // again, and since the field is now set, there is no recursion. Binding also
                // builds the parent view's cache if that is still empty.
                if (byThreadRootCache != null) return byThreadRootCache;
                byThreadRootCache = BuildThreadRootCache();
                BindRootCache(parentView);
                return byThreadRootCache;
            }
        }

        /// <summary>
        /// Only threads with a performance root that has children are cloned (as the call tree view does); setting Parent
        /// attaches each clone to the result node.
        /// </summary>
        RootThreadNode BuildThreadRootCache()
        {
            var result = new RootThreadNode { ChildList = new List<CallTreeNode2>() };

            IList<ThreadInfo> threads = host.ThreadList;
            var tct = threads.Where(tii => tii.ThreadPerformanceRoot != null).Select(x => x.ThreadPerformanceRoot).Where(n => n.Children?.Any() ?? false);
            foreach (var iTn in tct)
            {
                iTn.CloneTree(true, false, null, null).Parent = result;
            }
            return result;
        }

        void BindRootCache(FocusedTraceControl e)
        {
            // Without a parent view the cache stays unbound and rootBinding keeps its previous
            // value.
            if (e == null) return;
            if (ByThreadRootCache?.ChildList == null) return;

            // The getter fills this field from BuildThreadRootCache, which returns a
            // RootThreadNode.
            RootThreadNode root = (RootThreadNode)byThreadRootCache;
            CallTreeNode2 otherRoot = e.ByThreadRootCache;
            rootBinding = new ReferenceNodeMapper(host, e.host, root, otherRoot);
            // The mapper stored here is the rootBinding that RefreshDetails later hands to
            // CallGraphBuilder.
            root.RebuildFrom(otherRoot, rootBinding, true, false, true);
        }

        void EnsureAllThreadsRoot(FocusedTraceControl e)
        {
            // A missing child list on either host is accepted only when that host's CacheValid
            // returns true. Otherwise nothing is built, and without a parent view nothing is built
            // either.
            var lth = host.CachedAllThreadsRoot?.ChildList;
            if (lth == null)
            {
                if (!host.CacheValid()) return;
            }

            if (e == null) return;
            if (e.host.CachedAllThreadsRoot?.ChildList == null)
            {
                if (!e.host.CacheValid()) return;
            }

            // Both roots go through FilterFocused(null) before the mapper is made, while
            // RebuildFrom works on the cached roots themselves.
            CallTreeNode2 bt = host.CachedAllThreadsRoot.FilterFocused(null);
            CallTreeNode2 bt1 = e.host.CachedAllThreadsRoot.FilterFocused(null);
            rootBinding = new ReferenceNodeMapper(host, e.host, bt, bt1);
            host.CachedAllThreadsRoot.RebuildFrom(e.host.CachedAllThreadsRoot, rootBinding, true, false, false);
        }

        internal IStackInfo GetFocusedStackInfo()
        {
            IStackInfo stackInfo = null;
            // The result is null unless the call tree has input focus.
            if (callTree.Focused)
            {
                stackInfo = GetSelectedStackInfo();
            }
            return stackInfo;
        }

        IStackInfo GetSelectedStackInfo()
        {
            return CommonTools.GetStackInfo<CallTreeNode>(callTree, false, false);
        }

        protected override List<ITimelineView> InnerControls
        {
            get
            {
                // Each access builds a new list in caller, callee, contributor order and drops
                // grids that do not exist yet.
                var controls = new List<ITimelineView>();
                controls.Add(callerGrid);
                controls.Add(calleeGrid);
                controls.Add(contributorGrid);
                return controls.Where(c => c != null).ToList();
            }
        }

        public IStackSampleSink CallTreeViewerContext
        {
            get { return callTreeViewerContext; }
            internal set { callTreeViewerContext = value; }
        }

        protected override void CopySingleRow(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler getCellData)
        {
            // Only the call tree is copied, and the columns argument is replaced by an empty list.
            if (tree == callTree)
            {
                CommonTools.CopySingleRow<CallTreeNode>(tree.SelectedRow, new List<Column>(), getCellData);
            }
        }

        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler getCellData)
        {
            // As with single rows, other trees are ignored and an empty column list is passed.
            if (tree == callTree)
            {
                CommonTools.ExportCompleteInfoToAscii<CallTreeNode>(tree, new List<Column>(), getCellData);
            }
        }

        internal void SetParentView(FocusedTraceControl view)
        {
            // Clears the cached focus tree before switching parents, then refreshes this tree,
            // clears each grid's filters and refreshes every grid.
            CachedFocusTree = null;
            parentView = view;
            callTree.UpdateRows(true, true);
            InnerControls.ForEach(c => c.ClearFilters());
            Refresh2(true);
            calleeGrid.Refresh2(true);
            callerGrid.Refresh2(true);
            contributorGrid.Refresh2(true);
        }
    }
}
