/*
 * Turns binary trace records of graphics handle calls, such as CreateBitmap or DeleteObject, into
 * ApiCallRecord objects. The static constructor parses the embedded GdiOperations table once into
 * two lookups keyed by operation code: one for the name and one for the group number. FromBinary
 * reads a fixed header and a UTF-16 text payload, then labels the record from both lookups. Any
 * read or lookup failure yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace Analysis
{
    internal sealed class ApiCallRecord : ApiEventBase
    {
        /// <summary>
        /// Each entry is Name~code~group, all in hex, with entries separated by CRLF and a trailing
        /// comma on all but the last; text after a third tilde is ignored by the parser.
        /// </summary>
        private const string GdiOperations =
            "CreateBitmap~0x01~0x05,\r\nCreateBitmapIndirect~0x02~0x05,\r\nCreateBrushIndirect~0x03~0x10,\r\nCreateColorSpaceA~0x04~0x08,\r\nCreateColorSpaceW~0x05~0x08,\r\nCreateCompatibleBitmap~0x06~0x05,\r\nCreateCompatibleDC~0x07~0x01,\r\nCreateDCA~0x08~0x01,\r\nCreateDCW~0x09~0x01,\r\nCreateDIBitmap~0x0a~0x05,\r\nCreateDIBPatternBrush~0x0b~0x10,\r\nCreateDIBPatternBrushPt~0x0c~0x10,\r\nCreateDIBSection~0x0d~0x05,\r\nCreateDiscardableBitmap~0x0e~0x5,\r\nCreateEllipticRgn~0x0f~0x04,\r\nCreateEllipticRgnIndirect~0x10~0x04,\r\nCreateEnhMetaFileA~0x11~0x50,\r\nCreateEnhMetaFileW~0x12~0x50,\r\nCreateFontA~0x13~0x0a~0x0a,\r\nCreateFontIndirectA~0x14~0x0a,\r\nCreateFontIndirectExA~0x15~0x0a,\r\nCreateFontIndirectExW~0x16~0x0a,\r\nCreateFontIndirectW~0x17~0x0a,\r\nCreateFontW~0x18~0x0a,\r\nCreateHalftonePalette~0x19~0x08,\r\nCreateHatchBrush~0x1a~0x10,\r\nCreateICA~0x1b~0x60,\r\nCreateICW~0x1c~0x60,\r\nCreateMetaFileA~0x1d~0x50,\r\nCreateMetaFileW~0x1e~0x50,\r\nCreateOPMProtectedOutputs~0x1f~0x1f,~//auskommentiert\r\nCreatePalette~0x20~0x08,\r\nCreatePatternBrush~0x21~0x10,\r\nCreatePen~0x22~0x30,\r\nCreatePenIndirect~0x23~0x30,\r\nCreatePolygonRgn~0x24~0x04,\r\nCreatePolyPolygonRgn~0x25~0x04,\r\nCreateRectRgn~0x26~0x04,\r\nCreateRectRgnIndirect~0x27~0x04,\r\nCreateRoundRectRgn~0x28~0x04,\r\nCreateScalableFontResourceA~0x29~0x0a,~//auskommentiert\r\nCreateScalableFontResourceW~0x2a~0x0a,~//auskommentiert\r\nCreateSolidBrush~0x2b~0x10,\r\nGetEnhMetaFileA~0x30~0x50,\r\nGetEnhMetaFileW~0x31~0x50,\r\nExtCreatePen~0x32~0x30,\r\nPathToRegion~0x33~0x04,\r\nExtCreateRegion~0x34~0x04,\r\nGetDC~0x35~0x01,\r\nGetDCEx~0x36~0x01,\r\nGetWindowDC~0x37~0x01,\r\nLoadBitmapA~0x38~0x05,\r\nLoadBitmapW~0x39~0x05,\r\nDeleteColorSpace~0x101~0x08,\r\nDeleteDC~0x102~0x01,\r\nDeleteEnhMetaFile~0x103~0x50,\r\nDeleteMetaFile~0x104~0x50,\r\nDeleteObject~0x105~0x105,\r\nDestroyOPMProtectedOutput~0x106~0x106,\r\nDestroyPhysicalMonitorInternal~0x107~0x107,\r\nCloseMetaFile~0x108~0x50,\r\nCloseEnhMetaFile~0x109~0x50\r\n";

		/// <summary>
		/// Maps operation code to name; filled once by the static constructor and afterwards only
		/// read by GetOpName.
		/// </summary>
		private static Dictionary<int, string> s_hOps =
				new Dictionary<int, string>();
        /// <summary>
        /// Maps operation code to group number; FromBinary indexes it with no fallback.
        /// </summary>
        private static Dictionary<int, int> s_hOpsGroup =
                new Dictionary<int, int>();

        static ApiCallRecord()
        {
            // Splitting on '\n' leaves a trailing '\r' on each line, plus an empty string after
            // the final CRLF, which the check below skips.
            foreach (var strLine in GdiOperations.Split('\n'))
            {
                if (!string.IsNullOrEmpty(strLine))
                {
                    var strSplit = strLine.Split('~');
                    // Split(',')[0] drops the trailing comma, and TrimEnd removes the '\r' left on
                    // the last entry; Convert.ToInt32 with base 16 accepts the 0x prefix, so
                    // 'DeleteDC~0x102~0x01,\r' yields code 258.
                    var iOpType = Convert.ToInt32(strSplit[1].Split(',')[0].TrimEnd(), 16);
                    var strOpName = strSplit[0];

                    // Indexer assignment, so a repeated code keeps the last name instead of
                    // throwing.
                    s_hOps[iOpType] = strOpName;

                    // Every entry in the table has a third field, so each code also gets a group;
                    // for DeleteDC that is 1.
                    if (strSplit.Length > 2)
                    {
                        s_hOpsGroup[iOpType] = Convert.ToInt32(strSplit[2].Split(',')[0].TrimEnd(), 16);
                    }
                }
            }
        }

		/// <summary>
		/// Returns the table name, or else the code as four-digit uppercase hex; 0x3A gives 003A.
		/// </summary>
		private static string GetOpName(int iOpType)
		{
		    try
		    {
		        return s_hOps[iOpType];
		    }
		    catch
		    {
		        return iOpType.ToString("X4");
		    }
		}

        /// <summary>
        /// Layout: int32 thread id, three uint64 values (time, duration, handle), five int32 values
        /// (op code, text byte count, stack site, result, one ignored), then byte-count bytes of
        /// UTF-16 text, 48 header bytes in all. A truncated stream, a negative count or an unknown
        /// op code throws inside the try and returns null, without rewinding bytes already
        /// consumed.
        /// </summary>
        public static ApiCallRecord FromBinary(BinaryReader brReader)
        {
            try
            {
                var iThreadID = brReader.ReadInt32();
                var lTime = brReader.ReadUInt64();
                var lDuration = brReader.ReadUInt64();
                var lHandle = brReader.ReadUInt64();
                var iOpType = brReader.ReadInt32();
                var iByteCount = brReader.ReadInt32();
                var iStackSite = brReader.ReadInt32();
                var iResult = brReader.ReadInt32();
                // Read and discarded to advance past the last header field before the text.
                brReader.ReadInt32();

                var arrText = new byte[iByteCount];
				brReader.Read(arrText, 0, iByteCount);


                // The group lookup has no fallback, so a code missing from the table throws here
                // and the caller gets null.
                return new ApiCallRecord()
                {
                    ThreadId = iThreadID,
                    RelativeTime = (long)lTime,
                    Duration = lDuration,
                    Handle = lHandle,
                    OperationType = iOpType,
                    InfoText = Encoding.Unicode.GetString(arrText),
                    StackSite = iStackSite,
                    OperationResult = iResult,
                    Operation = GetOpName(iOpType),
                    OperationGroup = s_hOpsGroup[iOpType]
                };
            }
            catch
            {
                return null;
            }
        }

        public int ThreadId { get; set; }
        public long RelativeTime { get; set; }
        /// <summary>
        /// Receives the uint64 duration converted to double, so values above 2^53 lose precision.
        /// </summary>
        public double Duration { get; set; }

        public string Operation { get; set; }
        public int OperationResult { get; set; }
        public string InfoText { get; set; }
        public int StackSite { get; set; }

        public int OperationType { get; set; }

        /// <summary>
        /// Not set by FromBinary; it stays default(DateTime) until code in this assembly assigns
        /// it.
        /// </summary>
        public DateTime AbsoluteTime { get; internal set; }

        /// <summary>
        /// Assigned only in FromBinary's initializer, from the group table.
        /// </summary>
        public int OperationGroup { get; private set; }
    }
}
