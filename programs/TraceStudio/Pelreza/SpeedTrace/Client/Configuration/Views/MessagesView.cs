/*
 * Shows the program's trace messages, both actions and events, as a flat, filterable list in a
 * dockable window. Callers on any thread add entries through AddAction, AddEvent, or the
 * Messaging, ErrorMessaging and WarningMessaging methods. Each entry is appended to _messages
 * under its lock, and DoMessaging then refreshes the tree on its UI thread and scrolls to the new
 * row. The tree keeps no rows of its own: virtualTree1_GetChildren rebuilds the row list from
 * _messages using the three toolbar toggles and refreshes the counters. virtualTree1_GetCellData
 * fills each cell by column name, and the tooltip and the clipboard copy both reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;
using System.Drawing;
using System.Windows.Forms;
using App;
using Pelreza.SpeedTrace.Client;
using Pelreza.SpeedTrace.Client.Configuration;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;
using System.Text;
using System.ComponentModel;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
	/// <summary>
	/// Summary description for MessagesView.
	/// </summary>
	public class MessagesView : WeifenLuo.WinFormsUI.Docking.DockContent, IShutdownPolicy
	{
		/// <summary>
		/// Hidden root and data source of the tree. The rows shown at level 0, Messaging entries
		/// included, come from _messages.
		/// </summary>
		private TreeItem myRoot;
		/// <summary>
		/// Translates the text and arguments passed to the public Messaging methods, using a table
		/// read from a path under SpeedTraceConfiguration.AppDir.
		/// </summary>
		private Translator myTranslator;
		/// <summary>
		/// Written from caller threads and read on the UI thread, so it is locked while entries are
		/// added, cleared or enumerated.
		/// </summary>
		private readonly List<TraceInfo> _messages = new List<TraceInfo>();
		/// <summary>
		/// Icons drawn in the icon column for error, info and warning rows.
		/// </summary>
		private Icon myErrorIcon;
		private Icon myInfoIcon;
		private Icon myWarningIcon;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuMessages;
		private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonErrors;
		private System.Windows.Forms.ToolStripButton toolStripButtonInfos;
		private System.Windows.Forms.ToolStripButton toolStripButtonWarnings;
		private FilterableTree virtualTree1;
		private Column Category;
		private Column Time;
		private Column columnActionOrEvent;
		private Column columnProjectName;
		private Column columnTargetProcess;
		private Column columnDetails;
		private Column columnPrefixColumn;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem selectAllToolStripMenuItem;
		private ToolStripContainer toolStripContainer1;

		public MessagesView()
		{
			this.InitializeComponent();

			// Closing only hides the window, so the view and the messages it has collected survive
			// and can be shown again.
			this.HideOnClose = true;
			// Removes Document from the allowed dock areas, so the view can't open as a tabbed
			// document; the other areas stay allowed.
			this.DockAreas &= ~WeifenLuo.WinFormsUI.Docking.DockAreas.Document;

      myTranslator = new Translator("Client/Configuration/MessagesView.cs")
      {
        TranslationTableRelativePath = System.IO.Path.Combine(SpeedTraceConfiguration.AppDir, @"Client\Configuration\transtable.dat")
      };

      this.myErrorIcon = ImageResources.IconErrorMini;
			this.myInfoIcon = ImageResources.Icon_Infosmall;
			this.myWarningIcon = ImageResources.warningsmall;

			Time.SortDirection = System.ComponentModel.ListSortDirection.Ascending;

			this.virtualTree1.ShowRowHeaders = true;
			this.virtualTree1.AllowRowResize = true;
			// The root row is hidden, so the entries GetChildren returns for it appear as the
			// top-level rows.
			this.virtualTree1.ShowRootRow = false;

			this.myRoot = new TreeItem(DateTime.Now, "Root", "Main");
			this.virtualTree1.DataSource = this.myRoot;

			// On each refresh the tree asks these handlers for its rows and cell values.
			virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree1_GetChildren);
			virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree1_GetCellData);

			this.virtualTree1.EnableIndentIndication = false;
			this.virtualTree1.ShowTreeLines = false;
			this.virtualTree1.ColumnHeader.Visible = false;
		}

		/// <summary>
		/// Gets if the user may close the application
		/// </summary>
		public bool IsShutDownAllowed { get { return true; } }
		

		/// <summary>
		/// Is called when Pelreza.SpeedTrace configuration performed an action
		/// </summary>
		public void AddAction(ActionType type, ProjectNode projectNode, Recording.SingleTraceSession session, string messageDetails)
		{
			// Actions carry no Category; they are always filtered and counted as Infos.
			var action = new ActionTraceInfo()
			{
				Action = type,
				Project = projectNode,
				Session = session,
				Description = messageDetails
			};

			// Queues the entry and refreshes asynchronously, so the caller doesn't wait for the UI
			// thread.
			AddMessage(action);
		}

		/// <summary>
		/// 	Is called when Pelreza.SpeedTrace configuration has dispatched an event
		/// </summary>
		public void AddEvent(string category, EventType type, ProjectNode projectNode, Recording.SingleTraceSession session, string messageDetails)
		{
			// Category decides the row's icon, the toolbar button that filters it and the counter
			// it adds to. "Main", "Error" and "Warning" are recognised; an event with any other
			// category is never listed but counts as a warning.
			var ev = new EventTraceInfo()
			{
				Category = category,
				Event = type,
				Project = projectNode,
				Session = session,
				Description = messageDetails
			};

			AddMessage(ev);
		}

		/// <summary>
		/// 	Are inserted into the messsages queue, finally for displaying in the event view
		/// </summary>
		private void AddMessage(TraceInfo newMsg)
		{
			try
			{
				if (newMsg == null)
					return;
				
				// Once the view is being disposed, the entry is dropped rather than posted to a
				// control that is going away.
				if (this.IsDisposed || this.Disposing)
					return;

				lock (_messages)
				{
					_messages.Add(newMsg);
				}

				// BeginInvoke posts DoMessaging to the tree's UI thread and returns at once; the
				// object array supplies its sender and EventArgs. If posting throws, for instance
				// before the tree has a window handle, the catch swallows it and the entry still
				// appears at the next refresh.
				virtualTree1.BeginInvoke(new EventHandler(DoMessaging), new object[] { newMsg, EventArgs.Empty });
			}
			catch
			{
			}
		}

		/// <summary>
		/// 	Sets rather fixed attributes of the messages view
		/// </summary>
		private void Init()
		{
			// Allows only the four side dock areas, which leaves out both Document and floating.
			this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
			this.HideOnClose = true;
		}

		#region GetChildren, GetCellData handlers

		/// <summary>
		/// Provides the structure of virtualTree1.
		/// </summary>
		private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			try
			{
				// Only the hidden root at level 0 gets children; rows below it are given none, so
				// the list stays one level deep.
				if (e.Row.Level == 0)
				{
					// Counters are recomputed on every rebuild, so they follow adds, clears and
					// filter changes.
					this.UpdateMessageCounters();
					var shownMessages = new ArrayList();
					// The lock is held for the whole enumeration, because another thread adding to
					// the list meanwhile would make the enumerator throw.
					lock (_messages)
					foreach (var msg in _messages)
					{
						var ev = msg as EventTraceInfo;
						var action = msg as ActionTraceInfo;

						if (action != null)
						{
							if (toolStripButtonInfos.Checked)
								shownMessages.Add(msg);
						}
						else if (ev != null)
						{
							if (ev.Category == "Main" && toolStripButtonInfos.Checked)
								shownMessages.Add(msg);
							else if (ev.Category == "Error" && toolStripButtonErrors.Checked)
								shownMessages.Add(msg);
							else if (ev.Category == "Warning" && toolStripButtonWarnings.Checked)
								shownMessages.Add(msg);
						}
					}

					// A new list is built each time, so the rows reflect the current toggles. For
					// example, with Errors unchecked, an "Error" event is left out but still
					// counted.
					e.Children = shownMessages;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Provides the content of the virtual tree for a specific column.
		/// </summary>
		private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			try
			{
				// Only TraceInfo items get cell data; any other item is left blank.
				TraceInfo msg = e.Row.Item as TraceInfo;

				if (msg == null)
					return;

				EventTraceInfo ev = e.Row.Item as EventTraceInfo;
				ActionTraceInfo action = e.Row.Item as ActionTraceInfo;

				e.CellData.DrawPreviewBorder = false;
				e.CellData.ShowPreview = true;

				// The switch keys on the columns' Name values set in InitializeComponent, not on
				// the field names: the field Category is named "columnIcon", and column3 is named
				// "columnMachineName".
				switch (e.Column.Name)
				{
					case "columnIcon":
						{
							// The tooltip is built first, because getToolTip reruns this handler
							// for the other columns on the same CellData; the lines below then set
							// Value to the icon.
							e.CellData.ToolTip = getToolTip(sender, e);
							e.CellData.ShowText = false;

							if (action != null)
							{
								e.CellData.Value = myInfoIcon;
							}
							else if (ev != null)
							{
								if (ev.Category == "Main")
								{
									e.CellData.Value = myInfoIcon;
								}
								else if (ev.Category == "Warning")
								{
									e.CellData.Value = myWarningIcon;
								}
								else if (ev.Category == "Error")
								{
									e.CellData.Value = myErrorIcon;
								}
							}
							break;
						}
					case "Time":
						{
							// Shows only the time of day on a 24-hour clock, e.g. 14:05:09; the
							// date is dropped.
							e.CellData.Value = msg.CreatedAt.ToString("HH:mm:ss");
						}
						break;
					case "columnDetails":
						{
							if (ev != null)
								e.CellData.Value = ev.Description;
							else if (action != null)
								e.CellData.Value = action.Description;
						}
						break;
					case "columnProjectName":
						{
							if (msg.Project != null)
								e.CellData.Value = msg.Project.Name;
						}
						break;
					case "columnMachineName":
						{
							e.CellData.Value = msg.MachineName;
						}
						break;
					case "columnTargetProcess":
						{
							// When the session has a process name, the cell shows the name and ID,
							// e.g. "worker (4312)"; otherwise it falls back to the entry's own
							// ProcessName.
							if (msg.Session != null && !string.IsNullOrEmpty(msg.Session.ProcessName))
							{
								e.CellData.Value = string.Format("{0} ({1})", msg.Session.ProcessName, msg.Session.ProcessID);
							}
							else
							{
								e.CellData.Value = msg.ProcessName;
							}
						}
						break;
					case "columnActionOrEvent":
						{
							// Any row that is not an event is read as an action here.
							if (ev != null)
								e.CellData.Value = ev.Event.ToString();
							else
								e.CellData.Value = action.Action.ToString();
						}
						break;
					case "columnPrefixColumn":
						{
							// Only events get the events image in the prefix column; actions leave
							// it empty.
							if (ev != null)
							{
								e.CellData.ShowText = false;
								e.CellData.Value = ImageResources.events;
							}
						}
						break;
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Prints informal messages to the user.
		/// </summary>
		/// <param name="destinationKey">Indicates the destination element in the user interface, eg where to put want the message.</param>
		/// <param name="mes">Text to print.</param>
		/// <param name="args">Elements to insert in the text.</param>
		public void Messaging(string destinationKey, string mes, params object[] args)
		{
			try
			{
				// The translated text goes on with category "Main", which GetChildren lists under
				// the Infos button.
				string alreadyBefore = myTranslator.Translate(mes, args);

				Messaging(destinationKey, alreadyBefore, "Main");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Prints error messages to the user.
		/// </summary>
		/// <param name="destinationKey">Indicates the destination element in the user interface, eg where to put want the message.</param>
		/// <param name="mes">Text to print.</param>
		/// <param name="args">Elements to insert in the text.</param>
		public void ErrorMessaging(string destinationKey, string mes, params object[] args)
		{
			try
			{
				string alreadyBefore = myTranslator.Translate(mes, args);

				// The "Error" category selects the error icon, the Errors toggle and the Errors
				// counter.
				Messaging(destinationKey, alreadyBefore, "Error");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Prints warning messages to the user.
		/// </summary>
		/// <param name="destinationKey">Indicates the destination element in the user interface, eg where to put want the message.</param>
		/// <param name="mes">Text to print.</param>
		/// <param name="args">Elements to insert in the text.</param>
		public void WarningMessaging(string destinationKey, string mes, params object[] args)
		{
			try
			{
				string info = myTranslator.Translate(mes, args);

				// The "Warning" category selects the warning icon, the Warnings toggle and the
				// Warnings counter.
				Messaging(destinationKey, info, "Warning");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Prints informal messages to the user.
		/// </summary>
		/// <param name="destinationKey">Indicates the destination element in the user interface, eg where to put want the message.</param>
		/// <param name="mes">Text to print.</param>
		/// <param name="category">Category of the message.</param>
		private void Messaging(string destinationKey, string mes, string category)
		{
			try
			{
				if (this.IsDisposed || this.Disposing)
					return;

				// A null result means the text was empty and nothing was added, so there is
				// nothing to refresh.
				var msg = this.AddMessage(destinationKey, mes, category);

				if (msg != null)
				{
					// Unlike AddMessage(TraceInfo), Invoke waits until DoMessaging has run on the
					// UI thread, so the refresh is finished when this returns. Failures here go to
					// MainForm.ReportError instead of being swallowed.
					this.virtualTree1.Invoke(new EventHandler(DoMessaging), new object[] { msg, EventArgs.Empty });
				}
			}
			catch (Exception ex)
			{
				MainForm.ReportError(ex);
			}
		}

		/// <summary>
		/// Are inserted into the Messages message queue, finally for displaying in an event view
		/// </summary>
		private TraceInfo AddMessage(string destinationKey, string info, string category)
		{
			// Null or empty text adds nothing and returns null.
			if (string.IsNullOrEmpty(info))
				return null;

			// Every text message becomes an event of type E_Trace_Info; only Category tells info,
			// error and warning apart.
			var myData = new EventTraceInfo { Event = EventType.E_Trace_Info, Category = category, Description = info };

			// The entry goes into _messages, whose entries are the rows shown and counted by the
			// buttons; the list is flat, so destinationKey places it nowhere.
			lock (_messages)
			{
				_messages.Add(myData);
			}

			return myData;
		}

		/// <summary>
		/// Refreshes the virtual tree and ensures, that the row of the specified object is visible.
		/// @param msg the object, that should be searched in the virtual tree
		/// </summary>
		private void DoMessaging(object msg, EventArgs e)
		{
			try
			{
				// UpdateRows makes the tree query GetChildren again, so the new entry exists as a
				// row before FindRow searches for it.
				this.virtualTree1.UpdateRows();

				Infralution.Controls.VirtualTree.Row actRow = this.virtualTree1.FindRow(msg);

				// No row is found when a toolbar toggle filters the entry out; nothing is scrolled
				// then.
				if (actRow == null)
					return;

				actRow.EnsureVisible();
			}
			catch (Exception ex)
			{
				MainForm.ReportError(ex);
			}
		}

		/// <summary>
		/// Refreshes the virtual tree and the message counters and ensures, that the row of the specified object is visible.
		/// @param msg The object, that should be searched in the virtual tree.
		/// </summary>
		private void DoMessaging(TraceInfo msg)
		{
			try
			{
				this.virtualTree1.UpdateRows();

				// update the count in the buttons text
				this.UpdateMessageCounters();

                // find the respective row in the virtual tree and ensure, that the respective line is visible in the virtual tree
				Infralution.Controls.VirtualTree.Row actRow = this.virtualTree1.FindRow(msg);

				if (actRow == null)
					return;

				actRow.EnsureVisible();
			}
			catch (Exception ex)
			{
				MainForm.ReportError(ex);
			}
		}


		/// <summary>
		/// Updates the message toolstrip buttons when messages are added or removed.
		/// </summary>
		private void UpdateMessageCounters()
		{
			int errors = 0;
			int infos = 0;
			int warnings = 0;

			// All entries are counted, whatever the toggles: actions and "Main" events as infos,
			// "Error" events as errors, and every other event as a warning. For example, entries
			// [action, Main, Error, Debug] give Errors (1), Warnings (1) and Infos (2).
			lock (_messages)
			foreach (var msg in _messages)
			{
				if (msg != null)
				{
					if (msg is ActionTraceInfo)
						infos++;
					else
					{
						var ev = msg as EventTraceInfo;

						if (ev.Category == "Main")
							infos++;
						else if (ev.Category == "Error")
							errors++;
						else
							warnings++;
					}
				}
			}

			toolStripButtonErrors.Text = String.Format("Errors ({0})", errors.ToString());
			toolStripButtonWarnings.Text = String.Format("Warnings ({0})", warnings.ToString());
			toolStripButtonInfos.Text = String.Format("Infos ({0})", infos.ToString());
		}

		#endregion

		#region Obsolete

		public void Protocolation(string s)
		{
			// Writes to the application tracer only; nothing is added to this view.
			MainForm.AppTracer.Log(s);
		}

		#endregion

		#region Private Methods

		private string getToolTip(object sender, GetCellDataEventArgs args)
		{
			StringBuilder sb = new StringBuilder();

			// Builds one "Caption: value" line per column, in Columns order, by rerunning
			// virtualTree1_GetCellData. The icon and prefix columns are skipped, and skipping the
			// icon column keeps this from calling itself again through the icon case.
			foreach (Column c in virtualTree1.Columns)
			{
				if (
					c.Name != "columnIcon"
					&& c.Name != "columnPrefixColumn"
					)
				{
					// inner shares args.CellData, so each call overwrites the same Value, which is
					// read right after.
					GetCellDataEventArgs inner = new GetCellDataEventArgs(args.Row, c, args.CellData);
					virtualTree1_GetCellData(sender, inner);
					// A column with no value gives "Caption: " with nothing after it.
					sb.AppendLine(c.Caption + ": " + inner.CellData.Value?.ToString());
				}
			}

			return sb.ToString();
		}

		private void toolStripButtonErrors_Click(object sender, EventArgs e)
		{
			try
			{
				// The buttons toggle themselves through CheckOnClick; refreshing makes GetChildren
				// reapply the filter with their current Checked state.
				virtualTree1.UpdateRows();
			}
			catch
			{
			}
		}

		private void toolStripButtonWarnings_Click(object sender, EventArgs e)
		{
			try
			{
				virtualTree1.UpdateRows();
			}
			catch
			{
			}
		}

		private void toolStripButtonInfos_Click(object sender, EventArgs e)
		{
			try
			{
				virtualTree1.UpdateRows();
			}
			catch
			{
			}
		}

		private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Empties the root's own children and then the message list. UpdateRows then
				// rebuilds an empty list, and GetChildren resets every counter to 0.
				myRoot.Children.Clear();

				lock (_messages)
				{
					_messages.Clear();
				}

				virtualTree1.UpdateRows();
			}
			catch
			{
			}
		}

		private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Selection is attempted only when _messages holds entries.
			if (_messages.Count > 0)
			{
				try
				{
					virtualTree1.SelectAllRows();
				}
				catch
				{
				}
			}
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				var tree = virtualTree1;

				var sb = new StringBuilder();

				// In the header, only active columns before the last write their caption, each
				// followed by ";".
				for (int colNum = 0; colNum < tree.Columns.Count; colNum++)
				{
					var col = tree.Columns[colNum];

					if (col.Active)
					{
						if (colNum < tree.Columns.Count - 1)
						{
							sb.Append(col.Caption);
							sb.Append(@";");
						}
					}
				}

				sb.Append(Environment.NewLine);

				// The selection is copied once into a fixed list, which the loop walks in that
				// list's order.
				var selectedRows = new ArrayList(tree.SelectedRows);

				for (int i = 0; i < selectedRows.Count; i++)
				{
					var row = selectedRows[i] as Row;

					// Rows without an item get no line.
					if (row.Item != null)
					{
						for (int colNum = 0; colNum < tree.Columns.Count; colNum++)
						{
							var col = tree.Columns[colNum];

							if (col.Active)
							{
								// Each cell gets a fresh CellData, filled by the same handler that
								// supplies the displayed value, so the Time cell copies as e.g.
								// "14:05:09".
								CellData cellData = new CellData(col);

								virtualTree1_GetCellData(tree, new GetCellDataEventArgs(row, col, cellData));

								var cellValue = cellData.Value;

								if (cellValue != null)
								{
									// The column's Format pattern turns the value into text; a
									// null value leaves the cell empty but keeps its separator.
									sb.Append(string.Format(cellData.Format, cellValue));
								}

								// A ";" follows every active column except the one at the last
								// index.
								if (colNum < tree.Columns.Count - 1)
								{
									sb.Append(@";");
								}
							}
						}

						sb.Append(Environment.NewLine);
					}
				}

				if (sb.Length == 0)
					return;

				Clipboard.SetText(sb.ToString());
			}
			catch
			{
			}
		}

		#endregion

		#region Initialization

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposes the components owned by the container, such as the context menu, before
				// the base class disposes the controls.
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region designer code

		/// <summary>
		/// Builds the layout of the view. The column Name values set here are the keys
		/// virtualTree1_GetCellData switches on, and all three filter buttons start checked, so
		/// every recognised category is listed at first. The context menu offers Clear all, Select
		/// all (Ctrl+A) and Copy to Clipboard (Ctrl+C).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infralution.Controls.VirtualTree.Column column3;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagesView));
			this.contextMenuMessages = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonErrors = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonWarnings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonInfos = new System.Windows.Forms.ToolStripButton();
			this.virtualTree1 = new FilterableTree();
			this.Category = new Infralution.Controls.VirtualTree.Column();
			this.Time = new Infralution.Controls.VirtualTree.Column();
			this.columnPrefixColumn = new Infralution.Controls.VirtualTree.Column();
			this.columnActionOrEvent = new Infralution.Controls.VirtualTree.Column();
			this.columnProjectName = new Infralution.Controls.VirtualTree.Column();
			this.columnTargetProcess = new Infralution.Controls.VirtualTree.Column();
			this.columnDetails = new Infralution.Controls.VirtualTree.Column();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			column3 = new Infralution.Controls.VirtualTree.Column();
			this.contextMenuMessages.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.virtualTree1.BeginInit();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// column3
			// 
			column3.Caption = "Time";
			column3.Name = "columnMachineName";
			// 
			// contextMenuMessages
			// 
			this.contextMenuMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.selectAllToolStripMenuItem,
            this.copyToolStripMenuItem});
			this.contextMenuMessages.Name = "contextMenuUsers";
			this.contextMenuMessages.Size = new System.Drawing.Size(165, 76);
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Image = global::App.ImageResources.DeleteIcon;
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.clearAllToolStripMenuItem.Text = "Clear all";
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(161, 6);
			// 
			// selectAllToolStripMenuItem
			// 
			this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
			this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.selectAllToolStripMenuItem.Text = "Select all";
			this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.copyToolStripMenuItem.Text = "Copy to Clipboard";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonErrors,
            this.toolStripButtonWarnings,
            this.toolStripButtonInfos});
			this.toolStrip1.Location = new System.Drawing.Point(155, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(201, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButtonErrors
			// 
			this.toolStripButtonErrors.Checked = true;
			this.toolStripButtonErrors.CheckOnClick = true;
			this.toolStripButtonErrors.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonErrors.Image = global::App.ImageResources.error1;
			this.toolStripButtonErrors.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonErrors.Name = "toolStripButtonErrors";
			this.toolStripButtonErrors.Size = new System.Drawing.Size(57, 22);
			this.toolStripButtonErrors.Text = "Errors (0)";
			this.toolStripButtonErrors.Click += new System.EventHandler(this.toolStripButtonErrors_Click);
			// 
			// toolStripButtonWarnings
			// 
			this.toolStripButtonWarnings.Checked = true;
			this.toolStripButtonWarnings.CheckOnClick = true;
			this.toolStripButtonWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonWarnings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonWarnings.Image")));
			this.toolStripButtonWarnings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonWarnings.Name = "toolStripButtonWarnings";
			this.toolStripButtonWarnings.Size = new System.Drawing.Size(57, 22);
			this.toolStripButtonWarnings.Text = "Errors (0)";
			this.toolStripButtonWarnings.Click += new System.EventHandler(this.toolStripButtonWarnings_Click);
			// 
			// toolStripButtonInfos
			// 
			this.toolStripButtonInfos.Checked = true;
			this.toolStripButtonInfos.CheckOnClick = true;
			this.toolStripButtonInfos.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonInfos.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonInfos.Image")));
			this.toolStripButtonInfos.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonInfos.Name = "toolStripButtonInfos";
			this.toolStripButtonInfos.Size = new System.Drawing.Size(53, 22);
			this.toolStripButtonInfos.Text = "Infos (0)";
			this.toolStripButtonInfos.Click += new System.EventHandler(this.toolStripButtonInfos_Click);
			// 
			// virtualTree1
			// 
			this.virtualTree1.AllowAutoScrollMainColumn = false;
			this.virtualTree1.CellDataProvider = null;
			this.virtualTree1.ColumnCustomizeFormTitle = "Customize Message Columns";
			this.virtualTree1.Columns.AddRange(new Infralution.Controls.VirtualTree.Column[] {
            this.Category,
            this.Time,
            this.columnPrefixColumn,
            this.columnActionOrEvent,
            column3,
            this.columnProjectName,
            this.columnTargetProcess,
            this.columnDetails});
			this.virtualTree1.ContextMenuResetToDefaultsEnabled = true;
			this.virtualTree1.ContextMenuStrip = this.contextMenuMessages;
			this.virtualTree1.DefaultHeaderStyle = null;
			this.virtualTree1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.virtualTree1.ExpandOnDoubleClick = false;
			this.virtualTree1.HighlightText = null;
			this.virtualTree1.IsHighlightingActive = true;
			this.virtualTree1.KeepSelection = true;
			this.virtualTree1.Location = new System.Drawing.Point(0, 0);
			this.virtualTree1.MainColumn = this.columnActionOrEvent;
			this.virtualTree1.FilterDelay = 0;
			this.virtualTree1.Name = "virtualTree1";
			this.virtualTree1.PrefixColumn = this.columnPrefixColumn;
			this.virtualTree1.RowEvenStyleBackup = null;
			this.virtualTree1.RowOddStyleBackup = null;
			this.virtualTree1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.virtualTree1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.virtualTree1.RowStyle.BackColor = System.Drawing.Color.White;
			this.virtualTree1.Size = new System.Drawing.Size(1018, 396);
			this.virtualTree1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Explorer;
			this.virtualTree1.TabIndex = 0;
			this.virtualTree1.UseHierachicSelection = false;
			// 
			// Category
			// 
			this.Category.Caption = null;
			this.Category.MinWidth = 20;
			this.Category.Movable = false;
			this.Category.Name = "columnIcon";
			this.Category.Resizable = false;
			this.Category.Sortable = false;
			this.Category.Width = 20;
			// 
			// Time
			// 
			this.Time.Caption = "Time";
			this.Time.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.Time.Name = "Time";
			// 
			// columnPrefixColumn
			// 
			this.columnPrefixColumn.Caption = null;
			this.columnPrefixColumn.MinWidth = 20;
			this.columnPrefixColumn.Name = "columnPrefixColumn";
			this.columnPrefixColumn.Width = 20;
			// 
			// columnActionOrEvent
			// 
			this.columnActionOrEvent.Caption = "Event";
			this.columnActionOrEvent.Name = "columnActionOrEvent";
			this.columnActionOrEvent.Width = 200;
			// 
			// columnProjectName
			// 
			this.columnProjectName.Caption = "Project";
			this.columnProjectName.Name = "columnProjectName";
			// 
			// columnTargetProcess
			// 
			this.columnTargetProcess.Caption = "Process";
			this.columnTargetProcess.Name = "columnTargetProcess";
			this.columnTargetProcess.Width = 80;
			// 
			// columnDetails
			// 
			this.columnDetails.Caption = "Details";
			this.columnDetails.Name = "columnDetails";
			this.columnDetails.Width = 400;
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.virtualTree1);
			this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1018, 405);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(1018, 430);
			this.toolStripContainer1.TabIndex = 3;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// MessagesView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1018, 430);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MessagesView";
			this.TabText = "Messages";
			this.Text = "Messages";
			this.contextMenuMessages.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.virtualTree1.EndInit();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#endregion

		#region YetNotInUse

		#region DelegateMessage

		/// <summary>
		/// Delegate.
		/// @param msg Message to inform the user.
		/// </summary>
		delegate void DelegateMessage(TreeItem Msg);

		#endregion

		#endregion
	}
}
