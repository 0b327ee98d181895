/*
 * An Off/On switch on int; default(ToggleMode) is Off, matching 0.
 */
namespace Metadata
{
    public enum ToggleMode : int { Off = 0, On = 1 };
}
