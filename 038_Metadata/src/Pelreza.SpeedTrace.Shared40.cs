/*
 * Wraps a NamedType source as a positioned, optionally reversed range with three link lists that
 * are created on first access, and builds a read-only item view from the source's symbol. The
 * ChildList subclasses use their Attach, AttachBefore, Reattach and Discard overrides to keep side
 * data in step with list positions: Style.Index numbers in one, Node Previous/Next chains in
 * another, and owner fields plus a (Title, Label) lookup dictionary in the third. ValueHeader
 * stores four enum-typed properties as single bytes next to a label and a byte payload.
 */
namespace Metadata
{
    /// <summary>
    /// Holds cursor state (Position, Length, Reversed, Current) over a source, plus lazily
    /// allocated link lists. Length has no public setter and changes only through the internal
    /// LengthStore field.
    /// </summary>
    public sealed class RangeView : NodeBase
    {
        internal readonly NamedType SourceStore;
        internal Hint ItemViewStore;
        internal int PositionStore;
        internal int LengthStore;
        internal bool ReversedStore;
        internal Annotation2 CurrentStore;
        internal ChildList<Node> NextLinksStore;
        internal ChildList<BackLink> PrevLinksStore;
        internal ChildList<Style> IndexLinksStore;
        private TreeNode owner;

        public RangeView(NamedType source)
        {
            this.SourceStore = source;
        }

        public NamedType Source {
            get {
                return SourceStore;
            }
        }

        public int Position {
            get {
                return PositionStore;
            }
            set {
                PositionStore = value;
            }
        }

        public int Length {
            get {
                return LengthStore;
            }
        }

        public bool Reversed {
            get {
                return ReversedStore;
            }
            set {
                ReversedStore = value;
            }
        }

        public Annotation2 Current {
            get {
                return CurrentStore;
            }
            set {
                CurrentStore = value;
            }
        }

        /// <summary>
        /// The first read allocates a LinkedSlotList, so nodes added here are chained to their
        /// neighbours through Previous and Next.
        /// </summary>
        public ChildList<Node> NextLinks {
            get {
                if (NextLinksStore == null) {
                    NextLinksStore = new LinkedSlotList();
                }
                return NextLinksStore;
            }
        }

        /// <summary>
        /// Tests the backing field directly, so asking whether links exist never allocates the list
        /// the way the PrevLinks getter does.
        /// </summary>
        public bool HasPrevLinks {
            get {
                return !CompatibilityChecks.IsNullOrEmpty<BackLink>(PrevLinksStore);
            }
        }

        public ChildList<BackLink> PrevLinks {
            get {
                if (PrevLinksStore == null) {
                    PrevLinksStore = new ChildList<BackLink>();
                }
                return PrevLinksStore;
            }
        }

        /// <summary>
        /// Like HasPrevLinks, this checks without forcing IndexLinks to allocate.
        /// </summary>
        public bool HasIndexLinks {
            get {
                return !CompatibilityChecks.IsNullOrEmpty<Style>(IndexLinksStore);
            }
        }

        /// <summary>
        /// Uses IndexedSlotList, so each Style's Index is kept equal to its position in this list.
        /// </summary>
        public ChildList<Style> IndexLinks {
            get {
                if (IndexLinksStore == null) {
                    IndexLinksStore = new IndexedSlotList();
                }
                return IndexLinksStore;
            }
        }

        public TreeNode Owner {
            get {
                return owner;
            }
            set {
                owner = value;
            }
        }

        /// <summary>
        /// Throws NotSupportedException when there is no source or no symbol, and returns null when
        /// the source has no view. Otherwise the Hint is built once and cached.
        /// </summary>
        public Hint ItemView {
            get {
                if (SourceStore == null || SourceStore.Symbol == null) {
                    throw new System.NotSupportedException();
                }
                if (!SourceStore.HasView) {
                    return null;
                }
                if (ItemViewStore == null) {
                    // Two threads may both call CreateItemView, but CompareExchange stores only
                    // the first result; the other Hint is dropped.
                    System.Threading.Interlocked.CompareExchange(ref ItemViewStore, CreateItemView(SourceStore), null);
                }
                // Reading the field again, rather than returning the local result, makes every
                // caller get the single stored Hint.
                return ItemViewStore;
            }
        }

