/*
 * Extends the standard symbol reader, hidden from COM, with initialization from a stream and
 * replacement streams for source and symbol files. It also adds queries for the source path, the
 * methods on a line and column, a document's line count and a method's line.
 */
namespace Metadata {
    using System.Diagnostics.SymbolStore;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ComVisible(false)]
    public interface ISymbolReaderExtended : ISymbolReader {
        void InitializeWithStream(object importer, string fileName, string searchPath, IStream stream);
        void SetSourceStream(string fileName, IStream stream);
        void SetSymbolStream(string fileName, IStream stream);
        string GetSourcePath();
        ISymbolMethod[] GetMethodsOnLine(ISymbolDocument document, int line, int column);
        int GetLineCount(ISymbolDocument document, out bool exact);
        int GetMethodLine(ISymbolMethod method);
    }
}
