/*
 * Lists the machine's Windows services in a flat virtual tree, filtered by a wildcard pattern
 * built from the filter box, and lets the user start or stop the selected one. The tree pulls rows
 * on demand: GetChildren reads a service list cached for two seconds and sorts it with a shared
 * ServiceComparer that follows the tree's sort column, while GetCellData refreshes each service
 * before filling its cells. Typing applies the filter at most every 250 ms, with timers deferring
 * later keystrokes. Closing with an OK result stops the selected service if it is not already
 * stopped; if that fails, the close is cancelled and the result becomes Retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

using WeifenLuo.WinFormsUI.Docking;

using App;

namespace Pelreza.SpeedTrace.UserInterface.ServiceSelector
{
	/// <summary>
	/// Callers read SelectedService after OK or Cancel has set DialogResult and hidden the window.
	/// </summary>
	public class ServiceSelector : DockContent
	{
		private Infralution.Controls.VirtualTree.VirtualTree virtualTree1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripTextBox toolStripFilter;
		private Infralution.Controls.VirtualTree.Column columnName;
		private Infralution.Controls.VirtualTree.Column columnType;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxSelectedService;
		private Infralution.Controls.VirtualTree.Column columnStatus;
		private System.Windows.Forms.CheckBox checkBoxMatchCase;
		/// <summary>
		/// Starts at DateTime.MinValue, so the first GetChildren always loads the service list.
		/// </summary>
		private DateTime lastUpdateDate;
		private List<ServiceController> cachedServices;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		/// <summary>
		/// Shared by the sort handler, which sets its column and direction, and GetChildren, which
		/// sorts with it.
		/// </summary>
		private ServiceComparer myComparer = new ServiceComparer();
		/// <summary>
		/// Time of the last filter apply triggered by typing, used for the 250 ms throttle.
		/// </summary>
		private DateTime myLastUpdate = DateTime.Now;
		private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
		private string filter = "*";

		public ServiceSelector()
		{
			InitializeComponent();
			// Overrides the designer's indent of 30 because only the hidden root row has children.
			virtualTree1.IndentWidth = 0;
			virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree1_GetChildren);
			virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree1_GetCellData);
			virtualTree1.SelectionChanged += new EventHandler(virtualTree1_SelectionChanged);
			virtualTree1.MainColumn = columnName;
			virtualTree1.ShowRootRow = false;
			virtualTree1.DataSource = new System.Collections.ArrayList();

			toolStripFilter.KeyDown += new KeyEventHandler(toolStripFilter_KeyDown);
			toolStripFilter.TextChanged += new EventHandler(toolStripFilter_TextChanged);
			HideOnClose = true;
		}

		/// <summary>
		/// Gets the selected service. This property is null if there is no service selected.
		/// </summary>
		public ServiceController SelectedService
		{
			get
			{
				return virtualTree1.SelectedItem as ServiceController;
			}
		}

		private void virtualTree1_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				ServiceController sc = SelectedService;
				textBoxSelectedService.Text = sc.DisplayName;
			}
			catch {}
		}
	
		private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			// Only the root row gets children, so service rows never expand.
			if (e.Row.Level > 0)
				return;

			List<ServiceController> result = new List<ServiceController>();

			try
			{
				// cache the services for 2 seconds as getting services is EXPENSIVE!
				if ((DateTime.Now - lastUpdateDate).TotalSeconds > 2)
				{
					// Two reloads 1.5 s apart reuse this list, while the apply button forces a
					// reload by resetting lastUpdateDate.
					cachedServices = new List<ServiceController>(ServiceController.GetServices());
					lastUpdateDate = DateTime.Now;
				}

				// Built from the current text so the current Match Case state applies.
				string currentFilter = "*" + toolStripFilter.Text.Trim() + '*';
				if (!checkBoxMatchCase.Checked)
					currentFilter = currentFilter.ToLower();

				foreach (ServiceController service in cachedServices)
				{
					// First check to see if it is in the filter list
					var serviceName = service.DisplayName;

					// The pattern and the name are lowered together, so with Match Case off,
					// typing "SQL" builds "*sql*" and compares it against "sql server" for the
					// display name "SQL Server".
					if (!checkBoxMatchCase.Checked)
						serviceName = serviceName.ToLower();

					if (PathHelper.IsMatch(currentFilter, serviceName))
						result.Add(service);
				}
			}
			catch{}

			// Reached even after an exception, so the tree receives whatever matched before the
			// failure, possibly nothing.
			result.Sort(myComparer);

			e.Children = result;
		}

		private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			try
			{
				ServiceController service = e.Row.Item as ServiceController;

				// Refreshed for every cell, so the Status column reflects starts and stops made
				// here or elsewhere.
				service.Refresh();

				if (e.Column == columnName)
				{
					e.CellData.Value = service.DisplayName;
				}
				else if (e.Column == columnType)
				{
					switch (service.ServiceType)
					{
						default:
							e.CellData.Value = service.ServiceType;
							break;
					}
				}
				else if (e.Column == columnStatus)
				{
					e.CellData.Value = service.Status;
				}
			}
			catch {}
		}

		private void virtualTree1_SortColumnChanged(object sender, EventArgs e)
		{
			// These names must match the strings tested in ServiceComparer.Compare; the new order
			// shows on the next GetChildren call.
			myComparer.SortColumnName = virtualTree1.SortColumn.Name;
			
			myComparer.SortDirection =  (virtualTree1.SortColumn.SortDirection == ListSortDirection.Descending)? -1 : 1;
		}

		private void toolStripFilter_TextChanged(object sender, EventArgs e)
		{		
			filter = "*";
			if (!checkBoxMatchCase.Checked)
				filter += toolStripFilter.Text.Trim().ToLower() + '*';
			else
				filter += toolStripFilter.Text.Trim() + '*';	
			// With keystrokes at 0 ms and 100 ms, the first applies at once and the second starts
			// a 250 ms timer that applies at about 350 ms.
			var timeDiff  = DateTime.Now - myLastUpdate;

			if (timeDiff.TotalMilliseconds > 250)
			{
				filterApply_Click(null, null);
				myLastUpdate = DateTime.Now;
			}
			else
			{
				// Each fast keystroke starts its own timer, and each timer stops itself once it
				// has applied.
				System.Windows.Forms.Timer timerDelayFilter = new System.Windows.Forms.Timer();
				timerDelayFilter.Interval = 250; //wait before updating filter
				timerDelayFilter.Tick += new EventHandler(t1_Tick);

				timerDelayFilter.Start();
			}
		}

		private void t1_Tick(object sender, EventArgs e)
		{
			//only apply when no filter update is running
			if (this.Cursor == Cursors.Arrow)
			{
				filterApply_Click(null, null);
				myLastUpdate = DateTime.Now;

				System.Windows.Forms.Timer timerDelayFilter = sender as System.Windows.Forms.Timer;

				//stop update again
				if (timerDelayFilter != null)
					timerDelayFilter.Stop();
			}

		}

		private void toolStripFilter_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
				filterApply_Click(null, null);
		}


		private void filterApply_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
		
				virtualTree1.UpdateRows();

				// Internal callers pass null and re-expand the root, so GetChildren runs again
				// with the current filter; the apply button passes itself and only gets
				// UpdateRows.
				if (sender == null)
					virtualTree1.RootRow.ExpandChildren(true);
			
				this.Cursor = Cursors.Arrow;
			}
			catch 
			{
				// Restores the cursor so that pending filter timers can still fire.
				this.Cursor = Cursors.Arrow;
			}
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				// With nothing selected, the status read throws, and both items stay disabled.
				ServiceController service = virtualTree1.SelectedItem as ServiceController;
				stopToolStripMenuItem.Enabled = false;
				startToolStripMenuItem.Enabled = false;

				// Only Stopped enables Start and only Running enables Stop; pending states leave
				// both disabled.
				switch (service.Status)
				{
					case ServiceControllerStatus.Stopped:
						startToolStripMenuItem.Enabled = true;
						break;
					case ServiceControllerStatus.Running:
						stopToolStripMenuItem.Enabled = true;
						break;
				}
			}
			catch {}
		}

		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// stopSelectedService has already shown the error and rethrows it; the menu path
				// discards it here.
				stopSelectedService();
			}
			catch{}
		}

		private void stopSelectedService()
		{
			ServiceController service = this.SelectedService;

			try
			{
				this.Cursor = Cursors.WaitCursor;

				toolStripStatusLabel1.Text = "Stopping service ";

				service.Stop();
				// Blocks the UI for up to 30 s; a timeout throws and takes the message box path.
				service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));

				this.Cursor = Cursors.Arrow;

				virtualTree1.UpdateRowData();
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Arrow;
				MessageBox.Show(ex.Message, "File service error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Rethrown so that OnClosing can cancel the close when stopping fails.
				throw ex;
			}
			finally
			{
				toolStripStatusLabel1.Text = "";
			}
		}

		private void startToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ServiceController service = (SelectedService);
			try
			{
				this.Cursor = Cursors.WaitCursor;

				toolStripStatusLabel1.Text = "Starting service ";

				service.Start();
				// Like stopping, a failure or a timeout after 30 s is only reported; nothing is
				// rethrown.
				service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));

				this.Cursor = Cursors.Arrow;

				virtualTree1.UpdateRowData();
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Arrow;
				DialogResult result = MessageBox.Show(ex.Message, "File service error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				toolStripStatusLabel1.Text = "";
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				try
				{
					// A null selection throws here as well, which leads to Retry and a cancelled
					// close.
					if (SelectedService.Status != ServiceControllerStatus.Stopped)
						stopSelectedService();
				}
				catch
				{
					DialogResult = DialogResult.Retry;
					e.Cancel = true;
				}
			}
			else
				base.OnClosing (e);
		}

		private void OK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Hide();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Hide();
		}

		private void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
		{
			//force update
			lastUpdateDate = DateTime.MinValue;
			filterApply_Click(null, null);
		}

		private void virtualTree1_CellDoubleClick(object sender, EventArgs e)
		{

			OK_Click(null, null);
		}

		private void toolStripButtonApplyFilter_Click_1(object sender, EventArgs e)
		{
			//force update
			lastUpdateDate = DateTime.MinValue;
			// Wired to the toolbar button; passing the sender skips the root re-expansion in
			// filterApply_Click.
			filterApply_Click(sender, e);
		}

		private void ServiceSelector_Activated(object sender, EventArgs e)
		{
			// Refreshes rows whenever the window is reactivated, such as after showing it again.
			virtualTree1.UpdateRows();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ServiceSelector));
			virtualTree1 = new Infralution.Controls.VirtualTree.VirtualTree();
			columnName = new Infralution.Controls.VirtualTree.Column();
			columnType = new Infralution.Controls.VirtualTree.Column();
			columnStatus = new Infralution.Controls.VirtualTree.Column();
			contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
			stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			toolStripFilter = new System.Windows.Forms.ToolStripTextBox();
			toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
			OK = new System.Windows.Forms.Button();
			Cancel = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			textBoxSelectedService = new System.Windows.Forms.TextBox();
			checkBoxMatchCase = new System.Windows.Forms.CheckBox();
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			((ISupportInitialize)virtualTree1).BeginInit();
			contextMenuStrip1.SuspendLayout();
			toolStrip1.SuspendLayout();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// virtualTree1
			// 
			virtualTree1.AllowMultiSelect = false;
			virtualTree1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			virtualTree1.Columns.Add(columnName);
			virtualTree1.Columns.Add(columnType);
			virtualTree1.Columns.Add(columnStatus);
			virtualTree1.ConnectionOffset = 12;
			virtualTree1.ContextMenuStrip = contextMenuStrip1;
			virtualTree1.HeaderHeight = 27;
			virtualTree1.IndentWidth = 30;
			virtualTree1.Location = new Point(0, 83);
			virtualTree1.Margin = new Padding(4, 5, 4, 5);
			virtualTree1.MaxRowHeight = 184;
			virtualTree1.MinRowHeight = 21;
			virtualTree1.Name = "virtualTree1";
			virtualTree1.RowHeaderWidth = 45;
			virtualTree1.RowHeight = 27;
			virtualTree1.ScalingFactor = 1.5f;
			virtualTree1.Size = new Size(770, 300);
			virtualTree1.TabIndex = 0;
			virtualTree1.SortColumnChanged += new EventHandler(virtualTree1_SortColumnChanged);
			virtualTree1.CellDoubleClick += new EventHandler(virtualTree1_CellDoubleClick);
			// 
			// columnName
			// 
			columnName.Caption = StringResources.DecodeString(40370);
			columnName.MinWidth = 45;
			columnName.Name = "columnName";
			columnName.Width = 375;
			// 
			// columnType
			// 
			columnType.Caption = StringResources.DecodeString(40400);
			columnType.MinWidth = 45;
			columnType.Name = "columnType";
			columnType.Width = 210;
			// 
			// columnStatus
			// 
			columnStatus.Caption = StringResources.DecodeString(40430);
			columnStatus.CellStyle.HorzAlignment = StringAlignment.Center;
			columnStatus.MinWidth = 45;
			columnStatus.Name = "columnStatus";
			columnStatus.Width = 142;
			// 
			// contextMenuStrip1
			// 
			contextMenuStrip1.ImageScalingSize = new Size(24, 24);
			contextMenuStrip1.Items.AddRange(new ToolStripItem[] { stopToolStripMenuItem, startToolStripMenuItem });
			contextMenuStrip1.Name = "contextMenuStrip1";
			contextMenuStrip1.Size = new Size(123, 68);
			contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);
			// 
			// stopToolStripMenuItem
			// 
			stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			stopToolStripMenuItem.Size = new Size(122, 32);
			stopToolStripMenuItem.Text = StringResources.DecodeString(29084);
			stopToolStripMenuItem.Click += new EventHandler(stopToolStripMenuItem_Click);
			// 
			// startToolStripMenuItem
			// 
			startToolStripMenuItem.Name = "startToolStripMenuItem";
			startToolStripMenuItem.Size = new Size(122, 32);
			startToolStripMenuItem.Text = StringResources.DecodeString(27785);
			startToolStripMenuItem.Click += new EventHandler(startToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			toolStrip1.ImageScalingSize = new Size(24, 24);
			toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripFilter, toolStripButtonApplyFilter });
			toolStrip1.Location = new Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Padding = new Padding(0, 0, 3, 0);
			toolStrip1.Size = new Size(789, 33);
			toolStrip1.TabIndex = 1;
			toolStrip1.Text = "toolStrip1";
			// 
			// toolStripFilter
			// 
			toolStripFilter.Name = "toolStripFilter";
			toolStripFilter.Size = new Size(373, 33);
			// 
			// toolStripButtonApplyFilter
			// 
			toolStripButtonApplyFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripButtonApplyFilter.Image = (Image)resources.GetObject("toolStripButtonApplyFilter.Image");
			toolStripButtonApplyFilter.ImageTransparentColor = Color.Magenta;
			toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
			toolStripButtonApplyFilter.Size = new Size(34, 28);
			toolStripButtonApplyFilter.Text = StringResources.DecodeString(16742);
			toolStripButtonApplyFilter.Click += new EventHandler(toolStripButtonApplyFilter_Click_1);
			// 
			// OK
			// 
			OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			OK.Location = new Point(537, 452);
			OK.Margin = new Padding(4, 5, 4, 5);
			OK.Name = "OK";
			OK.Size = new Size(112, 35);
			OK.TabIndex = 2;
			OK.Text = "OK";
			OK.UseVisualStyleBackColor = true;
			OK.Click += new EventHandler(OK_Click);
			// 
			// Cancel
			// 
			Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Location = new Point(658, 452);
			Cancel.Margin = new Padding(4, 5, 4, 5);
			Cancel.Name = "Cancel";
			Cancel.Size = new Size(112, 35);
			Cancel.TabIndex = 3;
			Cancel.Text = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			Cancel.Click += new EventHandler(Cancel_Click);
			// 
			// label1
			// 
			label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			label1.AutoSize = true;
			label1.Location = new Point(18, 403);
			label1.Margin = new Padding(4, 0, 4, 0);
			label1.Name = "label1";
			label1.Size = new Size(76, 20);
			label1.TabIndex = 4;
			label1.Text = StringResources.DecodeString(17785);
			// 
			// textBoxSelectedService
			// 
			textBoxSelectedService.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBoxSelectedService.Location = new Point(122, 400);
			textBoxSelectedService.Margin = new Padding(4, 5, 4, 5);
			textBoxSelectedService.Name = "textBoxSelectedService";
			textBoxSelectedService.ReadOnly = true;
			textBoxSelectedService.Size = new Size(648, 26);
			textBoxSelectedService.TabIndex = 5;
			// 
			// checkBoxMatchCase
			// 
			checkBoxMatchCase.AutoSize = true;
			checkBoxMatchCase.Location = new Point(18, 48);
			checkBoxMatchCase.Margin = new Padding(4, 5, 4, 5);
			checkBoxMatchCase.Name = "checkBoxMatchCase";
			checkBoxMatchCase.Size = new Size(120, 24);
			checkBoxMatchCase.TabIndex = 6;
			checkBoxMatchCase.Text = StringResources.DecodeString(40737);
			checkBoxMatchCase.UseVisualStyleBackColor = true;
			// 
			// statusStrip1
			// 
			statusStrip1.ImageScalingSize = new Size(24, 24);
			statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
			statusStrip1.Location = new Point(0, 494);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Padding = new Padding(2, 0, 21, 0);
			statusStrip1.Size = new Size(789, 32);
			statusStrip1.TabIndex = 7;
			statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			toolStripStatusLabel1.Size = new Size(61, 25);
			toolStripStatusLabel1.Text = "";
			// 
			// ServiceSelector
			// 
			AcceptButton = OK;
			AutoScaleDimensions = new SizeF(9f, 20f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = Cancel;
			ClientSize = new Size(789, 526);
			Controls.Add(statusStrip1);
			Controls.Add(checkBoxMatchCase);
			Controls.Add(textBoxSelectedService);
			Controls.Add(label1);
			Controls.Add(Cancel);
			Controls.Add(OK);
			Controls.Add(toolStrip1);
			Controls.Add(virtualTree1);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Margin = new Padding(4, 5, 4, 5);
			Name = "ServiceSelector";
			StartPosition = FormStartPosition.CenterParent;
			TabText = StringResources.DecodeString(40857);
			Text = StringResources.DecodeString(40898);
			Activated += new EventHandler(ServiceSelector_Activated);
			((ISupportInitialize)virtualTree1).EndInit();
			contextMenuStrip1.ResumeLayout(false);
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}

namespace App
{
	/// <summary>
	/// Orders services for GetChildren by the tree's current sort column and breaks ties on display
	/// name.
	/// </summary>
	public class ServiceComparer : IComparer<ServiceController>
	{
		public string SortColumnName = "columnName";
		/// <summary>
		/// Starts at -1, so type and status sorts run descending until the tree reports a sort
		/// column.
		/// </summary>
		public int SortDirection = -1;

		public int Compare(ServiceController x, ServiceController y)
		{
			// With SortDirection 1, x Stopped (1) and y Running (4) returns -1, so Stopped comes
			// first; with -1, Running comes first, and equal values fall back to ascending display
			// name.
			if (SortColumnName == "columnType")
			{
				if (x.ServiceType < y.ServiceType)
					return -SortDirection;
				else if (x.ServiceType > y.ServiceType)
					return SortDirection;
				else
					return String.Compare(x.DisplayName, y.DisplayName);
			}
			else if (SortColumnName == "columnStatus")
			{
				if (x.Status < y.Status)
					return -SortDirection;
				else if (x.Status > y.Status)
					return SortDirection;
				else
					return String.Compare(x.DisplayName, y.DisplayName);
			}

			// The name column and any unknown column sort by display name ascending, whatever
			// SortDirection is.
			return String.Compare(x.DisplayName, y.DisplayName);
		}
	}
}
