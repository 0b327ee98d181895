/*
 * Builds a fixed set of Phases descriptors, each pairing an element kind, two message-table
 * strings and a stage, and later binds them to types resolved for a request. The constructor
 * creates every descriptor first and then passes the finished registry to several factories that
 * build the member tables. All descriptors except RootMetadata are collected into one array, and
 * TryBindEntries walks that array through MemberResolver. For each resolved type owned by an
 * OutputWriter, it registers, attaches and binds the descriptor. The root descriptor is bound to
 * ClassMetadata1 only when the request's parse tables report no status entries.
 */
namespace Metadata {
    public class TypeRegistry {
        public readonly Phases ClassMetadata1;
        public readonly Phases ClassMetadata2;
        public readonly Phases ClassMetadata3;
        public readonly Phases StructMetadata1;
        public readonly Phases StructMetadata3;
        public readonly Phases StructMetadata2;
        public readonly Phases StructMetadata4;
        public readonly Phases StructMetadata10;
        public readonly Phases StructMetadata11;
        public readonly Phases StructMetadata9;
        public readonly Phases StructMetadata7;
        public readonly Phases StructMetadata12;
        public readonly Phases StructMetadata13;
        public readonly Phases StructMetadata6;
        public readonly Phases StructMetadata5;
        public readonly Phases StructMetadata8;
        public readonly Phases ClassMetadata4;
        public readonly Phases ClassMetadata7;
        public readonly Phases ClassMetadata6;
        public readonly Phases ClassMetadata5;
        public readonly Phases VoidMetadata;
        public readonly Phases ClassMetadata8;
        public readonly Phases ClassMetadata9;
        public readonly Phases InterfaceMetadata1;
        public readonly Phases InterfaceMetadata2;
        public readonly Phases InterfaceMetadata3;
        public readonly Phases StructMetadata14;
        public readonly Phases StructMetadata15;
        public readonly Phases StructMetadata16;
        public readonly Phases StructMetadata17;
        public readonly Phases ClassMetadata10;
        public readonly Phases RootMetadata;
        /// <summary>
        /// These three tables come from BinaryExpression factory calls that receive this registry
        /// once every descriptor field has been assigned.
        /// </summary>
        public readonly BinaryExpression.OperandPair[] Attributes;
        public readonly BinaryExpression.OperandPair[] Events;
        public readonly BinaryExpression.OperandPair[] Properties;
        public readonly ClrType[][] MemberGroups;
        public readonly ClrType[] Methods;
        public readonly ClrType[] Fields;
        public readonly ClrType[] Constructors;
        /// <summary>
        /// Holds 31 descriptors in the same order the fields are declared, which differs from the
        /// order the constructor creates them; RootMetadata is left out, so TryBindEntries never
        /// resolves it.
        /// </summary>
        private readonly Phases[] entries;

