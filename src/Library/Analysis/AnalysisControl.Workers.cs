/*
 * Holds the worker objects of AnalysisControl, each carrying its inputs in fields and running one
 * callback-style method that ignores its state argument. DataLoader waits for a results file to
 * appear and stop growing. It then loads function infos, merges functions that share a fully
 * qualified name onto the lowest id, builds the locator maps and loads stack sites, reporting one
 * progress unit per stage even when a stage fails. DumpFileWriter asks the connector for the
 * platform and then writes four dump files. ZipSaver packs the owner's blob cache into an archive,
 * and SnapshotLoader extracts such an archive and loads the snapshot inside it. Completion is
 * signalled through boolean fields, and most failures are swallowed or only recorded.
 */
#pragma warning disable 1572, 1571, 419, 1574, 1587

namespace Analysis {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Ionic.Zip;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.Controls;
    using Pelreza.RuntimeAnalyzer.Forms;

    internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable {

        private sealed partial class DataLoader {
            /// <summary>
            /// Runs three stages in order (function infos, locators, stack sites), and each one
            /// reports exactly one progress unit from its finally block. Any exception inside a
            /// stage is swallowed, so a failed stage only leaves its target fields unchanged.
            /// </summary>
            internal void LoadInBackground(object state) {
                try {
                    // The wait ends when the file exists, when the pending counter drops to zero
                    // or below, or when the owner shuts down; in the last two cases the file may
                    // still be missing.
                    while (PendingCounter[0] > 0 && !File.Exists(CurrentName)) {
                        if (Owner.IsShuttingDown) break;
                        Thread.Sleep(UiHelper.UISleepCheckRate);
                    }

                    // Waits until the file length stays the same between two reads and the file is
                    // no longer locked. Example: lengths 4096 then 4096, unlocked, give a first
                    // pass that records 4096 and sleeps 50 ms and a second pass that breaks. A
                    // missing file makes Length throw, which skips LoadFunctionInfos.
                    long lastLength = 0L;
                    while (true) {
                        // A fresh FileInfo is built on each pass so that Length is read again
                        // instead of coming from a cached value.
                        FileInfo fileInfo = new FileInfo(CurrentName);
                        if (fileInfo.Length != lastLength) {
                            lastLength = fileInfo.Length;
                            Thread.Sleep(50);
                        } else if (fileInfo.Length == lastLength) {
                            if (CommonTools.IsFileLocked(fileInfo)) Thread.Sleep(100);
                            else break;
                        }
                    }

                    // FunctionsById is assigned only when loading succeeds. If it is still null,
                    // the next stage throws at Keys, and that exception is swallowed.
                    FunctionsById = Owner.LoadFunctionInfos(CurrentName);
                }
                catch {
                }
                finally {
                    ProgressInfo.Report(1L);
                }
                try {
                    Dictionary<long, long>   duplicateIds = new Dictionary<long, long>();
                    Dictionary<string, long> idsByName    = new Dictionary<string, long>();
                    // Ascending order makes the lowest id of each name the canonical one. The
                    // query is lazy, so both loops sort the keys again.
                    IOrderedEnumerable<long> orderedIds   = FunctionsById.Keys.OrderBy(id => id);
                    foreach (long functionId in orderedIds) {
                        FunctionInfo functionInfo = FunctionsById[functionId];
                        long firstId;
                        // Example: ids 3 and 7 both named A.B.M. Id 3 is recorded by name, while 7
                        // goes into duplicateIds as 7→3 and FunctionInfoMap[7] receives the
                        // FunctionInfo object of id 3.
                        if (idsByName.TryGetValue(functionInfo.FullQualifiedMethodName, out firstId)) {
                            if (functionId != firstId) {
                                // FunctionInfoMap[firstId] was already written for the lower id on
                                // an earlier iteration of this loop.
                                functionInfo = Owner.FunctionInfoMap[firstId];
                                duplicateIds[functionId] = firstId;
                            }
                        }
                        else {
                            idsByName[functionInfo.FullQualifiedMethodName] = functionId;
                            // Only the first id of each name reaches FunctionString2FunctionInfo,
                            // and the indexer overwrites any entry kept from an earlier load.
                            Owner.FunctionString2FunctionInfo[functionInfo.FullQualifiedMethodName] = functionInfo;
                        }
                        Owner.FunctionInfoMap[functionId] = functionInfo;
                    }
                    // Each duplicate reuses the LocatorInfo instance of its canonical id, which
                    // ascending order has already created in this loop. Every other id gets a new
                    // LocatorInfo built with "0".
                    foreach (long functionId in orderedIds) {
                        long firstId;
                        LocatorInfo locatorInfo;
                        FunctionInfo functionInfo;
                        if (duplicateIds.TryGetValue(functionId, out firstId) && Owner.FunctionId2LocatorInfo.TryGetValue(firstId, out locatorInfo)) {
                            Owner.FunctionId2LocatorInfo[functionId] = locatorInfo;
                        }
                        else if (Owner.FunctionInfoMap.TryGetValue(functionId, out functionInfo)) {
                            Owner.FunctionId2LocatorInfo[functionId] = new LocatorInfo(functionId, "0") { FunctionInfo = functionInfo };
                        }
                    }
                    // Starting from an empty dictionary means a failed LoadLocatorInfos copies
                    // nothing. Existing LocatorInfoMap entries are kept, and those with the same
                    // ids are overwritten.
                    Dictionary<long, LocatorInfo> locators = new Dictionary<long, LocatorInfo>();
                    try {
                        locators = Owner.LoadLocatorInfos(SecondaryPath);
                    }
                    catch {
                    }
                    foreach (long locatorId in locators.Keys) {
                        LocatorInfo locatorInfo = locators[locatorId];
                        Owner.LocatorInfoMap[locatorId] = locatorInfo;
                    }
                }
                catch { } finally {
                    ProgressInfo.Report(1L);
                }
                // HasHeapDump is set before the stack sites are loaded, so it stays true even when
                // that load fails.
                HasHeapDump = true;
                try {
                    // Both fields then refer to the same dictionary, and neither one is assigned
                    // if LoadStackSites throws.
                    SitesById = Owner.LoadStackSites(HeapPath);
                    Owner.StackSiteId2SiteInfo = SitesById;
                }
                catch { } finally {
                    ProgressInfo.Report(1L);
                }
                // IsBusy becomes true only after all three progress reports.
                IsBusy = true;
            }
        }

        /// <summary>
        /// Builds Options from the settings dictionary, installs it on the owner, and then updates
        /// the timeline chart.
        /// </summary>
        private sealed class OptionsApplier {
            public Dictionary<string, string> settings;
            public DataLoader loader;

            internal void ApplyOptions() {
                var options = new Options(settings);

                // ApplicationTypes is assigned only when it differs from currentApplicationTypes.
                if (loader.Owner.currentApplicationTypes != options.ApplicationTypes) {
                    loader.Owner.ApplicationTypes = options.ApplicationTypes;
                }

                // The object is installed first, so the four overrides below change the instance
                // the owner holds, and they replace whatever the settings produced for those
                // properties.
                loader.Owner.Options = options;
                loader.Owner.Options.PerformanceHideTinyMethods = loader.KeepFiles;
                loader.Owner.Options.PerformanceThresholdCycles4AvgExecTime = loader.StartTimeMs;
                loader.Owner.Options.PerformanceShowRecordingOptimizationWarning = loader.IsStarted;
                loader.Owner.Options.PerformanceThresholdOptimizationWarningPercent = loader.EndTimeMs;

                loader.Owner.ApplyOptions(loader.Owner.Options);
                // Progress is reported before the cancellation check, so a cancelled run still
                // counts this step.
                loader.ProgressInfo.Report(1L);
                // On cancellation only LastPath is shown, on the Y axis and in the status bar, and
                // the chart title, full-screen and grid steps are skipped.
                if (loader.IsCancelled) {
                    loader.Owner.TimelineControl?.SetYAxisTitle(loader.LastPath);
                    loader.Owner.ShowStatusMessage(loader.LastPath, true);
                    return;
                }

                if (loader.Owner.TimelineControl != null) {
                    // The title is skipped when the process command line contains "/$rta$skip"
                    // anywhere.
                    if (!Environment.CommandLine.Contains("/$rta$skip")) loader.Owner.TimelineControl.SetChartTitle(loader.LastPath);
                    if (loader.Owner.TimelineControl.ApplicationType != Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.CrashDump) {
                        // Full screen is requested only for a live session that is not a crash
                        // dump, and only when TraceJobControl and its Context are non-null.
                        if (loader.Owner.TimelineControl.IsLiveSession) loader.Owner.TraceJobControl?.Context?.SetFullScreen(true);
                    }
                    // The grid is shown only when compareFilePath is null or empty.
                    loader.Owner.TimelineControl.SetGridVisible(String.IsNullOrEmpty(loader.Owner.compareFilePath));
                }
            }
        }

        private sealed class ModuleLocator {
            public Assembly assembly;
            /// <summary>
            /// Uses ordinal, case-sensitive string equality between the module path and the
            /// assembly location.
            /// </summary>
            internal Boolean IsAssemblyModule(Module module) => module.FullyQualifiedName == assembly.Location;
        }

        private sealed class DumpFileWriter {
            public String dumpId;
            public AnalysisControl owner;
            public Exception lastError;
            public String outputFolder;
            public String fileBaseName;
            public Int32[] pendingCounter;
            public String sessionKey;
            public bool platformDone;

            internal void ReadPlatform(Object state) {
                try {
                    String command = "getPlatform " + dumpId;
                    // sessionKey is passed by ref so that the connector can replace it;
                    // WriteDumpFiles then uses the updated key.
                    owner.RtaConnector.SendCommand(dumpId, ref sessionKey, command, 0, owner);
                }
                catch (InvalidOperationException ex) {
                    // Only InvalidOperationException is kept in lastError, and other exceptions
                    // are dropped silently.
                    lastError = ex;
                }
                catch {
                }
                finally {
                    // platformDone is set even on failure, so it signals completion rather than
                    // success.
                    platformDone = true;
                }
            }

            /// <summary>
            /// Writes .drtmo, .drtm, .drtt and .drtgs files in that order and decrements the shared
            /// counter atomically after each success. An InvalidOperationException is recorded and
            /// stops the sequence. Example: a counter of 4 with the .drtt write failing ends at 2.
            /// Other exception types leave the method.
            /// </summary>
            internal void WriteDumpFiles(Object state) {
                try {
                    String objectsFile = outputFolder + @"\" + fileBaseName + ".drtmo";
                    // IsHeapDetailsReady is cleared before the objects file is written;
                    // LoadHeapDetails sets it again.
                    owner.IsHeapDetailsReady = false;
                    owner.SaveDrtmoFile(dumpId, sessionKey, objectsFile);
                }
                catch (InvalidOperationException ex) {
                    lastError = ex;
                    return;
                }
                Interlocked.Decrement(ref pendingCounter[0]);
                try {
                    String methodsFile = outputFolder + @"\" + fileBaseName + ".drtm";
                    owner.SaveDrtmFile(dumpId, sessionKey, methodsFile);
                }
                catch (InvalidOperationException ex) {
                    lastError = ex;
                    return;
                }
                Interlocked.Decrement(ref pendingCounter[0]);
                try {
                    String threadsFile = outputFolder + @"\" + fileBaseName + ".drtt";
                    owner.SaveDrttFile(dumpId, sessionKey, threadsFile);
                }
                catch (InvalidOperationException ex) {
                    lastError = ex;
                    return;
                }
                Interlocked.Decrement(ref pendingCounter[0]);
                try {
                    String sitesFile = outputFolder + @"\" + fileBaseName + ".drtgs";
                    owner.SaveDrtgsFile(dumpId, sessionKey, sitesFile);
                }
                catch (InvalidOperationException ex) {
                    lastError = ex;
                    return;
                }
                Interlocked.Decrement(ref pendingCounter[0]);
            }
        }

        private sealed class ParentProcessFilter {
            public Int32 parentId;
            /// <summary>
            /// Parent() may return null, and then the lifted comparison with parentId is false.
            /// </summary>
            internal Boolean MatchesParent(Process process) => process.Parent()?.Id == parentId;
            internal Boolean MatchesParentId(Process process) => process.Parent()?.Id == parentId;
        }

        private sealed class HeapDetailsLoader {
            public AnalysisControl owner;
            public String sessionKey;
            public String dumpId;
            public String heapName;

            /// <summary>
            /// ResultControl must be a CrashDumpResultView: otherwise view is null and WriteDump
            /// throws after QueryHeapDetails has already run. IsHeapDetailsReady is set only when
            /// both calls succeed.
            /// </summary>
            internal void LoadHeapDetails(Object state) {
                CrashDumpResultView view = owner.ResultControl as CrashDumpResultView;
                Int32[] columns = { 2 };
                Int32 detailLevel = 7;
                // The returned key replaces sessionKey for later use by this object.
                sessionKey = owner.QueryHeapDetails(dumpId, sessionKey, heapName, detailLevel);
                view.WriteDump(heapName, columns);
                owner.IsHeapDetailsReady = true;
            }
        }

        private sealed class ZipSaver {
            public AnalysisControl owner;
            public String zipPath;
            public Boolean saveDone;

            internal void SaveZip(Object state) {
                try {
                    ITimelineControl timeline = owner.TimelineControl;
                    bool hasModifiedMarks = timeline != null && timeline.HasModifiedUserMarks;
                    // With modified user marks, exportPath is shown on the Y axis and in the
                    // status bar before the save.
                    if (hasModifiedMarks) {
                        owner.TimelineControl?.SetYAxisTitle(owner.exportPath);
                        owner.ShowStatusMessage(owner.exportPath, true);
                    }
                    // Holding the blobCache lock keeps other code that locks it from changing the
                    // cache while its keys are enumerated and saved.
                    lock (owner.blobCache) {
                        ZipFile zip = new ZipFile(zipPath) {
                            TempFileFolder = PathUtils.TempDir,
                            Password = ZipPassword,
                            CompressionMethod = Ionic.Zip.CompressionMethod.BZip2,
                            CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed
                        };
                        foreach (String entryName in owner.blobCache.Keys) {
                            // Each cache key becomes an entry name, with its value as the entry
                            // content.
                            zip.AddEntry(entryName, owner.blobCache[entryName]);
                        }
                        zip.Save();
                        // snapshotToLoadGuid2 is updated only after Save succeeds.
                        owner.snapshotToLoadGuid2 = owner.ZipFileName;
                    }
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                }
                finally {
                    // saveDone is set even when the save failed, so it cannot tell success from
                    // failure.
                    saveDone = true;
                }
            }
        }

        private sealed class ExtractProgressTracker {
            public AnalysisControl owner;
            public String archivePath;
            public long totalBytes;
            public RtaProgressInfo progress;
            public Dictionary<string, long> bytesPerEntry;

            /// <summary>
            /// BytesTransferred is stored per entry name and overwritten, not added, because events
            /// report a running amount for the current entry. Example: totalBytes 1000, entry a at
            /// 600 and entry b at 200 give a fraction of 0.8.
            /// </summary>
            internal void OnExtractProgress(Object sender, ExtractProgressEventArgs args) {
                if (args.BytesTransferred == 0L) return;
                string fileName = args.CurrentEntry?.FileName;
                if (fileName == null) return;
                bytesPerEntry[fileName] = args.BytesTransferred;
                Double fraction = ((Double) bytesPerEntry.Select(
                    pair => pair.Value).Sum()) / ((Double) totalBytes);

                progress.SetProgress(fraction);
            }
        }

        private sealed class SnapshotLoader {
            public Boolean extractDone;
            public Boolean finished;
            public ExtractProgressTracker tracker;

            /// <summary>
            /// Normalises both paths and adds a trailing separator so that C:\out does not match
            /// C:\outside\x. The prefix check ignores case. An empty directory means the current
            /// directory, and any path error returns false, so that entry is skipped.
            /// </summary>
            private static Boolean IsWithinDirectory(String directory, String path) {
                try {
                    String basePath = Path.GetFullPath(String.IsNullOrEmpty(directory) ? "." : directory);
                    if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
                    String fullPath = Path.GetFullPath(path);
                    return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
                }
                catch {
                    return false;
                }
            }

            internal void ExtractArchive(Object state) {
                try {
                    var extractedFiles = new Dictionary<String, String>();
                    String outputDirectory = PathUtils.GetOutputDirectory(true, tracker.owner.loadStartedAt);
                    ZipFile archive = new ZipFile(tracker.archivePath) {
                        Password = ZipPassword,
                        CompressionMethod = Ionic.Zip.CompressionMethod.BZip2,
                        CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed
                    };
                    using (ZipFile zip = archive) {
                        // The total is taken before the handler is attached, so the tracker never
                        // divides by a stale total.
                        tracker.totalBytes = zip.Entries.Sum(entry => entry.UncompressedSize);
                        zip.ExtractProgress += tracker.OnExtractProgress;
                        foreach (ZipEntry entry in zip) {
                            // Path.GetExtension gives an empty string for names without an
                            // extension, so such entries share the key "".
                            String extension = Path.GetExtension(entry.FileName)?.ToLower();
                            if (extension != null) {
                                String targetPath = Path.Combine(outputDirectory, entry.FileName);
                                if (!IsWithinDirectory(outputDirectory, targetPath)) continue;
                                // A later entry with the same extension replaces the earlier path
                                // in extractedFiles.
                                extractedFiles[extension] = targetPath;
                                try {
                                    // An existing target is deleted first unless isNoDelMode is
                                    // set.
                                    if (File.Exists(targetPath) && !tracker.owner.isNoDelMode) File.Delete(targetPath);
                                    try {
                                        entry.ExtractWithPassword(outputDirectory, ZipPassword);
                                    }
                                    catch {
                                        // The internal password is tried only when ZipPassword is
                                        // null, and any failure for one entry is swallowed so the
                                        // loop moves on to the next entry.
                                        if (ZipPassword == null) {
                                            entry.ExtractWithPassword(outputDirectory, ZipPasswordInternal);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    // Completion is reported even when some entries failed or were skipped.
                    tracker.progress.Complete();
                    String methodsFile = null;
                    try {
                        methodsFile = extractedFiles[".drtm"];
                    }
                    catch {
                        // With no .drtm entry, the first key containing "drt" supplies the path,
                        // with its extension changed: out\data.drtt becomes out\data.drtm. If no
                        // key contains "drt", First throws into the outer catch and both flags
                        // stay false.
                        if (extractedFiles.Any()) methodsFile = Path.ChangeExtension(extractedFiles.First(pair => pair.Key.Contains("drt")).Value, ".drtm");
                    }
                    // extractDone is set before loading, while finished is set after LoadSnapshot
                    // returns or fails, since its exceptions are swallowed.
                    extractDone = true;
                    try {
                        tracker.owner.LoadSnapshot(methodsFile, false);
                    } catch { }
                    finished = true;
                }
                catch (Exception ex) {
                    AdminChecker.WriteMessage(Process.GetCurrentProcess(), ex.ToString());
                    Trace.WriteLine(ex);
                }
                finally {
                    // EndWait runs on every path, including failures.
                    tracker.owner.ProgressIndicator?.EndWait(tracker.owner.This);
                }
            }
        }

        private sealed partial class ExportState {
            /// <summary>
            /// Holds the view, item count, thread nodes, summary root and completion flag used by
            /// an export.
            /// </summary>
            public AnalysisControl View;
            public long ItemCount;
            public IEnumerable<CallTreeNode2> Threads;
            public ThreadSummaryNode2 Root;
            public Boolean IsDone;
        }
    }
}
