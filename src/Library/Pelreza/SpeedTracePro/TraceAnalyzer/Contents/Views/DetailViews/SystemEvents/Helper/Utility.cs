using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper
{
    public static class Utility
    {
        public static long FromHexString(string p)
        {
            //remove any error bytes from the end of the string
            if (string.IsNullOrEmpty(p))
                return 0;
            // Only trailing NUL, LF, CR and space are dropped. A string made only of these returns
            // 0.
            var eLastNonErraneousByte = -1;
            for (var i = p.Length - 1; i >= 0; i--)
            {
                switch (p[i])
                {
                    case '\0':
                    case '\n':
                    case '\r':
                    case ' ':
                        continue;
                }
                eLastNonErraneousByte = i;
                break;
            }
            if (eLastNonErraneousByte < 0)
                return 0;
            p = p.Substring(0, eLastNonErraneousByte + 1);
            // Base 16 reads sixteen digits as two's complement, so "FFFFFFFFFFFFFFFF" gives -1.
            // Leading characters are not trimmed.
            return Convert.ToInt64(p, 16);
        }

        public static ulong FromUlongHexString(string content)
        {
            //remove any error bytes from the end of the string
            if (string.IsNullOrEmpty(content))
                return 0;
            var eLastNonErraneousByte = -1;
            for (var i = content.Length - 1; i >= 0; i--)
            {
                switch (content[i])
                {
                    case '\0':
                    case '\n':
                    case '\r':
                    case ' ':
                        continue;
                }
                eLastNonErraneousByte = i;
                break;
            }
            if (eLastNonErraneousByte < 0)
                return 0;
            content = content.Substring(0, eLastNonErraneousByte + 1);
            return Convert.ToUInt64(content, 16);
        }

        /// <summary>
        /// trims the passed string and checks against null reference and empty string
        /// </summary>
        /// <param name="filterText"></param>
        /// <returns>true if filter text is empty or consists solely of '*' (wildcards)</returns>
        public static bool IsEmptyFilter(string filterText)
        {
            if (string.IsNullOrEmpty(filterText))
                return true;
            //trim off '*' and check if anything is left over
            filterText = filterText.Trim('*');
            // Only asterisks are trimmed, so " " counts as a non-empty filter.
            return string.IsNullOrEmpty(filterText);
        }

        internal static string ReadUnicodeFile(string inputFile, long offsetInFileInBytes = 0, long maxByteCount = 0)
        {
            // int.MaxValue means no row limit, which also skips the newline trimming in ReadText.
            int maxRowCount = int.MaxValue;
            return ReadTextSafely(true, inputFile, offsetInFileInBytes, maxByteCount, ref maxRowCount);
        }

        internal static string ReadTextSafely(bool readUtf16, string inputFile, long offsetInFileInBytes, long maxByteCount, ref int maxRowCount)
        {
            try
            {
                return ReadText(readUtf16, inputFile, offsetInFileInBytes, maxByteCount, ref maxRowCount);
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file, ends as an empty string, so callers
                // cannot tell it apart from an empty read.
                System.Diagnostics.Trace.WriteLine(ex);
                return string.Empty;
            }
        }

        private static string ReadText(bool readUtf16, string inputFile, long offsetInFileInBytes, long maxByteCount, ref int maxRowCount)
        {
            // ReadWrite sharing lets this open a file another process still holds open for
            // writing.
            using (var fs = new System.IO.FileStream(inputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            using (var br = new System.IO.BinaryReader(fs))
            {
                var maxBytes = fs.Length;
                if (maxByteCount > 0)
                    if (maxByteCount < maxBytes)
                        maxBytes = maxByteCount;
                fs.Seek(offsetInFileInBytes, System.IO.SeekOrigin.Begin);
                // maxBytes is an end position in the file, not a count from the offset. With a
                // 1000-byte file, maxByteCount 300 and offset 100, 200 bytes are read.
                var bytesToRead = (int)(maxBytes - fs.Position);
                if (bytesToRead < 0) bytesToRead = 0;
                // Until the text is decoded, the row limit is applied as a byte cap, taking one
                // byte per row.
                var nrOfBytesToRead = Math.Min(maxRowCount, bytesToRead); //no rows yet; assume 1 chars -> 1 rows
                var data = br.ReadBytes(nrOfBytesToRead);
                // An offset past maxByteCount leaves the stream beyond that limit and throws here,
                // so ReadTextSafely returns an empty string.
                if (maxByteCount > 0)
                    if ((br.BaseStream).Position > maxByteCount)
                        throw new System.IO.EndOfStreamException();
                var s = readUtf16 ?   DecodeUnicode(data) :   DecodeAscii(data);
                
                //work away the assumptions being wrong: assumption: 1 char -> 1 row, but in fact we got 2 rows using one char
                if (maxRowCount != int.MaxValue)
                {
                    var eLastNewline = s.LastIndexOf('\n');
                    if (eLastNewline > 0)
                    {
                        s = s.Substring(0, eLastNewline);
                        maxRowCount = eLastNewline + 1; //newline - 1 chars -> 1 row
                    }
                }

                return s;
            }
        }

        /// <summary>
        /// Decodes Utf16 Le, revert output of key rotation
        /// Expects an array of bytes in Little-Endian Utf16
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static string DecodeUnicode(System.Collections.Generic.IList<byte> data)
        {
            var rotatedData = TryGetRotatedUtf16Le(data);
            if (rotatedData == null)
                return null;
            if (rotatedData.Length == 0)
                return string.Empty;
            return Encoding.Unicode.GetString(rotatedData);
        }

        /// <summary>
        /// Decodes ASCII, revert output of key rotation
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static string DecodeAscii(System.Collections.Generic.IList<byte> data)
        {
            // This undoes the same 16-bit inversion as DecodeUnicode before the ASCII decode.
            var rotatedData = TryGetRotatedUtf16Le(data);
            if (rotatedData == null)
                return null;
            if (rotatedData.Length == 0)
                return string.Empty;
            return Encoding.ASCII.GetString(rotatedData);
        }

        /// <summary>
        /// Undo the bitwise inversion of each 16-bit little-endian unit
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static byte[] TryGetRotatedUtf16Le(System.Collections.Generic.IList<byte> data)
        {
            if (data == null)
                return null;

            var rotateSize = data.Count;
            if (rotateSize == 0)
                return new byte[0];

            //ensure buffer is even
            if (rotateSize % 2 == 1)
                rotateSize += 3;

            var rotatedData = new byte[rotateSize];
            var i = 0;
            while (i < data.Count - 1)
            {
                var c = data[i] + 256 * data[i + 1];
                // Inverts both bytes of the 16-bit unit. Input bytes 0xBE, 0xFF give 0x0041.
                c = c ^ 0xFFFF;

                rotatedData[i + 0] = (byte)((c >> 0) & 0xFF);
                rotatedData[i + 1] = (byte)((c >> 8) & 0xFF);

                i += 2;
            }

            return rotatedData;
        }

        public static string GetLogicalDrivePath(string devicePath)
        {
            for (var c = 'A'; c <= 'Z'; c++)
            {
                var result = new StringBuilder(1024);
                var path = c + ":";
                var op = QueryDosDevice(path, result, 511);
                // Letters with no mapping return 0 and are skipped.
                if (op != 0)
                {
                    // The first drive letter from A to Z whose target is a whole leading path
                    // component wins, and that leading target is replaced.
                    var target = result.ToString();
                    if (devicePath.StartsWith(target + "\\", StringComparison.Ordinal) || devicePath.Equals(target, StringComparison.Ordinal))
                    {
                        return path + devicePath.Substring(target.Length);
                    }
                }
            }

            return devicePath;
        }

        [DllImport("kernel32.dll")]
        private static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);
    }
}
