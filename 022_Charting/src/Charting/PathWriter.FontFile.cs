/*
 * Reads metrics, names and glyph locations out of the raw font bytes in SourceData and turns them
 * into the text objects that describe an embedded font. Tables are found by tag through
 * TableEntries, and every field is read at a fixed byte offset from a table's start.
 * ParseFontDirectory chooses a character-mapping subtable and sets isCidFont. EmbedFontProgram
 * needs glyphs, where an index holds a glyph value or a negative number when unused. It writes the
 * font data, a descriptor, a descendant object, an optional mapping stream and a top object, each
 * referencing the one written before it.
 */
using System;
using System.IO;
using System.Text;

namespace Charting
{
	internal partial class PathWriter
	{
		internal partial class FontFile
		{
			/// <summary>
			/// Records are 8 bytes from table offset 4: a 32-bit ID with the platform in the high
			/// 16 bits, as ReadNameString's shift shows, then a subtable offset relative to the
			/// table. A count outside what MathUtil.IsInRange accepts for 0 and 10000 stops parsing
			/// and leaves the mapping as it is.
			/// </summary>
			private void ParseFontDirectory()
			{
				TableRecord value;
				if (!TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(96112)), out value))
				{
					return;
				}
				int tableOffset = value.Offset;
				int count = ReadUInt16At(tableOffset + 2);
				if (!MathUtil.IsInRange(0, count, 10000))
				{
					return;
				}
				int macOffset = 0;
				int unicodeOffset = 0;
				for (int i = 0; i < count; i++)
				{
					int recordOffset = tableOffset + 4 + i * 8;
					int encoding = ReadUInt32At(recordOffset);
					int subtableOffset = ReadUInt32At(recordOffset + 4);
					// 196608 is platform 3 with encoding 0 and marks the font as CID, 196609 is
					// platform 3 with encoding 1, and 65536 is platform 1 with encoding 0. If two
					// records carry the same ID, the later offset wins.
					if (encoding == 196608)
					{
						isCidFont = true;
					}
					else if (encoding == 196609)
					{
						unicodeOffset = tableOffset + subtableOffset;
					}
					else if (encoding == 65536)
					{
						macOffset = tableOffset + subtableOffset;
					}
				}
				// A platform 3 encoding 1 subtable is preferred, and the platform 1 subtable is
				// used only without it. When neither is found, ApplyCmapSubtable is not called.
				if (unicodeOffset != 0)
				{
					this.ApplyCmapSubtable(unicodeOffset);
				}
				else if (macOffset != 0)
				{
					this.ApplyCmapSubtable(macOffset);
				}
			}

