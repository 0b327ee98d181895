/*
 * Lists icon codes, where aliases share values: Hand, Error and Stop are 16; Exclamation and
 * Warning are 48; Asterisk and Information are 64.
 */
using System.Runtime.InteropServices;

namespace Cassia
{
    [ComVisible(true)]
    public enum RemoteMessageBoxIcon
    {
        None = 0,
        Hand = 16,
        Question = 32,
        Exclamation = 48,
        Asterisk = 64,
        Warning = 48,
        Error = 16,
        Information = 64,
        Stop = 16
    }
}
