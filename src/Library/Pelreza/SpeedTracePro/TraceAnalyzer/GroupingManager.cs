/*
 * Builds the rows shown under a "[Total]" root from a profiled call tree, optionally grouped by
 * thread, namespace path and class, and keeps a second "[Hidden Calltree Nodes]" root for
 * hidden-row totals. Each update clears the visible root and attaches linked clones of the visible
 * input nodes. They go directly under the root, under per-thread summary nodes, or under group
 * nodes that a string-keyed cache finds or creates. Group nodes absorb each routed node's numbers
 * through LightMerge, and aggregation folds identical functions with Merge and FindMergePoint.
 * Each update resets both roots and refills their totals from the last input tree, with tree
 * redraws suspended meanwhile.
 */
using System.Windows.Forms;
using System.Collections;
using System.Windows.Forms.VisualStyles;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Engine;

namespace Pelreza.SpeedTracePro.TraceAnalyzer
{
	/// <summary>
	/// Owns the two summary roots and rebuilds the visible one on demand. The host tree only has
	/// its updates suspended and resumed here; the rows themselves come from the roots.
	/// </summary>
	public class GroupingManager
	{
		/// <summary>
		/// Root whose children are replaced by every grouping update. statisticsFix passes it by
		/// ref, so the totals call may replace this reference.
		/// </summary>
		RootSummaryNode mAllVisibleRoot;
		RootSummaryNode mAllHiddenRoot;
		/// <summary>
		/// Input tree of the last update. fillThreadNodesVisible and statisticsFix read it, so it
		/// must be set before either runs.
		/// </summary>
		CallTreeNode mcalltreeRootInput;
		
		readonly VirtualTree mTree;
		/// <summary>
		/// Starts empty and is replaced by the constructor's list when one is given. Entries that
		/// are not CallTreeNode act as null and never match.
		/// </summary>
		readonly ArrayList mBookmarks = new ArrayList();

		/// <summary>
		/// Cache of group nodes keyed by namespace part or "Namespace::Class". It is cleared at
		/// each rebuild and for each grouping target, so group nodes are never shared across
		/// rebuilds or targets.
		/// </summary>
		readonly HashtableEx<string, CallTreeNode> mNamespaces = new HashtableEx<string, CallTreeNode>();

		public GroupingManager(VirtualTree tree, ArrayList bookmarks)
		{
			mTree = tree;
			// The roots exist from construction, with labels registered in the InfoMain method
			// table, so both properties are non-null before any update.
			CreateRoots(out mAllVisibleRoot, out mAllHiddenRoot);
			if(bookmarks != null)
			{
				mBookmarks = bookmarks;
			}
		}

		/// <summary>
		/// Common parent given to both roots in statisticsFix.
		/// </summary>
		readonly CallTreeNode mVirtualParent = new CallTreeNode();


		public RootSummaryNode AllVisibleRoot
		{
			get
			{
				return mAllVisibleRoot;
			}
		}

		public RootSummaryNode AllHiddenRoot
		{
			get
			{
				return mAllHiddenRoot;
			}
		}

		public void UpdateGrouping(CallTreeNode dataRoot, bool groupByThread, bool groupByNameSpace, bool groupByClassName)
		{
			// This public form never aggregates identical functions.
			UpdateGrouping(dataRoot, groupByThread, groupByNameSpace, groupByClassName, false);
		}

