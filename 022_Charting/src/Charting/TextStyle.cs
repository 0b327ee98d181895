/*
 * Walks a string of chart label text token by token, applying inline style tags that begin with
 * "<*" as it goes, and tracks the font, colors, margins and baseline shift for the text that
 * follows. SetText must be called first to load the text and reset the cursor. NextToken then
 * returns one text element or run at a time, calling ParseTag to consume any tags in front of it.
 * Tags can save the current style on a linked stack through Previous and restore it later. Any
 * size change drops the cached Font, so GetFont reopens it on next use.
 */
using System;
namespace Charting
{
  internal class TextStyle : ICloneable
  {
    /// <summary>
    /// Head of a stack of saved styles. Each pushed copy keeps the Previous it had when cloned, so
    /// the chain links back through every earlier push.
    /// </summary>
    internal TextStyle Previous;
    /// <summary>
    /// The text being tokenized and the cursor into it. PopStyle leaves both untouched, so
    /// restoring a style never moves the read position.
    /// </summary>
    private string text;
    private int position;
    private string fontName;
    private int fontIndex;
    private double fontSize;
    private double fontHeight;
    /// <summary>
    /// Cached font handle. Null means GetFont must open it again from the name, index, size and
    /// height fields.
    /// </summary>
    internal ResourceNode Font;
    internal int ForeColor;
    internal int BackColor;
    internal int LeftMargin;
    internal int Depth;
    internal int TopMargin;
    internal int RightMargin;
    internal int BottomMargin;
    internal int BaselineShift;
    /// <summary>
    /// Set by NextToken once a character in the 1424 to 2303 range is read, and cleared only by
    /// SetText.
    /// </summary>
    internal bool Wrapped;
    internal TextStyle(string fontName, int fontIndex, double fontSize, double fontHeight, int depth)
    {
      this.Previous = null;
      this.fontName = fontName;
      this.fontIndex = fontIndex;
      this.fontSize = fontSize;
      this.fontHeight = fontHeight;
      this.Font = (ResourceNode)null;
      this.Depth = depth;
      this.ForeColor = -1;
      this.BackColor = -16777216;
      this.LeftMargin = 0;
      this.TopMargin = 0;
      this.RightMargin = 0;
      this.BottomMargin = 0;
      this.BaselineShift = 0;
      this.Wrapped = false;
    }

    /// <summary>
    /// A shallow copy, so the clone shares the Font reference and the text string with this
    /// instance.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    private void PushStyle()
    {
      this.Previous = (TextStyle) this.Clone();
    }

    /// <summary>
    /// Copies every style field back from the saved copy and unlinks it, leaving text, position and
    /// Wrapped as they are. With nothing pushed the call does nothing, so an unmatched restore tag
    /// is ignored.
    /// </summary>
    private void PopStyle()
    {
      if (this.Previous == null)
        return;
      this.fontName = this.Previous.fontName;
      this.fontIndex = this.Previous.fontIndex;
      this.fontSize = this.Previous.fontSize;
      this.fontHeight = this.Previous.fontHeight;
      this.Font = this.Previous.Font;
      this.ForeColor = this.Previous.ForeColor;
      this.BackColor = this.Previous.BackColor;
      this.LeftMargin = this.Previous.LeftMargin;
      this.Depth = this.Previous.Depth;
      this.TopMargin = this.Previous.TopMargin;
      this.RightMargin = this.Previous.RightMargin;
      this.BottomMargin = this.Previous.BottomMargin;
      this.BaselineShift = this.Previous.BaselineShift;
      this.Previous = this.Previous.Previous;
    }

    private int ShrinkFont()
    {
      // Cuts both size and height to two-thirds, rounding to whole numbers from 7 up and to halves
      // below that. For example, 15 becomes 10, and 9 becomes 6 (12 rounded, then halved).
      this.fontSize *= 0.6666666666666666;
      if (this.fontSize >= 7.0)
        this.fontSize = (double) (long) MathUtil.Round(this.fontSize);
      else
        this.fontSize = (double) (long) MathUtil.Round(this.fontSize * 2.0) / 2.0;
      this.fontHeight *= 0.6666666666666666;
      if (this.fontHeight >= 7.0)
        this.fontHeight = (double) (long) MathUtil.Round(this.fontHeight);
      else
        this.fontHeight = (double) (long) MathUtil.Round(this.fontHeight * 2.0) / 2.0;
      this.Font = (ResourceNode) null;
      // Returns the shift amount: 0.4 of the new size, or of the height when the size is zero or
      // less. A size of 10 gives 4.
      return (int) MathUtil.Round((this.fontSize <= 0.0 ? this.fontHeight : this.fontSize) * 0.4);
    }

    internal void SetText(string text)
    {
      this.text = text;
      this.position = 0;
      this.Wrapped = false;
    }

