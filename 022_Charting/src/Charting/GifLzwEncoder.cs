using System;
using System.IO;
using System.Drawing;

namespace Charting {
	internal class GifLzwEncoder {
		private const int MaxBits = 12;
		private const int MaxCode = 4096;
		private const int HashSize = 5003;

		private Stream output;

		private int codeSize;
		private int maxCodeForSize;

		private int bitAccumulator = 0;
		private int bitCount = 0;

		private int packetLength;

		private int[] hashTable = new int[HashSize];
		private int[] codeTable = new int[HashSize];

		private byte[] packet = new byte[256];

		internal GifLzwEncoder(Stream stream) {
			output = stream;
		}

		// Write 8-bit value to output stream
		private void WriteByte(int value) {
			output.WriteByte((byte) value);
		}

		// Write 16-bit value to output stream, LSB first
		private void WriteShort(int value) {
			WriteByte(value & 0xff);
			WriteByte(value >> 8);
		}

		// Writes byte array to output stream 
		private void WriteBytes(byte[] buffer, int offset, int count) {
			output.Write(buffer, offset, count);
		}

		internal void WriteFrame(byte[] pixels, 
											int width, int height, 
											int[] palette, int paletteSize, 
											bool interlaced, int backgroundIndex, 
											int transparentIndex) {

			// Rounds the palette up to a power of two, at least 2: 16 entries gives colorBits 4, 5
			// gives 3 (table of 8), and 1 gives 1 (table of 2).
			paletteSize--;
			int colorBits = 1;
			while ((paletteSize >>= 1) > 0) {
				colorBits++;
			}
			paletteSize = 1 << colorBits;
			// header
			WriteByte(0x47); // GIF signature + version 87a or 89a
			WriteByte(0x49);
			WriteByte(0x46);

			WriteByte(0x38); 
			// Writes version 89a only when transparency is used, because the Graphics Control
			// Extension needs it. Otherwise the header says 87a.
			WriteByte(transparentIndex < 0 ? 0x37 : 0x39);
			WriteByte(0x61);

			// Logical Screen Descriptor

			WriteShort(width);
			WriteShort(height);

			int packedFields = 0x80; // global color table flag
			packedFields |= (colorBits - 1) << 4; // color resolution
			packedFields |= (colorBits - 1); // size of global color table
			WriteByte(packedFields);

			WriteByte(backgroundIndex);
			WriteByte(0); // pixel aspect ratio - assume 1:1

			// Global Color Table
			int index, color;
			// The palette must hold at least the rounded-up count of entries, or indexing throws.
			for (index = 0; index < paletteSize; index++) {
				color = palette[index];
				WriteByte((color >> 16) & 0xff);
				WriteByte((color >> 8) & 0xff);
				WriteByte(color & 0xff);
			}

			if (transparentIndex >= 0) {
				// Graphics Control Extension
				WriteByte(0x21);
				WriteByte(0xf9);
				WriteByte(0x04);
				// Sets the transparent-colour flag, with zero delay.
				WriteByte(0x01);
				WriteByte(0x00);
				WriteByte(0x00);
				WriteByte(transparentIndex);
				WriteByte(0x00);
			}

			// Image Descriptor
			WriteByte(0x2c);
			WriteShort(0x00);
			WriteShort(0x00);
			WriteShort(width);
			WriteShort(height);

			// Images of 8 rows or fewer are always written non-interlaced.
			if (height <= 8) {
				interlaced = false;
			}
			WriteByte(interlaced ? 0x40 : 0x00);

			// GIF requires an LZW minimum code size of at least 2, so 1-bit images use 2.
			int lzwMinCodeSize = colorBits <= 1 ? 2 : colorBits;
			WriteByte(lzwMinCodeSize); // LZW color size
			if (interlaced) {
				byte[] interlacedPixels = new byte[width * height];
				int offset = 0;
				int pass = 0;
				int row = 0;
				while (pass < 4) {					
					System.Array.Copy(pixels, row * width, interlacedPixels, offset, width);
					offset += width;
					switch (pass) {
					case 0:
					case 1:
						row += 8;
						break;
					case 2:
						row += 4;
						break;
					case 3:
						row += 2;
						break;
					}
					// Row for the next pass is 8 >> pass: 4, 2, 1, then 0 once pass reaches 4.
					// With height 10 the row order is 0,8 | 4 | 2,6 | 1,3,5,7,9.
					if (row >= height) {
						pass++;
						row = 8 >> pass;
					}
				}
				Compress(lzwMinCodeSize + 1, interlacedPixels, width * height);
			} else {
				// Write out imge data
				Compress(lzwMinCodeSize + 1, pixels, width * height);
			}

			// Trailer
			WriteByte(0x00);
			WriteByte(0x3b);
		}

