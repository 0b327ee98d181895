using System;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    // AllocationStacksView's members that its other halves and MemoryResultTypeControl call and no 021 file declares.
    internal sealed partial class AllocationStacksView
    {
        private int zoomLevel = 100;

        /// <summary>The session the view reads (its closures reach it as Owner.Context).</summary>
        internal IAnalysisContext Context => host;

        private IAnalysisContext TraceSession => host;

        /// <summary>The .drtmo file of the last capture; its "x" sidecar holds the node counts ReadCacheMap reads.</summary>
        private string CacheIndexFilePath { get; set; }

        /// <summary>The trees' zoom in percent (MemoryResultTypeControl passes it through).</summary>
        public int ZoomLevel
        {
            get { return zoomLevel; }
            set
            {
                zoomLevel = value;
                ApplyZoom(value);
            }
        }

        /// <summary>Whether the managed-objects capture looks at the type <paramref name="typeName"/> (it is in the snapshot's type list).</summary>
        public bool IsTracked(string typeName)
        {
            var types = allocationData?.classStats;
            if (types == null || string.IsNullOrEmpty(typeName))
            {
                return false;
            }

            lock (types)
            {
                return types.Exists(t => string.Equals(t.TypeName?.TrimEnd(), typeName.Trim(), StringComparison.Ordinal));
            }
        }

        /// <summary>Rebuilds the allocation stacks of the current selection with the new time range or filter.</summary>
        private void UpdateStackTree()
        {
            currentRootNode = null;
            lastStackNodes = null;
            stacksTree.UpdateRows(true, true);
        }

        /// <summary>Instant search toggled: the search runs again with the new delay.</summary>
        private void OnInstantFilterCheckedChanged(object sender, EventArgs e)
        {
            HandleSearchTextChanged(sender, e);
        }

        /// <summary>"Force GC": the traced process collects (the tool's forcegc command), then the types are read again.</summary>
        private void OnForceGcClick(object sender, EventArgs e)
        {
            host?.RebuildCaches();
        }

        /// <summary>The root sites sort themselves when their rows are asked for (OnModuleTreeGetChildren).</summary>
        private void OnModuleSortColumnChanged(object sender, EventArgs e)
        {
            ModuleTree.UpdateRows();
        }

        /// <summary>
        /// Folds one allocation site's stack into <paramref name="root"/> (LoadRootNode runs it for each listed
        /// object): the frames of the focus from the site up, the object's size summed along them.
        /// </summary>
        private void ProcessCrossRuntimeAllocationStack(CallTreeNode3 root, string filterText, ObjectDetailsNode item)
        {
            if (item == null || !MatchesFilter(item, filterText))
            {
                return;
            }

            var path = item.BuildFocusStack(allocationData.AllocationStackSiteId2SiteInfo, host.FunctionInfoMap, host.FunctionString2FunctionInfo);
            if (path == null || path.Count == 0)
            {
                return;
            }

            lock (root)
            {
                root.AddPath(item.Size, path);
            }
        }

        // The per-object values the details list sorts by (SortNodes), read as OnThreadTreeCellData reads them: the
        // snapshot's allocation record of the object, its event-handler roots and dictionary spread.

        private AllocationSiteRef AllocationOf(ISimpleNode node)
        {
            AllocationSiteRef value = null;
            allocationData?.rootSummary?.TryGetValue((long)node.ObjectAddress, out value);
            return value;
        }

        private byte GenerationWhenAlive(ISimpleNode node)
        {
            return AllocationOf(node)?.Generation ?? byte.MaxValue;
        }

        private int NumberOfPerformanceWarnings(ISimpleNode node)
        {
            return GetDistributionWarning(node.ObjectAddress);
        }

        private bool IsEventHandlerRooted(ISimpleNode node)
        {
            return allocationData?.EventHandlerRootedObjects?.Contains(node.ObjectAddress) ?? false;
        }

        private int DisposeCountOf(ISimpleNode node)
        {
            return AllocationOf(node)?.DisposeCount ?? 0;
        }

        /// <summary>Milliseconds from the attach to the object's allocation (int.MinValue without a record).</summary>
        private int CreationDateRelativeToTrace(ISimpleNode node)
        {
            var allocation = AllocationOf(node);
            return allocation == null ? int.MinValue : host.UserEventMarksProvider.GetRelativeTimeToAttachTime(allocation.AllocationTickCount);
        }
    }
}
