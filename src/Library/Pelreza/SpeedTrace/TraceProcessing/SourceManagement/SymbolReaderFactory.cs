using System;
using System.Collections.Generic;
using System.Diagnostics.SymbolStore;
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using Microsoft.Samples.Debugging.CorSymbolStore;

namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /// <summary>
    /// Creates symbol readers for managed modules (written from MethodSourceManager3's call GetSymbolReader; 045's
    /// SymbolReaderFactory.cs, which binds Windows PDBs through the COM metadata dispenser and the MDbg binder,
    /// stays out). Reads portable PDBs, beside the module, in the folders of the search path ("SRV*dir;dir..."),
    /// at the path the module names, or embedded in the module, through System.Reflection.Metadata.
    /// </summary>
    internal static class SymbolReaderFactory
    {
        /// <summary>The module's symbol reader; throws FileNotFoundException when no portable PDB is found.</summary>
        public static ISymbolReader GetSymbolReader(string modulePath, string searchPath, int loopCount)
        {
            using (FileStream moduleStream = File.OpenRead(modulePath))
            using (PEReader peReader = new PEReader(moduleStream))
            {
                foreach (DebugDirectoryEntry entry in peReader.ReadDebugDirectory())
                {
                    if (entry.Type == DebugDirectoryEntryType.EmbeddedPortablePdb)
                        return new PortablePdbReader(peReader.ReadEmbeddedPortablePdbDebugDirectoryData(entry));
                }
                foreach (string candidate in Candidates(modulePath, searchPath, peReader))
                {
                    if (!File.Exists(candidate))
                        continue;
                    byte[] bytes = File.ReadAllBytes(candidate);
                    if (bytes.Length < 4 || bytes[0] != (byte)'B' || bytes[1] != (byte)'S' || bytes[2] != (byte)'J' || bytes[3] != (byte)'B')
                        continue; // a Windows PDB: no reader for it on this machine
                    return new PortablePdbReader(MetadataReaderProvider.FromPortablePdbImage(System.Collections.Immutable.ImmutableArray.Create(bytes)));
                }
            }
            throw new FileNotFoundException("No portable PDB for the module.", modulePath);
        }

        private static IEnumerable<string> Candidates(string modulePath, string searchPath, PEReader peReader)
        {
            string pdbName = Path.GetFileNameWithoutExtension(modulePath) + ".pdb";
            yield return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(modulePath)) ?? "", pdbName);
            foreach (string part in (searchPath ?? "").Split(';'))
            {
                string folder = part.StartsWith("SRV*", StringComparison.OrdinalIgnoreCase) ? part.Substring(4) : part;
                if (folder.Length > 0)
                    yield return Path.Combine(folder, pdbName);
            }
            foreach (DebugDirectoryEntry entry in peReader.ReadDebugDirectory())
            {
                if (entry.Type == DebugDirectoryEntryType.CodeView)
                    yield return peReader.ReadCodeViewDebugDirectoryData(entry).Path;
            }
        }

        /// <summary>The methods' sequence points of a portable PDB.</summary>
        private sealed class PortablePdbReader : ISymbolReader
        {
            private readonly MetadataReaderProvider provider;
            private readonly MetadataReader reader;

            public PortablePdbReader(MetadataReaderProvider provider)
            {
                this.provider = provider;
                reader = provider.GetMetadataReader();
            }

            public ISymbolMethod GetMethod(SymbolToken method)
            {
                int rowNumber = method.GetToken() & 0x00FFFFFF;
                if ((method.GetToken() >> 24) != 0x06 || rowNumber == 0 || rowNumber > reader.MethodDebugInformation.Count)
                    return null;
                MethodDebugInformation info = reader.GetMethodDebugInformation(MetadataTokens.MethodDebugInformationHandle(rowNumber));
                var points = new List<SequencePoint>();
                foreach (SequencePoint point in info.GetSequencePoints())
                    points.Add(point);
                return points.Count == 0 ? null : new PortablePdbMethod(method, points, this);
            }

            public SymbolDocument Document(DocumentHandle handle)
            {
                System.Reflection.Metadata.Document document = reader.GetDocument(handle);
                return new SymbolDocument(reader.GetString(document.Name), reader.GetGuid(document.Language));
            }

            public ISymbolMethod GetMethod(SymbolToken method, int version) { return GetMethod(method); }
            public SymbolToken UserEntryPoint { get { return default(SymbolToken); } }
            public ISymbolDocument GetDocument(string url, Guid language, Guid languageVendor, Guid documentType) { throw new NotSupportedException(); }
            public ISymbolDocument[] GetDocuments() { throw new NotSupportedException(); }
            public ISymbolMethod GetMethodFromDocumentPosition(ISymbolDocument document, int line, int column) { throw new NotSupportedException(); }
            public ISymbolNamespace[] GetNamespaces() { throw new NotSupportedException(); }
            public byte[] GetSymAttribute(SymbolToken parent, string name) { throw new NotSupportedException(); }
            public ISymbolVariable[] GetVariables(SymbolToken parent) { throw new NotSupportedException(); }
            public ISymbolVariable[] GetGlobalVariables() { throw new NotSupportedException(); }
        }

        private sealed class PortablePdbMethod : ISymbolMethod
        {
            private readonly SymbolToken token;
            private readonly List<SequencePoint> points;
            private readonly PortablePdbReader owner;

            public PortablePdbMethod(SymbolToken token, List<SequencePoint> points, PortablePdbReader owner)
            {
                this.token = token;
                this.points = points;
                this.owner = owner;
            }

            public SymbolToken Token { get { return token; } }
            public int SequencePointCount { get { return points.Count; } }

            /// <summary>Hidden points keep the 0xFEEFEE line the callers skip.</summary>
            public void GetSequencePoints(int[] offsets, ISymbolDocument[] documents, int[] lines, int[] columns, int[] endLines, int[] endColumns)
            {
                int count = Math.Min(points.Count, offsets.Length);
                for (int i = 0; i < count; i++)
                {
                    SequencePoint point = points[i];
                    offsets[i] = point.Offset;
                    documents[i] = owner.Document(point.Document);
                    lines[i] = point.IsHidden ? 0xFEEFEE : point.StartLine;
                    columns[i] = point.StartColumn;
                    endLines[i] = point.IsHidden ? 0xFEEFEE : point.EndLine;
                    endColumns[i] = point.EndColumn;
                }
            }

            public ISymbolScope RootScope { get { throw new NotSupportedException(); } }
            public ISymbolScope GetScope(int offset) { throw new NotSupportedException(); }
            public int GetOffset(ISymbolDocument document, int line, int column) { throw new NotSupportedException(); }
            public int[] GetRanges(ISymbolDocument document, int line, int column) { throw new NotSupportedException(); }
            public ISymbolVariable[] GetParameters() { throw new NotSupportedException(); }
            public ISymbolNamespace GetNamespace() { throw new NotSupportedException(); }
            public bool GetSourceStartEnd(ISymbolDocument[] docs, int[] lines, int[] columns) { return false; }
        }
    }
}
