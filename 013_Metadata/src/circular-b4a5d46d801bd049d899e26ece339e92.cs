/*
 * Reads length-prefixed UTF-16 strings out of a section's byte store and defines three metadata
 * node types. The first is a sentinel table that reports a fixed size and rejects any write to its
 * read-only flag. The second is an entry whose kind and flags all live in one 16-bit attribute
 * word. The third is a proxy over a target node that creates its item list on first use and builds
 * its description from the target's return type, container and name.
 */
namespace Metadata {
    internal sealed class UserStringHeap : HeapBase {
        public UserStringHeap(Section section, uint offset, uint size)
            : base(section, offset, size)
        {
        }
        protected override string ReadString(uint index)
        {
            byte[] a = ByteStore.Data;
            // b starts at the heap's absolute position and is advanced past the length prefix by
            // the ref read, so afterwards it points at the first character byte.
            int b = (int)(index + Offset);
            // The mask clears the lowest bit, so the byte count is always even: a prefix of 7
            // gives d = 6, three characters are decoded and the seventh byte is ignored.
            uint d = (uint)(CacheUtil.ReadCompressedUInt32(a, ref b) & 0xFFFFFFFFFFFFFFFE);
            // A prefix of 0, or of 1 before masking, gives d = 0 and yields the empty string
            // without touching the array.
            if (d < 1)
                return string.Empty;
            var resultBuilder = new char[d / 2];
            // Because d is even, the loop runs exactly d / 2 times and fills every slot; each pair
            // is little-endian, so bytes 0x41, 0x00 become 'A'.
            for (int i = b, j = 0; i < b + d; i += 2)
                resultBuilder[j++] = (char)(a[i] | a[i + 1] << 8);
            return new string(resultBuilder);
        }
    }
    public sealed class SentinelTable : NodeBase {
        public SentinelTable(Context context)
            : base(context)
        {
            // The null check runs after the base constructor has already received context.
            CacheUtil.CheckNotNull(context);
            elementType = BindingMode.Sentinel;
        }

        public override bool IsReadOnly
        {
            get { return false; }
            // The getter is always false and the setter always throws InvalidOperationException,
            // so this flag cannot be changed.
            set { throw new System.InvalidOperationException(); }
        }
        public override bool IsFixedSize
        {
            get { return true; }
        }
    }
    public sealed class FlaggedEntry
    {
        private ushort attributes;
        private string name;
        private EntryOwner owner;
        public FlaggedEntry(EntryKind kind, string name, EntryOwner owner)
        {
            // Kind and all the flag properties share this one word, so assigning Kind later
            // replaces every flag bit at once.
            this.attributes = (ushort)kind;
            this.name = name;
            this.owner = owner;
        }
        public EntryKind Kind
        {
            get { return (EntryKind)attributes; }
            set { attributes = (ushort)value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public EntryOwner Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        public bool IsFlagged
        {
            get { return CacheUtil.GetFlag(attributes, 0x0001); }
            set { attributes = CacheUtil.SetFlag(attributes, 0x0001, value); }
        }
        /// <summary>
        /// The four Access properties read one two-bit field under mask 0x0006 (values 0, 2, 4, 6),
        /// so exactly one of their getters is true for any attributes value.
        /// </summary>
        public bool AccessNone
        {
            get { return CacheUtil.GetMasked(attributes, 0x0006, 0x0000); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0006, 0x0000, value); }
        }
        public bool AccessRead
        {
            get { return CacheUtil.GetMasked(attributes, 0x0006, 0x0002); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0006, 0x0002, value); }
        }
        public bool AccessWrite
        {
            get { return CacheUtil.GetMasked(attributes, 0x0006, 0x0004); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0006, 0x0004, value); }
        }
        public bool AccessExecute
        {
            get { return CacheUtil.GetMasked(attributes, 0x0006, 0x0006); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0006, 0x0006, value); }
        }
        public bool IsHidden
        {
            get { return CacheUtil.GetFlag(attributes, 0x0040); }
            set { attributes = CacheUtil.SetFlag(attributes, 0x0040, value); }
        }
        /// <summary>
        /// Level1 to Level5 share the three-bit field under mask 0x0700; values 0, 6 and 7 make all
        /// five getters false.
        /// </summary>
        public bool Level1
        {
            get { return CacheUtil.GetMasked(attributes, 0x0700, 0x0000100); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0700, 0x0000100, value); }
        }
        public bool Level2
        {
            get { return CacheUtil.GetMasked(attributes, 0x0700, 0x0000200); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0700, 0x0000200, value); }
        }
        public bool Level3
        {
            get { return CacheUtil.GetMasked(attributes, 0x0700, 0x0000300); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0700, 0x0000300, value); }
        }
        public bool Level4
        {
            get { return CacheUtil.GetMasked(attributes, 0x0700, 0x0000400); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0700, 0x0000400, value); }
        }
        public bool Level5
        {
            get { return CacheUtil.GetMasked(attributes, 0x0700, 0x0000500); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0700, 0x0000500, value); }
        }
        /// <summary>
        /// Flag16 and Flag32 share mask 0x0030, so the value 0x0030 makes both getters false;
        /// Flag4096 and Flag8192 behave the same way under mask 0x3000.
        /// </summary>
        public bool Flag16
        {
            get { return CacheUtil.GetMasked(attributes, 0x0030, 0x0000010); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0030, 0x0000010, value); }
        }
        public bool Flag32
        {
            get { return CacheUtil.GetMasked(attributes, 0x0030, 0x0000020); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x0030, 0x0000020, value); }
        }
        public bool Flag4096
        {
            get { return CacheUtil.GetMasked(attributes, 0x3000, 0x0001000); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x3000, 0x0001000, value); }
        }
        public bool Flag8192
        {
            get { return CacheUtil.GetMasked(attributes, 0x3000, 0x0002000); }
            set { attributes = CacheUtil.SetMasked(attributes, 0x3000, 0x0002000, value); }
        }
    }
    public sealed class ItemCollection : ReadOnlyProxy, IGenericHolder, IScoped, IItemNode
    {
        /// <summary>
        /// Stays null until Items is first read, so untouched collections allocate no list.
        /// </summary>
        private ItemList<Context> items;
        public ItemCollection(NodeState target)
            : base(target)
        {
        }
        public bool IsFlagged
        {
            // Reading this does not create the list, so it stays false until Items has been read
            // and given contents.
            get { return !CacheUtil.IsNullOrEmpty(items); }
        }
        public ItemList<Context> Items
        {
            get { return items ?? (items = new ItemList<Context>()); }
        }
        public override bool IsVisible
        {
            get { return true; }
        }
        Table IItemNode.TargetContext
        {
            get { return Target; }
        }
        Table IItemNode.ContainerContext
        {
            get { return Target.Container; }
        }

        internal override bool IsLocal
        {
            // True if either the CacheUtil check or the base class reports local.
            get { return CacheUtil.IsLocal(this) || base.IsLocal; }
        }

        public override string Description
        {
            get
            {
                // The result is the return type's description, a literal, the container's
                // description, another literal and the name, followed by generic arguments and
                // then parameters, which CacheUtil appends to the same builder.
                var sb = new System.Text.StringBuilder();
                NodeState method = Target;
                sb.Append(method.ReturnType.Description)
                    .Append(Literals.ReadString(0x288))
                    .Append(method.Container.Description)
                    .Append(Literals.ReadString(0x27a))
                    .Append(method.Name);

                CacheUtil.AppendGenericArguments(this, sb);
                CacheUtil.AppendParameters(this, sb);

                return sb.ToString();
            }
        }
    }
}
