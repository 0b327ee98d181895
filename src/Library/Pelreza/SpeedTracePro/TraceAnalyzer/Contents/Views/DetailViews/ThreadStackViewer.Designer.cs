namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews
{
    partial class ThreadStackViewer 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx virtualTree;
        private Infralution.Controls.VirtualTree.Column columnMethodName;
        private Infralution.Controls.VirtualTree.Column columnRelativeTime;
        private Infralution.Controls.VirtualTree.Column columnClockValue;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxTraces;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelPID;
        private System.Windows.Forms.ToolStripLabel toolStripLabelTID;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDetailInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonLinkToCallStackView;
        private Infralution.Controls.VirtualTree.Column XColumn1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyToClipboard;
        private System.Windows.Forms.ToolStripMenuItem copyWithColumnHeadersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyFullStackToClipboard;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxTraces = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelPID = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelTID = new System.Windows.Forms.ToolStripLabel();            
            this.toolStripLabelDetailInfo = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLinkToCallStackView = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.copyWithColumnHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCopyFullStackToClipboard = new System.Windows.Forms.ToolStripMenuItem();            
            this.virtualTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.XColumn1 = new Infralution.Controls.VirtualTree.Column();
            this.columnMethodName = new Infralution.Controls.VirtualTree.Column();
            this.columnClockValue = new Infralution.Controls.VirtualTree.Column();
            this.columnRelativeTime = new Infralution.Controls.VirtualTree.Column();
            this.XColumn2 = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.virtualTree);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(628, 303);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(628, 328);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxTraces,
            this.toolStripSeparator1,
            this.toolStripLabelPID,
            this.toolStripLabelTID,
            this.toolStripLabelDetailInfo,
            this.toolStripSeparator2,
            this.toolStripButtonLinkToCallStackView});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(592, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripComboBoxTraces
            // 
            this.toolStripComboBoxTraces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxTraces.Name = "toolStripComboBoxTraces";
            this.toolStripComboBoxTraces.Size = new System.Drawing.Size(350, 25);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabelPID
            // 
            this.toolStripLabelPID.Name = "toolStripLabelPID";
            this.toolStripLabelPID.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStripLabelTID
            // 
            this.toolStripLabelTID.Name = "toolStripLabelTID";
            this.toolStripLabelTID.Size = new System.Drawing.Size(48, 22);
            this.toolStripLabelTID.Text = "Thread:";
            // 
            // toolStripLabelDetailInfo
            // 
            this.toolStripLabelDetailInfo.Name = "toolStripLabelDetailInfo";
            this.toolStripLabelDetailInfo.Size = new System.Drawing.Size(25, 22);
            this.toolStripLabelDetailInfo.Text = "Tid:";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonLinkToCallStackView
            // 
            this.toolStripButtonLinkToCallStackView.Enabled = false;
            this.toolStripButtonLinkToCallStackView.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CallStackView;
            this.toolStripButtonLinkToCallStackView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLinkToCallStackView.Name = "toolStripButtonLinkToCallStackView";
            this.toolStripButtonLinkToCallStackView.Size = new System.Drawing.Size(145, 22);
            this.toolStripButtonLinkToCallStackView.Text = "Link to Call Stack View";
            this.toolStripButtonLinkToCallStackView.Click += new System.EventHandler(this.toolStripButtonLinkToCallStackView_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopyToClipboard,
            this.copyWithColumnHeadersToolStripMenuItem,
            this.toolStripSeparator3,
            this.toolStripMenuItemCopyFullStackToClipboard
            });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(266, 98);
            // 
            // toolStripMenuItemCopyToClipboard
            // 
            this.toolStripMenuItemCopyToClipboard.Name = "toolStripMenuItemCopyToClipboard";
            this.toolStripMenuItemCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.toolStripMenuItemCopyToClipboard.Size = new System.Drawing.Size(265, 22);
            this.toolStripMenuItemCopyToClipboard.Text = "Select &All";
            this.toolStripMenuItemCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemCopyToClipboard_Click);
            // 
            // copyWithColumnHeadersToolStripMenuItem
            // 
            this.copyWithColumnHeadersToolStripMenuItem.Name = "copyWithColumnHeadersToolStripMenuItem";
            this.copyWithColumnHeadersToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyWithColumnHeadersToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.copyWithColumnHeadersToolStripMenuItem.Text = "of Thread Stack into Clip&board";
            this.copyWithColumnHeadersToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItemCopySelectedRowsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(262, 6);
            this.toolStripSeparator3.Visible = false;
            // 
            // toolStripMenuItemCopyFullStackToClipboard
            // 
            this.toolStripMenuItemCopyFullStackToClipboard.Name = "toolStripMenuItemCopyFullStackToClipboard";
            this.toolStripMenuItemCopyFullStackToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.C)));
            this.toolStripMenuItemCopyFullStackToClipboard.Size = new System.Drawing.Size(265, 22);
            this.toolStripMenuItemCopyFullStackToClipboard.Text = "Copy Row into Clipboard with Headers";
            this.toolStripMenuItemCopyFullStackToClipboard.Visible = false;
            this.toolStripMenuItemCopyFullStackToClipboard.Click += new System.EventHandler(this.toolStripMenuItemCopyFullStackToClipboard_Click);
            // 
            // virtualTree
            // 
            this.virtualTree.AllowAutoScrollMainColumn = false;
            this.virtualTree.AllowDrop = true;
            this.virtualTree.ColumnCustomizeFormTitle = "Call Stack When Dropped";
            this.virtualTree.Columns.Add(this.XColumn1);
            this.virtualTree.Columns.Add(this.columnMethodName);
            this.virtualTree.Columns.Add(this.columnClockValue);
            this.virtualTree.Columns.Add(this.columnRelativeTime);
            this.virtualTree.Columns.Add(this.XColumn2);
            this.virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTree.Enabled = true;
            this.virtualTree.EnableIndentIndication = false;
            this.virtualTree.Location = new System.Drawing.Point(0, 0);
            this.virtualTree.MainColumn = this.columnMethodName;
            this.virtualTree.MinLevel = 0;
            this.virtualTree.Name = "virtualTree";
            this.virtualTree.RowEvenStyleBackup = null;
            this.virtualTree.RowOddStyleBackup = null;
            this.virtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.virtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.virtualTree.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Grouping;
            this.virtualTree.TabIndex = 0;
            // 
            // XColumn1
            // 
            this.XColumn1.Caption = "ClockTime";
            this.XColumn1.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.XColumn1.Name = "XColumn1";
            // 
            // columnMethodName
            // 
            this.columnMethodName.Caption = "Method Name";
            this.columnMethodName.Name = "columnMethodName";
            this.columnMethodName.Width = 500;
            // 
            // columnClockValue
            // 
            this.columnClockValue.Caption = "Clock Value";
            this.columnClockValue.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnClockValue.Name = "columnClockValue";
            this.columnClockValue.Width = 110;
            // 
            // columnRelativeTime
            // 
            this.columnRelativeTime.Caption = "Relative Time [ms]";
            this.columnRelativeTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnRelativeTime.Name = "columnRelativeTime";
            // 
            // XColumn2
            // 
            this.XColumn2.Caption = "Time Of Day";
            this.XColumn2.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.XColumn2.Name = "XColumn2";
            // 
            // ThreadStackViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 328);
            this.Controls.Add(this.toolStripContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ThreadStackViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Thread Stacks";
            this.Text = "Thread Stacks";

            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree)).EndInit();
            this.ResumeLayout(false);
        }

        private Infralution.Controls.VirtualTree.Column XColumn2;

    }
}
