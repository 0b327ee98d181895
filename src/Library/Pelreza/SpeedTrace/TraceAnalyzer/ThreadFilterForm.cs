/*
 * Shows a dialog that lets the user tick which threads to display, with one row per thread and
 * columns for thread ID, name and a time value. The committed choice lives in a static
 * thread-ID-to-bool map that is shared by every instance; LoadProfile copies it into a
 * per-instance working map, cell edits and the check/uncheck commands change only that copy, and
 * the OK handler copies it back. A LoadProfile overload must run before the tree asks for rows,
 * because GetChildren sorts and returns the ArrayList set as DataSource. A thread with no entry in
 * the map is shown as checked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;

using Pelreza.SpeedTrace.TraceProcessing.Common;
using Localization;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public class ThreadFilterForm : System.Windows.Forms.Form
	{
		TraceProfileInfo m_profileInfo;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private VirtualTree threadTree;
		private Infralution.Controls.UniversalEditBox editBox;
		private System.Windows.Forms.CheckBox checkbox;
		private Column state;
		private Column thread;
		private Column nameColumn;
		private Column idColumn;
		private CellEditor editor;
		private System.Windows.Forms.Button m_add;
		private System.Windows.Forms.Button m_remove;
		private Column checkedColumn;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem mSelectAllCmi;
		private ToolStripMenuItem mDeselectAllCmi;
		private ToolStripMenuItem cUnselectAllToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private Button m_ok;
		private Button m_cancel;

        /// <summary>
        /// Committed selection shared by every instance of the form; only the OK handler replaces
        /// it, so Cancel leaves it unchanged.
        /// </summary>
        static Dictionary< long, bool > s_threadId2Usage = new Dictionary< long, bool >();
        public static Dictionary< long, bool > ThreadId2Usage
        {
            get { return s_threadId2Usage; }
            private set { s_threadId2Usage = value; }
        }

		/// <summary>
		/// Working copy that all edits in this dialog go to; each LoadProfile refills it from the
		/// static map.
		/// </summary>
		Dictionary< long, bool > m_threadId2Usage = new Dictionary< long, bool >();
		Dictionary< uint, double > m_threadId2CPUTime = new Dictionary< uint, double >();
		
		/// <summary>
		/// Unit passed to FormMain.GetTimeSpanValueByTicks when converting tick counts for display.
		/// </summary>
		double m_viewUnit = 0.001;

        public ThreadFilterForm()
		{
			InitializeComponent();
			InitializeThreadTree();
		}

		public ThreadFilterForm( double viewUnit )
		{

            m_viewUnit = viewUnit;

            InitializeComponent();
            InitializeThreadTree();
		}

        /// <summary>
        /// Linear scan of the bound rows. Returns null when no ArrayList is bound or no row has
        /// this ID; tid is widened to long to match ThreadId.
        /// </summary>
        internal TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo FindThreadStat(uint tid)
        {
            ArrayList al = threadTree.DataSource as ArrayList;

            if (al == null)
            {
                return null;
            }

            foreach (TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo tsi in al)
            {
                if (tsi.ThreadId == (long)tid)
                {
                    return tsi;
                }
            }

            // not found
            return null;
        }

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreadFilterForm));
            this.checkbox = new System.Windows.Forms.CheckBox();
            this.editBox = new Infralution.Controls.UniversalEditBox();
            this.editor = new Infralution.Controls.VirtualTree.CellEditor();
            this.threadTree = new Infralution.Controls.VirtualTree.VirtualTree();
            this.checkedColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.idColumn = new Infralution.Controls.VirtualTree.Column();
            this.state = new Infralution.Controls.VirtualTree.Column();
            this.thread = new Infralution.Controls.VirtualTree.Column();
            this.m_add = new System.Windows.Forms.Button();
            this.m_remove = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSelectAllCmi = new System.Windows.Forms.ToolStripMenuItem();
            this.mDeselectAllCmi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cUnselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ok = new System.Windows.Forms.Button();
            this.m_cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.threadTree)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkbox
            // 
            this.checkbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkbox.Location = new System.Drawing.Point(0, 28);
            this.checkbox.Name = "checkbox";
            this.checkbox.Size = new System.Drawing.Size(13, 13);
            this.checkbox.TabIndex = 24;
            this.checkbox.Visible = false;
            // 
            // editBox
            // 
            this.editBox.Location = new System.Drawing.Point(0, 0);
            this.editBox.Name = "editBox";
            this.editBox.Size = new System.Drawing.Size(195, 21);
            this.editBox.TabIndex = 0;
            // 
            // editor
            // 
            this.editor.Control = this.checkbox;
            this.editor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.editor.UseCellHeight = false;
            this.editor.UseCellWidth = false;
            this.editor.UsesLeftRightKeys = false;
            this.editor.UsesUpDownKeys = false;
            // 
            // threadTree
            // 
            this.threadTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.threadTree.Columns.Add(this.checkedColumn);
            this.threadTree.Columns.Add(this.nameColumn);
            this.threadTree.Columns.Add(this.idColumn);
            this.threadTree.Columns.Add(this.state);
            this.threadTree.Columns.Add(this.thread);
            this.threadTree.Cursor = System.Windows.Forms.Cursors.Default;
            this.threadTree.Editors.Add(this.editor);
            this.threadTree.ExpandOnDoubleClick = false;
            this.threadTree.Location = new System.Drawing.Point(3, 3);
            this.threadTree.Name = "threadTree";
            this.threadTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.threadTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.threadTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.threadTree.Size = new System.Drawing.Size(522, 255);
            this.threadTree.SortColumn = this.state;
            this.threadTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Explorer;
            this.threadTree.TabIndex = 0;
            // 
            // checkedColumn
            // 
            this.checkedColumn.Caption = "";
            this.checkedColumn.CellEditor = this.editor;
            this.checkedColumn.Name = "plListColumn";
            this.checkedColumn.Sortable = false;
            this.checkedColumn.Width = 16;
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = "Name";
            this.nameColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.nameColumn.Name = "nameColumn";
            // 
            // idColumn
            // 
            this.idColumn.Caption = "ID";
            this.idColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.idColumn.Name = "idColumn";
            this.idColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // state
            // 
            this.state.Caption = "% CPU time";
            this.state.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.state.Image = ((System.Drawing.Image)(resources.GetObject("state.Image")));
            this.state.Name = "state";
            this.state.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // thread
            // 
            this.thread.Caption = "=======";
            this.thread.Name = "thread";
            this.thread.Width = 300;
            // 
            // m_add
            // 
            this.m_add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_add.Location = new System.Drawing.Point(358, 272);
            this.m_add.Name = "m_add";
            this.m_add.Size = new System.Drawing.Size(75, 23);
            this.m_add.TabIndex = 1;
            this.m_add.Text = "&OK";
            this.m_add.UseVisualStyleBackColor = true;
            this.m_add.Click += new System.EventHandler(this.m_add_Click);
            // 
            // m_remove
            // 
            this.m_remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_remove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_remove.Location = new System.Drawing.Point(439, 272);
            this.m_remove.Name = "m_remove";
            this.m_remove.Size = new System.Drawing.Size(75, 23);
            this.m_remove.TabIndex = 2;
            this.m_remove.Text = "&Cancel";
            this.m_remove.UseVisualStyleBackColor = true;
            this.m_remove.Click += new System.EventHandler(this.m_remove_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSelectAllCmi,
            this.mDeselectAllCmi,
            this.toolStripMenuItem1,
            this.cUnselectAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(165, 76);
            // 
            // mSelectAllCmi
            // 
            this.mSelectAllCmi.Name = "mSelectAllCmi";
            this.mSelectAllCmi.Size = new System.Drawing.Size(164, 22);
            this.mSelectAllCmi.Text = "Check All";
            this.mSelectAllCmi.Click += new System.EventHandler(this.cUnselectAllToolStripMenuItem_Click);
            // 
            // mDeselectAllCmi
            // 
            this.mDeselectAllCmi.Name = "mDeselectAllCmi";
            this.mDeselectAllCmi.Size = new System.Drawing.Size(164, 22);
            this.mDeselectAllCmi.Text = "Uncheck All";
            this.mDeselectAllCmi.Click += new System.EventHandler(this.UncheckAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(161, 6);
            // 
            // cUnselectAllToolStripMenuItem
            // 
            this.cUnselectAllToolStripMenuItem.Name = "cUnselectAllToolStripMenuItem";
            this.cUnselectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.cUnselectAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.cUnselectAllToolStripMenuItem.Text = "Check All";
            this.cUnselectAllToolStripMenuItem.Click += new System.EventHandler(this.SelectAllToolStripMenuItem_Click);
            // 
            // m_ok
            // 
            this.m_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ok.Location = new System.Drawing.Point(12, 272);
            this.m_ok.Name = "m_ok";
            this.m_ok.Size = new System.Drawing.Size(75, 23);
            this.m_ok.TabIndex = 3;
            this.m_ok.Text = "Check All";
            this.m_ok.UseVisualStyleBackColor = true;
            this.m_ok.Click += new System.EventHandler(this.m_ok_Click);
            // 
            // m_cancel
            // 
            this.m_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancel.Location = new System.Drawing.Point(104, 272);
            this.m_cancel.Name = "m_cancel";
            this.m_cancel.Size = new System.Drawing.Size(95, 23);
            this.m_cancel.TabIndex = 4;
            this.m_cancel.Text = "Uncheck All";
            this.m_cancel.UseVisualStyleBackColor = true;
            this.m_cancel.Click += new System.EventHandler(this.m_cancel_Click);
            // 
            // ThreadFilterForm
            // 
            this.AcceptButton = this.m_add;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_remove;
            this.ClientSize = new System.Drawing.Size(526, 301);
            this.Controls.Add(this.m_cancel);
            this.Controls.Add(this.m_ok);
            this.Controls.Add(this.m_remove);
            this.Controls.Add(this.m_add);
            this.Controls.Add(this.threadTree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ThreadFilterForm";
            this.Text = "Select threads to display";
            ((System.ComponentModel.ISupportInitialize)(this.threadTree)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	    /// <summary>
	    /// Uses controls created in InitializeComponent, so both constructors call it afterwards.
	    /// </summary>
	    private void InitializeThreadTree()
	    {
            threadTree.GetChildren += new GetChildrenHandler(threadTree_GetChildren);
            threadTree.GetCellData += new GetCellDataHandler(threadTree_GetCellData);
            threadTree.ShowRootRow = false;
            threadTree.SetCellValue += new SetCellValueHandler(threadTree_SetCellValue);
            threadTree.MainColumn = nameColumn;
            threadTree.PrefixColumn = checkedColumn;
            threadTree.ContextMenuStrip = contextMenuStrip1;
	    }

        /// <summary>
        /// Only the hidden root (level 0) gets children, so the tree is a flat list. The comparer
        /// gets direction 1 for an ascending sort column and -1 otherwise, keyed by the column's
        /// ToString().
        /// </summary>
        void threadTree_GetChildren(object sender, GetChildrenEventArgs e)
		{
            if (e.Row.Level == 0)
            {
                ThreadStatComparer la = new ThreadStatComparer();

                if (threadTree.SortColumn != null)
                {
                    la.Direction = (threadTree.SortColumn.SortDirection == ListSortDirection.Ascending) ? 1 : -1;
                    la.SortKey = threadTree.SortColumn.ToString();
                }

       		    // Sorts the bound ArrayList in place and hands the same instance back as the rows.
       		    ArrayList children = threadTree.DataSource as System.Collections.ArrayList;
			    children.Sort(la);
			    e.Children = children;
            }
		}

        /// <summary>
        /// Writes the new check value for the edited row and, when that row is part of the
        /// selection, for every selected row too. Ticking one of three selected rows sets all
        /// three. The edited row may be written twice with the same value. Only the checkbox column
        /// ("plListColumn") touches the map.
        /// </summary>
        void threadTree_SetCellValue(object sender, SetCellValueEventArgs e)
        {                        
            List< TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo > reference_threads = new List< TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo >();
            TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo tsi = e.Row.Item as TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo;

            reference_threads.Add(tsi);
            if(e.Row.Selected)
            {
                foreach(TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo current_tsi in threadTree.SelectedItems)
                    reference_threads.Add(current_tsi);
            }

			foreach(TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo reference_tsi in reference_threads)
			{
				long threadId = reference_tsi.ThreadId;

				if(e.Column.Name == "plListColumn")
				{
				   bool isUsed = Convert.ToBoolean(e.NewValue);
				   m_threadId2Usage[threadId] = isUsed;

				}
			}

			threadTree.UpdateRows();
        }

		/// <summary>
		/// Resolves each cell by column name. The checkbox falls back to true for IDs missing from
		/// the map. Both time columns convert ticks using the global clock speed and m_viewUnit,
		/// formatted "n3" (three decimals).
		/// </summary>
		private void threadTree_GetCellData(object sender, GetCellDataEventArgs e)
		{
            TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo o = e.Row.Item as TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo;
			long threadId = o.ThreadId;

            string columnName = e.Column.Name;
            if (columnName == "plListColumn")
		    {
                if (m_threadId2Usage.ContainsKey(threadId))
		        {
                    e.CellData.Value = m_threadId2Usage[threadId];
                }
                else
                { 
                    e.CellData.Value = true;
                }
		    }
            else if (columnName == "nameColumn")
            {
                e.CellData.Value = threadId;
            }
            else if (columnName == "thread")
            {
                e.CellData.Value = o.Name;
            }
            else if (columnName == "idColumn")
            {
                e.CellData.Value = FormMain.GetTimeSpanValueByTicks(o.OwnTime, (long)TraceProfilersInfo.InfoMain.ourClockSpeedLong, m_viewUnit);

                e.CellData.Format = "n3";
            }
            else if (columnName == "state")
            {
                e.CellData.Value = FormMain.GetTimeSpanValueByTicks(o.CPUTime, (long)TraceProfilersInfo.InfoMain.ourClockSpeedLong, m_viewUnit);

                e.CellData.Format = "n3";
            }
		    return;
		}

		// cpu utilization
		internal void LoadProfile(TraceProfileInfo profileInfo, Dictionary< uint, double> threadId2CPUTime)
		{

		    // Builds one row per entry in the CPU-time map. The double is truncated to long (12.9
		    // becomes 12), and a name is set only when Thread2Name has a non-empty one.
		    m_profileInfo = profileInfo;
			m_threadId2CPUTime = threadId2CPUTime;

			// Restarting from the committed map discards any unconfirmed edits from an earlier
			// load.
			m_threadId2Usage = createDeepCopy(s_threadId2Usage);
		    ArrayList threads = new ArrayList();

		    foreach (KeyValuePair< uint, double > kvp in threadId2CPUTime)
		    {
				TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo o = new TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo();

                o.ThreadId = kvp.Key;
                o.CPUTime = (long) kvp.Value;

                string name = (m_profileInfo.Thread2Name.ContainsKey(o.ThreadId)) ? m_profileInfo.Thread2Name[o.ThreadId] : "";
			    
				if (!String.IsNullOrEmpty(name))
				{
					o.Name = name;
				}

                threads.Add(o);
            }

            // This variant shows CPU time, so the own-time column is dropped.
            threadTree.Columns.Remove(idColumn);
            threadTree.DataSource = threads;
        }

		/// <summary>
		/// Builds rows from the distinct thread IDs of the call tree's top-level children, skipping
		/// ID 0, and sums each thread's OwnTime_Value. Children with IDs 5, 5, 7 and own times 10,
		/// 20, 4 give rows 5 (30) and 7 (4).
		/// </summary>
		internal void LoadProfile(TraceProfileInfo profileInfo, AnalyzedData data)
		{

			m_profileInfo = profileInfo;

			m_threadId2Usage = createDeepCopy(s_threadId2Usage);

			// Guarded because this variant may be called on a form whose CPU column is already
			// gone.
			if (threadTree.Columns.Contains(state))
			{
				threadTree.Columns.Remove(state);
			}
			ArrayList threads = new ArrayList();
			Dictionary< uint, TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo> dict = new Dictionary<uint,TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo>();

			List<uint> tidList = new List<uint>();

			
			// check available tids...
			foreach(CallTreeNode child in data.Functions.Children)
			{
				if(!tidList.Contains(child.RawData.ThreadID))
				{
					tidList.Add(child.RawData.ThreadID);
				}
			}

			foreach(uint tid in tidList)
			{
				// ID 0 gets no row; because it is never in dict, its nodes are also skipped in the
				// summing loop below.
				if(tid != 0)
				{
					TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo o = new TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo();
					o.ThreadId = tid;

					if(profileInfo.Thread2Name.ContainsKey(tid))
					{
						string threadName = profileInfo.Thread2Name[tid];
						
						o.Name = threadName;
					}

					dict[tid] = o;
					threads.Add(o);
				}
			}


			foreach(CallTreeNode child in data.Functions.Children)
			{
				if(dict.ContainsKey(child.RawData.ThreadID))
				{
					dict[child.RawData.ThreadID].OwnTime += child.RawData.OwnTime_Value;
				}
			}
			// idColumn is set to descending in the designer, so the largest own times come first.
			threadTree.SortColumn = idColumn;
			threadTree.DataSource = threads;
		}

        /// <summary>
        /// Copies entries into a new dictionary so the static and working maps never share an
        /// instance; bool values need nothing deeper.
        /// </summary>
        private Dictionary< long, bool > createDeepCopy(Dictionary< long, bool > srcDictionary)
        {
            Dictionary< long, bool > answer = new Dictionary< long, bool >();

            foreach (KeyValuePair< long, bool > kvp in srcDictionary)
            {
                KeyValuePair< long, bool > currentKvp = kvp;

                answer[currentKvp.Key] = currentKvp.Value;
            }

            return answer;
        }

       	/// <summary>
       	/// Commits the working map to the static one; the caller reads DialogResult to see that it
       	/// was accepted.
       	/// </summary>
       	private void m_add_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
            s_threadId2Usage = createDeepCopy(m_threadId2Usage);


			Close();
		}

		/// <summary>
		/// Closes without copying, so the static map keeps its previous state.
		/// </summary>
		private void m_remove_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}


		/// <summary>
		/// Only selects rows and leaves check states alone; bound to the Ctrl+A menu item.
		/// </summary>
		private void SelectAllToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			threadTree.SelectAllRows();
		}

		/// <summary>
		/// Selects all rows just to enumerate every item, sets each one to checked, then clears the
		/// selection and repaints. Used by the "Check All" button and menu item.
		/// </summary>
		private void cUnselectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			threadTree.SelectAllRows();

			foreach(TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo tsi in threadTree.SelectedItems)
			{
				m_threadId2Usage[tsi.ThreadId] = true;
			}

			threadTree.SelectedItem = null;
			threadTree.UpdateRows();
		}
        
		/// <summary>
		/// Same as the check-all path but writes false for every row.
		/// </summary>
		private void UncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			threadTree.SelectAllRows();
			
			foreach(TAControlLibrary.TimeLineControls.CPU.ThreadStatInfo tsi in threadTree.SelectedItems)
			{
				m_threadId2Usage[tsi.ThreadId] = false;
			}

			threadTree.SelectedItem = null;
			threadTree.UpdateRows();
		}

        /// <summary>
        /// Passes nulls because the target handler ignores its arguments.
        /// </summary>
        private void m_ok_Click(object sender, EventArgs e)
        {
            cUnselectAllToolStripMenuItem_Click(null, null);
        }

        private void m_cancel_Click(object sender, EventArgs e)
        {
            UncheckAllToolStripMenuItem_Click(null, null);
        }

    }

}