		/// <summary>
		/// Builds from a flat list instead of a tree and attaches nodes with AddChild. The other
		/// overload sets Parent instead. Bookmarks are not refreshed on this path.
		/// </summary>
		public void UpdateGroupingV2(ArrayList nodes,bool groupByThread, bool groupByNameSpace, bool groupByClassName, bool aggregateIdenticalFunctions)
		{
			// Children from earlier updates are dropped before the new ones are added.
			RootSummaryNode targetRoot = mAllVisibleRoot;
			if(mAllVisibleRoot.ChildrenHash!=null)
			{
				mAllVisibleRoot.ChildrenHash.Clear();
			}
			

			mNamespaces.Clear();
			// Suspends the tree's updates and layout while nodes are rebuilt. The finally block
			// below resumes them even if grouping throws.
			mTree.SuspendDataUpdate();
			mTree.SuspendLayout();
			try
			{
				if(!groupByThread)
				{
					foreach(CallTreeNode node in nodes)
					{
						if(node.IsVisible)
						{
							ClonedLinkedCallTreeNode newNode = new ClonedLinkedCallTreeNode(node);
							// Class-only grouping: the node goes under a "<Namespace::Class>"
							// group node, which is created under the root on first use of that
							// key.
							if(!groupByNameSpace && groupByClassName)
							{
								string fullNamespace = ((newNode) as CallTreeNode).FunctionInfo.Namespace + "::" + 
									((newNode) as CallTreeNode).FunctionInfo.ClassName;
								CallTreeNode foundNode = InsertNode(targetRoot, newNode, fullNamespace, 
									true, true, aggregateIdenticalFunctions, true);
								
								(targetRoot as CallTreeNode).AddChild(foundNode);
								foundNode.TraceProfilerInfo = 
									((newNode) as CallTreeNode).TraceProfilerInfo;
							}
							else if(!groupByClassName && !groupByNameSpace)
							{
								// Flat mode with aggregation: the clone gets ID 0 and is merged
								// into the root. If FindMergePoint then yields a linked clone, a
								// fresh clone of the node is added beneath it.
								if(aggregateIdenticalFunctions)
								{
									((newNode) as CallTreeNode).ID = 0;
									bool merged = ((targetRoot) as CallTreeNode).Merge((newNode) as CallTreeNode);
									ClonedLinkedCallTreeNode mergeCandidate = (targetRoot as CallTreeNode).FindMergePoint((newNode) as CallTreeNode) 
										as ClonedLinkedCallTreeNode;
									if(mergeCandidate!=null)
									{
										ClonedLinkedCallTreeNode clone = new ClonedLinkedCallTreeNode(newNode);
										(mergeCandidate as CallTreeNode).AddChild(clone);

									}
								}
								else
								{
									(targetRoot as CallTreeNode).AddChild(newNode);
								}
							}
							else
							{
								// Namespace grouping: the node is first attached directly to the
								// root. InsertNameSpaces below then moves the root's children into
								// namespace groups. The profiler info is read before the attach
								// and written back after it.
								TraceProfileInfo info = (newNode as CallTreeNode).TraceProfilerInfo;
							
								(targetRoot as CallTreeNode).AddChild(newNode);
								(newNode as CallTreeNode).TraceProfilerInfo = info;
							
							}
						}
					}
					CallTreeNode.BranchInfo rootBranchInfo = (targetRoot as CallTreeNode).UpdateBranchInfo(false);

					mcalltreeRootInput = targetRoot as CallTreeNode;
				}
				else
				{
					// Thread grouping gathers clones of the visible nodes under a temporary
					// parent. It then becomes the input, so fillThreadNodesVisible can bucket them
					// per thread.
					CallTreeNode threadInput = new CallTreeNode();
					foreach(CallTreeNode node in nodes)
					{
						if(node.IsVisible)
						{
							threadInput.AddChild(new ClonedLinkedCallTreeNode(node));
						}
					}
					mcalltreeRootInput = threadInput;
					fillThreadNodesVisible();
					(targetRoot as CallTreeNode).UpdateBranchInfo(false);
				}

				// Namespace grouping runs on the root whichever branch built it, passing
				// groupByThread as the flag that keeps thread IDs on group nodes.
				if(groupByNameSpace)
				{
					InsertNameSpaces(targetRoot, groupByThread, groupByClassName, aggregateIdenticalFunctions, true);
				}

				System.Threading.Thread.Sleep(100);

				CallTreeNode.BranchInfo bi = (targetRoot as CallTreeNode).UpdateBranchInfo(false);
				
				// Runs last because it resets the roots and recomputes their totals from the
				// finished input tree.
				statisticsFix();
			}
			finally
			{	
				mTree.ResumeDataUpdate();
				mTree.ResumeLayout();
			}
		}

