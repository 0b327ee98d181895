/*
 * Loads an embedded resource once into a byte pool, then returns length-prefixed UTF-16 strings
 * from it by byte offset, interning each result.
 */
using App.Licensing;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.Licensing;

internal sealed class StringPool
{
	internal static readonly byte[] PoolBytes;

	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	static StringPool()
	{
		if (PoolBytes == null)
		{
			string resourceName = "UGVyZmluaXR5LlJlcHJpc2Uk";
			byte[] nameBytes = Convert.FromBase64String(resourceName);
			resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
			// Runs once per type, and every ReadString call reads from this decoded buffer.
			PoolBytes = Profiling.ResourceDecoder.DecodeWithFallback(97L, stream);
		}
	}

	[DebuggerStepThrough]
	[DebuggerNonUserCode]
	public StringPool()
	{
	}

	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	internal static string ReadString(int index)
	{
		int length = 0;
		// High bit clear gives a 7-bit length in one byte; bits 10 give 14 bits over two bytes, so
		// 0x81 0x04 is 260 bytes, or 130 UTF-16 characters; bits 11 give 30 bits over four bytes.
		if ((PoolBytes[index] & 0x80) == 0)
		{
			length = PoolBytes[index];
			index++;
		}
		else if ((PoolBytes[index] & 0x40) == 0)
		{
			length = ((PoolBytes[index] & ~0x80) << 8) | PoolBytes[index + 1];
			index += 2;
		}
		else
		{
			length = ((PoolBytes[index] & ~0xC0) << 24) | (PoolBytes[index + 1] << 16) | (PoolBytes[index + 2] << 8) | PoolBytes[index + 3];
			index += 4;
		}
		if (length < 1)
		{
			return string.Empty;
		}
		return string.Intern(Encoding.Unicode.GetString(PoolBytes, index, length));
	}
}
