/*
 * Supplies design-time support for ThemedTabControl. It provides a smart-tag action list that adds
 * or removes tab pages and flips the control's IsRendered property. A message hook lets a click on
 * a tab header switch the selected page inside the designer. The action list is built once and
 * cached, and each action works on the component passed in when the list is created.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace App.Resources
{
	/// <summary>
	/// Designer for the TabControlDesigner
	/// </summary>
	internal sealed class ThemedTabControlDesigner : ParentControlDesigner
	{
        /// <summary>
        /// Built by ActionLists on the first request and reused afterwards.
        /// </summary>
        DesignerActionListCollection designerActionList;

		/// <summary>
		/// Constructor
		/// </summary>
        public ThemedTabControlDesigner()
		{
		}

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (designerActionList == null)
                {
                    designerActionList = new DesignerActionListCollection();
                    designerActionList.Add(new ThemedTabControlActionList(Component));
                }
                return designerActionList;
            }
        }

        /// <summary>
        /// Lets the base designer handle every message first. For message 514 it reads the screen
        /// cursor, converts it to the control's client coordinates and selects the tab whose header
        /// rectangle contains it. If no tab matches, the selection stays as it was.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            
            /// Hooking the MouseDown event didn't work (in VS2008) so need to hook the lower level mouse message to determine when the mouse has been clicked on one of the tabs
            if(m.Msg==514)
            {
                CustomToolStripRendererControls.ThemedTabControl control = Component as CustomToolStripRendererControls.ThemedTabControl;
                NativeMethods.Point2 cursorPos = new NativeMethods.Point2();
                Point ptCursor;

                for (int idx = 0; idx < control.TabCount; idx++)
                {
                    NativeMethods.GetCursorPos(ref cursorPos);
                    ptCursor = new Point(cursorPos.X, cursorPos.Y);

                    TabPage p = control.TabPages[idx];
                    Rectangle rect = new Rectangle();
                    rect = control.GetTabRect(idx);

                    if (rect.Contains(control.PointToClient(ptCursor)))
                    {
                        control.SelectedIndex = idx;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Smart-tag actions for a ThemedTabControl; the control and the designer action UI service are
    /// looked up once, in the constructor.
    /// </summary>
    internal sealed class ThemedTabControlActionList : DesignerActionList
    {
        CustomToolStripRendererControls.ThemedTabControl _control;
        DesignerActionUIService designerActionUilService = null;

        public ThemedTabControlActionList(IComponent component) : base(component)
        {
            this._control = component as CustomToolStripRendererControls.ThemedTabControl;
            this.designerActionUilService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }
        private PropertyDescriptor GetPropertyByName(String propName)
        {
            // Looks the property up through TypeDescriptor so it is set the way the designer sees
            // it; an unknown name throws ArgumentException naming the property.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(_control)[propName];
            if (null == prop) throw new ArgumentException("Matching Property not found!", propName);
            return prop;
        }

        public void AddTabPage()
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            // CreateComponent sites the new page in the designer host so it is tracked and
            // serialized with the form; without a host a plain, unsited TabPage is used.
            TabPage tp = host != null ? (TabPage)host.CreateComponent(typeof(TabPage)) : new TabPage();
            tp.UseVisualStyleBackColor = true;
            
            _control.TabPages.Add(tp);
        }

        public void RemoveTabPage()
        {
            // SelectedIndex is -1 when no page is selected, so with no tabs this does nothing.
            if (_control.SelectedIndex >= 0)
            {
                _control.TabPages.RemoveAt(_control.SelectedIndex);
            }
        }

        public void ToggleRendering()
        {
            // Writing through the PropertyDescriptor rather than the property itself lets the
            // designer register the change; Invalidate then repaints with the new setting.
            GetPropertyByName("IsRendered").SetValue(_control, !_control.IsRendered);
            _control.Invalidate();
        }
    }
}
