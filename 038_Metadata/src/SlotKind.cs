/*
 * An int enum with two values; a default-initialized SlotKind is Declared.
 */
namespace Metadata
{
    public enum SlotKind : int { Declared = 0, Referenced = 1 };
}