        /// <summary>
        /// A symbol that is neither writable nor mutable is used as it is; any other symbol is
        /// wrapped in a ReadOnlyAccessor before being paired with the source's item flags.
        /// </summary>
        private static Hint CreateItemView(NamedType source)
        {
            TypeSymbol symbol = source.Symbol;
            NamedValue2 value;
            if (!symbol.IsWritable && !symbol.IsMutable) {
                value = symbol;
            }
            else {
                value = new ReadOnlyAccessor(symbol);
            }
            return new Hint(value, (IItemFlags)source);
        }

        /// <summary>
        /// Each call returns a new enumerator, so separate passes over the same view do not share a
        /// cursor.
        /// </summary>
        public RangeEnumerator CreateEnumerator()
        {
            return new RangeEnumerator(this);
        }
    }

    internal class IndexedSlotList : ChildList<Style>
    {
        internal IndexedSlotList()
        {
        }

        internal IndexedSlotList(int capacity) : base(capacity)
        {
        }

        protected override void Attach(Style item, int index)
        {
            item.Index = index;
        }

        /// <summary>
        /// Gives the new item the index and renumbers the items from that index onward one higher.
        /// Example: with Size 3 and an insert at 1, the item gets 1 and Items[1] and Items[2] get 2
        /// and 3.
        /// </summary>
        protected override void AttachBefore(Style item, int index)
        {
            item.Index = index;
            for (int i = index; i < Size; i++) {
                Items[i].Index = i + 1;
            }
        }

        protected override void Reattach(Style item, int index)
        {
            item.Index = index;
        }

        /// <summary>
        /// Marks the removed item with -1 and moves later indices down by one. Example: removing
        /// index 0 of 3 sets Items[1] to 0 and Items[2] to 1.
        /// </summary>
        protected override void Discard(Style item, int index)
        {
            item.Index = -1;
            for (int i = index + 1; i < Size; i++) {
                Items[i].Index = i - 1;
            }
        }
    }

    internal class LinkedSlotList : ChildList<Node>
    {
        internal LinkedSlotList()
        {
        }

        internal LinkedSlotList(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Links the item only back to the element at index - 1; at index 0 nothing is linked, and
        /// the item's Next is left untouched.
        /// </summary>
        protected override void Attach(Node item, int index)
        {
            if (index != 0) {
                Node previous = Items[index - 1];
                previous.Next = item;
                item.Previous = previous;
            }
        }

        /// <summary>
        /// On an empty list nothing is linked. If the slot at index is null, the item is appended
        /// after Items[index - 1]; otherwise it is spliced between the current occupant and that
        /// occupant's Previous.
        /// </summary>
        protected override void AttachBefore(Node item, int index)
        {
            if (Size != 0) {
                Node current = Items[index];
                if (current == null) {
                    Node last = Items[index - 1];
                    last.Next = item;
                    item.Previous = last;
                }
                else {
                    Node previous = current.Previous;
                    if (previous != null) {
                        previous.Next = item;
                        item.Previous = previous;
                    }
                    current.Previous = item;
                    item.Next = current;
                }
            }
        }

        protected override void Reattach(Node item, int index)
        {
            // The replaced node's neighbours are copied to the new item, and the neighbours
            // themselves are repointed to it.
            Node replaced = Items[index];
            item.Previous = replaced.Previous;
            item.Next = replaced.Next;
            if (item.Previous != null) {
                item.Previous.Next = item;
            }
            if (item.Next != null) {
                item.Next.Previous = item;
            }
            // Clearing these links keeps the replaced node from still pointing into the chain
            // after it leaves the list.
            replaced.Previous = null;
            replaced.Next = null;
        }

        /// <summary>
        /// Joins the removed node's neighbours to each other, then detaches it so it holds no
        /// references into the chain.
        /// </summary>
        protected override void Discard(Node item, int index)
        {
            Node previous = item.Previous;
            if (previous != null) {
                previous.Next = item.Next;
            }
            Node next = item.Next;
            if (next != null) {
                next.Previous = item.Previous;
            }
            item.Previous = null;
            item.Next = null;
        }
    }

    /// <summary>
    /// Each enum property is stored as a byte, so only underlying values from 0 to 255 read back
    /// unchanged.
    /// </summary>
    public sealed class ValueHeader
    {
        private string label;
        private byte kind;
        private byte mode;
        private byte flags;
        private byte scope;
        private byte[] payload;

