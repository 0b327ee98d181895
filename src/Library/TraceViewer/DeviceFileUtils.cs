/*
 * Parses hexadecimal text, reads part of a file as text, and maps Windows device paths to drive
 * letters. File reads go from ReadUnicodeFile through ReadFileChunkSafely, which turns any
 * exception into an empty string, into ReadStringInternal, which reads a byte range and hands it
 * to DecodeUnicode or DecodeAscii. Both decoders pass the bytes through InternalDecodeString,
 * which inverts them, before applying the text encoding. ReplaceDevicePathWithDrive uses the
 * kernel32 QueryDosDevice import to learn which device each drive letter maps to.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace TraceViewer
{
    public static class DeviceFileUtils
    {
        /// <summary>
        /// Returns the number of characters written into lpTargetPath, or zero when the name has no
        /// mapping or the call fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
#pragma warning disable IDE1006 // Naming Styles
        private static extern uint QueryDosDevice([System.Runtime.InteropServices.In] string lpDeviceName, [System.Runtime.InteropServices.Out] StringBuilder lpTargetPath, int ucchMax);
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// convert a hexadecimal string to a long number.
        /// trailing line breaks, blanks and null characters are ignored. an empty input returns zero.
        /// </summary>
        public static long ParseHexLong(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            int endIndex = -1;

            // Scans backward for the last character that is not CR, LF, blank or NUL; leading
            // characters are left alone, so "1A\r\n\0" gives endIndex 1, then "1A", then 26.
            for (int index = value.Length - 1; index >= 0; index--)
            {
                char ch = value[index];

                if (ch == '\r' || ch == '\n' || ch == ' ' || ch == '\0')
                {
                    continue;
                }

                endIndex = index;

                break;
            }

            // Input made only of ignored characters, such as "\r\n", returns zero instead of
            // reaching Convert.
            if (endIndex < 0)
            {
                return 0;
            }

            value = value.Substring(0, endIndex + 1);

            // Any remaining non-hex character makes Convert throw FormatException, and sixteen hex
            // digits are read as two's complement, so "FFFFFFFFFFFFFFFF" gives -1.
            return Convert.ToInt64(value, 16);
        }

        /// <summary>
        /// convert a hexadecimal string to an unsigned long number.
        /// trailing line breaks, blanks and null characters are ignored. an empty input returns zero.
        /// </summary>
        public static ulong ParseHexULong(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            int endIndex = -1;

            // Uses the same trailing trimming as ParseHexLong; only the final conversion is
            // unsigned.
            for (int index = value.Length - 1; index >= 0; index--)
            {
                char ch = value[index];

                if (ch == '\r' || ch == '\n' || ch == ' ' || ch == '\0')
                {
                    continue;
                }

                endIndex = index;

                break;
            }

            if (endIndex < 0)
            {
                return 0;
            }

            value = value.Substring(0, endIndex + 1);

            var returnvalue = Convert.ToUInt64(value, 16);

            return returnvalue;
        }

        /// <summary>
        /// returns true if string is empty or string contains asterisk(*) characters only.
        /// </summary>
        public static bool IsEmptyAfterTrimmingStars(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Trim removes stars only at both ends, so "**" gives true while "*a*" and "a*b" give
            // false.
            value = value.Trim('*');

            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            return false;
        }

        internal static string ReadUnicodeFile(string fileName, long startPos = 0, long endPos = 0)
        {
            // int.MaxValue places no cap on the read length and makes ReadStringInternal skip
            // newline trimming, so the whole range is returned.
            const int MaxLength = int.MaxValue;
            int length = MaxLength;
            return ReadFileChunkSafely(true, fileName, startPos, endPos, ref length);
        }

        /// <summary>
        /// maxLength is both the byte cap for the read and an output: when trimming applies, it
        /// comes back as the length actually kept.
        /// </summary>
        internal static string ReadFileChunkSafely(bool unicode, string fileName, long startPos, long endPos, ref int maxLength)
        {
            try
            {
                return ReadStringInternal(unicode, fileName, startPos, endPos, ref maxLength);
            }
            catch (Exception ex)
            {
                // Any failure, including the EndOfStreamException from ReadStringInternal, becomes
                // an empty string, so callers cannot tell an error from an empty range.
                Trace.WriteLine(ex);
                return string.Empty;
            }
        }

        // do NOT use this function directly.
        private static string ReadStringInternal(bool unicode, string fileName, long startPos, long endPos, ref int maxLength)
        {
            string returnValue;

            // FileShare.ReadWrite lets the file be opened even while another process is writing to
            // it.
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(fs))
                {
                    long length = fs.Length;

                    // An endPos of zero or one past the file's end means reading to the end of the
                    // file.
                    if (endPos > 0 && endPos < length)
                    {
                        length = endPos;
                    }

                    long position = fs.Seek(startPos, System.IO.SeekOrigin.Begin);

                    // If startPos is past the end, the difference is negative and clamps to zero:
                    // startPos 100 with endPos 60 gives -40, then 0.
                    int currentLength = (int)(length - fs.Position);

                    if (currentLength < 0)
                    {
                        currentLength = 0;
                    }

                    int selectedLength = Math.Min(maxLength, currentLength);

                    byte[] data = reader.ReadBytes(selectedLength);

                    // In that example nothing is read but the position is 100, past 60, so this
                    // throws and ReadFileChunkSafely returns an empty string.
                    if (endPos > 0 && reader.BaseStream.Position > endPos)
                    {
                        throw new System.IO.EndOfStreamException();
                    }

                    returnValue = unicode ? DecodeUnicode(data) : DecodeAscii(data);
                }

                // With a real cap, the text is cut at its last newline, so a chunk never ends
                // partway through a line.
                if (maxLength != int.MaxValue)
                {
                    int lastNewLine = returnValue.LastIndexOf('\n');

                    if (lastNewLine > 0)
                    {
                        returnValue = returnValue.Substring(0, lastNewLine);
                        // The reported length counts characters of the decoded text, including the
                        // dropped newline.
                        maxLength = lastNewLine + 1;
                    }
                }
            }

            return returnValue;
        }

        internal static string DecodeUnicode(System.Collections.Generic.IList<byte> keyBytes)
        {
            byte[] data = InternalDecodeString(keyBytes);
            if (data == null)
                return null;
            return data.Length == 0 ? "" : Encoding.Unicode.GetString(data);
        }

        internal static string DecodeAscii(System.Collections.Generic.IList<byte> keyBytes)
        {
            byte[] data = InternalDecodeString(keyBytes);
            if (data == null)
                return null;
            return data.Length == 0 ? "" : Encoding.ASCII.GetString(data);
        }

        /// <summary>
        /// Flips every bit of each byte pair: bytes 0x41,0x00 form x = 0x0041, XOR 0xFFFF gives
        /// 0xFFBE, stored as 0xBE,0xFF.
        /// </summary>
        private static byte[] InternalDecodeString(System.Collections.Generic.IList<byte> keyBytes)
        {
            if (keyBytes == null)
                return null;
            int encrypteDataLength = keyBytes.Count;
            if (encrypteDataLength == 0)
                return new byte[0];
            // For an odd count the buffer grows by three, so an input of 5 bytes gets an 8-byte
            // buffer.
            if (encrypteDataLength % 2 == 1)
            {
                encrypteDataLength += 3;
            }

            byte[] data = new byte[encrypteDataLength];

            // The loop stops before an unpaired last byte, so that byte and any extra buffer bytes
            // stay zero.
            for (int i = 0; i < keyBytes.Count - 1; i += 2)
            {
                int x = (int)keyBytes[i] + 256 * keyBytes[i + 1];
                int y = x ^ UInt16.MaxValue;
                data[i] = (byte)(y & 0x00ff);
                data[i + 1] = (byte)(y >> 8);
            }

            return data;
        }

        /// <summary>
        /// converts "\device\harddiskvolume1\abc.txt" to "c:\abc.txt".
        /// </summary>
        public static string ReplaceDevicePathWithDrive(string path)
        {
            // Letters are tried from A to Z in order, and letters with no mapping return zero and
            // are skipped.
            for (char driveLetter = 'A'; driveLetter <= 'Z'; driveLetter++)
            {
                var lpTargetPath = new StringBuilder(1024);
                string driveName = driveLetter + ":";

                uint length = QueryDosDevice(driveName, lpTargetPath, 511);

                if (length != 0)
                {
                    // The first letter whose device path is a whole leading path component wins,
                    // and that leading part is replaced, so "\device\harddiskvolume1\abc.txt" with
                    // C: mapped to "\device\harddiskvolume1" gives "C:\abc.txt". Unmatched paths
                    // are returned unchanged.
                    string target = lpTargetPath.ToString();
                    if (path.StartsWith(target + "\\", StringComparison.Ordinal) || path.Equals(target, StringComparison.Ordinal))
                    {
                        return driveName + path.Substring(target.Length);
                    }
                }
            }

            // Reached when no drive letter's device path is a leading component of path.
            return path;
        }
    }
}
