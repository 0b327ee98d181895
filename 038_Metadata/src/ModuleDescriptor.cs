/*
 * Holds a module's identity, address range, attributes and segments. The fields are internal and
 * are filled by code in the same assembly, because a constructor sets only the name or the start
 * address, and the identifier and end address have no setters.
 */
namespace Metadata
{
    public sealed class ModuleDescriptor
    {
        internal int identifier;
        internal string name;
        internal Annotation2 startAddress;
        internal Annotation2 endAddress;
        internal ChildList<Style> attributes;
        internal ChildList<Segment2> segments;

        internal ModuleDescriptor(string name)
        {
            this.name = name;
        }

        public ModuleDescriptor(Annotation2 startAddress)
        {
            this.startAddress = startAddress;
        }

        public bool HasAttributes
        {
            // Tests the field directly, so asking does not create an empty list.
            get { return !CompatibilityChecks.IsNullOrEmpty<Style>(attributes); }
        }

        public ChildList<Style> Attributes
        {
            get
            {
                // The list is created on first access, so callers always get a non-null list they
                // can add to.
                if (attributes == null)
                {
                    attributes = new ChildList<Style>();
                }
                return attributes;
            }
        }

        public ChildList<Segment2> Segments
        {
            get
            {
                // Same lazy creation as Attributes; each segment pairs an offset with its scan
                // state.
                if (segments == null)
                {
                    segments = new ChildList<Segment2>();
                }
                return segments;
            }
        }

        public int Identifier
        {
            get { return identifier; }
        }

        public string Name
        {
            get { return name; }
        }

        public Annotation2 StartAddress
        {
            get { return startAddress; }
        }

        public Annotation2 EndAddress
        {
            get { return endAddress; }
        }
    }
}
