using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	/// <summary>
	/// Walks the visible call tree depth-first, depth order, sorting each child list with the
	/// comparer. The enumerator stack holds the siblings still to visit at each level.
	/// </summary>
	public class CallTreeNodeNavigator
	{
		private CallTreeNode currentNode;

		private readonly CallTreeNodeComparer comp;
		private readonly CallTreeNodeComparer reverseComp;

		private Stack<System.Collections.IEnumerator> enumerators = new Stack<System.Collections.IEnumerator>();
		private readonly Stack<System.Collections.IEnumerator> reverseEnumerators = new Stack<System.Collections.IEnumerator>();
		public CallTreeNodeNavigator(CallTreeNode t, CallTreeNodeComparer comparer)
		{
			this.currentNode = t;
			this.comp = comparer;

			this.comp = comparer;
			// The reverse comparer copies the sort column and flips comp's direction.
			this.reverseComp = new CallTreeNodeComparer();
			this.reverseComp.SortColumn = comp.SortColumn;
			this.reverseComp.SortDirection = -1 * comp.SortDirection;
		}
		public CallTreeNode CurrentObject { get => currentNode; set => currentNode = value; }

		public CallTreeNode MoveNext()
		{
			if (currentNode == null)
				return null;
			List<CallTreeNode> children = currentNode.VisibleChildren;
			if (comp.SortColumn != null)
				children.Sort(comp);
			if (children.Count > 0)
			{
				IEnumerator childEnumerator = children.GetEnumerator(); 
				enumerators.Push(childEnumerator);
				// The enumerator is advanced past children[0] so that the next MoveNext on it returns
				// the second child.
				childEnumerator.MoveNext();
				currentNode = children[0];
				return currentNode;
			}
			else if (enumerators.Count >= 1)
			{
				IEnumerator te = enumerators.Peek();
				if (te.MoveNext())
				{
					currentNode = te.Current as CallTreeNode;
					return currentNode;
				}
				else
				{
					te = null;
					while (true)
					{
						if (enumerators.Count == 0)
							return MoveNextSibling();
						te = enumerators.Pop();
						bool hasNext = te.MoveNext();
						if (!hasNext)
							continue;
						else
						{
							enumerators.Push(te);
							currentNode = te.Current as CallTreeNode;
							return currentNode;
						}
					}
				}
			}
			else
				return MoveNextSibling();
		}
		/// <summary>
		/// Reached when the enumerator stack is empty, for example after CurrentObject was set
		/// directly. It climbs toward the root and finds the next sibling after the current node
		/// itself in the list, sorted with the comparer when it has a sort column.
		/// </summary>
		private CallTreeNode MoveNextSibling()
		{
			if (currentNode.Parent == null)
				return null;
			List<CallTreeNode> items = currentNode.Parent.VisibleChildren;
			if (comp.SortColumn != null)
				items.Sort(comp);
			int idx = -1;
			do
			{
				idx = items.IndexOf(currentNode);
				if (items.Count > idx + 1)
				{
					var remaining = items.GetRange(idx + 1, items.Count - (idx + 1));
					IEnumerator rem = remaining.GetEnumerator();
					enumerators.Push(rem);
					currentNode = items[idx + 1];
					rem.MoveNext();
					break;
				}
				else
				{
					// reset the search to prevent usign a leftover value later
					idx = -1;
					currentNode = currentNode.Parent;
					// The walk stops below the root: the root's own siblings are never visited.
					if (currentNode == null || currentNode.Parent == null)
					{
						currentNode = null;
						return null;
					}
					items = currentNode.Parent.VisibleChildren;
					if (comp.SortColumn != null)
						items.Sort(comp);
				}
			} while (idx == -1);

			return currentNode;
		}
	}
}
