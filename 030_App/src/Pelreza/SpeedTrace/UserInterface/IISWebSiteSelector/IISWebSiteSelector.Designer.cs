using App.Options;

namespace Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector
{
    partial class IISWebSiteSelector
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IISWebSiteSelector));
            this.virtualTree1 = new Infralution.Controls.VirtualTree.VirtualTree();
            this.columnName = new Infralution.Controls.VirtualTree.Column();
            this.columnFriendlyName = new Infralution.Controls.VirtualTree.Column();
            this.columnAppPoolName = new Infralution.Controls.VirtualTree.Column();
            this.columnDefaultDocument = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxSelected = new System.Windows.Forms.TextBox();
            this.checkBoxMatchCase = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // virtualTree1
            // 
            this.virtualTree1.AllowDrop = true;
            this.virtualTree1.AllowMultiSelect = false;
            this.virtualTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.virtualTree1.Columns.Add(this.columnName);
            this.virtualTree1.Columns.Add(this.columnFriendlyName);
            this.virtualTree1.Columns.Add(this.columnAppPoolName);
            this.virtualTree1.Columns.Add(this.columnDefaultDocument);
            this.virtualTree1.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualTree1.Location = new System.Drawing.Point(0, 54);
            this.virtualTree1.Name = StringTable.GetString(13804);
            this.virtualTree1.Size = new System.Drawing.Size(514, 196);
            this.virtualTree1.TabIndex = 0;
            this.virtualTree1.CellDoubleClick += new System.EventHandler(this.virtualTree1_CellDoubleClick);
            this.virtualTree1.SortColumnChanged += new System.EventHandler(this.virtualTree1_SortColumnChanged);
            // 
            // columnName
            // 
            this.columnName.Caption = StringTable.GetString(36566);
            this.columnName.Name = StringTable.GetString(36575);
            this.columnName.Width = 250;
            // 
            // columnFriendlyName
            // 
            this.columnFriendlyName.Caption = StringTable.GetString(38529);
            this.columnFriendlyName.Name = StringTable.GetString(38556);
            this.columnFriendlyName.Sortable = false;
            this.columnFriendlyName.Width = 140;
            // 
            // columnAppPoolName
            // 
            this.columnAppPoolName.Caption = StringTable.GetString(38593);
            this.columnAppPoolName.Name = StringTable.GetString(38626);
            this.columnAppPoolName.Sortable = false;
            this.columnAppPoolName.Width = 140;
            // 
            // columnDefaultDocument
            // 
            this.columnDefaultDocument.Caption = StringTable.GetString(38661);
            this.columnDefaultDocument.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnDefaultDocument.Name = StringTable.GetString(38688);
            this.columnDefaultDocument.Sortable = false;
            this.columnDefaultDocument.Width = 95;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = StringTable.GetString(36664);
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = StringTable.GetString(36699);
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = StringTable.GetString(36742);
            this.startToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFilter,
            this.toolStripButtonApplyFilter});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = StringTable.GetString(12073);
            this.toolStrip1.Size = new System.Drawing.Size(526, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = StringTable.GetString(12073);
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Name = StringTable.GetString(13159);
            this.toolStripFilter.Size = new System.Drawing.Size(250, 25);
            // 
            // toolStripButtonApplyFilter
            // 
            this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(36787))));
            this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonApplyFilter.Name = StringTable.GetString(36852);
            this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonApplyFilter.Text = StringTable.GetString(13424);
            this.toolStripButtonApplyFilter.Click += new System.EventHandler(this.toolStripButtonApplyFilter_Click_1);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(358, 294);
            this.OK.Name = StringTable.GetString(36905);
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 2;
            this.OK.Text = StringTable.GetString(36905);
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(439, 294);
            this.Cancel.Name = StringTable.GetString(36910);
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = StringTable.GetString(36910);
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 262);
            this.label1.Name = StringTable.GetString(6383);
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = StringTable.GetString(14467);
            // 
            // textBoxSelected
            // 
            this.textBoxSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelected.Location = new System.Drawing.Point(81, 259);
            this.textBoxSelected.Name = StringTable.GetString(37783);
            this.textBoxSelected.ReadOnly = true;
            this.textBoxSelected.Size = new System.Drawing.Size(433, 20);
            this.textBoxSelected.TabIndex = 5;
            // 
            // checkBoxMatchCase
            // 
            this.checkBoxMatchCase.AutoSize = true;
            this.checkBoxMatchCase.Location = new System.Drawing.Point(12, 31);
            this.checkBoxMatchCase.Name = StringTable.GetString(15172);
            this.checkBoxMatchCase.Size = new System.Drawing.Size(83, 17);
            this.checkBoxMatchCase.TabIndex = 6;
            this.checkBoxMatchCase.Text = StringTable.GetString(36968);
            this.checkBoxMatchCase.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 320);
            this.statusStrip1.Name = StringTable.GetString(36989);
            this.statusStrip1.Size = new System.Drawing.Size(526, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = StringTable.GetString(36989);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = StringTable.GetString(37014);
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(38, 17);
            this.toolStripStatusLabel1.Text = StringTable.GetString(36516);
            // 
            // IISWebSiteSelector
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(526, 342);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.checkBoxMatchCase);
            this.Controls.Add(this.textBoxSelected);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.virtualTree1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = StringTable.GetString(38731);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = StringTable.GetString(38768);
            this.Text = StringTable.GetString(38813);
            this.Activated += new System.EventHandler(this.IISWebSiteSelector_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infralution.Controls.VirtualTree.VirtualTree virtualTree1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripTextBox toolStripFilter;
        private Infralution.Controls.VirtualTree.Column columnName;
        private Infralution.Controls.VirtualTree.Column columnFriendlyName;
        private Infralution.Controls.VirtualTree.Column columnAppPoolName;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxSelected;
        private Infralution.Controls.VirtualTree.Column columnDefaultDocument;
        private System.Windows.Forms.CheckBox checkBoxMatchCase;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
    }
}
