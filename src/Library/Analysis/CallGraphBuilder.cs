/*
 * Finds the callers and callees of one function or call site across a recorded call tree, and
 * optionally across the tree's reference tree. Analyze hands an AnalysisJob to the thread pool and
 * polls until the job marks itself completed. The job works on clones of the root tree and runs
 * CollectCallees and then, if asked, CollectCallers. Both walks are depth-first and share a path
 * stack and a list of function ids, which must stay balanced on every return. Matches are merged
 * into ThreadSummaryNode2 roots. The isCancelled flag is read at each step, so a call to Cancel
 * stops both walks, and Analyze then returns nulls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Pelreza.Common;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace;

namespace Analysis
{
	internal sealed class CallGraphBuilder
	{
		private string functionFilter;
		private CallTreeNode2 rootNode;
		private IAnalysisContext context;
		private long maxNodeCount;
		private ReferenceNodeMapper referenceMapper;
		private bool skipReferenceMerge;
		private bool matchExactLocator;
		private bool isCancelled;
		private System.Threading.CancellationTokenSource tokenSource;
		private bool isUIThread = true;
		/// <summary>
		/// The stored node limit is twice nodeCount. A filter that is not blank and lacks a
		/// trailing wildcard gets one, so "Foo" becomes "Foo*"; a null or blank filter is stored
		/// unchanged. skipReferenceMerge holds the inverse of mergeReference.
		/// </summary>
		public CallGraphBuilder(CallTreeNode2 root, bool exactLocator, string filter, bool mergeReference, ReferenceNodeMapper mapper, IAnalysisContext analysisContext, long nodeCount)
		{
		    this.rootNode = root;
		    this.context = analysisContext;
		    this.maxNodeCount = 2 * nodeCount;
		    this.referenceMapper = mapper;
		    this.skipReferenceMerge = !mergeReference;
		    this.matchExactLocator = exactLocator;
		    if (!string.IsNullOrWhiteSpace(filter))
		    {
		        if (!filter.EndsWith("*"))
		            filter += "*";
		    }
		    this.functionFilter = filter;
		}
		public bool IsCancelled { get { return this.isCancelled; } set { this.isCancelled = value; } }
		public bool IsUIThread { get { return this.isUIThread; } set { this.isUIThread = value; } }
		public System.Threading.CancellationTokenSource TokenSource { get { return this.tokenSource; } internal set { this.tokenSource = value; } }
		/// <summary>
		/// Blocks until the background job sets Completed, sleeping UiHelper.UISleepCheckRate
		/// between checks. Message pumping happens only when IsUIThread is true, so the UI stays
		/// responsive without reentrancy on worker threads. If includeCallers is false, callers
		/// comes back null. A null target yields two empty lists, and cancellation yields null for
		/// both.
		/// </summary>
		public void Analyze(Pelreza.RuntimeAnalyzer.LocatorInfo target, out List<CallTreeNode2> callers, out List<CallTreeNode2> callees, bool includeCallers = true)
		{
		    AnalysisJob job = new AnalysisJob();
		    job.Target = target;
		    job.Builder = this;
		    job.IncludeCallers = includeCallers;
		    job.Callers = null;
		    job.Callees = null;
		    job.Progress = null;
		    job.Completed = false;
		    ThreadPool.QueueUserWorkItem(new WaitCallback(job.RunAnalysis));
		    bool isBackgroundThread = !this.IsUIThread;
		    while (!job.Completed)
		    {
		        if (!isBackgroundThread)
		        {
		            Application.DoEvents();
		        }
		        Thread.Sleep(UiHelper.UISleepCheckRate);
		    }
		    callees = job.Callees;
		    callers = job.Callers;
		    // Partial results from a cancelled walk are discarded here, even though the job has
		    // already filled them in.
		    if (this.isCancelled)
		    {
		        callees = null;
		        callers = null;
		        return;
		    }
		}
		/// <summary>
		/// A match is either exact locator equality or the same function at any call site,
		/// depending on matchExactLocator.
		/// </summary>
		private void CollectCallees(CallTreeNode2 node, Pelreza.RuntimeAnalyzer.LocatorInfo target, CallTreeNode2 result, Stack<CallTreeNode2> path, List<long> functionIds, Pelreza.RuntimeAnalyzer.RtaProgressInfo progress)
		{
		    if (target == null || this.isCancelled)
		        return;
		    bool isMatch;
		    if (this.matchExactLocator)
		    {
		        isMatch = target.Equals(node.LocatorInfo);
		    }
		    else
		    {
		        isMatch = target.FunctionInfo.Equals(node.LocatorInfo?.FunctionInfo);
		    }
		    // The whole matched subtree is merged and the walk does not descend further, so
		    // matches nested under a match are not collected separately. The recursion flag comes
		    // from whether this function id is already on the current path.
		    if (isMatch)
		    {
		        bool recursive = this.IsRecursive(node, functionIds);
		        result.MergeNode(node, true, !recursive, true, progress, functionIds);
		        return;
		    }
		    // The push and add here must mirror the pop and remove below; ids are added only for
		    // nodes with a locator, so removal uses the same test.
		    path.Push(node);
		    if (node.LocatorInfo != null)
		        functionIds.Add(node.LocatorInfo.FunctionID);
		    if (node.Children != null)
		    {
		        foreach (CallTreeNode2 child in node.Children)
		        {
		            this.CollectCallees(child, target, result, path, functionIds, progress);
		        }
		    }
		    path.Pop();
		    if (node.LocatorInfo != null)
		        functionIds.RemoveAt(functionIds.Count - 1);
		}
		/// <summary>
		/// Builds an inverted chain for every match, leading from the immediate caller outward to
		/// the tree root, and merges it into result. The walk keeps descending after a match, so
		/// nested calls to the target are collected as well.
		/// </summary>
		private void CollectCallers(CallTreeNode2 node, Pelreza.RuntimeAnalyzer.LocatorInfo target, CallTreeNode2 result, Stack<CallTreeNode2> path, List<long> functionIds, Pelreza.RuntimeAnalyzer.RtaProgressInfo progress)
		{
		    if (target == null || this.isCancelled)
		        return;
		    bool isMatch = false;
		    if (this.matchExactLocator)
		    {
		        isMatch = target.Equals(node.LocatorInfo);
		    }
		    else
		    {
		        isMatch = target.FunctionInfo.Equals(node.LocatorInfo?.FunctionInfo);
		    }
		    if (isMatch)
		    {
		        if (path.Count > 0)
		        {
		            // Stack.ToArray lists the top first, so ancestors[0] is the direct parent and
		            // the last element is the outermost node.
		            CallTreeNode2[] ancestors = path.ToArray();
		            // When the direct parent has no locator, such as a thread-level node, the
		            // matched subtree is skipped. Its node count is credited to progress at once
		            // so the total still adds up.
		            if (ancestors[0].LocatorInfo == null)
		            {
		                progress.AddProgress(node.CountNodes());
		                return;
		            }
		            // Each copy is stripped of its children and reference link and given the
		            // matched node's timings, so the chain reports the target's cost rather than
		            // the callers' cost.
		            CallTreeNode2 callerRoot = ancestors[0].CloneTree(false, false, null, null);
		            callerRoot.ownTime = node.ownTime;
		            callerRoot.totalTime = node.totalTime;
		            callerRoot.numberOfCalls = node.numberOfCalls;
		            callerRoot.ReferenceNode = null;
		            if (callerRoot.Children != null)
		                callerRoot.Children.Clear();
		            CallTreeNode2 current = callerRoot;
		            for (int index = 1; index <= ancestors.Length - 1; index++)
		            {
		                if (ancestors[index].LocatorInfo != null)
		                {
		                    CallTreeNode2 copy = ancestors[index].CloneTree(false, false, null, null);
		                    copy.ReferenceNode = null;
		                    copy.totalTime = node.totalTime;
		                    copy.ownTime = node.ownTime;
		                    copy.numberOfCalls = node.numberOfCalls;
		                    if (copy.Children != null)
		                        copy.Children.Clear();
		                    // When current has no child list, only the Parent link is set on the
		                    // copy.
		                    if (current.Children == null)
		                    {
		                        copy.Parent = current;
		                    }
		                    else
		                    {
		                        // A negative index is treated as the complement of the insertion
		                        // position; for example, -3 inserts at position 2. If the caller
		                        // already exists, the copy takes over the existing node's timings.
		                        int childIndex = current.IndexOfChild(copy);
		                        if (childIndex >= 0)
		                        {
		                            CallTreeNode2 existing = current.Children[childIndex];
		                            copy.totalTime = existing.totalTime;
		                            copy.ownTime = existing.ownTime;
		                            copy.numberOfCalls = existing.numberOfCalls;
		                        }
		                        else
		                        {
		                            current.Children.Insert(~childIndex, copy);
		                            copy.SetParentNode(current);
		                        }
		                    }
		                    current = copy;
		                }
		            }
		            // The merge flag passed as the third argument is false when the target's
		            // function id already appears on the path.
		            if (!this.IsRecursive(node, functionIds))
		            {
		                result.MergeNode(callerRoot, true, true, true, null, functionIds);
		            }
		            else
		            {
		                result.MergeNode(callerRoot, true, false, true, null, functionIds);
		            }
		        }
		    }
		    // Each visited node adds one to progress. Together with the clone, this fills the
		    // doubled total set in RunAnalysis.
		    progress.AddProgress(1);
		    path.Push(node);
		    if (node.LocatorInfo != null)
		        functionIds.Add(node.LocatorInfo.FunctionID);
		    if (node.Children != null)
		    {
		        foreach (CallTreeNode2 child in node.Children)
		        {
		            this.CollectCallers(child, target, result, path, functionIds, progress);
		        }
		    }
		    path.Pop();
		    if (node.LocatorInfo != null)
		        functionIds.RemoveAt(functionIds.Count - 1);
		}
		/// <summary>
		/// The node must have a LocatorInfo; the result is true when its function id is already on
		/// the path.
		/// </summary>
		private bool IsRecursive(CallTreeNode2 node, List<long> functionIds)
		{
		    return functionIds.Contains(node.LocatorInfo.FunctionID);
		}
		internal void Cancel()
		{
		    this.IsCancelled = true;
		}
		private sealed class AnalysisJob
		{
			public Pelreza.RuntimeAnalyzer.LocatorInfo Target;
			public List<CallTreeNode2> Callers;
			public List<CallTreeNode2> Callees;
			public bool Completed;
			public CallGraphBuilder Builder;
			public Pelreza.RuntimeAnalyzer.RtaProgressInfo Progress;
			public bool IncludeCallers;
			public AnalysisJob()
			{
			}
			/// <summary>
			/// Runs on a thread-pool thread. Completed is set on every exit path, including the
			/// catch, so the polling loop in Analyze always ends.
			/// </summary>
			internal void RunAnalysis(object state)
			{
			    try
			    {
			        if (this.Target == null)
			        {
			            this.Callers = new List<CallTreeNode2>();
			            this.Callees = new List<CallTreeNode2>();
			            this.Completed = true;
			            return;
			        }
			        ThreadSummaryNode2 calleeRoot = new ThreadSummaryNode2(this.Builder.rootNode.ThreadId);
			        this.Callees = new List<CallTreeNode2>();
			        this.Progress = this.Builder.context.UpdateProgressStart("Calculating Callee...");
			        this.Progress.TokenSource = this.Builder.TokenSource;
			        // The total is doubled because the clone and the walk both report against the
			        // same progress object.
			        this.Progress.TotalCount = 2 * this.Builder.rootNode.CountNodes();
			        // The walk runs on a clone because merging would otherwise change the shared
			        // root tree.
			        CallTreeNode2 treeCopy = this.Builder.rootNode.CloneTree(true, false, this.Progress, null);
			        List<long> functionIds = new List<long>();
			        this.Builder.CollectCallees(treeCopy, this.Target, calleeRoot, new Stack<CallTreeNode2>(), functionIds, this.Progress);
			        calleeRoot.ReferenceNode = null;
			        // The reference tree goes through the same walk into a separate node.
			        // RebuildFrom then folds it in through the mapper, and its last argument is
			        // true only when reference merging was requested.
			        if (this.Builder.rootNode.ReferenceNode != null)
			        {
			            CallTreeNode2 referenceCopy = this.Builder.rootNode.ReferenceNode.CloneTree(true, false, null, null);
			            CallTreeNode2 referenceResult = new CallTreeNode2(0);
			            this.Builder.CollectCallees(referenceCopy, this.Target, referenceResult, new Stack<CallTreeNode2>(), new List<long>(), this.Progress);
			            calleeRoot.RebuildFrom(referenceResult, this.Builder.referenceMapper, true, false, !this.Builder.skipReferenceMerge);
			        }
			        this.Callees = calleeRoot.Children;
			        this.Progress.Finish();
			        if (this.IncludeCallers)
			        {
			            functionIds = new List<long>()
			            {
			                this.Target.FunctionInfo.FunctionId
			            };
			            this.Progress = this.Builder.context.UpdateProgressStart("Calculating Caller...");
			            this.Progress.Reset();
			            this.Progress.TotalCount = 2 * this.Builder.rootNode.CountNodes();
			            ThreadSummaryNode2 callerRoot = new ThreadSummaryNode2(this.Builder.rootNode.ThreadId);
			            treeCopy = this.Builder.rootNode.CloneTree(true, false, this.Progress, null);
			            this.Builder.CollectCallers(treeCopy, this.Target, callerRoot, new Stack<CallTreeNode2>(), new List<long>(), this.Progress);
			            callerRoot.ReferenceNode = null;
			            if (this.Builder.rootNode.ReferenceNode != null)
			            {
			                CallTreeNode2 referenceCopy = this.Builder.rootNode.ReferenceNode.CloneTree(true, false, null, null);
			                CallTreeNode2 referenceResult = new CallTreeNode2(0);
			                this.Builder.CollectCallers(referenceCopy, this.Target, referenceResult, new Stack<CallTreeNode2>(), new List<long>(), this.Progress);
			                callerRoot.RebuildFrom(referenceResult, this.Builder.referenceMapper, true, false, !this.Builder.skipReferenceMerge);
			            }
			            this.Callers = callerRoot.Children;
			            this.Progress.Finish();
			        }
			    }
			    catch
			    {
			        if (this.Progress != null)
			            this.Progress.Finish();
			    }
			    this.Completed = true;
			}
		}
	}
}
