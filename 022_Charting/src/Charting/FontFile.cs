/*
 * Builds a smaller TrueType-style font that keeps only the glyphs in use. ExpandGlyphSet collects
 * the used glyphs plus glyph 0 and the parts of composite glyphs (through AddGlyph). ReadGlyphData
 * then rebuilds the glyph-data and offset tables for that set. BuildFont writes the sfnt header
 * and table directory, copies each required table from SourceData unchanged, and appends the two
 * rebuilt tables. Offsets, lengths and checksums are written big-endian, and each table is padded
 * to four bytes.
 */
using System;
using System.Collections.Generic;


namespace Charting
{
  internal partial class PathWriter
  {
    
    internal partial class FontFile
    {

      /// <summary>
      /// Both rebuilt tables are always counted, so tableCount starts at 2. The buffer is 12 header
      /// bytes, plus 16 directory bytes per table, plus every table's padded length.
      /// </summary>
      private byte[] BuildFont(int[] usedGlyphs, int maxGlyph)
      {
        
        byte[] glyfTable, locaTable;

        ReadGlyphData
          (ExpandGlyphSet(usedGlyphs, maxGlyph),
           out glyfTable, out locaTable);

        int tableCount = 2;
        int totalSize = PadToFourBytes(glyfTable.Length) +
          PadToFourBytes(locaTable.Length);


        int tagIndex;
        for (tagIndex = 0;
            tagIndex < RequiredTags.Length;
            tagIndex++)
        {
          TableRecord record;

          if (TableEntries.TryGetValue(ReadTagInt(
            RequiredTags[tagIndex]
            ), out record))
          {
            // This test must match the ones in the directory and copy loops below, or the offsets
            // written would not line up with the copied data.
            if (record.Offset >= 0 &&
              record.Length >= 0)
            {
              tableCount++;
              totalSize += PadToFourBytes
                (record.Length);
            }
          }
        }


        byte[] font = new byte[totalSize + 12 + 16 * tableCount];

        MathUtil.Fill(font, (byte) 0x00);
        int offset = 0;
        offset = WriteUInt32(font, offset, 0x00010000);
        offset = WriteUInt16(font, offset, tableCount);

        int power;
        // These are the searchRange, entrySelector and rangeShift fields, based on the largest
        // power of two not above tableCount. For 11 tables the loop stops at power 3, which writes
        // 128, 3 and 48.
        for (power = 0; power < 24; power++)
          if ((1 << (power + 1)) > tableCount)
          {
            offset = WriteUInt16(font, offset,
              (1 << power) * 16);
            offset = WriteUInt16(font, offset, power);
            offset = WriteUInt16(font, offset,
              (tableCount - (1 << power)) * 16);
            break;
          }

        // Table data starts right after the directory. Offsets grow in the same order the copy
        // loops use: required tables first, then glyph data, then offsets.
        int dataOffset = 12 + 16 * tableCount;

        for (int entryIndex = 0; entryIndex < RequiredTags.Length;
          entryIndex++)
        {
          TableRecord record;

          if (TableEntries.TryGetValue(ReadTagInt(
            RequiredTags[entryIndex]
            ), out record))
          {
            if (record.Offset >= 0 &&
              record.Length >= 0)
            {
              offset = WriteUInt32
                (font, offset,
                  ReadTagInt(RequiredTags[entryIndex]));

              offset = WriteUInt32
                (font, offset,
                  record.Checksum);

              offset = WriteUInt32
                (font, offset, dataOffset);

              offset = WriteUInt32
                (font, offset,
                  record.Length);

              dataOffset += PadToFourBytes
                (record.Length);
            }
          }
        }

        // Directory entry for the rebuilt glyph-data table, tagged from a string-table message.
        // Its checksum is computed fresh, because its bytes differ from the source.
        offset = WriteUInt32
          (font, offset,
            ReadTagInt(StringTable.GetMessage(97465)));

        offset = WriteUInt32
          (font, offset, ComputeChecksum
            (glyfTable, 0, glyfTable.Length));

        offset = WriteUInt32
          (font, offset, dataOffset);

        offset = WriteUInt32
          (font, offset,
            glyfTable.Length);

        dataOffset += PadToFourBytes(glyfTable.Length);


        offset = WriteUInt32
          (font, offset,
            ReadTagInt(StringTable.GetMessage(97474)));

        offset = WriteUInt32
          (font, offset, ComputeChecksum
            (locaTable, 0, locaTable.Length));

        offset = WriteUInt32
          (font, offset, dataOffset);

        offset = WriteUInt32
          (font, offset,
            locaTable.Length);

        dataOffset += PadToFourBytes(locaTable.Length);


        for (int copyIndex = 0; copyIndex < RequiredTags.Length;
          copyIndex++)
        {
          TableRecord record;
          if (TableEntries.TryGetValue(ReadTagInt(
            RequiredTags[copyIndex]), out record))
          {
            if (record.Offset >= 0 &&
              record.Length >= 0)
            {
              // Source tables are copied byte for byte, and the zero-filled buffer supplies their
              // padding.
              System.Array.Copy(SourceData, record.Offset,
                font, offset,
                  record.Length);

              offset += PadToFourBytes
                (record.Length);
            }
          }
        }

        System.Array.Copy(glyfTable, 0, font, offset,
          glyfTable.Length);

        offset += PadToFourBytes(glyfTable.Length);

        System.Array.Copy(locaTable, 0, font, offset,
          locaTable.Length);

        offset += PadToFourBytes(locaTable.Length);

        return font;
      }

