/*
 * Tags how a value arises: phi nodes, setup and write-back around by-ref or out calls, field
 * access, uninitialized slots, parameters, exceptions and initobj.
 */
namespace Metadata {
    using System;
    
    
    public enum ValueKind {
        
        None = 0,
        
        Phi = 1,
        
        PrepareByRefCall = 2,
        
        PrepareByOutCall = 3,
        
        PrepareForFieldAccess = 4,
        
        WriteAfterByRefOrOutCall = 5,
        
        Uninitialized = 6,
        
        Parameter = 7,
        
        Exception = 8,
        
        InitObj = 9,
    }
}
