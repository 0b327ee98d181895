/*
 * Lists the button sets for a remote message box, numbered 0 through 5 in order.
 */
using System.Runtime.InteropServices;

namespace Cassia
{
    [ComVisible(true)]
    public enum RemoteMessageBoxButtons
    {
        Ok,
        OkCancel,
        AbortRetryIgnore,
        YesNoCancel,
        YesNo,
        RetryCancel
    }
}
