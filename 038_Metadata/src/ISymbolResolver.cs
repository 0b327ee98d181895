/*
 * Resolves three kinds of metadata reference, one overload per input type.
 */
namespace Metadata {
    public interface ISymbolResolver {
        TypeSymbol Resolve(NamedValue2 type);
        AttributeRef Resolve(FieldRef field);
        NamedType Resolve(Folder method);
    }
}
