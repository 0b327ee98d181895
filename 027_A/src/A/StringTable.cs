/*
 * Loads a decoded byte blob once, in the static constructor, from an embedded resource, then reads
 * length-prefixed UTF-16 strings out of it by byte offset and interns each result.
 */
namespace A {
    internal class StringTable {
        internal static readonly byte[] Data;
        static StringTable() {
            if (Data == null) {
                string resourceName = "UGVyZmluaXR5LlJMTUhvc3Qk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Data = ResourceProtection.ResourceDecoder.DecodeSafe(97L, stream);
            }
        }
        public StringTable() {
        }
        internal static string GetString(int offset) {
            int length = 0;
            // A clear high bit means a one-byte length from 0 to 127.
            if ((Data[offset] & 128) == 0) {
                length = Data[offset];
                offset++;
            } else if ((Data[offset] & 64) == 0) {
                // A 10 prefix means a two-byte length with the top bit masked off, so bytes 0x81
                // 0x02 give 256 + 2 = 258.
                length = (Data[offset] & -129) << 8;
                length |= Data[offset + 1];
                offset += 2;
            } else {
                // An 11 prefix means a four-byte length with the top two bits masked off.
                length = (Data[offset] & -193) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            if (length < 1) {
                return string.Empty;
            }
            // The length counts bytes, two per UTF-16 character.
            string text = System.Text.Encoding.Unicode.GetString(Data, offset, length);
            return string.Intern(text);
        }
    }
}
