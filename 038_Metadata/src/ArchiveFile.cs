/*
 * Reads and writes a binary archive of pages, blocks, tables and folders, in one of two modes
 * chosen by how the object is built. The internal constructor starts an empty archive. Callers
 * fill it through AddPage, AddBlock, CreateTable, AddFolder and the Next*Id counters, and Save
 * then lays out every data record, followed by four index sections, and rewrites the header with
 * their offsets, lengths and counts. The Open overloads instead wrap a stream in an ArchiveReader
 * and check the signature, version and identifier. Items are then loaded lazily by seeking to
 * offsets computed from the header, and what was read is cached. Build members throw once a reader
 * exists and read members throw without one; read paths lock on the instance so the shared reader
 * position and the caches stay consistent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
namespace Metadata
{
    public class ArchiveFile : IDisposable
    {
        /// <summary>
        /// Folders keyed by id, filled by AddFolder while building, or read in full on the first
        /// GetFolder call in an opened archive.
        /// </summary>
        private Dictionary<int, Folder2> _folders;

        /// <summary>
        /// Header record; in a written archive its fields hold the section offsets, lengths and
        /// counts that the read methods seek by, e.g. GridSpacing is where the page index starts
        /// and BottomMargin is the page count.
        /// </summary>
        private DisplayOptions _header;

        /// <summary>
        /// Counters behind NextBlockId, NextPageId and NextTableId; they start at 0, so the first
        /// id handed out is 1.
        /// </summary>
        private int _lastBlockId;

        private int _lastPageId;

        private int _lastTableId;
        public int Revision;

        /// <summary>
        /// Set only for an opened archive; a non-null value is what switches the object into read
        /// mode and makes the build methods throw.
        /// </summary>
        private ArchiveReader _reader;

        /// <summary>
        /// Pages and blocks already read, keyed by their 1-based id, so each record is parsed at
        /// most once.
        /// </summary>
        private Dictionary<int, FileEntry> _pageCache;

        private Dictionary<int, FolderNode2> _blockCache;

        /// <summary>
        /// Tables in file order and by Key, both filled together by LoadTables; a non-null
        /// _tablesById marks that loading is done.
        /// </summary>
        private List<Table> _loadedTables;

        private Dictionary<int, Table> _tablesById;

        /// <summary>
        /// Maps a page's Path to its zero-based position; built on the first GetTableIndex call.
        /// </summary>
        private Dictionary<string, int> _pageIndexByPath;

        private Guid _fileIdentifier;

        /// <summary>
        /// Items collected while building; list order is the order they are saved and indexed, so a
        /// page's or block's 1-based position is the id AddPage or AddBlock returned.
        /// </summary>
        private List<Table> _newTables = new List<Table>();
        private List<FileEntry> _newPages = new List<FileEntry>();
        private List<FolderNode2> _newBlocks = new List<FolderNode2>();
        /// <summary>
        /// Written right after the signature and checked on open, where the first must equal 50 and
        /// the second 0, so in both modes they keep these values.
        /// </summary>
        public readonly int PageSize = 50;
        public readonly int Reserved = 0;
        internal int CachedFolderCount = 0;
        internal int CachedPageCount = 0;
        internal int CachedBlockCount = 0;
        internal int CachedTableCount = 0;
        internal int CachedEntryCount = 0;

        /// <summary>
        /// Starts an empty archive for building; with no reader, only the build-side members may be
        /// used.
        /// </summary>
        internal ArchiveFile()
        {
            _header = new DisplayOptions();
        }

        /// <summary>
        /// Reads the fixed header: an 8-byte signature, two 32-bit version numbers, a 16-byte
        /// identifier, then the DisplayOptions record. Any failure inside, including the signature
        /// and version exceptions thrown here, is wrapped in one outer ArchiveException that
        /// carries it as the inner exception.
        /// </summary>
        private ArchiveFile(Stream stream)
        {
            _reader = new ArchiveReader(stream);
            try
            {
                long num = _reader.ReadInt64();
                int num2 = _reader.ReadInt32();
                int num3 = _reader.ReadInt32();
                if (num != 5037318119232611860L)
                {
                    throw new ArchiveException("Signature not recognized in PDBU native stream.");
                }
                if (num2 != 50)
                {
                    throw new ArchiveException("Version ({0}.{1}) is not supported; read version is ({2}.{3}).", num2, 50);
                }
                if (num3 != 0)
                {
                    throw new ArchiveException("Version ({0}.{1}) is not supported; read version is ({2}.{3}).", num2, num3, 50, 0);
                }
                // The checks above mean these are 50 and 0 on this path.
                PageSize = num2;
                Reserved = num3;
                _fileIdentifier = new Guid(_reader.ReadBytes(16));
                _header = new DisplayOptions(_reader, num2, num3);
            }
            catch (Exception inner)
            {
                throw new ArchiveException("Input is not a valid PDBU native output.", inner);
            }
            // Caches are created only here, since GetPage and GetBlock require a reader.
            _pageCache = new Dictionary<int, FileEntry>();
            _blockCache = new Dictionary<int, FolderNode2>();
        }

        /// <summary>
        /// Returns the new count, which is the page's 1-based position: the third page added gets
        /// 3, matching the slot GetPage(3) reads after saving.
        /// </summary>
        internal int AddPage(FileEntry newPage)
        {
            _newPages.Add(newPage);
            int count = _newPages.Count;
            return count;
        }
        /// <summary>
        /// Same numbering as AddPage, over the block list.
        /// </summary>
        internal int AddBlock(FolderNode2 newBlock)
        {
            _newBlocks.Add(newBlock);
            int count = _newBlocks.Count;
            return count;
        }

        internal void AddTable(Table newTable)
        {
            _newTables.Add(newTable);
        }

        /// <summary>
        /// Only valid while building. The id passed here is later replaced, because WriteArchive
        /// sorts all new tables and numbers them 1..n in sorted order.
        /// </summary>
        public Table CreateTable(FolderNode2 block, int id, ColumnSpec[] columns, IndexSpec[] indexes, RelationSpec[] relations, ConstraintSpec[] constraints, string name, Table.TableOptions options, int baseId)
        {
            bool flag = _reader != null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            Table current = new Table(this, block, id, columns, indexes, relations, constraints, name, options, baseId);
            AddTable(current);
            return current;
        }

        /// <summary>
        /// The dictionary is created on first use; adding the same id twice throws from
        /// Dictionary.Add.
        /// </summary>
        internal void AddFolder(int folderId)
        {
            bool flag = _reader != null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            bool flag2 = _folders == null;
            if (flag2)
            {
                _folders = new Dictionary<int, Folder2>();
            }
            _folders.Add(folderId, new Folder2(folderId));
        }

        /// <summary>
        /// The folder must already have been added with AddFolder, since the lookup uses the
        /// indexer.
        /// </summary>
        internal void SetFolderValue(int folderId, string name, string value, FieldValue.ValueKind kind)
        {
            bool flag = _reader != null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            Folder2 folder = _folders[folderId];
            folder.SetValue(name, value, kind);
        }

        internal void SetFolderText(int folderId, int index, string text)
        {
            bool flag = _reader != null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            Folder2 folder = _folders[folderId];
            folder.SetText(index, text);
        }

        /// <summary>
        /// Pre-increment from 0, so successive calls give 1, 2, 3 and no id repeats within this
        /// object.
        /// </summary>
        internal int NextBlockId()
        {
            return ++_lastBlockId;
        }

        internal int NextPageId()
        {
            return ++_lastPageId;
        }

        internal int NextTableId()
        {
            return ++_lastTableId;
        }

        /// <summary>
        /// Writes the fixed header, then a placeholder DisplayOptions whose offsets are not yet
        /// known, then the data area and four index sections, recording each section's start and
        /// byte length into _header as it goes. It finally seeks back and writes the header again
        /// with the filled fields. That second write overwrites the placeholder in place, so
        /// WriteTo must emit the same number of bytes both times.
        /// </summary>
        private void WriteArchive(ArchiveWriter writer, Guid fileIdentifier)
        {
            writer.Write(5037318119232611860L);
            writer.Write(PageSize);
            writer.Write(Reserved);
            writer.Write(fileIdentifier.ToByteArray());
            // Remembered so the header can be rewritten here once every section offset is known.
            long position = writer.BaseStream.Position;
            _header.WriteTo(writer, PageSize, Reserved);
            // Sorting uses Table's default comparison, and renumbering happens before any table is
            // saved, so both Save and WriteIndex see the final 1-based ids.
            _newTables.Sort();
            for (int i = 0; i < _newTables.Count; i++)
            {
                _newTables[i].Id = i + 1;
            }
            // The data area holds all page, block and table records back to back; Width is its
            // start and Height its length. Offsets are cast to int, so they hold only while the
            // stream position fits in Int32.
            _header.Width = (int)writer.BaseStream.Position;
            foreach (FileEntry item in _newPages)
            {
                item.Save(writer);
            }
            foreach (FolderNode2 item2 in _newBlocks)
            {
                item2.Save(writer);
            }
            foreach (Table item3 in _newTables)
            {
                item3.Save(this, writer);
            }
            _header.Height = (int)writer.BaseStream.Position - _header.Width;
            // Table index: TabWidth is the start LoadTables seeks to, and ScrollStep is its
            // length.
            _header.TabWidth = (int)writer.BaseStream.Position;
            for (int i = 0; i < _newTables.Count; i++)
            {
                _newTables[i].WriteIndex(writer);
            }
            _header.ScrollStep = (int)writer.BaseStream.Position - _header.TabWidth;
            // Page index: GridSpacing is the start GetPage computes slots from, and TextSize is
            // its length.
            _header.GridSpacing = (int)writer.BaseStream.Position;
            for (int i = 0; i < _newPages.Count; i++)
            {
                _newPages[i].WriteIndex(writer);
            }
            _header.TextSize = (int)writer.BaseStream.Position - _header.GridSpacing;
            // Block index starts at TopMargin for GetBlock; RightMargin is its length.
            _header.TopMargin = (int)writer.BaseStream.Position;
            for (int i = 0; i < _newBlocks.Count; i++)
            {
                _newBlocks[i].WriteIndex(writer);
            }
            _header.RightMargin = (int)writer.BaseStream.Position - _header.TopMargin;
            // Folder count and folder index start at ShadowDepth, as read back by GetFolder; with
            // no folders the count is 0 and the section is empty.
            _header.ColorIndex = ((_folders != null) ? _folders.Count : 0);
            _header.ShadowDepth = (int)writer.BaseStream.Position;
            if (_folders != null)
            {
                // Written in dictionary enumeration order; GetFolder rebuilds the map by each
                // folder's Id, so this order does not matter.
                foreach (Folder2 value in _folders.Values)
                {
                    value.WriteIndex(writer);
                }
            }
            _header.BorderWidth = (int)writer.BaseStream.Position - _header.ShadowDepth;
            // Counts read back by the LastBlockId, TableCount, PageCount and BlockCount
            // properties; Version records where the file ends.
            _header.ZoomLevel = _lastBlockId;
            _header.LineHeight = _newTables.Count;
            _header.BottomMargin = _newPages.Count;
            _header.LeftMargin = _newBlocks.Count;
            _header.Version = (int)writer.BaseStream.Position;
            // Overwrite the placeholder header, then move back to the end so the writer is left
            // after all sections.
            long num = writer.Seek((int)position, SeekOrigin.Begin);
            _header.WriteTo(writer, PageSize, Reserved);
            long num2 = writer.Seek(0, SeekOrigin.End);
        }
        /// <summary>
        /// Only valid on an archive being built; the identifier stored here is what Open(fileName,
        /// fileIdentifier) compares against later.
        /// </summary>
        public void Save(Guid fileIdentifier, FileStream outputStream)
        {
            bool flag = _reader != null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            WriteArchive(new ArchiveWriter(outputStream), fileIdentifier);
        }
        /// <summary>
        /// Looks for the archive at the assembly's Location plus a .pdbu suffix and requires the
        /// stored identifier to equal the first module's ModuleVersionId, which ties the archive to
        /// that one compiled module.
        /// </summary>
        public static ArchiveFile Open(Assembly assembly)
        {
            string location = assembly.Location;
            string fileName = location + ".pdbu";
            Module[] modules = assembly.GetModules();
            Guid moduleVersionId = modules[0].ModuleVersionId;
            ArchiveFile result = Open(fileName, moduleVersionId);
            return result;
        }
        /// <summary>
        /// Opens the file read-only; the stream goes to the ArchiveReader, which Dispose closes.
        /// </summary>
        public static ArchiveFile Open(string fileName)
        {
            ArchiveFile result = Open(new FileStream(fileName, FileMode.Open, FileAccess.Read));
            return result;
        }
        /// <summary>
        /// The identifier is compared only after the whole header has been read, so format errors
        /// surface first.
        /// </summary>
        public static ArchiveFile Open(string fileName, Guid fileIdentifier)
        {
            ArchiveFile result = Open(fileName);
            bool flag = fileIdentifier != result._fileIdentifier;
            if (flag)
            {
                throw new ArchiveException("The native database was created for a different binary: {0}", fileName);
            }
            return result;
        }
        public static ArchiveFile Open(Stream stream)
        {
            ArchiveFile result = new ArchiveFile(stream);
            return result;
        }
        /// <summary>
        /// Header-based counts are meaningful for an opened archive; while building they reflect
        /// the header only after Save has filled it.
        /// </summary>
        public int BlockCount
        {
            get
            {
                int result = _header.LeftMargin;
                return result;
            }
        }
        public int PageCount
        {
            get
            {
                int result = _header.BottomMargin;
                return result;
            }
        }
        public int TableCount
        {
            get
            {
                int result = _header.LineHeight;
                return result;
            }
        }
        public int LastBlockId
        {
            get
            {
                int result = _header.ZoomLevel;
                return result;
            }
        }
        public int FolderCount
        {
            get
            {
                int result = _header.ColorIndex;
                return result;
            }
        }
        /// <summary>
        /// Unlike the counts above, this comes from the in-memory counter advanced by NextTableId,
        /// not from the header.
        /// </summary>
        public int LastTableId
        {
            get
            {
                int result = _lastTableId;
                return result;
            }
        }
        public Guid FileIdentifier
        {
            get
            {
                Guid result = _fileIdentifier;
                return result;
            }
        }
        /// <summary>
        /// Returns the live header object, not a copy.
        /// </summary>
        public DisplayOptions Index
        {
            get
            {
                DisplayOptions result = _header;
                return result;
            }
        }
        /// <summary>
        /// Checks the 1-based id against the header's page count, then, under the instance lock,
        /// returns a cached page or reads it from its fixed-size slot in the page index. The slot
        /// is at GridSpacing + SerializedSize × (id − 1): with GridSpacing 1000 and a 24-byte
        /// entry, page 3 starts at 1048. The reader's previous position is restored afterwards for
        /// other reads that share it.
        /// </summary>
        public FileEntry GetPage(int pageId)
        {
            bool flag = pageId >= 1 && pageId <= _header.BottomMargin;
            if (!flag)
            {
                throw new ArgumentException();
            }
            bool flag2 = _reader == null;
            if (flag2)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            FileEntry result;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                FileEntry page;
                bool flag3 = _pageCache.TryGetValue(pageId, out page);
                if (flag3)
                {
                    result = page;
                    return result;
                }
                long position = _reader.BaseStream.Position;
                _reader.BaseStream.Position = _header.GridSpacing + FileEntry.SerializedSize * (pageId - 1);
                page = new FileEntry(this, _reader);
                _pageCache.Add(pageId, page);
                _reader.BaseStream.Position = position;
                result = page;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a fresh array in page order through GetPage, so afterwards every page is cached;
        /// each GetPage takes the lock on its own.
        /// </summary>
        public FileEntry[] Pages
        {
            get
            {
                bool flag = _reader == null;
                if (flag)
                {
                    throw new InvalidOperationException();
                }
                FileEntry[] array = new FileEntry[PageCount];
                int i = 0;
                while (i < PageCount)
                {
                    array[i] = GetPage(i + 1);
                    i++;
                }
                FileEntry[] result = array;
                return result;
            }
        }
        /// <summary>
        /// Same scheme as GetPage, over the block index at TopMargin, with ids bounded by the block
        /// count in LeftMargin.
        /// </summary>
        public FolderNode2 GetBlock(int blockId)
        {
            bool flag = blockId >= 1 && blockId <= _header.LeftMargin;
            if (!flag)
            {
                throw new ArgumentException();
            }
            bool flag2 = _reader == null;
            if (flag2)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            FolderNode2 result;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                FolderNode2 block;
                bool flag3 = _blockCache.TryGetValue(blockId, out block);
                if (flag3)
                {
                    result = block;
                    return result;
                }
                long position = _reader.BaseStream.Position;
                _reader.BaseStream.Position = _header.TopMargin + FolderNode2.SerializedSize * (blockId - 1);
                block = new FolderNode2(this, _reader);
                _blockCache.Add(blockId, block);
                _reader.BaseStream.Position = position;
                result = block;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return result;
        }
        /// <summary>
        /// Fresh array in block order through GetBlock, which caches each block it reads.
        /// </summary>
        public FolderNode2[] Blocks
        {
            get
            {
                bool flag = _reader == null;
                if (flag)
                {
                    throw new InvalidOperationException();
                }
                FolderNode2[] array = new FolderNode2[BlockCount];
                int i = 0;
                while (i < BlockCount)
                {
                    array[i] = GetBlock(i + 1);
                    i++;
                }
                FolderNode2[] result = array;
                return result;
            }
        }
        /// <summary>
        /// Reads all TableCount table records sequentially from TabWidth, only once, passing each
        /// its 1-based ordinal, and fills both the ordered list and the map by Key. The lock is
        /// re-entrant, so callers already holding it may call this; two tables with the same Key
        /// would make Dictionary.Add throw.
        /// </summary>
        private void LoadTables()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                bool flag = _tablesById != null;
                if (flag)
                {
                    return;
                }
                _tablesById = new Dictionary<int, Table>();
                _loadedTables = new List<Table>();
                long position = _reader.BaseStream.Position;
                _reader.BaseStream.Position = _header.TabWidth;
                for (int i = 0; i < TableCount; i++)
                {
                    Table table = new Table(this, _reader, i + 1);
                    _tablesById.Add(table.Key, table);
                    _loadedTables.Add(table);
                }
                _reader.BaseStream.Position = position;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Returns null when no table has this Key, rather than throwing.
        /// </summary>
        public Table GetTableById(int tableId)
        {
            bool flag = _reader == null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                LoadTables();
                Table table;
                _tablesById.TryGetValue(tableId, out table);
                return table;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The argument is the 1-based position in file order, not the table Key that GetTableById
        /// uses.
        /// </summary>
        public Table GetTable(int index)
        {
            bool flag = index >= 1 && index <= _header.LineHeight;
            if (!flag)
            {
                throw new ArgumentException();
            }
            bool flag2 = _reader == null;
            if (flag2)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                LoadTables();
                return _loadedTables[index - 1];
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// Returns a copy, so callers cannot change the cached list.
        /// </summary>
        public Table[] Tables
        {
            get
            {
                bool flag = _reader == null;
                if (flag)
                {
                    throw new InvalidOperationException();
                }
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    LoadTables();
                    Table[] array = new Table[TableCount];
                    _loadedTables.CopyTo(array, 0);
                    return array;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }
        /// <summary>
        /// Looks up pages by Path: on first use it reads every page and maps its Path to its
        /// zero-based position, so a path at page id 5 yields 4, and an unknown path gives -1. Two
        /// pages with the same Path would make building the map throw.
        /// </summary>
        public int GetTableIndex(string path)
        {
            bool flag = _reader == null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                bool flag2 = _pageIndexByPath == null;
                if (flag2)
                {
                    _pageIndexByPath = new Dictionary<string, int>();
                    int i = 0;
                    while (i < _header.BottomMargin)
                    {
                        FileEntry page = GetPage(i + 1);
                        _pageIndexByPath.Add(page.Path, i);
                        i++;
                    }
                }
                int num;
                bool flag3 = _pageIndexByPath.TryGetValue(path, out num);
                if (!flag3)
                {
                    return -1;
                }
                return num;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// The first call reads all ColorIndex folders from ShadowDepth and indexes them by Id; on
        /// that call an unknown id throws KeyNotFoundException, while later calls use TryGetValue
        /// and return null. Unlike GetPage, the reader position is left after the folder index.
        /// </summary>
        public Folder2 GetFolder(int folderId)
        {
            bool flag = _reader == null;
            if (flag)
            {
                throw new InvalidOperationException();
            }
            bool lockTaken = false;
            Folder2 result;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                bool flag2 = _folders != null;
                if (flag2)
                {
                    Folder2 existing;
                    _folders.TryGetValue(folderId, out existing);
                    result = existing;
                    return result;
                }
                _folders = new Dictionary<int, Folder2>();
                _reader.BaseStream.Position = _header.ShadowDepth;
                int i = 0;
                while (i < _header.ColorIndex)
                {
                    Folder2 folder = new Folder2(_reader);
                    _folders.Add(folder.Id, folder);
                    i++;
                }
                result = _folders[folderId];
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return result;
        }

        /// <summary>
        /// Lets items read their own data; throws while building or after Dispose.
        /// </summary>
        internal ArchiveReader Reader
        {
            get
            {
                bool flag = _reader == null;
                if (flag)
                {
                    throw new InvalidOperationException();
                }
                ArchiveReader result = _reader;
                return result;
            }
        }

        /// <summary>
        /// After this, _reader is null, so the read members throw InvalidOperationException.
        /// </summary>
        public void Dispose()
        {
            Dispose2(true);
        }
        /// <summary>
        /// Only the disposing path releases anything, and a second call does nothing once the
        /// reader is null.
        /// </summary>
        protected virtual void Dispose2(bool disposing)
        {
            bool flag = !disposing;
            if (!flag)
            {
                bool flag2 = _reader != null;
                if (flag2)
                {
                    _reader.Close();
                    _reader = null;
                }
            }
        }
    }
}
