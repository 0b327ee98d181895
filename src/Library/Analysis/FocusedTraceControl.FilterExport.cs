/*
 * Turns the profiled functions into a recording filter and applies a text focus to the per-thread
 * performance trees. BuildOptimizedFilter keeps only the functions whose average length is above a
 * cycle threshold taken from the host options. ExportProfileFilter serializes those function names
 * as a profile-filter XML file. ExportRecordingFilter writes that XML to a temp file and hands it,
 * with the session file name and project GUID, to a RemotingConnector. The focus path runs
 * OnFocusTextChanged, then ApplyPerformanceFocus, then ValidateFocus, which checks the focus
 * against any recording focus through GetFocusError before any thread tree is rebuilt.
 */
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Analysis
{
    sealed internal partial class FocusedTraceControl : ProfileTreeBase, ITimelineView
    {
        public void ExportRecordingFilter(bool showMessage)
        {
            // This result is used only to check the trace function list against the host options;
            // ExportProfileFilter builds its own filter again further down.
            var filters = BuildOptimizedFilter(true);

            host.Options.AssertPerformanceInstrumentationFunctions(filters.FunctionsToTrace);

            // GetSessionPaths returns the session file name in Item1 and the project GUID string
            // in Item2; either may be missing.
            var info = host.GetSessionPaths();
            var fileName = info.Item1;
            var projectGuid = info.Item2;

            // With no GUID, it is read from a sibling output file: for "run.prf.rttr" the file
            // "run.prf" is loaded, if it exists, and its project GUID is used.
            if (string.IsNullOrEmpty(projectGuid) && fileName != null)
            {
                var rttrFileName = fileName.ToLower();
                if (rttrFileName.EndsWith(".prf.rttr"))
                {
                    var iprfFileName = fileName.Replace(".rttr", "");
                    if (File.Exists(iprfFileName))
                    {
                        projectGuid = OutputConverter.LoadOutput(iprfFileName).Project.GUID;
                    }
                }
            }

            var comm = new RemotingConnector();

            // With no session file, a connected remote session is started or stopped first, and
            // the paths are read again with the same GUID fallback.
            if (fileName == null)
            {
                if (comm.IsConnected)
                {
                    (host as AnalysisControl)?.StartStopRemoteInstrumentationProfiling(null);
                    var info2 = host.GetSessionPaths();
                    fileName = info2.Item1;
                    projectGuid = info2.Item2;

                    if (string.IsNullOrEmpty(projectGuid) && fileName != null)
                    {
                        var rttrFileName = fileName.ToLower();
                        if (rttrFileName.EndsWith(".prf.rttr"))
                        {
                            var iprfFileName = fileName.Replace(".rttr", "");
                            if (File.Exists(iprfFileName))
                            {
                                projectGuid = OutputConverter.LoadOutput(iprfFileName).Project.GUID;
                            }
                        }
                    }
                }
            }

            // A fresh random GUID is used only when no project GUID was found; Guid.Parse throws a
            // FormatException if the stored string is not a GUID.
            Guid gguid = Guid.NewGuid(); // get a "unique" guid
            if (!string.IsNullOrEmpty(projectGuid))
            {
                gguid = Guid.Parse(projectGuid);
            }

            // GetTempFileName creates an empty file, and ExportProfileFilter truncates it anyway,
            // so the XML written next is the whole content.
            var filterFileName = Path.GetTempFileName();
            ExportProfileFilter(filterFileName, showMessage);

            // The connector gets the GUID, the session file name (which can still be null here)
            // and the path of the filter XML just written.
            var ok = comm.OptimizeRecordingFilter(gguid, fileName, filterFileName);
            if (showMessage)
            {
                // SafeInvoke is given this control, so the message is shown through it rather than
                // directly from the calling thread.
                Utility.SafeInvoke(this, new Action<object>(ShowFilterOptimizedMessage), new object[] { });
            }

            // The temp file is removed once the connector call returns; a failed delete is
            // ignored, so the file may be left behind.
            if (File.Exists(filterFileName))
            {
                try
                {
                    File.Delete(filterFileName);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes every function above the threshold as one StartText entry, in descending
        /// average-length order, together with the product and schema versions.
        /// </summary>
        public void ExportProfileFilter(string fileName, bool showMessage = true)
        {
            var profileFilterlist = new List<ProfileFilterProfileFilterEntry>();
            var rootData = BuildOptimizedFilter(true).FunctionsToTrace;
            ProfileFilter filter;

            foreach (var root in rootData)
            {
                var profileFilterEntry = new ProfileFilterProfileFilterEntry();
                profileFilterEntry.StartText = root;
                profileFilterlist.Add(profileFilterEntry);
            }

            // Each entry is copied into a new object that carries only StartText; the order of the
            // list is kept.
            ProfileFilterProfileFilterEntry[] profileFilterEntries = profileFilterlist.Select(o => new ProfileFilterProfileFilterEntry()
            {
                StartText = o.StartText
            }).ToArray();
            filter = new ProfileFilter()
            {
                ProductVersion = VersionInfo.GetProductVersion(),
                SchemaVersion = VersionInfo.LatestVersionOfProfileFilter,
                ProfileFilterEntry = profileFilterEntries
            };

            // FileInfo.Create overwrites an existing file, so any earlier content at fileName is
            // lost.
            using (FileStream stream = new FileInfo(fileName).Create())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilter));
                serializer.Serialize(stream, filter);
            }

            if (showMessage)
            {
                MessageBox.Show(this, "Recording filter exported.", "Instrumentation Profiler", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Computes the call and time totals with and without the filter, and the names of the
        /// functions that pass it; fullQualifiedName chooses the full method name or the name
        /// without arguments.
        /// </summary>
        private OptimizedFilterResult BuildOptimizedFilter(bool fullQualifiedName)
        {
            var result = new OptimizedFilterResult();
            var list = new List<string>();

            // Records are first made distinct by key, so each function's calls and times count
            // once in the totals below.
            var fullList = DistinctRecordsByKey(FunctionProfileDataByThread);
            foreach (var pd in fullList)
            {
                FunctionInfo fiw = null;
                // Functions missing from FunctionInfoMap add no name, but they still count in the
                // sums.
                host.FunctionInfoMap.TryGetValue(pd.FunctionID, out fiw);
                if (fiw != null)
                {
                    if (fullQualifiedName)
                    {
                        list.Add(fiw.FullQualifiedMethodName);
                    }
                    else
                    {
                        list.Add(fiw.MethodNameWithoutArgs);
                    }
                }
            }

            // Example: a ClockSpeed of 2,400,000,000 gives 2400, and an option value of 50 then
            // gives a threshold of 120000.
            int milliSecondsCpuFrequency = Convert.ToInt32(host.ClockSpeed / (1000d * 1000d));
            var threshold = host.Options.PerformanceThresholdCycles4AvgExecTime * milliSecondsCpuFrequency;

            // The comparison is strict, so a function whose average equals the threshold is left
            // out; a threshold of zero keeps every function with a positive average.
            var topFunctions = fullList.Where(pd => pd.AverageLength > threshold).OrderByDescending(o => o.AverageLength).ToList();
            var topList = new List<string>();
            foreach (var pd in topFunctions)
            {
                FunctionInfo fiw = null;
                host.FunctionInfoMap.TryGetValue(pd.FunctionID, out fiw);
                if (fiw != null)
                {
                    if (fullQualifiedName)
                    {
                        topList.Add(fiw.FullQualifiedMethodName);
                    }
                    else
                    {
                        topList.Add(fiw.MethodNameWithoutArgs);
                    }
                }
            }

            // These totals let the caller compare the filtered recording with the full one: the
            // "with" figures sum only the functions above the threshold, and the "without" figures
            // sum all of them.
            long callsWithFilter = topFunctions.Sum(o => o.NumberOfCalls);
            long callsWithoutFilter = fullList.Sum(o => o.NumberOfCalls);

            result.CallsWithFilter = callsWithFilter;
            result.CallsWithoutFilter = callsWithoutFilter;

            result.SumTimeWithFilter = topFunctions.Sum(o => o.ClockTotalTime);
            result.SumTimeWithoutFilter = fullList.Sum(o => o.ClockTotalTime);
            result.CpuFrequency = (long)host.ClockSpeed;
            result.FunctionsToTrace = topList;

            return result;
        }

        void OnFocusTextChanged(object sender, EventArgs e)
        {
            // The text is lower-cased and given exactly one trailing star, so "MyApp.Core**"
            // becomes "myapp.core*"; empty or null text becomes "*", which counts as a focus
            // because it is not whitespace.
            PerformanceFocus = focusTextBox.Text?.ToLower().TrimEnd(new char[] { '*' }) + "*";
            ApplyPerformanceFocus();
        }


        /// <summary>
        /// Rebuilds every thread's performance data for the current focus and forwards the same
        /// focus to the parent view.
        /// </summary>
        void ApplyPerformanceFocus()
        {
            OnPropertyChanged("PerformanceFocus");
            // Cached roots are cleared before validation, so even a rejected focus drops them.
            byThreadRootCache = null;
            host.CachedAllThreadsRoot = null;

            if (parentView != null)
            {
                parentView.PerformanceFocus = PerformanceFocus;
                parentView.ApplyPerformanceFocus();
            }

            bool useFocus = !string.IsNullOrWhiteSpace(PerformanceFocus);

            try
            {
                // On a rejected focus the method returns here, so the thread trees and the data
                // source are left as they were and ClearFilters is not called.
                if (!ValidateFocus(false))
                {
                    return;
                }

                host.OpenSession2(PerformanceFocus);
                host?.ProgressIndicator?.BeginWait(this);

                List<PerformanceData> pdlist = new List<PerformanceData>();
                // Threads without a performance root are skipped and add no data.
                foreach (ThreadInfo ti in host.ThreadList)
                {
                    if (ti.ThreadPerformanceRoot != null)
                    {
                        if (useFocus)
                        {
                            // we had a change between no focus and focus
                            if (ti.ThreadPerformanceRootWithoutFocus == null)
                            {
                                ti.ThreadPerformanceRootWithoutFocus = ti.ThreadPerformanceRoot;
                            }

                            var newPerformanceRoot = ti.ThreadPerformanceRootWithoutFocus.FilterFocused(null);
                            ti.ThreadPerformanceRootWithFocus = newPerformanceRoot;
                            ti.ThreadPerformanceRoot = newPerformanceRoot;
                            if (newPerformanceRoot != null)
                            {
                                pdlist.AddRange(newPerformanceRoot.GetPerformanceData(ti));
                            }
                        }
                        else
                        {
                            // we had a change between focus and no focus
                            if (ti.ThreadPerformanceRootWithoutFocus == null)
                            {
                                ti.ThreadPerformanceRootWithoutFocus = ti.ThreadPerformanceRoot;
                            }

                            // The focused copy is dropped when no focus is set, and the unfiltered
                            // tree becomes the active root again.
                            ti.ThreadPerformanceRootWithFocus = null;

                            var threadPerformanceRoot = ti.ThreadPerformanceRootWithoutFocus;
                            ti.ThreadPerformanceRoot = threadPerformanceRoot;
                            if (threadPerformanceRoot != null)
                            {
                                pdlist.AddRange(threadPerformanceRoot.GetPerformanceData(ti));
                            }
                        }
                    }
                }

                // Cleared again after the rebuild so that it is not built from the trees that were
                // active before.
                host.CachedAllThreadsRoot = null;
                DataSource = pdlist;
                MarkDirty();
                OnPropertyChanged("PerformanceFocus");
                UpdateMatchingFunctions();
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }

            ClearFilters();
        }


        /// <summary>
        /// Returns false after showing the error when GetFocusError rejects the focus; otherwise it
        /// clears the focus caches, passes the focus on to the common tools, the toolbar box, every
        /// stack site and the functions view, and returns true.
        /// </summary>
        protected bool ValidateFocus(bool showProgress)
        {
            {
                var focusValidationFailString = GetFocusError(PerformanceFocus);
                if (!string.IsNullOrEmpty(focusValidationFailString))
                {
                    var res = SimpleApiOriginal.ErrorMessageBox(focusValidationFailString, @"Invalid Focus");

                    return false;
                }
            }

            string value = PerformanceFocus;

            // invalidate focus dependend calcualted values
            CachedFocusTree = null;
            CachedFocusRoot = null;

            host.CommonTools.FocusPerformanceData(value);

            if (ToolStripTextBoxPerformanceFocus != null)
            {
                // The box is bold only when the focus has a character other than a star; "*" and
                // empty show regular text.
                if (!string.IsNullOrEmpty(value))
                {
                    if (!string.IsNullOrEmpty(value.Trim(new char[] { '*' })))
                    {
                        ToolStripTextBoxPerformanceFocus.Font = new Font(ToolStripTextBoxPerformanceFocus.Font, FontStyle.Bold);
                    }
                    else
                    {
                        ToolStripTextBoxPerformanceFocus.Font = new Font(ToolStripTextBoxPerformanceFocus.Font, FontStyle.Regular);
                    }
                }
                else
                {
                    ToolStripTextBoxPerformanceFocus.Font = new Font(ToolStripTextBoxPerformanceFocus.Font, FontStyle.Regular);
                }
            }

            // Example: "myapp" becomes "myapp*", "myapp*" is unchanged, and null stays null.
            if (value != null)
            {
                if (!value.EndsWith("*"))
                {
                    value += "*";
                }
            }

            foreach (var si in host.StackSiteId2SiteInfo.Values)
            {
                si.Focus = value;
            }

            Functions_FocusChanged(value);

            try
            {
                if (showProgress)
                {
                    host?.ProgressIndicator?.BeginWait(this);
                }
            }
            finally
            {
                if (showProgress)
                {
                    host?.ProgressIndicator?.EndWait(this);
                }
            }

            return true;
        }
        /// <summary>
        /// Returns an error text when a recording focus is set and the new focus does not start
        /// with any of its entries; returns null for an empty focus, "*" or a disabled option.
        /// </summary>
        internal string GetFocusError(string focusString = null)
        {
            var fs = focusString;
            if (string.IsNullOrWhiteSpace(fs) || (fs == "*"))
            {
                return null;
            }

            var publishFilter = host.Options.GetValue("PerformanceInstrumentationMyFocusEnabled") as string;
            // Boolean.Parse accepts "true" or "false" in any case and throws on other non-empty
            // text.
            var useMyFous = String.IsNullOrEmpty(publishFilter) ? false : Boolean.Parse(publishFilter);
            if (useMyFous)
            {
                var publishFocus = host.Options.GetValue("PerformanceInstrumentationMyFocus") as string;
                // A recording focus that contains "!" turns the narrowing check off.
                if (publishFocus.Contains("!"))
                {
                    // publish filter uses inverse filtering
                    // no filter at all for the profiling tool
                    return null;
                }

                // Example: "MyCompany.*;Other.*" yields "mycompany." and "other.", so
                // "mycompany.part1*" passes and "third*" fails; the comparison relies on the focus
                // already being lower case.
                var publishFocusList = (publishFocus.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(o => o.ToLower().TrimEnd(new char[] { '*' }));

                // validate that narrower focus used
                if (!publishFocusList.Any(o => fs.StartsWith(o)))
                {
                    return "The trace was recorded with focus " + publishFocus + ".\n" + @"The new focus must be more strict (specific) than the opening focus." + "\n\n" + "Example:" + "\n\n" + "recording focus: MyCompany.*," + "\n" + "sharper focus: MyCompany.Part1.*";
                }
            }

            return null;
        }

        private void HandlePaint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Only components7 depends on disposing; the rest runs on every call, and any exception in
        /// it is swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components7 != null)
                {
                    components7.Dispose();
                }
            }

            try
            {
                host.PropertyChanged -= OnHostPropertyChanged;

                // Each inner tree exports its data before it is disposed; a failure in one tree
                // does not stop the others.
                foreach (var tree in InnerControls.OfType<ProfileTreeBase>())
                {
                    try
                    {
                        tree.ExportData();
                        tree.Dispose();
                    }
                    catch
                    {
                    }
                }

                // Every inner control, including the trees above, is removed from the progress
                // indicator before it is disposed.
                foreach (var control in InnerControls.OfType<Control>())
                {
                    host?.ProgressIndicator?.Remove(control);
                    control.Dispose();
                }

                ExportData();
                parentView = null;
            }
            catch
            {
            }

            callTree = null;
            // Runs last, after the inner controls and fields have been released.
            base.Dispose(disposing);
        }
    }
}
