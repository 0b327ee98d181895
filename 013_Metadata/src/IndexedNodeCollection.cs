/*
 * Keeps each IndexedNode's index field equal to its position in the list, updating it from the
 * list hooks; a removed node gets -1.
 */
namespace Metadata {
	internal class IndexedNodeCollection : ItemList<IndexedNode> {
		internal IndexedNodeCollection()
		{
		}

		internal IndexedNodeCollection(int capacity)
		: base(capacity)
		{
		}

		protected override void OnAdd(IndexedNode item, int index)
		{
			item.index = index;
		}

		protected override void OnInsert(IndexedNode item, int index)
		{
			item.index = index;
			// Items from the insertion point onward move up one position.
			for (int i = index; i < ItemCount; i++)
				items[i].index = i + 1;
		}

		protected override void OnSet(IndexedNode item, int index)
		{
			item.index = index;
		}

		protected override void OnRemove(IndexedNode item, int index)
		{
			item.index = -1;
			// Items after the removed one move down one position.
			for (int i = index + 1; i < ItemCount; i++)
				items[i].index = i - 1;
		}
	}
}
