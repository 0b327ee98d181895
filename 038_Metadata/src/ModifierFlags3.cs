/*
 * Combines access bits with Static. PrivateProtected is 3, the Private and Protected bits
 * together, while ModifierMask 28 covers only Internal, Public and Static.
 */
namespace Metadata {
    using System;
    
    
    [System.Flags()]
    public enum ModifierFlags3 : ushort {
        
        PrivateProtected = 3,
        
        None = 0,
        
        Private = 1,
        
        Protected = 2,
        
        ModifierMask = 28,
        
        Internal = 4,
        
        Public = 8,
        
        Static = 16,
    }
}
