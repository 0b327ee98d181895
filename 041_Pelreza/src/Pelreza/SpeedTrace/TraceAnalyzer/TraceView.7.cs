/*
 * Gives the docked trace view a paint-event handler and a timeline redraw method, both with empty
 * bodies.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class TraceView:
		DockContent,
		ITraceView,
		IContextMenuHandler
	{
		/// <summary>
		/// Its signature fits PaintEventHandler, so it can be attached to a control's Paint event.
		/// </summary>
		private void HandleTracePaint(object sender, PaintEventArgs e)
		{
		}

		private void RedrawTimeline()
		{
		}
	}
}
