/*
 * Splits a markup string into successive text segments, one per NextSegment call. Each segment
 * ends at a newline, at the end of the text or at one of a few recognized tags, and Terminator
 * records which of these ended it. The private position field is the cursor carried between calls,
 * so segments come back in order and null means the text is used up. When a segment ends at one of
 * two tag kinds, ParseAttributes first resets every style field to its default and then fills the
 * fields from that tag's attributes, so callers should read them right after the call that
 * returned the segment.
 */
using System;

namespace Charting
{
	internal class MarkupSegmentReader
	{
		internal const int ModeNone = 0;

		internal const int ModeFirst = 1;

		internal const int ModeSecond = 2;

		internal const int ModeThird = 3;

		internal const int ModeFourth = 4;

		internal const int ModeFifth = 5;

		internal const int ModeSixth = 6;

		internal int Margin;
		internal double Scale;
		internal int PaddingRight;
		internal int PaddingBottom;
		internal int PaddingLeft;
		internal int PaddingTop;
		internal string Caption;
		internal Alignment Justification;
		private string text;
		/// <summary>
		/// Index where the next NextSegment call starts scanning; every call leaves it at or after
		/// that call's start.
		/// </summary>
		private int position;
		internal int Spacing = 5;
		internal int LineHeight = -1;
		internal int MaxWidth = -1;
		internal int Baseline = -1;
		internal int Rise = -1;
		internal int Color = -16777216;
		internal int Shade = -1;
		internal double Opacity = 1.0;
		/// <summary>
		/// Set by NextSegment to show what ended the last segment: '\n' for a line break or one tag
		/// kind, '&lt;' and 'i' for the two attribute-bearing tags, and '&gt;' otherwise.
		/// </summary>
		internal char Terminator = '>';

		internal MarkupSegmentReader(string markup)
		{
			text = markup;
		}

		internal virtual string NextSegment()
		{
			// Reset on each call so that '>' is reported when the text runs out or a closing tag
			// ends the segment.
			Terminator = '>';
			int start = position;

			int end = position;
			while (text != null && text.Length > position)
			{
				end = text.IndexOf(StringTable.GetMessage(28952), position);

				// Matches preceded by '<' are skipped by searching again two characters later. The
				// end != start guard keeps a match at the segment start from being skipped, and it
				// stops the '<' check from reading before the start.
				for (; -1 != end && (end != start && text[end - 1] == '<'); end = text.IndexOf(StringTable.GetMessage(28952), end + 2))
				{
				}

				if (end == -1)
				{
					end = text.Length;
				}

				position = text.IndexOf('\n', position);

				// if there is no new line, set to the end of the string
				if (position == -1)
				{
					position = text.Length;
				}

				// No delimiter and no newline remain, so the rest of the text is the segment.
				if (text.Length == end && text.Length == position)
				{
					break;
				}

				// A newline at or before the delimiter ends the segment there. The newline is
				// consumed but not returned: for "ab\ncd" with no delimiter, end is 5 and position
				// is 2, so "ab" is returned and position becomes 3.
				if (end >= position)
				{
					int lineEnd = position;
					position = lineEnd + 1;
					end = lineEnd;
					Terminator = '\n';
					break;
				}

				// The cursor moves just past the two-character closing marker, or to the end of
				// the text if there is none.
				position = text.IndexOf(StringTable.GetMessage(28957), end);

				if (position == -1)
				{
					position = text.Length;
				}
				else
				{
					position += 2;
				}

				// The tag name is read after any whitespace that follows the two-character opener.
				int tagStart = MathUtil.SkipWhitespace(text, end + 2);

				if (-1 == tagStart)
				{
					position = end = text.Length;
					break;
				}

				if (text[tagStart] == '/' && (text.Length <= tagStart + 1 || StringTable.GetMessage(29304).IndexOf(text[tagStart + 1]) != -1))
				{
					break;
				}
				if (TagMatches(tagStart, StringTable.GetMessage(29313)))
				{
					Terminator = '\n';
					break;
				}

				// The attribute slice runs from the tag name up to position, which already lies
				// past the closing marker.
				if (TagMatches(tagStart, StringTable.GetMessage(29318)))
				{
					Terminator = '<';
					ParseAttributes(tagStart, position);
					break;
				}

				if (TagMatches(tagStart, StringTable.GetMessage(29329)))
				{
					Terminator = 'i';
					ParseAttributes(tagStart, position);
					break;
				}

				// continue to the next block
				end = position;
			}

			// Returns null once start has reached the end of the text, which tells the caller to
			// stop.
			if (text != null && start < text.Length)
			{
				return text.Substring(start, end - start);
			}
			return null;
		}

