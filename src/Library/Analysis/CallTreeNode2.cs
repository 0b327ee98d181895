/*
 * Models one node of a profiler call tree and the operations on the whole tree. Each node holds a
 * call count, own and total time, a locator for its function, an optional reference node from
 * another tree that the delta properties compare against, and a children list that AddChild and
 * MergeNode keep in the nested comparer's order so that lookups and inserts can use binary search.
 * Trees are built from one thread's instrumentation trace records, cloned and merged, aligned
 * against a reference tree, filtered by focus, and flattened into per-function performance totals.
 * Clone and merge detect recursion with a list of ancestor function ids. They push an id before
 * walking a node's children and pop it afterwards, so the list is unchanged when they return. A
 * node whose key matches an existing sibling is merged into that sibling rather than added beside
 * it.
 */
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Analysis
{
   internal partial class CallTreeNode2 : ILocatorSource, ILocatorNode
   {
      /// <summary>
      /// Null until the first child arrives. When it is filled through AddChild or MergeNode it is
      /// ordered by comparer, and the BinarySearch calls in IndexOfChild, RebuildChild and
      /// MergeNode depend on that order.
      /// </summary>
      private List<CallTreeNode2> children;
      private readonly CallTreeNodeComparer comparer;
      private CallTreeNode2 parent;
      /// <summary>
      /// Counterpart node from a comparison tree. The Delta and DeltaPercent properties subtract
      /// its counters, and PruneEmpty clears it.
      /// </summary>
      private CallTreeNode2 referenceNode;
      private LocatorInfo locatorInfo;
      /// <summary>
      /// The counters are public fields so that builders, merges and the focus filter can add to
      /// them directly.
      /// </summary>
      public long numberOfCalls;
      public long totalTime;
      public long ownTime;
      /// <summary>
      /// Key of the instrumentation site the node was built from. It is copied by clones and by the
      /// focus filter.
      /// </summary>
      private int siteId;
      /// <summary>
      /// Set by MergeNode and CloneNode when the node's function id already appears among the ids
      /// of its ancestors.
      /// </summary>
      private bool isRecursive;
      private bool isVisible = true;

      /// <summary>
      /// threadId is not stored. ThreadId is derived by walking up to a ThreadSummaryNode2.
      /// </summary>
      public CallTreeNode2(long threadId = 0)
      {
         comparer = new CallTreeNodeComparer();
      }

      /// <summary>
      /// Shared probe for RebuildChild. Only its LocatorInfo is set before BinarySearch, so the
      /// comparer matches it against children by function id. With a null locator it has no parent
      /// and its ThreadId is 0. Being static, this one instance is used by every node.
      /// </summary>
      private static readonly CallTreeNode2 searchKey = new CallTreeNode2();

      public CallTreeNode2 ReferenceNode
      {
         get
         {
            return referenceNode;
         }

         set
         {
            referenceNode = value;
         }
      }

      /// <summary>
      /// The setter replaces the list as given. It neither sorts the new list nor sets the parent
      /// of its elements.
      /// </summary>
      public List<CallTreeNode2> Children
      {
         get
         {
            return children;
         }

         set
         {
            children = value;
         }
      }

      /// <summary>
      /// Alias for Children, used when reading a merge source's children.
      /// </summary>
      public List<CallTreeNode2> ChildList
      {
         get
         {
            return Children;
         }

         set
         {
            Children = value;
         }
      }

      /// <summary>
      /// Clears this node's reference and removes zero-call children at every depth. Iterating
      /// backwards keeps the indexes of unvisited children valid after RemoveAt. Removed subtrees
      /// are not visited, and every surviving descendant also loses its reference node.
      /// </summary>
      internal virtual void PruneEmpty()
      {
         ReferenceNode = null;

         if (children == null)
         {
            return;
         }

         for (int i = children.Count - 1; i >= 0; i--)
         {
            if (children[i].numberOfCalls == 0)
            {
               children.RemoveAt(i);
            }
            else
            {
               children[i].PruneEmpty();
            }
         }
      }

      public bool IsVisible
      {
         get
         {
            return isVisible;
         }

         internal set
         {
            isVisible = value;
         }
      }

      /// <summary>
      /// The locator is the sort key among siblings. Changing it on a node that already sits in a
      /// children list leaves that list's order stale.
      /// </summary>
      public virtual LocatorInfo LocatorInfo
      {
         get
         {
            return locatorInfo;
         }

         set
         {
            locatorInfo = value;
         }
      }

      /// <summary>
      /// Without a reference node the raw count is returned. With one, a negative count is treated
      /// as 0 before subtracting: 5 calls against a reference of 8 gives -3, and -2 against 8 gives
      /// -8.
      /// </summary>
      public long NumberOfCallsDelta
      {
         get
         {
            var value = numberOfCalls >= 0 ? numberOfCalls : 0;

            if (ReferenceNode == null)
            {
               return numberOfCalls;
            }

            return value - ReferenceNode.numberOfCalls;
         }
      }

      /// <summary>
      /// The call delta as a percentage of the reference count: 5 against 8 gives 100 * -3 / 8 =
      /// -37.5. NaN means there is nothing to compare with.
      /// </summary>
      public double NumberOfCallsDeltaPercent
      {
         get
         {
            if (ReferenceNode == null)
            {
               return Double.NaN;
            }

            return 100.0 * NumberOfCallsDelta / ReferenceNode.numberOfCalls;
         }
      }

      /// <summary>
      /// Same rule as the call delta, applied to totalTime.
      /// </summary>
      public long TotalTimeDelta
      {
         get
         {
            var value = totalTime >= 0 ? totalTime : 0;

            if (ReferenceNode == null)
            {
               return totalTime;
            }

            return value - ReferenceNode.totalTime;
         }
      }

      /// <summary>
      /// The total-time delta as a percentage of the reference total time, or NaN without a
      /// reference.
      /// </summary>
      public double TotalTimeDeltaPercent
      {
         get
         {
            if (ReferenceNode == null)
            {
               return Double.NaN;
            }

            return 100.0 * TotalTimeDelta / ReferenceNode.totalTime;
         }
      }

      /// <summary>
      /// Same rule as the call delta, applied to ownTime.
      /// </summary>
      public long OwnTimeDelta
      {
         get
         {
            var value = ownTime >= 0 ? ownTime : 0;

            if (ReferenceNode == null)
            {
               return ownTime;
            }

            return value - ReferenceNode.ownTime;
         }
      }

      /// <summary>
      /// Counts this node plus all of its descendants. A leaf returns 1.
      /// </summary>
      internal long CountNodes()
      {
         var count = 1L;

         if (Children == null)
         {
            return count;
         }

         foreach (CallTreeNode2 child in Children)
         {
            count += child.CountNodes();
         }

         return count;
      }

      /// <summary>
      /// Appends, in pre-order, every node of this subtree whose IsRecursive flag is set.
      /// </summary>
      internal void CollectRecursiveNodes(List<CallTreeNode2> nodes)
      {
         if (IsRecursive)
         {
            nodes.Add(this);
         }

         if (Children == null)
         {
            return;
         }

         foreach (CallTreeNode2 child in Children)
         {
            child.CollectRecursiveNodes(nodes);
         }
      }

      /// <summary>
      /// The own-time delta as a percentage of the reference own time, or NaN without a reference.
      /// </summary>
      public double OwnTimeDeltaPercent
      {
         get
         {
            if (ReferenceNode == null)
            {
               return Double.NaN;
            }

            return 100.0 * OwnTimeDelta / ReferenceNode.ownTime;
         }
      }

      /// <summary>
      /// Returns this node if it is a ThreadSummaryNode2, otherwise the nearest such ancestor. It
      /// returns null when the chain ends without one.
      /// </summary>
      public ThreadSummaryNode2 ThreadNode
      {
         get
         {
            var node = this;

            if (node is ThreadSummaryNode2)
            {
               return node as ThreadSummaryNode2;
            }

            while (node.Parent != null)
            {
               node = node.Parent;

               if (node is ThreadSummaryNode2)
               {
                  return node as ThreadSummaryNode2;
               }
            }

            return null;
         }
      }

      /// <summary>
      /// Follows Parent until it is null. A node without a parent returns itself.
      /// </summary>
      public CallTreeNode2 RootNode
      {
         get
         {
            var node = this;

            while (node.Parent != null)
            {
               node = node.Parent;
            }

            return node;
         }
      }

      /// <summary>
      /// Builds a new list each time, starting with this node and ending with the root, so callers
      /// may modify or reverse it. Assigning to the property throws.
      /// </summary>
      public virtual List<CallTreeNode2> PathToRoot
      {
         get
         {
            var path = new List<CallTreeNode2>();

            for (var node = this; node != null; node = node.Parent)
            {
               path.Add(node);
            }

            return path;
         }

         set
         {
            throw new NotSupportedException();
         }
      }

      /// <summary>
      /// Reverses the fresh PathToRoot list, giving the root first and this node last.
      /// </summary>
      public virtual List<CallTreeNode2> PathFromRoot
      {
         get
         {
            var path = PathToRoot;
            path.Reverse();

            return path;
         }
      }

      /// <summary>
      /// Taken from the enclosing thread summary node, or 0 when there is none. The comparer relies
      /// on this to order children that have no locator.
      /// </summary>
      public virtual long ThreadId
      {
         get
         {
            var threadNode = ThreadNode;

            if (threadNode == null)
            {
               return 0;
            }

            return threadNode.ThreadId;
         }
      }

      public CallTreeNode2 Parent
      {
         get
         {
            return parent;
         }

         // Assigning a parent registers this node through AddChild. AddChild either inserts the
         // node in sorted position or merges it into a sibling with the same key. In the merge
         // case this node still records the parent but is absent from its children. Assigning null
         // only clears the field and leaves the old parent's list untouched.
         set
         {
            if (value != null)
            {
               value.AddChild(this);
            }

            parent = value;
         }
      }

      /// <summary>
      /// Exclusive time is the own time, with no further calculation.
      /// </summary>
      public long ExclusiveTime
      {
         get
         {
            return ownTime;
         }
      }

      public int SiteId
      {
         get
         {
            return siteId;
         }

         // Private, so only code in this class sets it, through object initializers and clones.
         private set
         {
            siteId = value;
         }
      }

      /// <summary>
      /// Wraps the children in a new list typed as ILocatorNode, or returns null when there are
      /// none.
      /// </summary>
      IList<ILocatorNode> ILocatorNode.Children2
      {
         get
         {
            var list = Children;
            return list?.OfType<ILocatorNode>().ToList();
         }
      }

      LocatorInfo ILocatorNode.LocatorInfo
      {
         get
         {
            return LocatorInfo;
         }
      }

      long ILocatorNode.ThreadId
      {
         get
         {
            return ThreadId;
         }
      }

      /// <summary>
      /// Aligns this tree with source. Empty children are pruned and every reference link is
      /// cleared. A deep clone of source then becomes this node's reference, and each top-level
      /// child of that clone is matched into this node's children. Reference links therefore point
      /// into the clone, not into source. option is only passed along.
      /// </summary>
      public void RebuildFrom(
         CallTreeNode2 source,
         ReferenceNodeMapper mapper,
         bool recursive = false,
         bool option = false,
         bool byThread = true)
      {
         PruneEmpty();

         var reference = source.CloneTree(true);
         ReferenceNode = reference;

         if (reference.Children == null)
         {
            return;
         }

         foreach (CallTreeNode2 child in reference.Children)
         {
            RebuildChild(child, mapper, recursive, option, byThread);
         }
      }

      /// <summary>
      /// Finds this node's child that corresponds to one reference node and links the two. A
      /// reference node without a counterpart is added as a zeroed copy.
      /// </summary>
      private void RebuildChild(
         CallTreeNode2 source,
         ReferenceNodeMapper mapper,
         bool recursive = false,
         bool option = false,
         bool byThread = true)
      {
         // Thread ids are mapped only when matching by thread. Otherwise threadId stays 0 and is
         // not used.
         long threadId = 0;

         if (byThread)
         {
            threadId = mapper.MapThreadId(source.ThreadId);
         }

         // The search key carries the mapped locator, not the source locator itself.
         var locInfo = mapper.MapLocator(source?.LocatorInfo);
         CallTreeNode2 item = null;

         if (byThread)
         {
            // Below a RootThreadNode, children are matched by a linear scan on mapped thread id.
            // Elsewhere they are found by binary search on function id through the shared
            // searchKey.
            if (this is RootThreadNode)
            {
               item = Children?.Find(child => child.ThreadId == threadId);
            }
            else
            {
               CallTreeNode2 searched = null;

               if (Children != null)
               {
                  searchKey.LocatorInfo = locInfo;
                  int index = Children.BinarySearch(searchKey, comparer);
                  if (index >= 0)
                  {
                     searched = Children[index];
                  }
               }

               item = searched;
            }
         }
         else
         {
            searchKey.LocatorInfo = locInfo;

            if (Children != null)
            {
               int index = Children.BinarySearch(searchKey, comparer);
               if (index >= 0)
               {
                  item = Children[index];
               }
            }
         }

         // When there is no counterpart, a deep copy of the reference subtree is inserted with
         // every counter zeroed, so each copied node's delta equals minus its reference value.
         // ResetFrom links each copied node to the matching reference node.
         if (item == null)
         {
            var copy = source.CloneTree(true);
            copy.ReferenceNode = source;

            copy.ResetFrom(source);
            AddChild(copy);
         }
         else
         {
            // When there is a counterpart, the existing node is linked to it. Deeper nodes are
            // matched only when recursive is set; otherwise they keep the null reference that
            // PruneEmpty left.
            CallTreeNode2 targetNode = item;
            targetNode.ReferenceNode = source;

            if (recursive)
            {
               if (source.Children != null)
               {
                  foreach (CallTreeNode2 child in source.Children)
                  {
                     targetNode.RebuildChild(child, mapper, recursive, option, byThread);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Returns the index of a child with the same key, or the bitwise complement of the insertion
      /// point, as BinarySearch does. Returns -1 when there are no children.
      /// </summary>
      internal int IndexOfChild(CallTreeNode2 node)
      {
         if (Children == null)
         {
            return -1;
         }

         return Children.BinarySearch(node, comparer);
      }

      /// <summary>
      /// Sets only the back-reference. Unlike the Parent setter, it does not register this node in
      /// the parent's children list.
      /// </summary>
      internal void SetParentNode(CallTreeNode2 node)
      {
         parent = node;
      }

      /// <summary>
      /// Zeroes the counters throughout this subtree and pairs each child with the reference child
      /// of equal function id, found by linear search. Two null locators compare equal, because
      /// both nullable ids are null. A child without a match gets a null reference.
      /// </summary>
      private void ResetFrom(CallTreeNode2 reference)
      {
         ReferenceNode = reference;
         numberOfCalls = 0L;
         ownTime = 0L;
         totalTime = 0L;

         if (Children == null)
         {
            return;
         }

         foreach (CallTreeNode2 child in Children)
         {
            CallTreeNode2 searched = reference.Children.Find(node => node.LocatorInfo?.FunctionID == child.LocatorInfo?.FunctionID);

            child.ResetFrom(searched);
         }
      }

      public bool IsRecursive
      {
         get
         {
            return isRecursive;
         }

         set
         {
            isRecursive = value;
         }
      }

      /// <summary>
      /// Adds source's counters and subtree into this node. When no ancestor list is given, one is
      /// built from the function ids of this node's ancestors that have a locator, so recursion
      /// detection in MergeNode sees the path above this node.
      /// </summary>
      public void Merge(
         CallTreeNode2 source,
         bool deep = true,
         bool includeTotal = true,
         bool wrap = false,
         RtaProgressInfo progress = null,
         List<long> values = null)
      {
         if (values == null)
         {
            values = new List<long>(PathToRoot.Count);

            foreach (CallTreeNode2 node in PathToRoot)
               if (node != this && node.LocatorInfo != null)
                  values.Add(node.LocatorInfo.FunctionID);
         }

         MergeNode(source, deep, includeTotal, wrap, progress, values);

         // update reference node(s)...
         if (!deep || source.ReferenceNode == null)
            return;

         if (ReferenceNode == null)
            ReferenceNode = source.CreateEmptyNode();

         ReferenceNode.MergeNode(source.ReferenceNode, deep, includeTotal, wrap, progress, values);
      }

      /// <summary>
      /// Adds source's counters to this node and, when deep, folds source's children into this
      /// node's sorted children. A child that matches an existing one by the comparer is merged
      /// recursively; otherwise a clone is inserted at the binary-search insertion point. Source's
      /// function id is pushed onto values before the children and popped after them.
      /// </summary>
      internal void MergeNode(
         CallTreeNode2 source,
         bool deep = true,
         bool includeTotal = true,
         bool wrap = false,
         RtaProgressInfo progress = null,
         List<long> values = null)
      {
         if (values == null)
         {
            values = new List<long>();
         }

         // Own time is always added. Total time is added only when includeTotal is set.
         ownTime += source.ownTime;

         if (includeTotal)
         {
            totalTime += source.totalTime;
         }

         // The flag is recomputed on every merge and is true only for a deep merge whose source id
         // is already in values. For example, values [A, B] with source B marks the node
         // recursive. A shallow merge always clears the flag.
         var hasRecursion = false;

         if (deep)
         {
            if (source.LocatorInfo != null)
            {
               if (values.Contains(source.LocatorInfo.FunctionID))
               {
                  hasRecursion = true;
               }
            }
         }

         IsRecursive = hasRecursion;
         numberOfCalls += source.numberOfCalls;

         if (deep)
         {
            if (source.LocatorInfo != null)
            {
               values.Add(source.LocatorInfo.FunctionID);
            }
         }

         // Progress advances by one unit per merged node.
         if (progress != null)
         {
            progress.AddProgress(1L);
         }

         var sourceChildren = source.ChildList;

         // Shallow merges and leaf sources stop here. The id pushed above is popped first, so the
         // caller's list is restored.
         if (!deep || sourceChildren == null)
         {
            if (deep && source.LocatorInfo != null)
            {
               values.RemoveAt(values.Count - 1);
            }

            return;
         }

         foreach (CallTreeNode2 sourceChild in sourceChildren)
         {
            CallTreeNode2 existing = null;

            var lstChildren = Children;
            // targetIndex is null when this node has no children. A null value fails the >= 0
            // test, so that case falls through to the clone branch.
            var targetIndex = lstChildren?.BinarySearch(sourceChild, comparer);

            if (targetIndex >= 0)
            {
               existing = Children[targetIndex.Value];
            }

            if (existing != null)
            {
               existing.MergeNode(sourceChild, deep, includeTotal, wrap, progress, values);
            }
            else
            {
               // A clone built with the same values list marks as recursive any of its nodes whose
               // function repeats an ancestor's.
               var node = sourceChild.CloneTree(true, wrap, progress, values);

               if (Children == null)
               {
                  Children = new List<CallTreeNode2> { node };
               }
               else
               {
                  // The complement turns a negative BinarySearch result into the insertion point
                  // that keeps the list sorted, so -3 becomes 2.
                  Children.Insert(~targetIndex.Value, node);
               }

               // The field is set directly. Setting Parent would run AddChild, which would find
               // this very node at its slot and merge it into itself.
               node.parent = this;
            }
         }

         if (source.LocatorInfo != null)
         {
            values.RemoveAt(values.Count - 1);
         }
      }

      /// <summary>
      /// Linear search of the direct children by FunctionInfo equality, skipping children without a
      /// locator. Returns null when nothing matches or there are no children.
      /// </summary>
      public CallTreeNode2 FindNodeByFunction(FunctionInfo function)
      {
         return Children?.Find(child =>
         {
            var locInfo = child.LocatorInfo;

            if (locInfo == null)
            {
                return false;
            }

            return locInfo.FunctionInfo.Equals(function);
         });
      }

      /// <summary>
      /// Groups thread wrappers under a TargetNodeStub child per function. The first wrapper for a
      /// function creates a stub and becomes its child. Later wrappers are copied into a fresh
      /// wrapper that is appended to the existing stub. In both cases the wrapper's counters are
      /// added to the stub.
      /// </summary>
      public void Merge(ThreadNodeWrapper wrapper)
      {
         var found = false;
         CallTreeNode2 target = null;

         if (children != null)
         {
            foreach (CallTreeNode2 child in children)
            {
               var childLocator = child.LocatorInfo;

               // A match needs locators on both sides and uses FunctionInfo.EqualsTo. A wrapper
               // without a locator never matches and always gets a new stub.
               if ((wrapper.LocatorInfo != null) && (childLocator != null))
               {
                  if (childLocator.FunctionInfo.EqualsTo(wrapper.LocatorInfo.FunctionInfo))
                  {
                     found = true;
                     // If the matching child is not a TargetNodeStub, target stays null and the
                     // method returns without adding anything.
                     target = child as TargetNodeStub;
                     break;
                  }
               }
            }
         }

         if (!found)
         {
            target = new TargetNodeStub
            {
               LocatorInfo = wrapper.LocatorInfo
            };

            AddChild(target);
            target.AddChild(wrapper);
         }
         else if (target != null)
         {
            // The copy wraps a new node that carries the wrapper's counters, function and
            // reference, and then takes over the wrapper's WrappedNode. It is added with list.Add,
            // so its place does not come from the comparer.
            var copy = new ThreadNodeWrapper(new CallTreeNode2
            {
               LocatorInfo = new LocatorInfo(0, "0")
               {
                  FunctionInfo = wrapper.LocatorInfo.FunctionInfo
               },
               ownTime = wrapper.ownTime,
               totalTime = wrapper.totalTime,
               numberOfCalls = wrapper.numberOfCalls,
               ReferenceNode = wrapper.ReferenceNode,
               IsRecursive = wrapper.IsRecursive,
            },
            true)
            {
               WrappedNode = wrapper.WrappedNode,
            };

            copy.WrappedNode.ReferenceNode = wrapper.WrappedNode?.ReferenceNode;

            var list = target.Children;

            if (list == null)
            {
               list = new List<CallTreeNode2>();
               target.Children = list;
            }

            list.Add(copy);
         }

         if (target == null)
         {
            return;
         }

         // The stub's counters accumulate. On the reference side only own time and call count are
         // added, so the reference's totalTime is left as it is.
         target.ownTime += wrapper.ownTime;
         target.totalTime += wrapper.totalTime;
         target.numberOfCalls += wrapper.numberOfCalls;

         if ((target.ReferenceNode != null) && (wrapper.ReferenceNode != null))
         {
            target.ReferenceNode.ownTime += wrapper.ReferenceNode.ownTime;
            target.ReferenceNode.numberOfCalls += wrapper.ReferenceNode.numberOfCalls;
         }
      }

      /// <summary>
      /// Copies this node, and its subtree when deep. Without a values list, the function ids of
      /// ancestors that have a locator are collected root-first, so the clone's recursion flags
      /// reflect this node's position in the tree.
      /// </summary>
      public CallTreeNode2 CloneTree(
         bool deep = true,
         bool wrap = false,
         RtaProgressInfo progress = null,
         List<long> values = null)
      {
         if (values == null)
         {
            var node = Parent;
            var depth = 0;

            // The first pass counts ancestors with a locator to size the array. The second fills
            // it from the end, so the nearest ancestor lands last. For example, root without a
            // locator, then A, then B, then this node gives depth 2 and the array [A, B].
            while (node != null)
            {
               if (node.LocatorInfo == null)
               {
                  node = node.Parent;

                  continue;
               }

               node = node.Parent;

               depth++;
            }

            var lstValues = new long[depth];
            node = Parent;

            while (node != null)
            {
               if (node.LocatorInfo == null)
               {
                  node = node.Parent;

                  continue;
               }

               lstValues[depth - 1] = node.LocatorInfo.FunctionID;

               node = node.Parent;
               depth--;
            }

            values = lstValues.ToList();
         }

         return CloneNode(deep, wrap, progress, values);
      }

      /// <summary>
      /// Creates the copy, deep-clones any reference node, and pushes this node's id onto values
      /// while it clones the children.
      /// </summary>
      private CallTreeNode2 CloneNode(
         bool deep = true,
         bool wrap = false,
         RtaProgressInfo progress = null,
         List<long> values = null)
      {
         var recursive = false;

         if (values != null)
         {
            if (LocatorInfo != null)
            {
               if (values.Contains(LocatorInfo.FunctionID))
               {
                  recursive = true;
               }
            }
         }

         // The flag computed from values is stored on this node as well as copied to the clone.
         IsRecursive = recursive;

         CallTreeNode2 clone;

         // wrap produces a ThreadNodeWrapper around this node with the same counters. Otherwise
         // CreateEmptyNode yields a node of this node's concrete type.
         if (wrap)
         {
            clone = new ThreadNodeWrapper(this, false)
            {
               numberOfCalls = numberOfCalls,
               ownTime = ownTime,
               totalTime = totalTime,
               LocatorInfo = LocatorInfo,
               SiteId = SiteId,
               ReferenceNode = ReferenceNode,
               IsRecursive = IsRecursive,
            };
         }
         else
         {
            clone = CreateEmptyNode();
            clone.numberOfCalls = numberOfCalls;
            clone.ownTime = ownTime;
            clone.totalTime = totalTime;
            clone.LocatorInfo = LocatorInfo;
            clone.SiteId = SiteId;
            clone.IsRecursive = IsRecursive;
         }

         if (ReferenceNode != null)
         {
            // The reference subtree is cloned with the same ancestor list but without progress, so
            // it does not count toward progress.
            clone.ReferenceNode = ReferenceNode.CloneTree(deep, wrap, null, values);
         }

         progress?.AddProgress(1L);

         if (values != null && LocatorInfo != null)
         {
            values.Add(LocatorInfo.FunctionID);
         }

         if (deep)
         {
            if (Children != null)
            {
               foreach (CallTreeNode2 child in Children)
               {
                  var childClone = child.CloneNode(deep, wrap, progress, values);
                  // Children are attached through the Parent setter, so AddChild sorts them, and
                  // two children with the same key end up merged.
                  childClone.Parent = clone;
               }
            }
         }

         if (values != null)
         {
            if (LocatorInfo != null)
            {
               values.RemoveAt(values.Count - 1);
            }
         }

         return clone;
      }

      public override string ToString()
      {
         // Debug text showing the method name and the child count.
         return $"{LocatorInfo?.FunctionInfo.FullQualifiedMethodName} | # Ch:{Children?.Count ?? 0}>";
      }

      /// <summary>
      /// Virtual, so a derived node type can produce clones and merge references of its own type.
      /// </summary>
      protected virtual CallTreeNode2 CreateEmptyNode()
      {
         return new CallTreeNode2();
      }

      /// <summary>
      /// Builds a new focus-filtered tree rooted at a ThreadSummaryNode2 copy of this node. Nodes
      /// that fail the filter are dropped, their own time is added to the nearest kept ancestor,
      /// and their kept children are attached to that ancestor.
      /// </summary>
      internal CallTreeNode2 FilterFocused(RtaProgressInfo progress)
      {
         var stack = new Stack<CallTreeNode2>();
         var threadRootNode = new ThreadSummaryNode2(ThreadId)
         {
            numberOfCalls = numberOfCalls,
            ownTime = ownTime,
            totalTime = totalTime,
            LocatorInfo = LocatorInfo,
            SiteId = SiteId,
            ReferenceNode = ReferenceNode
         };

         return FilterFocusedNode(threadRootNode, stack, progress);
      }

      /// <summary>
      /// stack holds the copies of kept ancestors. A kept node pushes its copy before visiting its
      /// children and pops it afterwards, so Peek gives the nearest kept ancestor.
      /// </summary>
      private CallTreeNode2 FilterFocusedNode(CallTreeNode2 target, Stack<CallTreeNode2> stack, RtaProgressInfo progress)
      {
         progress?.AddProgress(1L);

         if (target == null)
         {
            target = new CallTreeNode2()
            {
               numberOfCalls = numberOfCalls,
               ownTime = ownTime,
               totalTime = totalTime,
               LocatorInfo = LocatorInfo,
               SiteId = SiteId,
               ReferenceNode = ReferenceNode
            };
         }

         var current = this;
         var filteredOut = IsFilteredOut(current);
         CallTreeNode2 focusParent = null;

         // With no kept ancestor on the stack, a dropped node's own time is not added anywhere.
         if (filteredOut)
         {
            if (stack.Count > 0)
            {
               focusParent = stack.Peek();
               focusParent.ownTime += current.ownTime;
            }
         }

         if (Children != null)
         {
            var copy = new List<CallTreeNode2>(Children);

            if (!filteredOut)
            {
               stack.Push(target);
            }

            foreach (CallTreeNode2 child in copy)
            {
               // Every child is copied recursively, even when it is dropped, so its kept
               // descendants still reach a kept ancestor. The copy of a dropped child is then
               // discarded.
               var node = child.FilterFocusedNode(null, stack, progress);

               if (!IsFilteredOut(child))
               {
                  if (!filteredOut)
                  {
                     node.Parent = target;
                  }
                  else
                  {
                     node.Parent = focusParent;
                  }
               }
            }

            if (!filteredOut)
            {
               stack.Pop();
            }
         }

         return target;
      }

      /// <summary>
      /// A node with a locator is dropped only if neither it nor its parent matches the focus
      /// filter, so the direct children of a matching function stay visible. Nodes without a
      /// locator are never dropped.
      /// </summary>
      private bool IsFilteredOut(CallTreeNode2 node)
      {
         if (node.LocatorInfo != null)
         {
            if (!node.LocatorInfo.FunctionInfo.IsMatchingFocusFilter)
            {
               if (node.Parent.LocatorInfo?.FunctionInfo.IsMatchingFocusFilter != true)
               {
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Inserts child at its sorted position, or deep-merges it into an existing child with the
      /// same key. In the merge case child is not added and its parent field is left unchanged.
      /// </summary>
      public virtual void AddChild(CallTreeNode2 child)
      {
         if (Children == null)
         {
            // The first child's parent field is set on this path as well.
            Children = new List<CallTreeNode2> { child };
            child.parent = this;
            return;
         }

         CallTreeNode2 existing = null;
         int index = Children.BinarySearch(child, comparer);

         if (index >= 0)
         {
            existing = Children[index];
         }

         if (existing == null)
         {
            Children.Insert(~index, child);
            child.parent = this;
            return;
         }

         // Merge builds its ancestor-id list from existing's path, so recursion flags in the
         // merged subtree reflect existing's position.
         existing.Merge(child);
      }

      /// <summary>
      /// Linear search rather than binary search: a child matches when its FunctionInfo.FunctionId
      /// equals functionId, not by the comparer's key.
      /// </summary>
      internal bool TryFindChild(object functionId, out CallTreeNode2 node)
      {
         node = null;

         if (Children == null)
         {
            return false;
         }

         node = Children.Find(delegate(CallTreeNode2 child)
         {
            return (child.LocatorInfo.FunctionInfo.FunctionId).Equals(functionId);
         });

         return node != null;
      }

      /// <summary>
      /// Turns one thread's trace records into a tree under a new ThreadSummaryNode2. Each record
      /// becomes a node keyed by site id. Each site's node is attached to the nearest enclosing
      /// site that has a non-tiny node, and nodes without one become root children. With tiny
      /// methods hidden, tiny sites are left out and their own time goes to their parent.
      /// </summary>
      internal static CallTreeNode2 BuildInstrumentedTree(
         long threadId,
         Dictionary<int, ThreadTraceLoader.InstrumentationSite> sites,
         List<ThreadTraceLoader.TraceRecord> records,
         IAnalysisContext profile)
      {
         var siteValues = sites.Values;
         var hideTinyMethods = profile.Options.PerformanceHideTinyMethods;
         // The factor is ClockSpeed divided by one million and converted with Convert.ToInt32, so
         // 2.4e9 gives 2400. The threshold is the configured option multiplied by this factor.
         int factor = Convert.ToInt32(profile.ClockSpeed / 1e6);
         double threshold = profile.Options.PerformanceThresholdCycles4AvgExecTime * factor;

         var nodesBySite = new Dictionary<long, CallTreeNode2>(sites.Count);
         var asyncSiteIds = profile.InstrumentationAsyncSiteIds;
         var tinySiteIds = new HashSet<int>();

         // 1. find 'tiny' site ids
         if (hideTinyMethods)
         {
            foreach (var entry in records)
            {
               if (entry.HitCount != 0)
               {
                  // Integer division happens before the result is widened to double, so StartTicks
                  // 10 over 4 hits gives 2, not 2.5. Records with zero hits are skipped before the
                  // division.
                  double averageExecTimeSpent = entry.StartTicks / entry.HitCount;

                  if (averageExecTimeSpent <= threshold)
                  {
                     // Async sites are never treated as tiny.
                     if (asyncSiteIds.Contains(entry.SiteId) == false)
                        tinySiteIds.Add(entry.SiteId);
                  }
               }
            }
         }

         // 2. convert all trace records to tree nodes
         records.ToList().ForEach(delegate(ThreadTraceLoader.TraceRecord record)
         {
            // Every record gets a node, even when its site is unknown, and a later record with the
            // same site id replaces the earlier one. ownTime takes EndTicks and totalTime takes
            // StartTicks. Only sites whose FunctionId resolves get a locator.
            int recordSiteId = record.SiteId;
            sites.TryGetValue(recordSiteId, out ThreadTraceLoader.InstrumentationSite site);

            var methodNode = new CallTreeNode2()
            {
               numberOfCalls = record.HitCount,
               ownTime = record.EndTicks,
               totalTime = record.StartTicks,
               SiteId = recordSiteId
            };

            if (site != null)
            {
               LocatorInfo info;

               // append locationInfo for methods only!
               if (profile.FunctionId2LocatorInfo.TryGetValue(site.FunctionId, out info))
               {
                  methodNode.LocatorInfo = info;
               }
            }

            nodesBySite[recordSiteId] = methodNode;
         });

         // 3. build data tree...
         var rootChildren = new List<CallTreeNode2>();

         // create a dummy root node..
         var root = new ThreadSummaryNode2(threadId);

         // Nodes are placed by walking the sites, so a record whose site id is not in sites is
         // never placed, and a site without a record is skipped.
         foreach (var entry in siteValues)
         {
            if (nodesBySite.TryGetValue(entry.SiteId, out CallTreeNode2 node) == false)
            {
               continue;
            }

            var isTiny = tinySiteIds.Contains(node.SiteId);

            if (isTiny == false)
            {
               // don't purge asynchronous method(s)...
               if (asyncSiteIds.Contains(entry.SiteId))
               {
                  // Non-tiny async nodes are stored in the profile's AsyncSiteMap while holding a
                  // lock on that map.
                  lock (profile.AsyncSiteMap)
                  {
                     profile.AsyncSiteMap[entry.SiteId] = node;
                  }
               }
            }

            var parentNode = FindParentNode(entry, sites, nodesBySite, tinySiteIds);

            if (parentNode != null)
            {
               // A tiny node with a parent gives its own time to that parent and is not placed. A
               // tiny node without a parent is dropped entirely.
               if (isTiny == true)
               {
                  parentNode.ownTime += node.ownTime;
                  continue;
               }

               // Setting Parent runs AddChild, so sibling nodes with the same function id are
               // merged together.
               node.Parent = parentNode;
            }
            else
            {
               if ( isTiny == false )
               {
                  rootChildren.Add(node);
               }
            }
         }

         // The root's total time and call count are the sums over its top-level children only. Its
         // own time stays 0.
         rootChildren.ForEach(delegate(CallTreeNode2 child)
         {
            child.Parent = root;
            root.totalTime += child.totalTime;
            root.numberOfCalls += child.numberOfCalls;
         });

         return root;
      }

      /// <summary>
      /// Flattens the thread's performance tree into one PerformanceData per function id, using 0
      /// for nodes without a locator. Own time always accumulates. For a function already on the
      /// caller chain, calls go to RecursiveNumberOfCalls and total time is not added again. For
      /// example, A (1 call, total 10) calling B calling A (2 calls, total 4) gives A 1 call, total
      /// 10 and 2 recursive calls.
      /// </summary>
      public List<PerformanceData> GetPerformanceData(ThreadInfo threadInfo)
      {
         if (threadInfo.ThreadPerformanceRoot?.Children == null)
         {
            return new List<PerformanceData>();
         }

         Dictionary<long, PerformanceData> dataByFunction = new Dictionary<long, PerformanceData>();

         void CollectRecursive(CallTreeNode2 node, List<long> callerIds)
         {
            long functionId = 0L;

            if (node != null)
            {
               if (node.LocatorInfo != null)
               {
                  functionId = node.LocatorInfo.FunctionID;
               }
            }

            // The first node seen for a function creates its entry with that node's counters,
            // before any nested occurrence is visited.
            if (!dataByFunction.TryGetValue(functionId, out PerformanceData data))
            {
               dataByFunction[functionId] = new PerformanceData
               {
                  NumberOfCalls = node.numberOfCalls,
                  ClockOwnTime = node.ownTime,
                  ClockTotalTime = node.totalTime,
                  ThreadID = threadInfo.ThreadId,
                  FunctionID = functionId
               };
            }
            else
            {
               if (callerIds.Contains(functionId))
               {
                  data.RecursiveNumberOfCalls += node.numberOfCalls;
               }
               else
               {
                  data.NumberOfCalls += node.numberOfCalls;
                  data.ClockTotalTime += node.totalTime;
               }

               data.ClockOwnTime += node.ownTime;
            }

            // Leaves return before the push, so ids are pushed and popped only around child walks.
            if (node.Children == null)
            {
               return;
            }

            callerIds.Add(functionId);

            foreach (CallTreeNode2 child in node.Children)
            {
               CollectRecursive(child, callerIds);
            }

            callerIds.RemoveAt(callerIds.Count - 1);
         }

         // Each top-level child starts with an empty caller list, so recursion is detected only
         // within one subtree.
         threadInfo.ThreadPerformanceRoot?.Children.ForEach(delegate(CallTreeNode2 node)
         {
            CollectRecursive(node, new List<long>());
         });

         return dataByFunction.Values.ToList();
      }

      /// <summary>
      /// Climbs by using site.Flags as the id of the next site up, until a site has a node that is
      /// not tiny. Flags of 0 ends the climb with null. For example, C under a tiny B under A
      /// returns A's node for C.
      /// </summary>
      private static CallTreeNode2 FindParentNode(ThreadTraceLoader.InstrumentationSite site,
         Dictionary<int, ThreadTraceLoader.InstrumentationSite> sites,
         Dictionary<long, CallTreeNode2> nodesBySite,
         HashSet<int> tinySiteIds)
      {
         while (true)
         {
            if (site.Flags == 0)
            {
               return null;
            }

            var toBeFound = nodesBySite.TryGetValue(site.Flags, out CallTreeNode2 node);

            var hasSiteId = tinySiteIds.Contains(site.Flags);

            if (toBeFound == true && hasSiteId == false)
            {
               return node;
            }

            sites.TryGetValue(site.Flags, out site);
         }
      }

      /// <summary>
      /// Shallowly merges into target every node reached from this one that is not a
      /// ThreadTreeNode. Call counts and own time are added, but total time is not, and the descent
      /// stops at the first node that is not a ThreadTreeNode.
      /// </summary>
      internal void MergeLeavesInto(ref SpareNodeStub target)
      {
         MergeLeaves(this, true, ref target);
      }

      private static void MergeLeaves(CallTreeNode2 node, bool recurse, ref SpareNodeStub target)
      {
         if (node is ThreadTreeNode)
         {
            if (recurse)
            {
               if (node.Children != null)
               {
                  foreach (CallTreeNode2 child in node.Children)
                  {
                     MergeLeaves(child, true, ref target);
                  }
               }
            }
         }
         else
         {
            // deep and includeTotal are false, so only this node's counters are added and target's
            // recursion flag is cleared.
            target.Merge(node, false, false, false, null, null);
         }
      }

      /// <summary>
      /// Nodes without a locator sort first, ordered by ThreadId. Nodes with a locator follow,
      /// ordered by FunctionID. Equal keys return 0, which is how BinarySearch finds the existing
      /// child to merge into.
      /// </summary>
      public sealed class CallTreeNodeComparer : IComparer<CallTreeNode2>
      {
         public CallTreeNodeComparer()
         {
         }

         public int Compare(CallTreeNode2 x, CallTreeNode2 y)
         {
            long functionDiff;

            if (x.LocatorInfo == null)
            {
               if (y.LocatorInfo == null)
               {
                  // Each ThreadId read walks up to the thread summary node. For example, ids 7 and
                  // 9 give -1.
                  long threadDiff = x.ThreadId - y.ThreadId;
                  if (threadDiff == 0L)
                  {
                     return 0;
                  }
                  else if (threadDiff < 0L)
                  {
                     return -1;
                  }
                  else
                  {
                     return 1;
                  }
               }
               else
               {
                  return -1;
               }
            }
            else if (y.LocatorInfo == null)
            {
               return 1;
            }

            // The difference is reduced to -1, 0 or 1, so ids 12 and 5 give 1.
            functionDiff = x.LocatorInfo.FunctionID - y.LocatorInfo.FunctionID;
            if (functionDiff == 0L)
            {
               return 0;
            }
            else if (functionDiff < 0L)
            {
               return -1;
            }
            else
            {
               return 1;
            }
         }
      }
   }
}
