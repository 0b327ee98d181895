/*
 * Defines a callback that takes a sender object and returns a bool answer.
 */
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Instrument
{
    [ComVisible(true)]
    public delegate bool WasCanceledDelegate(object sender);
}
