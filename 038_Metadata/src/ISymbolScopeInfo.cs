using System.Diagnostics.SymbolStore;
using System.Runtime.InteropServices;

namespace Metadata
{
    /// <summary>
    /// Not exposed to COM. It extends the framework ISymbolScope with line bounds.
    /// </summary>
    [ComVisible(false)]
    internal interface ISymbolScopeInfo : ISymbolScope
    {
        int StartLine { get; }

        int EndLine { get; }

        /// <summary>
        /// Returns a new array of entries for the nested scopes.
        /// </summary>
        ScopeEntry[] GetChildScopes();
    }
}
