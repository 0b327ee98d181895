/*
 * Holds one captured registry call and parses it from a binary stream. ReadRegistryEvent reads a
 * fixed 40-byte header, then a UTF-16 path block and a UTF-16 data block whose byte lengths come
 * from that header. OperationString maps the code through OperationNameFromCode. Any read failure
 * or short block makes the parser return null.
 */
using System;
using System.Text;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    internal sealed class RegistryEvent
    {
        public long Time { get; set; }
        public long Operation { get; set; }
        public long OperationResult { get; set; }
        public long Duration { get; set; }
        public long RegPathLength { get; set; }
        public long RegDataLength { get; set; }
        public uint processId;

        public string RegPath { get; set; }
        public string RegData { get; set; }

        public string OperationString { get { return OperationNameFromCode((uint)Operation); } }
        public SiteInfo StackSite { get; set; }

        public DateTime AbsoluteTime { get; internal set; }

        public static RegistryEvent ReadRegistryEvent(System.IO.BinaryReader reader)
        {
            if (!reader.BaseStream.CanRead)
                return null;
            try
            {
                // Object initializers run in written order, so these assignments follow the field
                // order of the stream. OperationResult is read unsigned and widened to long, so it
                // is never negative.
                RegistryEvent result = new RegistryEvent()
                {
                    Time = reader.ReadInt64(),
                    Duration = reader.ReadInt64(),
                    Operation = reader.ReadInt32(),
                    RegPathLength = reader.ReadInt32(),
                    RegDataLength = reader.ReadInt32(),
                    processId = reader.ReadUInt32(),
                    OperationResult = reader.ReadUInt32(),
                };
                // This word is read only to step over the last header field; its value is not
                // used.
                uint reserved1 = reader.ReadUInt32();
                if (result.RegPathLength > 0)
                {
                    // The lengths count bytes, not characters: Encoding.Unicode is UTF-16
                    // little-endian, so a path length of 10 gives 5 characters. The value came
                    // from ReadInt32, so the Math.Min cap never changes it.
                    int length = (int)(Math.Min(result.RegPathLength, int.MaxValue));
                    // Fewer bytes than requested means the record is truncated, and it is rejected.
                    byte[] data = reader.ReadBytes((int)(result.RegPathLength));
                    int bytesRead = data.Length;
                    if (bytesRead < length)
                        throw new System.IO.EndOfStreamException();
                    result.RegPath = Encoding.Unicode.GetString(data, 0, length);
                }
                else
                {
                    // Zero or negative lengths give empty strings rather than null, so RegPath and
                    // RegData are never null on a returned event.
                    result.RegPath = "";
                }
                if (result.RegDataLength > 0)
                {
                    int length = (int)(Math.Min(result.RegDataLength, int.MaxValue));
                    // The same short-read rule as the path block applies: the EndOfStreamException
                    // falls to the outer catch and the record yields null.
                    byte[] data = reader.ReadBytes((int)(result.RegDataLength));
                    int bytesRead = data.Length;
                    if (bytesRead < length)
                        throw new System.IO.EndOfStreamException();
                    result.RegData = Encoding.Unicode.GetString(data, 0, length);
                }
                else
                {
                    result.RegData = "";
                }
                return result;
            }
            catch { return null; }
        }
        /// <summary>
        /// Codes 1 through 20 have names; any other code, including 0, gives "Unknown". Unlike the
        /// network parser, the registry parser keeps such records.
        /// </summary>
        internal static string OperationNameFromCode(uint sizer)
        {
            switch (sizer)
            {
                case 1: return "RegSetValueEx";
                case 2: return "RegSetKeyValue";
                case 3: return "RegSaveKeyEx";
                case 4: return "RegSaveKey";
                case 5: return "RegRestoreKey";
                case 6: return "RegReplaceKey";
                case 7: return "RegQueryValueEx";
                case 8: return "RegOpenKeyEx";
                case 9: return "RegOpenCurrentUser";
                case 10: return "RegGetValue";
                case 11: return "RegEnumValue";
                case 12: return "RegEnumKeyEx";
                case 13: return "RegDeleteValue";
                case 14: return "RegDeleteTree";
                case 15: return "RegDeleteKeyValue";
                case 16: return "RegDeleteKeyEx";
                case 17: return "RegDeleteKey";
                case 18: return "RegCreateKeyEx";
                case 19: return "RegCopyTree";
                case 20: return "RegCloseKey";
            }
            return "Unknown";
        }
    }
}
