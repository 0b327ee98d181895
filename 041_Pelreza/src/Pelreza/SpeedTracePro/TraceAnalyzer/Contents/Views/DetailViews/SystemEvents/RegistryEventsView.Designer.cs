#pragma warning disable 1591

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    partial class RegistryEventsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistryEventsView));
            this._virtualTree = new global::TraceViewer.TraceTree();
            this._timestampColumn = new Infralution.Controls.VirtualTree.Column();
            this._operationColumn = new Infralution.Controls.VirtualTree.Column();
            this._durationColumn = new Infralution.Controls.VirtualTree.Column();
            this._processIdColumn = new Infralution.Controls.VirtualTree.Column();
            this._resultColumn = new Infralution.Controls.VirtualTree.Column();
            this._pathColumn = new Infralution.Controls.VirtualTree.Column();
            this._dataLengthColumn = new Infralution.Controls.VirtualTree.Column();
            this._dataColumn = new Infralution.Controls.VirtualTree.Column();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.textBoxHighlight = new System.Windows.Forms.ToolStripTextBox();
            this.buttonHighlights = new System.Windows.Forms.ToolStripButton();
            this._comboBoxTimespan = new System.Windows.Forms.ToolStripComboBox();
            this._moduleColumn = new Infralution.Controls.VirtualTree.Column();
            this._popupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._popupSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this._popupCopy = new System.Windows.Forms.ToolStripMenuItem();
            this._popupSeperator1 = new System.Windows.Forms.ToolStripSeparator();
            this._popupLocate = new System.Windows.Forms.ToolStripMenuItem();
            this._popupSeperator2 = new System.Windows.Forms.ToolStripSeparator();
            this._popupCustomize = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this._totalTimeCount = new System.Windows.Forms.ToolStripLabel();
            this._toolStripSeperator5 = new System.Windows.Forms.ToolStripSeparator();
            this._toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this._toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this._toolStripSeperator6 = new System.Windows.Forms.ToolStripSeparator();
            this._toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this._toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).BeginInit();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this._popupMenu.SuspendLayout();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // virtualTree
            // 
            this._virtualTree.AllowAutoScrollMainColumn = false;
            this._virtualTree.AllowDrop = true;
            this._virtualTree.ColumnCustomizeFormTitle = "Customize Columns";
            this._virtualTree.Columns.Add(this._timestampColumn);
            this._virtualTree.Columns.Add(this._operationColumn);
            this._virtualTree.Columns.Add(this._durationColumn);
            this._virtualTree.Columns.Add(this._processIdColumn);
            this._virtualTree.Columns.Add(this._pathColumn);
            this._virtualTree.Columns.Add(this._resultColumn);
            this._virtualTree.Columns.Add(this._dataLengthColumn);
            this._virtualTree.HighlightEnabled = true;
            this._virtualTree.HighlightColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("virtualTree.HighlightColumns")));
            this._virtualTree.HighlightText = null;
            this._virtualTree.Location = new System.Drawing.Point(0, 0);
            this._virtualTree.OddEvenRow = 0;
            this._virtualTree.Name = "VirtualTreeView";
            this._virtualTree.RowEvenStyleBackup = null;
            this._virtualTree.RowOddStyleBackup = null;
            this._virtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this._virtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this._virtualTree.RowStyle.BackColor = System.Drawing.Color.White;
            this._virtualTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office;
            this._virtualTree.TabIndex = 0;
            // 
            // _timestampColumn
            // 
            this._timestampColumn.Caption = "Time [s]";
            this._timestampColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this._timestampColumn.Name = "Time";
            // 
            // _operationColumn
            // 
            this._operationColumn.Caption = "Operation";
            this._operationColumn.Name = "Operation";
            this._operationColumn.Width = 150;
            // 
            // _durationColumn
            // 
            this._durationColumn.Caption = "Duration [ms]";
            this._durationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._durationColumn.Name = "OperationDuration";
            this._durationColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // _processIdColumn
            // 
            this._processIdColumn.Caption = "PID";
            this._processIdColumn.Name = "OperationResult";
            this._processIdColumn.Width = 50;
            // 
            // _resultColumn
            // 
            this._resultColumn.Caption = "Result";
            this._resultColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this._resultColumn.Name = "RegData";
            this._resultColumn.Width = 150;
            // 
            // _pathColumn
            // 
            this._pathColumn.Caption = "Registry Path";
            this._pathColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this._pathColumn.Name = "RegPath";
            this._pathColumn.Width = 500;
            // 
            // _dataLengthColumn
            // 
            this._dataLengthColumn.Active = false;
            this._dataLengthColumn.Caption = "Data Length [Bytes]";
            this._dataLengthColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this._dataLengthColumn.Name = "RegDataLength";
            this._dataLengthColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this._dataLengthColumn.Width = 75;
            // 
            // _dataColumn
            // 
            this._dataColumn.Caption = null;
            this._dataColumn.Name = "RegData";
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(820, 315);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(820, 365);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this._toolStrip);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.textBoxHighlight,
            this.buttonHighlights,
            this._comboBoxTimespan});
            this.toolStrip2.Location = new System.Drawing.Point(3, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(539, 25);
            this.toolStrip2.TabIndex = 0;
            // 
            // textBoxHighlight
            // 
            this.textBoxHighlight.Name = "textBoxHighlight";
            this.textBoxHighlight.Size = new System.Drawing.Size(200, 25);
            // 
            // buttonHighlights
            // 
            this.buttonHighlights.CheckOnClick = true;
            this.buttonHighlights.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonHighlights.Image = global::TraceViewer.Icons.Search;
            this.buttonHighlights.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonHighlights.Name = "buttonHighlights";
            this.buttonHighlights.Size = new System.Drawing.Size(23, 22);
            // 
            // _comboBoxTimespan
            // 
            this._comboBoxTimespan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxTimespan.Name = "_comboBoxTimespan";
            this._comboBoxTimespan.Size = new System.Drawing.Size(300, 25);
            // 
            // _moduleColumn
            // 
            this._moduleColumn.Active = false;
            this._moduleColumn.Caption = "Process Execution";
            this._moduleColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this._moduleColumn.Name = "ProcessExecutionModule";
            this._moduleColumn.Width = 80;
            // 
            // _popupMenu
            // 
            this._popupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._popupSelectAll,
            this._popupCopy,
            this._popupSeperator1,
            this._popupLocate,
            this._popupSeperator2,
            this._popupCustomize});
            this._popupMenu.Name = "popupMenu";
            this._popupMenu.Size = new System.Drawing.Size(229, 104);
            // 
            // _popupSelectAll
            // 
            this._popupSelectAll.Name = "selectAll";
            this._popupSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this._popupSelectAll.Size = new System.Drawing.Size(228, 22);
            this._popupSelectAll.Text = "Select All";
            this._popupSelectAll.Click += new System.EventHandler(this._popupSelectAll_Click);
            // 
            // _popupCopy
            // 
            this._popupCopy.Name = "copy";
            this._popupCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this._popupCopy.Size = new System.Drawing.Size(228, 22);
            this._popupCopy.Text = "Copy";
            this._popupCopy.Click += new System.EventHandler(this._popupCopy_Click);
            // 
            // _popupSeperator1
            // 
            this._popupSeperator1.Name = "_popupSeperator1";
            this._popupSeperator1.Size = new System.Drawing.Size(225, 6);
            // 
            // _popupLocate
            // 
            this._popupLocate.Name = "_popupLocate";
            this._popupLocate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this._popupLocate.Size = new System.Drawing.Size(228, 22);
            this._popupLocate.Text = "Locate Registry Entry";
            this._popupLocate.Click += new System.EventHandler(this._popupLocate_Click);
            // 
            // _popupSeperator2
            // 
            this._popupSeperator2.Name = "_popupSeperator2";
            this._popupSeperator2.Size = new System.Drawing.Size(225, 6);
            // 
            // _popupCustomize
            // 
            this._popupCustomize.Name = "_popupCustomize";
            this._popupCustomize.Size = new System.Drawing.Size(228, 22);
            this._popupCustomize.Text = "Set Marker";
            this._popupCustomize.Click += new System.EventHandler(this._popupCustomize_Click);
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripLabel1,
            this._totalTimeCount,
            this._toolStripSeperator5,
            this._toolStripLabel2,
            this._toolStripLabel4,
            this._toolStripSeperator6,
            this._toolStripLabel3,
            this._toolStripLabel5});
            this._toolStrip.Location = new System.Drawing.Point(3, 25);
            this._toolStrip.Name = "toolStrip1";
            this._toolStrip.Size = new System.Drawing.Size(426, 25);
            this._toolStrip.TabIndex = 2;
            // 
            // _toolStripLabel1
            // 
            this._toolStripLabel1.Name = "_toolStripLabel1";
            this._toolStripLabel1.Size = new System.Drawing.Size(40, 22);
            this._toolStripLabel1.Text = "Count:";
            // 
            // _totalTimeCount
            // 
            this._totalTimeCount.Name = "_totalTimeCount";
            this._totalTimeCount.Size = new System.Drawing.Size(34, 22);
            this._totalTimeCount.Text = "0.000";
            // 
            // _toolStripSeperator5
            // 
            this._toolStripSeperator5.Name = "_toolStripSeperator5";
            this._toolStripSeperator5.Size = new System.Drawing.Size(6, 25);
            // 
            // _toolStripLabel2
            // 
            this._toolStripLabel2.Name = "_toolStripLabel2";
            this._toolStripLabel2.Size = new System.Drawing.Size(99, 22);
            this._toolStripLabel2.Text = "Total Duration [ms]:";
            // 
            // _toolStripLabel4
            // 
            this._toolStripLabel4.Name = "_toolStripLabel4";
            this._toolStripLabel4.Size = new System.Drawing.Size(67, 22);
            this._toolStripLabel4.Text = "0.000";
            // 
            // _toolStripSeperator6
            // 
            this._toolStripSeperator6.Name = "_toolStripSeperator6";
            this._toolStripSeperator6.Size = new System.Drawing.Size(6, 25);
            // 
            // _toolStripLabel3
            // 
            this._toolStripLabel3.Name = "_toolStripLabel3";
            this._toolStripLabel3.Size = new System.Drawing.Size(105, 22);
            this._toolStripLabel3.Text = "Total Data Length:";
            // 
            // _toolStripLabel5
            // 
            this._toolStripLabel5.Name = "_toolStripLabel5";
            this._toolStripLabel5.Size = new System.Drawing.Size(59, 22);
            this._toolStripLabel5.Text = "0.000";
            // 
            // RegistryEventsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 365);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RegistryEventsView";
            this.TabText = "Registry Events";
            this.Text = "Registry Events";
            ((System.ComponentModel.ISupportInitialize)(this._virtualTree)).EndInit();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this._popupMenu.ResumeLayout(false);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private global::TraceViewer.TraceTree _virtualTree;

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripTextBox textBoxHighlight;
        private System.Windows.Forms.ToolStripButton buttonHighlights;
        private System.Windows.Forms.ToolStripComboBox _comboBoxTimespan;
        private Infralution.Controls.VirtualTree.Column _timestampColumn;
        private Infralution.Controls.VirtualTree.Column _operationColumn;
        private Infralution.Controls.VirtualTree.Column _durationColumn;
        private Infralution.Controls.VirtualTree.Column _processIdColumn;
        private Infralution.Controls.VirtualTree.Column _resultColumn;
        private Infralution.Controls.VirtualTree.Column _pathColumn;
        private Infralution.Controls.VirtualTree.Column _moduleColumn;
        private Infralution.Controls.VirtualTree.Column _dataColumn;
        private Infralution.Controls.VirtualTree.Column _dataLengthColumn;
        private System.Windows.Forms.ContextMenuStrip _popupMenu;
        private System.Windows.Forms.ToolStripMenuItem _popupSelectAll;
        private System.Windows.Forms.ToolStripMenuItem _popupCopy;
        private System.Windows.Forms.ToolStripSeparator _popupSeperator1;
        private System.Windows.Forms.ToolStripSeparator _popupSeperator2;
        private System.Windows.Forms.ToolStripMenuItem _popupCustomize;
        private System.Windows.Forms.ToolStripMenuItem _popupLocate;

        #region Fields

        private System.Windows.Forms.Timer _dataUpdateTimer = null;

        private System.Collections.Generic.List<global::TraceViewer.RegistryTraceEvent> _eventDataItems = null;

        /// <summary>
        /// Re-usable selected items
        /// </summary>
        private System.Collections.IList _currentSelectedItems;

        private global::TraceViewer.TraceProcessInfo _trace;

        private long _rangeStart;

        private long _rangeEnd;

        #endregion Fields

        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripLabel _toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel _totalTimeCount;
        private System.Windows.Forms.ToolStripSeparator _toolStripSeperator5;
        private System.Windows.Forms.ToolStripLabel _toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel _toolStripLabel4;
        private System.Windows.Forms.ToolStripSeparator _toolStripSeperator6;
        private System.Windows.Forms.ToolStripLabel _toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel _toolStripLabel5;
    }

    #pragma warning restore 1591
}
