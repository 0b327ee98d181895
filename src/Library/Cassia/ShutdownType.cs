/*
 * Lists shutdown actions, each a distinct power of two from 1 to 16.
 */
using System.Runtime.InteropServices;

namespace Cassia
{
    [ComVisible(true)]
    public enum ShutdownType
    {
        LogoffAllSessions = 1,
        Shutdown = 2,
        Reboot = 4,
        PowerOff = 8,
        FastReboot = 16
    }
}
