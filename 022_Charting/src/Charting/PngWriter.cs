/*
 * Writes a PNG image, chunk by chunk, to a stream supplied by the caller. Each chunk is framed by
 * BeginChunk and EndChunk, and the checked byte writers between them feed the shared crc, while
 * the Raw writers go straight to the stream and skip the checksum. WriteHeader has to come first:
 * it writes the leading bytes and stores the width, height, depth, color type and interlace flag
 * that WritePixels reads. Pixel rows, each with a leading zero byte, flow into the nested
 * IdatBuffer, which deflates them and hands the result back to WriteChunk in blocks of up to 32768
 * bytes. Nothing here flushes or closes the stream.
 */
namespace Charting
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Class to create a PNG image
	/// </summary>

	internal class PngWriter
	{
		/// <summary>
		/// Every output byte reaches this stream through WriteRawByte or WriteRawBytes, and this
		/// class never closes it.
		/// </summary>
		private Stream stream;

		// Width of image
		private int width;
		// Height of image
		private int height;

		/// <summary>
		/// Bits per sample, as given to WriteHeader; the pixel writers use it to choose how samples
		/// are packed, and IdatBuffer switches its deflate strategy when it is below 8.
		/// </summary>
		private int bitDepth;

		// Color type
		private int colorType;

		// Can be Noninterlaced or Adam7Interlace
		private bool interlaceMethod;

		// Checksum of the current chunk
		private Crc32 crc = new Crc32();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="OutputStream">Filestream for output</param>
		internal PngWriter(Stream OutputStream)
		{
			stream = OutputStream;
		}

		/// <summary>
		/// Writes two raw 32-bit words, outside any checksum, ahead of the header chunk, so it must
		/// be the first call on a new writer. It then stores the geometry for WritePixels, maps
		/// interlace true to 1 and false to 0, and fixes compression and filter method at 0.
		/// </summary>
		internal void WriteHeader(int width, int height, int bitdepth, int colorType, bool interlace)
		{
			WriteRawInt32(-1991225785);
			WriteRawInt32(218765834);
			this.width = width;
			this.height = height;
			this.bitDepth = bitdepth;
			this.colorType = colorType;
			this.interlaceMethod = interlace;

			int Adam7Interlace = 0;
			if (interlaceMethod == false)
			{
				Adam7Interlace = 0;
			}
			else
				Adam7Interlace = 1;
			WriteHeader(width, height, bitdepth, colorType, 0, 0, Adam7Interlace);
		}

		/// <summary>
		/// The declared length of 13 must match the data exactly, because the length goes out
		/// before the data: two big-endian 32-bit values (8 bytes) followed by five single bytes.
		/// </summary>
		private void WriteHeader(int width, int height, int bitDepth, int colorType, int compressionMethod, int filterMethod, int interlaceMethod)
		{
			BeginChunk(1229472850, 13);
			WriteInt32(width);
			WriteInt32(height);
			WriteByte(bitDepth);
			WriteByte(colorType);
			WriteByte(compressionMethod);
			WriteByte(filterMethod);
			WriteByte(interlaceMethod);
			EndChunk();
		}

		/// <summary>
		/// Used to write the palette
		/// </summary>
		/// <param name="palette">Array of (32 bit Argb) palette colours</param>
		/// <param name="count">Number of colours in the palette</param>
		internal void WritePalette(int[] palette, int count)
		{
			// Each entry takes three bytes and its top byte is dropped, so 0xFF336699 gives 0x33,
			// 0x66, 0x99; count must not exceed palette.Length.
			byte[] samples = new byte[count * 3];
			int samples_idx = 0;

			// Convert 32 Int Argb to colour

			for (int i = 0; i < count; i++)
			{
				int sample = palette[i];
				samples[samples_idx++] = (byte)(sample >> 16);
				samples[samples_idx++] = (byte)(sample >> 8);
				samples[samples_idx++] = (byte)sample;
			}

			WriteChunk(1347179589, samples);
		}

		/// <summary>
		/// Used to write PNG image data
		/// </summary>
		/// <param name="samples_array">Array of (32 bit Argb) pixel data</param>
		/// <param name="compressionLevel">Compression level of the image data</param>
		internal void WritePixels(int[] samples_array, int compressionLevel)
		{
			// A single IdatBuffer serves every pass, so all rows form one compressed stream;
			// Finish must run last, or the tail of the deflate output never reaches the stream.
			IdatBuffer ColorProcessor = new IdatBuffer(this, 32768, compressionLevel);
			if (interlaceMethod == true)
			{
				for (int pass = 0; pass < 7; pass++)
				{
					// Each pass is a sub-image built from the start and step values in the Adam7
					// tables; a pass with no pixels returns at once in the row writer.
					WritePixels(ColorProcessor, samples_array, Adam7.x_start[pass], Adam7.y_start[pass], Adam7.x_increment[pass], Adam7.y_increment[pass]);
				}
			}
			else
			{
				WritePixels(ColorProcessor, samples_array, 0, 0, 1, 1);
			}

			ColorProcessor.Finish();
		}
		/// <summary>
		/// Used to write PNG image data
		/// </summary>
		/// <param name="samples_array">Array of (8 bit) pixel data</param>
		/// <param name="compressionLevel">Compression level of the image data</param>
		internal void WritePixels(byte[] samples_array, int compressionLevel)
		{
			// Follows the same flow as the int overload, for samples that are already one byte
			// each.
			IdatBuffer ColorProcessor = new IdatBuffer(this, 32768, compressionLevel);

			if (interlaceMethod == true)
			{
				for (int pass = 0; pass < 7; pass++)
				{
					WritePixels(ColorProcessor, samples_array, Adam7.x_start[pass], Adam7.y_start[pass], Adam7.x_increment[pass], Adam7.y_increment[pass]);
				}
			}
			else
			{
				WritePixels(ColorProcessor, samples_array, 0, 0, 1, 1);
			}

			ColorProcessor.Finish();
		}

		/// <summary>
		/// Writes one sub-image: every y_increment-th row from y_start and every x_increment-th
		/// column from x_start, read from array_Samples laid out as width*height values in row
		/// order. Each row goes to ColorRef as a 0 byte followed by the packed samples.
		/// </summary>
		private void WritePixels(IdatBuffer ColorRef, int[] array_Samples, int x_start, int y_start, int x_increment, int y_increment)
		{
			// When the start lies outside the image the pass is empty, and no rows are written,
			// not even filter bytes.
			if (x_start >= width || y_start >= height)
			{
				return;
			}

			// Number of pixels per output line
			int pixelsperline = (width - x_start + x_increment - 1) / x_increment;

			// Number of bytes per output line
			int bytesperline = pixelsperline;
			// The pixel count is a ceiling division: width 10, x_start 1 and step 2 give
			// (10-1+2-1)/2 = 5 pixels. Below 8 bits, several pixels share a byte, so at bitDepth 2
			// (4 per byte) 5 pixels need (5+3)/4 = 2 bytes.
			if (bitDepth < 8)
			{
				int pixelsperbyte = 8 / bitDepth;
				bytesperline = (pixelsperline + pixelsperbyte - 1) / pixelsperbyte;
			}
			else
			{
				// At 8 or 16 bits each sample takes bitDepth/8 bytes, multiplied by the samples
				// per pixel: 3 for type 2, 4 for type 6, 2 for type 4, and 1 otherwise. Five
				// type-6 pixels at 8 bits therefore need 20 bytes.
				bytesperline = bytesperline * (bitDepth / 8);
				switch (colorType)
				{
					case 2:
						bytesperline = bytesperline * 3;
						break;
					case 6:
						bytesperline = bytesperline * 4;
						break;
					case 4:
						bytesperline = bytesperline * 2;
						break;
				}
			}

			// Array for output line
			byte[] temp = new byte[bytesperline];

			// temp is allocated once and reused, and each row refills it from index 0.
			for (int endloop = y_start; endloop < height; endloop = endloop + y_increment)
			{
				// The loop starts at the row start plus the pass column offset and stops before
				// endloop*width+width, so it never runs into the next row.
				int startsample = (endloop * width) + x_start;
				int arraypos = 0;
				switch (colorType)
				{
					// Type 2 writes red, green and blue from bits 16-23, 8-15 and 0-7, and the top
					// byte is dropped.
					case 2:
						for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
						{
							int sample = array_Samples[sampleloop];
							temp[arraypos++] = (byte)(sample >> 16);
							temp[arraypos++] = (byte)(sample >> 8);
							temp[arraypos++] = (byte)(sample);
						}
						break;

					case 6:
						for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
						{
							int sample = array_Samples[sampleloop];
							temp[arraypos++] = (byte)(sample >> 16);
							temp[arraypos++] = (byte)(sample >> 8);
							temp[arraypos++] = (byte)(sample);
							// The fourth byte is the top byte inverted, so a top byte of 0 becomes
							// 255 and 255 becomes 0.
							temp[arraypos++] = (byte)((sample >> 24) ^ 255);
						}
						break;

					case 4:
						// For type 4 at 8 bits, the low byte is the gray value and bits 8-15,
						// inverted, give the second byte.
						if (bitDepth == 8)
						{
							for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
							{
								int sample = array_Samples[sampleloop];
								temp[arraypos++] = (byte)sample;
								temp[arraypos++] = (byte)((sample >> 8) ^ 255);
							}
						}
						else
						{
							// At 16 bits the low 16 bits give gray, written big-endian, and bits
							// 16-31 subtracted from 65535 give the second value. For example,
							// 0x0000ABCD writes AB CD FF FF.
							for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
							{
								int sample = array_Samples[sampleloop];
								temp[arraypos++] = (byte)(sample >> 8);
								temp[arraypos++] = (byte)sample;
								int opacity = (ushort.MaxValue - ((sample >> 16) & ushort.MaxValue));
								temp[arraypos++] = (byte)(opacity >> 8);
								temp[arraypos++] = (byte)opacity;
							}
						}
						break;
					case 0:
					case 3:
						// Types 0 and 3 take one sample per pixel: at 8 bits the low byte is
						// copied, and at 16 bits the low 16 bits are written big-endian.
						switch (bitDepth)
						{
							case 8:
								for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
								{
									temp[arraypos++] = (byte)array_Samples[sampleloop];
								}

								break;
							case 16:
								for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
								{
									int sample = array_Samples[sampleloop];
									temp[arraypos++] = (byte)(sample >> 8);
									temp[arraypos++] = (byte)sample;
								}

								break;

							default:
								// At sub-byte depths each value is masked to bitDepth bits and
								// shifted into cache, filling from the high bits, and cache is
								// stored once 8 bits have built up.
								int mask = (1 << bitDepth) - 1;
								int index = 0;
								byte cache = 0;

								for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
								{
									cache = (byte)(cache << bitDepth);
									cache |= (byte)(array_Samples[sampleloop] & mask);
									index = index + bitDepth;

									if (index >= 8)
									{
										temp[arraypos++] = (byte)cache;
										cache = 0;
										index = 0;
									}
								}

								// A partly filled last byte is shifted so that its pixels sit in
								// the high bits with zeros below. At 2 bits with 5 pixels, index
								// is 2, so the cache shifts left by 6.
								if (index > 0)
								{
									cache = (byte)(cache << (8 - index));
									temp[arraypos++] = (byte)cache;
								}
								break;
						}
						break;
				}

				// Each row begins with filter type 0, which means the row is stored unfiltered,
				// and this byte goes through the same deflate stream as the row data.
				ColorRef.WriteByte(0);
				ColorRef.Write(temp);
			}
		}
		/// <summary>
		/// Works like the int version but treats each byte as one sample per pixel: at 8 bits the
		/// bytes are copied, and smaller depths are packed with the same cache logic.
		/// </summary>
		private void WritePixels(IdatBuffer ColorRef, byte[] array_Samples, int x_start, int y_start, int x_increment, int y_increment)
		{
			if (x_start >= width || y_start >= height)
			{
				return;
			}

			int pixelsperline = (width - x_start + x_increment - 1) / x_increment;
			// These are the same ceiling divisions as above; at 8 bits pixelsperbyte is 1, so
			// bytesperline equals pixelsperline.
			int pixelsperbyte = 8 / bitDepth;
			int bytesperline = (pixelsperline + pixelsperbyte - 1) / pixelsperbyte;

			byte[] temp = new byte[bytesperline];

			for (int endloop = y_start; endloop < height; endloop = endloop + y_increment)
			{
				int startsample = (endloop * width) + x_start;
				int arraypos = 0;
				switch (bitDepth)
				{
					case 8:
						for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
						{
							temp[arraypos++] = array_Samples[sampleloop];
						}

						break;

					default:
						int mask = (1 << bitDepth) - 1;
						int index = 0;
						byte cache = 0;

						for (int sampleloop = startsample; sampleloop < (endloop * width + width); sampleloop = sampleloop + x_increment)
						{
							cache = (byte)(cache << bitDepth);
							cache |= (byte)(array_Samples[sampleloop] & mask);
							index = index + bitDepth;

							if (index >= 8)
							{
								temp[arraypos++] = (byte)cache;
								cache = 0;
								index = 0;
							}
						}

						if (index > 0)
						{
							cache = (byte)(cache << (8 - index));
							temp[arraypos++] = (byte)cache;
						}
						break;
				}
				ColorRef.WriteByte(0);
				ColorRef.Write(temp);
			}
		}

		/// <summary>
		/// Writes a chunk with no data, only the length 0, the type and the checksum, which is 12
		/// bytes in all.
		/// </summary>
		internal void WriteEnd()
		{
			WriteChunk(1229278788, null);
		}

		/// <summary>
		/// Writes a one-byte chunk holding the rendering intent exactly as given, with no range
		/// check.
		/// </summary>
		internal void WriteSrgb(int RenderingIntent)
		{
			BeginChunk(1934772034, 1);
			WriteByte(RenderingIntent);
			EndChunk();
		}

		/// <summary>
		/// The value is scaled by 100000 and rounded by adding 0.5 before truncation, so 0.45455
		/// becomes 45455.
		/// </summary>
		internal void WriteGamma(double Gamma)
		{
			BeginChunk(1732332865, 4);
			WriteInt32((int)(Gamma * 100000.0 + 0.5));
			EndChunk();
		}

		/// <summary>
		/// Each value is scaled and rounded as in WriteGamma and takes 4 bytes, giving 32; the
		/// order is white point, then red, green and blue, each as x then y.
		/// </summary>
		internal void WriteChromaticity(double wx, double wy, double rx, double ry, double gx, double gy, double bx, double by)
		{
			BeginChunk(1665684045, 32);
			WriteInt32((int)(wx * 100000.0 + 0.5));
			WriteInt32((int)(wy * 100000.0 + 0.5));
			WriteInt32((int)(rx * 100000.0 + 0.5));
			WriteInt32((int)(ry * 100000.0 + 0.5));
			WriteInt32((int)(gx * 100000.0 + 0.5));
			WriteInt32((int)(gy * 100000.0 + 0.5));
			WriteInt32((int)(bx * 100000.0 + 0.5));
			WriteInt32((int)(by * 100000.0 + 0.5));
			EndChunk();
		}

		/// <summary>
		/// Writes three chunks in a row: WriteSrgb with the given intent, then WriteGamma and
		/// WriteChromaticity with fixed constants.
		/// </summary>
		internal void WriteStandardColorSpace(int RenderingIntent)
		{
			WriteSrgb(RenderingIntent);
			WriteGamma(0.45455);
			WriteChromaticity(0.3127, 0.329, 0.64, 0.33, 0.3, 0.6, 0.15, 0.06);
		}

		// Write a compressed colour profile to png file
		internal void WriteIccProfile(string keyword, byte[] profile)
		{
			// The profile is compressed first so that the chunk length can include its compressed
			// size. The keyword is written one char per byte with no terminator, and the two zero
			// bytes after it account for the +2.
			profile = Compress(profile);
			int Len;
			if (keyword != null)
			{
				Len = keyword.Length;
			}
			else
				Len = 0;

			BeginChunk(1766015824, Len + profile.Length + 2);
			WriteBytes(keyword);
			WriteByte(0);
			WriteByte(0);

			WriteBytes(profile);
			EndChunk();
		}

		/// <summary>
		/// The four significant-bits writers share one chunk type and differ only in data length, 1
		/// to 4 bytes, one byte per value.
		/// </summary>
		internal void WriteSignificantBitsGray(int Gray)
		{
			BeginChunk(1933723988, 1);
			WriteByte(Gray);
			EndChunk();
		}

		internal void WriteSignificantBitsGrayAlpha(int Gray, int Alpha)
		{
			BeginChunk(1933723988, 2);
			WriteByte(Gray);
			WriteByte(Alpha);
			EndChunk();
		}

		internal void WriteSignificantBitsRgb(int Red, int Green, int Blue)
		{
			BeginChunk(1933723988, 3);
			WriteByte(Red);
			WriteByte(Green);
			WriteByte(Blue);
			EndChunk();
		}

		internal void WriteSignificantBitsRgba(int Red, int Green, int Blue, int Alpha)
		{
			BeginChunk(1933723988, 4);
			WriteByte(Red);
			WriteByte(Green);
			WriteByte(Blue);
			WriteByte(Alpha);
			EndChunk();
		}

		internal void WriteTransparency(byte[] Alphas)
		{
			BeginChunk(1951551059, Alphas.Length);
			WriteBytes(Alphas);
			EndChunk();
		}

		/// <summary>
		/// Each 8-bit channel becomes a two-byte field with a zero high byte, so 0x336699 gives 00
		/// 33 00 66 00 99.
		/// </summary>
		internal void WriteTransparentRgb(int Color)
		{
			BeginChunk(1951551059, 6);
			WriteTwo(Color >> 16 & 255);
			WriteTwo(Color >> 8 & 255);
			WriteTwo(Color & 255);
			EndChunk();
		}

		internal void WriteTransparentGray(int Gray)
		{
			BeginChunk(1951551059, 2);
			WriteTwo(Gray);
			EndChunk();
		}

		/// <summary>
		/// Each frequency takes two bytes, and values above 65535 keep only their low 16 bits.
		/// </summary>
		internal void WriteHistogram(int[] frequencies)
		{
			BeginChunk(1749635924, frequencies.Length * 2);
			for (int i = 0; i < frequencies.Length; i++)
			{
				WriteTwo(frequencies[i]);
			}

			EndChunk();
		}

		/// <summary>
		/// Used to write modification times into output file
		/// </summary>
		/// <param name="ModificationTime">Modification date and time</param>
		internal void WriteTime(DateTime ModificationTime)
		{
			// The year takes two bytes, then month, day, hour, minute and second take one byte
			// each, 7 in all; the DateTime is written exactly as passed in.
			BeginChunk(1950960965, 7);
			WriteTwo(ModificationTime.Year);
			WriteByte(ModificationTime.Month);
			WriteByte(ModificationTime.Day);
			WriteByte(ModificationTime.Hour);
			WriteByte(ModificationTime.Minute);
			WriteByte(ModificationTime.Second);
			EndChunk();
		}

		/// <summary>
		/// The background writers share one type and differ in length: 2 bytes for gray, 6 for RGB
		/// and 1 for a palette index.
		/// </summary>
		internal void WriteBackgroundGray(int Color)
		{
			BeginChunk(1649100612, 2);
			WriteTwo(Color);
			EndChunk();
		}

		internal void WriteBackgroundRgb(int Red, int Green, int Blue)
		{
			BeginChunk(1649100612, 6);
			WriteTwo(Red);
			WriteTwo(Green);
			WriteTwo(Blue);
			EndChunk();
		}

		internal void WriteBackgroundIndex(int index)
		{
			BeginChunk(1649100612, 1);
			WriteByte(index);
			EndChunk();
		}

		// Used to write text chunks
		internal void WriteText(string keyword, string text)
		{
			// LenFirst holds the chunk type, not a length. The length is keyword plus text plus 1
			// for the zero that WriteString appends; both strings go out one low byte per char,
			// and a null text adds nothing.
			int LenFirst = 1950701684;
			int LenSecond;
			if (keyword == null)
			{
				LenSecond = 0;
			}
			else
				LenSecond = keyword.Length;

			int LenThird;
			if (text != null)
			{
				LenThird = text.Length;
			}
			else
			{
				LenThird = 0;
			}

			BeginChunk(LenFirst, LenSecond + LenThird + 1);
			WriteString(keyword);
			WriteBytes(text);
			EndChunk();
		}

		// Used to write compressed text chunks
		internal void WriteCompressedText(string keyword, string text)
		{
			// StringToByte both narrows and deflates the text, so Len3 is the compressed size; the
			// +2 covers the keyword terminator and the zero method byte.
			byte[] compressedText = StringToByte(text);
			int Len = 2052348020;
			int Len2;
			if (keyword == null)
			{
				Len2 = 0;
			}
			else
				Len2 = keyword.Length;

			int Len3;
			if (compressedText != null)
			{
				Len3 = compressedText.Length;
			}
			else
				Len3 = 0;
			BeginChunk(Len, Len2 + Len3 + 2);
			WriteString(keyword);
			WriteByte(0);
			WriteBytes(compressedText);
			EndChunk();
		}

		// Used to write international text chunks, optionally compressed
		internal void WriteInternationalText(string keyword, string languageTag, string translatedKeyword, string text, bool compressFlag)
		{
			// The text is UTF-8 encoded and deflated only when compressFlag is set, so the length
			// uses the final byte count. The +3 covers the keyword terminator, the flag byte and
			// the method byte, and the two +1 terms cover the terminators after the language tag
			// and the translated keyword.
			byte[] textBytes = ToUtf8(text);
			if (compressFlag == true)
				textBytes = Compress(textBytes);
			byte[] translatedField = ToUtf8(translatedKeyword);
			int fieldLength = keyword == null ? 0 : keyword.Length;
			fieldLength += 3;
			fieldLength += (languageTag == null ? 0 : languageTag.Length) + 1;
			fieldLength += (translatedField == null ? 0 : translatedField.Length) + 1;
			fieldLength += textBytes == null ? 0 : textBytes.Length;

			BeginChunk(1767135348, fieldLength);
			WriteString(keyword);
			WriteByte(compressFlag ? 1 : 0);
			WriteByte(0);
			WriteString(languageTag);
			WriteBytes(translatedField);
			WriteByte(0);
			WriteBytes(textBytes);
			EndChunk();
		}

		// Used to write suggested palette chunks
		internal void WriteSuggestedPalette(string keyword, int[] colors, int[] frequencies)
		{
			// The length is the keyword, plus 2 for its terminator and the depth byte 8, plus 6
			// per color: R, G, B, the inverted top byte and a two-byte frequency. frequencies must
			// be at least as long as colors.
			BeginChunk(1934642260, (keyword == null ? 0 : keyword.Length) + 2 + colors.Length * 6);

			WriteString(keyword);
			WriteByte(8);
			for (int i = 0; i < colors.Length; i++)
			{
				int data = colors[i];
				WriteByte(data >> 16);
				WriteByte(data >> 8);
				WriteByte(data);
				WriteByte(data >> 24 ^ 255);
				WriteTwo(frequencies[i]);
			}

			EndChunk();
		}

		internal void WritePhysicalDimensions(int xPixelsPerUnit, int yPixelsPerUnit, int Unit)
		{
			// Two 4-byte densities followed by one unit byte, 9 bytes in all.
			BeginChunk(1883789683, 9);
			WriteInt32(xPixelsPerUnit);
			WriteInt32(yPixelsPerUnit);
			WriteByte(Unit);
			EndChunk();
		}

		// Used to actually write chunk to file
		private void WriteChunk(int type, byte[] data, int offset, int length)
		{
			// The length given to BeginChunk is written before the data and is not checked against
			// it.
			BeginChunk(type, length);
			WriteBytes(data, offset, length);
			EndChunk();
		}

		// Used to actually write chunk to file
		private void WriteChunk(int type, byte[] data)
		{
			// A null array becomes a zero-length chunk, because WriteBytes returns on length 0
			// before it touches the array.
			WriteChunk(type, data, 0, data == null ? 0 : data.Length);
		}

		// Compress data with deflate
		private byte[] Compress(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			// mem is read only after deflate.Close(), and MemoryStream.ToArray returns the
			// contents even from a closed stream.
			MemoryStream mem = new MemoryStream();
			DeflateWrapper deflate = new DeflateWrapper(mem);

			deflate.Write(data, 0, data.Length);
			deflate.Close();

			return mem.ToArray();
		}

		// Convert a string to single byte characters and compress them
		private byte[] StringToByte(string s)
		{
			if (s == null)
			{
				return null;
			}
			// Each char is cut to its low 8 bits, so values above 255 lose their high byte; the
			// result is then deflated, which means the caller receives compressed bytes.
			byte[] data = new byte[s.Length];
			int i = 0;
			while (i < s.Length)
			{
				data[i] = (byte)s[i];
				i++;
			}
			return Compress(data);
		}

		// Encode text as UTF-8 bytes
		private byte[] ToUtf8(string s)
		{
			if (s == null)
			{
				return null;
			}

			// A first pass counts the bytes so the array has the exact size: 1 for 0x01-0x7F, 2
			// for 0x80-0x7FF and for char 0, and 3 above 0x7FF. Each char is encoded separately,
			// so 0xE9 counts as 2.
			int ByteCount = 0;
			int i = 0;

			char c;
			while (i < s.Length)
			{
				c = s[i];
				if (c >= 0x1 && c <= 0x7F)
				{
					ByteCount = ByteCount + 1;
				}
				else if (c > 0x7FF)
				{
					ByteCount = ByteCount + 3;
				}
				else
				{
					ByteCount = ByteCount + 2;
				}
				i++;
			}

			// Create data buffer
			byte[] ba = new byte[ByteCount];

			int byteidx = 0;

			for (int j = 0; j < s.Length; j++)
			{
				char charactor = s[j];
				if (charactor >= 0x1 && charactor <= 0x7F)
				{
					ba[byteidx++] = (byte)charactor;
				}
				else if (charactor > 0x7FF)
				{
					// The three-byte form holds the top 4 bits, then two 6-bit groups each marked
					// with 0x80, so 0x20AC gives E2 82 AC.
					ba[byteidx++] = (byte)(0xE0 | ((charactor >> 12) & 0xF));
					ba[byteidx++] = (byte)(0x80 | ((charactor >> 6) & 0x3F));
					ba[byteidx++] = (byte)(0x80 | (charactor & 0x3F));
				}
				else
				{
					// The two-byte form turns 0xE9 into C3 A9; char 0 also lands here and becomes
					// C0 80.
					ba[byteidx++] = (byte)(0xC0 | ((charactor >> 6) & 0x1F));
					ba[byteidx++] = (byte)(0x80 | (charactor & 0x3F));
				}
			}

			return ba;
		}

		// Used to begin creating new chunk
		private void BeginChunk(int chunkType, int Length)
		{
			// The length goes out raw and before crc is reset, so the checksum covers the chunk
			// type and data but not the length.
			WriteRawInt32(Length);
			crc.Reset();
			WriteInt32(chunkType);
		}

		// Used to end creating new chunk
		private void EndChunk()
		{
			// The checksum covers everything written through the checked writers since BeginChunk,
			// and it is written raw so it does not feed back into crc.
			WriteRawInt32((int)crc.GetValue());
		}

		// Used to write integer
		private void WriteInt32(int b32)
		{
			// Writes big-endian, high byte first; WriteRawByte keeps only the low 8 bits of each
			// shifted value.
			WriteByte(b32 >> 24);
			WriteByte(b32 >> 16);
			WriteByte(b32 >> 8);
			WriteByte(b32);
		}

		// Used to write short
		private void WriteTwo(int b16)
		{
			WriteByte(b16 >> 8);
			WriteByte(b16);
		}

		// Used to write single byte
		private void WriteByte(int value)
		{
			// Updates crc before the byte goes out; anything outside a chunk's checksum must use
			// the Raw writers instead.
			crc.Update(value);
			WriteRawByte(value);
		}

		// Used to write an array of bytes
		private void WriteBytes(byte[] buffer, int offset, int length)
		{
			// On zero length the method returns before touching buffer, which lets a null array
			// reach here through WriteChunk.
			if (length == 0)
				return;

			crc.Update(buffer, offset, length);
			WriteRawBytes(buffer, offset, length);
		}

		// Used to write an array of bytes
		private void WriteBytes(byte[] buffer)
		{
			if (buffer == null)
			{
				return;
			}

			WriteBytes(buffer, 0, buffer.Length);
		}

		// Used to write a string as an array of bytes
		private void WriteBytes(string s)
		{
			if (s == null)
			{
				return;
			}

			int index = 0;
			while (index < s.Length)
			{
				// The char becomes an int, and WriteRawByte's cast keeps only its low 8 bits.
				WriteByte(s[index]);
				index++;
			}
		}

		// Used to write a string comprising an array of bytes ended by a Null byte
		private void WriteString(string s)
		{
			// Adds a zero terminator, so a null string writes just that single zero byte.
			WriteBytes(s);
			WriteByte(0);
		}

		// Used to write a big endian word without updating the checksum
		private void WriteRawInt16(int value)
		{
			WriteRawByte(value >> 8);
			WriteRawByte(value);
		}

		// Used to write a big endian double word without updating the checksum
		private void WriteRawInt32(int value)
		{
			WriteRawByte(value >> 24);
			WriteRawByte(value >> 16);
			WriteRawByte(value >> 8);
			WriteRawByte(value);
		}

		// Used to write a byte to output stream
		private void WriteRawByte(int value)
		{
			// The cast keeps the low 8 bits, so callers can pass shifted ints without masking them
			// first.
			stream.WriteByte((byte)value);
		}

		// Used to write a byte array to output stream
		private void WriteRawBytes(byte[] buffer, int offset, int length)
		{
			stream.Write(buffer, offset, length);
		}

		/// <summary>
		/// Rows sent through Write go into the deflater, and its output collects in buffer, which
		/// is emitted as a full chunk each time it fills and once more at Finish with whatever is
		/// left.
		/// </summary>
		private class IdatBuffer
		{
			internal PngWriter Owner;
			/// <summary>
			/// Holds the deflate state across every row and every pass of one WritePixels call.
			/// </summary>
			private CompressionOptions deflater;
			// Buffer of compressed data
			private byte[] buffer;
			// Number of bytes used in the buffer
			private int length;
			/// <summary>
			/// This one-element array is reused so that WriteByte can go through Write without
			/// allocating a new array per row.
			/// </summary>
			private byte[] singleByte = new byte[1];

			internal IdatBuffer(PngWriter owner, int bufferSize, int compressionLevel)
			{
				// Reference to main png file
				Owner = owner;
				// Initialize deflater
				deflater = new CompressionOptions();
				deflater.SetLevel(compressionLevel);
				this.buffer = new byte[bufferSize];
				this.length = 0;
				// Palette images and sub-byte depths get the filtered strategy, while all other
				// images keep the default.
				if (owner.colorType == 3 || owner.bitDepth < 8)
				{
					deflater.SetStrategy(DeflateStrategy.Filtered);
				}
			}

			internal void Write(byte[] array_temp)
			{
				if (array_temp == null)
				{
					return;
				}

				// Keeps draining compressed output until the deflater asks for more input, and
				// each drain may emit a chunk when buffer fills.
				deflater.SetInput(array_temp);

				while (!deflater.NeedsInput())
				{
					FlushCompressed();
				}
			}

			internal void WriteByte(int temp)
			{
				singleByte[0] = (byte)temp;
				Write(singleByte);
			}

			internal void Finish()
			{
				// Write whatever is in the buffer
				deflater.Finish();
				// Finish marks the end of input, and draining until IsFinished puts the final
				// deflate output into buffer before the last chunk goes out.
				while (!deflater.IsFinished())
				{
					FlushCompressed();
				}

				// Only a non-empty remainder is written, because a buffer that ended exactly full
				// was already sent by FlushCompressed.
				if (length > 0)
				{
					// Compressed data
					Owner.WriteChunk(1229209940, buffer, 0, length);
				}
			}

			/// <summary>
			/// Deflate fills the free tail of buffer starting at length; once buffer is full, all
			/// of it goes out as one chunk (32768 bytes for these callers) and length restarts at
			/// 0.
			/// </summary>
			private void FlushCompressed()
			{
				// Retrieve compressed data
				length = length + deflater.Deflate(buffer, length, buffer.Length - length);
				// Write buffer when it is full

				if (length >= buffer.Length)
				{
					Owner.WriteChunk(1229209940, buffer);
					length = 0;
				}
			}
		}
	}
}
