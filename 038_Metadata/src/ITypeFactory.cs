/*
 * Builds ListingItem objects for types, type references, qualified names, fields, methods and
 * parameters, and lists types and members as ListingItem sequences. Each Convert method has a twin
 * that takes an explicit name.
 */
namespace Metadata {
    using System.Collections.Generic;
    
    
    public interface ITypeFactory {
        
        ListingItem ConvertType(IDeclaredValue source);
        
        ListingItem ConvertNamedType(IDeclaredValue source, string name);
        
        ListingItem ConvertTypeReference(INamedItem source);
        
        ListingItem ConvertNamedTypeReference(INamedItem source, string name);
        
        ListingItem CreateQualifiedType(Context2 owner, string memberName);
        
        ListingItem CreateQualifiedMember(ITypeInfo owner, string memberName);
        
        /// <summary>
        /// namespaceName and assemblyName default to null, so CreateTypeReference("List") passes
        /// null for both.
        /// </summary>
        ListingItem CreateTypeReference(string typeName, string namespaceName=null, string assemblyName=null);
        
        ListingItem CreateSimpleType(string typeName);
        
        ListingItem GetReferenceOfField(IVariable field);
        
        ListingItem GetReferenceOfMethod(IMethodSymbol method);
        
        ListingItem CreateMethod(string name, Context2 context, IRichReader reader, string description, IMemberBase member, ITypeInfo typeInfo);
        
        /// <summary>
        /// CreateParameter and CreateField take a position index together with the owning type.
        /// </summary>
        ListingItem CreateParameter(int index, ITypeInfo owner, EventEntry item);
        
        ListingItem CreateField(int index, ITypeInfo owner, IMemberBase item);
        
        System.Collections.Generic.IEnumerable<ListingItem> GetTypes();
        
        System.Collections.Generic.IEnumerable<ListingItem> GetMembers();
    }
}
