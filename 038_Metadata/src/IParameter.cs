/*
 * Describes a parameter: its name, source region, type, attributes and passing modes, plus visitor
 * dispatch that yields a Codec.
 */
namespace Metadata {
    using System;
    using System.Collections.Generic;
    
    
    public interface IParameter {
        
        string Name {
            get;
        }
        
        ICSharpCode.NRefactory.TypeSystem.DomRegion Region {
            get;
        }
        
        ITypeReference Type {
            get;
        }
        
        System.Collections.Generic.IList<IAttributeInfo> Attributes {
            get;
        }
        
        /// <summary>
        /// IsRef, IsOut, IsParams and IsOptional are separate flags, so callers check each one
        /// rather than a single mode value.
        /// </summary>
        bool IsRef {
            get;
        }
        
        bool IsOut {
            get;
        }
        
        bool IsParams {
            get;
        }
        
        bool IsOptional {
            get;
        }
        
        Codec Accept(IParameterVisitor visitor);
    }
}
