/*
 * Kind of symbol, from namespace down to field. None is zero.
 */
namespace Metadata
{
    public enum SymbolKind : byte
    {
        None = 0,
        Namespace = 1,
        Type = 2,
        Method = 3,
        Property = 4,
        Event = 5,
        Field = 6
    }
}
