/*
 * Keeps an ordered list of source-to-destination folder pairs in a docking tool window, lets the
 * user edit them in a two-column virtual tree, and rewrites paths with them. The pairs live in
 * myFolders, whose order decides translation order, and myHashtable indexes the same entries by
 * unified source for exact lookup. AddItem updates both collections, while grid adds, edits and
 * deletes change only the list, and the index is rebuilt whenever the tree fetches children.
 * TranslatePath applies the pairs as lowercased whole-folder prefix replacements. The closing
 * widget paints call-tree cells by swapping in the method name while drawing and then putting the
 * node back.
 */
using System;
using System.Collections;
using Infralution.Controls.VirtualTree;
using Infralution.Controls;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System.IO;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	/// <summary>
	/// Summary description for FolderSubstitution.
	/// </summary>
	public class FolderSubstitution : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		private System.ComponentModel.IContainer components;
		private Infralution.Controls.VirtualTree.VirtualTree virtualTree1;
		private Infralution.Controls.VirtualTree.Column columnSource;
		private Infralution.Controls.VirtualTree.Column columnDestination;
		private Infralution.Controls.VirtualTree.CellEditor cellEditor1;
		private Infralution.Controls.UniversalEditBox universalEditBox1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonAddFolder;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;

		/// <summary>
		/// Both collections hold the same entry objects, so a destination edited in the grid is
		/// seen at once through GetItem.
		/// </summary>
		System.Collections.ArrayList myFolders = new ArrayList();
		System.Collections.Hashtable myHashtable = new Hashtable();
		public FolderSubstitution()
		{
			// Closing only hides the window, so the pairs survive.
			HideOnClose = true;
			InitializeComponent();

			HideOnClose = true;

			virtualTree1.MainColumn = columnSource; 

			virtualTree1.IndentWidth = 0;
			// Flat list: no visible root and no indent.
			virtualTree1.ShowRootRow = false; 

			// The rows shown come from virtualTree1_GetChildren, which hands myFolders to the
			// root, not from this list.
			virtualTree1.DataSource = new ArrayList();

			virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(this.virtualTree1_GetChildren);
			virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this.virtualTree1_GetCellData);
			virtualTree1.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this.virtualTree1_SetCellValue);


			this.Load += new EventHandler(FolderSubstitution_Load);
		}

		/// <summary>
		/// Setting this swaps the list but leaves myHashtable unchanged until the next GetChildren
		/// fetch.
		/// </summary>
		System.Collections.ArrayList FolderSubstitutionEntries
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
		/// Exact key match only, so the argument must already be in unifyPath form. Otherwise it
		/// comes back unchanged.
		/// </summary>
		public string GetItem(string toTranslate)
		{
			// A missing key gives null from the Hashtable indexer, so unknown paths fall through
			// to the return below.
			object o = myHashtable[toTranslate];
			if (o == null)
				return toTranslate;
			return (o as FolderSubstitutionEntry).Destination;
		}
		/// <summary>
		/// Lowercases every path, even when no pair applies. Each pair replaces a whole leading
		/// folder of the path, in list order, so a later pair also sees the output of earlier
		/// ones. Example: "C:\Src\a.cs" with pair "c:\src" to "d:\code" gives "d:\code\a.cs".
		/// </summary>
		public string TranslatePath(string toTranslate)
		{
			// Sources are lowercased too, and the ordinal compare then acts as a case-insensitive
			// match.
			toTranslate = toTranslate.ToLower();
			if (myFolders.Count == 0)
			{
				return toTranslate;
			}
			foreach (FolderSubstitutionEntry fse in FolderSubstitutionEntries)
			{
				// A new row's empty Source or Destination is skipped.
				try
				{
					// A null Source or Destination throws here, and the empty catch skips just
					// that pair.
					string source = fse.Source.ToLower();
					// The separator check keeps "c:\src" from matching "c:\srcold\x", while
					// "c:\src" alone still matches exactly.
					if (source.Length > 0 && fse.Destination.Length > 0 && (toTranslate == source || toTranslate.StartsWith(source + Path.DirectorySeparatorChar, StringComparison.Ordinal)))
						toTranslate = fse.Destination.ToLower() + toTranslate.Substring(source.Length);
				}
				catch
				{
				}
			}
			return toTranslate;
		}
		public void AddItem(FolderSubstitutionEntry fse)
		{
			// Both sides are unified so that hashtable keys, translation prefixes and the equality
			// test all use the same form.
			string source = unifyPath(fse.Source);
			fse.Source = source;
			fse.Destination = unifyPath(fse.Destination);
			// Example: " C:\A\ " mapped to "c:\a" unifies both to "c:\a", and the pair is dropped
			// because it would change nothing.
			if (fse.Destination == fse.Source)
				return;
			// Keeps at most one pair per unified source. A newer pair replaces the old one and
			// moves to the end of the list.
			object o = myHashtable[source];
			FolderSubstitutionEntry fse2 = o as FolderSubstitutionEntry;
			if (fse2 != null)
				myFolders.Remove(fse2);
			myFolders.Add(fse);
			myHashtable[fse.Source] = fse;
			// Refreshes the grid so that an added or replaced row shows.
			virtualTree1.UpdateRows(true);

		}
		/// <summary>
		/// Example: " C:\Src\ " gives "c:\src". Trim runs first so trailing spaces do not hide the
		/// separator.
		/// </summary>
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
			// Values from both columns are unified first, so the grid stores the same form that
			// AddItem does.
			string val = unifyPath(e.NewValue.ToString());
			FolderSubstitutionEntry fse = e.Row.Item as FolderSubstitutionEntry;
			if (e.Column == columnSource)
			{
				// Source edits are not validated, and myHashtable keeps the old key until the tree
				// next fetches children.
				fse.Source = val;
				return;
			}
			if (e.Column == columnDestination)
			{
				// Only the destination is checked. Cancel leaves the old value in the cell.
				if (!System.IO.Directory.Exists(val) || val == fse.Source)
				{
					System.Windows.Forms.MessageBox.Show(this,
						"To be a destination a directory has to be valid and different from the source directory", 
						"Invalid entry", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}
				fse.Destination = val;
			}
		}

		private void virtualTree1_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			// Level 0 is the hidden root, whose children are the pairs; entry rows get no
			// children.
			if (e.Row.Level == 0)
			{
				e.Children = myFolders;
			}
			// Rebuilt on every fetch because source edits, adds and deletes change only myFolders.
			// Until the next fetch, GetItem may see stale keys.
			myHashtable.Clear();
			// If two rows share a source, the later one in the list owns the key.
			foreach (FolderSubstitutionEntry fse in myFolders)
			{
				myHashtable[fse.Source] = fse;
			}
		}

		private void virtualTree1_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{

			// Rows whose item is not an entry, such as the root, get no cell data.
			FolderSubstitutionEntry fse = e.Row.Item as FolderSubstitutionEntry;
			if (fse == null)
				return;
			if (e.Column == columnSource)
			{
				e.CellData.Value = fse.Source;
			}

			if (e.Column == columnDestination)
			{
				e.CellData.Value = fse.Destination;
			}
			// Both columns use the folder editor.
			e.CellData.TypeEditor = new System.Windows.Forms.Design.FolderNameEditor(); // FolderTypeEditor: the framework's folder editor
			e.Column.CellEditor = cellEditor1;
		}

		private void toolStripButtonAddFolder_Click(object sender, EventArgs e)
		{
			// Blank pair, which TranslatePath skips until both folders are entered.
			FolderSubstitutionEntry fse = new FolderSubstitutionEntry();
			int i = myFolders.Add(fse);
			fse.Destination = "";
			fse.Source = "";
			virtualTree1.UpdateRows(true);
		}

		private void FolderSubstitution_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// 40 pixels stay for the row headers and borders. Example: Width 640 gives each
				// column 300.
				int toolSpace = 40;
				// Integer division drops the remainder, so a Width of 641 still gives each column
				// 300.
				columnDestination.Width = columnSource.Width =
					((Width - toolSpace)/2);

			}
			catch
			{

			}
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			// Entries are removed from myFolders only, and myHashtable drops them at the next
			// GetChildren fetch.
			System.Collections.ICollection icol = virtualTree1.SelectedItems;

			foreach (FolderSubstitutionEntry fse in icol)
			{
				myFolders.Remove(fse);
			}
			virtualTree1.UpdateRows(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both columns share cellEditor1, which edits through universalEditBox1. The tree sits
		/// under the 25-pixel tool strip and is anchored so that it stretches with the window.
		/// </summary>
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
			this.virtualTree1.Name = Localization.StringPool.GetString(34720);
			this.virtualTree1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.virtualTree1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.virtualTree1.ShowRowHeaders = true;
			this.virtualTree1.Size = new System.Drawing.Size(640, 267);
			this.virtualTree1.TabIndex = 0;
			// 
			// columnSource
			// 
			this.columnSource.Caption = Localization.StringPool.GetString(47125);
			this.columnSource.CellEditor = this.cellEditor1;
			this.columnSource.Name = Localization.StringPool.GetString(47138);
			this.columnSource.Width = 300;
			// 
			// cellEditor1
			// 
			this.cellEditor1.Control = this.universalEditBox1;
			// 
			// universalEditBox1
			// 
			this.universalEditBox1.Location = new System.Drawing.Point(0, 0);
			this.universalEditBox1.Name = Localization.StringPool.GetString(47163);
			this.universalEditBox1.Size = new System.Drawing.Size(195, 20);
			this.universalEditBox1.TabIndex = 0;
			// 
			// columnDestination
			// 
			this.columnDestination.Caption = Localization.StringPool.GetString(47198);
			this.columnDestination.CellEditor = this.cellEditor1;
			this.columnDestination.Name = Localization.StringPool.GetString(47221);
			this.columnDestination.Sortable = false;
			this.columnDestination.Width = 300;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonAddFolder,
				this.toolStripButtonDelete});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = Localization.StringPool.GetString(3379);
			this.toolStrip1.Size = new System.Drawing.Size(636, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = Localization.StringPool.GetString(3379);
			// 
			// toolStripButtonAddFolder
			// 
			this.toolStripButtonAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonAddFolder.Image = ((System.Drawing.Image)(resources.GetObject(Localization.StringPool.GetString(47256))));
			this.toolStripButtonAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonAddFolder.Name = Localization.StringPool.GetString(47317);
			this.toolStripButtonAddFolder.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonAddFolder.Text = Localization.StringPool.GetString(47366);
			this.toolStripButtonAddFolder.Click += new System.EventHandler(this.toolStripButtonAddFolder_Click);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject(Localization.StringPool.GetString(47389))));
			this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDelete.Name = Localization.StringPool.GetString(47444);
			this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDelete.Text = Localization.StringPool.GetString(47487);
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
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(Localization.StringPool.GetString(533))));
			this.Name = Localization.StringPool.GetString(47508);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.TabText = Localization.StringPool.GetString(47545);
			this.Text = Localization.StringPool.GetString(47545);
			this.SizeChanged += new System.EventHandler(this.FolderSubstitution_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	#region class FolderSubstitutionEntry
	/// <summary>
	/// Holds one pair. After AddItem or a grid edit, both fields are lowercase, trimmed and without
	/// a trailing separator.
	/// </summary>
	public class FolderSubstitutionEntry
	{
		public string Source;
		public string Destination;
	}
	#endregion
	#region Paint
	/// <summary>
	/// Draws cells whose value is a CallTreeNode as the method name from the shared method table,
	/// using FormMain's namespace and signature settings.
	/// </summary>
	public class CustomProgressCellCircleWidget : CellWidget
	{
		static CustomProgressCellCircleWidget()
		{
		}		
		public CustomProgressCellCircleWidget(RowWidget rowWidget, Column column) : base (rowWidget, column) 
		{
		}

		protected override void PaintText(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, Infralution.Controls.Style style, string text, bool printing)
		{
			base.CellData.DrawPreviewBorder = false;
			// Shows the method name only while painting, then puts the node back for other cell
			// users. Non-node values draw no text.
			CallTreeNode ctn = base.CellData.Value as CallTreeNode;
			if (ctn != null)
			{
                base.CellData.Value = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(ctn.RawData.MethodId, 
					FormMain.ShowNamespaces, FormMain.ShowSignatures);
				base.PaintText(graphics, bounds, style, text, printing);
				base.CellData.Value = ctn;
			}

		}

		protected override void PaintSelectedTextBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, Infralution.Controls.Style style)
		{
			base.CellData.DrawPreviewBorder = false;
			// Uses the same swap as PaintText, but the base call runs for any value, and the node
			// is restored only when one was swapped.
			CallTreeNode ctn = base.CellData.Value as CallTreeNode;
			if (ctn != null)
			{
                base.CellData.Value = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(ctn.RawData.MethodId,
					FormMain.ShowNamespaces, FormMain.ShowSignatures);
			}
			base.PaintSelectedTextBackground(graphics, bounds, style);
			if (ctn != null)
				base.CellData.Value = ctn;

		}

	}
	#endregion
}