      /// <summary>
      /// The dictionary acts as a set, so glyphs reached more than once appear once. A slot in
      /// usedGlyphs counts as used when it is 0 or more. The slots from 1 to maxGlyph inclusive
      /// must exist. The result order is not defined, which is fine because ReadGlyphData sorts it.
      /// </summary>
      private int[] ExpandGlyphSet(int[] usedGlyphs, int maxGlyph)
      {
        Dictionary<int,int> glyphs = new Dictionary<int,int>();

        AddGlyph(0, glyphs);

        for (int glyph = 1; glyph <= maxGlyph; glyph++)
        {
          if (usedGlyphs[glyph] >= 0)
          {
            AddGlyph(glyph, glyphs);
          }
        }

        int[] result = new int[glyphs.Count];

        glyphs.Keys.CopyTo(result, 0);

        return result;
      }

      /// <summary>
      /// CompareTo orders entries by Modified alone, from oldest to newest.
      /// </summary>
      private class FontCacheEntry:IComparable<FontCacheEntry> {

        internal String Name;
        internal FontFile Owner;
        internal DateTime Created;
        internal DateTime Modified;

        internal DateTime Accessed;

        public int CompareTo(
          FontCacheEntry other)
        {
          return Modified.CompareTo(other.Modified);
        }

      }

      /// <summary>
      /// Offset and Length locate a table inside SourceData, and Checksum is copied into the
      /// directory as it is.
      /// </summary>
      private struct TableRecord
      {
        internal int Offset;
        internal int Length;
        internal int Checksum;
      }

      /// <summary>
      /// Only one level of components is added; the components are not themselves expanded.
      /// </summary>
      private void AddGlyph(int glyph, Dictionary<int,int> glyphs)
      {
        glyphs[glyph] = 1;

        int start = GetGlyphOffset(glyph);
        int end = GetGlyphOffset(glyph + 1);

        // An empty outline (no bytes between this offset and the next) has no components.
        if (start >= end)
          return;

        int contourCount = ReadInt16At(start);

        // A non-negative contour count marks a simple glyph. Only negative counts are read as
        // component lists.
        if (contourCount >= 0)
          return;

        // Skips the contour count and the four bounding-box values, 10 bytes in all.
        start += 10;

        while (true)
        {
          int flags = ReadUInt16At(start);
          int component = ReadUInt16At(start + 2);
          
          glyphs[component] = 1;

          if ((flags & 0x20) == 0)
            return;

          // Each record holds 2 flag bytes and 2 glyph bytes, plus 4 bytes of arguments when bit
          // 0x1 is set or 2 bytes when it is not. After that come an optional scale of 2, 4 or 8
          // bytes, chosen by bits 0x8, 0x40 and 0x80.
          start += (((flags & 0x0001) != 0) ? 8 : 6);

          if ((flags & 0x8) != 0)
            start += 2; 
          else if ((flags & 0x40) != 0)
            start += 4; 
          else if ((flags & 0x80) != 0)
            start += 8;
        }
      }

