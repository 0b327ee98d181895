/*
 * Holds an item built with EventAttributes, whose head, middle and tail TypeDefinition nodes and
 * node list load lazily from the module image. Each getter checks its field without locking and,
 * if it is unset, calls LoadNodes. LoadNodes takes the module's SyncRoot lock, rechecks, and has
 * the module run ReadNodes on this instance. Flag bits live in a 16-bit attributes field.
 */
namespace Metadata
{
	public sealed class PageCache : OwnedItem, INamedItem, IHasChildren, IScoped
	{
		private ushort attributes;
		private ItemList<PageChild> children;

		internal TypeDefinition headNode;
		internal TypeDefinition middleNode;
		internal TypeDefinition tailNode;

		internal ItemList<TypeDefinition> nodes;

		public PageCache(string name, EventAttributes attributes, Context owner)
			: base(name, owner)
		{
			// The enum is narrowed to 16 bits, and Kind widens it back on read.
			this.attributes = (ushort)attributes;
			context = new RequestContext(MetadataTokenType.Event);
		}

		public EventAttributes Kind
		{
			get { return (EventAttributes)attributes; }
			set { attributes = (ushort)value; }
		}

		public TypeDefinition Head
		{
			get
			{
				if (headNode != null)
					return headNode;

				// The field can still be null after this call when the module has no image or the
				// read set nothing.
				LoadNodes();

				return headNode;
			}
			set { headNode = value; }
		}

		public TypeDefinition Middle
		{
			get
			{
				if (middleNode != null)
					return middleNode;

				LoadNodes();

				return middleNode;
			}
			set { middleNode = value; }
		}

		public TypeDefinition Tail
		{
			get
			{
				if (tailNode != null)
					return tailNode;

				LoadNodes();

				return tailNode;
			}
			set { tailNode = value; }
		}

		public bool HasNodes
		{
			get
			{
				if (nodes != null)
					return nodes.Count > 0;

				LoadNodes();

				return !CacheUtil.IsNullOrEmpty(nodes);
			}
		}

		public ItemList<TypeDefinition> Nodes
		{
			get
			{
				if (nodes != null)
					return nodes;

				LoadNodes();

				// If loading produced no list, an empty list is created and kept, so later calls
				// return that same instance.
				return nodes ?? (nodes = new ItemList<TypeDefinition>());
			}
		}

		public bool HasChildren
		{
			get
			{
				if (children != null)
					return children.Count > 0;

				return CacheUtil.GetHasChildren(this, Module);
			}
		}

		public ItemList<PageChild> Children
		{
			get
			{
				return children
					?? CacheUtil.GetChildren(this, ref children, Module);
			}
		}

		public bool IsVisible
		{
			get
			{
				// Reads the bit selected by mask 512. IsResolved uses mask 1024 the same way.
				return CacheUtil.GetFlag(attributes, (ushort)512);
			}
			set
			{
				attributes = CacheUtil.SetFlag(attributes, (ushort)512, value);
			}
		}

		public bool IsResolved
		{
			get
			{
				return CacheUtil.GetFlag(attributes, (ushort)1024);
			}
			set
			{
				attributes = CacheUtil.SetFlag(attributes, (ushort)1024, value);
			}
		}

		public NodeView Owner
		{
			// The cast throws InvalidCastException if Owner2 holds a Context that is not a
			// NodeView.
			get { return (NodeView)base.Owner2; }
			set { base.Owner2 = value; }
		}

		public override bool IsTerminal
		{
			get { return true; }
		}

		private void LoadNodes()
		{
			lock (Module.SyncRoot)
			{
				// A thread that waited for the lock returns here without reading again. This check
				// covers only the three nodes, not the list.
				if (headNode != null || middleNode != null || tailNode != null)
					return;

				if (!CacheUtil.HasImage(Module))
					return;

				Module.Read<PageCache, PageCache>(this, ReadNodes);
			}
		}

		public override PageCache Resolve()
		{
			return this;
		}

		private static PageCache ReadNodes(PageCache item, NodeMapper mapper)
			=> mapper.Read(item);
	}
}
