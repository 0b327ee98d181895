namespace App
{
    partial class ProjectLocationDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbDefaultFolder;
        private System.Windows.Forms.Label generalLabel;
        private System.Windows.Forms.Label alertThresholdLabel;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ErrorProvider errorDefaultFolder;
        private System.Windows.Forms.ErrorProvider errorPath;
        private System.Windows.Forms.CheckBox cbRecInServer;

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
            this.tbDefaultFolder = new System.Windows.Forms.TextBox();
            this.generalLabel = new System.Windows.Forms.Label();
            this.alertThresholdLabel = new System.Windows.Forms.Label();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorDefaultFolder = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorPath = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbRecInServer = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorDefaultFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorPath)).BeginInit();
            this.SuspendLayout();
            // 
            // tbDefaultFolder
            // 
            this.tbDefaultFolder.Location = new System.Drawing.Point(12, 32);
            this.tbDefaultFolder.Name = StringResources.DecodeString(88415);
            this.tbDefaultFolder.Size = new System.Drawing.Size(471, 20);
            this.tbDefaultFolder.TabIndex = 0;
            this.tbDefaultFolder.Validated += new System.EventHandler(this.tbDefaultFolder_Validated);
            this.tbDefaultFolder.Validating += new System.ComponentModel.CancelEventHandler(this.tbDefaultFolder_Validating);
            // 
            // generalLabel
            // 
            this.generalLabel.AutoSize = true;
            this.generalLabel.Location = new System.Drawing.Point(12, 15);
            this.generalLabel.Name = StringResources.DecodeString(6405);
            this.generalLabel.Size = new System.Drawing.Size(97, 13);
            this.generalLabel.TabIndex = 1;
            this.generalLabel.Text = StringResources.DecodeString(88460);
            // 
            // alertThresholdLabel
            // 
            this.alertThresholdLabel.AutoSize = true;
            this.alertThresholdLabel.Location = new System.Drawing.Point(12, 64);
            this.alertThresholdLabel.Name = StringResources.DecodeString(6392);
            this.alertThresholdLabel.Size = new System.Drawing.Size(57, 13);
            this.alertThresholdLabel.TabIndex = 3;
            this.alertThresholdLabel.Text = StringResources.DecodeString(88501);
            // 
            // tbPath
            // 
            this.tbPath.Location = new System.Drawing.Point(12, 81);
            this.tbPath.Name = StringResources.DecodeString(88522);
            this.tbPath.Size = new System.Drawing.Size(471, 20);
            this.tbPath.TabIndex = 2;
            this.tbPath.Validated += new System.EventHandler(this.tbPath_Validated);
            this.tbPath.Validating += new System.ComponentModel.CancelEventHandler(this.tbPath_Validating);
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Location = new System.Drawing.Point(490, 31);
            this.btnBrowseFolder.Name = StringResources.DecodeString(88565);
            this.btnBrowseFolder.Size = new System.Drawing.Size(28, 23);
            this.btnBrowseFolder.TabIndex = 4;
            this.btnBrowseFolder.Text = StringResources.DecodeString(23898);
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(316, 145);
            this.btnOK.Name = StringResources.DecodeString(17804);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = StringResources.DecodeString(40674);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(408, 145);
            this.btnCancel.Name = StringResources.DecodeString(17828);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = StringResources.DecodeString(40679);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // errorDefaultFolder
            // 
            this.errorDefaultFolder.ContainerControl = this;
            // 
            // errorPath
            // 
            this.errorPath.ContainerControl = this;
            // 
            // cbRecInServer
            // 
            this.cbRecInServer.AutoSize = true;
            this.cbRecInServer.Checked = true;
            this.cbRecInServer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRecInServer.Font = new System.Drawing.Font(StringResources.DecodeString(4984), 7.25F);
            this.cbRecInServer.Location = new System.Drawing.Point(12, 116);
            this.cbRecInServer.Name = StringResources.DecodeString(88602);
            this.cbRecInServer.Size = new System.Drawing.Size(190, 17);
            this.cbRecInServer.TabIndex = 7;
            this.cbRecInServer.Text = StringResources.DecodeString(88645);
            this.cbRecInServer.UseVisualStyleBackColor = true;
            this.cbRecInServer.CheckedChanged += new System.EventHandler(this.cbChange_CheckedChanged);
            // 
            // ProjectLocationDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(530, 180);
            this.Controls.Add(this.cbRecInServer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnBrowseFolder);
            this.Controls.Add(this.alertThresholdLabel);
            this.Controls.Add(this.tbPath);
            this.Controls.Add(this.generalLabel);
            this.Controls.Add(this.tbDefaultFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = StringResources.DecodeString(88718);
            this.Text = StringResources.DecodeString(88741);
            ((System.ComponentModel.ISupportInitialize)(this.errorDefaultFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorPath)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
