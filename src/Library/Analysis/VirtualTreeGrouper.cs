/*
 * Rebuilds a grouped view of profiler call-tree nodes under one synthetic root node for a
 * VirtualTree. Rebuild is the entry point: it suspends the control's updates, clears the root and
 * the shared group table, then either wraps the input nodes directly under the root or first
 * splits them into one synthetic node per thread id. Optional passes nest nodes under synthetic
 * namespace and class nodes. Each synthetic node carries a fresh FunctionInfo from a shared
 * counter and adds up the totals of every node placed beneath it. FinishRebuild runs last, before
 * the control resumes.
 */
using Infralution.Controls.VirtualTree;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Engine;

namespace Analysis
{
	internal sealed class VirtualTreeGrouper
	{
		readonly VirtualTree virtualTree;

		/// <summary>
		/// Node whose leaves are accumulated in FinishRebuild; Rebuild sets it to the current root.
		/// </summary>
		CallTreeNode accumulationRoot;
		SampledPathNode rootNode;

		/// <summary>
		/// Group nodes made so far, keyed either by class key or by parent function id plus
		/// namespace part; cleared before each grouping pass, so groups are only reused within one
		/// pass.
		/// </summary>
		readonly HashtableEx<string, CallTreeNode> groupNodes = new HashtableEx<string, CallTreeNode>();

		/// <summary>
		/// Fixed parent given to the root at the end of every rebuild.
		/// </summary>
		readonly CallTreeNode rootParent = new CallTreeNode();
		public VirtualTreeGrouper(VirtualTree tree)
		{
			virtualTree = tree;
			CreateRootNode(out rootNode);
		}

		/// <summary>
		/// Shared by all instances and only advanced through Interlocked.Increment, so each
		/// synthetic function gets its own id.
		/// </summary>
		static long nextFunctionId = 450359962737049600;

		public SampledPathNode Root
		{
			get { return rootNode; }
		}

		public void Rebuild(List<CallTreeNode> nodes, bool splitByThread, bool groupByNamespace, bool groupByClass, bool mergeEqual)
		{
			// A null list leaves the current tree untouched.
			if (nodes == null)
			{
				return;
			}

			var root = rootNode;
			if (rootNode.ChildNodes != null)
			{
				rootNode.ClearChildNodes();
			}

			// Stale entries must go, because GetClassNode and GetNamespaceNode reuse any node
			// found under a key and would add new totals to it.
			groupNodes.Clear();
			// Both suspensions are undone in finally, so an exception while grouping still resumes
			// the control.
			virtualTree.SuspendDataUpdate();
			virtualTree.SuspendLayout();
			try
			{
				accumulationRoot = root;
				if (!splitByThread)
				{
					AddNodes(nodes, groupByNamespace, groupByClass, mergeEqual, root);
					// Namespace grouping is a second pass: AddNodes left the wrappers directly
					// under root, and GroupByNamespace redistributes them.
					if (groupByNamespace)
					{
						GroupByNamespace(root, splitByThread, groupByClass, mergeEqual, true);
					}
				}
				else
				{
					SplitByThread(nodes, splitByThread, groupByNamespace, groupByClass, mergeEqual);
				}

				FinishRebuild();
			}
			finally
			{
				virtualTree.ResumeDataUpdate();
				virtualTree.ResumeLayout();
			}
		}
		/// <summary>
		/// Works like AddNodes for one thread node, except that nodes without a locator first get
		/// LocatorInfo.NativeCode, and in the ungrouped case a wrapper with no locator is replaced
		/// by its children, recursively.
		/// </summary>
		void AddThreadNodes(List<CallTreeNode> nodes, bool groupByNamespace, bool groupByClass, bool mergeEqual, ThreadProfileNode target)
		{
			foreach (var node in nodes)
			{
				if (node.LocatorInfo == null)
				{
					node.LocatorInfo = LocatorInfo.NativeCode;
				}

				var wrapper = new ProfileNodeWrapper(node);
				if (groupByNamespace)
				{
					target.AddChild(wrapper);
				}
				else if (groupByClass)
				{
					var key = GetClassKey(wrapper);
					var classNode = GetClassNode(target, wrapper, key, true, true, mergeEqual, true);
					target.AddChild(classNode);
				}
				else
				{
					if (wrapper.LocatorInfo != null)
					{
						AddOrMerge(mergeEqual, target, wrapper);
					}
					else
					{
						AddThreadNodes(node.ChildNodes, groupByNamespace, groupByClass, mergeEqual, target);
					}
				}
			}
		}

