/*
 * Loads a block of strings once, in the static constructor, from an embedded assembly resource
 * decoded by StreamDecoder, and returns them by byte offset. Each string is stored as a length
 * prefix followed by its UTF-16 bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Policy;
using System.Security;
using System.Reflection;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Resources;

namespace App.Configuration
{
    internal class StringTable
    {
        internal static readonly byte[] StringData = null;
        
        static StringTable()
        {
            if (StringTable.StringData != null)
                return;
            string resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("UGVyZmluaXR5LkNvbnRyb2xzLlRyZWVMaXN0RWRpdG9yNjQk"), 0, Convert.FromBase64String("UGVyZmluaXR5LkNvbnRyb2xzLlRyZWVMaXN0RWRpdG9yNjQk").Length);
            Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            StringTable.StringData = StreamDecoder.Decode(97L, manifestResourceStream);
        }


        internal static string ReadString(int offset)
        {
            int length = 0;
            // The top bits of the first byte set the prefix size: 0 gives a one-byte length up to
            // 127, 10 a two-byte 14-bit length and 11 a four-byte 30-bit length. The bytes 0x81
            // 0x02, for example, give (0x01 << 8) | 0x02 = 258.
            if ((StringTable.StringData[offset] & 128) == 0)
            {
                length = StringTable.StringData[offset];
                ++offset;
            }
            else if ((StringTable.StringData[offset] & 64) == 0)
            {
                length = (StringTable.StringData[offset] & -129) << 8;
                length |= StringTable.StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.StringData[offset] & -193) << 24;
                length |= StringTable.StringData[offset + 1] << 16;
                length |= StringTable.StringData[offset + 2] << 8;
                length |= StringTable.StringData[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return string.Empty;
            // The length counts bytes, so 258 bytes decode to 129 characters; the results are
            // interned.
            return string.Intern(Encoding.Unicode.GetString(StringTable.StringData, offset, length));
        }
    }
}