		void UpdateGrouping(CallTreeNode dataRoot, bool groupByThread, bool groupByNameSpace, bool groupByClassName, bool aggregateIdenticalFunctions)
		{
			// A null input leaves the current grouping untouched. The check returns before updates
			// are suspended, so there is nothing to resume.
			if (dataRoot== null)
			{
				return;
			}

			mNamespaces.Clear();
			mcalltreeRootInput = dataRoot;
			mTree.SuspendDataUpdate();
			mTree.SuspendLayout();
			try
			{
				//Clear the previous tree!!!!
				if (mAllVisibleRoot.ChildrenHash != null) 
					mAllVisibleRoot.ChildrenHash.Clear();

				if (!groupByThread)
				{
					foreach(CallTreeNode node in dataRoot.VisibleChildren)
					{
						if(node.IsVisible)
						{
							ClonedLinkedCallTreeNode newNode = new ClonedLinkedCallTreeNode(node);
							if(!groupByNameSpace && groupByClassName)
							{
								string fullNamespace = ((newNode) as CallTreeNode).FunctionInfo.Namespace + "::" + 
									((newNode) as CallTreeNode).FunctionInfo.ClassName;
								CallTreeNode foundNode = InsertNode(mAllVisibleRoot, newNode, fullNamespace, 
									true, true, aggregateIdenticalFunctions,false);
								// InsertNode only sets Parent when it creates the group node; this
								// line attaches the returned group to the root again.
								foundNode.Parent = (mAllVisibleRoot as CallTreeNode);
								foundNode.TraceProfilerInfo = 
									((newNode) as CallTreeNode).TraceProfilerInfo;
							}
							else
							{
								// Covers the flat, namespace and thread-less class cases alike.
								// The clone hangs under the root until the namespace pass below
								// regroups it.
								TraceProfileInfo info = (newNode as CallTreeNode).TraceProfilerInfo;
								(newNode as CallTreeNode).Parent = (mAllVisibleRoot as CallTreeNode);
								(newNode as CallTreeNode).TraceProfilerInfo = info;
							}
						}
					}
					// The root takes the input's filter before branch info is rebuilt, and again
					// after grouping.
					mAllVisibleRoot.Filter = dataRoot.Filter;
					var x = (mAllVisibleRoot as CallTreeNode).UpdateBranchInfo(false);
				}
				else
				{
					fillThreadNodesVisible();

					mAllVisibleRoot.Filter = dataRoot.Filter;
					var x = (mAllVisibleRoot as CallTreeNode).UpdateBranchInfo(false);
				}

				if(groupByNameSpace)
				{
					// With threads, each thread node's children are regrouped separately. Without
					// them, the root's children are regrouped with thread IDs cleared on the group
					// nodes.
					if(groupByThread)
					{
						InsertThreadNameSpaces(groupByClassName, aggregateIdenticalFunctions);
					}
					else
					{
						InsertNameSpaces(mAllVisibleRoot, false, groupByClassName, aggregateIdenticalFunctions, false);
					}
				}
				else if (groupByClassName)
				{
					if(groupByThread)
					{
						InsertThreadClasses(aggregateIdenticalFunctions);
					}
				}

				System.Threading.Thread.Sleep(100);

				mAllVisibleRoot.Filter = dataRoot.Filter;
				
				// Bookmark flags are refreshed after grouping so the new group nodes and clones
				// are also checked.
				updateBookmarks(mAllVisibleRoot);

				CallTreeNode.BranchInfo bi = (mAllVisibleRoot as CallTreeNode).UpdateBranchInfo(false);

				statisticsFix();
			}
			finally
			{	
				mTree.ResumeDataUpdate();
				mTree.ResumeLayout();
			}
		}