		/// <summary>
		/// Builds "namespace.class", with placeholders for missing parts: namespace "System.IO" and
		/// class "File" give "System.IO.File"; no namespace and class "Foo" give
		/// "no_namespace.Foo".
		/// </summary>
		static string GetClassKey(ProfileNodeWrapper node)
		{
			var key = node.LocatorInfo?.FunctionInfo?.Namespace;
			if (string.IsNullOrEmpty(key))
			{
				key = "no_namespace";
			}

			key += ".";
			var className = node.LocatorInfo?.FunctionInfo?.ClassName;
			if (string.IsNullOrEmpty(className))
			{
				className = "no_classname";
			}

			key += className;
			return key;
		}
		void AddNodes(List<CallTreeNode> nodes, bool groupByNamespace, bool groupByClass, bool mergeEqual, ThreadProfileNode target)
		{
			foreach (var node in nodes)
			{
				var wrapper = new ProfileNodeWrapper(node);
				if (groupByNamespace)
				{
					target.AddChild(wrapper);
				}
				else if (groupByClass)
				{
					var key = GetClassKey(wrapper);
					var classNode = GetClassNode(target, wrapper, key, true, true, mergeEqual, true);
					target.AddChild(classNode);
				}
				else
				{
					AddOrMerge(mergeEqual, target, wrapper);
				}
			}
		}

		/// <summary>
		/// When merging, the node goes through AddValue whether or not it has a locator; otherwise
		/// a node without a locator is dropped.
		/// </summary>
		static void AddOrMerge(bool merge, ITreeNode target, ProfileNodeWrapper node)
		{
			if (merge)
			{
				target.AddValue(node);
				return;
			}

			if (node.LocatorInfo != null)
			{
				target.AddChild(node);
			}
		}
		void SplitByThread(List<CallTreeNode> nodes, bool splitByThread, bool groupByNamespace, bool groupByClass, bool mergeEqual)
		{
			var threadNodes = new HashtableEx<long, CallTreeNode>();
			foreach (var node in nodes)
			{
				// Input nodes with the same ThreadId share one synthetic thread node.
				var threadNode = threadNodes[node.ThreadId] as ThreadProfileNode;
				if (threadNode == null)
				{
					string threadName;
					// Thread id 0 is shown as all threads merged; id 12 would become "<Thread
					// 12>".
					if (node.ThreadId == 0)
					{
						threadName = "<All Threads Merged>";
					}
					else
					{
						threadName = string.Format("<Thread {0}>", node.ThreadId);
					}

					var function = CreateFunctionInfo(threadName);
					threadNode = new ParallelPathNode
					{
						ThreadId = node.ThreadId,
						LocatorInfo = new LocatorInfo(function.FunctionId, "0")
						{
							FunctionInfo = function,
						},
					};
					threadNodes[node.ThreadId] = threadNode;
				}

				if (threadNode.Parent == null)
				{
					// Attaches the thread node under the root the first time it is seen.
					threadNode.Parent = rootNode;
				}

				// The thread node adds up the totals of every input node for its thread.
				threadNode.AddTotals(node, false);
				if (node.LocatorInfo != null)
				{
					node.Clone(false, false, null, false).Parent = threadNode;
					// groupNodes is cleared before each input node, so class groups are not shared
					// between input nodes.
					groupNodes.Clear();
					AddThreadNodes(new List<CallTreeNode> { node }, groupByNamespace, groupByClass, mergeEqual, threadNode);
				}
				else
				{
					groupNodes.Clear();
					AddThreadNodes(node.ChildNodes, groupByNamespace, groupByClass, mergeEqual, threadNode);
				}

				if (groupByNamespace)
				{
					GroupByNamespace(threadNode, splitByThread, groupByClass, mergeEqual, true);
				}
			}
		}
		/// <summary>
		/// Detaches every child of parent and rebuilds them beneath nested namespace nodes.
		/// Children without a locator, or with an empty NamespaceParts, are not re-added.
		/// </summary>
		void GroupByNamespace(CallTreeNode parent, bool splitByThread, bool groupByClass, bool mergeEqual, bool reserved)
		{
			if (parent.ChildNodes == null)
			{
				return;
			}

			var children = parent.ChildNodes;
			parent.ClearChildNodes();
			groupNodes.Clear();
			foreach (var child in children)
			{
				string[] parts = null;
				if (child.LocatorInfo != null)
				{
					if (child.LocatorInfo.FunctionInfo != null)
					{
						parts = child.LocatorInfo.FunctionInfo.NamespaceParts;
					}
					else
					{
						parts = new[] { "unknown" };
					}

					var current = parent;
					// For parts {"System","IO"} the child lands under "<System>" then "<IO>", and
					// each level adds its totals; with groupByClass, a class node sits under
					// "<IO>" instead of the leaf.
					for (var index = 0; index < parts.Length; index++)
					{
						var part = parts[index];
						var isLast = index == parts.Length - 1;
						var byClass = groupByClass;
						current = GetNamespaceNode(current, child, part, !byClass && isLast, splitByThread, mergeEqual, reserved);
						if (isLast && byClass)
						{
							var namespaceName = child.LocatorInfo?.FunctionInfo?.Namespace;
							var separator = ".";
							var locator = child.LocatorInfo;
							string className;
							if (locator == null)
							{
								className = null;
							}
							else
							{
								var function = locator.FunctionInfo;
								className = function?.ClassName;
							}

							// Unlike GetClassKey there are no placeholders here; a null namespace
							// or class name becomes an empty string in the key.
							var key = namespaceName + separator + className;
							GetClassNode(current, child, key, true, splitByThread, mergeEqual, reserved);
						}
					}
				}
			}
		}

