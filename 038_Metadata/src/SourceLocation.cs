/*
 * Holds a mutable source position: line, column and a native-sized offset.
 */
namespace Metadata {
    using System;
    
    
    public struct SourceLocation {
        
        public int Line;
        
        public System.IntPtr Offset;
        
        public int Column;
    }
}
