/*
 * Background work for the allocation stacks view, loading capture output files into the view's
 * shared allocationData and analysisSession and then refreshing the view. RunCapture runs the
 * heap-details command, then loads the managed-object snapshot, bucket distribution, cache map and
 * root paths, and hands ReloadProcessTree to UiHelper.InvokeSynchronously. ProcessManagedObjects
 * polls until heap details are ready, loads a chain of files derived from a ".drtmo" base path,
 * and queues FinishObjectRootsWork to load roots on the thread pool. Both coordinate through the
 * owner's displayDepth counter and locks on allocationData. The smaller classes set filter and
 * focus flags on functions, compare tree rows by a signed sort direction, and split nodes across
 * processors with Parallel.For.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        private sealed partial class CaptureClosure
        {
            /// <summary>
            /// Runs the heap-details command and then loads whatever result files exist on disk, in
            /// a fixed order. Exceptions from loading go to the outer catch, which traces them and
            /// closes the wait indicator and progress.
            /// </summary>
            internal void RunCapture(object state)
            {
                try
                {
                    if (Options.CaptureGcRoots)
                    {
                        // When roots are requested and displayDepth is already above zero, the
                        // whole run returns at once, so no command runs and no file is loaded.
                        if (Owner.displayDepth > 0)
                        {
                            return;
                        }
                        // Taken only when roots are captured. The decrement follows
                        // RunHeapDetailsCommand, also when it throws, and FinishObjectRootsWork
                        // ends the wait indicator only once this count is back to zero.
                        Interlocked.Increment(ref Owner.displayDepth);
                    }

                    try
                    {
                        // Roots count 4 steps, managed objects 2 and heap details 1, so with all
                        // three options set RunHeapDetailsCommand gets 7.
                        int totalSteps = 0;
                        if (Options.CaptureGcRoots)
                        {
                            totalSteps = totalSteps + 4;
                            // This wait indicator on Panel1 is ended near the end of this method,
                            // on both the success path and the error path.
                            Owner.Context?.ProgressIndicator?.BeginWait(Owner.detailSplitContainer.Panel1);
                            ProgressInfo = Owner.Context.UpdateProgressStart("Processing Object Roots..");
                        }
                        if (Options.CaptureManagedObjectInstances)
                        {
                            totalSteps = totalSteps + 2;
                        }
                        if (Options.CaptureHeapDetailsFlag)
                        {
                            totalSteps = totalSteps + 1;
                        }
                        // With no option set, totalSteps stays 0 and the command is still called.
                        RootsCaptured = Owner.RunHeapDetailsCommand(CaptureProcess, totalSteps, Options.CaptureGcRootsLimit, OutputPath);
                        Completed = true;
                        if (Options.CaptureGcRoots)
                        {
                            Interlocked.Decrement(ref Owner.displayDepth);
                        }
                    }
                    catch
                    {
                        // Any migration exception is reported as RootsCaptured false and not
                        // rethrown, so the file loading below still runs; the capture is marked
                        // complete so that CaptureRoots stops waiting for it, and the display
                        // depth taken for roots is given back.
                        RootsCaptured = false;
                        Completed = true;
                        if (Options.CaptureGcRoots)
                        {
                            Interlocked.Decrement(ref Owner.displayDepth);
                        }
                    }
                    finally
                    {
                        // ProgressInfo may be null here when roots were not captured and nothing
                        // set it earlier, hence the null-conditional call.
                        ProgressInfo?.End();
                    }

                    // This runs whether or not the command succeeded, because the catch above does
                    // not rethrow.
                    Owner.Context.SetAttachedProcess(CaptureProcess, true);

                    // The sidecar path is BasePath with "x" appended, e.g. "run.dat" becomes
                    // "run.datx".
                    string inputFilePath = BasePath + "x";

                    ProgressInfo = Owner.Context.UpdateProgressStart("Processing managed objects...");

                    // Managed objects are loaded only when the file exists and is not empty. A
                    // zero-length file is skipped without a status message.
                    FileInfo fi = new FileInfo(ManagedObjectsPath);
                    if (fi.Exists)
                    {
                        if (fi.Length > 0)
                        {
                            lock (Owner.allocationData)
                            {
                                try
                                {
                                    // Any failure to delete BasePath is ignored so the snapshot
                                    // load still runs.
                                    File.Delete(BasePath);
                                }
                                catch
                                {
                                }
                                try
                                {
                                    new SnapshotLoader(
                                        ManagedObjectsPath,
                                        ManagedObjectsIndexPath,
                                        ProgressInfo
                                    ).LoadSnapshot(ref Owner.allocationData);
                                }
                                finally
                                {
                                    // Progress is ended even when LoadSnapshot throws. The
                                    // exception then reaches the outer catch, and the later loads
                                    // are skipped.
                                    ProgressInfo.End();
                                }
                            }

                            Owner.Context.ShowStatusMessage(ManagedObjectsPath, true);
                            Owner.Context.ShowStatusMessage(ManagedObjectsIndexPath, true);
                        }
                    }

                    // Drops the last character of BasePath and appends "dd", e.g. "run.dat"
                    // becomes "run.dadd". An empty BasePath makes Substring throw, and the outer
                    // catch handles it.
                    string histogramFilePath = BasePath.Substring(0, BasePath.Length - 1) + "dd";
                    // The bucket distribution needs loaded allocation data, so it is skipped when
                    // allocationData is still null.
                    if (Owner.allocationData != null)
                    {
                        if (File.Exists(histogramFilePath))
                        {
                            lock (Owner.allocationData)
                            {
                                Owner.allocationData.LoadBucketDistribution(histogramFilePath);
                            }

                            Owner.Context.ShowStatusMessage(histogramFilePath, true);
                        }
                    }

                    // When the sidecar file exists, the cache map is read first and LoadFromFile
                    // gets false. Without the sidecar, it gets true.
                    if (File.Exists(ObjectRootsPath))
                    {
                        bool inputFileExists = File.Exists(inputFilePath);
                        if (inputFileExists)
                        {
                            Owner.ReadCacheMap(inputFilePath);
                            Owner.Context.ShowStatusMessage(inputFilePath, true);
                        }

                        lock (Owner.allocationData)
                        {
                            ProgressInfo = Owner.Context.UpdateProgressStart("Processing object roots...");
                            // Replaces any earlier analysisSession with a loader for this
                            // capture's roots file.
                            Owner.analysisSession = new RootPathLoader(ObjectRootsPath, Owner.allocationData) { Context = Owner.Context, ProgressInfo = ProgressInfo };
                            Owner.analysisSession.LoadFromFile(!inputFileExists);
                        }

                        Owner.Context.ShowStatusMessage(ObjectRootsPath, true);
                    }

                    // The process tree is reloaded only after all loading above has finished, and
                    // the wait indicator ends after that call returns.
                    Action migrationAction = Owner.ReloadProcessTree;
                    UiHelper.InvokeSynchronously(Owner, migrationAction);

                    Owner.Context?.ProgressIndicator?.EndWait(Owner.detailSplitContainer.Panel1);
                    ProgressInfo?.End();
                    Owner.Context.RefreshViews();
                }
                catch (Exception ex)
                {
                    // A failed load is traced, and the wait indicator and progress it left open
                    // are ended as the successful path ends them.
                    System.Diagnostics.Trace.WriteLine(ex);
                    Owner.Context?.ProgressIndicator?.EndWait(Owner.detailSplitContainer.Panel1);
                    ProgressInfo?.End();
                }
            }
        }

        /// <summary>
        /// Worker that waits for heap details to be ready while loading the first non-empty base
        /// snapshot, then loads the follow-up files. On every exit it decrements the shared
        /// ActiveWorkers[0] counter.
        /// </summary>
        private sealed class ManagedObjectsWorker
        {
            public string BasePath;
            public AllocationStacksView Owner;
            public RtaProgressInfo ProgressInfo;
            /// <summary>
            /// Only element 0 is used, as a counter shared by reference with whoever created the
            /// array.
            /// </summary>
            public int[] ActiveWorkers;
            /// <summary>
            /// Cached delegate for ReleaseCapture, created on first use at the first successful
            /// snapshot load.
            /// </summary>
            public Action ReleaseAction;

            internal void ProcessManagedObjects(object state)
            {
                try
                {
                    ObjectRootsCompletion completion = new ObjectRootsCompletion();
                    completion.OwnerState = this;
                    // Each sibling path replaces every ".drtmo" in BasePath, e.g. "a.drtmo" gives
                    // "a.drtmo2" and "a.drtmor". The lock file uses the owner's
                    // TimeSeriesFileExtension instead.
                    string drltsTempFilePath = BasePath.Replace(".drtmo", ".drtmo2");
                    string drltsTempFilePathWithCounters = BasePath.Replace(".drtmo", ".drtmor");
                    string lockFile = BasePath.Replace(".drtmo", Owner.TimeSeriesFileExtension);
                    completion.HasSidecarFile = false;

                    // The wait indicator is placed on the view itself, not on Panel1, and the
                    // finally block ends it on the view.
                    Owner.Context?.ProgressIndicator?.BeginWait(Owner);

                    ProgressInfo = Owner.Context.UpdateProgressStart("Processing managed objects...");

                    bool firstEventsFileFound = false;
                    // Polls every UiHelper.UISleepCheckRate until heap details are ready, the
                    // connector shuts down or the context is disposed. The base snapshot is loaded
                    // at most once in this loop.
                    while (!Owner.Context.IsHeapDetailsReady && !RtaConnector.IsShuttingDown && !Owner.Context.WasDisposed)
                    {
                        if (!firstEventsFileFound)
                        {
                            FileInfo fi = new FileInfo(BasePath);

                            if (fi.Exists)
                            {
                                if (fi.Length > 0)
                                {
                                    try
                                    {
                                        new SnapshotLoader(
                                            BasePath,
                                            lockFile,
                                            ProgressInfo
                                        ).LoadSnapshot(ref Owner.allocationData);
                                        // After the first snapshot load, the trees are reset
                                        // through UiHelper.InvokeSynchronously before polling
                                        // continues.
                                        Action releaseAction = ReleaseAction ?? (ReleaseAction = ReleaseCapture);
                                        UiHelper.InvokeSynchronously(Owner, releaseAction);
                                        firstEventsFileFound = true;
                                    }
                                    finally
                                    {
                                        ProgressInfo.End();
                                    }
                                }
                            }
                        }

                        Thread.Sleep(UiHelper.UISleepCheckRate);
                    }
                    lock (Owner.allocationData)
                    {
                        // If the loop ended before a non-empty base file was seen, the file is
                        // loaded here whenever it exists, with no length check.
                        if (!firstEventsFileFound)
                        {
                            if (File.Exists(BasePath))
                            {
                                new SnapshotLoader(
                                    BasePath,
                                    lockFile,
                                    ProgressInfo
                                ).LoadSnapshot(ref Owner.allocationData);
                            }
                        }

                        string drltmoTempFilePath = BasePath + "x";
                        // Records whether the "x" sidecar exists. FinishObjectRootsWork later
                        // passes the negation of this value to LoadFromFile.
                        completion.HasSidecarFile = File.Exists(drltmoTempFilePath);

                        // Monitor locks are reentrant, so nesting a lock on the same object on
                        // this thread does not block.
                        lock (Owner.allocationData)
                        {
                            // The counters file is loaded before the ".drtmo2" file. The ".drtmo2"
                            // file is loaded only when it exists and is non-empty.
                            new SnapshotLoader(
                                drltsTempFilePathWithCounters,
                                lockFile,
                                ProgressInfo
                            ).LoadSnapshot(ref Owner.allocationData);
                            Owner.Context.ShowStatusMessage(drltsTempFilePathWithCounters, false);
                        }

                        if (File.Exists(drltsTempFilePath))
                        {
                            if (new FileInfo(drltsTempFilePath).Length > 0)
                            {
                                new SnapshotLoader(
                                    drltsTempFilePath,
                                    lockFile,
                                    ProgressInfo
                                ).LoadSnapshot(ref Owner.allocationData);
                                Owner.Context.ShowStatusMessage(drltsTempFilePath, true);
                            }
                        }

                        ProgressInfo?.End();

                        // Same derivation as in RunCapture, e.g. "a.drtmo" gives "a.drtmdd".
                        string histogramFilePath = BasePath.Substring(0, BasePath.Length - 1) + "dd";
                        if (Owner.allocationData != null)
                        {
                            if (File.Exists(histogramFilePath))
                            {
                                ProgressInfo = Owner.Context.UpdateProgressStart("Processing performance warnings...");
                                lock (Owner.allocationData)
                                {
                                    Owner.allocationData.LoadBucketDistribution(histogramFilePath);
                                }

                                Owner.Context.ShowStatusMessage(histogramFilePath, true);
                                ProgressInfo.End();
                            }
                        }

                        // The ".drtlo" and ".drtls" files are only reported here. They are deleted
                        // after the extended data load below.
                        string loFileName = BasePath.Replace(".drtmo", ".drtlo");

                        if (File.Exists(loFileName))
                        {
                            Owner.Context.ShowStatusMessage(loFileName, false);
                        }

                        string lsFileName = BasePath.Replace(".drtmo", ".drtls");

                        if (File.Exists(lsFileName))
                        {
                            Owner.Context.ShowStatusMessage(lsFileName, false);
                        }

                        ProgressInfo = Owner.Context.UpdateProgressStart("Processing allocation stacks ...");

                        // Extended data is read from the base path after all the snapshot files
                        // above have been loaded.
                        new SnapshotLoader(
                                        BasePath,
                                        lockFile,
                                        ProgressInfo
                        ).LoadExtendedData(ref Owner.allocationData);

                        try
                        {
                            // Each path is added to FilesToDelete before the delete attempt, so a
                            // failed delete still leaves it recorded.
                            Owner.Context.FilesToDelete.Add(loFileName);
                            File.Delete(loFileName);
                        }
                        catch
                        {

                        }

                        try
                        {
                            Owner.Context.FilesToDelete.Add(lsFileName);
                            File.Delete(lsFileName);
                        }
                        catch
                        {

                        }
                        finally
                        {
                            // This finally belongs only to the second delete, so progress ends
                            // whether or not the ".drtls" deletion succeeds.
                            ProgressInfo.End();
                        }

                        lock (Owner.allocationData)
                        {
                            // A roots session is created only if none exists yet and the counters
                            // file is present. The load itself runs on the thread pool, with
                            // progress left open for FinishObjectRootsWork.
                            if (Owner.analysisSession == null)
                            {
                                if (File.Exists(drltsTempFilePathWithCounters))
                                {
                                    ProgressInfo = Owner.Context.UpdateProgressStart("Processing object roots ...");
                                    Owner.analysisSession = new RootPathLoader(drltsTempFilePathWithCounters, Owner.allocationData) { Context = Owner.Context, ProgressInfo = ProgressInfo };
                                    ThreadPool.QueueUserWorkItem(completion.FinishObjectRootsWork);
                                }
                            }
                        }
                    }

                    // The base path is reported only on the path that reaches this line without an
                    // exception.
                    Owner.Context.ShowStatusMessage(BasePath, true);
                    return;
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory ends the work after a forced collection. Like every other
                    // failure, it is not rethrown.
                    GC.Collect();
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    // Runs on every exit path, so the wait indicator is ended, progress is ended
                    // and the worker count drops by one even after an early failure.
                    Owner.Context?.ProgressIndicator?.EndWait(Owner);
                    ProgressInfo?.End();
                    Interlocked.Decrement(ref ActiveWorkers[0]);
                }
            }

            internal void ReleaseCapture()
            {
                Owner.ResetTrees();
            }
        }

        /// <summary>
        /// Finishes the roots load queued by ProcessManagedObjects, using the worker's owner and
        /// progress through OwnerState.
        /// </summary>
        private sealed class ObjectRootsCompletion
        {
            public bool HasSidecarFile;
            public ManagedObjectsWorker OwnerState;

            internal void FinishObjectRootsWork(object state)
            {
                try
                {
                    OwnerState.Owner.Context?.ProgressIndicator?.BeginWait(OwnerState.Owner.detailSplitContainer.Panel1);

                    try
                    {
                        // A failed roots load is ignored, and the indicator handling below still
                        // runs.
                        OwnerState.Owner.analysisSession.LoadFromFile(!HasSidecarFile);
                    }
                    catch
                    {
                    }

                    // When displayDepth is nonzero, a roots capture in RunCapture is still active,
                    // and the Panel1 wait indicator is left for that method's EndWait.
                    if (OwnerState.Owner.displayDepth == 0)
                    {
                        OwnerState.Owner.Context?.ProgressIndicator?.EndWait(OwnerState.Owner.detailSplitContainer.Panel1);
                        OwnerState.ProgressInfo.End();
                    }
                }
                catch
                {
                    // Any other failure, such as a null context or session, still ends the
                    // progress.
                    OwnerState.ProgressInfo.End();
                }
            }
        }

        /// <summary>
        /// Per-entry action for a function map: sets IsMatchingFilter on each function.
        /// </summary>
        private sealed class ApplyFilterState
        {
            public bool MatchAllFilters;
            public string FilterPattern;

            internal void ApplyFilterMatch(KeyValuePair<long, FunctionInfo> entry)
            {
                // When MatchAllFilters is true, the || short-circuits, IsMatch is never called,
                // and every entry is marked as matching.
                entry.Value.IsMatchingFilter = MatchAllFilters || Pelreza.Common.Utility.IsMatch(FilterPattern, entry.Value.MethodNameWithoutArgs);
            }
        }

        private sealed class ApplyPrefixState
        {
            public bool MatchAllFocus;
            public string FocusPattern;

            /// <summary>
            /// Unlike ApplyFilterMatch, this lowercases the method name before matching.
            /// FocusPattern is passed as it is, so its case is not changed here.
            /// </summary>
            internal void ApplyFocusMatch(KeyValuePair<long, FunctionInfo> entry)
            {
                FunctionInfo function = entry.Value;
                bool isMatching;
                if (!MatchAllFocus)
                {
                    isMatching = Pelreza.Common.Utility.IsMatch(FocusPattern, entry.Value.MethodNameWithoutArgs.ToLower());
                }
                else
                {
                    isMatching = true;
                }
                function.IsMatchingFocusFilter = isMatching;
            }
        }

        /// <summary>
        /// Each comparer takes the sign of a field difference and multiplies it by SortDirection.
        /// For example, hitCount 5 against 3 with direction -1 gives -1, so the larger value sorts
        /// first. A direction of 0 makes all rows compare equal.
        /// </summary>
        private sealed class RowSortComparers
        {
            public int SortDirection;

            internal int CompareByPrimaryValue(CallTreeNode3 first, CallTreeNode3 second)
            {
                return Math.Sign(first.hitCount - second.hitCount) * SortDirection;
            }

            internal int CompareBySecondaryValue(CallTreeNode3 first, CallTreeNode3 second)
            {
                return Math.Sign(first.totalTime - second.totalTime) * SortDirection;
            }

            internal int CompareByThirdValue(CallTreeNode3 first, CallTreeNode3 second)
            {
                return Math.Sign(first.HitCountDelta - second.HitCountDelta) * SortDirection;
            }

            internal int CompareByFourthValue(CallTreeNode3 first, CallTreeNode3 second)
            {
                return Math.Sign(first.TotalTimeDelta - second.TotalTimeDelta) * SortDirection;
            }
        }

        /// <summary>
        /// Holds the inputs shared by every chunk of one parallel run: the nodes, the parallel
        /// options, the filter pattern and the progress.
        /// </summary>
        private sealed class AnalysisHost
        {
            public AllocationStacksView Owner;
            public List<Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode> Nodes;
            public ParallelOptions ConcurrencyOptions;
            public string FilterPattern;
            public RtaProgressInfo ProgressInfo;
        }

        private sealed class AnalysisContext
        {
            public int PartitionStart;
            public int PartitionEnd;
            public AnalysisHost OwnerState;

            /// <summary>
            /// Splits the host's nodes into one chunk per processor and processes them in parallel.
            /// Every failure is swallowed.
            /// </summary>
            internal void RunParallelWork()
            {
                try
                {
                    ChunkNodeProcessor processor = new ChunkNodeProcessor();
                    processor.Context = this;
                    processor.ProcessorCount = Environment.ProcessorCount;
                    // Integer division truncates, e.g. 10 nodes on 4 processors gives a ChunkSize
                    // of 2, covering 8 nodes across the four chunks. Fewer nodes than processors
                    // gives 0.
                    processor.ChunkSize = OwnerState.Nodes.Count / processor.ProcessorCount;
                    try
                    {
                        // ProcessChunk is called once for each index from 0 to ProcessorCount-1.
                        // Cancellation through ConcurrencyOptions surfaces as
                        // OperationCanceledException and is ignored.
                        Parallel.For(0, processor.ProcessorCount, OwnerState.ConcurrencyOptions, new Action<int>(processor.ProcessChunk));
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    finally
                    {
                        // The owner's cancellation source is disposed and cleared whether the loop
                        // finished, was cancelled or failed. If it is already null, the resulting
                        // exception is caught by the outer catch.
                        OwnerState.Owner.cancellationSource.Dispose();
                        OwnerState.Owner.cancellationSource = null;
                    }
                }
                catch
                {
                }
            }
        }

        private sealed partial class ChunkNodeProcessor
        {
            /// <summary>
            /// Set once before Parallel.For starts and read by every chunk invocation of the same
            /// instance.
            /// </summary>
            public int ProcessorCount;
            public int ChunkSize;
            public AnalysisContext Context;
        }
    }
}
