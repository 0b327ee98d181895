/*
 * Gives a primitive value as an int or as an object, with a presence test.
 */
namespace Metadata {
    internal interface IPrimitiveValue {
        
        bool HasValue();
        
        int GetIntValue();
        
        object GetValue();
    }
}
