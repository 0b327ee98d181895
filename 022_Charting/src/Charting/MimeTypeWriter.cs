/*
 * Stands in for a font by a name string rather than embedded glyph data. The constructor chooses
 * the name from the font name and style. MapChar writes each character as a one-byte code, and
 * ParseFrom writes a text object that carries that name.
 */
using System;



namespace Charting
{
  internal partial class PathWriter
  {

    private class MimeTypeWriter:CmapFormat
    {

      private int Rank;
      private String MimeType;


      internal MimeTypeWriter(int rank, String fontName, int style)
      {
        Rank = rank;
        MimeType = NormalizeMimeType(fontName, style);
      }

      /// <summary>
      /// The name is trimmed and lowercased, and the first matching substring test decides the
      /// result. Names that match no test fall back to the same base message the third branch uses,
      /// but without a style suffix.
      /// </summary>
      private String NormalizeMimeType(String fontName, int style)
      {
        String name = fontName.Trim().ToLower();

        if (name.IndexOf(StringTable.GetMessage(97528)) >= 0)
        {
          return StringTable.GetMessage(97539) +
            JoinParts(style, StringTable.GetMessage(58342), StringTable.GetMessage(58314));
        }

        if (name.IndexOf(StringTable.GetMessage(97550)) >= 0)
        {
          return StringTable.GetMessage(97565) +
            JoinParts(style, StringTable.GetMessage(58342), StringTable.GetMessage(97580));
        }

        if (name.IndexOf(StringTable.GetMessage(97595)) >= 0 ||
          name.IndexOf(StringTable.GetMessage(97614)) >= 0)
        {
          return StringTable.GetMessage(97625) +
            JoinParts(style, StringTable.GetMessage(58342), StringTable.GetMessage(97580));
        }

        if (name.IndexOf(StringTable.GetMessage(27022)) >= 0)
        {
          return StringTable.GetMessage(60918);
        }

        if (name.IndexOf(StringTable.GetMessage(97644)) >= 0)
        {
          return StringTable.GetMessage(97653);
        }

        return StringTable.GetMessage(97625);
      }

        
      /// <summary>
      /// Style bit 0x1 adds boldPart and bit 0x2 adds italicPart, in that order. A non-empty suffix
      /// gets a separator message in front, so style 3 gives separator, bold, italic, while style 0
      /// gives an empty string.
      /// </summary>
      private String JoinParts(int style, String boldPart,
        String italicPart)
      {
        String suffix = "";

        if ((style & 0x1) != 0)
          suffix += boldPart;
        if ((style & 0x2) != 0)
          suffix += italicPart;

        if (suffix.Length > 0)
          suffix = StringTable.GetMessage(268) + suffix;

        return suffix;
      }

      internal override int GetFormatNumber()
      {
        return Rank;
      }

      internal override void MapChar(TextBuilder builder, char character)
      {
        if (character >= 127)
        {
          // Characters from 127 up that fall outside 0xA0–0xFF are looked up in Cp1252Codes. A
          // match at position i becomes code 0x80 + i, so position 3 gives 0x83, and no match
          // gives 0.
          if (!MathUtil.InRange(0xa0, character, 0xff))
          {
            int index;
            for (index = 0; index < PathWriter.Cp1252Codes.Length;
              index++)
            {
              if (PathWriter.Cp1252Codes[index] == character)
                break;
            }
            character = (index >= PathWriter.Cp1252Codes.Length ? (char) 0 : (char) (index + 0x80));
          }
        }

        builder.Append(((int)character).ToString(StringTable.GetMessage(271)));
      }


      internal override int ParseFrom(PathWriter writer)
      {

        TextBuilder builder = new TextBuilder();

        builder
          .Begin()
          .AppendLine(StringTable.GetMessage(97071))
          .AppendLine(StringTable.GetMessage(97678))
          .AppendLine(StringTable.GetMessage(97135))
          .AppendLine(StringTable.GetMessage(82292) + MimeType)
          .AppendLine(StringTable.GetMessage(97707))
          .AppendLine(StringTable.GetMessage(97726));

        // The value returned is whatever AddStringObject returns for the new text object.
        return writer.AddStringObject(builder.ToString());
      }

    }

  }
}