        public TypeRegistry() {
            // Each descriptor takes its namespace and name from Messages by number; nearly all
            // share the namespace string 7934.
            ClassMetadata1 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(21414), Phases.Stage.Class1);
            ClassMetadata2 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(181329), Phases.Stage.Class2);
            ClassMetadata3 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(22559), Phases.Stage.Class3);
            StructMetadata1 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21464), Phases.Stage.Saving);
            StructMetadata2 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21475), Phases.Stage.Cancelled);
            StructMetadata3 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21508), Phases.Stage.Active);
            StructMetadata4 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21521), Phases.Stage.Paused);
            StructMetadata5 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21486), Phases.Stage.Opened);
            StructMetadata6 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21442), Phases.Stage.Initial);
            StructMetadata7 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21453), Phases.Stage.Loading);
            StructMetadata8 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21495), Phases.Stage.Pending);
            // InterfaceMetadata1 and InterfaceMetadata2 use namespace string 9187, while
            // InterfaceMetadata3 on the next line uses 7934 like the class and struct descriptors.
            InterfaceMetadata1 = new Phases(ElementKind.Interface, Messages.GetString(9187), Messages.GetString(22891), Phases.Stage.Interface1);
            InterfaceMetadata2 = new Phases(ElementKind.Interface, Messages.GetString(9187), Messages.GetString(9164), Phases.Stage.Interface2);
            InterfaceMetadata3 = new Phases(ElementKind.Interface, Messages.GetString(7934), Messages.GetString(181348), Phases.Stage.Interface3);
            StructMetadata9 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21573), Phases.Stage.Closing);
            ClassMetadata4 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(21534), Phases.Stage.Class4);
            StructMetadata10 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21547), Phases.Stage.Finished);
            StructMetadata11 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21560), Phases.Stage.Archived);
            StructMetadata12 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(7947), Phases.Stage.Restart);
            StructMetadata13 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(21582), Phases.Stage.Struct13);
            StructMetadata14 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(181371), Phases.Stage.Retrying);
            StructMetadata15 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(181384), Phases.Stage.Faulted);
            ClassMetadata5 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(181399), Phases.Stage.Class5);
            ClassMetadata6 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(155808), Phases.Stage.Class6);
            ClassMetadata7 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(149710), Phases.Stage.Class7);
            ClassMetadata8 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(181434), Phases.Stage.Class8);
            // VoidMetadata, StructMetadata16 and StructMetadata17 are the only entries built with
            // Phases.Stage.None.
            VoidMetadata = new Phases(ElementKind.Void, Messages.GetString(7934), Messages.GetString(21597), Phases.Stage.None);
            ClassMetadata9 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(150076), Phases.Stage.Class9);
            ClassMetadata10 = new Phases(ElementKind.Class, Messages.GetString(7934), Messages.GetString(18177), Phases.Stage.Class10);
            StructMetadata16 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(19069), Phases.Stage.None);
            StructMetadata17 = new Phases(ElementKind.Struct, Messages.GetString(7934), Messages.GetString(19034), Phases.Stage.None);
            // Built with the two-argument constructor, so it has no element kind or namespace
            // string; its only binding happens at the end of TryBindEntries.
            RootMetadata = new Phases(Messages.GetString(21427), Phases.Stage.Root);
            // These factories receive the registry itself, so they must run after all descriptor
            // assignments above; moved earlier, any descriptor field they read would still be
            // null.
            Attributes = BinaryExpression.CreateAttributes(this);
            Events = BinaryExpression.CreateEvents(this);
            Properties = BinaryExpression.CreateProperties(this);
            MemberGroups = AttributeFactory.Create(this);
            Methods = EventFactory.Create(this);
            Fields = PropertyFactory.Create(this);
            Constructors = NestedTypeFactory.Create(this);
            // Built last so that each slot holds an assigned descriptor; this order is the order
            // TryBindEntries resolves and binds them.
            entries = new Phases[] {ClassMetadata1, ClassMetadata2, ClassMetadata3, StructMetadata1, StructMetadata3, StructMetadata2, StructMetadata4, StructMetadata10, StructMetadata11, StructMetadata9, StructMetadata7, StructMetadata12, StructMetadata13, StructMetadata6, StructMetadata5, StructMetadata8, ClassMetadata4, ClassMetadata7, ClassMetadata6, ClassMetadata5, VoidMetadata, ClassMetadata8, ClassMetadata9, InterfaceMetadata1, InterfaceMetadata2, InterfaceMetadata3, StructMetadata14, StructMetadata15, StructMetadata16, StructMetadata17, ClassMetadata10};
        }

        /// <summary>
        /// Returns the internal array itself, not a copy, so replacing an element through it
        /// changes what TryBindEntries walks.
        /// </summary>
        public Phases[] Entries {
            get {
                return entries;
            }
        }

        /// <summary>
        /// Returns true when the request's parse tables show no status entries after the loop; how
        /// many descriptors actually bound does not decide the result by itself.
        /// </summary>
        public bool TryBindEntries(AppState request) {
            ParseTables tables = request.Tables;
            foreach (Phases entry in entries) {
                // Looks up a type matching the descriptor's kind, namespace string, name string
                // and KnownType within the request.
                ClrType resolved = MemberResolver.Resolve(request, entry.Kind, entry.Namespace, entry.Name, entry.KnownType);
                // Skips lookups that find nothing, and lookups that hand back the descriptor
                // object itself, so a descriptor is never bound to itself.
                if (resolved != null && !ReferenceEquals(resolved, entry)) {
                    // Only resolved types whose Owner is an OutputWriter are bound; any other
                    // owner leaves the descriptor unbound without any signal.
                    OutputWriter owner = resolved.Owner as OutputWriter;
                    if (owner != null) {
                        // The descriptor is registered in its namespace's item set, attached to
                        // the owner and then bound, in that order, for each match.
                        ItemSet namespaceItems = request.Namespaces.GetNamespace(entry.Namespace, false);
                        namespaceItems.Register(entry);
                        owner.Attach(entry);
                        entry.Bind(resolved);
                    }
                }
            }
            // Example: if 30 of the 31 descriptors bind but Status is empty, the root is still
            // bound to ClassMetadata1 and the method returns true.
            if (tables.Status.Count == 0) {
                RootMetadata.Bind(ClassMetadata1);
                return true;
            }
            // With any status entries present, RootMetadata stays unbound, although the
            // descriptors bound in the loop keep their bindings.
            return false;
        }
    }
}