		// Encodes and compresses a pixel map to the given stream
		private void Compress(int initBits, byte[] pixels, int length) {
			// Parsed as 1 << (initBits - 1): a min code size of 8 gives clear 256, end 257 and
			// first free code 258.
			int clearCode = 1 << initBits - 1; // clear code
			int endCode = clearCode + 1;
			int nextCode = clearCode + 2; // first available code
			int hashShift = 8;
			// For HashSize 5003 this ends with hashShift 4.
			while (HashSize << (8 - hashShift) < 65536) {
				hashShift--;
			}
			ClearHashTable(); // clear hash table
			ClearPacket(); // clear packet
			WriteFirstClearCode(clearCode, initBits); // inform decoder of reset
			int position = 0; // first pixel index
			// Needs at least one pixel; an empty array throws here.
			int prefix = pixels[position++] & 0xff;
			while (position < length) {
				int pixel = pixels[position++] & 0xff;
				// Prefix codes stay below 4096, so shifting the pixel by 12 gives each (pixel,
				// prefix) pair its own key.
				int key = (pixel << 12) + prefix;
				int slot = FindSlot(pixel << hashShift ^ prefix, key);
				if (hashTable[slot] == key) {
					prefix = codeTable[slot];
				} else {
					OutputCode(prefix, nextCode);
					prefix = pixel;
					// Once all 4096 codes are used, the table is reset and a clear code tells the
					// decoder to do the same.
					if (nextCode < MaxCode) {
						hashTable[slot] = key;
						codeTable[slot] = nextCode++;
					} else {
						ClearHashTable(); // flush table
						nextCode = clearCode + 2;
						WriteClearCode(clearCode, initBits);
					}
				}
			}
			OutputCode(prefix, nextCode);
			OutputCode(endCode, nextCode);
			FlushBits();
		}

		// Write the initial clear code with the starting code width
		private void WriteFirstClearCode(int code, int bits) {
			AddCode(code, bits);
			SetCodeSize(bits);
		}

		// Set the current code width
		private void SetCodeSize(int bits) {
			codeSize = bits;
			if (codeSize == MaxBits) {
				maxCodeForSize = MaxCode;
				return;
			}
			maxCodeForSize = (1 << codeSize) - 1;
		}

		// Output a code and widen the code size when needed
		private void OutputCode(int code, int nextCode) {
			AddCode(code, codeSize);
			// At 12 bits maxCodeForSize is 4096, so the width never grows past MaxBits.
			if (nextCode > maxCodeForSize) {
				SetCodeSize(codeSize + 1);
			}
		}

		// Output a clear code with the current width, then reset the code width
		private void WriteClearCode(int code, int bits) {
			AddCode(code, codeSize);
			SetCodeSize(bits);
		}

		// Init hash table
		private void ClearHashTable() {
			MathUtil.Fill(hashTable, -1);
		}

		/// <summary>
		/// Find the hash table slot for a key
		/// </summary>
		private int FindSlot(int slot, int key) {
			int step = slot == 0 ? 1 : HashSize - slot;
			while (hashTable[slot] >= 0 && 
				   hashTable[slot] != key) {
				if ((slot -= step) < 0) {
					slot += HashSize;
				}
			}
			return slot;
		}

		// clear packet
		private void ClearPacket() {
			packetLength = 0;
		}

		/// <summary> 
		/// Add a 12-bit LZW code to the packet. 
		/// </summary> 
		private void AddCode(int code, int bits) {
			bitAccumulator |= code << bitCount;
			bitCount += bits;
			while (bitCount >= 8) {
				AddToPacket((byte) (bitAccumulator & 0xff));
				bitAccumulator >>= 8;
				bitCount -= 8;
			}
		}

		/// <summary> 
		/// Add a character to the packet. Flush packet to the stream 
		/// if the packet is full. 
		/// </summary> 
		private void AddToPacket(byte value) {
			byte[] buffer = packet;
			int index;
			packetLength = (index = packetLength) + 1;
			buffer[index] = value;
			// A GIF data sub-block holds at most 255 bytes after its length byte.
			if (packetLength >= 254) {
				FlushPacket();
			}
		}

		// Flush packet to output stream 
		private void FlushPacket() {
			if (packetLength > 0) {
				WriteByte(packetLength);
				WriteBytes(packet, 0, packetLength);
				packetLength = 0;
			}
		}

		// Flush next bits to outputstream 
		private void FlushBits() {
			// Any leftover partial byte is emitted with zero high bits.
			if (bitCount > 0) {
				AddToPacket((byte) (bitAccumulator & 0xff));
			}
			FlushPacket();
		}
	}
}
