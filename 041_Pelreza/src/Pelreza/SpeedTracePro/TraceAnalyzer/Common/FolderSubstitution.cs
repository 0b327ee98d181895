/*
 * A docked tool window that keeps an ordered list of source-to-destination folder mappings, shows
 * them in an editable two-column tree and rewrites file paths with them. The mappings live in
 * myFolders, and myHashtable indexes them by source path; GetChildren rebuilds that index each
 * time the tree asks for its rows. AddItem normalizes both paths and replaces any mapping with the
 * same source, while the add button appends an empty row that is then filled in by cell edits.
 * TranslatePath applies every mapping in list order to a lowercased path, so a later mapping can
 * rewrite the result of an earlier one.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls.VirtualTree;
using System.Collections;
using System.Drawing.Design;
using Infralution.Controls;
using System.ComponentModel;
using System.IO;
using TraceViewer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	/// <summary>
	/// A floating window with a list of folder substitutions
	/// </summary>
	public class FolderSubstitution : DockContent
	{
		private Infralution.Controls.VirtualTree.VirtualTree virtualTree1;
		private Infralution.Controls.VirtualTree.Column columnSource;
		private Infralution.Controls.VirtualTree.Column columnDestination;
		private Infralution.Controls.VirtualTree.CellEditor cellEditor1;
		private Infralution.Controls.UniversalEditBox universalEditBox1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonAddFolder;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		/// <summary>
		/// List order is the order in which TranslatePath applies mappings and the order of the
		/// rows in the tree.
		/// </summary>
		private ArrayList myFolders = new ArrayList();
		/// <summary>
		/// Keyed by the unified, lowercased source path, with the last mapping for a key winning.
		/// </summary>
		private Hashtable myHashtable = new Hashtable();
		private System.ComponentModel.IContainer components = null;

		public FolderSubstitution()
		{
			this.HideOnClose = true;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.HideOnClose = true;
			// Setup the tree
			virtualTree1.MainColumn = columnSource;
			virtualTree1.IndentWidth = 0;
			virtualTree1.ShowRootRow = false;
			// Rows come from GetChildren, which hands the tree myFolders at the root level.
			virtualTree1.DataSource = new System.Collections.ArrayList();
			virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(virtualTree1_GetChildren);
			virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(virtualTree1_GetCellData);
			virtualTree1.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(virtualTree1_SetCellValue);
			this.Load += new EventHandler(FolderSubstitution_Load);
		}
		//--	Implementation --

		private ArrayList FolderSubstitutionEntries
		{
			get
			{
				return myFolders;
			}
			set
			{
				myFolders = value;
			}
		}
		/// <summary>
		/// Exact key lookup with no normalization, so the caller must pass a lowercased path
		/// without a trailing separator; an unknown path is returned unchanged.
		/// </summary>
		public string GetItem(string toTranslate)
		{
			object obj = myHashtable[toTranslate];
			if (obj == null)
				return toTranslate;
			return (obj as FolderMapping).DestinationPath;
		}
		public string TranslatePath(string toTranslate)
		{
			// convert to lower case, since HashTable is case sensitive
			toTranslate = toTranslate.ToLower();
			// Even with no mappings, the result is the lowercased input.
			if (myFolders.Count == 0)
				return toTranslate; //Only convert the path if the user has defined a folder substitution, otherwise do nothing
			foreach (FolderMapping item in FolderSubstitutionEntries)
			{
				try
				{
					// An empty source, as on a freshly added row, is skipped; only a whole
					// leading folder is replaced.
					string source = item.SourcePath.ToLower();
					// Example: with source "c:\src" and destination "d:\dst", "c:\src\a.cs"
					// becomes "d:\dst\a.cs", while "c:\srcx\a.cs" is left alone because a
					// separator must follow the source.
					if (source.Length > 0 && (toTranslate == source || toTranslate.StartsWith(source + Path.DirectorySeparatorChar, StringComparison.Ordinal)))
						toTranslate = item.DestinationPath.ToLower() + toTranslate.Substring(source.Length);
				}
				catch
				{
					// Just ignore if it not works
				}
			}			
			return toTranslate;
		}
		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="fse">The fse.</param>
		public void AddItem(FolderMapping fse)
		{
			// Example: "C:\Src\ " becomes "c:\src": it is lowercased, trimmed, and then trailing
			// separators are dropped.
			string source = unifyPath(fse.SourcePath);
			fse.SourcePath = source;
			fse.DestinationPath = unifyPath(fse.DestinationPath);
		

			// A mapping onto itself would change nothing, so it is not stored.
			if (fse.DestinationPath == fse.SourcePath)
				return;
		
			// A mapping with the same source is removed, and the new one goes to the end of the
			// list, which moves it later in translation order.
			FolderMapping existingFse = myHashtable[source] as FolderMapping;
			if (existingFse != null)
			{
				myFolders.Remove(existingFse);
			}			
			myFolders.Add(fse);
			myHashtable[fse.SourcePath] = fse;
			virtualTree1.UpdateRows(true);
		}

		private string unifyPath(string path)
		{
			return path.ToLower().Trim().TrimEnd(Path.DirectorySeparatorChar);
		}
		private void FolderSubstitution_Load(object sender, EventArgs e)
		{
			virtualTree1.UpdateRows(true);
		}

		private void virtualTree1_SetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			string path = unifyPath(e.NewValue.ToString());
			FolderMapping fse = e.Row.Item as FolderMapping;
			// A new source is accepted as typed; only the destination is checked against the disk.
			if (e.Column == columnSource)
			{
				fse.SourcePath = path;
			}
			else if (e.Column == columnDestination)
			{
				if (!Directory.Exists(path) || path == fse.SourcePath)
				{
					MessageBox.Show(this, "The folder specified does not exist or does not contain any items.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					// Cancelling keeps the cell's previous value.
					e.Cancel = true;
				}
				else
				{
					fse.DestinationPath = path;
				}
			}
		}

		private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			if (e.Row.Level == 0)
			{
				// Only the hidden root row gets children, so the list is shown flat.
				e.Children = myFolders;
			}
			// Rebuilding here brings the index in line with rows that were added, edited or
			// deleted through the list.
			myHashtable.Clear();
			foreach (FolderMapping fse in myFolders)
			{
				myHashtable[fse.SourcePath] = fse;
			}
		}

		private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			CellData cd = e.CellData;
			FolderMapping fse = e.Row.Item as FolderMapping;
			if (fse == null) return;
			if (e.Column == columnSource)
			{
				e.CellData.Value = fse.SourcePath;
			}
			else if (e.Column == columnDestination)
			{
				e.CellData.Value = fse.DestinationPath;
			}
			// Both columns share cellEditor1, and each cell gets a folder-path type editor.
			cd.TypeEditor = new FolderPathEditor();
			e.Column.CellEditor = cellEditor1;
		}

		private void toolStripButtonAddFolder_Click(object sender, System.EventArgs e)
		{
			FolderMapping fse = new FolderMapping();
			// The row starts with empty paths, which TranslatePath skips; it enters the index only
			// when GetChildren next rebuilds it.
			myFolders.Add(fse);
			fse.DestinationPath = "";
			fse.SourcePath = "";
			virtualTree1.UpdateRows(true);
		}

		private void FolderSubstitution_SizeChanged(object sender, System.EventArgs e)
		{
			try
			{
				int toolTreeIndent = 40; //This indpicates the space on the left that tool tree uses
				// Example: at a width of 640, each column gets (640 - 40) / 2 = 300.
				columnDestination.Width = columnSource.Width = (this.Width - toolTreeIndent) / 2; //dt753
			}
			catch
			{
				// Just ignore
			}
		}

		private void toolStripButtonDelete_Click(object sender, System.EventArgs e)
		{
			foreach (FolderMapping item in virtualTree1.SelectedItems)
			{
				// Only the list is changed here; the index catches up on the next GetChildren.
				myFolders.Remove(item);
			}
			virtualTree1.UpdateRows(true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderSubstitution));
			this.virtualTree1 = new Infralution.Controls.VirtualTree.VirtualTree();
			this.columnSource = new Infralution.Controls.VirtualTree.Column();
			this.cellEditor1 = new Infralution.Controls.VirtualTree.CellEditor();
			this.universalEditBox1 = new Infralution.Controls.UniversalEditBox();
			this.columnDestination = new Infralution.Controls.VirtualTree.Column();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonAddFolder = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			// virtualTree1
			//
			this.virtualTree1.AllowDrop = true;
			this.virtualTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.virtualTree1.Columns.Add(this.columnSource);
			this.virtualTree1.Columns.Add(this.columnDestination);
			this.virtualTree1.Editors.Add(this.cellEditor1);
			this.virtualTree1.Location = new System.Drawing.Point(0, 25);
			this.virtualTree1.Name = StringTable.ReadString(35841);
			this.virtualTree1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.virtualTree1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.virtualTree1.ShowRowHeaders = true;
			this.virtualTree1.Size = new System.Drawing.Size(640, 267);
			this.virtualTree1.TabIndex = 0;
			//
			// columnSource
			//
			this.columnSource.Caption = StringTable.ReadString(47127);
			this.columnSource.CellEditor = this.cellEditor1;
			this.columnSource.Name = StringTable.ReadString(47140);
			this.columnSource.Width = 300;
			//
			// cellEditor1
			//
			this.cellEditor1.Control = this.universalEditBox1;
			//
			// universalEditBox1
			//
			this.universalEditBox1.Location = new System.Drawing.Point(0, 0);
			this.universalEditBox1.Name = StringTable.ReadString(47165);
			this.universalEditBox1.Size = new System.Drawing.Size(195, 20);
			this.universalEditBox1.TabIndex = 0;
			//
			// columnDestination
			//
			this.columnDestination.Caption = StringTable.ReadString(47200);
			this.columnDestination.CellEditor = this.cellEditor1;
			this.columnDestination.Name = StringTable.ReadString(47223);
			this.columnDestination.Sortable = false;
			this.columnDestination.Width = 300;
			//
			// toolStrip1
			//
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonAddFolder,
				this.toolStripButtonDelete});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = StringTable.ReadString(3427);
			this.toolStrip1.Size = new System.Drawing.Size(636, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = StringTable.ReadString(3427);
			//
			// toolStripButtonAddFolder
			//
			this.toolStripButtonAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonAddFolder.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(47258))));
			this.toolStripButtonAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonAddFolder.Name = StringTable.ReadString(47319);
			this.toolStripButtonAddFolder.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonAddFolder.Text = StringTable.ReadString(47368);
			this.toolStripButtonAddFolder.Click += new System.EventHandler(this.toolStripButtonAddFolder_Click);
			//
			// toolStripButtonDelete
			//
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(47391))));
			this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDelete.Name = StringTable.ReadString(47446);
			this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDelete.Text = StringTable.ReadString(47489);
			this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
			//
			// FolderSubstitution
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(636, 290);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.virtualTree1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(533))));
			this.Name = StringTable.ReadString(47510);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.TabText = StringTable.ReadString(47547);
			this.Text = StringTable.ReadString(47547);
			this.SizeChanged += new System.EventHandler(this.FolderSubstitution_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
