/*
 * Loads one thread's instrumented call tree from a binary trace file. The loader first rewrites
 * the function id on each coordinator instrumentation site to the id held in the coordinator's
 * function map. It then reads fixed-size trace records and hands the sites, records and
 * coordinator to CallTreeNode2.BuildInstrumentedTree. Binary layouts are read with BitConverter at
 * fixed offsets, and read failures are swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Analysis
{
    internal sealed class ThreadTraceLoader
    {
        public static CallTreeNode2 LoadThreadTree(long threadId, string fileName, IAnalysisContext coordinator)
        {
            try
            {
                // Whatever extension fileName has, it is replaced with .drtip, and the file is
                // read through a 10 MB buffer.
                using (var fs = new FileStream(Path.ChangeExtension(fileName, ".drtip"), FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024 * 10))
                {
                    var instrumentationSiteNodeMap = coordinator.InstrumentationSiteNodeInfo;
                    // The site entries belong to the coordinator, so changing FunctionId here also
                    // changes what any other user of that map sees.
                    foreach (var item in instrumentationSiteNodeMap)
                    {
                        if (coordinator.FunctionInfoMap.TryGetValue(item.Value.FunctionId, out var funcInfo))
                        {
                            if (item.Value.FunctionId != funcInfo.FunctionId)
                            {
                                item.Value.FunctionId = funcInfo.FunctionId;
                            }
                        }
                    }

                    var traceRecords =
                        TraceRecord.ReadRecords(new BinaryReader(fs));

                    return CallTreeNode2.BuildInstrumentedTree(threadId, instrumentationSiteNodeMap, traceRecords, coordinator);
                }
            }
            catch
            {
                // Any exception, such as a missing file, ends the load with null instead of a
                // tree.
                return null;
            }
        }

        internal sealed class InstrumentationSite
        {
            public int SiteId;
            public long FunctionId;
            public int Flags;

            public static Dictionary<int, InstrumentationSite> ReadSites(BinaryReader br)
            {
                // The stream is positioned past its first 4 bytes before reading. Each site then
                // takes 16 bytes: an int site id at 0, a long function id at 4 and int flags at
                // 12.
                var offset = br.BaseStream.Seek(4, SeekOrigin.Begin);
                var map = new Dictionary<int, InstrumentationSite>();
                try
                {
                    var bytes = br.ReadBytes((int)br.BaseStream.Length);
                    for (var i = 0; i < bytes.Length; i += 16)
                    {
                        var nodeInfo = new InstrumentationSite
                        {
                            SiteId = BitConverter.ToInt32(bytes, i + 0 * 4),
                            FunctionId = BitConverter.ToInt64(bytes, i + 1 * 4),
                            Flags = BitConverter.ToInt32(bytes, i + 3 * 4)
                        };
                        // A repeated site id overwrites the earlier entry, so the last one read
                        // wins.
                        map[nodeInfo.SiteId] = nodeInfo;
                    }
                }
                catch
                {
                    // Ignore
                }

                return map;
            }
        }

        internal sealed class TraceRecord
        {
            public int SiteId;
            public long HitCount;
            public long EndTicks;
            public long StartTicks;


            public static List<TraceRecord> ReadRecords(BinaryReader br)
            {
                var records = new List<TraceRecord>();
                try
                {
                    var buff = br.ReadBytes((int)br.BaseStream.Length);
                    // Each record takes 24 bytes: an int site id at 0, an int hit count at 4
                    // widened to long, start ticks at 8 and end ticks at 16. For example, the
                    // record at idx 48 reads ticks from 56 and 64.
                    for (var idx = 0; idx < buff.Length; idx += 24)
                    {
                        var rec = new TraceRecord
                        {
                            SiteId = BitConverter.ToInt32(buff, idx),
                            HitCount = BitConverter.ToInt32(buff, idx + 4),
                            StartTicks = BitConverter.ToInt64(buff, idx + 8),
                            EndTicks = BitConverter.ToInt64(buff, idx + 16)
                        };
                        records.Add(rec);
                    }
                }
                catch
                {
                    // Ignore
                }

                // A trailing fragment shorter than 24 bytes makes BitConverter throw, and the
                // empty catch keeps the records read before it.
                return records;
            }
        }
    }
}
