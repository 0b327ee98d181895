/*
 * Maintains previous and next links between ListNode items so they form a doubly linked chain in
 * list order. The add, insert, set and remove hooks adjust the links.
 */
namespace Metadata {
	internal class ListNodeCollection : ItemList<ListNode> {
		internal ListNodeCollection()
		{
		}

		internal ListNodeCollection(int capacity)
		: base(capacity)
		{
		}

		protected override void OnAdd(ListNode item, int index)
		{
			// The first item has no predecessor to link to.
			if (index == 0)
				return;

			var previous = this.items[index - 1];
			previous.next = item;
			item.previous = previous;
		}

		protected override void OnInsert(ListNode item, int index)
		{
			if (this.ItemCount == 0)
				return;

			var current = this.items[index];
			// A null slot at the insertion position is handled as inserting after the last item.
			if (current == null) {
				var last = this.items[index - 1];
				last.next = item;
				item.previous = last;
				return;
			}

			// Splices the new item between the node currently at the position and that node's
			// predecessor.
			var before = current.previous;
			if (before != null) {
				before.next = item;
				item.previous = before;
			}

			current.previous = item;
			item.next = current;
		}

		protected override void OnSet(ListNode item, int index)
		{
			var value = this.items[index];
			// The replacement takes over the old node's links, and the old node's own links are
			// cleared.
			item.previous = value.previous;
			item.next = value.next;
			value.previous = null;
			value.next = null;
		}

		protected override void OnRemove(ListNode item, int index)
		{
			// Joins the neighbours to each other across the removed node, then clears its links.
			var previous = item.previous;
			if (previous != null)
				previous.next = item.next;

			var next = item.next;
			if (next != null)
				next.previous = item.previous;

			item.previous = null;
			item.next = null;
		}
	}
}
