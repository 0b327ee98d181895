/*
 * Serves interned strings from one byte table that the static constructor loads once from an
 * embedded resource. GetString reads a length prefix of one, two or four bytes at the given
 * offset, then decodes that many bytes as UTF-16.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Profiling
{
    class StringTable
    {
        internal static readonly byte[] StringData;

        internal static string GetString(int offset)
        {
            int length = 0;
            // A clear high bit gives a one-byte length from 0 to 127; for example, a prefix of
            // 0x0A means 10 bytes, or five characters. Bits 10 give a 14-bit length over two
            // bytes, and bits 11 give a 30-bit length over four bytes.
            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset += 1;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = (StringData[offset] & ~0x80) << 8;
                length |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringData[offset] & ~0xC0) << 24;
                length |= StringData[offset + 1] << 16;
                length |= StringData[offset + 2] << 8;
                length |= StringData[offset + 3];
                offset += 4;
            }
            // The length counts bytes, not characters, and zero yields the empty string.
            if (length < 1) { return string.Empty; }
            string g = System.Text.Encoding.Unicode.GetString(StringData, offset, length);
            return string.Intern(g);
        }

        static StringTable()
        {
            if (StringData == null)
            {
                // The resource name is stored in Base64 and turned into UTF-8 text before the
                // manifest lookup.
                string resourceName = @"UGVyZmluaXR5LlNwZWVkVHJhY2UuVXBkYXRlUHJvZmlsZXJPdmVyaGVhZDY0JA==";
                byte[] resourceBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceBytes, 0, resourceBytes.Length);
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringData = ResourceDecoder.DecodeWithFallback(97, resourceStream);
            }
        }
    }
}
