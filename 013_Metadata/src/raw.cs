/*
 * Defines metadata node types. ReadOnlyProxy wraps another NodeState, returns the wrapped node's
 * values for each property it overrides, and throws on every setter. NamedReference names a member
 * in a source Context and resolves itself through the node's Visitor. UIntPair holds two unsigned
 * numbers.
 */
namespace Metadata
{
    public abstract class ReadOnlyProxy : NodeState
    {
        private readonly NodeState target;

        /// <summary>
        /// A null target is rejected at once, because every overridden getter reads it without a
        /// null check. The request context is always built with the MethodSpec token type.
        /// </summary>
        internal ReadOnlyProxy (NodeState target)
        {
            if (target == null)
                throw new System.ArgumentNullException (Literals.GetString (38));
            this.target = target;
            context = new RequestContext (MetadataTokenType.MethodSpec);
        }

        public NodeState Target {
            get {
                return target;
            }
        }

        public override string Name {
            get {
                return target.Name;
            }
            set {
                // Writes throw InvalidOperationException, as do the other overridden setters, so
                // state can only change through Target itself.
                throw new System.InvalidOperationException ();
            }
        }

        public override ValueKind Owner {
            get {
                return target.Owner;
            }
            set {
                throw new System.InvalidOperationException ();
            }
        }

        public override bool IsPublic {
            get {
                return target.IsPublic;
            }
            set {
                throw new System.InvalidOperationException ();
            }
        }

        public override bool IsSealed {
            get {
                return target.IsSealed;
            }
            set {
                throw new System.InvalidOperationException ();
            }
        }

        public override Marker Parent {
            get {
                return target.Parent;
            }
            set {
                throw new System.InvalidOperationException ();
            }
        }

        public override Context Container {
            get {
                return target.Container;
            }
            set {
                throw new System.InvalidOperationException ();
            }
        }

        /// <summary>
        /// These members have only getters here, so they just pass through the target's values.
        /// </summary>
        public override Locker Visitor {
            get {
                return target.Visitor;
            }
        }

        public override bool HasBody {
            get {
                return target.HasBody;
            }
        }

        public override ItemList<FlaggedEntry2> Items2 {
            get {
                return target.Items2;
            }
        }

        internal override bool IsLocal {
            get {
                return target.IsLocal;
            }
        }

        /// <summary>
        /// Sealed so a subclass can't change it. It returns whatever the target's Unwrap returns,
        /// so proxies nested inside each other pass the call inward.
        /// </summary>
        public sealed override NodeState Unwrap ()
        {
            return target.Unwrap ();
        }
    }

    public class NamedReference : ItemBase
    {
        private Context source;

        /// <summary>
        /// This constructor leaves source null, so Source must be set before Description or IsLocal
        /// are read.
        /// </summary>
        internal NamedReference ()
        {
            context = new RequestContext (MetadataTokenType.MemberRef);
        }

        public NamedReference (string name, Context source)
            : base (name)
        {
            if (source == null)
                throw new System.ArgumentNullException (Literals.GetString (1369));
            this.source = source;
            context = new RequestContext (MetadataTokenType.MemberRef);
        }

        /// <summary>
        /// The container is checked only after the chained constructor has checked name and source,
        /// so a null source is reported first.
        /// </summary>
        public NamedReference (string name, Context source, Context container)
            : this (name, source)
        {
            if (container == null)
                throw new System.ArgumentNullException (Literals.GetString (1284));
            Container = container;
        }

        public Context Source {
            get {
                return source;
            }
            set {
                source = value;
            }
        }

        public override string Description {
            get {
                // Builds the source's description, then a literal separator, then this member's
                // qualified name.
                return source.Description + Literals.GetString (648) + GetQualifiedName ();
            }
        }

        internal override bool IsLocal {
            get {
                // The reference counts as local when either its source or the base node is local.
                return source.IsLocal || base.IsLocal;
            }
        }

        public virtual BinaryEntry Accept ()
        {
            // Resolving needs a Visitor; without one the call fails with NotSupportedException
            // rather than returning null.
            Locker staticBinderType = Visitor;
            if (staticBinderType == null)
                throw new System.NotSupportedException ();
            return staticBinderType.Resolve (this);
        }
    }
}

namespace Metadata
{
    /// <summary>
    /// A plain value holder with public mutable fields and no validation.
    /// </summary>
    internal struct UIntPair
    {
        public uint Major;
        public uint Minor;

        public UIntPair (uint major, uint minor)
        {
            Major = major;
            Minor = minor;
        }
    }
}
