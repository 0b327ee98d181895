/*
 * Decodes a packed byte stream. It skips three header bytes and reads a fourth byte whose
 * complement holds flags. The flags decide whether the rest of the stream is DES-decrypted,
 * inflated with Deflate, or both in that order, or copied unchanged. The decrypted and inflated
 * bytes are written into two static MemoryStreams shared by all calls, so calls must not overlap.
 * UnpackSynchronized serialises calls on a static lock, and UnpackSafe drops the lock when a
 * HostProtectionException is raised.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security;
using System.Reflection;
using System.Resources;

#pragma warning disable 1591
namespace Metadata {
internal class StreamUnpacker {
	static object syncRoot;
	static int decryptCapacity = int.MaxValue;
	static int inflateCapacity = int.MinValue;
	static MemoryStream decryptBuffer = null;
	static MemoryStream inflateBuffer = null;

	static byte seed;

	static StreamUnpacker()
	{
		// Initialize static read-only class-level data
		decryptBuffer = new MemoryStream (0);
		inflateBuffer = new MemoryStream (0);
		syncRoot = new object ();
	}

	#pragma warning restore 67

	static string GetAssemblyName (System.Reflection.Assembly assembly)
	{
		string r = assembly.FullName;
		int x = r.IndexOf (',');
		if (x >= 0)
			r = r.Substring (0, x);
		return r;
	}

	/// <summary>
	/// Parses the 16 hex digits after "PublicKeyToken=" into bytes in written order;
	/// "0102030405060708" parses to 0x0102030405060708, GetBytes yields 08..01 on a little-endian
	/// machine, and Reverse gives 01..08. Any parse or index failure, or a token beginning with n,
	/// returns null.
	/// </summary>
	static byte[] GetPublicKeyToken (System.Reflection.Assembly assembly)
	{
		try {
			string name = assembly.FullName;
			int index = name.IndexOf ("PublicKeyToken=");
			if (index < 0)
				index = name.IndexOf ("publickeytoken=");
			if (index < 0)
				return null;
			index += 15;
			if (name [index] == 'n' || name [index] == 'N')
				return null;
			string x = name.Substring (index, 16);
			long token = long.Parse (x, System.Globalization.NumberStyles.HexNumber);
			byte[] y = System.BitConverter.GetBytes (token);
			Array.Reverse (y);
			return y;
		} catch {
		}
		return null;
	}

	internal static byte[] UnpackSynchronized (Stream stream)
	{
	// Holds the lock for the whole call because Unpack reuses the shared static buffers.
	lock (syncRoot) {
		return Unpack (0x61, stream);
	} // lock
	}

	internal static byte[] UnpackSafe (long seed, Stream stream)
	{
		try {
			return UnpackSynchronized (stream);
		} catch (System.Security.HostProtectionException) {
			return Unpack (0x61, stream);
		}
	}

	internal static byte[] Unpack (long seed, Stream stream)
	{
		Stream source = stream;
		MemoryStream result = null;

		int i;
		for (i = 1; i < 4; i++) {
			int y = stream.ReadByte ();
		}

		// Complements the fourth byte; bit 0x2 selects decryption and bit 0x8 selects inflation.
		// For example, 0xF5 complements to 0x..0A, which sets both bits, while end of stream (-1)
		// leaves both clear.
		ushort x = (ushort) stream.ReadByte ();
		x = (ushort) ~x;

		if ((x & 0x2) > 0) {
			// do DES decryption
			DESCryptoServiceProvider des = new DESCryptoServiceProvider ();

			// The 8-byte IV and then the 8-byte key follow the header directly.
			byte[] iv = new byte [8];
			int read = stream.Read (iv, 0, 8);
			des.IV = iv;

			byte[] key = new byte [8];
			int keyRead = stream.Read (key, 0, 8);
			bool keyIsEmpty = true;
			foreach (byte b in key)
				if (b != 0) {
					keyIsEmpty = false;
					break;
				}
			// When all eight key bytes are zero, the key comes from the executing assembly's
			// public key token instead.
			if (keyIsEmpty)
				key = GetPublicKeyToken (Assembly.GetExecutingAssembly ());

			des.Key = key;

			if (decryptBuffer == null) {
				if (decryptCapacity == int.MaxValue)
					decryptBuffer.Capacity = (int) stream.Length;
				else
					decryptBuffer.Capacity = decryptCapacity;
			}

			// Rewinds and truncates the shared buffer so bytes from an earlier call are not
			// carried over.
			decryptBuffer.Position = 0;
			decryptBuffer.SetLength (0);

			ICryptoTransform decryptor = des.CreateDecryptor ();
			int inputBlockSize = decryptor.InputBlockSize;
			int outputBlockSize = decryptor.OutputBlockSize;

			byte[] output = new byte [decryptor.OutputBlockSize];
			byte[] input = new byte [decryptor.InputBlockSize];
		
			int position = (int) stream.Position;
			int written;
			// Transforms full blocks only while more than one block remains, leaving the last part
			// for TransformFinalBlock, which removes padding. With position 20 and length 44, the
			// loop runs at 20 and 28, and the final call gets the last 8 bytes.
			while (position + inputBlockSize < stream.Length) {
				read = stream.Read (input, 0, inputBlockSize);
				written = decryptor.TransformBlock (input, 0, inputBlockSize,
				                                                     output, 0);
				decryptBuffer.Write (output, 0, written);
				position += inputBlockSize;
			}
			read = stream.Read (input, 0, (int) (stream.Length - position));

			byte[] finalBlock = decryptor.TransformFinalBlock (input, 0,
				(int) (stream.Length - position));
			decryptBuffer.Write (finalBlock, 0, finalBlock.Length);
			// The decrypted buffer, rewound, becomes the input for inflation.
			source = decryptBuffer;
			source.Position = 0;
			result = decryptBuffer;
		}
		// Inflates from the decrypted buffer, or from the raw stream at its current position when
		// no decryption ran.
		if ((x & 0x8) > 0) {
			if (inflateBuffer == null) {
				if (inflateCapacity == int.MinValue)
					inflateBuffer.Capacity = (int) source.Length * 2;
				else
					inflateBuffer.Capacity = inflateCapacity;
			}

			inflateBuffer.Position = 0;
			inflateBuffer.SetLength (0);

			// Decompress data
			DeflateStream inflater = new DeflateStream (source, CompressionMode.Decompress);
			// Reads in 1000-byte chunks until the inflater returns 0.
			long chunkSize = 1000;
			byte[] output = new byte [chunkSize];
			int count;
			do {
				count = inflater.Read (output, 0, (int) chunkSize);
				if (count > 0)
					inflateBuffer.Write (output, 0, count);
			} while (count > 0);

			result = inflateBuffer;
		}


		// With no transform applied, the bytes left after the header are returned as read.
		if (result != null)
			return result.ToArray ();
		byte[] data = new byte [stream.Length - stream.Position];
		int bytesRead;
		bytesRead = stream.Read (data, 0, data.Length);
		return data;
	}
}

}
#pragma warning restore 1591