		CallTreeNode GetNamespaceNode(CallTreeNode parent, CallTreeNode node, string name, bool addLeaf, bool unusedFlag, bool mergeEqual, bool reserved)
		{
			// Keying on the parent's unique function id keeps equal names under different parents
			// apart; parent must have a LocatorInfo with a FunctionInfo.
			var key = parent.LocatorInfo.FunctionInfo.FunctionId + "." + name;
			var groupNode = groupNodes[key];
			if (groupNode == null)
			{
				groupNode = new ExclusivePathNode();
				var function = CreateFunctionInfo("<" + name + ">");
				groupNode.LocatorInfo = new LocatorInfo(function.FunctionId, "0");
				groupNode.ThreadId = node.ThreadId;
				groupNode.LocatorInfo.FunctionInfo = function;
				groupNodes[key] = groupNode;
				groupNode.Parent = parent;
			}

			// Totals are added on every call, including when the node is found in the table.
			groupNode.AddTotals(node, false);
			if (addLeaf)
			{
				var wrapper = new ProfileNodeWrapper(node);
				AddOrMerge(mergeEqual, groupNode, wrapper);
			}

			return groupNode;
		}
		CallTreeNode GetClassNode(CallTreeNode parent, CallTreeNode node, string name, bool addLeaf, bool unusedFlag, bool mergeEqual, bool reserved)
		{
			// Keyed by name alone, so within one pass the same class key returns the same node
			// whatever parent is passed.
			var groupNode = groupNodes[name];
			if (groupNode == null)
			{
				groupNode = new ColdPathNode()
				{
					ThreadId = node.ThreadId,
				};
				var function = CreateFunctionInfo("<" + name + ">");
				var locator = new LocatorInfo(function.FunctionId, "0")
				{
					FunctionInfo = function,
				};
				groupNode.LocatorInfo = locator;
				groupNode.Parent = parent;
				groupNodes[name] = groupNode;
				// A node without a locator takes the group's locator.
				if (node.LocatorInfo == null)
				{
					node.LocatorInfo = locator;
				}
			}

			groupNode.AddTotals(node, false);
			if (addLeaf)
			{
				var wrapper = new ProfileNodeWrapper(node);
				AddOrMerge(mergeEqual, groupNode, wrapper);
			}

			return groupNode;
		}
		void FinishRebuild()
		{
			rootNode.Parent = rootParent;
			// rootNode is passed by ref, so this call may replace it; Root returns whatever it
			// leaves there.
			accumulationRoot.AccumulateLeaves(ref rootNode);
		}
		static void CreateRootNode(out SampledPathNode root)
		{
			root = new SampledPathNode();
			var function = CreateFunctionInfo("<All Visible Rows>");
			// The root's locator uses id 0, while its FunctionInfo gets a counter id, and that id
			// is what namespace keys under the root use.
			root.LocatorInfo = new LocatorInfo(0, "0")
			{
				FunctionInfo = function,
			};
		}

		static FunctionInfo CreateFunctionInfo(string name)
		{
			// Each call consumes one counter value, even for nodes found again later by name.
			var functionId = System.Threading.Interlocked.Increment(ref nextFunctionId);
			return new FunctionInfo(new MemberFunctionInfo(name, false, 0, 0, 0))
			{
				FunctionId = functionId,
			};
		}
	}
}
