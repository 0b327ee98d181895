/*
 * Turns characters into glyph-index text for a font loaded by name and style, and records which
 * character each glyph came from in a 65536-slot table. MapChar fills that table one character at
 * a time, and ParseFrom then passes it to the font's EmbedFontProgram. So the table only holds
 * what MapChar has seen before ParseFrom runs.
 */
using System;

namespace Charting
{
  internal partial class PathWriter
  {

    private class CharMapEncoder:CmapFormat
    {

      private const int MaxCode = 0x7fffffff;
      private int FirstCode;
      private int Flags;
      /// <summary>
      /// Indexed by glyph number, each slot holds the character that produced it, or -1 if no
      /// character has.
      /// </summary>
      private int[] charMap = new int[65536];
      private FontFile subsetter;
        


      internal CharMapEncoder(int firstCode, String fontName,
        int fontStyle, int flags)
      {

        MathUtil.Fill(charMap, -1);

        FirstCode = firstCode;
        Flags = flags;


        subsetter = FontFile.GetFontFile(fontName, fontStyle);

      }

      internal override int GetFormatNumber()
      {
        return FirstCode;
      }
      internal override bool IsUnicode()
      {
        return (Flags & 0x2) != 0;
      }
      internal override bool IsDefaultFormat()
      {
        return (Flags & 0x1) != 0;
      }

      internal override void MapChar(
        TextBuilder builder, char character)
      {
        // A glyph index outside the table's range appends a fixed message instead of an index and
        // records nothing.
        int glyph = subsetter.GetGlyphIndex(character);

        if (0 > glyph || glyph >= charMap.Length)
        {
          builder.Append(StringTable.GetMessage(97519));
          return;
        }

        charMap[glyph] = character;

        builder.Append(glyph.ToString(StringTable.GetMessage(96681)));
      }

      internal bool HasCharMap()
      {
        if (subsetter != null)
          return subsetter.HasUsedGlyphs();

        return false;
      }
        
      internal override int ParseFrom(PathWriter writer)
      {
          return subsetter.EmbedFontProgram(writer, charMap);
      }

    }

  }
}
