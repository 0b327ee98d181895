/*
 * Handles a range event for a docked marks view: it computes tick bounds from the data limits and,
 * if that succeeds, has the main form display active marks for those bounds in this view's file.
 * It also falls back to a string-table title when no text is set, and exposes progress and
 * cancellation events stored in delegate fields.
 */
using System;
using System.Windows.Forms;
using TraceViewer;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class UserMarksView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IClearable
    {
        #region Initializing
        void OnRangeConfirmed(object sender, EventArgs e)
        {
            // Bounds start at opposite extremes and are filled by reference in ComputeTickRange.
            long fromAbs = long.MaxValue;
            long toAbs = long.MinValue;
            TextMatcher.BeginWaitCursor(this);
            bool returnAfterDialog = ComputeTickRange(dataMin, dataMax, ref fromAbs, ref toAbs);
            // A false result skips the display, but the wait cursor is ended on both paths.
            if (!returnAfterDialog)
            {
                TextMatcher.EndWaitCursor(this);
                return;
            }
            TextMatcher.EndWaitCursor(this);
            MainForm.DisplayActiveMarksForFileSequences(fromAbs, toAbs, null, FilePath);
        }
        #endregion //Initializing
        #region Title
        public override string Text
        {
            get
            {
                // A null or empty title yields the same string-table entry as DefaultTitle.
                if (string.IsNullOrEmpty(base.Text))
                    return StringTable.ReadString(56411);
                else
                    return base.Text; 
            }
            set { base.Text = value; }
        }



        protected virtual string DefaultTitle
        {
            get { return StringTable.ReadString(56411); }
        }
        protected virtual string DefaultDescription
        {
            get { return StringTable.ReadString(56454); }
        }
        #endregion
        #region Progress
        /// <summary>
        /// Event notification for progress report
        /// </summary>
        public event LoadProgressHandler LoadProgress
        {
            add { loadProgressHandler += value; }
            remove { loadProgressHandler -= value; }
        }
        /// <summary>
        /// Event notification for progress cancellation.
        /// </summary>
        public event WasCanceledHandler WasCanceled
        {
            // Cancellation subscribers are kept in the viewModel delegate field.
            add { viewModel += value; }
            remove { viewModel -= value; }
        }
        #endregion //Progress
    }
}
