/*
 * Loads a byte buffer once, in the static constructor: it decodes the Base64 resource name, opens
 * that manifest resource and passes it to Profiling.ResourceDecoder. GetString then reads
 * length-prefixed UTF-16 strings from that buffer at given byte offsets.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Localization
{
    internal sealed class StringPool
    {
        static StringPool()
        {
            if (StringData == null)
            {
                string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuVHJhY2VBbmFseXplcjY0JA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringData = Profiling.ResourceDecoder.DecodeWithFallback(97L, manifestResourceStream);
            }
        }

        public StringPool()
        {
        }

        internal static string GetString(int offset)
        {
            int length = 0;
            string result;
            // High bit clear: a 1-byte length of 0 to 127.
            if ((StringData[offset] & 0x80) == 0)
            {
                length = (int)StringData[offset];
                offset++;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                // Bits 10: a 2-byte length with the top bit masked off. For example, 0x81 0x04
                // gives 0x104 = 260 bytes, which is 130 characters.
                length = (((int)StringData[offset] & -129) << 8 | (int)StringData[offset + 1]);
                offset += 2;
            }
            else
            {
                // Bits 11: a 4-byte length with the top two bits masked off.
                length = (((int)StringData[offset] & -193) << 24 | (int)StringData[offset + 1] << 16 | (int)StringData[offset + 2] << 8 | (int)StringData[offset + 3]);
                offset += 4;
            }

            if (length < 1)
            {
                result = "";
            }
            else
            {
                string text = Encoding.Unicode.GetString(StringData, offset, length);
                // Interning makes equal pool strings share one instance.
                result = string.Intern(text);
            }

            return result;
        }

        internal static readonly byte[] StringData;
    }
}
