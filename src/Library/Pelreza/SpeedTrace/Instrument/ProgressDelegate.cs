/*
 * Defines the callback signature for reporting progress with a ProgressInfo argument.
 */
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Instrument
{
    [ComVisible(true)]
    public delegate void ProgressDelegate(object sender, ProgressInfo Args);
}
