/*
 * Loads a compressed manifest resource once, in the static constructor, and serves strings from
 * the decompressed bytes by offset. Each entry is a big-endian length prefix of one, two or four
 * bytes followed by that many bytes of UTF-16 text, which is returned interned.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.IO;

namespace Shared
{
    internal class ResourceStrings
    {
        internal readonly static byte[] ResourceBytes;

        /// <summary>
        /// The resource name is stored base64-encoded and decoded to text before the stream is
        /// opened and passed to ResourceDecompressor.
        /// </summary>
        static ResourceStrings()
        {
            if (ResourceBytes == null)
            {
                string val = "UGVyZmluaXR5LlNwZWVkVHJhY2UuQW5hbHlzaXM2NCQ=";
                byte[] data = Convert.FromBase64String(val);
                val = Encoding.UTF8.GetString(data, 0, data.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(val);
                ResourceBytes = ResourceDecompressor.Decompress(97L, stream);
            }
        }

        internal static string ReadString(int offset)
        {
            int count = 0;
            // The top bits of the first byte pick the prefix size: 0 means a 7-bit length in one
            // byte, 10 a 14-bit length in two bytes, 11 a 30-bit length in four; e.g. 0x81 0x04
            // gives (1 << 8) | 4 = 260 bytes.
            if ((ResourceBytes[offset] & 128) == 0)
            {
                count = ResourceBytes[offset];
                offset++;
            }
            else if ((ResourceBytes[offset] & 64) == 0)
            {
                count = ((ResourceBytes[offset] & 0x7f) << 8);
                count |= ResourceBytes[offset + 1];
                offset += 2;
            }
            else
            {
                count = ((ResourceBytes[offset] & 0x3f) << 24);
                count |= ResourceBytes[offset + 1] << 16;
                count |= ResourceBytes[offset + 2] << 8;
                count |= ResourceBytes[offset + 3];
                offset += 4;
            }
            if (count < 1)
            {
                // there is no string for this entry
                return string.Empty;
            }
            else
            {
                // count is in bytes, so 10 bytes decode to five UTF-16 characters; interning makes
                // repeated reads of one offset return the same string instance.
                string s = Encoding.Unicode.GetString(ResourceBytes, offset, count);
                return string.Intern(s);
            }
        }
    }
}
