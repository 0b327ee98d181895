/*
 * Reports a load outcome: success, not found, or the NoDotNet case.
 */
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Instrument
{
    [ComVisible(true)]
    public enum LoadStatus
    {
        OK,
        NotFound,
        NoDotNet
    }
}
