/*
 * Provides symbol variables: a scope is loaded from a COM stream with records, then queried per
 * method token.
 */
using System.Runtime.InteropServices;

namespace Metadata
{
    [ComVisible(false)]
    public interface IVariableProvider
    {
        void LoadScope(System.Runtime.InteropServices.ComTypes.IStream stream, VariableRecord[] records);

        int GetVariableCount(System.Diagnostics.SymbolStore.SymbolToken method);

        System.Diagnostics.SymbolStore.ISymbolVariable[] GetVariables(System.Diagnostics.SymbolStore.SymbolToken method);
    }
}
