/*
 * Converts a named item into pointer information.
 */
namespace Metadata {
    public interface ITypeConverter {
        
        PointerInfo ConvertToPointer(INamedItem source);
    }
}
