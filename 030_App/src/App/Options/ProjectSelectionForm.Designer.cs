namespace App.Options
{
    partial class ProjectSelectionForm
    {
        private System.ComponentModel.IContainer components;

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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeTemplates = new App.Options.WorkspaceTree();
            this.columnName = new Infralution.Controls.VirtualTree.Column();
            this.treeTemplateDetails = new App.Options.WorkspaceTree();
            this.columnIcon = new Infralution.Controls.VirtualTree.Column();
            this.columnText = new Infralution.Controls.VirtualTree.Column();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.browseBtn = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeTemplateDetails)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();

            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = StringTable.GetString(80365);
            this.splitContainer1.Panel1.Controls.Add(this.treeTemplates);
            this.splitContainer1.Panel2.Controls.Add(this.treeTemplateDetails);
            this.splitContainer1.Size = new System.Drawing.Size(684, 260);
            this.splitContainer1.SplitterDistance = 223;
            this.splitContainer1.TabIndex = 1;

            this.treeTemplates.AllowAutoScrollMainColumn = false;
            this.treeTemplates.AllowMultiSelect = false;
            this.treeTemplates.CellDataHandler = null;
            this.treeTemplates.ColumnCustomizeFormTitle = StringTable.GetString(13769);
            this.treeTemplates.Columns.Add(this.columnName);
            this.treeTemplates.ContextMenuResetToDefaultsEnabled = true;
            this.treeTemplates.DefaultStyle = null;
            this.treeTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeTemplates.EnableIndentIndication = true;
            this.treeTemplates.ExpandOnDoubleClick = false;
            this.treeTemplates.HighlightText = null;
            this.treeTemplates.IsHighlightingActive = true;
            this.treeTemplates.KeepSelection = true;
            this.treeTemplates.Location = new System.Drawing.Point(0, 0);
            this.treeTemplates.MinimumLevel = 0;
            this.treeTemplates.Name = StringTable.GetString(13804);
            this.treeTemplates.RowEvenStyleBackup = null;
            this.treeTemplates.RowOddStyleBackup = null;
            this.treeTemplates.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.treeTemplates.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeTemplates.RowStyle.BackColor = System.Drawing.Color.White;
            this.treeTemplates.ShowColumnHeaders = false;
            this.treeTemplates.ShowContextMenu = false;
            this.treeTemplates.Size = new System.Drawing.Size(223, 260);
            this.treeTemplates.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            this.treeTemplates.TabIndex = 0;
            this.treeTemplates.UseHierachicSelection = false;

            this.columnName.Caption = null;
            this.columnName.Name = StringTable.GetString(39611);

            this.treeTemplateDetails.AllowAutoScrollMainColumn = false;
            this.treeTemplateDetails.AllowMultiSelect = false;
            this.treeTemplateDetails.CellDataHandler = null;
            this.treeTemplateDetails.ColumnCustomizeFormTitle = StringTable.GetString(13769);
            this.treeTemplateDetails.Columns.Add(this.columnIcon);
            this.treeTemplateDetails.Columns.Add(this.columnText);
            this.treeTemplateDetails.ContextMenuResetToDefaultsEnabled = true;
            this.treeTemplateDetails.DefaultStyle = null;
            this.treeTemplateDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeTemplateDetails.EnableIndentIndication = true;
            this.treeTemplateDetails.ExpandOnDoubleClick = false;
            this.treeTemplateDetails.HighlightText = null;
            this.treeTemplateDetails.IsHighlightingActive = true;
            this.treeTemplateDetails.KeepSelection = true;
            this.treeTemplateDetails.Location = new System.Drawing.Point(0, 0);
            this.treeTemplateDetails.MinimumLevel = 0;
            this.treeTemplateDetails.Name = StringTable.GetString(80412);
            this.treeTemplateDetails.PrefixColumn = this.columnIcon;
            this.treeTemplateDetails.RowEvenStyleBackup = null;
            this.treeTemplateDetails.RowHeight = 40;
            this.treeTemplateDetails.RowOddStyleBackup = null;
            this.treeTemplateDetails.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.treeTemplateDetails.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeTemplateDetails.RowStyle.BackColor = System.Drawing.Color.White;
            this.treeTemplateDetails.ShowColumnHeaders = false;
            this.treeTemplateDetails.ShowContextMenu = false;
            this.treeTemplateDetails.Size = new System.Drawing.Size(457, 260);
            this.treeTemplateDetails.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
            this.treeTemplateDetails.TabIndex = 0;
            this.treeTemplateDetails.UseHierachicSelection = false;

            this.columnIcon.Caption = null;
            this.columnIcon.Name = "columnIcon";
            this.columnIcon.Width = 35;

            this.columnText.Caption = null;
            this.columnText.Name = "columnText";
            this.columnText.Width = 400;

            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = StringTable.GetString(80437);
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel2.Controls.Add(this.cancelBtn);
            this.splitContainer2.Panel2.Controls.Add(this.okBtn);
            this.splitContainer2.Panel2.Controls.Add(this.browseBtn);
            this.splitContainer2.Panel2.Controls.Add(this.textBox1);
            this.splitContainer2.Panel2.Controls.Add(this.textBox2);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            this.splitContainer2.Size = new System.Drawing.Size(684, 403);
            this.splitContainer2.SplitterDistance = 260;
            this.splitContainer2.TabIndex = 2;

            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(603, 102);
            this.cancelBtn.Name = StringTable.GetString(14510);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 6;
            this.cancelBtn.Text = StringTable.GetString(36910);
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelButton_Click);

            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.Location = new System.Drawing.Point(512, 103);
            this.okBtn.Name = StringTable.GetString(14486);
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 5;
            this.okBtn.Text = StringTable.GetString(36905);
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okButton_Click);

            this.browseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.browseBtn.Location = new System.Drawing.Point(603, 50);
            this.browseBtn.Name = StringTable.GetString(67034);
            this.browseBtn.Size = new System.Drawing.Size(75, 23);
            this.browseBtn.TabIndex = 4;
            this.browseBtn.Text = StringTable.GetString(80478);
            this.browseBtn.UseVisualStyleBackColor = true;
            this.browseBtn.Click += new System.EventHandler(this.browse);

            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(100, 52);
            this.textBox1.Name = StringTable.GetString(68534);
            this.textBox1.Size = new System.Drawing.Size(497, 20);
            this.textBox1.TabIndex = 3;

            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(100, 18);
            this.textBox2.Name = StringTable.GetString(80497);
            this.textBox2.Size = new System.Drawing.Size(497, 20);
            this.textBox2.TabIndex = 2;

            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = StringTable.GetString(6383);
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = StringTable.GetString(12839);

            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 57);
            this.label2.Name = StringTable.GetString(6370);
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = StringTable.GetString(66984);

            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(684, 403);
            this.Controls.Add(this.splitContainer2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = StringTable.GetString(80534);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.GetString(42737);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeTemplateDetails)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button browseBtn;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private App.Options.WorkspaceTree treeTemplates;
        private App.Options.WorkspaceTree treeTemplateDetails;
        private Infralution.Controls.VirtualTree.Column columnName;
        private Infralution.Controls.VirtualTree.Column columnText;
        private Infralution.Controls.VirtualTree.Column columnIcon;
    }
}
