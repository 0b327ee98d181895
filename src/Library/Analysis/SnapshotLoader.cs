/*
 * Builds a heap snapshot from text dump files and merges it into a caller's HeapSnapshot.
 * LoadSnapshot drives the work: ReadDrtMoFile splits the main file into bracketed sections and
 * routes each line to a Parse helper that fills a fresh snapshot, and then ReadDrtLoFile sums
 * per-class generation and dispose figures into the class statistics that the first file produced.
 * Only non-empty results replace the caller's collections, and counts from the lookup sections are
 * copied onto the class statistics. A malformed line in the main file is dropped on its own, while
 * a failure in the second file ends its reading but keeps the records already read.
 * LoadExtendedData reads two further sibling files separately.
 */
namespace Analysis
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.Controls;
    using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;

    using File = System.IO.File;

    /// <summary>
    /// Holds only the two paths and an optional progress sink; each LoadSnapshot call builds a new
    /// HeapSnapshot, so no parsed state carries over between calls.
    /// </summary>
    internal sealed class SnapshotLoader
    {

        /// <summary>
        /// Path of the sectioned main file; LoadExtendedData also derives its two sibling paths
        /// from this value.
        /// </summary>
        private readonly string DrtMoFilePath;
        /// <summary>
        /// Path of the per-class record file read by ReadDrtLoFile; if the file is missing, that
        /// step is skipped.
        /// </summary>
        private readonly string DrtLoFilePath;

        /// <summary>
        /// May be null: ReadDrtMoFile checks it before each update, and LoadExtendedData passes it
        /// on unchanged.
        /// </summary>
        private RtaProgressInfo progressInfo;

        public SnapshotLoader(string eventsFilePath, string mTypeFilePath, RtaProgressInfo rtaProgressInfo)
        {
            this.DrtMoFilePath = eventsFilePath;
            this.DrtLoFilePath = mTypeFilePath;
            this.ProgressInfo = rtaProgressInfo;
        }

        public RtaProgressInfo ProgressInfo
        {
            get { return this.progressInfo; }
            private set { this.progressInfo = value; }
        }

        /// <summary>
        /// The caller's data changes only for collections that came out non-empty, so a missing,
        /// empty or unreadable file leaves data as it was. The per-type counts below are written
        /// onto whatever data.classStats holds after the first copies: the new list, or the
        /// caller's existing one when the file had no type section.
        /// </summary>
        public void LoadSnapshot(ref HeapSnapshot data)
        {
            string tfpath = DrtMoFilePath;
            if (!File.Exists(tfpath))
            {
                System.Diagnostics.Trace.WriteLine("NO..MO");
                return;
            }
            FileInfo nfl = new FileInfo(tfpath);
            // A zero-length file returns here, which also keeps ReadDrtMoFile from dividing by a
            // zero stream length in its progress figure.
            if (nfl.Length == 0)
            {
                System.Diagnostics.Trace.WriteLine("MO BUT 0");
                return;
            }
            System.Diagnostics.Trace.WriteLine("MO");
            HeapSnapshot snapshot = new HeapSnapshot();
            // Order matters: ReadDrtLoFile looks up and resets the class statistics that
            // ReadDrtMoFile has just parsed, so with the calls swapped it would find none to
            // update.
            ReadDrtMoFile(tfpath, snapshot);
            ReadDrtLoFile(snapshot);

            if (snapshot.DetailRoots.Any())
            {
                data.DetailRoots = snapshot.DetailRoots;
            }
            if (snapshot.Names.Any())
            {
                data.Names = snapshot.Names;
            }
            if (snapshot.classStats.Any())
            {
                data.classStats = snapshot.classStats;
            }
            if (snapshot.EventHandlerRootedTypes.Any())
            {
                data.EventHandlerRootedTypes = snapshot.EventHandlerRootedTypes;
                // Rooted object addresses are copied only when the rooted type table has entries;
                // a file with objects but no types leaves the caller's set unchanged.
                data.EventHandlerRootedObjects = snapshot.EventHandlerRootedObjects;
                data.classStats.ForEach(a =>
                    {
                    int nTmp = 0;
                    // Types absent from the table keep their current
                    // EventHandlerDirectedRootedCount rather than being set to zero.
                    if (snapshot.EventHandlerRootedTypes.TryGetValue(a.TypeName, out nTmp))
                    {
                        a.EventHandlerDirectedRootedCount = nTmp;
                    }
                });
            }

            if (snapshot.DictionaryPerformanceWarningsTypes.Any())
            {
                data.DictionaryPerformanceWarningsTypes = snapshot.DictionaryPerformanceWarningsTypes;
                data.classStats.ForEach(a =>
                    {
                    int nTmp = 0;
                    // As above, only matching type names are updated; other types keep their
                    // NumberOfPerformanceWarnings.
                    if (snapshot.DictionaryPerformanceWarningsTypes.TryGetValue(a.TypeName, out nTmp))
                    {
                        a.NumberOfPerformanceWarnings = nTmp;
                    }
                });
            }

            if (snapshot.stackRecords != null)
            {
                if (snapshot.stackRecords.Any())
                {
                    // TypeExt records are indexed by type name; when several share a name, the
                    // last one read wins.
                    var typesByName = new Dictionary<string, TypeStatistic>();
                    foreach (var item in snapshot.stackRecords)
                    {
                        var typeName = item.Type;
                        typesByName[typeName] = item;
                    }

                    data.classStats.ForEach(a =>
                    {
                        //there is GC that have TypeName not mapped to the TypeExt list. We need to populate this correctly without causing an outofrange
                        TypeStatistic tmpValue = null;
                        // The retained figures are the matching TypeExt values plus the type's own
                        // Count and TotalSize. For example, a TypeExt entry with Count 5 and Size
                        // 400 and a type with Count 2 and TotalSize 64 give RetainedCount 7 and
                        // RetainedSize 464. Without a match, the existing retained values are kept
                        // and still get the type's own figures added.
                        if (typesByName.TryGetValue(a.TypeName, out tmpValue))
                        {
                            a.RetainedCount = tmpValue.Count;
                            a.RetainedSize = tmpValue.Size;
                        }
                        a.RetainedCount += a.Count;
                        a.RetainedSize += a.TotalSize;
                    });
                }
            }
            System.Diagnostics.Trace.WriteLine("/MO");
        }

        /// <summary>
        /// Reads the per-class record file as lines decoded with Encoding.Unicode and folds each
        /// record into the class statistics already in eData. A record is matched first by type
        /// name and otherwise by metadata token plus module load address.
        /// </summary>
        private void ReadDrtLoFile(HeapSnapshot eData)
        {
            var fInfo = new FileInfo(DrtLoFilePath);
            if (!fInfo.Exists)
            {
                return;
            }

            // Records are collected first and merged after the stream is closed.
            List<ClassStatsRecord> lazyLst = new List<ClassStatsRecord>();

            FileStream stream = null;

            try
            {
                // ReadLine pulls one byte per call, so the 10 MB buffer serves most reads from
                // memory; FileShare.Read lets other readers open the file meanwhile.
                stream = new FileStream(DrtLoFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 10 * 1024 * 1024);

                string sLine = string.Empty;
                while (true)
                {
                    #region while (true)

                    try
                    {
                        // A read error ends the loop, keeping the lines read so far; a null
                        // return also ends the loop.
                        sLine = ReadLine(stream, Encoding.Unicode);
                    }
                    catch
                    {
                        sLine = null;
                    }

                    if (sLine == null)
                    {
                        break; //end of stream
                    }

                    // Trailing carriage returns and NULs are trimmed, and blank lines are skipped.
                    // If a ClassStatsRecord constructor throws, the outer handler catches it and
                    // the loop ends; records read before that line are still merged below.
                    string trimmedLine = sLine.TrimEnd('\r').TrimEnd('\0');
                    if (!String.IsNullOrEmpty(trimmedLine))
                    {
                        lazyLst.Add(new ClassStatsRecord(trimmedLine));
                    }
                    #endregion while (true)
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                }
            }


            int unmatchedCount = 0;

            //set dictionary for speed
            var typesByName = new Dictionary<string, TypeStatistics>();
            // The fallback lookup is keyed by a TimeRange whose StartTicks carries the class
            // metadata token and EndTicks the module load address. In both maps, the last
            // statistic with a given name or key wins.
            var typesByKey = new Dictionary<TimeRange, TypeStatistics>();
            eData.classStats.ForEach(a =>
                {
                typesByName[a.TypeName] = a;
                TimeRange k = new TimeRange() { StartTicks = a.ClassMetaDataToken, EndTicks = a.ModuleLoadAddress };
                typesByKey[k] = a;
                // Every generation count and size and both dispose counters are zeroed before
                // summing, so afterwards they hold only this file's totals.
                a.Gen0Count = 0;
                a.Gen1Count = 0;
                a.Gen2Count = 0;
                a.Gen3Count = 0;
                a.Gen4Count = 0;

                a.Gen0Size = 0;
                a.Gen1Size = 0;
                a.Gen2Size = 0;
                a.Gen3Size = 0;
                a.Gen4Size = 0;
                a.DisposeCounts = 0;
                a.DisposesLeaks = 0;
            });

            lazyLst.ForEach(a =>
                {
                TypeStatistics clzf = null;
                // The name lookup comes first; the token and address pair is tried only when the
                // name finds nothing. Records that match neither are counted and skipped.
                var r = typesByName.TryGetValue(a.ClassName, out clzf);
                if (clzf == null)
                {
                    TimeRange k = new TimeRange() { EndTicks = a.ModuleLoadAddress, StartTicks = a.ClassMetaDataToken };
                    var rr = typesByKey.TryGetValue(k, out clzf);
                }
                if (null == clzf)
                {
                    unmatchedCount++;
                    return; //Nothing
                }
                // Figures add up across records: two records for one class with Gen0Count 3 and 4
                // leave Gen0Count at 7.
                clzf.Gen0Count += a.Gen0Count;
                clzf.Gen1Count += a.Gen1Count;
                clzf.Gen2Count += a.Gen2Count;
                clzf.Gen3Count += a.Gen3Count;
                clzf.Gen4Count += a.Gen4Count;

                clzf.Gen0Size += a.Gen0Size;
                clzf.Gen1Size += a.Gen1Size;
                clzf.Gen2Size += a.Gen2Size;
                clzf.Gen3Size += a.Gen3Size;
                clzf.Gen4Size += a.Gen4Size;

                clzf.DisposeCounts += a.DisposeCount;
                clzf.DisposesLeaks += a.DisposeLeaks;
            });
        }

        /// <summary>
        /// Reads the main file as ASCII-decoded lines and reports progress as stream position over
        /// length, so 5 MB read of a 10 MB file reports 0.5. A line starting with '[' becomes the
        /// current section header, and each later line goes to the parser chosen by that header's
        /// prefix until the next header. Lines before any header, and lines in sections without a
        /// parser, are dropped.
        /// </summary>
        private void ReadDrtMoFile(string dataFilePath, HeapSnapshot eData)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(dataFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 10 * 1024 * 1024);

                string sLine, section = "";
                // Starts non-null so that the first pass reads; it becomes null only to signal the
                // end.
                string li = string.Empty;
                double tmoStreamLength = (double)stream.Length;

                while (true)
                {
                    try
                    {
                        // After a null line li stays null and the loop ends below; li is cleared
                        // before the read, so an exception from ReadLine also ends the loop, while
                        // one from the progress update keeps the line just read.
                        if (li != null)
                        {
                            li = null;
                            li = ReadLine(stream, Encoding.ASCII);
                            double nn = (double)stream.Position / tmoStreamLength;
                            var h = ProgressInfo;
                            if (null != h)
                            {
                               h.UpdateState(nn);
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (li == null)
                    {
                        break;
                    }

                    sLine = li.TrimEnd('\r').TrimEnd('\0');
                    if (string.IsNullOrEmpty(sLine))
                    {
                        continue;
                    }

                    // Headers are stored whole, so the prefix tests below also accept a header
                    // with text after its name.
                    if (sLine.StartsWith("["))
                    {
                        section = sLine; //something like [Roots]
                        continue;
                    }

                    // The prefix tests are ordered: "[TypeExt" must come before "[Type", which
                    // would also match it, and "[RootsStat" must come before "[Roots".
                    if (section.StartsWith("[TypeExt"))
                    {
                        // Each parser returns false for a line it cannot parse; the result is
                        // ignored, so a bad line drops only itself and reading continues.
                        bool ret = this.ParseTypeExt(sLine, eData.stackRecords);
                        continue;
                    }

                    if (section.StartsWith("[EventHandlerRootedTypes"))
                    {
                        bool ret = this.ParseEventHandlerRootedTypes(sLine, eData.EventHandlerRootedTypes);
                        continue;
                    }

                    if (section.StartsWith("[DictionaryPerformanceTypes"))
                    {
                        this.ParseDictionaryPerformanceTypes(sLine, eData.DictionaryPerformanceWarningsTypes);
                        continue;
                    }

                    if (section.StartsWith("[EventHandlerRootedObjects"))
                    {
                        bool ret = this.ParseEventHandlerRootedObjects(sLine, eData.EventHandlerRootedObjects);
                        continue;
                    }

                    if (section.StartsWith("[Type"))
                    {
                        bool sRet = ParseTypeList(sLine, eData.classStats);
                        continue;
                    }

                    // Lines under RootsStat and Site headers are read and discarded.
                    if (section.StartsWith("[RootsStat"))
                    {

                        continue;
                    }

                    if (section.StartsWith("[Roots"))
                    {
                        bool sRet = ParseDetailRootList(sLine, eData.DetailRoots);
                        continue;
                    }

                    if (section.StartsWith("[Site"))
                    {
                        continue;
                    }

                    if (section.StartsWith("[Name"))
                    {
                        bool sRet = ParseNameList(sLine, eData.Names);
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure outside the per-line handling, such as the file failing to open, stops
                // reading; anything already parsed stays in eData.
                System.Diagnostics.Trace.WriteLine(e);
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Adds the record's count to any count already stored for the same type, so two lines for
        /// one type with counts 3 and 4 store 7. Header lines and unparsable lines return false;
        /// only exceptions other than EndOfStreamException and ArgumentException are traced.
        /// </summary>
        private bool ParseDictionaryPerformanceTypes(string tempString,
            Dictionary<string, int> dictionaryPerformanceWarningsTypes)
        {
            try
            {
                PerformanceTypeEntry item = new PerformanceTypeEntry(tempString);
                int count = 0;
                if (dictionaryPerformanceWarningsTypes.TryGetValue(item.Type, out count))
                {
                    count = count + item.Count;
                }
                else
                {
                    count = item.Count;
                }

                dictionaryPerformanceWarningsTypes[item.Type] = count;
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Loads two optional companions of the main file. Their paths come from replacing every
        /// ".drtmo" in DrtMoFilePath with ".drtlo" and ".drtls"; DrtLoFilePath is not used here.
        /// Each file is read in its own try, so a failure in the first does not stop the second,
        /// and on failure the matching field of data keeps its previous value.
        /// </summary>
        public void LoadExtendedData(ref HeapSnapshot data)
        {
            string moFilePath = DrtMoFilePath;
            try
            {
                string loFilePath = moFilePath.Replace(".drtmo", ".drtlo");
                if (File.Exists(loFilePath))
                {
                    using (FileStream stream = new FileStream(loFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 10 * 1024 * 1024))
                    {
                        data.rootSummary = ObjectNodeMap.ReadSamples(stream, ProgressInfo);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Out of memory is handled by forcing a generation 2 collection and then calling
                // GC.WaitForFullGCComplete; any other exception is swallowed, leaving rootSummary
                // unchanged.
                GC.Collect(2);
                GC.WaitForFullGCComplete();
            }
            catch (Exception)
            {
            }

            try
            {
                string lsFilePath = moFilePath.Replace(".drtmo", ".drtls");
                if (File.Exists(lsFilePath))
                {
                    using (FileStream stream = new FileStream(lsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 10 * 1024 * 1024))
                    {
                        data.AllocationStackSiteId2SiteInfo = ObjectDetailsNode.ReadRecords(stream);
                        stream.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                GC.Collect(2);
                GC.WaitForFullGCComplete();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads a line byte by byte and ends it only at a 13 byte immediately followed by a 10
        /// byte. The pair is matched on raw bytes whatever the encoding, and a 13 followed by any
        /// other byte stays in the line. Returns null only when the stream is already at its end; a
        /// last line without the pair is returned without stripping. For example, bytes 65 66 13 10
        /// yield "AB".
        /// </summary>
        internal static string ReadLine(Stream stream, Encoding encoding)
        {
            List<byte> lineBytes = new List<byte>(1024);
            bool endOfStream = false;
            while (true)
            {
                int nextByte = stream.ReadByte();
                if (nextByte == -1)
                {
                    //end of stream
                    if (lineBytes.Count == 0)
                    {
                        return null;
                    }

                    endOfStream = true;
                    break;
                }

                lineBytes.Add((byte)nextByte);

                if (nextByte == 13 /*'\r'*/)
                {
                    int followingByte = stream.ReadByte();
                    lineBytes.Add((byte)followingByte);
                    if (followingByte == 10 /* '\n' */ )
                    {
                        break;
                    }
                }
            }

            if (!endOfStream)
            {
                // Drops the closing 13 and 10 bytes; at end of stream this is skipped because no
                // such pair was read.
                lineBytes = lineBytes.GetRange(0, lineBytes.Count - 2); // remove '\r' '\n'
            }
            // Only the Encoding.ASCII instance takes this branch and is decoded with
            // ConvertToUtf8; any other encoding goes to ConvertToUnicode. Leading and trailing CR,
            // LF and NUL are trimmed either way.
            if (encoding == Encoding.ASCII)
            {
                return CommonTools.ConvertToUtf8(lineBytes.ToArray()).Trim('\r', '\n', '\0');
            }

            return CommonTools.ConvertToUnicode(lineBytes.ToArray()).Trim('\r', '\n', '\0');
        }

        /// <summary>
        /// Adds one DetailRoot per line; unlike most parsers here, it traces nothing and returns
        /// false for any failure.
        /// </summary>
        private bool ParseDetailRootList(string tempString, ICollection<DetailRoot> roots)
        {
            try
            {
                DetailRoot drl = new DetailRoot(tempString);
                roots.Add(drl);
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool ParseAllocationSummaryList(string tempString, ICollection<AllocationSummary> summaries)
        {
            try
            {
                AllocationSummary summary = new AllocationSummary(tempString);
                summaries.Add(summary);
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the group under its groupId, so a later line with the same id replaces the
        /// earlier group rather than adding a second one.
        /// </summary>
        internal bool ParseObjectEntry(string tempString, IDictionary<long, ObjectReferenceGroup> groups, Dictionary<int, string> names, bool readTypeReferences = false)
        {
            try
            {
                ObjectReferenceGroup group = new ObjectReferenceGroup(tempString, names, readTypeReferences);
                groups[(long)group.groupId] = group;
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Maps the first tab-separated field, converted by Utility.FromHexString, to the second
        /// field. A repeated index overwrites its name, and a line with no tab fails at words[1]
        /// and is traced.
        /// </summary>
        private bool ParseNameList(string tempString, IDictionary<int, string> names)
        {
            try
            {
                string[] words = tempString.Split('\t');

                int index = (int)Utility.FromHexString(words[0]);
                string name = words[1];

                names[index] = name;
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Appends every parsed TypeStatistics, duplicates included; ReadDrtLoFile and LoadSnapshot
        /// later update these entries.
        /// </summary>
        private bool ParseTypeList(string tempString, ICollection<TypeStatistics> typeList)
        {
            try
            {
                TypeStatistics item = new TypeStatistics(tempString);
                typeList.Add(item);
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// The HashSet drops repeated addresses, yet the method still returns true for them.
        /// </summary>
        private bool ParseEventHandlerRootedObjects(string tempString, HashSet<UInt64> objects)
        {
            try
            {
                ObjectAddressEntry item = new ObjectAddressEntry(tempString);
                bool added = objects.Add(item.Address);
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Sums counts per type in the same way as ParseDictionaryPerformanceTypes.
        /// </summary>
        private bool ParseEventHandlerRootedTypes(string tempString, Dictionary<string, int> eventHandlerRootedTypes)
        {
            try
            {
                EventHandlerTypeEntry item = new EventHandlerTypeEntry(tempString);
                int count = 0;
                if (eventHandlerRootedTypes.TryGetValue(item.Type, out count))
                {
                    count = count + item.Count;
                }
                else
                {
                    count = item.Count;
                }

                eventHandlerRootedTypes[item.Type] = count;
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Keeps every TypeExt record in file order, duplicates included; LoadSnapshot later keeps
        /// only the last one per type name.
        /// </summary>
        private bool ParseTypeExt(string strTypeExt, ICollection<TypeStatistic> newTypeExtList)
        {
            try
            {
                TypeStatistic item = new TypeStatistic(strTypeExt);
                newTypeExtList.Add(item);
                return true;
            }
            catch (System.IO.EndOfStreamException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }
    }
}
