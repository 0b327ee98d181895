// The program's own missing string-table reader of 023 (LicenceException, LicenseFileInfo and
// ResourceStrings call StringResources.GetString). Its table is hidden like the other parts' tables
// and ships as the blank placeholder, embedded under this class's name, so every text reads empty.
using System.IO;

namespace App.Resources
{
    internal static class StringResources
    {
        private static readonly byte[] data;

        static StringResources()
        {
            Stream stream = typeof(StringResources).Assembly.GetManifestResourceStream(typeof(StringResources).FullName);
            data = Profiling.ResourceDecoder.DecodeWithFallback(97L, stream);
        }

        /// <summary>Reads the length-prefixed UTF-16 text at a byte offset, as the other tables' readers do.</summary>
        internal static string GetString(int offset)
        {
            int length;
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = ((data[offset] & ~0x80) << 8) | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & ~0xC0) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return string.Empty;
            return string.Intern(System.Text.Encoding.Unicode.GetString(data, offset, length));
        }
    }
}
