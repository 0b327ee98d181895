/*
 * Designer for ThemedTabControl that builds its smart-tag action list once and caches it. After
 * the base handles each window message, message 514 selects the tab whose rectangle holds the
 * cursor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;

namespace FilterEditor
{
	internal class TabControlDesigner : ParentControlDesigner
	{
		private DesignerActionListCollection actionLists;
		public TabControlDesigner()
		{
		}
		public override DesignerActionListCollection ActionLists {
			get {
				// Built on first access; later calls return the same collection.
				if (actionLists == null)
				{
					actionLists = new DesignerActionListCollection();

					this.actionLists.Add(new RendererSelectorActionList(this.Component));
				}
				return actionLists;
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			int message = (int)m.Msg;

			if (message == 514)
			{
				ThemedTabControl tabControl = this.Component as ThemedTabControl;
				// The cursor is read in screen coordinates and converted with PointToClient for
				// each tab; if no tab contains it, the selection stays as it was.
				for (int i = 0; i < tabControl.TabPages.Count; i++)
				{
					NativeMethods.CursorPosition cursorPosition = new NativeMethods.CursorPosition();
					int result = NativeMethods.GetCursorPos(ref cursorPosition);
					Point cursorPoint = new Point(cursorPosition.X, cursorPosition.Y);
					Rectangle tabRect = tabControl.GetTabRect(i);
					if (tabRect.Contains(tabControl.PointToClient(cursorPoint)))
					{
						tabControl.SelectedIndex = i;
					}
				}
			}
		}
	}

}
