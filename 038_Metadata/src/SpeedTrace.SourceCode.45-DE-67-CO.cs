/*
 * Internal, not COM-visible view of a scope: its offset and child items.
 */
using System.Runtime.InteropServices;

namespace Metadata
{
    [ComVisible(false)]
    internal interface IScopeInfo
    {
        int GetOffset();

        ScopeItem[] GetChildren();
    }
}
