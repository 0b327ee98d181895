// The program's own missing delegate (first commit: used by 001 TraceSession, absent everywhere):
// the older licence API's exit signal, raised by LicenseManager together with ApplicationExit.
namespace Pelreza.Common
{
    public delegate void ApplicationExitHandler(object sender, bool allowCancel);
}
