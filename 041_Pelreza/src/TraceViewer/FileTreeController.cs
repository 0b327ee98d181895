/*
 * Builds the grouped call tree that the tree view shows, either from the children of a source node
 * (Rebuild) or from a flat list of nodes (LoadNodes). Each visible call is wrapped in a
 * CallNodeProxy and placed under the view root directly, under one node per process, under a chain
 * of namespace nodes, under a class node, or under a mix of these. Group nodes are found or
 * created through groupNodeCache, which is cleared before each grouping pass. While a build runs,
 * the tree control's data updates and layout are suspended, and they are resumed in a finally
 * block. A build that completes ends with resetRootNodes, which zeroes the statistics of both
 * roots and attaches them to the current source node.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace TraceViewer
{
    /// <summary>
    /// Create or update the grouped call tree (by process, namespace or class) shown in the tree view
    /// </summary>
    public class FileTreeController
    {
        /// <summary>
        /// Root returned by DataRoot. Its times are zeroed when it is created and again by
        /// resetRootNodes, and it is hidden when its call count is zero after attaching.
        /// </summary>
        private EmptyNode rootFilteredFunctionNode;
        /// <summary>
        /// Root returned by ViewRoot, below which all grouped nodes are linked.
        /// </summary>
        private EmptyNode rootFunctionNode;
        /// <summary>
        /// Node whose children Rebuild groups; LoadNodes sets it to the view root itself.
        /// resetRootNodes calls methods on it, so it must be set before that runs.
        /// </summary>
        private CallNode2 sourceNode;
        private readonly Infralution.Controls.VirtualTree.VirtualTree functionTree;
        /// <summary>
        /// Nodes to highlight, matched by symbol id and process id in indexOfMarkedNode.
        /// </summary>
        private readonly ArrayList markedNodes = new ArrayList();
        /// <summary>
        /// Group nodes keyed by "library id:class name" for class nodes, or by namespace part plus
        /// trailing slashes for namespace nodes. It is cleared before each pass, so nodes from an
        /// earlier build are not reused.
        /// </summary>
        private readonly NodeMap<string, CallNode2> groupNodeCache = new NodeMap<string, CallNode2>();
        /// <summary>
        /// Common parent assigned to both roots in resetRootNodes.
        /// </summary>
        private readonly CallNode2 rootParent = new CallNode2();

        /// <summary>
        /// Both roots get new temporary symbols in the clock's symbol table. A null markedNodes
        /// keeps the empty list from the field initializer.
        /// </summary>
        public FileTreeController(Infralution.Controls.VirtualTree.VirtualTree functionTree, ArrayList markedNodes)
        {
			this.functionTree = functionTree;

            createRootFunctionNodes(out this.rootFunctionNode, out this.rootFilteredFunctionNode);

            if (markedNodes != null)
            {
                this.markedNodes = markedNodes;
            }
        }

		#region ---------------------------- public methods ---------------------------

        public EmptyNode ViewRoot
        {
            get { return rootFunctionNode; }
        }
       
        /// <summary>
        /// AttachDataRoot takes this field by ref, so after a build it may hold a different
        /// instance than the one created here.
        /// </summary>
        public EmptyNode DataRoot
        {
            get { return rootFilteredFunctionNode; }
        }

        /// <summary>
        /// Create or update the tree for the children of <paramref name="source"/>.
        /// </summary>
        public void Rebuild(CallNode2 source,
                            bool byProcess,
                            bool byNamespace,
                            bool byClass)
        {
            // The public overload always passes mergeEqualCalls as false; only LoadNodes lets a
            // caller turn merging on.
            Rebuild(source, byProcess, byNamespace, byClass, false);
        }

        /// <summary>
        /// Create or update the tree for the nodes in <paramref name="nodes"/>.
        /// </summary>
        public void LoadNodes(ArrayList nodes,
                              bool byProcess,
                              bool byNamespace,
                              bool byClass,
                              bool mergeEqualCalls)
        {
            // Here the calls are joined to the view root with Add, unlike Rebuild, which sets
            // ParentNode.
            EmptyNode root = rootFunctionNode;

            // The child index may be null, in which case it is left as is.
            Dictionary<NodeKey, CallNode2> childIndex = rootFunctionNode.ChildIndex;
            if (childIndex != null)
                childIndex.Clear();

			groupNodeCache.Clear();

			this.functionTree.SuspendDataUpdate();
            this.functionTree.SuspendLayout();
			
			try
			{
				// With byProcess set, this block is skipped, so no nodes are added from the list;
				// only namespace regrouping of the root's existing children and the statistics
				// passes run.
				if (!byProcess)
				{
					foreach (object aNode in nodes)
					{
						CallNode2 callNode = (CallNode2)aNode;

						// Hidden calls are skipped and appear in no group.
						if (callNode.IsVisible == false)
							continue;

						CallNodeProxy functionNodeTree = new CallNodeProxy(callNode);

						// Class-only grouping. For example, library id 3 and class "Parser" give
						// the key "3:Parser", so every call with that key shares one ClassNode
						// from the cache.
						if (!byNamespace && byClass)
						{
							string startNodeKey = functionNodeTree.functionData.InstrumentationLibraryId + ":" + functionNodeTree.functionData.ClassName;

							// Passes true for byProcess, so the class node keeps the process id of
							// the call that first created it.
							CallNode2 tmpStartNodeNode = createFunctionTreeNode(root, functionNodeTree, startNodeKey, true, true, mergeEqualCalls, true);
							root.Add(tmpStartNodeNode);

							tmpStartNodeNode.ProcessInfo = functionNodeTree.ProcessInfo;
						}
						else if (!byClass && !byNamespace)
						{
							// With merging on, a call is placed below an equal call already
							// present at the root; a call with no match is added to the root.
							if (mergeEqualCalls)
							{
								// The proxy's call time is set to zero before it is compared with
								// the root's children.
								functionNodeTree.functCallIncTime = 0;

								bool exists = root.existsInChildren(functionNodeTree);

								CallNodeProxy replaceFunctionNode = root.getFunctionInChildren(functionNodeTree) as CallNodeProxy;
								if (replaceFunctionNode != null) 
								{
                                    // The match gets a new proxy built from this proxy, not the
                                    // proxy itself.
                                    CallNodeProxy tmpFunctionNodeClone = new CallNodeProxy(functionNodeTree);
                                    replaceFunctionNode.Add(tmpFunctionNodeClone);
								}
								else
								{
									root.Add(functionNodeTree);
								}
							}
							else
							{
								root.Add(functionNodeTree);
							}
						}
						else
						{
							// Covers namespace grouping, with or without classes. Calls go
							// straight under the root here and are moved by groupByNamespace
							// below. The process info is read before Add and written back after
							// it, so the proxy keeps the value it had before Add.
							TraceProcessInfo processInfo = functionNodeTree.ProcessInfo;
							root.Add(functionNodeTree);
							functionNodeTree.ProcessInfo = processInfo;
						}
					}

					// sourceNode becomes the view root, so resetRootNodes attaches the roots to
					// that node.
					CallNode2.FilterResult stat = root.updateFunctionStatistics(false);
					sourceNode = root;
				}

				if (byNamespace)
				{
					// addAsChild is true, so copies are joined to their group nodes with Add.
					groupByNamespace(root, byProcess, byClass, mergeEqualCalls, true);
				}

				Thread.Sleep(100);

				// Statistics are recomputed after grouping, then the roots are reset and attached.
				CallNode2.FilterResult finalStat = root.updateFunctionStatistics(false);
				resetRootNodes();
			}
			finally
			{
				// Resumed in finally, so the control is not left suspended when a step throws.
				this.functionTree.ResumeDataUpdate();
                this.functionTree.ResumeLayout();
            }
		}

		#endregion public methods

		/// <summary>
		/// Create or update the tree for the children of <paramref name="source"/>, grouped as requested.
		/// </summary>
		private void Rebuild(CallNode2 source,
                             bool byProcess,
                             bool byNamespace,
                             bool byClass,
                             bool mergeEqualCalls)
		{
			// A null source leaves both the tree and sourceNode unchanged.
			if (source == null)
				return;

			groupNodeCache.Clear();
			sourceNode = source;

			this.functionTree.SuspendDataUpdate();
            this.functionTree.SuspendLayout();
			
			try
			{
				rootFunctionNode.ChildIndex?.Clear();

				CallNode2 current = sourceNode;

				// Without process grouping, each visible child's proxy is linked to the view root
				// by setting ParentNode.
				if (!byProcess)
				{
					foreach (CallNode2 child in current.Children)
					{
						if (!child.IsVisible)
							continue;

						CallNodeProxy functionNodeTree = new CallNodeProxy(child);

						if (!byNamespace && byClass)
						{
							string startNodeKey = functionNodeTree.functionData.InstrumentationLibraryId + ":" + functionNodeTree.functionData.ClassName;

							// addAsChild is false, so the copies are linked to the class node
							// through ParentNode; byProcess is passed as true.
							CallNode2 tmpStartNodeNode = createFunctionTreeNode(rootFunctionNode, functionNodeTree, startNodeKey, true, true, mergeEqualCalls, false);
							tmpStartNodeNode.ParentNode = rootFunctionNode;
							tmpStartNodeNode.ProcessInfo = functionNodeTree.ProcessInfo;
						}
						else
						{
							// No grouping, or namespace grouping: the proxy goes directly under
							// the root, and any namespace regrouping happens below.
							TraceProcessInfo processInfo = functionNodeTree.ProcessInfo;
							functionNodeTree.ParentNode = rootFunctionNode;
							functionNodeTree.ProcessInfo = processInfo;
						}
					}

					// The root takes the source's filter before its statistics are computed.
					rootFunctionNode.Filter = current.Filter;
					rootFunctionNode.updateFunctionStatistics(false);
				}
				else
				{
					GroupByProcess();

					rootFunctionNode.Filter = current.Filter;
					CallNode2.FilterResult stat = rootFunctionNode.updateFunctionStatistics(false);
				}

				// Order of grouping: process nodes first, then namespaces (with class nodes inside
				// them if byClass), or classes alone. Class-only grouping without processes was
				// already done in the loop above, so it is not repeated here.
				if (byNamespace)
				{
					if (byProcess)
						groupAllByNamespace(true, byClass, mergeEqualCalls);
					else
						groupByNamespace(rootFunctionNode, false, byClass, mergeEqualCalls, false);
				}
				else if (byClass)
				{
					if (byProcess)
						groupAllByClass(true, mergeEqualCalls);
				}

				Thread.Sleep(100);

				// The filter is applied again, and marks are set over the whole tree before the
				// final statistics pass.
				rootFunctionNode.Filter = current.Filter;
				markNodes(rootFunctionNode);
				rootFunctionNode.updateFunctionStatistics(false);
				resetRootNodes();
			}
			finally
			{
				this.functionTree.ResumeDataUpdate();
                this.functionTree.ResumeLayout();
            }
		}

		/// <summary>
		/// Group the children of the source node below one node per process.
		/// </summary>
		private void GroupByProcess()
		{
			groupNodeCache.Clear();

			// Keyed by process id; a lookup of an id not yet stored yields null, which is what
			// triggers creating a node.
			NodeMap<uint, CallNode2> processNodes = new NodeMap<uint, CallNode2>();
			CallNode2 current = sourceNode;

			// All children are taken here, hidden ones included, unlike the non-process path.
			foreach (CallNode2 child in current.Children)
			{
				CallNode2 processNode = processNodes[child.Data.ProcessId];

				if (processNode == null)
				{
					// The label defaults to the id-only format. Id 0 uses a fixed label. Otherwise
					// a name is taken from the child's process info, or from the global process
					// when the child's info has no entry. An empty name keeps the default. For
					// example, id 1234 named "app" gets the id-and-name format, and id 1234 with
					// no name anywhere keeps the id-only label.
					string label = string.Format(StringTable.ReadString(15855), child.Data.ProcessId);
					long processKey = child.Data.ProcessId;

					if (child.Data.ProcessId == 0u)
					{
						label = StringTable.ReadString(15880);
					}
					else if (child.ProcessInfo.ProcessNames.ContainsKey(processKey))
					{
						string processName = child.ProcessInfo.ProcessNames[processKey];
						if (!string.IsNullOrEmpty(processName))
							label = string.Format(StringTable.ReadString(15921), child.Data.ProcessId, processName);
					}
					else if (TraceSession2.GlobalProcess != null)
					{
						if (TraceSession2.GlobalProcess.ProcessNames.ContainsKey(processKey))
						{
							string processName = TraceSession2.GlobalProcess.ProcessNames[processKey];
							if (!string.IsNullOrEmpty(processName))
								label = string.Format(StringTable.ReadString(15921), child.Data.ProcessId, processName);
						}
					}

					// The label becomes a temporary symbol in the child's symbol table, and the
					// IdNode refers to it by symbol id.
					uint symbolId = createTemporarySymbol(child.ProcessInfo, label);

					IdNode idNode = new IdNode();
					idNode.Data.ProcessId = child.Data.ProcessId;
					idNode.Data.SymbolId = symbolId;

					processNode = idNode;
					processNodes[child.Data.ProcessId] = processNode;
				}

				// Parent and process info are set once per process node, from the first child of
				// that process.
				if (processNode.ParentNode == null)
				{
					processNode.ParentNode = rootFunctionNode;
					processNode.ProcessInfo = child.ProcessInfo;
				}

				// The process node's statistics absorb each child, and a copy of the child is
				// placed under it.
				processNode.CombineWith(child);

				CallNode2 copy = child.CreateCopy(false);
				copy.ParentNode = processNode;
				copy.ProcessInfo = child.ProcessInfo;
			}
		}

		/// <summary>
		/// Create the root nodes for the view and the data tree.
		/// </summary>
		private static void createRootFunctionNodes(out EmptyNode rootUnFilteredFunctionNode, out EmptyNode rootFilteredFunctionNode)
		{
			// Both symbols go into the clock's symbol table. Only the filtered root starts with
			// zero times.
			rootUnFilteredFunctionNode = new EmptyNode();
			string symbolName = StringTable.ReadString(15958);
			uint symbolId = createTemporarySymbol(TraceSession2.Clock, symbolName);
			rootUnFilteredFunctionNode.Data.SymbolId = symbolId;

			rootFilteredFunctionNode = new EmptyNode();
			symbolName = StringTable.ReadString(15995);
			symbolId = createTemporarySymbol(TraceSession2.Clock, symbolName);
			rootFilteredFunctionNode.Data.SymbolId = symbolId;
			rootFilteredFunctionNode.Data.SetInclusiveTime(0L);
			rootFilteredFunctionNode.Data.SetExclusiveTime(0L);
        }

		private static uint createTemporarySymbol(TraceProcessInfo processInfo, string symbolName)
		{
            // The descriptor has the given name and zero values; the returned id is what group and
            // root nodes store in Data.SymbolId.
            FunctionDescriptor symbolInfo = new FunctionDescriptor(symbolName, false, 0L, 0L, 0);
			
            return processInfo.SymbolTable.AddSymbol(symbolInfo);
		}

		#region marks

		/// <summary>
		/// Recurses over the whole subtree and sets IsMarked to true or false on every node, so
		/// marks left over from a previous build are replaced.
		/// </summary>
		private void markNodes(CallNode2 node)
		{
			node.IsMarked = isMarked(node);

			foreach (CallNode2 child in node.Children)
			{
				markNodes(child);
			}
		}

		private bool isMarked(CallNode2 node)
		{
			return indexOfMarkedNode(node) != -1;
		}

		/// <summary>
		/// A match needs an equal symbol id, and either equal process ids or a process id of 0 on
		/// either side. For example, a marked node with symbol 7 and process 0 matches symbol 7 in
		/// any process. A marked node with symbol 7 and process 12 matches nodes with process 12 or
		/// 0, but not 13. The first matching index is returned.
		/// </summary>
		private int indexOfMarkedNode(CallNode2 node)
		{
			for (int i = 0; i < markedNodes.Count; i++)
			{
				// An entry that is not a CallNode2 makes the null-conditional comparison false, so
				// it is skipped.
				CallNode2 markedNode = markedNodes[i] as CallNode2;

				if (markedNode?.Data.SymbolId == node.Data.SymbolId)
				{
					if (markedNode.Data.ProcessId == node.Data.ProcessId)
						return i;

					if (markedNode.Data.ProcessId == 0u)
						return i;

					if (node.Data.ProcessId == 0u)
						return i;
				}
			}

			return -1;
		}

		#endregion marks

		#region grouping

		/// <summary>
		/// The cache is cleared inside each groupByNamespace call, so namespace nodes are not
		/// shared between process nodes.
		/// </summary>
		private void groupAllByNamespace(bool byProcess, bool byClass, bool mergeEqualCalls)
		{
			foreach (CallNode2 child in rootFunctionNode.Children)
			{
				groupByNamespace(child, byProcess, byClass, mergeEqualCalls, false);
			}
		}

		private void groupAllByClass(bool byProcess, bool mergeEqualCalls)
		{
			foreach (CallNode2 child in rootFunctionNode.Children)
			{
				groupByClass(child, byProcess, mergeEqualCalls, false);
			}
		}

		private void groupByClass(CallNode2 parentTreeNode, bool byProcess, bool mergeEqualCalls, bool addAsChild)
		{
			// A node without a child index is left ungrouped.
			if (parentTreeNode.ChildIndex == null)
				return;

			List<CallNode2> children = parentTreeNode.Children;
			parentTreeNode.ChildIndex.Clear();
			groupNodeCache.Clear();

			foreach (CallNode2 child in children)
			{
				// Each child ends up under the class node for "library id:class name"; ParentNode
				// is set again after the node is returned.
				string nodeKey = child.functionData.InstrumentationLibraryId + ":" + child.functionData.ClassName;

				CallNode2 classNode = createFunctionTreeNode(parentTreeNode, child, nodeKey, true, byProcess, mergeEqualCalls, addAsChild);
				classNode.ParentNode = parentTreeNode;
				classNode.ProcessInfo = child.ProcessInfo;
			}
		}

		private void groupByNamespace(CallNode2 parentTreeNode, bool byProcess, bool byClass, bool mergeEqualCalls, bool addAsChild)
		{
			if (parentTreeNode.ChildIndex == null)
				return;

			List<CallNode2> children = parentTreeNode.Children;
			parentTreeNode.ChildIndex.Clear();
			groupNodeCache.Clear();

			foreach (CallNode2 child in children)
			{
				// A call without function data falls back to a single part taken from the string
				// table.
				string[] namespaceParts = child.functionData != null
					? child.functionData.NamespaceParts
					: new string[] { StringTable.ReadString(16030) };

				CallNode2 currentNode = parentTreeNode;

				// Walks the parts, finding or creating one node per part below the previous one;
				// for example, parts ["A","B"] give parent, then A, then B. Without byClass, the
				// call copy goes under the last namespace node; with byClass, it goes under a
				// class node below that. With byClass and no function data, no copy is added at
				// all.
				for (int i = 0; i < namespaceParts.Length; i++)
				{
					string namespacePart = namespaceParts[i];
					bool isLastPart = i == namespaceParts.Length - 1;

					currentNode = createNamespaceTreeNode(currentNode, child, namespacePart, !byClass && isLastPart, byProcess, mergeEqualCalls, addAsChild);

					if (isLastPart && byClass && child.functionData != null)
					{
						string nodeKey = child.functionData.InstrumentationLibraryId + ":" + child.functionData.ClassName;
						createFunctionTreeNode(currentNode, child, nodeKey, true, byProcess, mergeEqualCalls, addAsChild);
					}
				}
			}
		}

		/// <summary>
		/// create namespace tree-node
		/// does create new branch and returns this branch or
		/// if the branch already exist, return this branch
		/// </summary>
		private CallNode2 createNamespaceTreeNode(CallNode2 parentTreeNode,
                                                  CallNode2 functionNode,
                                                  string nodeKey,
                                                  bool addNode,
                                                  bool byProcess,
                                                  bool mergeEqualCalls,
                                                  bool addAsChild)
		{
			// The cache key is the namespace part, extended while the cached node belongs to
			// another parent, so equal parts below different parents get separate nodes.
			string cacheKey = nodeKey;
			CallNode2 treeFunctionNode = groupNodeCache[cacheKey];
			// Equal parts below different parents get different keys. For example, if "Util" is
			// cached under parent X, a lookup under parent Y tries "Util/", then "Util//", until
			// it finds a node of Y or an unused key.
			while (treeFunctionNode != null && !ReferenceEquals(treeFunctionNode.ParentNode, parentTreeNode))
			{
				cacheKey += "/";
				treeFunctionNode = groupNodeCache[cacheKey];
			}

			if (treeFunctionNode == null)
			{
				// The symbol name is the node key placed between two string-table parts.
				treeFunctionNode = new NamespaceGroupNode();

				string functionSymbol = StringTable.ReadString(1333) + nodeKey + StringTable.ReadString(16045);
                uint symbolId = createTemporarySymbol(functionNode.ProcessInfo, functionSymbol);

				treeFunctionNode.Data.ProcessId = functionNode.Data.ProcessId;
				// Without process grouping, the group node's process id is 0.
				if (!byProcess)
					treeFunctionNode.Data.ProcessId = 0u;
				treeFunctionNode.Data.SymbolId = symbolId;

				groupNodeCache[cacheKey] = treeFunctionNode;

				treeFunctionNode.ParentNode = parentTreeNode;
				treeFunctionNode.ProcessInfo = functionNode.ProcessInfo;

				// this is a group node
				if (treeFunctionNode.functionData != null)
					treeFunctionNode.functionData.IsGroupNode = true;
			}

			// Every namespace node on the path absorbs the statistics of each call that passes
			// through it.
			treeFunctionNode.CombineWith(functionNode);

			if (addNode)
			{
				CallNodeProxy theNewCopy = new CallNodeProxy(functionNode);

				if (mergeEqualCalls)
				{
					theNewCopy.functCallIncTime = 0;

					treeFunctionNode.existsInChildren(theNewCopy);

					// With merging on, a call is added below an equal call when one already sits
					// below the group; a call with no match is added below the group itself.
					CallNodeProxy parentAlreadyExits = treeFunctionNode.getFunctionInChildren(theNewCopy) as CallNodeProxy;
                    if (parentAlreadyExits != null)
					{
						CallNodeProxy theNewCopy2 = new CallNodeProxy(functionNode);

						if (addAsChild)
							parentAlreadyExits.Add(theNewCopy2);
						else
							theNewCopy2.ParentNode = parentAlreadyExits;
					}
					else if (addAsChild)
						treeFunctionNode.Add(theNewCopy);
					else
						theNewCopy.ParentNode = treeFunctionNode;
				}
				else
				{
					if (addAsChild)
						treeFunctionNode.Add(theNewCopy);
					else
						theNewCopy.ParentNode = treeFunctionNode;
				}

				theNewCopy.ProcessInfo = functionNode.ProcessInfo;
			}

			return treeFunctionNode;
		}

		/// <summary>
		/// create class tree-node
		/// does create new branch and returns this branch or
		/// if the branch already exist, return this branch
		/// </summary>
        private CallNode2 createFunctionTreeNode(CallNode2 parentTreeNode,
                                                 CallNode2 functionNode,
                                                 string nodeKey,
                                                 bool addNode,
                                                 bool byProcess,
                                                 bool mergeEqualCalls,
                                                 bool addAsChild)
        {
			// The cache lookup uses the key alone, with no parent check, so within one pass the
			// same key returns the same class node wherever it is requested.
			CallNode2 treeFunctionNode = groupNodeCache[nodeKey];

			if (treeFunctionNode == null)
			{	
				treeFunctionNode = new ClassNode();

				string functionSymbol = StringTable.ReadString(1333) + nodeKey + StringTable.ReadString(16045);
                uint symbolId = createTemporarySymbol(functionNode.ProcessInfo, functionSymbol);

				treeFunctionNode.Data.ProcessId = functionNode.Data.ProcessId;
				// Without process grouping, the class node's process id is 0.
				if (!byProcess)
					treeFunctionNode.Data.ProcessId = 0u;
				treeFunctionNode.Data.SymbolId = symbolId;

				groupNodeCache[nodeKey] = treeFunctionNode;

				// fix parent links
				treeFunctionNode.ParentNode = parentTreeNode;
				treeFunctionNode.ProcessInfo = functionNode.ProcessInfo;

				// this is a group node
				if (treeFunctionNode.functionData != null)
					treeFunctionNode.functionData.IsGroupNode = true;
			}
            
			// The class node absorbs the statistics of every call placed in it.
			treeFunctionNode.CombineWith(functionNode);

			if (addNode)
			{
				CallNodeProxy theNewCopy = new CallNodeProxy(functionNode);

				if (mergeEqualCalls)
				{
					// The proxy's call time is zeroed before it is compared with the group's
					// children.
					theNewCopy.functCallIncTime = 0;

					bool exists = treeFunctionNode.existsInChildren(theNewCopy);

					CallNodeProxy parentAlreadyExits = treeFunctionNode.getFunctionInChildren(theNewCopy) as CallNodeProxy;
                    if (parentAlreadyExits != null)
					{
						CallNodeProxy theNewCopy2 = new CallNodeProxy(functionNode);

						if (addAsChild)
							parentAlreadyExits.Add(theNewCopy2);
						else
							theNewCopy2.ParentNode = parentAlreadyExits;
					}
					else if (addAsChild)
						treeFunctionNode.Add(theNewCopy);
					else
						theNewCopy.ParentNode = treeFunctionNode;
				}
				else
				{
					if (addAsChild)
						treeFunctionNode.Add(theNewCopy);
					else
						theNewCopy.ParentNode = treeFunctionNode;
				}

				theNewCopy.ProcessInfo = functionNode.ProcessInfo;
			}

			return treeFunctionNode;
		}

		#endregion grouping

		/// <summary>
		/// Reset the statistics of the root nodes and attach them to the source node.
		/// </summary>
		private void resetRootNodes()
		{
			// Only the symbol id survives: Data is replaced, and the times, ticks and IL size are
			// zeroed.
			uint symbolId = rootFunctionNode.Data.SymbolId;
			rootFunctionNode.Data = new CallStatistics() { SymbolId = symbolId };
			rootFunctionNode.Data.SetInclusiveTime(0L);
			rootFunctionNode.Data.SetExclusiveTime(0L);
			rootFunctionNode.InclusiveTicks = 0L;
			rootFunctionNode.ExclusiveTicks = 0L;
			rootFunctionNode.functionData.IlSize = 0;
			// Metadata is set only while a compare file is loaded.
			if (Program.CompareFile != null)
				rootFunctionNode.Data.Metadata = new NodeMetadata();

			symbolId = rootFilteredFunctionNode.Data.SymbolId;
			rootFilteredFunctionNode.Data = new CallStatistics() { SymbolId = symbolId };
			rootFilteredFunctionNode.Data.SetInclusiveTime(0L);
			rootFilteredFunctionNode.Data.SetExclusiveTime(0L);
			rootFilteredFunctionNode.functionData.IlSize = 0;
			if (Program.CompareFile != null)
				rootFilteredFunctionNode.Data.Metadata = new NodeMetadata();

			// Both roots hang under the common parent before they are attached.
			rootFunctionNode.ParentNode = rootParent;
			rootFilteredFunctionNode.ParentNode = rootParent;

			// Both roots are passed by ref, so the fields may refer to other instances afterwards.
			sourceNode.AttachViewRoot(ref rootFunctionNode);
			sourceNode.AttachDataRoot(ref rootFilteredFunctionNode);

			// The visibility check runs on the instance now in the field; it is hidden when its
			// statistics show zero calls.
			rootFilteredFunctionNode.IsVisible = rootFilteredFunctionNode.Data.CallCount != 0u;
		}
	}
}
