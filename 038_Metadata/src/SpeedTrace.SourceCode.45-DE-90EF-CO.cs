/*
 * Adds to ISymbolMethod the document name and source span for an IL offset. The span is returned
 * through out parameters.
 */
using System.Diagnostics.SymbolStore;
using System.Runtime.InteropServices;

namespace Metadata
{
    [ComVisible(false)]
    internal interface ISymbolMethodInfo : ISymbolMethod
    {
        string GetDocumentName(int offset);

        int GetSourceSpan(int offset, out int startLine, out int startColumn, out int endLine, out int endColumn);
    }
}
