/*
 * Keeps a thread-shared map from a lowercased font family name plus a style number to a font file
 * path and face index, seeded with fixed entries by the static constructor. Lookups go through
 * TryLookupEntry, which falls back from a bold or italic style to nearer styles and reports which
 * style bits it could not match. On the first lookup miss, TryLookupAndScan scans the system font
 * directory once, reading each font file's tables with the nested big-endian reader and adding its
 * family names. Every access to the map and the scan flag is done while holding a lock on the type
 * object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
namespace Charting
{
	internal class FontRegistry
	{
		/// <summary>
		/// Reads big-endian integers and strings from a file through one reusable byte buffer and
		/// one reusable char buffer, which grow on demand.
		/// </summary>
		private class BigEndianReader
		{
			private Stream stream;

			private byte[] buffer = new byte[256];

			private char[] chars = new char[256];

			internal BigEndianReader(string path)
			{
				stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			}

			internal void Close()
			{
				stream.Dispose();
			}

			/// <summary>
			/// Grows the buffer to the next multiple of 256, e.g. count 300 gives (555 &gt;&gt; 8)
			/// &lt;&lt; 8 = 512. It throws if a single Read returns fewer bytes than asked, so
			/// callers never see a partly filled buffer.
			/// </summary>
			private void Fill(int count)
			{
				if (count > buffer.Length)
				{
					buffer = new byte[count + 255 >> 8 << 8];
				}
				if (count != stream.Read(buffer, 0, count))
				{
					throw new EndOfStreamException();
				}
			}

			internal int ReadUInt16()
			{
				Fill(2);
				return (int)buffer[0] << 8 | (int)buffer[1];
			}

			internal int ReadInt16()
			{
				int value = ReadUInt16();
				// Converts the unsigned value to two's complement, e.g. 65535 becomes -1.
				if (value <= 32767)
				{
					return value;
				}
				return value - 65536;
			}

			internal int ReadInt32()
			{
				Fill(4);
				return (int)buffer[0] << 24 | (int)buffer[1] << 16 | (int)buffer[2] << 8 | (int)buffer[3];
			}

			internal void Seek(int position)
			{
				stream.Position = position;
			}

			internal int GetPosition()
			{
				return (int)stream.Position;
			}

			internal string ReadEncodedString(int length)
			{
				Fill(length);
				return Encoding.GetEncoding(StringTable.GetMessage(95679)).GetString(buffer, 0, length);
			}

			internal string ReadUtf16String(int length)
			{
				Fill(length);
				// Each pair of bytes forms one char with the high byte first; with an odd length
				// the last byte is dropped, e.g. length 7 yields 3 chars.
				int count = length / 2;
				if (count > chars.Length)
				{
					chars = new char[count + 255 >> 8 << 8];
				}
				for (int i = 0; i < count; i++)
				{
					chars[i] = (char)((int)buffer[i << 1] << 8 | (int)buffer[(i << 1) + 1]);
				}
				return new string(chars, 0, count);
			}
		}

		/// <summary>
		/// Keys are name, separator, style; values are path, separator, face index, both joined
		/// with the same string-table separator.
		/// </summary>
		private static Dictionary<string, string> entries = new Dictionary<string, string>();

		/// <summary>
		/// Set once the system font directory has been scanned, so TryLookupAndScan scans at most
		/// once per process.
		/// </summary>
		private static bool scanned = false;

		internal static string BuildReport()
		{
			StringWriter stringWriter = new StringWriter();
			stringWriter.WriteLine(StringTable.GetMessage(30767));
			stringWriter.WriteLine(StringTable.GetMessage(30854) + DateTime.Now.ToString(StringTable.GetMessage(30889)));
			stringWriter.WriteLine(StringTable.GetMessage(30928) + Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.System)), StringTable.GetMessage(30740)));
			int count = 0;
			lock (typeof(FontRegistry))
			{
				stringWriter.WriteLine(StringTable.GetMessage(30997) + (scanned ? "" : StringTable.GetMessage(31014)) + StringTable.GetMessage(31023));
				stringWriter.WriteLine(StringTable.GetMessage(31074));
				// The count is taken inside the lock so it matches the entries written out.
				count = entries.Count;
				Dictionary<string, string>.KeyCollection keys = entries.Keys;
				foreach (string text in keys)
				{
					stringWriter.WriteLine(text + StringTable.GetMessage(100) + entries[text]);
				}
			}
			stringWriter.WriteLine(StringTable.GetMessage(31141) + count + StringTable.GetMessage(31164));
			stringWriter.WriteLine(StringTable.GetMessage(31181));
			return stringWriter.ToString();
		}

		internal static void ClearEntries()
		{
			lock (typeof(FontRegistry))
			{
				entries.Clear();
			}
		}

		/// <summary>
		/// A blank name is ignored and a blank path deletes the entry, so SetEntry serves both to
		/// add and to remove. A later call for the same name and style overwrites the earlier
		/// value.
		/// </summary>
		internal static void SetEntry(string path, int index, string name, int style)
		{
			if (path != null)
			{
				path = path.Trim();
			}
			if (name != null)
			{
				name = name.ToLower().Trim();
			}
			if (MathUtil.IsBlank(name))
			{
				return;
			}
			lock (typeof(FontRegistry))
			{
				if (MathUtil.IsBlank(path))
				{
					entries.Remove(name + StringTable.GetMessage(29895) + style);
					return;
				}
				entries[name + StringTable.GetMessage(29895) + style] = path + StringTable.GetMessage(29895) + index;
			}
		}

		internal static bool TryGetEntry(string name, int style, out string path, out int index)
		{
			path = null;
			index = 0;
			if (name != null)
			{
				name = name.ToLower().Trim();
			}
			if (MathUtil.IsBlank(name))
			{
				return false;
			}
			lock (typeof(FontRegistry))
			{
				if (!entries.TryGetValue(name + StringTable.GetMessage(29895) + style, out path))
				{
					return false;
				}
				// Splits on the last ':' so a path that itself contains ':' is still cut
				// correctly. If the part after it does not parse, index stays 0 but the path is
				// still cut.
				int separator = path.LastIndexOf(':');
				if (separator > 0)
				{
					try
					{
						index = int.Parse(path.Substring(separator + 1));
					}
					catch (Exception)
					{
					}
					path = path.Substring(0, separator);
				}
				return true;
			}
		}

		/// <summary>
		/// The scan runs while the lock is held, so concurrent callers wait for it rather than
		/// starting a second scan. A caller arriving after the flag is set gets false without
		/// retrying the lookup.
		/// </summary>
		internal static bool TryLookupAndScan(string name, int style, out string path, out int index, out int missingStyle)
		{
			if (TryLookupEntry(name, style, out path, out index, out missingStyle))
			{
				return true;
			}
			bool flag = false;
			lock (typeof(FontRegistry))
			{
				if (scanned)
				{
					return false;
				}
				scanned = true;
				flag = true;
				ScanSystemFonts();
			}
			if (!flag)
			{
				return false;
			}
			return TryLookupEntry(name, style, out path, out index, out missingStyle);
		}

		internal static bool TryLookupEntry(string name, int style, out string path, out int index, out int missingStyle)
		{
			path = null;
			index = 0;
			missingStyle = 0;
			if (name != null)
			{
				name = name.ToLower().Trim();
			}
			if (MathUtil.IsBlank(name))
			{
				return false;
			}
			// Only bit 0 and bit 1 of the style are kept, e.g. 7 becomes 3.
			style &= 3;
			if (TryGetEntry(name, style, out path, out index))
			{
				return true;
			}
			if (style == 0)
			{
				return false;
			}
			// For style 3 the order tried is 3, then 1 (missingStyle 2, italic lacking), then 2
			// (missingStyle 1, bold lacking), then 0 (missingStyle 3). For style 1 or 2 it tries
			// that style, then 0 with missingStyle equal to the style.
			if (style == 3)
			{
				missingStyle = 2;
				if (TryGetEntry(name, 1, out path, out index))
				{
					return true;
				}
				missingStyle = 1;
				if (TryGetEntry(name, 2, out path, out index))
				{
					return true;
				}
			}
			missingStyle = style;
			return TryGetEntry(name, 0, out path, out index);
		}

		/// <summary>
		/// Uses GDI+ to load the file, then registers each family at its position in the collection
		/// as the face index, under its US-English name. The style recorded is the first available
		/// one, checked in the order regular, bold, italic, bold-italic.
		/// </summary>
		private static void RegisterFontFile(string path)
		{
			PrivateFontCollection privateFontCollection = new PrivateFontCollection();
			try
			{
				privateFontCollection.AddFontFile(path);
			}
			catch (Exception)
			{
				return;
			}
			int index = 0;
			while (index < privateFontCollection.Families.Length)
			{
				FontFamily fontFamily = privateFontCollection.Families[index];
				int style = 0;
				if (fontFamily.IsStyleAvailable(FontStyle.Regular))
				{
					style = 0;
				}
				else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
				{
					style = 1;
				}
				else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
				{
					style = 2;
				}
				else if (fontFamily.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
				{
					style = 3;
				}
				SetEntry(path, index, fontFamily.GetName(1033), style);
				index++;
			}
			privateFontCollection.Dispose();
		}

		private static void ScanFontFile(string path)
		{
			BigEndianReader reader = new BigEndianReader(path);
			try
			{
				// A file without the collection header is read as a single font at offset 0, so it
				// yields face index 0.
				int[] offsets = new int[1];
				if (reader.ReadInt32() == MakeTag(StringTable.GetMessage(31284)))
				{
					// Skips the collection version field; the next value is the number of faces,
					// followed by one offset per face.
					reader.ReadInt32();
					offsets = new int[reader.ReadInt32()];
					for (int i = 0; i < offsets.Length; i++)
					{
						offsets[i] = reader.ReadInt32();
					}
				}
				for (int i = 0; i < offsets.Length; i++)
				{
					int style;
					string name = ReadFontName(reader, offsets[i], out style);
					if (!MathUtil.IsBlank(name))
					{
						SetEntry(path, i, name, style);
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}

		private static int MakeTag(string tag)
		{
			return (int)tag[0] << 24 | (int)tag[1] << 16 | (int)tag[2] << 8 | (int)tag[3];
		}

		private static string ReadFontName(BigEndianReader reader, int offset, out int style)
		{
			reader.Seek(offset);
			style = 0;
			int version = reader.ReadInt32();
			// The offset table holds a 4-byte version, then the table count. The table records
			// start 12 bytes in and take 16 bytes each: tag, checksum, offset and length.
			if (version == MakeTag(StringTable.GetMessage(22057)) || version == MakeTag(StringTable.GetMessage(31293)))
			{
				int tableCount = reader.ReadUInt16();
				// Rejects implausible table counts so a corrupt file does not cause a long loop of
				// reads.
				if (!MathUtil.IsInRange(0, tableCount, 1000))
				{
					return null;
				}
				int nameTag = MakeTag(StringTable.GetMessage(5645));
				int headTag = MakeTag(StringTable.GetMessage(31302));
				int nameOffset = 0;
				int headOffset = 0;
				for (int i = 0; i < tableCount; i++)
				{
					reader.Seek(offset + 12 + i * 16);
					int tag = reader.ReadInt32();
					if (tag == nameTag)
					{
						int checksum = reader.ReadInt32();
						nameOffset = reader.ReadInt32();
					}
					else if (tag == headTag)
					{
						int checksum = reader.ReadInt32();
						headOffset = reader.ReadInt32();
					}
					// Stops as soon as both tables are found; an offset of 0 means a table was not
					// found.
					if (nameOffset > 0 && headOffset > 0)
					{
						break;
					}
				}
				style = ((headOffset > 0) ? ReadMacStyle(reader, headOffset) : 0);
				if (nameOffset <= 0)
				{
					return null;
				}
				return ReadNameTable(reader, nameOffset);
			}
			return null;
		}

		private static string ReadNameTable(BigEndianReader reader, int offset)
		{
			// Skips the 2-byte format field; then come the record count, the start of string
			// storage relative to the table, and 12-byte records.
			reader.Seek(offset + 2);
			int count = reader.ReadUInt16();
			int stringOffset = reader.ReadUInt16();
			string text = null;
			for (int i = 0; i < count; i++)
			{
				int platformId = reader.ReadUInt16();
				int encodingId = reader.ReadUInt16();
				int languageId = reader.ReadUInt16();
				int nameId = reader.ReadUInt16();
				int length = reader.ReadUInt16();
				int recordOffset = reader.ReadUInt16();
				if (nameId != 1)
				{
					continue;
				}
				// Only family-name records (name ID 1) are used. A Windows US-English record ends
				// the search at once; a Mac Roman English one is kept, but reading resumes at the
				// saved position in case a Windows record follows.
				if (platformId == 3 && languageId == 1033 || platformId == 1 && languageId == 0)
				{
					int position = reader.GetPosition();
					reader.Seek(offset + stringOffset + recordOffset);
					text = ((platformId == 0 || (platformId == 2 && encodingId == 1) || platformId == 3) ? reader.ReadUtf16String(length) : reader.ReadEncodedString(length));
					if (platformId == 3 && languageId == 1033)
					{
						break;
					}
					reader.Seek(position);
				}
			}
			return text;
		}

		/// <summary>
		/// Reads the style flags field 44 bytes into the head table; its bit 0 and bit 1 line up
		/// with the bold and italic bits used by the style numbers here.
		/// </summary>
		private static int ReadMacStyle(BigEndianReader reader, int offset)
		{
			reader.Seek(offset + 44);
			return reader.ReadUInt16();
		}

		private static void ScanDirectory(string directory)
		{
			if (!Directory.Exists(directory))
			{
				return;
			}
			string[] files = Directory.GetFiles(directory);
			if (files == null)
			{
				return;
			}
			foreach (string text in files)
			{
				// Only files whose names end in one of three string-table suffixes are read,
				// compared without regard to case.
				if (!text.EndsWith(StringTable.GetMessage(31311), StringComparison.OrdinalIgnoreCase) && !text.EndsWith(StringTable.GetMessage(31320), StringComparison.OrdinalIgnoreCase) && !text.EndsWith(StringTable.GetMessage(31329), StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				try
				{
					ScanFontFile(text);
				}
				catch (Exception)
				{
				}
			}
		}

		private static void ScanSystemFonts()
		{
			string text = null;
			try
			{
				// The directory is the parent of the system folder combined with a name from the
				// string table; if getting that path fails, nothing is scanned.
				text = Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.System)), StringTable.GetMessage(30740));
			}
			catch (Exception)
			{
				text = null;
			}
			if (text != null)
			{
				ScanDirectory(text);
			}
		}

		/// <summary>
		/// Seeds sixteen entries: four family names, each with styles 0 to 3, all with face index
		/// 0. Scanned files can later overwrite them.
		/// </summary>
		static FontRegistry()
		{
			SetEntry(StringTable.GetMessage(29930), 0, StringTable.GetMessage(21130), 0);
			SetEntry(StringTable.GetMessage(29949), 0, StringTable.GetMessage(21130), 1);
			SetEntry(StringTable.GetMessage(29972), 0, StringTable.GetMessage(21130), 2);
			SetEntry(StringTable.GetMessage(29993), 0, StringTable.GetMessage(21130), 3);
			SetEntry(StringTable.GetMessage(30114), 0, StringTable.GetMessage(30039), 0);
			SetEntry(StringTable.GetMessage(30070), 0, StringTable.GetMessage(30039), 1);
			SetEntry(StringTable.GetMessage(30093), 0, StringTable.GetMessage(30039), 2);
			SetEntry(StringTable.GetMessage(30016), 0, StringTable.GetMessage(30039), 3);
			SetEntry(StringTable.GetMessage(30217), 0, StringTable.GetMessage(30154), 0);
			SetEntry(StringTable.GetMessage(30177), 0, StringTable.GetMessage(30154), 1);
			SetEntry(StringTable.GetMessage(30198), 0, StringTable.GetMessage(30154), 2);
			SetEntry(StringTable.GetMessage(30133), 0, StringTable.GetMessage(30154), 3);
			SetEntry(StringTable.GetMessage(31338), 0, StringTable.GetMessage(31361), 0);
			SetEntry(StringTable.GetMessage(31376), 0, StringTable.GetMessage(31361), 1);
			SetEntry(StringTable.GetMessage(31401), 0, StringTable.GetMessage(31361), 2);
			SetEntry(StringTable.GetMessage(31426), 0, StringTable.GetMessage(31361), 3);
		}
	}
}
