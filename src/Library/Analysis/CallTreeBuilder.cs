/*
 * Finds the callers and callees of one selected call-tree node by walking filtered copies of a
 * profiling call tree. BuildTrees does the work on a thread-pool thread and polls until it
 * finishes, pumping Windows Forms messages while it waits when IsUIThread is set. Callees come
 * from FindAllPathsToFunction2, which merges the children of every matching occurrence into one
 * tree. Callers come from FilterRecursiveFunctionsAndRemoveTopLevelInformation, which turns each
 * ancestor path above a match into an inverted chain. When reference data exists, the same search
 * runs over it and the result is merged in with BuildReferenceTree. Setting IsCanceled makes both
 * walks stop early and makes BuildTrees return null lists.
 */
using Pelreza.RuntimeAnalyzer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
    internal sealed class CallTreeBuilder
    {        
        /// <summary>
        /// Normalized in the constructor to end with "*" when it is not blank, then passed to every
        /// CopyNode call that filters.
        /// </summary>
        private string m_filterString;

        /// <summary>
        /// Holds the inverse of the constructor argument. This value goes to CopyNode, and its
        /// negation, which is the original argument, goes to BuildReferenceTree.
        /// </summary>
        private readonly bool m_minimalModeHideRecursion;

        private IAnalysisContext m_analysisContext;

        private readonly ThreadMatcher m_threadMatcher;

        /// <summary>
        /// Source of the trees that are searched: CompareRoot or WorkingRoot for the main tree, and
        /// ReferenceTree for the caller-side reference search.
        /// </summary>
        private HotSpotTrees m_sourceCallTree;

        /// <summary>
        /// Set from displayMemberFunctions. When true, nodes match on their whole LocatorInfo. When
        /// false, they match only on FunctionInfo, and caller chain keys use ThreadFunctionInfo
        /// instead of ThreadLocatorInfo.
        /// </summary>
        private bool m_isSamplingFlow;

        /// <summary>
        /// Holds twice the maxCounter argument.
        /// </summary>
        private long m_maxCounter;

        /// <summary>
        /// Checked at every node of both recursive walks, so setting it stops the traversal within
        /// one node visit.
        /// </summary>
        private bool m_isCanceled;

        /// <summary>
        /// Defaults to true, so BuildTrees pumps UI messages while it waits unless a caller clears
        /// this first.
        /// </summary>
        private bool m_isUIThread = true;

        /// <summary>
        /// Gets or sets a value indicating whether the calculation is canceled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is canceled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCanceled { get => m_isCanceled; set => m_isCanceled = value; }

        public CallTreeBuilder(HotSpotTrees sourceCallTree, bool displayMemberFunctions, string filterString, bool minimalModeHideRecursion, ThreadMatcher threadMatcher, IAnalysisContext analysisContext, long maxCounter)
        {
            this.m_analysisContext = analysisContext;

            this.m_maxCounter = 2 * maxCounter;

            this.m_sourceCallTree = sourceCallTree;

            this.m_isSamplingFlow = displayMemberFunctions;

            this.m_filterString = filterString;
            // A non-blank filter gets a trailing wildcard, so "Foo" becomes "Foo*". A null or
            // whitespace filter stays as it is.
            if (!string.IsNullOrWhiteSpace(this.m_filterString))
            {
                if (!this.m_filterString.EndsWith("*"))
                {
                    this.m_filterString += "*";
                }
            }

            this.m_threadMatcher = threadMatcher;
            this.m_minimalModeHideRecursion = !minimalModeHideRecursion;

        } //constructor

        /// <summary>
        /// Gets a value indicating whether this instance is UI thread.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is UI thread; otherwise, <c>false</c>.
        /// </value>
        public bool IsUIThread { get => this.m_isUIThread; set => this.m_isUIThread = value; }
        
        /// <summary>
        /// Calculates the callers and the callees of the selected node.
        /// </summary>
        public void BuildTrees(CallTreeNode4 selectedNode, out List<CallTreeNode4> callerList, out List<CallTreeNode4> calleeList)
        {
            // A null selection gives two empty lists rather than null. Null outputs are used only
            // to signal cancellation.
            if (selectedNode == null)
            {
                callerList = new List<CallTreeNode4>();
                calleeList = new List<CallTreeNode4>();
                return;
            }
            
            List<CallTreeNode4> callerNodes = null;
            List<CallTreeNode4> calleeNodes = null;
            RtaProgressInfo progressInfo = null;
            bool hasSolution = false;

            // The whole calculation runs in the pool delegate and writes its results into the
            // captured locals. The polling loop below reads them once hasSolution is set.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // An empty root that collects the merged callee subtrees. Its Children become
                    // the callee list.
                    CallTreeNode4 mainJavaCallTree = new CallTreeNode4();

                    callerNodes = new List<CallTreeNode4>();

                    CallTreeNode4 sourceJavaCallTree = this.m_sourceCallTree.CompareRoot;

                    progressInfo = this.m_analysisContext.UpdateProgressStart("Calculating Callee...");
                    // The progress total is four times the node count of CompareRoot, even when
                    // WorkingRoot is searched instead.
                    progressInfo.TotalCount = 4 * sourceJavaCallTree.CountNodes();

                    // WorkingRoot replaces CompareRoot only when it exists and has at least one
                    // child.
                    if (this.m_sourceCallTree.WorkingRoot != null)
                    {
                        if (this.m_sourceCallTree.WorkingRoot.Children.Any())
                        {
                            sourceJavaCallTree = this.m_sourceCallTree.WorkingRoot;
                        }
                    }

                    // Only this first filtered copy reports to progressInfo. The later copies pass
                    // null.
                    CallTreeNode4 filteredSingleSourceJavaCallTree = sourceJavaCallTree.CopyNode(true, false, this.m_filterString, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, progressInfo);                        
                    this.FindAllPathsToFunction2(filteredSingleSourceJavaCallTree, selectedNode, mainJavaCallTree, new Stack<CallTreeNode4>(), new List<long>(), progressInfo);

                    // The callee reference data comes from the chosen root's ReferenceNode. The
                    // caller reference data below comes from m_sourceCallTree.ReferenceTree.
                    if (sourceJavaCallTree.ReferenceNode != null)
                    {
                        CallTreeNode4 filteredReferenceTree = sourceJavaCallTree.ReferenceNode.CopyNode(true, false, this.m_filterString, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null);                            
                        CallTreeNode4 referenceTreeStackPartForMerge = new CallTreeNode4();
                        this.FindAllPathsToFunction2(filteredReferenceTree, selectedNode, referenceTreeStackPartForMerge, new Stack<CallTreeNode4>(), new List<long>(), progressInfo);
                        mainJavaCallTree.BuildReferenceTree(referenceTreeStackPartForMerge, this.m_threadMatcher, true, false, this.m_isSamplingFlow, !this.m_minimalModeHideRecursion);
                    }

                    calleeNodes = mainJavaCallTree.Children;
                    CallTreeNode4 callerJavaCallTree = new CallTreeNode4();

                    CallTreeNode4 filteredSingleCallerSourceJavaCallTree = sourceJavaCallTree.CopyNode(true, false, this.m_filterString, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null);                        
                    // A fresh filtered copy is searched for callers, so the caller walk never sees
                    // the copy already traversed for callees.
                    this.FilterRecursiveFunctionsAndRemoveTopLevelInformation(filteredSingleCallerSourceJavaCallTree, selectedNode, callerJavaCallTree, new Stack<CallTreeNode4>(), new List<long>(), progressInfo);
                    callerJavaCallTree.ReferenceNode = null;

                    if (this.m_sourceCallTree.ReferenceTree != null)
                    {
                        CallTreeNode4 filteredReferenceCallerTree = this.m_sourceCallTree.ReferenceTree.CopyNode(true, false, this.m_filterString, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null);
                        CallTreeNode4 referenceCallerPartForMerge = new CallTreeNode4();
                        this.FilterRecursiveFunctionsAndRemoveTopLevelInformation(filteredReferenceCallerTree, selectedNode, referenceCallerPartForMerge, new Stack<CallTreeNode4>(), new List<long>(), progressInfo);
                        callerJavaCallTree.BuildReferenceTree(referenceCallerPartForMerge, this.m_threadMatcher, true, false, this.m_isSamplingFlow, !this.m_minimalModeHideRecursion);
                    }
                   
                    callerNodes = callerJavaCallTree.Children;

                    progressInfo?.UpdateProgressStop();
                }
                catch
                {
                    progressInfo?.UpdateProgressStop();
                }

                // Set after the try/catch so the wait loop ends whether the work succeeds or
                // throws.
                hasSolution = true;
            });

            // When not on the UI thread, the loop only sleeps. On the UI thread it also calls
            // DoEvents so the window keeps responding during the wait.
            bool isWorking = !this.IsUIThread;

            while (!hasSolution)
            {
                if (!isWorking)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                System.Threading.Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            calleeList = calleeNodes;
            callerList = callerNodes;

            // Cancellation overrides any partial results, and both outputs become null.
            if (this.IsCanceled)
            {
                callerList = null;
                calleeList = null;
                return;
            }
        }

        /// <summary>
        /// Depth-first search for nodes that match the selected node. For each match, its children
        /// are merged into destinationNode and the search does not go below it. For other nodes it
        /// descends, keeping functionIds equal to the function IDs of the ancestors that have a
        /// LocatorInfo.
        /// </summary>
        private void FindAllPathsToFunction2(CallTreeNode4 sourceNode, CallTreeNode4 selectedNode, CallTreeNode4 destinationNode, Stack<CallTreeNode4> currentFunctionCallStack, List<long> functionIds, RtaProgressInfo progressInfo)
        {
            
            // A ThreadId of zero on either side acts as a wildcard. Only two non-zero, different
            // IDs prune the subtree.
            if ((sourceNode.ThreadId != 0) && (selectedNode.ThreadId != 0) && (sourceNode.ThreadId != selectedNode.ThreadId))
            {
                return;
            }

            LocatorInfo selectedLocatorInfo = selectedNode.LocatorInfo;

            if ((selectedLocatorInfo == null) || this.m_isCanceled)
            {
                return;
            }

            bool isEquals = false;

            if (this.m_isSamplingFlow)
            {
                isEquals = selectedLocatorInfo.Equals(sourceNode.LocatorInfo);
            }
            else
            {
                isEquals = selectedLocatorInfo.FunctionInfo.Equals(sourceNode.LocatorInfo?.FunctionInfo);
            }

            if (isEquals)
            {
                // True when the matched function already appears on its own ancestor path, for
                // example A→B→A at the second A. That recursive occurrence is merged with the
                // third MergeNode argument set to false.
                bool hasIgnoreElements = this.HasAnyIgnoreElements(sourceNode, functionIds);

                string temporaryFilterString = this.m_filterString;
                // The matched node is copied again with the filter, and only its children go into
                // destinationNode, so occurrences along different paths add up under one root.
                sourceNode.CopyNode(true, false, temporaryFilterString, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null).Children.ForEach(n => destinationNode.MergeNode(n, true, !hasIgnoreElements, true, this.m_isSamplingFlow));
             
                return;
            }
            else
            {
                // Progress counts one per non-matching node visited.
                progressInfo.Count(1);

                currentFunctionCallStack.Push(sourceNode);
                // The ID is added and later removed under the same LocatorInfo check, which keeps
                // functionIds aligned with the current path.
                if (sourceNode.LocatorInfo != null)
                    functionIds.Add(sourceNode.LocatorInfo.FunctionID);

                foreach (CallTreeNode4 sourceChild in sourceNode.Children)
                {
                    this.FindAllPathsToFunction2(sourceChild, selectedNode, destinationNode, currentFunctionCallStack, functionIds, progressInfo);
                }

                currentFunctionCallStack.Pop();
                if (sourceNode.LocatorInfo != null)
                    functionIds.RemoveAt(functionIds.Count - 1);
            }
        }        

        /// <summary>
        /// Depth-first walk that builds a caller chain for every match. Each chain runs from the
        /// match's direct caller outward to the root, and each node in it carries the matched
        /// node's times. Unlike the callee search, it keeps descending after a match, so nested
        /// occurrences add chains too.
        /// </summary>
        private void FilterRecursiveFunctionsAndRemoveTopLevelInformation(CallTreeNode4 sourceNode, CallTreeNode4 selectedNode, CallTreeNode4 destinationNode, Stack<CallTreeNode4> currentFunctionCallStack, List<long> functionIds, RtaProgressInfo progressInfo)
        {
            
            if ((sourceNode.ThreadId != 0) && (selectedNode.ThreadId != 0) && (sourceNode.ThreadId != selectedNode.ThreadId))
            {
                return;
            }

            // Stack.ToList lists the most recently pushed node first. Index 0 is the direct parent
            // of sourceNode, and the last index is the root.
            List<CallTreeNode4> selectedLocatorInfoStack = currentFunctionCallStack.ToList();

            LocatorInfo selectedLocatorInfo = selectedNode.LocatorInfo;

            if ((selectedLocatorInfo == null) || this.m_isCanceled)
            {
                return;
            }

            bool isEquals = false;

            if (this.m_isSamplingFlow)
            {
                isEquals = selectedLocatorInfo.Equals(sourceNode.LocatorInfo);
            }
            else
            {
                isEquals = selectedLocatorInfo.FunctionInfo.Equals(sourceNode.LocatorInfo?.FunctionInfo);
            }

            if (isEquals)
            {
                // A direct caller with no LocatorInfo, such as a top-level container, gives no
                // caller entry. The whole subtree is counted as done, and the walk does not
                // descend.
                if (selectedLocatorInfoStack[0].LocatorInfo == null)
                {
                    progressInfo.Count(sourceNode.CountNodes());
                    return;
                }

                // The direct caller is copied without children or filter to head the chain. Its
                // totals become the matched node's totals and its own times become the matched
                // node's own times, so each caller shows the selected function's cost on this
                // path.
                CallTreeNode4 newJavaCallTree = selectedLocatorInfoStack[0].CopyNode(false, false, null, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null);

                newJavaCallTree.CpuTotalTime = sourceNode.CpuTime;
                newJavaCallTree.ClockTotalTime = sourceNode.ClockTime;
                newJavaCallTree.CpuTime = sourceNode.OwnCpuTime;
                newJavaCallTree.ClockTime = sourceNode.OwnClockTime;
                newJavaCallTree.SampleCount = sourceNode.SampleCount;

                newJavaCallTree.ReferenceNode = null;
                newJavaCallTree.LocatorInfo2ChildNodes.Clear();

                CallTreeNode4 lastJavaCallTreeMerge = newJavaCallTree;

                // Walks further ancestors toward the root and skips those without a LocatorInfo.
                // Each one is copied with the same times and hung under the previous element,
                // which inverts the path.
                for (int i = 1; i <= selectedLocatorInfoStack.Count - 1; i++)
                {
                    if (selectedLocatorInfoStack[i].LocatorInfo != null)
                    {
                        CallTreeNode4 newCallTreeStackElement = selectedLocatorInfoStack[i].CopyNode(false, false, null, this.m_isSamplingFlow, this.m_minimalModeHideRecursion, null);

                        newCallTreeStackElement.ReferenceNode = null;

                        newCallTreeStackElement.CpuTotalTime = sourceNode.CpuTime;
                        newCallTreeStackElement.ClockTotalTime = sourceNode.ClockTime;
                        newCallTreeStackElement.CpuTime = sourceNode.OwnCpuTime;
                        newCallTreeStackElement.ClockTime = sourceNode.OwnClockTime;
                        newCallTreeStackElement.SampleCount = sourceNode.SampleCount;
                        newCallTreeStackElement.LocatorInfo2ChildNodes.Clear();

                        // The child key pairs the node's ThreadId with its full LocatorInfo in
                        // sampling flow, or with its FunctionInfo otherwise. This matches the way
                        // nodes are compared in each mode.
                        object newLocatorInfo = newCallTreeStackElement.LocatorInfo;
                        if (!this.m_isSamplingFlow)
                        {
                            newLocatorInfo = newCallTreeStackElement.LocatorInfo?.FunctionInfo;
                            newLocatorInfo = new ThreadFunctionInfo(newCallTreeStackElement.ThreadId, newLocatorInfo as FunctionInfo);
                        }
                        else
                        {
                            newLocatorInfo = new ThreadLocatorInfo(newCallTreeStackElement.ThreadId, newLocatorInfo);
                        }

                        // The element is added only when its key is not already present among the
                        // previous element's children.
                        if (!lastJavaCallTreeMerge.LocatorInfo2ChildNodes.TryGetValue(newLocatorInfo, out _))
                        {
                            lastJavaCallTreeMerge.LocatorInfo2ChildNodes[newLocatorInfo] = newCallTreeStackElement;
                        }

                        lastJavaCallTreeMerge = newCallTreeStackElement;
                    }
                }

                // As in the callee search, a recursive occurrence is merged with the third
                // MergeNode argument false instead of true.
                if (!this.HasAnyIgnoreElements(sourceNode, functionIds))
                {
                    destinationNode.MergeNode(newJavaCallTree, true, true, true, this.m_isSamplingFlow);
                }
                else
                {
                    destinationNode.MergeNode(newJavaCallTree, true, false, true, this.m_isSamplingFlow);
                }
            }

            progressInfo.Count(1);

            currentFunctionCallStack.Push(sourceNode);
            if (sourceNode.LocatorInfo != null)
                functionIds.Add(sourceNode.LocatorInfo.FunctionID);

            foreach (CallTreeNode4 sourceChild in sourceNode.Children)
            {
                this.FilterRecursiveFunctionsAndRemoveTopLevelInformation(sourceChild, selectedNode, destinationNode, currentFunctionCallStack, functionIds, progressInfo);
            }

            currentFunctionCallStack.Pop();
            if (sourceNode.LocatorInfo != null)
                functionIds.RemoveAt(functionIds.Count - 1);
        }

        /// <summary>
        /// Returns whether the node's function ID is already among the ancestor IDs collected on
        /// the current path. The node must have a LocatorInfo.
        /// </summary>
        private bool HasAnyIgnoreElements(CallTreeNode4 sourceNode, List<long> functionIds)
        {
            return functionIds.Contains(sourceNode.LocatorInfo.FunctionID);
        }

        /// <summary>
        /// Only sets the flag. The running walk notices it at its next node, and BuildTrees then
        /// returns null lists.
        /// </summary>
        internal void Cancel()
        {
            this.IsCanceled = true;
        }
    } //end class CallTreeBuilder
} //end namespace Analysis
