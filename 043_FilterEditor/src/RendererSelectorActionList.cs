/*
 * Smart-tag actions for a ThemedTabControl at design time. They add a tab page through the
 * designer host, remove the selected page, and toggle IsActive through its property descriptor.
 */
using System;
using System.Reflection;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace FilterEditor
{
	internal class RendererSelectorActionList : System.ComponentModel.Design.DesignerActionList
	{
		private ThemedTabControl tabControl;
		private DesignerActionUIService designerActionUIService;


		public RendererSelectorActionList(IComponent component) : base(component)
		{
			tabControl = component as ThemedTabControl;
			designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}
		private PropertyDescriptor GetPropertyByName(string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(tabControl)[propertyName];
			if (property == null)
			{
				// Raised when the control exposes no property with the given name.
				throw new ArgumentException(StringPool.ReadString(838), propertyName);
			}
			else
			{
				return property;
			}
		}

		public void AddTabPage()
		{
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			// A page created by the host becomes a sited designer component; without a host, a
			// plain TabPage is used.
			TabPage tabPage = host != null ? (TabPage)host.CreateComponent(typeof(TabPage)) : new TabPage();
			tabPage.UseVisualStyleBackColor = true;
			tabControl.TabPages.Add(tabPage);
		}

		public void RemoveSelectedTabPage()
		{
			// SelectedIndex is -1 when there are no pages, and then nothing is removed.
			if (tabControl.SelectedIndex >= 0)
			{
				tabControl.TabPages.RemoveAt(tabControl.SelectedIndex);
			}
		}

		public void ToggleShowBorders()
		{
			// Setting through the PropertyDescriptor lets the designer see the change, unlike a
			// direct assignment; Invalidate then repaints the control.
			GetPropertyByName("IsActive").SetValue(tabControl, !tabControl.IsActive);
			tabControl.Invalidate();
		}
	}

}
