/*
 * Sets the spin direction, encoded as +1 for clockwise and -1 for counterclockwise.
 */
using System.Runtime.InteropServices;

namespace ProgressControls
{
    [ComVisible(true)]
    public enum RotationType
    {
        Clockwise = 1,
        CounterClockwise = -1
    }
}