		/// <summary>
		/// Creates one ThreadSummaryNode per distinct ThreadID among the input's visible children,
		/// in order of first appearance. Each input node is added to its thread's totals via
		/// LightMerge, and a shallow clone of it is placed under that thread node.
		/// </summary>
		void fillThreadNodesVisible()
		{
			mNamespaces.Clear();
			HashtableEx<uint, CallTreeNode> foundthreads = new HashtableEx<uint, CallTreeNode>();
			foreach (CallTreeNode node in mcalltreeRootInput.VisibleChildren)
			{
				// An unseen ID yields null here, which the code treats as the signal to create a
				// new thread node.
				CallTreeNode foundThread = foundthreads[node.RawData.ThreadID];
				if (foundThread==null)
				{
					// The label is "[id]" by default, and ID 0 becomes "<shared threads>". A
					// non-empty name from the node's own map gives, for example, "[12 Worker]".
					// The reference map is consulted only when the node's map lacks the ID, not
					// when its name is empty.
					string template = string.Format("[{0}]", node.RawData.ThreadID);
					long threadid = node.RawData.ThreadID;
					uint methodId;
					if(node.RawData.ThreadID == 0)
					{
						template = "<shared threads>";
					}
					else if(node.TraceProfilerInfo.Thread2Name.ContainsKey(threadid))
					{
						string name = node.TraceProfilerInfo.Thread2Name[threadid];
						if(!string.IsNullOrEmpty(name))
						{
							template = string.Format("[{0} {1}]", node.RawData.ThreadID, name);
						}
					}
					//using fallback
					else if(TraceProfilersInfo.InfoReference != null)
					{
						if(TraceProfilersInfo.InfoReference.Thread2Name.ContainsKey(threadid))
						{
							string name = TraceProfilersInfo.InfoReference.Thread2Name[threadid];
							if(!string.IsNullOrEmpty(name))
							{
								template = string.Format("[{0} {1}]", node.RawData.ThreadID, name);
							}
						}
					}

					// The label is registered in the node's own method table, so the thread row
					// shows it as its method name.
					methodId = CreateMethodID(node.TraceProfilerInfo, template);

					foundThread = (new ThreadSummaryNode());
					foundThread.RawData.ThreadID = node.RawData.ThreadID;
					foundThread.RawData.MethodId = methodId;
					foundthreads[node.RawData.ThreadID] = foundThread;
				}
				// Only a new thread node has no parent, so this attaches each thread node to the
				// root exactly once and takes the profiler info of its first node.
				if(foundThread.Parent == null)
				{
					foundThread.Parent = mAllVisibleRoot;
					foundThread.TraceProfilerInfo = node.TraceProfilerInfo;
				}

				foundThread.LightMerge(node);

				CallTreeNode clone = node.Clone(false);
				clone.Parent = foundThread;
				clone.TraceProfilerInfo = node.TraceProfilerInfo;
			}
		}

		/// <summary>
		/// Creates the roots with their fixed labels. Only the hidden root's times are zeroed here;
		/// statisticsFix zeroes both after each update.
		/// </summary>
		static void CreateRoots(out RootSummaryNode allVisibleRoot, out RootSummaryNode allHiddenRoot)
		{
			allVisibleRoot = new RootSummaryNode();
			string templateFull = "[Total]";

			uint methodId = CreateMethodID(TraceProfilersInfo.InfoMain, templateFull);
			allVisibleRoot.RawData.MethodId = methodId;


			allHiddenRoot = new RootSummaryNode();
			templateFull = "[Hidden Calltree Nodes]";
			methodId = CreateMethodID(TraceProfilersInfo.InfoMain, templateFull);
			allHiddenRoot.RawData.MethodId = methodId;
			allHiddenRoot.RawData.MethodTime_Set(0);
			allHiddenRoot.RawData.OwnTime_Set(0);
		}




		/// <summary>
		/// Creates a Method entry in the SpeedTrace profile infrastructure
		/// </summary>
		/// <param name="info"></param>
		/// <param name="template">"Assembly::Namespace::Class::Fcn" or "[Total]" or "[Hidden Calltree Nodes]"</param>
		/// <returns></returns>
		static uint CreateMethodID(TraceProfileInfo info, string template)
		{
			// Builds a function entry whose only content is the label and registers it in the
			// given method table. The returned ID is what makes the label appear as a node's name.
			var raw = new MemberFunctionInfo(template, false, 0, 0, 0);
			return info.MethodTable.Create(raw);
		}

		/// <summary>
		/// objective: mark each nodes in the calltree with the bookmark marker if it is bookmarked
		/// </summary>
		/// <param name="node"></param>
		void updateBookmarks(CallTreeNode node)
		{
			// Assigns false as well as true, so flags left from an earlier grouping are cleared.
			// The cost is the number of visible nodes times the number of bookmarks.
			node.IsBookMarked = IsNodeBookmarked(node);

			foreach (CallTreeNode childnode in node.VisibleChildren) 
			{
				updateBookmarks(childnode);
			}
		}

		bool IsNodeBookmarked(CallTreeNode node)
		{
			return (GetBookmarkIndex(node) != -1);
		}