		private void ParseAttributes(int start, int end)
		{
			// Every field is reset first, so a tag that omits an attribute never keeps the value
			// from an earlier tag.
			Scale = 0.0;
			Spacing = 5;
			Margin = 0;
			Opacity = 1.0;
			Caption = null;
			LineHeight = -1;
			MaxWidth = -1;
			Baseline = -1;
			Rise = -1;
			Color = -16777216;
			Shade = -1;
			PaddingRight = 0;
			PaddingBottom = 0;
			PaddingLeft = 0;
			PaddingTop = 0;
			Justification = Alignment.Left;
			// A trailing "*>" pair is cut off the slice before the attributes are read.
			if (end - start > 1)
			{
				if (text[end - 2] == '*')
				{
					if (text[end - 1] == '>')
					{
						end -= 2;
					}
				}
			}
			string tag = text.Substring(start, end - start);
			AttributeReader reader = new AttributeReader(tag);
			while (reader.MoveNext())
			{
				string name = reader.GetName().Trim().ToLower();
				string value = reader.GetValue();
				if (name.Equals(StringTable.GetMessage(29336)))
				{
					Spacing = ParseMode(value);
				}
				else if (name.Equals(StringTable.GetMessage(29349)))
				{
					Margin = ParseMode(value);
				}
				else if (name.Equals(StringTable.GetMessage(29362)))
				{
					Scale = MathUtil.ParseDouble(value);
				}
				else if (name.Equals(StringTable.GetMessage(29373)))
				{
					Opacity = MathUtil.ParseDouble(value);
				}
				else if (name.Equals(StringTable.GetMessage(29329)))
				{
					Caption = value;
				}
				else if (name.Equals(StringTable.GetMessage(25640)))
				{
					LineHeight = MathUtil.ParseInt(value, 10);
				}
				else if (name.Equals(StringTable.GetMessage(25651)))
				{
					MaxWidth = MathUtil.ParseInt(value, 10);
				}
				else if (name.Equals(StringTable.GetMessage(29183)))
				{
					// This single attribute sets LineHeight and MaxWidth together.
					LineHeight = (MaxWidth = MathUtil.ParseInt(value, 10));
				}
				else if (name.Equals(StringTable.GetMessage(29396)))
				{
					Baseline = MathUtil.ParseInt(value, 10);
				}
				else if (name.Equals(StringTable.GetMessage(29413)))
				{
					Rise = MathUtil.ParseInt(value, 10);
				}
				else if (name.Equals(StringTable.GetMessage(29168)) || name.Equals(StringTable.GetMessage(29157)))
				{
					// Both attribute names set Color, which is parsed in base 16.
					Color = MathUtil.ParseInt(value, 16);
				}
				else if (name.Equals(StringTable.GetMessage(29430)))
				{
					Shade = MathUtil.ParseInt(value, 16);
				}
				else if (name.Equals(StringTable.GetMessage(29449)))
				{
					double[] numbers = ParseNumbers(value);
					if (MathUtil.GetLength(numbers) <= 1)
					{
						// One number sets all four paddings, and an empty list sets them to 0.
						// With two or more numbers the order is left, top, right, bottom, and
						// missing ones become 0: "1 2" gives left 1, top 2, right 0, bottom 0.
						PaddingLeft = (PaddingTop = (PaddingRight = (PaddingBottom = ((MathUtil.GetLength(numbers) == 1) ? ((int)MathUtil.Round(numbers[0])) : 0))));
					}
					else
					{
						PaddingLeft = (int)MathUtil.Round(numbers[0]);
						PaddingTop = (int)MathUtil.Round(numbers[1]);
						PaddingRight = ((numbers.Length > 2) ? ((int)MathUtil.Round(numbers[2])) : 0);
						PaddingBottom = ((numbers.Length > 3) ? ((int)MathUtil.Round(numbers[3])) : 0);
					}
				}
				else if (name.Equals(StringTable.GetMessage(29462)))
				{
					int align = MathUtil.ParseInt(value, 10);
					// Only the sign counts: 0 centers, any positive value aligns right and any
					// negative value aligns left.
					if (align == 0)
					{
						Justification = Alignment.Center;
					}
					else if (align > 0)
					{
						Justification = Alignment.Right;
					}
					else
					{
						Justification = Alignment.Left;
					}
				}
			}
			// When no baseline attribute was given, the baseline falls back to LineHeight, which
			// may itself still be -1.
			if (Baseline == -1)
			{
				Baseline = LineHeight;
			}
		}

		private bool TagMatches(int index, string tagName)
		{
			// The name is compared without regard to case. The character after it must be in the
			// looked-up separator set, unless the text ends there.
			if (string.Compare(text, index, tagName, 0, tagName.Length, ignoreCase: true) == 0)
			{
				if (text.Length > index + tagName.Length)
				{
					return StringTable.GetMessage(29469).IndexOf(text[index + tagName.Length]) != -1;
				}
				return true;
			}
			return false;
		}

		private bool StartsWithIgnoreCase(string value, string prefix)
		{
			return string.Compare(value, 0, prefix, 0, prefix.Length, ignoreCase: true) == 0;
		}

		private double[] ParseNumbers(string value)
		{
			if (MathUtil.IsBlank(value))
			{
				return new double[0];
			}
			// The value is split on single spaces. Parts that MathUtil.IsBlank reports as blank
			// are skipped, and the array is shortened to the count of numbers kept.
			string[] parts = value.Split(new char[1] { ' ' });
			double[] numbers = new double[parts.Length];
			int count = 0;
			for (int i = 0; i < parts.Length; i++)
			{
				if (!MathUtil.IsBlank(parts[i]))
				{
					numbers[count++] = MathUtil.ParseDouble(parts[i]);
				}
			}
			if (count < parts.Length)
			{
				double[] trimmed = new double[count];
				Array.Copy(numbers, 0, trimmed, 0, count);
				return trimmed;
			}
			return numbers;
		}

		private int ParseMode(string value)
		{
			// Prefixes are tried in order and the first match wins; two prefixes lead to 3 and two
			// lead to 4. Any value that matches none gives 0, and the results 0 to 6 equal the
			// values of the Mode constants.
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29480)))
			{
				return 1;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29487)))
			{
				return 2;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29500)))
			{
				return 3;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29513)))
			{
				return 3;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29526)))
			{
				return 4;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29545)))
			{
				return 4;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29564)))
			{
				return 0;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29581)))
			{
				return 5;
			}
			if (StartsWithIgnoreCase(value, StringTable.GetMessage(29590)))
			{
				return 6;
			}
			return 0;
		}
	}
}
