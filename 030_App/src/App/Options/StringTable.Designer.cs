using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace App.Options
{
    internal class StringTable
    {
        internal static readonly byte[] StringData;


        static StringTable()
        {
            if (StringData == null)
            {
                string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuQ2xpZW50NjQk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                StringData = ResourceDecoder.Decode(0x61, resourceStream);
            }
        }
        internal static string GetString(int offset)
        {
            int num = 0;
            if ((StringData[offset] & 0x80) == 0)
            {
                num = StringData[offset];
                offset++;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                num = (StringData[offset] & 0x7f) << 8;
                num |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                num = (StringData[offset] & 0x3f) << 24;
                num |= StringData[offset + 1] << 0x10;
                num |= StringData[offset + 2] << 8;
                num |= StringData[offset + 3];
                offset += 4;
            }
            if (num < 1)
            {
                return string.Empty;
            }
            string result = Encoding.Unicode.GetString(StringData, offset, num);
            return string.Intern(result);
        }
    }
}