    internal string NextToken()
    {
      // Null signals the end of the text, and is also returned when no text has been set.
      if (this.text == null || this.position >= this.text.Length)
        return (string) null;
      // Consumes every tag directly ahead, so style changes apply before the returned token. A
      // text that ends in tags returns null afterward.
      while (this.position + 1 < this.text.Length && ('<' == this.text[this.position] && '*' == this.text[this.position + 1]))
        this.ParseTag();
      if (this.position >= this.text.Length)
        return (string) null;
      // Takes a whole text element, so surrogate pairs and combining sequences stay in one token.
      string s = System.Globalization.StringInfo.GetNextTextElement(this.text, this.position);
      // A break character is returned as a single char and advances the cursor by one.
      if (MathUtil.IsBreakChar(s))
        return this.text[this.position++].ToString();
      if (StringTable.GetMessage(29154) == s && this.position + 2 < this.text.Length && ('<' == this.text[this.position + 1] && '*' == this.text[this.position + 2]))
        ++this.position;
      this.position += s.Length;
      // A following char with code 3635 is attached to the current token rather than returned
      // alone.
      if (this.position < this.text.Length && (int) this.text[this.position] == 3635)
        s += this.text[this.position++];
      // When the token ends in the 1424 to 2303 range, the whole run of such characters is
      // gathered into this one token.
      if (MathUtil.InRange(1424, (int) s[s.Length - 1], 2303))
      {
        this.Wrapped = true;
        while (this.position < this.text.Length && MathUtil.InRange(1424, (int) this.text[this.position], 2303))
          s += this.text[this.position++];
      }
      return s;
    }

    internal ResourceNode GetFont(ChartDirector.DrawArea drawArea)
    {
      // Opens the font lazily and caches it. A size of zero or less yields null and leaves the
      // cache empty, so the next call tries again.
      if (this.Font == null)
        this.Font = this.fontSize <= 0.0 ? (ResourceNode) null : ResourceLoader.Open(drawArea.ResolveFontName(this.fontName), this.fontIndex, this.fontSize, this.fontHeight, 0.0);
      return this.Font;
    }

    private void ParseTag()
    {
      int start = this.position + 2;
      // A tag without its closing marker consumes the rest of the text; otherwise the cursor moves
      // two characters past the marker.
      int end = this.text.IndexOf(StringTable.GetMessage(28957), start);
      if (-1 == end)
        this.position = end = this.text.Length;
      else
        this.position = end + 2;
      AttributeReader reader = new AttributeReader(this.text.Substring(start, end - start));
      while (reader.Read())
      {
        // Keys match case-insensitively after trimming, and unknown keys are skipped.
        string key = reader.Name().Trim().ToLower();
        string value = reader.Value().Trim();
        // Both color values are parsed as hexadecimal.
        if (key.Equals(StringTable.GetMessage(29157)))
          this.ForeColor = MathUtil.ParseInt(value, 16);
        else if (key.Equals(StringTable.GetMessage(29168)))
          this.BackColor = MathUtil.ParseInt(value, 16);
        else if (key.Equals(StringTable.GetMessage(29183)))
        {
          // This key sets the size and zeroes the height, while the next two set only the size or
          // only the height. Each of the three drops the cached font.
          this.fontSize = MathUtil.ParseDouble(value);
          this.fontHeight = 0.0;
          this.Font = (ResourceNode) null;
        }
        else if (key.Equals(StringTable.GetMessage(25651)))
        {
          this.fontSize = MathUtil.ParseDouble(value);
          this.Font = (ResourceNode) null;
        }
        else if (key.Equals(StringTable.GetMessage(25640)))
        {
          this.fontHeight = MathUtil.ParseDouble(value);
          this.Font = (ResourceNode) null;
        }
        else if (key.Equals(StringTable.GetMessage(21108)))
        {
          // Saves the style before any change, even when the value is empty, so each such tag
          // pairs with one restore tag.
          this.PushStyle();
          if (value.Length > 0)
          {
            this.fontName = value;
            this.Font = (ResourceNode) null;
          }
        }
        else if (key.Equals(StringTable.GetMessage(29192)))
          this.PopStyle();
        else if (key.Equals(StringTable.GetMessage(29203)))
          this.LeftMargin = MathUtil.ParseInt(value, 0);
        else if (key.Equals(StringTable.GetMessage(29222)))
          this.TopMargin = MathUtil.ParseInt(value, 0);
        else if (key.Equals(StringTable.GetMessage(29237)))
          this.RightMargin = MathUtil.ParseInt(value, 0);
        else if (key.Equals(StringTable.GetMessage(29256)))
          this.BottomMargin = MathUtil.ParseInt(value, 0);
        else if (key.Equals(StringTable.GetMessage(29271)))
          this.BaselineShift = MathUtil.ParseInt(value, 0);
        else if (key.Equals(StringTable.GetMessage(29286)))
          this.BaselineShift = -this.ShrinkFont();
        else if (key.Equals(StringTable.GetMessage(29293)))
          this.BaselineShift = this.ShrinkFont();
      }
    }
  }
}
