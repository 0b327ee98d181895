/*
 * Shows the children of a FunctionList as rows of function name and thread ID, and lets the user
 * pass one row to listeners as a start or stop method. myFunctionList must be assigned from
 * outside before UpdateFunctionList or a search can show any rows. Both read the same Children
 * collection: UpdateFunctionList lists them all, and the search box lists only those whose names
 * match. The selected row goes out through an Add event (Update button or double-click) or an
 * Insert event (Insert button). The start and stop radio buttons choose which event of each pair
 * fires.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	/// <summary>
	/// Summary description for ShowFunctionThreadID.
	/// </summary>
	public class ShowFunctionThreadID : System.Windows.Forms.Form
	{
		/// <summary>
		/// Nothing in this form assigns this field. UpdateFunctionList and the search only read its
		/// Children.
		/// </summary>
		public FunctionList		myFunctionList;

		private System.Windows.Forms.ListView listFunctions;
		private System.Windows.Forms.ColumnHeader columnHeaderFunction;
		private System.Windows.Forms.ColumnHeader columnHeaderThreadID;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnUpdateFunctionList;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.RadioButton cbStart;
		private System.Windows.Forms.RadioButton cbStop;
		private System.Windows.Forms.TextBox eFuncName;
		private System.Windows.Forms.CheckBox cbCaseSensitive;
		private System.Windows.Forms.CheckBox cbRegularExpression;
		private System.Windows.Forms.Button btnSearchFunction;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only builds the controls. The list stays empty until myFunctionList is set and
		/// UpdateFunctionList is called.
		/// </summary>
		public ShowFunctionThreadID()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose, not when called from
			// the finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listFunctions = new System.Windows.Forms.ListView();
            this.columnHeaderFunction = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderThreadID = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnUpdateFunctionList = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.cbStart = new System.Windows.Forms.RadioButton();
            this.cbStop = new System.Windows.Forms.RadioButton();
            this.btnSearchFunction = new System.Windows.Forms.Button();
            this.eFuncName = new System.Windows.Forms.TextBox();
            this.cbCaseSensitive = new System.Windows.Forms.CheckBox();
            this.cbRegularExpression = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listFunctions
            // 
            this.listFunctions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listFunctions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFunction,
            this.columnHeaderThreadID});
            this.listFunctions.FullRowSelect = true;
            this.listFunctions.GridLines = true;
            this.listFunctions.Location = new System.Drawing.Point(0, 54);
            this.listFunctions.Name = "listFunctions";
            this.listFunctions.Size = new System.Drawing.Size(519, 237);
            this.listFunctions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listFunctions.TabIndex = 0;
            this.listFunctions.UseCompatibleStateImageBehavior = false;
            this.listFunctions.View = System.Windows.Forms.View.Details;
            this.listFunctions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listFunctions_DoubleClick);
            this.listFunctions.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            // 
            // columnHeaderFunction
            // 
            this.columnHeaderFunction.Text = "Function Name";
            this.columnHeaderFunction.Width = 450;
            // 
            // columnHeaderThreadID
            // 
            this.columnHeaderThreadID.Text = "Thread ID";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(432, 301);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnUpdateFunctionList
            // 
            this.btnUpdateFunctionList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpdateFunctionList.Location = new System.Drawing.Point(34, 297);
            this.btnUpdateFunctionList.Name = "btnUpdateFunctionList";
            this.btnUpdateFunctionList.Size = new System.Drawing.Size(75, 23);
            this.btnUpdateFunctionList.TabIndex = 3;
            this.btnUpdateFunctionList.Text = "Update";
            this.btnUpdateFunctionList.UseVisualStyleBackColor = true;
            this.btnUpdateFunctionList.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInsert.Location = new System.Drawing.Point(207, 301);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 23);
            this.btnInsert.TabIndex = 4;
            this.btnInsert.Text = "Insert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // cbStart
            // 
            this.cbStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbStart.AutoSize = true;
            this.cbStart.Checked = true;
            this.cbStart.Location = new System.Drawing.Point(115, 301);
            this.cbStart.Name = "cbStart";
            this.cbStart.Size = new System.Drawing.Size(86, 17);
            this.cbStart.TabIndex = 5;
            this.cbStart.TabStop = true;
            this.cbStart.Text = "Start method";
            this.cbStart.UseVisualStyleBackColor = true;
            // 
            // cbStop
            // 
            this.cbStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbStop.AutoSize = true;
            this.cbStop.Location = new System.Drawing.Point(115, 328);
            this.cbStop.Name = "cbStop";
            this.cbStop.Size = new System.Drawing.Size(86, 17);
            this.cbStop.TabIndex = 6;
            this.cbStop.TabStop = true;
            this.cbStop.Text = "Stop Method";
            this.cbStop.UseVisualStyleBackColor = true;
            // 
            // btnSearchFunction
            // 
            this.btnSearchFunction.Location = new System.Drawing.Point(281, 8);
            this.btnSearchFunction.Name = "btnSearchFunction";
            this.btnSearchFunction.Size = new System.Drawing.Size(75, 23);
            this.btnSearchFunction.TabIndex = 7;
            this.btnSearchFunction.Text = "Search";
            this.btnSearchFunction.UseVisualStyleBackColor = true;
            this.btnSearchFunction.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // eFuncName
            // 
            this.eFuncName.Location = new System.Drawing.Point(7, 8);
            this.eFuncName.Name = "eFuncName";
            this.eFuncName.Size = new System.Drawing.Size(268, 20);
            this.eFuncName.TabIndex = 8;
            this.eFuncName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.eFuncName_KeyDown);
            // 
            // cbCaseSensitive
            // 
            this.cbCaseSensitive.AutoSize = true;
            this.cbCaseSensitive.Location = new System.Drawing.Point(390, 8);
            this.cbCaseSensitive.Name = "cbCaseSensitive";
            this.cbCaseSensitive.Size = new System.Drawing.Size(96, 17);
            this.cbCaseSensitive.TabIndex = 9;
            this.cbCaseSensitive.Text = "Case Sensitive";
            this.cbCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // cbRegularExpression
            // 
            this.cbRegularExpression.AutoSize = true;
            this.cbRegularExpression.Location = new System.Drawing.Point(390, 31);
            this.cbRegularExpression.Name = "cbRegularExpression";
            this.cbRegularExpression.Size = new System.Drawing.Size(119, 17);
            this.cbRegularExpression.TabIndex = 10;
            this.cbRegularExpression.Text = "Regular Expression";
            this.cbRegularExpression.UseVisualStyleBackColor = true;
            // 
            // ShowFunctionThreadID
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 351);
            this.Controls.Add(this.cbRegularExpression);
            this.Controls.Add(this.cbCaseSensitive);
            this.Controls.Add(this.eFuncName);
            this.Controls.Add(this.btnSearchFunction);
            this.Controls.Add(this.cbStop);
            this.Controls.Add(this.cbStart);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnUpdateFunctionList);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.listFunctions);
            this.Name = "ShowFunctionThreadID";
            this.Text = "Function list by thread ID";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosingFunctionList);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Interface

		/// <summary>
		/// The list is rebuilt only when a function list and its hash are present. Otherwise the
		/// rows already shown are kept.
		/// </summary>
		public void UpdateFunctionList()
		{
			CallTreeNode func;

			if(myFunctionList != null)
				if(myFunctionList.ChildrenHash != null)
				{
					this.listFunctions.Items.Clear();

					// The guard above checks ChildrenHash, but the rows are built from Children.
					foreach(CallTreeNode func_ in myFunctionList.Children)
					{
						func = (CallTreeNode) func_;

						ListViewItem item = new ListViewItem(func.Name);

						ListViewItem.ListViewSubItem sub_item = new ListViewItem.ListViewSubItem();
						// The Add and Insert paths read this text back from SubItems[1] as the
						// thread ID string they pass to listeners.
						sub_item.Text = func.RawData.ThreadID.ToString();
						// Subitem 0 holds the item text, so index 1 is the Thread ID column.
						item.SubItems.Insert(1, sub_item);

						ListViewItem aux = this.listFunctions.Items.Add(item);
					}
				}
		}

		/// <summary>
		/// True selects Start and false selects Stop. The choice applies to the next Add or Insert.
		/// </summary>
		public void SetStartMethod(bool bValue)
		{
			// Both radio buttons sit on the form itself, so checking one clears the other.
			if(true == bValue)
				this.cbStart.Checked = true;
			else
				this.cbStop.Checked = true;
		}
		#endregion

		#region Events and listeners
		/// <summary>
		/// All four delegates share one signature. Both strings come from the selected row, or are
		/// empty when no row is selected.
		/// </summary>
		public delegate void InsertStartMethod(string methodName, string ThreadID);
		public delegate void InsertStopMethod(string methodName, string ThreadID);
		public delegate void AddStartMethod(string methodName, string ThreadID);
		public delegate void AddStopMethod(string methodName, string ThreadID);

		public delegate void ClosingShowFunctionThreadID();

		/// <summary>
		/// Each event is raised directly after a null check, so its handlers run synchronously on
		/// the form's thread.
		/// </summary>
		public event InsertStartMethod eventInsertStartMethod;
		public event InsertStopMethod eventInsertStopMethod;
		public event AddStartMethod eventAddStartMethod;
		public event AddStopMethod eventAddStopMethod;
		public event ClosingShowFunctionThreadID eventClosingShowFunctionThreadID;
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Close raises FormClosing, so listeners are notified through OnClosingFunctionList.
			this.Close();
		}

		/// <summary>
		/// The button labelled "Update" does not refresh the list. It adds the selected function as
		/// a start or stop method, the same as a double-click on a row.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
            btnUpdateFunctionList_Clicked();
		}

		/// <summary>
		/// With nothing selected, the Add event still fires, with empty name and thread ID strings.
		/// Once a handler has taken the method, the other radio button is checked, so the next add
		/// alternates between start and stop. With no handler attached, the choice stays as it is.
		/// </summary>
		private void btnUpdateFunctionList_Clicked()
		{
			string functionName = "";
			string threadID = "";

			// Only the first selected row is used, even if several are selected.
			if(0 < this.listFunctions.SelectedItems.Count)
			{
				functionName = this.listFunctions.SelectedItems[0].Text;

				// A row without a second subitem leaves threadID empty.
				if(1 < this.listFunctions.SelectedItems[0].SubItems.Count)
					threadID = this.listFunctions.SelectedItems[0].SubItems[1].Text;
			}

			// If neither radio button is checked, no event fires.
			if(true == this.cbStart.Checked)
			{
				if(null != this.eventAddStartMethod)
				{
					this.eventAddStartMethod(functionName, threadID);
					// Example: adding row A as a start method switches to Stop, so the next add of
					// row B goes out as a stop method.
					this.cbStop.Checked = true;
				}
			}
			else if(true == this.cbStop.Checked)
			{
				if(null != this.eventAddStopMethod)
				{
					this.eventAddStopMethod(functionName, threadID);
					this.cbStart.Checked = true;
				}
			}
		}

		/// <summary>
		/// Listeners are told when closing begins, before the form has closed.
		/// </summary>
		private void OnClosingFunctionList(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(null != this.eventClosingShowFunctionThreadID)
				this.eventClosingShowFunctionThreadID();
		}

		/// <summary>
		/// Unlike adding, inserting leaves the start and stop choice unchanged.
		/// </summary>
		private void btnInsert_Click(object sender, System.EventArgs e)
		{
			string functionName = "";
			string threadID = "";

			if(0 < this.listFunctions.SelectedItems.Count)
			{
				functionName = this.listFunctions.SelectedItems[0].Text;

				if(1 < this.listFunctions.SelectedItems[0].SubItems.Count)
					threadID = this.listFunctions.SelectedItems[0].SubItems[1].Text;
			}

			if(true == this.cbStart.Checked)
			{
				if(null != this.eventInsertStartMethod)
					this.eventInsertStartMethod(functionName, threadID);
			}
			else if(true == this.cbStop.Checked)
			{
				if(null != this.eventInsertStopMethod)
					this.eventInsertStopMethod(functionName, threadID);
			}
		}

		/// <summary>
		/// A double-click takes the same path as Update, so it adds rather than inserts.
		/// </summary>
		private void listFunctions_DoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            btnUpdateFunctionList_Clicked();
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			ButtonSearchFunction_Clicked();
		}

		/// <summary>
		/// Without the regex option, the text is wrapped with wildcards before matching. When
		/// matching ignores case, both the pattern and each name are lowercased, so the two must be
		/// lowercased the same way. If myFunctionList is null, the view is still cleared and left
		/// empty.
		/// </summary>
		private void ButtonSearchFunction_Clicked()
		{
			ArrayList	listOfFunctions		= new ArrayList();

			bool		bCaseSensitive		= cbCaseSensitive.Checked;
			string		functionName		= eFuncName.Text;
			string		tmpFunctionName;

			// With the regex option checked, the text goes to Utility.IsMatch unchanged.
			if(cbRegularExpression.Checked == false)
			{
				functionName = TraceView.WrapWithWildcards(functionName);
			}


			if(bCaseSensitive == false)
			{
				functionName = functionName.ToLower();
			}
		
			if(myFunctionList != null)
			{
				foreach(CallTreeNode cNode_ in myFunctionList.Children)
				{
					tmpFunctionName = cNode_.Name;
					if(bCaseSensitive == false)
					{
						tmpFunctionName = cNode_.Name.ToLower();
					}

					if(true == Utility.IsMatch(functionName, tmpFunctionName))
					{
						listOfFunctions.Add(cNode_);
					}
				}
			}

			if(listOfFunctions != null)
			{
				// The subitems of each old row are cleared before the rows themselves are removed.
				for(int i=0; i < listFunctions.Items.Count; i ++)
				{
					this.listFunctions.Items[i].SubItems.Clear();
				}
				listFunctions.Items.Clear();

				// Rows are added in the order the children matched. The view's current Sorting
				// setting decides where they appear.
				for(int i=0; i < listOfFunctions.Count; i ++)
				{
					CallTreeNode foundNode = null;

					foundNode = (CallTreeNode) listOfFunctions[i];

					ListViewItem item = new ListViewItem(foundNode.Name);

					ListViewItem.ListViewSubItem sub_item = new ListViewItem.ListViewSubItem();
					sub_item.Text = foundNode.RawData.ThreadID.ToString();
					item.SubItems.Insert(1, sub_item);

                    ListViewItem aux = listFunctions.Items.Add(item);
				}
			}
			// Update only repaints areas already invalidated. It does not reload data.
			listFunctions.Update();
		}

		private void OnColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// A new comparer is made on every click, so only the ListView's Sorting value carries
			// over between clicks. Example: the first click on Thread ID after opening finds
			// Ascending from the designer, switches to Descending, and sets SortDirection to -1. A
			// following click on Function Name switches back to Ascending with 1.
			TraceViewer.ListViewItemComparer lvwColumnSorter = new TraceViewer.ListViewItemComparer(); // ListViewComparer: 041's copy
			// The ListView's own Sorting property holds the direction between clicks. Because it
			// is shared by both columns, clicking a different column also flips the order.
			if (this.listFunctions.Sorting == System.Windows.Forms.SortOrder.Ascending)
			{
				// Reverse the current sort direction.
				this.listFunctions.Sorting = System.Windows.Forms.SortOrder.Descending;
				lvwColumnSorter.SortDirection = -1;
			}
			else
			{
				this.listFunctions.Sorting = System.Windows.Forms.SortOrder.Ascending;
				lvwColumnSorter.SortDirection = 1;
			}

			// e.Column is 0 for the Function Name column and 1 for the Thread ID column.
			lvwColumnSorter.SortKey = e.Column;

			// Assign the new sorter to the ListView.
			this.listFunctions.ListViewItemSorter = lvwColumnSorter;

			// Sort reorders the existing rows with the new comparer, since assigning a sorter
			// alone is not relied on to do it.
			this.listFunctions.Sort();
			this.listFunctions.Update();
		}

		private void eFuncName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// A key value of 13 is Enter, which runs the search from the text box.
			if(13 == e.KeyValue)
				ButtonSearchFunction_Clicked();
		}
	}
}
