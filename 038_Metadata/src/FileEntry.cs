using System.IO;
using System.Security.Cryptography;

namespace Metadata
{
    /// <summary>
    /// One source file in the archive: path, 16-byte GUID, 16-byte MD5 and a modified flag. The
    /// index holds only id and offset, but the record body is read at once in the reader
    /// constructor.
    /// </summary>
    public class FileEntry
    {
        public readonly int Id;
        private int _dataOffset;
        private ArchiveFile _archive;
        private string _path;
        /// <summary>
        /// The GUID of the file.
        /// </summary>
        private byte[] _guid;
        /// <summary>
        /// file md5 - used so we can know whether the file on disk is the same as the file we stored.
        /// </summary>
        byte[] _hash;
        /// <summary>
        /// Whether or not the file was marked as modified.
        /// </summary>
        bool _isModified;

        bool _isNew;
        public FileEntry(ArchiveFile archive, string path)
        {
            this._archive = archive;
            this._path = path;
            Id = archive.AddPage(this);
            _isNew = true;
        }

        /// <summary>
        /// A null guid means the GUID and hash are generated in Save; a non-null one keeps the
        /// given hash as it is.
        /// </summary>
        public FileEntry(ArchiveFile archive, string path, byte[] guid, byte[] hash)
             : this(archive, path)
        {
            this._guid = guid;
            _hash = hash;
        }

        internal FileEntry(ArchiveFile archive, ArchiveReader reader)
        {
            this._archive = archive;
            Id = reader.ReadInt32();
            _dataOffset = reader.ReadInt32();
            // Jumps to the record body and then comes back, so the caller can go on reading index
            // entries one after another.
            int savedPosition = (int)reader.BaseStream.Position;
            reader.BaseStream.Position = _dataOffset;
            _path = reader.ReadString();
            _guid = reader.ReadBytes(16);
            _hash = reader.ReadBytes(16);
            _isModified = reader.ReadByte() == 1;
            reader.BaseStream.Position = savedPosition;
        }

        /// <summary>
        /// size of struct in file
        /// </summary>
        public static int SerializedSize { get { int size = 8; return size; } }

        public byte[] ContentHash { get { byte[] hash = _hash; return hash; } }

        /// <summary>
        /// Stores the info for this entry in the archive
        /// </summary>
        internal void Save(ArchiveWriter writer)
        {
            // The same record layout is read back in the reader constructor: string path, 16 GUID
            // bytes, 16 hash bytes, one flag byte.
            _dataOffset = (int)writer.BaseStream.Position;
            writer.Write(_path);
            if (_guid == null)
            {
                // if we haven't already figured it out
                _guid = System.Guid.NewGuid().ToByteArray();
                // If the file cannot be read, the hash becomes 16 zero bytes, so it is still
                // written at its fixed size.
                try
                {
                    using (FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read))
                    {
                        MD5 md5er = MD5.Create();
                        _hash = md5er.ComputeHash(fs);
                    }
                }
                catch
                {
                    _hash = new byte[16];
                }
            }
            writer.Write(_guid);
            writer.Write(_hash);
            writer.Write((byte)(_isModified ? 1 : 0));
        }

        internal void WriteIndex(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(_dataOffset);
        }

        /// <summary>
        /// Filename
        /// </summary>
        public string Path { get { string path = _path; return path; } }

        /// <summary>
        /// Whether or not the file was marked as modified.
        /// </summary>
        public bool IsModified { get { bool isModified = _isModified; return isModified; } }

        /// <summary>
        /// Marks the file as modified.
        /// </summary>
        public void MarkModified()
        {
            // Only entries created in this session can be marked; loaded ones throw.
            if (!_isNew)
            {
                throw new System.InvalidOperationException();
            }
            _isModified = true;
            _archive.Index.Options |= DisplayOptions.DisplayFlags.Default;
        }

        /// <summary>
        /// Verify that the file we know about is in fact the most recent version of the file
        /// </summary>
        public bool VerifyHash()
        {
            try
            {
                // Any failure (missing file, access denied, null hash) counts as a mismatch rather
                // than an exception. Only the first 16 bytes are compared, which is the MD5
                // length.
                using (FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    MD5 md5er = MD5.Create();
                    byte[] l_toCompare = md5er.ComputeHash(fs);
                    for (int i = 0; i < 16; ++i)
                    {
                        if (l_toCompare[i] != _hash[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", Id, _dataOffset);
        }
    }
}
