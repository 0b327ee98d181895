// Stand-in for the MDbg sample's symbol store (Microsoft.Samples.Debugging.CorSymbolStore, not served): only the
// document class that 045's MethodSourceManager3 allocates its sequence point arrays of. The source lookup's
// reader (SymbolReaderFactory over System.Reflection.Metadata) fills them with these.
using System;
using System.Diagnostics.SymbolStore;

namespace Microsoft.Samples.Debugging.CorSymbolStore
{
    /// <summary>A source document of a symbol file: its path (URL) and language.</summary>
    public class SymbolDocument : ISymbolDocument
    {
        public SymbolDocument(string url, Guid language)
        {
            URL = url;
            Language = language;
        }

        public string URL { get; }
        public Guid DocumentType { get { return Guid.Empty; } }
        public Guid Language { get; }
        public Guid LanguageVendor { get { return Guid.Empty; } }
        public Guid CheckSumAlgorithmId { get { return Guid.Empty; } }
        public bool HasEmbeddedSource { get { return false; } }
        public int SourceLength { get { return 0; } }
        public byte[] GetCheckSum() { return new byte[0]; }
        public int FindClosestLine(int line) { return line; }
        public byte[] GetSourceRange(int startLine, int startColumn, int endLine, int endColumn) { return new byte[0]; }
    }
}