        public ValueHeader(string label)
        {
            this.label = label;
            // The payload starts as the shared empty array rather than null.
            payload = EmptyArray<byte>.Empty;
        }

        public string Label {
            get {
                return label;
            }
            set {
                label = value;
            }
        }

        public ValueKind Kind {
            get {
                return (ValueKind)kind;
            }
            set {
                kind = (byte)value;
            }
        }

        public ValueMode Mode {
            get {
                return (ValueMode)mode;
            }
            set {
                mode = (byte)value;
            }
        }

        public ItemKind Flags {
            get {
                return (ItemKind)flags;
            }
            set {
                flags = (byte)value;
            }
        }

        public ValueScope Scope {
            get {
                return (ValueScope)scope;
            }
            set {
                scope = (byte)value;
            }
        }

        /// <summary>
        /// Returns and stores the array itself with no copy, so callers that change its bytes
        /// change this header.
        /// </summary>
        public byte[] Payload {
            get {
                return payload;
            }
            set {
                payload = value;
            }
        }
    }

    /// <summary>
    /// Mirrors its items into a dictionary keyed by (Title, Label) and sets each item's owner and
    /// parent to this list's owner while it is attached.
    /// </summary>
    internal sealed class KeyedEntryList : ChildList<TypeSymbol>
    {
        private readonly NodeOwner owner;
        private readonly System.Collections.Generic.Dictionary<Tuple2<string, string>, TypeSymbol> entries;

        internal KeyedEntryList(NodeOwner owner)
        {
            this.owner = owner;
            entries = new System.Collections.Generic.Dictionary<Tuple2<string, string>, TypeSymbol>(new KeyPairComparer());
        }

        internal KeyedEntryList(NodeOwner owner, int capacity) : base(capacity)
        {
            this.owner = owner;
            entries = new System.Collections.Generic.Dictionary<Tuple2<string, string>, TypeSymbol>(capacity, new KeyPairComparer());
        }

        protected override void Attach(TypeSymbol item, int index)
        {
            Register(item);
        }

        protected override void Reattach(TypeSymbol item, int index)
        {
            Register(item);
        }

        protected override void AttachBefore(TypeSymbol item, int index)
        {
            Register(item);
        }

        protected override void Discard(TypeSymbol item, int index)
        {
            Unregister(item);
        }

        /// <summary>
        /// Unregisters every current item, which clears its owner and parent and removes its
        /// dictionary key.
        /// </summary>
        protected override void ClearEntries()
        {
            using (ChildList<TypeSymbol>.Enumerator enumerator = GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    Unregister(enumerator.Current);
                }
            }
        }

        /// <summary>
        /// Rejects a symbol that belongs to a different owner; one already owned by this owner
        /// passes. Indexer assignment means a later symbol with the same Title and Label replaces
        /// the earlier one in the dictionary, while both stay in the list.
        /// </summary>
        private void Register(TypeSymbol symbol)
        {
            if (symbol.Owner != null && (object)symbol.Owner != (object)owner) {
                throw new System.ArgumentException(Messages.GetCode(204420));
            }
            symbol.OwnerStore = owner;
            symbol.ParentStore = owner;
            // Unregister rebuilds the key from the current Title and Label, so these must not
            // change while the symbol is in the list.
            entries[new Tuple2<string, string>(symbol.Title, symbol.Label)] = symbol;
        }

        private void Unregister(TypeSymbol symbol)
        {
            symbol.OwnerStore = null;
            symbol.ParentStore = null;
            entries.Remove(new Tuple2<string, string>(symbol.Title, symbol.Label));
        }

        /// <summary>
        /// NameParser splits the full name into a title and a label, and the lookup uses that pair.
        /// </summary>
        public TypeSymbol Lookup(string fullName)
        {
            string title, label;
            NameParser.Split(fullName, out title, out label);
            return Lookup(title, label);
        }

        /// <summary>
        /// Returns null instead of throwing when no entry matches.
        /// </summary>
        public TypeSymbol Lookup(string title, string label)
        {
            TypeSymbol symbol;
            if (entries.TryGetValue(new Tuple2<string, string>(title, label), out symbol)) {
                return symbol;
            }
            else {
                return null;
            }
        }
    }
}
