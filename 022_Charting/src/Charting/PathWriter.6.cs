/*
 * Reads font files into memory, indexes their table directory and fills a character-to-glyph map
 * from cmap subtables, while keeping a process-wide cache of loaded fonts keyed by file name and
 * face index. GetFontFile is the entry point: it returns a cached FontFile or constructs one, and
 * the constructor reads the whole file and parses its directory. The big-endian reads go through
 * ReadBoundedInt, which returns int.MaxValue for out-of-range positions, so callers test for that
 * value instead of catching exceptions. The static report, trim and expiry methods share the cache
 * under one lock on the FontCacheEntry type. ContentBlock writes a named block, with optional
 * data, to an ObjectWriter.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace Charting
{
    internal partial class PathWriter
    {

        private partial class ContentBlock
        {

            /// <summary>
            /// Writes an opening marker and the file name. When data is non-empty, it adds an
            /// optional compact marker and a length marker followed by data.Length, then a closing
            /// marker. Only after that does it write the raw data between two markers. The length
            /// is written before the payload, so a reader can size the data before reaching it.
            /// Empty or zero-length data skips both conditional sections.
            /// </summary>
            internal void WriteTo(ObjectWriter writer)
            {
                writer.Write(StringTable.GetMessage(32734));

                writer.Write(fileName);

                if (MathUtil.GetLength(data) > 0)
                {
                    if (isCompact)
                        writer.Write(StringTable.GetMessage(95711));
                    writer.Write(StringTable.GetMessage(95750));
                    writer.Write(data.Length);
                }

                writer.Write(StringTable.GetMessage(95767));

                // Emit data
                if (MathUtil.GetLength(data) > 0)
                {
                    writer.Write(StringTable.GetMessage(95774));
                    writer.Write(data);
                    writer.Write(StringTable.GetMessage(95789));
                }
            }

            /// <summary>
            /// Accepts only ASCII letters, ASCII digits and underscore. Accented or other non-ASCII
            /// letters return false.
            /// </summary>
            bool IsWordChar(char ch)
            {
                return ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z' || ch >= '0' && ch <= '9' || ch == '_';
            }
        }

        /// <summary>
        /// Subclasses report a format number, map one character into a TextBuilder and parse
        /// themselves from a PathWriter. Both classification queries default to false unless a
        /// subclass overrides them.
        /// </summary>
        private abstract class CmapFormat
        {

            internal abstract int GetFormatNumber();
            internal abstract void MapChar(PathWriter.TextBuilder builder, char ch);
            internal abstract int ParseFrom(PathWriter writer);

            internal virtual bool IsUnicode()
            {
                return false;
            }

            internal virtual bool IsDefaultFormat()
            {
                return false;
            }
        }

        internal partial class FontFile
        {
            /// <summary>
            /// Files shorter than this, or longer than 100000000 bytes, are not read, and
            /// SourceData stays empty.
            /// </summary>
            private const int MinimumFileLength = 10;
            private const int InvalidOffset = int.MaxValue;
            bool isCidFont;
            private DateTime lastWriteTime;
            private byte[] SourceData = new byte[0];
            private int locaOffset;
            private int GlyphCount;
            private bool LongOffsets;
            private int faceIndex;
            /// <summary>
            /// Indexed directly by a 16-bit character code, so it has one slot per code from 0 to
            /// 0xFFFF. The Apply methods clamp end codes to 0xFFFE to stay inside it.
            /// </summary>
            private int[] glyphMap = new int[65536];
            /// <summary>
            /// Keyed by the four-byte tag packed big-endian into an int. A duplicate tag in the
            /// directory overwrites the earlier record.
            /// </summary>
            private Dictionary<int, TableRecord> TableEntries = new Dictionary<int, TableRecord>();

            /// <summary>
            /// A null or empty name returns at once, leaving every field at its initializer. Any
            /// exception while opening or reading is swallowed, so a failed load gives an object
            /// whose SourceData may be empty or unparsed rather than a thrown error. Parsing runs
            /// only when a single Read call returns the full length.
            /// </summary>
            internal FontFile(string fileName, int index)
            {
                isCidFont = false;

                // Check file name
                if (MathUtil.IsNullOrEmpty(fileName))
                    return;

                // Read font file
                Stream stream = null;
                try
                {
                    lastWriteTime = GetFileWriteTime(fileName);
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    int length = (int) stream.Length;

                    if (MathUtil.IsInRange(MinimumFileLength, length, 100000000))
                    {
                        SourceData = new byte[length];
                        if (stream.Read(SourceData, 0, length) == length)
                        {
                            // Parse font tables
                            ParseCmapDirectory(index);
                            ParseFontDirectory();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Cleanup
                if (stream != null)
                {
                    // Close runs outside the try block so the stream is released even when reading
                    // or parsing threw. Errors from Close are ignored as well.
                    try { stream.Close(); }
                    catch { }
                }
            }

            /// <summary>
            /// Shown as the load time in the report for cache entries whose font is null.
            /// </summary>
            private static DateTime defaultTimestamp = new DateTime(1980, 1, 1);
            private static Dictionary<string, FontCacheEntry> fontCache = new Dictionary<string, FontCacheEntry>();

            private static readonly string[] RequiredTags = {
                StringTable.GetMessage(31302),
                StringTable.GetMessage(96826),
                StringTable.GetMessage(97483),
                StringTable.GetMessage(97492),
                StringTable.GetMessage(97501),
                StringTable.GetMessage(97323),
                StringTable.GetMessage(97510)};

            /// <summary>
            /// Writes three header lines and then one row per cache entry. Each row holds the key,
            /// file time, data size and the created, modified and accessed times, joined by a
            /// separator message. A final line gives the total bytes and the entry count. The whole
            /// loop runs under the cache lock, so the count and total match the rows written.
            /// </summary>
            internal static string BuildCacheReport()
            {
                // Generate report
                StringWriter sw = new StringWriter();
                sw.WriteLine(StringTable.GetMessage(95812));
                sw.WriteLine(StringTable.GetMessage(30854) + DateTime.Now.ToString(StringTable.GetMessage(30889)));
                sw.WriteLine(StringTable.GetMessage(95915));

                int count = 0;
                long totalSize = 0;
                lock (typeof(FontCacheEntry))
                {
                    count = fontCache.Keys.Count;

                    foreach (string name in fontCache.Keys)
                    {
                        FontCacheEntry entry = fontCache[name];
                        FontFile font = entry.Owner;

                        int size = font != null && font.SourceData != null ? font.SourceData.Length : 0;
                        DateTime fileLoaded = font != null ? font.lastWriteTime : defaultTimestamp;

                        totalSize += size;
                        sw.WriteLine(name + StringTable.GetMessage(100) +
                            fileLoaded.ToString(StringTable.GetMessage(30889)) + StringTable.GetMessage(100) +
                            size + StringTable.GetMessage(100) +
                            entry.Created.ToString(StringTable.GetMessage(30889)) + StringTable.GetMessage(100) +
                            entry.Modified.ToString(StringTable.GetMessage(30889)) + StringTable.GetMessage(100) +
                            entry.Accessed.ToString(StringTable.GetMessage(30889)));
                    }
                }

                sw.WriteLine(StringTable.GetMessage(31141) + totalSize + StringTable.GetMessage(96091) + count + StringTable.GetMessage(31164));
                sw.WriteLine(StringTable.GetMessage(31181));

                return sw.ToString();
            }

            /// <summary>
            /// Walks the sorted entries from last to first, subtracting each font's data size from
            /// the remaining limit. At the first entry that takes the limit below zero, that entry
            /// and every entry before it in sorted order are removed. Example: limit 100 with sizes
            /// 60 then 50 from the end leaves 40 after the first, then -10, so the second and all
            /// earlier entries go. Entries with no font count as size 0.
            /// </summary>
            internal static void TrimCache(long limit)
            {
                lock (typeof(FontCacheEntry))
                {
                    // Sort cache entries
                    FontCacheEntry[] values = new FontCacheEntry[fontCache.Count];
                    fontCache.Values.CopyTo(values, 0);
                    // The order depends on how FontCacheEntry compares itself. Entries at the end
                    // of the sorted array are the ones kept first.
                    Array.Sort(values);

                    // Remove the entries that no longer fit into the limit
                    for (int i = values.Length - 1; i >= 0; i--)
                    {
                        FontFile font = values[i].Owner;

                        long remaining = limit - (font != null && font.SourceData != null ? font.SourceData.Length : 0);
                        if ((limit = remaining) < 0)
                        {
                            for (int j = i; j >= 0; j--)
                                fontCache.Remove(values[j].Name);

                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Removes entries whose Accessed time differs from now by more than the given seconds.
            /// Math.Abs makes a future timestamp count as stale too.
            /// </summary>
            internal static void RemoveStaleEntries(int seconds)
            {
                lock (typeof(FontCacheEntry))
                {
                    // Track matches
                    List<string> staleNames = new List<string>();

                    // Remove cache entries older than specified seconds
                    foreach (string name in fontCache.Keys)
                    {
                        FontCacheEntry entry = fontCache[name];
                        if (Math.Abs((DateTime.Now - entry.Accessed).TotalSeconds) > seconds)
                            staleNames.Add(name);
                    }
                    for (int i = 0; i < staleNames.Count; i++)
                        fontCache.Remove(staleNames[i]);
                }
            }

            /// <summary>
            /// Sums SourceData lengths of every cached font under the same lock, counting entries
            /// without a font as 0 bytes.
            /// </summary>
            private static long GetCacheSize()
            {
                // Count aggregate font data size in cache
                lock (typeof(FontCacheEntry))
                {
                    long size = 0;
                    foreach (string name in fontCache.Keys)
                    {
                        FontFile font = fontCache[name].Owner;
                        size += font != null && font.SourceData  != null ? font.SourceData.Length : 0;
                    }
                    return size;
                }
            }

            /// <summary>
            /// A cached font is returned with its Modified time refreshed; Accessed is left
            /// unchanged. An entry with no font acts as a negative result: within 10 seconds of its
            /// Accessed time it returns null without touching the file. After that, the font is
            /// rebuilt and the entry replaced. A new font that reports no used glyphs is stored as
            /// a null owner, so failures are cached too.
            /// </summary>
            internal static FontFile GetFontFile(string fileName, int index)
            {
                string key = fileName + StringTable.GetMessage(61918) + index;
                lock (typeof(FontCacheEntry))
                {
                    // Return cached value
                    FontCacheEntry entry;
                    if (fontCache.TryGetValue(key, out entry))
                    {
                        if (entry.Owner == null)
                        {
                            if (Math.Abs((DateTime.Now - entry.Accessed).TotalSeconds) < 10)
                                return null;
                        }
                        else
                        {
                            entry.Modified = DateTime.Now;
                            return entry.Owner;
                        }
                    }

                    // Create new value
                    entry = new FontCacheEntry();
                    entry.Modified = entry.Accessed = entry.Created = DateTime.Now;
                    entry.Name = key;
                    entry.Owner =
                        new FontFile(fileName, index);
                    if (!entry.Owner.HasUsedGlyphs())
                        entry.Owner = null;

                    fontCache[key] = entry;

                    return entry.Owner;
                }
            }

            /// <summary>
            /// Packs the low byte of each of the first count characters, most significant first. A
            /// four-character tag becomes one int that can be compared with a four-byte value read
            /// from the file.
            /// </summary>
            private int ReadBigEndianValue(string text, int count)
            {
                int value = 0;
                for (int i = 0; i < count; i++)
                    value = (value << 8) | (text[i] & 0xff);
                return value;
            }

            /// <summary>
            /// Big-endian read. For example, bytes 00 01 00 00 give 65536. A four-byte value whose
            /// top bit is set comes out negative, because it is shifted into an int.
            /// </summary>
            private int ReadBigEndianFromBytes(byte[] bytes, int offset, int count)
            {
                int value = 0;
                for (int i = 0; i < count; i++)
                    value = (value << 8) | (bytes[offset++] & 0xff);
                return value;
            }

            private int ReadTagInt(string tag)
            {
                return ReadBigEndianValue(tag, 4);
            }

            /// <summary>
            /// Returns int.MaxValue as an out-of-range marker whenever offset + count is not less
            /// than the data length. Callers compare against int.MaxValue before using the result.
            /// </summary>
            private int ReadBoundedInt(int offset, int count)
            {
                if (SourceData.Length <= offset + count)
                    return int.MaxValue;

                return ReadBigEndianFromBytes(SourceData, offset, count);
            }

            private int ReadUInt32At(int offset)
            {
                return ReadBoundedInt(offset, 4);
            }

            private int ReadUInt16At(int offset)
            {
                return ReadBoundedInt(offset, 2);
            }

            /// <summary>
            /// Converts an unsigned 16-bit value to signed, e.g. 0xFFFE becomes 65534 - 65536 = -2.
            /// The out-of-range marker is passed through unchanged.
            /// </summary>
            private int ReadInt16At(int offset)
            {
                int value = ReadUInt16At(offset);
                if (value != int.MaxValue && value > 0x7FFF)
                    value -= 0x10000;
                return value;
            }

            /// <summary>
            /// Skips the 6-byte subtable header, then copies up to 256 one-byte glyph indices into
            /// glyphMap. The count is cut short when the data ends early.
            /// </summary>
            private void ApplyByteEncodingTable(int offset)
            {
                offset += 6;

                for (int i = 0, j = Math.Min(256, SourceData.Length - offset); i < j; i++)
                    glyphMap[i] = SourceData[offset + i] & 0xff;
            }

            /// <summary>
            /// Format 4 layout after the 6-byte header: count is twice the segment count. End codes
            /// start 8 bytes later, start codes follow a 2-byte pad, then deltas and range offsets
            /// follow, each array count bytes long. That is why i steps by 2.
            /// </summary>
            private void ApplySegmentTable(int offset)
            {
                offset += 6;

                int count = ReadUInt16At(offset);
                if (count == int.MaxValue)
                    return;
                int endCodes = offset + 8;
                int startCodes = endCodes + count + 2;
                int deltas = startCodes + count;
                int rangeOffsets = deltas + count;

                for (int i = 0; i < count; i += 2)
                {
                    int startOffset = startCodes + i;
                    int endOffset = endCodes + i;
                    int deltaOffset = deltas + i;
                    int rangeOffset = rangeOffsets + i;

                    int startCode = ReadUInt16At(startOffset);
                    int endCode = ReadUInt16At(endOffset);
                    int delta = ReadUInt16At(deltaOffset);
                    int range = ReadUInt16At(rangeOffset);
                    if (endCode == int.MaxValue)
                        continue;
                    // Caps the segment end so j never indexes past glyphMap. The usual 0xFFFF end
                    // segment is mapped only up to 0xFFFE.
                    endCode = Math.Min(endCode, 0xFFFE);

                    if (range == 0) // delta mapping
                    {
                        for (int j = startCode; j <= endCode; j++)
                            glyphMap[j] = (delta + j) & 0xffff;
                    }
                    else // glyph index array
                    {
                        // A non-zero range offset is relative to its own position in the
                        // range-offset array. Starting 2 bytes early lets the pre-increment in the
                        // loop read the first glyph at rangeOffset + range.
                        int glyphOffset = rangeOffset + range - 2;
                        for (int j = startCode; j <= endCode; j++)
                        {
                            int glyph = ReadUInt16At(glyphOffset += 2);
                            // Glyph 0 and the out-of-range marker are stored as they are. Other
                            // glyphs get the delta added modulo 65536.
                            glyphMap[j] = glyph == 0 || glyph == int.MaxValue ? glyph : (glyph + delta) & 0xffff;
                        }
                    }
                }
            }

            /// <summary>
            /// Format 6: after the 6-byte header come the first code, the entry count and then
            /// count 16-bit glyph indices. Codes past the end of glyphMap are dropped.
            /// </summary>
            private void ApplyTrimmedTable(int offset)
            {
                offset += 6;

                int firstCode = ReadUInt16At(offset);
                int count = ReadUInt16At(offset + 2);
                if (firstCode == int.MaxValue || count == int.MaxValue)
                    return;

                int end = Math.Min(glyphMap.Length, firstCode + count);
                int glyphOffset = offset + 2;
                for (int i = firstCode; i < end; i++)
                    glyphMap[i] = ReadUInt16At(glyphOffset += 2);
            }

            /// <summary>
            /// Format 12 keeps its group count 12 bytes into the subtable. Each group is 12 bytes
            /// holding a start code, an end code and a starting glyph. Consecutive codes get
            /// consecutive glyphs, e.g. a group 0x41–0x43 starting at glyph 10 maps to 10, 11, 12.
            /// Group counts outside 0–1000000 stop parsing.
            /// </summary>
            private void ApplyGroupTable(int offset)
            {
                offset += 12;

                int groupCount = ReadUInt32At(offset);
                if (!MathUtil.IsInRange(0, groupCount, 1000000))
                    return;
                for (int i = 0; i < groupCount; i++)
                {
                    int groupOffset = offset + 4 + i * 12;
                    int startCode = ReadUInt32At(groupOffset);
                    int endCode = ReadUInt32At(groupOffset + 4);
                    int glyph = ReadUInt32At(groupOffset + 8);
                    if (startCode == int.MaxValue || endCode == int.MaxValue || glyph == int.MaxValue)
                        continue;
                    endCode = Math.Min(endCode, 0xFFFE);

                    for (int j = startCode; j <= endCode; j++)
                        glyphMap[j] = glyph++;
                }
            }

            /// <summary>
            /// Dispatches on the 16-bit format number. Formats other than 0, 4, 6 and 12, and an
            /// unreadable format, leave glyphMap unchanged.
            /// </summary>
            private void ApplyCmapSubtable(int offset)
            {
                int format = ReadUInt16At(offset);
                switch (format)
                {
                    case 0: ApplyByteEncodingTable(offset); break;
                    case 4: ApplySegmentTable(offset); break;
                    case 6: ApplyTrimmedTable(offset); break;
                    case 12: ApplyGroupTable(offset); break;
                }
            }

            /// <summary>
            /// Fills TableEntries from the table directory. When the file starts with the
            /// collection tag, the face index picks an entry from the offset list at byte 12. An
            /// index beyond the font count falls back to face 0. An offset outside [4, length - 4]
            /// stops parsing with no tables recorded.
            /// </summary>
            private void ParseCmapDirectory(int index)
            {
                int directoryOffset = 0;

                // Select the font within a collection
                if (ReadUInt32At(0) == ReadTagInt(StringTable.GetMessage(31284)))
                {
                    int fontCount = ReadUInt32At(8);
                    if (index >= fontCount)
                        index = 0;

                    directoryOffset = 12 + index * 4;
                    if (!MathUtil.IsInRange(4, directoryOffset = ReadUInt32At(directoryOffset), SourceData.Length - 4))
                        return;
                }

                // Read table directory
                int version = ReadUInt32At(directoryOffset);
                // Only the two directory version tags are accepted. Any other value leaves
                // TableEntries empty.
                if (version == ReadTagInt(StringTable.GetMessage(22057)) ||
                    version == ReadTagInt(StringTable.GetMessage(31293)))
                {
                    int tableCount = ReadUInt16At(directoryOffset + 4);
                    if (!MathUtil.IsInRange(0, tableCount, 1000))
                        return;
                    for (int i = 0; i < tableCount; i++)
                    {
                        // Directory entries are 16 bytes each, starting 12 bytes into the
                        // directory: tag, checksum, offset and length.
                        int entryOffset = directoryOffset + 12 + i * 16;
                        int tag = ReadUInt32At(entryOffset);

                        TableRecord record;

                        record.Checksum = ReadUInt32At(entryOffset + 4);
                        record.Offset = ReadUInt32At(entryOffset + 8);
                        record.Length = ReadUInt32At(entryOffset + 12);
                        // Skips records that point outside the file or have a non-positive or
                        // unreadable length. Later reads can then rely on each stored record's
                        // offset falling inside SourceData.
                        if (!MathUtil.IsInRange(0, record.Offset, SourceData.Length) ||
                            record.Length <= 0 || record.Length == int.MaxValue)
                            continue;

                        TableEntries[tag] = record;
                    }
                }
            }
        }
    }
}
