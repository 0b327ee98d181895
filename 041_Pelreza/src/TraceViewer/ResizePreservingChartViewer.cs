using System.Diagnostics;
using System.Windows.Forms;

namespace TraceViewer
{
    /// <summary>
    /// WinChartViewer that keeps the width of its WinViewPortControl when the view port is updated
    /// </summary>
    public class ResizePreservingChartViewer : ChartDirector.WinChartViewer
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ChartDirector.WinViewPortControl viewPortControl;

        public ResizePreservingChartViewer()
        {
        }
        /// <summary>
        /// Reference to the WinViewPortControl
        /// </summary>
        public ChartDirector.WinViewPortControl ViewPortControl
        {
            get => viewPortControl;
            set => viewPortControl = value;
        }
        /// <summary>
        /// This event is called when the ChartDirector component has updated the image map and the view port coordinates, and immediately
        /// before the WinChartViewer fires the ViewPortChanged event. Its purpose to to give the subclass a chance to update properties it
        /// needs to adjust before any ViewPortChanged event happens.
        /// </summary>
        /// <param name="needUpdateChart"></param>
        /// <param name="needUpdateImageMap"></param>
        public override void updateViewPort(bool needUpdateChart, bool needUpdateImageMap)
        {
            // The width is captured before the base update because the base call may resize the
            // view port control; restoring it afterwards keeps the user's layout. ViewPortControl
            // must be set before this runs or it throws.
            int width = ViewPortControl.Width;
            base.updateViewPort(needUpdateChart, needUpdateImageMap);
            ViewPortControl.Width = width;
        }
    }
}
