using System;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// A view on call tree detail data.
    /// </summary>
    public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Events

        /// <summary>
        /// Raised when the work on the call tree view gets cancelled.
        /// </summary>
        public event WasCanceledHandler WasCanceled
        {
            // Subscriptions go to the cancelCheck delegate, which is what raises this event.
            add { cancelCheck += value; }
            remove { cancelCheck -= value; }
        }

        /// <summary>
        /// Raised when the data of the call tree view changes.
        /// </summary>
        public event EventHandler DataChanged
        {
            add { dataChangedHandler += value; }
            remove { dataChangedHandler -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current sort column of the call tree.
        /// </summary>
        public Column SortedColumn => callTree.SortColumn;

        /// <summary>
        /// Gets the bold tree font for the current zoom factor.
        /// </summary>
        private Font TreeFont
        {
            get
            {
                float zoom = ( float ) MainForm.Instance.PercentageZoom;

                // if we have a suitable cached font: use it
                if (boldFont != null && cachedZoom == zoom)
                {
                    return boldFont;
                }
                else
                {
                    // The font size scales linearly with the zoom factor, e.g. zoom 1.5 gives 9.0
                    // × 1.5 = 13.5 points. A new font is built only when the zoom differs from the
                    // cached one.
                    boldFont = new Font("Microsoft Sans Serif", 9.0f * zoom,
                        FontStyle.Bold);

                    // The zoom is stored together with the font so the next call can reuse it
                    // until the zoom changes.
                    cachedZoom = zoom;
                    return boldFont;
                }
            }
        }

        private static long CurrentTicks => TraceSession2.Clock.LastUpdate;

        /// <summary>
        /// Gets a value indicating whether the view is ready.
        /// </summary>
        public bool IsReady => !profileState.IsUpdatePending;

        /// <summary>
        /// Gets the current selection.
        /// </summary>
        private CallNode2 SelectedNode => callTree.SelectedItem as CallNode2;

        protected override void Dispose(bool disposing)
        {
            // When HideOnClose is set, a disposing call returns before base.Dispose, so the window
            // and its controls survive closing and can be shown again; finalizer calls (disposing
            // false) always reach the base.
            if ( disposing && HideOnClose )
            {
                return;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
