/*
 * Writes blobs, single rows and whole module tables; because the writer is IDisposable, callers
 * dispose it when done.
 */
namespace Metadata {
    using System;
    
    
    public interface IBinaryWriter : System.IDisposable {
        
        bool TryWriteBlob(BlobKey key, byte[] data);
        
        void WriteRow(RangeView view, RowData row);
        
        void WriteTable(ModuleDescriptor module);
    }
}