      /// <summary>
      /// Adds the data as big-endian 32-bit words and lets overflow wrap. A tail of 1 to 3 bytes is
      /// zero-padded to a full word, so a length of 6 adds one whole word plus a word made of bytes
      /// 4 and 5 followed by two zeros.
      /// </summary>
      private int ComputeChecksum(byte[] data, int start, int length)
      {
        int sum = 0;
        int wholeEnd = start + length / 4 * 4;
        int position;
        for (position = start; position < wholeEnd;
          position += 4)
          sum += ReadBigEndianFromBytes(data, position, 4);

        int remaining = start + length - wholeEnd;
        if (remaining > 0)
        {
          byte[] buffer = new byte[4];
          byte[] tail = buffer;
          for (int i = 0; i < remaining; i++)
            tail[i] = data[wholeEnd + i];
          sum += ReadBigEndianFromBytes(tail, 0, 4);
        }

        return sum;
      }

      private int WriteUInt16(byte[] buffer, int offset, int value)
      {
        buffer[offset++] = (byte) (value >> 8);
        buffer[offset++] = (byte) (value >> 0);
        return offset;
      }

      private int WriteUInt32(byte[] buffer, int offset, int value)
      {
        buffer[offset++] = (byte) (value >> 24);
        buffer[offset++] = (byte) (value >> 16);
        buffer[offset++] = (byte) (value >> 8);
        buffer[offset++] = (byte) (value >> 0);
        return offset;
      }

      private void ReadGlyphData(int[] glyphs, out byte[] glyfTable,
        out byte[] locaTable)
      {
        // sorted[0] is read with no check; ExpandGlyphSet always supplies glyph 0, so the array is
        // never empty.
        int[] sorted = (int[]) glyphs.Clone();
        System.Array.Sort(sorted);


        int[] glyphOffsets = new int[GlyphCount];

        int sortedIndex = 0;
        int nextGlyph = sorted[sortedIndex];
        int totalLength = 0;

        // Unused glyphs get zero length, so each one shares the next glyph's offset. If glyph 0 is
        // 12 bytes and glyph 3 is 20, the offsets run 0, 12, 12, 12, 32.
        for (int glyph = 0; glyph < GlyphCount; glyph++)
        {
          glyphOffsets[glyph] = totalLength;
          if (glyph == nextGlyph)
          {
            totalLength += GetGlyphOffset(glyph +1)-
              GetGlyphOffset(glyph);
            sortedIndex++;
            nextGlyph = (sortedIndex < sorted.Length) ?
              sorted[sortedIndex] : -1;
          }
        }

        glyfTable = new byte[totalLength];

        for (int i = 0; i < sorted.Length;
          i++)
        {
          int glyph = sorted[i];
          int sourceOffset = GetGlyphOffset(glyph);
          int targetOffset = glyphOffsets[glyph];
          int size = glyphOffsets[glyph + 1] - targetOffset;

          System.Array.Copy(SourceData, sourceOffset, glyfTable, targetOffset, size);
        }


        // With LongOffsets set, entries are written as 16-bit halved offsets; otherwise they are
        // 32-bit byte offsets.
        if (LongOffsets)
        {
          locaTable = new byte[glyphOffsets.Length * 2];

          for (int i = 0; i < glyphOffsets.Length; i++)
          {
            WriteUInt16(locaTable, i * 2, glyphOffsets[i] / 2);
          }
        }
        else
        {
          locaTable = new byte[glyphOffsets.Length * 4];

          for (int i = 0; i < glyphOffsets.Length; i++)
          {
            WriteUInt32(locaTable, i * 4, glyphOffsets[i]);
          }
        }

      }

    }

  }
}