		/// <summary>
		/// Linear scan that returns the first matching index, or -1. A match needs the same
		/// MethodId and either equal thread IDs or a thread ID of 0 on either side. For example, a
		/// bookmark for method 7 on thread 0 matches method 7 on thread 5.
		/// </summary>
		int GetBookmarkIndex(CallTreeNode node)
		{
			for (int i = 0; i < mBookmarks.Count;i++)
			{
				CallTreeNode thisnode = mBookmarks[i] as CallTreeNode;
				// For a null entry the lifted comparison is false, so such entries are skipped
				// without dereferencing.
				if ((thisnode?.RawData.MethodId) == node.RawData.MethodId)
				{
					if(thisnode.RawData.ThreadID == node.RawData.ThreadID)
						return i;
					if(thisnode.RawData.ThreadID == 0)
						return i;
					if(node.RawData.ThreadID == 0)
						return i;
				}
			}
			return -1;
		}

        /// <summary>
        /// hierarchialize is true here, so namespace groups keep the thread's ID. Each
        /// InsertNameSpaces call clears the cache, so groups stay within their own thread.
        /// </summary>
        private void InsertThreadNameSpaces(bool groupByClassName, bool aggregateIdenticalFunctions)
		{
			foreach(CallTreeNode node in mAllVisibleRoot.VisibleChildren)
			{
				InsertNameSpaces(node, true, groupByClassName, aggregateIdenticalFunctions, false);
			}
		}

        private void InsertThreadClasses(bool aggregateIdenticalFunctions)
        {
            foreach (CallTreeNode node in mAllVisibleRoot.VisibleChildren)
            {
                InsertClasses(node, true, aggregateIdenticalFunctions, false);
            }
        }

        /// <summary>
        /// Regroups the target's visible children under one "&lt;Namespace::Class&gt;" node per
        /// class. The children are captured before ChildrenHash is cleared, and a target without
        /// ChildrenHash is left as it is.
        /// </summary>
        void InsertClasses(CallTreeNode target, bool hierarchialize, bool aggregateIdenticalFunctions, bool InsertActualNode)
        {
            if (target.ChildrenHash == null)
                return;

            var children = target.VisibleChildren;
            target.ChildrenHash.Clear();
            mNamespaces.Clear();
            foreach (CallTreeNode node in children)
            {
                string fullClassName = node.FunctionInfo.Namespace + "::" + node.FunctionInfo.ClassName;
                CallTreeNode dummyNode = InsertNode(target, node, fullClassName,
                        true, hierarchialize, aggregateIdenticalFunctions, InsertActualNode);
                dummyNode.Parent = target;
                dummyNode.TraceProfilerInfo = node.TraceProfilerInfo;
            }
        }


