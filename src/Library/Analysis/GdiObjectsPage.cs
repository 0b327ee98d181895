/*
 * Hosts a GDI object analysis view inside a timeline page. The constructor builds one docked
 * GdiObjectsCoreControlPage child, and most members forward to it: its three tree views for
 * sorting, time-range changes, progress completion and summary refresh. SetSiteFilter derives a
 * summary file path from the given path. A thread-pool worker then reads that file and marshals
 * the summary refresh back to the UI thread. Dispose releases the child after the base class and
 * leaves the field null.
 */
using System;
using System.IO;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis
{
  internal sealed class GdiObjectsPage : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// The single child view that does the real work; it is null once Dispose has run, which is
        /// why several members use ?. on it.
        /// </summary>
        private GdiObjectsCoreControlPage _GdiControl;

        internal GdiObjectsPage(IAnalysisContext session = null)
            : base(session)
        {
            InitializeComponent();

            // Created after InitializeComponent so the child fills the page.
            _GdiControl = new GdiObjectsCoreControlPage(host)
            {
                Dock = DockStyle.Fill
            };
            Controls.Add(_GdiControl);
        }

        public override string StatusText
        {
            get { return ".drtgs"; }
        }

        public override List<VirtualTreeEx> InnerTreeControls
        {
            get
            {
                List<VirtualTreeEx> ret = new List<VirtualTreeEx>();
                // The order is fixed: types overview, allocation stacks, instances. Entries are
                // null when the child is gone, so callers must filter them, as SetZoom does.
                ret.Add(_GdiControl?.TreeControlTypesOverview);
                ret.Add(_GdiControl?.TreeControlAllocationStacks);
                ret.Add(_GdiControl?.TreeControlInstances);
                return ret;
            }
        }

        public override void SetZoom(double tp)
        {
            var tl = InnerTreeControls.Where(t => t != null).ToList();
            // tp is passed through unchanged, and nothing happens when host.CommonTools is null.
            host.CommonTools?.InitSort(tl, tp);
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            // Base handling runs first, then the child receives the same range.
            _GdiControl.OnTimeRangeChanged(e);
        }

        private void DescribeSummaryFromFileBasic(string path, int[] threads)
        {
            // Runs on a thread pool thread so reading the file does not block the UI; the caller's
            // threads array serves as a shared counter.
            bool result = ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    LoadDescribeSummaryFromFile(path);
                    // Also reached when the file does not exist, because the loader returns
                    // quietly in that case.
                    host.ShowStatusMessage(path, true);
                }
                catch
                {
                }
                // Decremented after the try/catch, so the count drops once per queued load whether
                // the load succeeded, failed or found no file; Interlocked keeps concurrent
                // workers from losing updates.
                Interlocked.Decrement(ref threads[0]);
            });
        }


        void ITimelineView.SetSiteFilter(string filepath, int[] threads)
        {
            // The StatusText value serves as the file extension: whatever extension the incoming
            // path has is replaced by that value before loading.
            filepath = Path.ChangeExtension(filepath, StatusText);
            DescribeSummaryFromFileBasic(filepath, threads);
        }

        void ITimelineView.ClearFilters()
        {
        }

        void ITimelineView.ExportData()
        {
            _GdiControl?.ProgressDone();
        }

        void ITimelineView.RefreshChart()
        {
            _GdiControl?.ProgressDone();
            FinishProgress();
        }

        internal void RefreshView()
        {
            _GdiControl.UpdateTypeSummary();
        }

        private void LoadDescribeSummaryFromFile(string path)
        {
            // A missing file is not an error; no summary is loaded and the caller still reports
            // the path.
            if (!File.Exists(path))
                return;
            try
            {
                using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 65536))
                {
                    var reader = new GdiDescribeSummaryReader(new BinaryReader(file), host);
                    reader.Read();
                    // Assigned on the worker thread; only the refresh below needs the UI thread.
                    _GdiControl.SummaryTypes = reader.SummaryTypes;

                    Action update = new Action(() =>
                    {
                        // load particular control's summary
                        _GdiControl.UpdateTypeSummary();
                    });
                    // call ui update in UI main thread                  
                    UiHelper.InvokeSynchronously(this, update);
                }
            }
            catch
            {
                // exception loading summary file           
            }
        }

        private void FinishProgress()
        {
            _GdiControl.ProgressDone();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            try
            {
                // Progress is ended and the UI unfrozen before anything is released, and
                // exceptions from this whole sequence are swallowed.
                _GdiControl?.ProgressDone();
                _GdiControl?.UnfreezeUserInterface();
                base.Dispose(disposing);
                // The child is disposed after the base and then cleared, so a repeated Dispose
                // skips it through ?.
                _GdiControl?.Dispose();
                _GdiControl = null;
            }
            catch { }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GdiObjectsControlPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GdiObjectsControlPage";
            this.Size = new System.Drawing.Size(800, 800);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
