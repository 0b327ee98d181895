/*
 * Describes a named entry whose attribute word is typed as ParameterAttributes and holds
 * single-bit flags, and whose depth comes from its index under a parent node. Value, children and
 * attribute set are cached lazily through CacheUtil using owner.Module, with the backing fields
 * passed by ref, and setters can replace each of them.
 */
namespace Metadata
{
    sealed public class FlaggedEntry2 : NamedItem, IHasChildren, IValueProvider, IMetadataInfo, IScoped
    {
        ushort attributes;                      // attributes
        /// <summary>
        /// The internal constructor is the one that sets it here; while it is null, Depth reports
        /// -1.
        /// </summary>
        internal INamedNode parentEntry;
        ItemList<PageChild> children;
        AttributeSet attributeSet;

        /// <summary>
        /// Chains to the main constructor with an empty name and no attribute bits, then records
        /// the parent.
        /// </summary>
        internal FlaggedEntry2 (Context context, INamedNode parentEntry) : this (string.Empty, (ParameterAttributes) 0, context)
        {
            this.parentEntry = parentEntry;
        }
        public FlaggedEntry2 (Context context)
            : this (string.Empty, (ParameterAttributes) 0, context)
        {
        }
        public FlaggedEntry2 (string name, ParameterAttributes attributes, Context context) : base (name, context)
        {
            this.attributes = (ushort) attributes;
            // Runs after the base constructor, so this.context ends up as a new RequestContext
            // tagged MetadataTokenType.Param whatever the base assigned.
            this.context = new RequestContext (MetadataTokenType.Param);
        }

        public ParameterAttributes Kind
        {
            get { return (ParameterAttributes) attributes; }
            // Replaces the whole word, so every Is flag below changes with it.
            set { attributes = (ushort) value; }
        }

        public INamedNode Parent {
            get { return parentEntry; }
        }

        public int Depth {
            get {
                if (parentEntry == null)
                    return -1;
                // When the parent HasThis, positions shift up by one: index 0 gives 1 and index 2
                // gives 3; otherwise the index is returned unchanged.
                return parentEntry.HasThis ? index + 1 : index;
            }
        }

        object storedValue = CacheUtil.NotResolved;
        public bool HasValue {
            get {
                // Resolves on every read through the owner's module; the ref lets CacheUtil
                // overwrite the NotResolved marker.
                CacheUtil.ResolveValue (this, ref storedValue, owner.Module);
                return storedValue != CacheUtil.NoValue;
            }
            // Only false has an effect, storing NoValue; true leaves the cached state alone.
            set { if (!value) storedValue = CacheUtil.NoValue; }
        }
        public object Value {
            // null means either no value or a stored null; HasValue distinguishes them.
            get { return HasValue ? storedValue : null; }
            set { storedValue = value; }
        }

        public bool HasChildren {
            // Before children are loaded the question goes to CacheUtil without the field, so
            // checking does not load the list.
            get { if (children != null) return children.Count > 0;
                    else return CacheUtil.GetHasChildren (this, owner.Module); }
        }

        public ItemList<PageChild> Children {
            // Passing the field by ref lets the list be kept for the ?? path on later reads.
            get { return children ?? CacheUtil.GetChildren (this, ref children, owner.Module); }
        }

        public bool IsLoaded {
            // An assigned or already loaded attribute set answers true without asking the module.
            get { if (attributeSet != null)
                        return true;
                    return CacheUtil.GetIsLoaded (this, owner.Module); }
        }

        public AttributeSet Attributes {
            get { return attributeSet ?? CacheUtil.GetAttributes (this, ref attributeSet, owner.Module); }
            set { attributeSet = value; }
        }

        public bool IsHidden {
            // Flags use bits 1, 2, 4, 8, 16, 4096 and 8192; bits 32 through 2048 are not read or
            // written by these properties.
            get { return CacheUtil.GetFlag (attributes, (ushort) 1); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 1, value); }
        }

        public bool IsSystem {
            get { return CacheUtil.GetFlag (attributes, (ushort) 2); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 2, value); }
        }

        public bool IsArchived {
            get { return CacheUtil.GetFlag (attributes, (ushort) 4); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 4, value); }
        }

        public bool IsDirty {
            get { return CacheUtil.GetFlag (attributes, (ushort) 8); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 8, value); }
        }

        public bool IsLocked {
            get { return CacheUtil.GetFlag (attributes, (ushort) 16); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 16, value); }
        }

        public bool IsReserved {
            get { return CacheUtil.GetFlag (attributes, (ushort) 4096); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 4096, value); }
        }

        public bool IsExtended {
            get { return CacheUtil.GetFlag (attributes, (ushort) 8192); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 8192, value); }
        }

        public override FlaggedEntry2 Resolve ()
        {
            // Returns this instance itself.
            return this;
        }
    }
}
