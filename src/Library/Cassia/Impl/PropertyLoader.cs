/*
 * A parameterless delegate that returns a value of type T when invoked.
 */
using System.Runtime.InteropServices;

namespace Cassia.Impl
{
    [ComVisible(true)]
    public delegate T PropertyLoader<T>();
}
