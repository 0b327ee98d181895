using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    internal sealed class ObjectNodeMap : Dictionary<long, AllocationSiteRef>
    {
        /// <summary>
        /// Records hold an Int64 key, Samples, Duration, Index (Int32) and, in version 2, two
        /// more bytes: 20 or 22 bytes each. The first failed read, including end of file, ends the
        /// loop and returns the partial map. A repeated key keeps its last record.
        /// </summary>
        public static ObjectNodeMap ReadSamples(FileStream stream, RtaProgressInfo progress)
        {
            ObjectNodeMap map = new ObjectNodeMap();
            try
            {
                BinaryReader binaryReader = new BinaryReader(stream);
                int version = 1;
                // A leading UInt16 of 65282 marks version 2. Otherwise the stream rewinds, because
                // those bytes belong to the first record.
                if (binaryReader.ReadUInt16() == 65282)
                {
                    version = 2;
                }
                else
                {
                    binaryReader.BaseStream.Seek(0L, SeekOrigin.Begin);
                }
                long length = binaryReader.BaseStream.Length;
                while (true)
                {
                    long key = binaryReader.ReadInt64();
                    int samples = binaryReader.ReadInt32();
                    int duration = binaryReader.ReadInt32();
                    int index = binaryReader.ReadInt32();
                    byte flags = 0;
                    byte kind = 0;
                    if (version >= 2)
                    {
                        flags = binaryReader.ReadByte();
                        kind = binaryReader.ReadByte();
                    }
                    map[key] = new AllocationSiteRef
                    {
                        Samples = samples,
                        Duration = duration,
                        Index = index,
                        Flags = flags,
                        Kind = kind
                    };
                    // Fraction read so far, for example position 500 of length 1000 gives 0.5.
                    double percent = (double)binaryReader.BaseStream.Position / (double)length;
                    progress?.Set(percent);
                }
            }
            catch (Exception)
            {
            }
            return map;
        }
    }
}
