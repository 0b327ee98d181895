/*
 * Holds a named entry whose attribute word packs a three-bit mode field and single-bit flags. Its
 * depth, count, value, children and attribute set are read lazily. Depth and count use int
 * sentinels (-2 unresolved, negative meaning none) and are read through Module.Read callbacks only
 * when HasImage is true. Value, children and attributes go through CacheUtil, which gets the
 * backing field by ref, and setters let callers replace any cached value directly.
 */
namespace Metadata
{
    sealed public class BinaryEntry : NamedReference, INamedItem, IHasChildren, IValueProvider, IMetadataInfo, IScoped
    {
        /// <summary>
        /// Kind exposes this word whole while the Mode and Is properties read and write pieces of
        /// it, so assigning Kind rewrites every one of them at once.
        /// </summary>
        ushort attributes;                      // attributes
        ItemList<PageChild> children;
        byte[] data;
        AttributeSet attributeSet;

        /// <summary>
        /// -2 means not yet resolved and -1 means no image; ResolveDepth leaves any other value
        /// alone.
        /// </summary>
        int depth = -2;
        /// <summary>
        /// Uses the same -2 sentinel as depth; with no image it stays -2.
        /// </summary>
        internal int countCache = -2;

        /// <summary>
        /// HasValue passes this by ref to CacheUtil.ResolveValue, and CacheUtil.NoValue marks an
        /// entry known to have no value.
        /// </summary>
        object storedValue = CacheUtil.NotResolved;
        public BinaryEntry (string name, BinaryEntryKind attributes, Context context) : base (name, context)
        {
            this.attributes = (ushort) attributes;
        }

        void ResolveDepth()
        {
            // Any value other than -2, including one assigned through the Depth setter, stops
            // further reads of the module.
            if (depth != -2)
                return;
            if (!this.HasImage)
                depth = -1;
            else {
                // ReadDepth's result is stored as is; HasDepth and Depth treat any negative result
                // as no depth.
                depth = Module.Read<BinaryEntry, int> (this, (entry, reader) => reader.ReadDepth (entry));
            }
        }

        public bool HasDepth {
            get { if (depth >= 0) return true; this.ResolveDepth (); return depth >= 0; }
        }

        public int Depth {
            get { if (depth >= 0) return depth;
                    // Collapses every negative value to -1, so callers never see the -2 unresolved
                    // sentinel.
                    this.ResolveDepth (); return depth >= 0 ? depth : -1; }
            set { depth = value; }
        }

        void ResolveCount()
        {
            if (countCache != -2)
                return;
            // Without an image countCache stays -2, so each later Count call reaches this check
            // again and reports 0.
            if (!this.HasImage)
                return;
            countCache = Module.Read<BinaryEntry, int> (this, (entry, reader) => reader.ReadCount (entry));
        }

        public int Count {
            // Only positive counts short-circuit; a resolved 0 calls ResolveCount again, which
            // returns at once because countCache is no longer -2.
            get { if (countCache > 0) return countCache;
                    this.ResolveCount (); return countCache > 0 ? countCache : 0; }
        }

        public byte[] Data {
            get { if (data != null) return data;
                    // Resolves the count first, then substitutes the shared empty array if data is
                    // still null, so the getter does not hand back null even after null is
                    // assigned.
                    this.ResolveCount ();
                    if (data == null) data = EmptyArray<byte>.Empty;
                    return data; }
            set { data = value; }
        }

        public BinaryEntryKind Kind {
            get { return (BinaryEntryKind) attributes; }
            set { attributes = (ushort) value; }
        }

        public bool HasValue {
            get {
                // Runs on every read, not only the first; the ref lets CacheUtil overwrite the
                // NotResolved marker held in storedValue.
                CacheUtil.ResolveValue (this, ref storedValue, Module);
                return storedValue != CacheUtil.NoValue;
            }
            // Assigning true does nothing; only false records NoValue.
            set { if (!value) storedValue = CacheUtil.NoValue; }
        }
        public object Value {
            // Returns null both when there is no value and when the stored value is null, so use
            // HasValue to tell them apart.
            get { return HasValue ? storedValue : null; }
            set { storedValue = value; }
        }

        public bool HasChildren {
            // Before children are loaded CacheUtil is asked without the field, so this check does
            // not fill children.
            get { if (children != null) return children.Count > 0;
                    else return CacheUtil.GetHasChildren (this, Module); }
        }

        public ItemList<PageChild> Children {
            // Passing the field by ref lets a loaded list stay on the entry, so later reads take
            // the ?? path.
            get { return children ?? CacheUtil.GetChildren (this, ref children, Module); }
        }

        public bool IsLoaded {
            // An attribute set that is loaded or assigned answers true without consulting the
            // module.
            get { if (attributeSet != null)
                        return true;
                    return CacheUtil.GetIsLoaded (this, Module); }
        }

        public AttributeSet Attributes {
            get { return attributeSet ?? CacheUtil.GetAttributes (this, ref attributeSet, Module); }
            set { attributeSet = value; }
        }

        public bool Mode0 {
            // Mode0 to Mode6 all use mask 7, the low three bits of attributes, each with its own
            // value 0 to 6, so they address the same bits rather than independent flags.
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 0u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 0u, value);}
        }

        public bool Mode1 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 1u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 1u, value);}
        }

        public bool Mode2 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 2u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 2u, value);}
        }

        public bool Mode3 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 3u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 3u, value);}
        }

        public bool Mode4 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 4u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 4u, value);}
        }

        public bool Mode5 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 5u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 5u, value);}
        }

        public bool Mode6 {
            get { return CacheUtil.GetMasked (attributes, (ushort) 7, 6u); }
            set { attributes = CacheUtil.SetMasked (attributes, (ushort) 7, 6u, value);}
        }

        public bool IsFlagged {
            // The Is flags use single bits 16, 32, 64, 128, 512, 1024, 8192 and 32768, all above
            // mask 7, so they overlap neither the mode bits nor each other.
            get { return CacheUtil.GetFlag (attributes, (ushort) 16); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 16, value); }
        }

        public bool IsLinked {
            get { return CacheUtil.GetFlag (attributes, (ushort) 32); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 32, value); }
        }

        public bool IsMarked {
            get { return CacheUtil.GetFlag (attributes, (ushort) 64); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 64, value); }
        }

        public bool IsPinned {
            get { return CacheUtil.GetFlag (attributes, (ushort) 128); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 128, value); }
        }

        public bool IsVisible {
            get { return CacheUtil.GetFlag (attributes, (ushort) 512); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 512, value); }
        }

        public bool IsBound {
            get { return CacheUtil.GetFlag (attributes, (ushort) 8192); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 8192, value); }
        }

        public bool IsResolved {
            get { return CacheUtil.GetFlag (attributes, (ushort) 1024); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 1024, value); }
        }

        public bool IsInherited {
            get { return CacheUtil.GetFlag (attributes, (ushort) 32768); }
            set { attributes = CacheUtil.SetFlag (attributes, (ushort) 32768, value); }
        }

        public override bool IsFixed {
            get { return true; }
        }

        public NodeView Owner {
            // The cast through object lets the compiler accept the conversion; if the stored owner
            // is not a NodeView it throws InvalidCastException at run time.
            get { return (NodeView)(object)base.Owner; }
            set { base.Owner = value; }
        }

        public override BinaryEntry Accept () 
        {
            // Returns the same instance with no copy or lookup.
            return this;
        }
    }
}
