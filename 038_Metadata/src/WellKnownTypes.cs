/*
 * Builds a fixed set of MemberResolver handles for one BindingRequest and marks a few resolved
 * definitions with special flags. The constructor first creates every resolver from a TypeKind and
 * two StringTable codes, sometimes adding a trailing integer. Only after all of them exist does it
 * call Resolve, and only on nine of them. A definition is touched only when its Resolve call
 * returns true. A failed lookup therefore just leaves that definition unflagged, and this
 * constructor takes no other action on it.
 */
using System;
using Pelreza.SpeedTrace.MDUtilities.Core;
using Pelreza.SpeedTrace.MDUtilities.Core.FunctionSummary;
using Pelreza.SpeedTrace.MDUtilities.Core.FunctionSummary.Summary;

namespace Metadata
{
    /// <summary>
    /// Holds no static state. The request is taken only by the constructor, so each instance and
    /// all its resolvers stay tied to the request they were built with.
    /// </summary>
    class WellKnownTypes
    {

        /// <summary>
        /// Each field is assigned once in the constructor, and the TypeKind passed for each one
        /// matches the prefix of its name. The order of the assignments differs from the order of
        /// these declarations.
        /// </summary>
        public readonly MemberResolver StructRef01;
        public readonly MemberResolver StructRef02;
        public readonly MemberResolver ClassRef01;
        public readonly MemberResolver ClassRef02;
        public readonly MemberResolver InterfaceRef01;
        public readonly MemberResolver DelegateRef01;
        public readonly MemberResolver StructRef03;
        public readonly MemberResolver EnumRef01;
        public readonly MemberResolver ClassRef03;
        public readonly MemberResolver InterfaceRef02;
        public readonly MemberResolver InterfaceRef03;
        public readonly MemberResolver InterfaceRef04;
        public readonly MemberResolver InterfaceRef05;
        public readonly MemberResolver StructRef04;
        public readonly MemberResolver ClassRef04;
        public readonly MemberResolver ClassRef05;
        public readonly MemberResolver ClassRef06;
        public readonly MemberResolver ClassRef07;
        public readonly MemberResolver StructRef05;
        public readonly MemberResolver StructRef06;
        public readonly MemberResolver EnumRef02;
        public readonly MemberResolver ClassRef08;
        public readonly MemberResolver ClassRef09;
        public readonly MemberResolver ClassRef10;
        public readonly MemberResolver ClassRef11;
        public readonly MemberResolver ClassRef12;
        public readonly MemberResolver ClassRef13;
        public readonly MemberResolver ClassRef14;
        public readonly MemberResolver ClassRef15;
        public readonly MemberResolver ClassRef16;
        public readonly MemberResolver ClassRef17;
        public readonly MemberResolver ClassRef18;
        public readonly MemberResolver ClassRef19;
        public readonly MemberResolver ClassRef20;
        public readonly MemberResolver EnumRef03;
        public readonly MemberResolver StructRef07;
        public readonly MemberResolver StructRef08;
        public readonly MemberResolver StructRef09;
        public readonly MemberResolver DelegateRef02;
        public readonly MemberResolver ClassRef21;
        public readonly MemberResolver ClassRef22;
        public readonly MemberResolver InterfaceRef06;
        public readonly MemberResolver InterfaceRef07;
        public readonly MemberResolver InterfaceRef08;