        /// <summary>
        /// For each child, walks its namespace parts, making or reusing one group node per part,
        /// each beneath the previous one. For example, parts "System","IO" give &lt;System&gt;
        /// under the target and &lt;IO&gt; under &lt;System&gt;. The clone goes under &lt;IO&gt;,
        /// or under a class node there when showClasses is set.
        /// </summary>
        void InsertNameSpaces(CallTreeNode target, bool hierarchialize, bool showClasses, bool aggregateIdenticalFunctions, bool InsertActualNode)
		{
			if(target.ChildrenHash == null)
				return;

			var children = target.VisibleChildren;
			target.ChildrenHash.Clear();
			mNamespaces.Clear();
			foreach (CallTreeNode node in children)
			{
				// A node without FunctionInfo is grouped under "[unknown]". With showClasses set,
				// such a node gets that group but no class node and no clone. A node with no
				// namespace parts is not placed anywhere.
				string[] namespaceparts = node.FunctionInfo != null ? node.FunctionInfo.NamespaceParts : new string[1] { "[unknown]" } ;

				CallTreeNode parenthierarchy = target;
				for (int namespacecount = 0; namespacecount < namespaceparts.Length; namespacecount++)
				{
					string ns = namespaceparts[namespacecount];
					bool isLastNameSpace = (namespacecount == namespaceparts.Length - 1);
					// Only the innermost namespace node takes the clone, and only when classes are
					// not shown; otherwise the class node created below takes it.
					bool generateActualNode = !showClasses & isLastNameSpace;
					
					parenthierarchy = InsertNamespaceNode(parenthierarchy, node, ns,
						generateActualNode, hierarchialize, aggregateIdenticalFunctions, InsertActualNode);

					if(isLastNameSpace && showClasses)
					{
						if(node.FunctionInfo != null)
						{
							string fullClassName = node.FunctionInfo.Namespace + "::" + node.FunctionInfo.ClassName;
							CallTreeNode dummyNode = InsertNode(parenthierarchy, node, fullClassName,
								true, hierarchialize, aggregateIdenticalFunctions, InsertActualNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the group node for one namespace level, which becomes the parent for the next
		/// level. The group node's label, thread ID and attach rules are the same as in InsertNode.
		/// </summary>
		CallTreeNode InsertNamespaceNode(CallTreeNode parent, CallTreeNode sourceNode, 
			string fullNamespace, bool generateActualNode, bool hierarchialize, bool aggregateIdenticalFunctions,
			bool InsertActualNode)
		{
			// Group nodes are reused through mNamespaces, keyed by the string passed in, extended
			// while the cached node belongs to another parent. The cache is cleared per target, so
			// each thread gets its own group nodes.
			string key = fullNamespace;
			CallTreeNode foundNode = mNamespaces[key];
			// For example, with "IO" cached under <System>, meeting "IO" under <Foo> tries "IO/",
			// then "IO//", until a match with this parent or a free key is found.
			while(foundNode != null && foundNode.Parent != parent)
			{
				key += "/";
				foundNode = mNamespaces[key];
			}
			if(foundNode == null)
			{
				foundNode = new NamespaceSummaryNode();

				string fnk = "<" + fullNamespace + ">";
				uint methodid = CreateMethodID(sourceNode.TraceProfilerInfo, fnk);
				foundNode.RawData.ThreadID = sourceNode.RawData.ThreadID;
				// Without hierarchy the group node belongs to no thread, so bookmarks of any
				// thread of that method match it.
				if(!hierarchialize)
				{
					foundNode.RawData.ThreadID = 0;
				}
				foundNode.RawData.MethodId = methodid;
				mNamespaces[key] = foundNode;
				//add foundNode as a child to parent
				foundNode.Parent = parent;
				foundNode.TraceProfilerInfo = sourceNode.TraceProfilerInfo;
				if(foundNode.FunctionInfo!=null)
				{
					foundNode.FunctionInfo.IsGroupNode = true;
				}
			}
			// Runs for new and reused group nodes alike, so each group accumulates the numbers of
			// every node routed through it.
			foundNode.LightMerge(sourceNode);
			if(generateActualNode)
			{
				ClonedLinkedCallTreeNode actualNode = new ClonedLinkedCallTreeNode(sourceNode);
				// Aggregation zeroes the clone's ID before Merge and adds a second clone under any
				// merge point found. Otherwise the clone is attached directly, through AddChild or
				// by setting Parent as InsertActualNode selects.
				if(aggregateIdenticalFunctions)
				{
					actualNode.ID = 0;
					foundNode.Merge(actualNode);
					ClonedLinkedCallTreeNode mergeCandidate = foundNode.FindMergePoint(actualNode) as ClonedLinkedCallTreeNode;
					if(mergeCandidate!=null)
					{
						ClonedLinkedCallTreeNode cloned = new ClonedLinkedCallTreeNode(sourceNode);
						if(InsertActualNode)
						{
							mergeCandidate.AddChild(cloned);
						}
						else
						{
							cloned.Parent = mergeCandidate;
						}							
					}
				}
				else
				{
					if(InsertActualNode)
					{
						foundNode.AddChild(actualNode);
					}
					else
					{
						(actualNode as CallTreeNode).Parent = foundNode;
					}
				}
				actualNode.TraceProfilerInfo = sourceNode.TraceProfilerInfo;
			}
			return foundNode;
		}

		/// <summary>
		/// Finds or creates the class group node for the given key. Unlike InsertNamespaceNode, a
		/// cached node is returned whatever its parent, so the parent argument is used only when
		/// the node is created.
		/// </summary>
		CallTreeNode InsertNode(CallTreeNode parent, CallTreeNode sourceNode, 
			string fullClassName, bool generateActualNode, bool hierarchialize, bool aggregateIdenticalFunctions,
			bool InsertActualNode)
		{
			// The key is "Namespace::Class", so it does not collide with the single namespace
			// parts that InsertNamespaceNode stores in the same cache.
			CallTreeNode foundNode = mNamespaces[fullClassName];
			if(foundNode == null)
			{
				foundNode = new ClassSummaryNode();
				string fnk = "<" + fullClassName + ">";
				uint methodid = CreateMethodID(sourceNode.TraceProfilerInfo, fnk);
				foundNode.RawData.ThreadID = sourceNode.RawData.ThreadID;
				if(!hierarchialize)
				{
					foundNode.RawData.ThreadID = 0;
				}
				foundNode.RawData.MethodId = methodid;
				mNamespaces[fullClassName] = foundNode;
				//add foundNode as a child to parent
				foundNode.Parent = parent;
				foundNode.TraceProfilerInfo = sourceNode.TraceProfilerInfo;
				if(foundNode.FunctionInfo!=null)
				{
					foundNode.FunctionInfo.IsGroupNode = true;
				}
			}
			foundNode.LightMerge(sourceNode);
			if(generateActualNode)
			{
				ClonedLinkedCallTreeNode actualNode = new ClonedLinkedCallTreeNode(sourceNode);
				// Same aggregation rules as in InsertNamespaceNode: the clone gets ID 0, and a
				// second clone is attached under any merge point found.
				if(aggregateIdenticalFunctions)
				{
					actualNode.ID = 0;
					bool merged = foundNode.Merge(actualNode);
					ClonedLinkedCallTreeNode mergeCandidate = foundNode.FindMergePoint(actualNode) as ClonedLinkedCallTreeNode;
					if(mergeCandidate!=null)
					{
						ClonedLinkedCallTreeNode cloned = new ClonedLinkedCallTreeNode(sourceNode);
						if(InsertActualNode)
						{
							mergeCandidate.AddChild(cloned);
						}
						else
						{
							cloned.Parent = mergeCandidate;
						}
					}
				}
				else
				{
					if(InsertActualNode)
					{
						foundNode.AddChild(actualNode);
					}
					else
					{
						(actualNode as CallTreeNode).Parent = foundNode;
					}
				}
				actualNode.TraceProfilerInfo = sourceNode.TraceProfilerInfo;
			}
			return foundNode;
		}

		/// <summary>
		/// Replaces both roots' profiles with fresh ones that keep only their method IDs, and
		/// zeroes their times and IL size. When a comparison reference is set, empty reference data
		/// is added. The reset comes before the totals calls, so the roots carry no numbers from
		/// the previous grouping.
		/// </summary>
		private void statisticsFix()
		{
			uint id = mAllVisibleRoot.RawData.MethodId;
			mAllVisibleRoot.RawData = new MethodProfile {MethodId = id};
			mAllVisibleRoot.RawData.MethodTime_Set(0);
			mAllVisibleRoot.RawData.OwnTime_Set(0);
			mAllVisibleRoot.TotalCPUTime = 0;
			mAllVisibleRoot.OwnCPUTime = 0;
			mAllVisibleRoot.FunctionInfo.IlSize = 0;
			if (MainClass.CompareToReference != null)
			{
				mAllVisibleRoot.RawData.RawDataReference = new MethodProfileShort();
			}

			id = mAllHiddenRoot.RawData.MethodId;
			mAllHiddenRoot.RawData = new MethodProfile{MethodId = id};
			mAllHiddenRoot.RawData.MethodTime_Set(0);
			mAllHiddenRoot.RawData.OwnTime_Set(0);
			mAllHiddenRoot.FunctionInfo.IlSize = 0;
			if (MainClass.CompareToReference != null)
			{
				mAllHiddenRoot.RawData.RawDataReference = new MethodProfileShort();
			}

			// Both roots share one parent node, assigned on every update.
			mAllVisibleRoot.Parent = mVirtualParent;
			mAllHiddenRoot.Parent = mVirtualParent;

			// Both totals are computed from the last input tree. In the ungrouped flat V2 case
			// that tree is the visible root itself.
			mcalltreeRootInput.GetTotalVisibleRowsRoot(ref mAllVisibleRoot);
			mcalltreeRootInput.GetTotalHiddenRowsRoot(ref mAllHiddenRoot);
			// The hidden-nodes row is shown only when its computed call count is non-zero.
			mAllHiddenRoot.IsVisible = mAllHiddenRoot.RawData.Calls != 0;
		}
	}
}
