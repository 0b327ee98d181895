/*
 * Stores one folder record of an archive: the folder's own entry, its child file entries and a
 * list of reference records. A node built in memory is filled by AddEntry and AddReference, then
 * written by Save, which records where its body starts, and by WriteIndex, which writes the Id and
 * that offset. A node read from the index holds only Id and offset. On first access it reads its
 * body at that offset by LoadDetails, under a lock on the archive.
 */
using System.IO;
using System.Collections.Generic;

namespace Metadata
{
    public class FolderNode2 : DocumentUrl
    {
        public readonly int Id;
        /// <summary>
        /// Stream position of the body; set by Save or read from the index, so WriteIndex must run
        /// after Save.
        /// </summary>
        private int _dataOffset;
        private ArchiveFile _archive;
        private FileEntry _folderEntry;
        private List<FileEntry> _entries;
        private List<ReferenceRecord> _references;
        /// <summary>
        /// True only for nodes built through the public constructor; adding is allowed only then,
        /// and only loaded nodes read their body from the stream.
        /// </summary>
        private bool _isNew;
        public FolderNode2(ArchiveFile archive, FileEntry folderEntry)
        {
            this._archive = archive;
            this._folderEntry = folderEntry;
            Id = archive.AddBlock(this);
            _isNew = true;
            _references = new List<ReferenceRecord>();
        }

        /// <summary>
        /// Reads just the 8-byte index pair; _references stays null, which LoadDetails takes as
        /// "body not yet read".
        /// </summary>
        internal FolderNode2(ArchiveFile archive, ArchiveReader reader)
        {
            this._archive = archive;
            Id = reader.ReadInt32();
            _dataOffset = reader.ReadInt32();
        }

        /// <summary>
        /// size of struct in file
        /// </summary>
        public static int SerializedSize { get { int size = 8; return size; } }

        FolderNode2 Metadata.DocumentUrl.Self { get { return this; } }

        /// <summary>
        /// Only new nodes accept children; the list is made on first use, so a folder with no
        /// children keeps it null.
        /// </summary>
        public void AddEntry(FileEntry entry)
        {
            if (!_isNew)
            {
                throw new System.InvalidOperationException();
            }
            if (_entries == null)
            {
                _entries = new List<FileEntry>();
            }
            _entries.Add(entry);
        }

        public FileEntry FolderEntry
        {
            get
            {
                if (_isNew)
                {
                    return _folderEntry;
                }
                else
                {
                    LoadDetails();
                    return _folderEntry;
                }
            }
        }

        /// <summary>
        /// The index comes from the archive's shared counter, not from this folder's list, so it is
        /// returned to the caller.
        /// </summary>
        public int AddReference(string target, string[] segments, int position)
        {
            if (!_isNew)
            {
                throw new System.InvalidOperationException();
            }
            int fileIndex = _archive.NextTableId();
            ReferenceRecord data = new ReferenceRecord(target, fileIndex, segments, position);
            _references.Add(data);
            return fileIndex;
        }

        /// <summary>
        /// Stores the info for this block in the archive
        /// </summary>
        internal void Save(ArchiveWriter writer)
        {
            // Body layout: folder entry Id, child count, child Ids, reference count, references;
            // e.g. 2 children and 1 reference give ints 7, 2, 3, 4, 1 followed by one reference
            // record.
            _dataOffset = (int)writer.BaseStream.Position;
            writer.WriteInt(_folderEntry.Id);
            // A null list is saved as count 0, the same as an empty one.
            int numChildren = _entries != null ? _entries.Count : 0;
            writer.WriteInt(numChildren);
            if (_entries != null)
            {
                foreach (FileEntry entry in _entries)
                {
                    writer.WriteInt(entry.Id);
                }
            }
            writer.WriteInt(_references.Count);
            foreach (ReferenceRecord reference in _references)
            {
                reference.WriteTo(this._archive, writer);
            }
        }

        /// <summary>
        /// Writes two ints, which is the 8 bytes of SerializedSize.
        /// </summary>
        internal void WriteIndex(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(_dataOffset);
        }

        /// <summary>
        /// Reads in data we need when our children are requested.
        /// </summary>
        private void LoadDetails()
        {
            if (_isNew)
            {
                throw new System.InvalidOperationException();
            }
            // The archive's single reader is shared, so the seek, read and restore must not
            // interleave with other threads.
            lock (_archive)
            {
                // make sure someone didn't beat us to it
                if (_references != null)
                {
                    // Checked inside the lock so two threads cannot both read and fill the lists.
                    return;
                }

                // read in stuff
                ArchiveReader reader = _archive.Reader;
                // The position is restored at the end so a caller reading the index further is not
                // disturbed.
                int savedPosition = (int)reader.BaseStream.Position;
                reader.BaseStream.Position = _dataOffset;
                int folderEntryId = reader.ReadInt();
                _folderEntry = _archive.GetPage(folderEntryId);
                int entryCount = reader.ReadInt();
                // A count of 0 leaves _entries null; Entries turns that into an empty array.
                if (entryCount > 0)
                {
                    _entries = new List<FileEntry>();
                    for (int i = 0; i < entryCount; ++i)
                    {
                        _entries.Add(_archive.GetPage(reader.ReadInt()));
                    }
                }
                int referenceCount = reader.ReadInt();
                _references = new List<ReferenceRecord>();
                for (int i = 0; i < referenceCount; ++i)
                {
                    _references.Add(new ReferenceRecord(_archive, reader));
                }
                reader.BaseStream.Position = savedPosition;
            }
        }

        /// <summary>
        /// to be able to manipulate without messing up the internal list (e.g. while iterating)
        /// </summary>
        public ReferenceRecord[] References {
            get
            {
                if (!_isNew)
                {
                    LoadDetails();
                }
                // Returns a copy, so callers changing the array do not alter the stored list.
                ReferenceRecord[] result = new ReferenceRecord[_references.Count];
                _references.CopyTo(result, 0);
                return result;
            }
        }

        /// <summary>
        /// to be able to manipulate without messing up the internal list (e.g. while iterating)
        /// </summary>
        public FileEntry[] Entries {
            get
            {
                LoadDetails();
                if (_entries == null)
                {
                    return new FileEntry[0];
                }
                else
                {
                    FileEntry[] result = new FileEntry[_entries.Count];
                    _entries.CopyTo(result, 0);
                    return result;
                }
            }
        }
    }
}