			/// <summary>
			/// Returns the first record matching nameId, where -1 for platformEncoding or
			/// languageId matches any value; it returns "" when the table or a match is missing.
			/// Records are 12 bytes from offset 6, and each string's start is the table offset plus
			/// the storage offset at +4 plus the record's own offset at +10.
			/// </summary>
			private string ReadNameString(int platformEncoding, int languageId, int nameId)
			{
				TableRecord value;
				if (!TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(5645)), out value))
				{
					return "";
				}
				int tableOffset = value.Offset;
				int count = ReadUInt16At(tableOffset + 2);
				int storageOffset = ReadUInt16At(tableOffset + 4);
				for (int i = 0; i < count; i++)
				{
					int recordOffset = i * 12 + tableOffset + 6;
					if (nameId != ReadUInt16At(recordOffset + 6) || (platformEncoding != -1 && platformEncoding != ReadUInt32At(recordOffset)) || (languageId != -1 && languageId != ReadUInt16At(recordOffset + 4)))
					{
						continue;
					}
					int length = ReadUInt16At(recordOffset + 8);
					int start = tableOffset + storageOffset + ReadUInt16At(recordOffset + 10);
					// A record whose bytes would run past SourceData is skipped and the search
					// goes on with the next record.
					if (start < 0 || start + length > SourceData.Length)
					{
						continue;
					}
					int platform = ReadUInt32At(recordOffset) >> 16;
					// Platforms 0 and 3 hold UTF-16 big-endian text. Other platforms are widened
					// one byte per char, so byte 0x41 becomes 'A'.
					if (platform == 0 || platform == 3)
					{
						return Encoding.BigEndianUnicode.GetString(SourceData, start, length);
					}
					char[] chars = new char[length];
					for (int j = 0; j < length; j++)
					{
						chars[j] = (char)SourceData[j + start];
					}
					return new string(chars);
				}
				return "";
			}

			/// <summary>
			/// Name ID 6 is tried first with the platform 1 ID and language 0, then with the
			/// platform 3 ID and language 1033. A fixed message string is returned when both come
			/// back empty.
			/// </summary>
			private string GetFontName()
			{
				string text = this.ReadNameString(65536, 0, 6);
				if (text.Length == 0)
				{
					text = this.ReadNameString(196609, 1033, 6);
				}
				if (text.Length != 0)
				{
					return text;
				}
				return StringTable.GetMessage(96121);
			}

			/// <summary>
			/// Any exception from reading the timestamp is swallowed and turned into
			/// defaultTimestamp.
			/// </summary>
			private static DateTime GetFileWriteTime(string path)
			{
				try
				{
					return File.GetLastWriteTime(path);
				}
				catch (Exception)
				{
					return defaultTimestamp;
				}
			}

			/// <summary>
			/// Reads a signed 16-bit font-unit value and scales it to a 1000-unit grid. For
			/// example, 1024 with unitsPerEm 2048 gives 500. A value equal to int.MaxValue is
			/// returned unscaled.
			/// </summary>
			private int GetScaledFileTime(int offset, int unitsPerEm)
			{
				int value = ReadInt16At(offset);
				if (value != int.MaxValue)
				{
					value = (int)MathUtil.Round((double)value * 1000.0 / (double)unitsPerEm);
				}
				return value;
			}

			internal bool HasUsedGlyphs()
			{
				checked
				{
					int last = glyphMap.Length - 1;
					for (int i = 0; i <= last; i++)
					{
						if (glyphMap[i] != 0)
						{
							return true;
						}
					}
					return false;
				}
			}

			/// <summary>
			/// The character's code indexes glyphMap, with 0 passed to MathUtil.GetOrDefault as the
			/// fallback.
			/// </summary>
			internal int GetGlyphIndex(char character)
			{
				return MathUtil.GetOrDefault(glyphMap, character, 0);
			}

			/// <summary>
			/// Lists each index from 1 to lastIndex whose glyph value is not negative, paired with
			/// that value, and returns -1 without adding an object when there are none. Index 0 is
			/// never written.
			/// </summary>
			private int WriteToUnicodeStream(PathWriter writer, int[] glyphs, int lastIndex)
			{
				int remaining = 0;
				for (int i = 1; i <= lastIndex; i++)
				{
					if (glyphs[i] >= 0)
					{
						remaining++;
					}
				}
				if (remaining <= 0)
				{
					return -1;
				}
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(StringTable.GetMessage(96146)).Append(StringTable.GetMessage(96221)).Append(StringTable.GetMessage(96250))
					.Append(StringTable.GetMessage(96271))
					.Append(StringTable.GetMessage(96302))
					.Append(StringTable.GetMessage(96345))
					.Append(StringTable.GetMessage(96378))
					.Append(StringTable.GetMessage(96407))
					.Append(StringTable.GetMessage(96422))
					.Append(StringTable.GetMessage(96491))
					.Append(StringTable.GetMessage(96524))
					.Append(StringTable.GetMessage(96569))
					.Append(StringTable.GetMessage(96596));
				// Entries go out in blocks of at most 100, each headed by its count, so 250
				// entries give blocks of 100, 100 and 50. Every block after the first closes the
				// previous one, and the marker written after the loop closes the last.
				int blockCount = 0;
				for (int j = 1; j <= lastIndex; j++)
				{
					if (blockCount == 0)
					{
						// Once every counted entry is written, the scan stops early instead of
						// running to lastIndex.
						if (remaining == 0)
						{
							break;
						}
						blockCount = Math.Min(100, remaining);
						remaining -= blockCount;
						if (j != 1)
						{
							stringBuilder.Append(StringTable.GetMessage(96633));
						}
						stringBuilder.Append(blockCount).Append(StringTable.GetMessage(96654));
					}
					if (glyphs[j] >= 0)
					{
						stringBuilder.Append('<').Append(j.ToString(StringTable.GetMessage(96681))).Append(StringTable.GetMessage(96686))
							.Append(glyphs[j].ToString(StringTable.GetMessage(96681)))
							.Append(StringTable.GetMessage(96693));
						blockCount--;
					}
				}
				stringBuilder.Append(StringTable.GetMessage(96633));
				stringBuilder.Append(StringTable.GetMessage(96698)).Append(StringTable.GetMessage(96715)).Append(StringTable.GetMessage(96808))
					.Append(StringTable.GetMessage(62024));
				return writer.AddObject(null, Encoding.UTF8.GetBytes(stringBuilder.ToString()));
			}

			/// <summary>
			/// Missing tables leave the defaults set below in place, such as a box of 0, -200,
			/// 1000, 1000 and a cap height of 750. lastIndex ends as the highest index with a
			/// non-negative value, or -1 when there is none.
			/// </summary>
			internal int EmbedFontProgram(PathWriter writer, int[] glyphs)
			{
				int xMin = 0;
				int yMin = -200;
				int xMax = 1000;
				int yMax = 1000;
				int ascent = 1000;
				int descent = -200;
				int capHeight = 750;
				int italicAngle = 0;
				bool isItalic = false;
				bool isFixedPitch = false;
				bool isEmbeddable = true;
				int lastIndex;
				for (lastIndex = glyphs.Length - 1; lastIndex >= 0; lastIndex--)
				{
					if (glyphs[lastIndex] >= 0)
					{
						break;
					}
				}
				bool found = TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(31302)), out TableRecord value);
				int headOffset = (!found) ? 0 : value.Offset;
				// Without the first table, 2048 units per em are assumed for every scaled value.
				int unitsPerEm = (headOffset == 0) ? 2048 : ReadUInt16At(headOffset + 18);
				found = TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(96817)), out value);
				int os2Offset = (!found) ? 0 : value.Offset;
				int os2Length = found ? value.Length : 0;
				found = TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(96826)), out value);
				int hheaOffset = (!found) ? 0 : value.Offset;
				found = TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(96835)), out value);
				int postOffset = (!found) ? 0 : value.Offset;
				if (headOffset != 0)
				{
					xMin = this.GetScaledFileTime(headOffset + 36, unitsPerEm);
					yMin = this.GetScaledFileTime(headOffset + 38, unitsPerEm);
					xMax = this.GetScaledFileTime(headOffset + 40, unitsPerEm);
					yMax = this.GetScaledFileTime(headOffset + 42, unitsPerEm);
				}
				// The length checks keep the fields at 68/70 and 88 inside the table.
				if (os2Length >= 72)
				{
					ascent = this.GetScaledFileTime(os2Offset + 68, unitsPerEm);
					descent = this.GetScaledFileTime(os2Offset + 70, unitsPerEm);
				}
				else if (hheaOffset != 0)
				{
					ascent = this.GetScaledFileTime(hheaOffset + 4, unitsPerEm);
					descent = this.GetScaledFileTime(hheaOffset + 6, unitsPerEm);
				}
				// Descent is forced negative, so a stored 200 becomes -200.
				if (descent > 0)
				{
					descent = -descent;
				}
				if (os2Length >= 90)
				{
					capHeight = this.GetScaledFileTime(os2Offset + 88, unitsPerEm);
				}
				if (postOffset != 0)
				{
					// The field is 16.16 fixed point. For example, -12 × 65536 read as an int
					// divides to an angle of -12.
					italicAngle = (int)MathUtil.Round((double)ReadUInt32At(postOffset + 4) / 65536.0);
				}
				else if (hheaOffset != 0)
				{
					double slopeRise = ReadInt16At(hheaOffset + 18);
					double slopeRun = ReadInt16At(hheaOffset + 20);
					// With no post-style table, the angle comes from the slope rise and run. A
					// rise of 1 with a run of 0 gives 0 degrees.
					italicAngle = -(int)MathUtil.Round(MathUtil.ToDegrees(Math.Atan2(slopeRun, slopeRise)));
				}
				if (headOffset != 0)
				{
					int macStyle = ReadUInt16At(headOffset + 44);
					isItalic = ((macStyle & 2) != 0);
				}
				if (postOffset != 0)
				{
					isFixedPitch = (ReadUInt32At(postOffset + 12) != 0);
				}
				if (os2Offset != 0)
				{
					// The font counts as not embeddable only when bits 1 to 3 of this field equal
					// exactly 2. In that case no font data object is written.
					isEmbeddable = ((ReadUInt16At(os2Offset + 8) & 14) != 2);
				}
				TextBuilder builder = new TextBuilder();
				int fontFileId = 0;
				if (isEmbeddable)
				{
					byte[] fontData = this.BuildFont(glyphs, lastIndex);
					builder.Clear().Append(StringTable.GetMessage(96844)).AppendNumber(fontData.Length);
					fontFileId = writer.AddObject(builder.ToString(), fontData);
				}
				int flags = 0;
				if (isFixedPitch)
				{
					flags |= 1;
				}
				if (isItalic)
				{
					flags |= 64;
				}
				// Exactly one of 4 or 32 is always set, depending on isCidFont, next to 1 for
				// fixed pitch and 64 for italic.
				flags |= (isCidFont ? 4 : 32);
				string fontFileEntry = "";
				if (fontFileId != 0)
				{
					fontFileEntry = builder.Clear().Append(StringTable.GetMessage(96861)).AppendReference(fontFileId).ToString();
				}
				string text = this.GetFontName();
				// Embedded fonts get six random letters from A to Z and a '+' before the name, for
				// example "QWERTY+Name". The seed comes from PathWriter.AllocateId.
				if (fontFileId != 0)
				{
					char[] tag = new char[6];
					Random random = new Random((int)PathWriter.AllocateId());
					for (int i = 0; i < tag.Length; i++)
					{
						tag[i] = (char)random.Next(65, 91);
					}
					text = new string(tag) + '+' + text;
				}
				builder.Clear().Append(StringTable.GetMessage(96882)).Append(StringTable.GetMessage(96923)).Append(StringTable.GetMessage(82292) + text).Append(StringTable.GetMessage(96942)).AppendNumber(flags)
					.Append(StringTable.GetMessage(96955))
					.AppendNumber(xMin)
					.AppendNumber(yMin)
					.AppendNumber(xMax)
					.AppendNumber(yMax)
					.Append(']')
					.Append(StringTable.GetMessage(96976))
					.AppendNumber(ascent)
					.Append(StringTable.GetMessage(96991))
					.AppendNumber(descent)
					.Append(StringTable.GetMessage(97008))
					.AppendNumber(capHeight)
					.Append(StringTable.GetMessage(97029))
					.AppendNumber(italicAngle)
					.Append(StringTable.GetMessage(97054))
					.Append(fontFileEntry);
				// The descriptor is added first so the descendant object can reference its ID.
				int descriptorId = writer.AddStringObject(builder.ToString());
				builder.Clear().Append(StringTable.GetMessage(97071)).Append(StringTable.GetMessage(97092)).Append(StringTable.GetMessage(97135)).Append(StringTable.GetMessage(82292) + text).Append(StringTable.GetMessage(97154)).AppendReference(descriptorId)
					.Append(StringTable.GetMessage(97185));
				found = TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(97323)), out value);
				int hmtxOffset = (!found) ? 0 : value.Offset;
				// Widths are listed only when both tables are present.
				if (hheaOffset != 0 && hmtxOffset != 0)
				{
					int metricCount = ReadUInt16At(hheaOffset + 34);
					builder.Append(StringTable.GetMessage(97332));
					for (int j = 0; j < glyphs.Length; j++)
					{
						if (glyphs[j] >= 0)
						{
							// The metric record is chosen by the index j itself, capped at the
							// last of metricCount records. Each record is 4 bytes, and a negative
							// scaled value wraps by adding 65536.
							int width = this.GetScaledFileTime(hmtxOffset + Math.Min(j, metricCount - 1) * 4, unitsPerEm);
							if (width < 0)
							{
								width += 65536;
							}
							// A width of exactly 1000 is left out of the list.
							if (width != 1000)
							{
								builder.Append(string.Concat(new object[]
								{
									"",
									j,
									StringTable.GetMessage(29898),
									width,
									StringTable.GetMessage(19902)
								}));
							}
						}
					}
					builder.Append(StringTable.GetMessage(19902));
				}
				int descendantId = writer.AddStringObject(builder.ToString());
				builder.Clear().Append(StringTable.GetMessage(97071)).Append(StringTable.GetMessage(97339)).Append(StringTable.GetMessage(97135)).Append(StringTable.GetMessage(82292) + text).Append(StringTable.GetMessage(97368)).Append(StringTable.GetMessage(97409)).AppendReference(descendantId)
					.Append(']');
				// The mapping stream entry is appended only when WriteToUnicodeStream added an
				// object.
				int toUnicodeId = this.WriteToUnicodeStream(writer, glyphs, lastIndex);
				if (toUnicodeId >= 0)
				{
					builder.Append(StringTable.GetMessage(97444)).AppendReference(toUnicodeId);
				}
				return writer.AddStringObject(builder.ToString());
			}

			/// <summary>
			/// Returns a byte offset into SourceData. On the first call it finds the glyph data
			/// table and the offset table and sets GlyphCount. If the second or third table is
			/// missing, or the second is under 52 bytes, it returns the glyph table's offset
			/// without setting GlyphCount, so the lookup runs again on the next call.
			/// </summary>
			private int GetGlyphOffset(int glyph)
			{
				if (GlyphCount == 0)
				{
					bool missing = !TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(97465)), out TableRecord value);
					if (missing)
					{
						return 0;
					}
					faceIndex = value.Offset;
					missing = !TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(31302)), out value);
					if (missing || value.Length < 52)
					{
						return faceIndex;
					}
					LongOffsets = (ReadUInt16At(value.Offset + 50) == 0);
					missing = !TableEntries.TryGetValue(ReadTagInt(StringTable.GetMessage(97474)), out value);
					if (missing)
					{
						return faceIndex;
					}
					locaOffset = value.Offset;
					// When LongOffsets is true, entries are 2 bytes; otherwise they are 4 bytes.
					GlyphCount = value.Length / ((!LongOffsets) ? 4 : 2);
				}
				checked
				{
					// Glyph g needs entry g + 1 to bound it, so only 0 to GlyphCount − 2 are
					// looked up, and other values return faceIndex. The checked block throws
					// OverflowException if an offset sum overflows.
					if (0 > glyph || glyph >= GlyphCount - 1)
					{
						return faceIndex;
					}
					if (LongOffsets)
					{
						// Two-byte entries store half the offset, so a stored 10 means byte 20
						// from faceIndex.
						return faceIndex + (int)ReadUInt16At(locaOffset + glyph * 2) * 2;
					}
					return faceIndex + ReadUInt32At(locaOffset + glyph * 4);
				}
			}

			/// <summary>
			/// Rounds up to a multiple of four, for example 5 becomes 8 and 8 stays 8.
			/// </summary>
			private int PadToFourBytes(int length)
			{
				return length + 3 & -4;
			}
		}
	}
}