        /// <summary>
        /// The same request object is handed to all 44 resolvers. Creation and resolution are split
        /// into two phases, so every field is already set before the first Resolve call.
        /// </summary>
        public WellKnownTypes(BindingRequest request)
        {

            // Many calls share a first code such as 7934, 21239, 145838, 145998 or 18099 while
            // their second codes differ. Both codes repeat only in pairs that are told apart by
            // the trailing integer.
            StructRef02 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(181445));
            StructRef01 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(181474));
            ClassRef01 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(7934), StringTable.GetCode(181497));
            ClassRef02 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(21239), StringTable.GetCode(181534));
            InterfaceRef01 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(7934), StringTable.GetCode(181563));
            DelegateRef01 = new MemberResolver(request, TypeKind.Delegate, StringTable.GetCode(7934), StringTable.GetCode(181588));
            StructRef03 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(19145));
            EnumRef01 = new MemberResolver(request, TypeKind.Enum, StringTable.GetCode(22300), StringTable.GetCode(21963));
            ClassRef03 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(21239), StringTable.GetCode(181615));
            // The five-argument form adds a trailing integer, here 1. ClassRef08 is the only call
            // that passes 2 instead.
            InterfaceRef02 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(145838), StringTable.GetCode(22891), 1);
            InterfaceRef03 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(145838), StringTable.GetCode(145891), 1);
            InterfaceRef04 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(145838), StringTable.GetCode(145902), 1);
            InterfaceRef05 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(145838), StringTable.GetCode(9164), 1);
            StructRef04 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(181246), 1);
            ClassRef04 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(7934), StringTable.GetCode(181636));
            ClassRef05 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(181655), StringTable.GetCode(181688));
            ClassRef06 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(181655), StringTable.GetCode(181711));
            ClassRef07 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(7934), StringTable.GetCode(181726));
            StructRef05 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(19069));
            StructRef06 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(7934), StringTable.GetCode(19106));
            EnumRef02 = new MemberResolver(request, TypeKind.Enum, StringTable.GetCode(22764), StringTable.GetCode(22819));
            ClassRef08 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(145838), StringTable.GetCode(181769), 2);
            ClassRef09 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(9187), StringTable.GetCode(181790));
            ClassRef10 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(145998), StringTable.GetCode(145977));
            // ClassRef10 and ClassRef11 pass identical codes, 145998 and 145977, and differ only
            // by the trailing 1. That integer alone separates the two resolvers. The same pattern
            // recurs for ClassRef19 and ClassRef20, StructRef08 and StructRef09, and ClassRef21
            // and ClassRef22.
            ClassRef11 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(145998), StringTable.GetCode(145977), 1);
            ClassRef17 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(145998), StringTable.GetCode(181809));
            ClassRef12 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(145998), StringTable.GetCode(181836));
            ClassRef13 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(18099), StringTable.GetCode(181875));
            ClassRef14 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(18099), StringTable.GetCode(181894));
            ClassRef15 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(18099), StringTable.GetCode(181915));
            ClassRef16 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(18099), StringTable.GetCode(181936));
            ClassRef19 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(21239), StringTable.GetCode(181967));
            ClassRef20 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(21239), StringTable.GetCode(181967), 1);
            // ClassRef18 and EnumRef03 share the first code 181984 but are created with different
            // TypeKind values and different second codes.
            ClassRef18 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(181984), StringTable.GetCode(182045));
            EnumRef03 = new MemberResolver(request, TypeKind.Enum, StringTable.GetCode(181984), StringTable.GetCode(182058));
            DelegateRef02 = new MemberResolver(request, TypeKind.Delegate, StringTable.GetCode(7934), StringTable.GetCode(98602));
            StructRef07 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(21239), StringTable.GetCode(25429));
            StructRef08 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(21239), StringTable.GetCode(25384));
            StructRef09 = new MemberResolver(request, TypeKind.Struct, StringTable.GetCode(21239), StringTable.GetCode(25384), 1);
            ClassRef21 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(19188), StringTable.GetCode(19233));
            ClassRef22 = new MemberResolver(request, TypeKind.Class, StringTable.GetCode(19188), StringTable.GetCode(19233), 1);
            InterfaceRef06 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(21239), StringTable.GetCode(25287));
            InterfaceRef07 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(21239), StringTable.GetCode(182093));
            InterfaceRef08 = new MemberResolver(request, TypeKind.Interface, StringTable.GetCode(21239), StringTable.GetCode(182128));
            



            // Resolve is called only for the nine resolvers below. The other 35 are left
            // unresolved by this constructor. The local named unresolved is reused for each step
            // and holds the negated result of the latest call.
            bool unresolved = !this.StructRef02.Resolve();
            // Definition is read only after Resolve returned true, which keeps the flag assignment
            // away from a failed resolution. A false result just skips the flag and construction
            // moves on to the next resolver.
            if (!unresolved) { this.StructRef02.Definition.IsSpecialStruct = true; }
            unresolved = !this.StructRef01.Resolve();
            if (!unresolved) { this.StructRef01.Definition.IsSpecialStruct = true; }
            // InterfaceRef05, InterfaceRef03 and InterfaceRef04 all use first code 145838 with a
            // trailing 1, and each one gets IsSpecialInterface. InterfaceRef02 is built the same
            // way but is not resolved here.
            unresolved = !this.InterfaceRef05.Resolve();
            if (!unresolved) { this.InterfaceRef05.Definition.IsSpecialInterface = true; }
            unresolved = !this.InterfaceRef03.Resolve();
            if (!unresolved) { this.InterfaceRef03.Definition.IsSpecialInterface = true; }
            unresolved = !this.InterfaceRef04.Resolve();
            if (!unresolved) { this.InterfaceRef04.Definition.IsSpecialInterface = true; }
            // StructRef04 and StructRef09 are the only structs built with a trailing 1. Only
            // StructRef04 is resolved, and it receives IsSpecialGenericStruct rather than the
            // IsSpecialStruct set above on StructRef02 and StructRef01.
            unresolved = !this.StructRef04.Resolve();
            if (!unresolved) { this.StructRef04.Definition.IsSpecialGenericStruct = true; }
            // Of the ClassRef10 and ClassRef11 pair, only ClassRef11, the variant with the
            // trailing 1, is resolved and marked IsSpecialClass. ClassRef10 is not resolved by
            // this constructor.
            unresolved = !this.ClassRef11.Resolve();
            if (!unresolved) { this.ClassRef11.Definition.IsSpecialClass = true; }
            // ClassRef21 is resolved, but its result goes into a separate local and no flag is set
            // on its definition. The next line resolves ClassRef22 whatever this outcome is.
            bool resolved = this.ClassRef21.Resolve();
            unresolved = !this.ClassRef22.Resolve();
            // ClassRef22, the trailing-1 twin of ClassRef21, is flagged IsSpecialGenericClass only
            // when its own Resolve succeeds. This flag is the last step of construction.
            if (!unresolved) { this.ClassRef22.Definition.IsSpecialGenericClass = true; }
        }


    }
}
