/*
 * A dockable panel that shows a byte array in a hex box, with find, find-next, go-to, copy and a
 * hex/text toggle. These are reached from a context menu and from Ctrl shortcuts. Setting Data
 * wraps the array in a provider for the box. The modeless find dialog is reused while it stays
 * open. The modal go-to dialog is reused across calls and converts between the box's selection and
 * its own one-based display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Be.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Localization;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public class HexView : DockContent
	{
		private FormFind _findDialog;
		private FormGoTo _goToDialog;
		private byte[] _data;

		private System.ComponentModel.IContainer components;
		private Be.Windows.Forms.HexBox _hexBox;
		private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem _findToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _findNextToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _goToToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator _toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem _copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator _toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem _asciiToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _hexToolStripMenuItem;

		public HexView()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// These settings run after InitializeComponent and override the designer values, for
			// example changing BytesPerLine from 256 to 16.
			this._hexBox.ColumnInfoVisible = true;
			this._hexBox.HexCasing = HexCasing.Lower;
			this._hexBox.InfoForeColor = Color.Gray;
			this._hexBox.LineInfoVisible = true;
			this._hexBox.Name = "_hexBox";
			this._hexBox.ShadowSelectionColor = Color.FromArgb(100, 60, 188, 255);
			this._hexBox.StringViewVisible = true;
			this._hexBox.UseFixedBytesPerLine = true;
			this._hexBox.VScrollBarVisible = true;
			this._hexBox.ContextMenuStrip = _contextMenuStrip;
			this._hexBox.BytesPerLine = 16;
			this.DockAreas = DockAreas.DockBottom | DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop;
		}

		public byte[] Data
		{
			get { return this._data; }
			set {
				this._data = value;
				// ShowGoToDialog reads ByteProvider.Length, so Data has to be set before go-to is
				// used.
				this._hexBox.ByteProvider = new ByteArrayProvider(Data);
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Ctrl+G and Ctrl+F are handled here as well as through the menu ShortcutKeys, and the
			// base handler still runs afterward.
			if (e.Control)
			{
				if (e.KeyCode == Keys.G)
				{
					ShowGoToDialog();
				}
				if (e.KeyCode == Keys.F)
				{
					ShowFindDialog();
				}
			}
			base.OnKeyDown(e);
		}


		#region Find dialog
		private void ShowFindDialog()
		{
			// All opening and focusing happens inside InitFindDialog.
			FormFind dlg = InitFindDialog();
		}
		private FormFind InitFindDialog()
		{
			// A closed dialog is disposed, so a new one is built, bound to this hex box with fresh
			// FindOptions and shown modeless with this view as owner. Otherwise the open dialog
			// just gets focus.
			if (this._findDialog == null || this._findDialog.IsDisposed)
			{
				this._findDialog = new FormFind();
				this._findDialog.HexBox = this._hexBox;
				this._findDialog.FindOptions = new Be.Windows.Forms.FindOptions();
				this._findDialog.Show(this);
			}
			else
				this._findDialog.Focus();

			return _findDialog;
		}

		private void FindNext()	{
			// When no dialog has been created yet, one is opened first and its search continues
			// from there.
			if (this._findDialog != null)
				this._findDialog.FindNext();
			else InitFindDialog().FindNext();
		}

		private void HexBoxAbortFind(object sender, EventArgs e)
		{
			this._hexBox.AbortFind();
		}

		void ShowGoToDialog()
		{
			if (this._goToDialog == null || this._goToDialog.IsDisposed)
				this._goToDialog = new FormGoTo();
			// The maximum is set before the default so that the default stays within range.
			this._goToDialog.SetMaxByteIndex(this._hexBox.ByteProvider.Length);
			this._goToDialog.SetDefaultValue(this._hexBox.SelectionStart);
			
			if (this._goToDialog.ShowDialog() == DialogResult.OK)	{
				// Selects the single byte at the chosen index and returns focus to the box.
				this._hexBox.SelectionStart = this._goToDialog.GetByteIndex();
				this._hexBox.SelectionLength = 1;
				this._hexBox.Focus();
			}
		}
		#endregion
		
		void FindToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowFindDialog();
		}
		
		void GoToToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowGoToDialog();
		}
		
		void FindNextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FindNext();
		}
		
		void AsciiToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The text and hex items act as a radio pair. Text is the designer default, with
			// ShowHex false and the text item checked.
			this._asciiToolStripMenuItem.Checked = true;
			this._hexToolStripMenuItem.Checked = false;
			this._hexBox.ShowHex = false;
		}
		
		void HexToolStripMenuItem_Click(object sender, EventArgs e)
		{
            this._hexToolStripMenuItem.Checked = true;
			this._asciiToolStripMenuItem.Checked = false;
			this._hexBox.ShowHex = true;
		}
		
		void AsciiToolStripMenuItem1Click(object sender, EventArgs e)
		{
			// Wired to the copy item; it copies the hex box's current selection.
			this._hexBox.Copy();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components owns the context menu strip, so disposing it releases the menu too.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._hexBox = new Be.Windows.Forms.HexBox();
			this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._findNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this._copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this._asciiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._hexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _hexBox
			// 
			this._hexBox.BytesPerLine = 256;
			this._hexBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._hexBox.Font = new System.Drawing.Font(StringPool.GetString(66786), 9F);
			this._hexBox.Location = new System.Drawing.Point(0, 0);
			this._hexBox.Name = StringPool.GetString(66803);
			this._hexBox.ShadowSelectionColor = System.Drawing.Color.FromArgb(100, 60, 188, 255);
			this._hexBox.ShowHex = false;
			this._hexBox.Size = new System.Drawing.Size(651, 392);
			this._hexBox.TabIndex = 0;
			// 
			// _contextMenuStrip
			// 
			this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this._findToolStripMenuItem,
									this._findNextToolStripMenuItem,
									this._goToToolStripMenuItem,
									this._toolStripMenuItem1,
									this._copyToolStripMenuItem,
									this._toolStripMenuItem2,
									this._asciiToolStripMenuItem,
									this._hexToolStripMenuItem});
			this._contextMenuStrip.Name = StringPool.GetString(1719);
			this._contextMenuStrip.Size = new System.Drawing.Size(181, 170);
			// 
			// _findToolStripMenuItem
			// 
			this._findToolStripMenuItem.Name = StringPool.GetString(66818);
			this._findToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
			this._findToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._findToolStripMenuItem.Text = StringPool.GetString(38296);
			this._findToolStripMenuItem.Click += new System.EventHandler(this.FindToolStripMenuItem_Click);
			// 
			// _findNextToolStripMenuItem
			// 
			this._findNextToolStripMenuItem.Name = StringPool.GetString(66861);
			this._findNextToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this._findNextToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._findNextToolStripMenuItem.Text = StringPool.GetString(66912);
			this._findNextToolStripMenuItem.Click += new System.EventHandler(this.FindNextToolStripMenuItem_Click);
			// 
			// _goToToolStripMenuItem
			// 
			this._goToToolStripMenuItem.Name = StringPool.GetString(66931);
			this._goToToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G;
			this._goToToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._goToToolStripMenuItem.Text = StringPool.GetString(66974);
			this._goToToolStripMenuItem.Click += new System.EventHandler(this.GoToToolStripMenuItem_Click);
			// 
			// _toolStripMenuItem1
			// 
			this._toolStripMenuItem1.Name = StringPool.GetString(2034);
			this._toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
			// 
			// _copyToolStripMenuItem
			// 
			this._copyToolStripMenuItem.Name = StringPool.GetString(21039);
			this._copyToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
			this._copyToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._copyToolStripMenuItem.Text = StringPool.GetString(21082);
			this._copyToolStripMenuItem.Click += new System.EventHandler(this.AsciiToolStripMenuItem1Click);
			// 
			// _toolStripMenuItem2
			// 
			this._toolStripMenuItem2.Name = StringPool.GetString(4401);
			this._toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
			// 
			// _asciiToolStripMenuItem
			// 
			this._asciiToolStripMenuItem.Checked = true;
			this._asciiToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this._asciiToolStripMenuItem.Name = StringPool.GetString(66983);
			this._asciiToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._asciiToolStripMenuItem.Text = StringPool.GetString(67042);
			this._asciiToolStripMenuItem.Click += new System.EventHandler(this.AsciiToolStripMenuItem_Click);
			// 
			// _hexToolStripMenuItem
			// 
			this._hexToolStripMenuItem.Name = StringPool.GetString(67071);
			this._hexToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this._hexToolStripMenuItem.Text = StringPool.GetString(67134);
			this._hexToolStripMenuItem.Click += new System.EventHandler(this.HexToolStripMenuItem_Click);
			// 
			// HexView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(651, 392);
			this.Controls.Add(this._hexBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = StringPool.GetString(67169);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringPool.GetString(67184);
			this._contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
