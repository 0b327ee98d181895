using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Profiling
{
	/// <summary>
	/// Turns an embedded resource into raw bytes, decrypting and inflating it according to a header
	/// flag byte.
	/// </summary>
	internal class ResourceDecoder
	{
		/// <summary>
		/// The two buffers are static and reused across calls, so decoding is serialized through
		/// syncRoot.
		/// </summary>
		private static readonly object syncRoot;
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;

		static ResourceDecoder()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		private static Byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
		{
			try
			{
				string full = assembly.FullName;
				int token = full.IndexOf("PublicKeyToken=");
				if (token < 0)
				{
					token = full.IndexOf("publickeytoken=");
				}
				if (token < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=". The value "null" means the assembly is
				// unsigned.
				token += 15;
				if (full[token] == 'n' || full[token] == 'N')
				{
					return null;
				}

				string tokenText = full.Substring(token, 16);
				// There is nothing special about parsing an unsigned 64-bit number
				// as opposed to a signed 64-bit number, because the number contains
				// only the digits (0-9) and the hex letters (A-F, a-f)
				long tokenValue = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
				byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
				// The bytes are reversed so they come out in the same order as the hex text, with
				// the most significant byte first.
				Array.Reverse(tokenBytes);
				return tokenBytes;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>Abrimos un flujo de datos con un recurso incrustado en esta aplicación.</summary>
		/// <param name="stream">Flujo de datos del recurso a leer.</param>
		/// <returns>Byte[] con el contenido del recurso leído.</returns>
		internal static byte[] DecodeLocked(Stream stream)
		{
			lock (syncRoot)
			{
				return DecodeStream(0x61, stream);
			}
		}

		/// <summary>Abrimos un flujo de datos con un recurso incrustado en esta aplicación.</summary>
		/// <param name="stream">Flujo de datos del recurso a leer.</param>
		/// <returns>Byte[] con el contenido del recurso leído.</returns>
		internal static Byte[] DecodeWithFallback(long tag, Stream stream)
		{
			try
			{
				return DecodeLocked(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				return DecodeStream(0x61, stream);
			}
		}

		internal static byte[] DecodeStream(long tag, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;
			// read header
			int headerIndex;
			// The first three header bytes are skipped. The fourth byte, inverted, holds the
			// flags: 2 means DES-encrypted and 8 means deflated.
			for (headerIndex = 1; headerIndex < 4; headerIndex++)
			{
				int skipped = stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				int ivRead = stream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				int keyRead = stream.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte keyByte in key) { if (keyByte != 0) { keyIsEmpty = false; break; } }
				// An all-zero key stored in the resource is replaced by the assembly's public key
				// token.
				if (keyIsEmpty)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				decryptBuffer.Position = 0;

				ICryptoTransform decryptor = des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				int outputBlockSize = decryptor.OutputBlockSize;
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];

				int position = (int)stream.Position;
				// Every block except the last goes through TransformBlock. The last block goes
				// through TransformFinalBlock, so the padding is checked and removed there.
				while (position + inputBlockSize < stream.Length)
				{
					stream.Read(inputBlock, 0, inputBlockSize);
					int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					decryptBuffer.Write(outputBlock, 0, written);
					position = position + inputBlockSize;
				}
				stream.Read(inputBlock, 0, (int)(stream.Length - position));

				byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));

				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				source = decryptBuffer;
				source.Position = 0;
				result = decryptBuffer;
			}

			// Inflation reads from the decrypted buffer if decryption happened, and otherwise from
			// the resource stream itself.
			if ((flags & 8) != 0)
			{
				inflateBuffer.Position = 0;

				DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);

				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				do
				{
					read = inflater.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						inflateBuffer.Write(buffer, 0, read);
					}
				} while (read >= bufferSize);
				result = inflateBuffer;
			}
			if (result != null)
			{
				return result.ToArray();
			}

			// With neither flag set, the rest of the stream after the header is returned as it is.
			byte[] remaining = new byte[stream.Length - stream.Position];
			int remainingRead = stream.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
