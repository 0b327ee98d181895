using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace App.Resources
{
    /// <summary>
    /// The control library's table of texts: an embedded, protected resource read once, then
    /// length-prefixed UTF-16 strings at the offsets the code names. The same reader and resource
    /// as the library's other copy (043 FilterEditor.StringPool); the resource is decoded by the
    /// product's decoder that the first commit holds as Profiling.ResourceDecoder.
    /// </summary>
    internal static class StringTable
    {
        private static readonly byte[] stringData;

        static StringTable()
        {
            byte[] nameBytes = Convert.FromBase64String("UGVyZmluaXR5LlNwZWVkVHJhY2UuVHJhY2VBbmFseXplci5Db250cm9sTGlicmFyeTY0JA==");
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length));
            stringData = Profiling.ResourceDecoder.DecodeWithFallback(97L, stream);
        }

        /// <summary>
        /// The first byte's top bits give the size of the length prefix: 0x = one byte, 10 = two
        /// bytes, 11 = four bytes; the length counts bytes of UTF-16 text.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length;
            if ((stringData[offset] & 0x80) == 0)
            {
                length = stringData[offset];
                offset += 1;
            }
            else if ((stringData[offset] & 0x40) == 0)
            {
                length = ((stringData[offset] & 0x3F) << 8) | stringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((stringData[offset] & 0x3F) << 24) | (stringData[offset + 1] << 16) | (stringData[offset + 2] << 8) | stringData[offset + 3];
                offset += 4;
            }
            return length < 1 ? string.Empty : string.Intern(Encoding.Unicode.GetString(stringData, offset, length));
        }
    }
}
