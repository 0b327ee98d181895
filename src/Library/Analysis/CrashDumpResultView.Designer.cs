namespace Analysis
{
    partial class CrashDumpResultView
    {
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashDumpResultView));
            this.tabControlResults = new StyledTabControl();
            this.tabPageManagedObjects = new System.Windows.Forms.TabPage();
            this.tabPageGdiObjects = new System.Windows.Forms.TabPage();
            this.tabPageActiveThreads = new System.Windows.Forms.TabPage();
            this.tabPageExceptions = new System.Windows.Forms.TabPage();
            this.tabPageModules = new System.Windows.Forms.TabPage();
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.tabControlResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlResults
            // 
            this.tabControlResults.Controls.Add(this.tabPageManagedObjects);
            this.tabControlResults.Controls.Add(this.tabPageGdiObjects);
            this.tabControlResults.Controls.Add(this.tabPageActiveThreads);
            this.tabControlResults.Controls.Add(this.tabPageExceptions);
            this.tabControlResults.Controls.Add(this.tabPageModules);
            this.tabControlResults.DisplayStyle = System.Windows.Forms.TabStyle.VS2010;
            this.tabControlResults.DisplayStyleProvider.BorderColor = System.Drawing.Color.Transparent;
            this.tabControlResults.DisplayStyleProvider.BorderColorHot = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(167)))), ((int)(((byte)(183)))));
            this.tabControlResults.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.tabControlResults.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.tabControlResults.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.tabControlResults.DisplayStyleProvider.FocusTrack = false;
            this.tabControlResults.DisplayStyleProvider.HotTrack = true;
            this.tabControlResults.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabControlResults.DisplayStyleProvider.Opacity = 1F;
            this.tabControlResults.DisplayStyleProvider.Overlap = 0;
            this.tabControlResults.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.tabControlResults.DisplayStyleProvider.Radius = 16;
            this.tabControlResults.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControlResults.DisplayStyleProvider.TextColor = System.Drawing.Color.White;
            this.tabControlResults.DisplayStyleProvider.TextColorDisabled = System.Drawing.Color.WhiteSmoke;
            this.tabControlResults.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabControlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlResults.HotTrack = true;
            this.tabControlResults.Location = new System.Drawing.Point(0, 0);
            this.tabControlResults.Name = "tabControlResults";
            this.tabControlResults.SelectedIndex = 0;
            this.tabControlResults.Size = new System.Drawing.Size(800, 800);
            this.tabControlResults.TabIndex = 0;
            // 
            // tabPageManagedObjects
            // 
            this.tabPageManagedObjects.Location = new System.Drawing.Point(4, 27);
            this.tabPageManagedObjects.Name = "tabPageManagedObjects";
            this.tabPageManagedObjects.Size = new System.Drawing.Size(792, 769);
            this.tabPageManagedObjects.TabIndex = 5;
            this.tabPageManagedObjects.Text = @"Managed Heap   ";
            this.tabPageManagedObjects.UseVisualStyleBackColor = true;
            // 
            // tabPageGdiObjects
            // 
            this.tabPageGdiObjects.Location = new System.Drawing.Point(4, 27);
            this.tabPageGdiObjects.Name = "tabPageGdiObjects";
            this.tabPageGdiObjects.Size = new System.Drawing.Size(792, 769);
            this.tabPageGdiObjects.TabIndex = 4;
            this.tabPageGdiObjects.Text = @"GDI Objects   ";
            this.tabPageGdiObjects.UseVisualStyleBackColor = true;
            // 
            // tabPageActiveThreads
            // 
            this.tabPageActiveThreads.Location = new System.Drawing.Point(4, 27);
            this.tabPageActiveThreads.Name = "tabPageActiveThreads";
            this.tabPageActiveThreads.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageActiveThreads.Size = new System.Drawing.Size(792, 769);
            this.tabPageActiveThreads.TabIndex = 1;
            this.tabPageActiveThreads.Text = @"Active Threads   ";
            this.tabPageActiveThreads.UseVisualStyleBackColor = true;
            // 
            // tabPageExceptions
            // 
            this.tabPageExceptions.Location = new System.Drawing.Point(4, 27);
            this.tabPageExceptions.Name = "tabPageExceptions";
            this.tabPageExceptions.Size = new System.Drawing.Size(792, 769);
            this.tabPageExceptions.TabIndex = 2;
            this.tabPageExceptions.Text = @"Exceptions   ";
            this.tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // tabPageModules
            // 
            this.tabPageModules.Location = new System.Drawing.Point(4, 27);
            this.tabPageModules.Name = "tabPageModules";
            this.tabPageModules.Size = new System.Drawing.Size(792, 769);
            this.tabPageModules.TabIndex = 3;
            this.tabPageModules.Text = @"Modules   ";
            this.tabPageModules.UseVisualStyleBackColor = true;
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.icons.TransparentColor = System.Drawing.Color.Transparent;
            this.icons.Images.SetKeyName(0, "RTA_4.0_memory_green1.png");
            this.icons.Images.SetKeyName(1, "gdi_icon.png");
            this.icons.Images.SetKeyName(2, "Thread.bmp");
            this.icons.Images.SetKeyName(3, "error1.ico");
            this.icons.Images.SetKeyName(4, "Module.ico");
            // 
            // CrashDumpResultView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlResults);
            this.Name = "CrashDumpResultTypeControl";
            this.Size = new System.Drawing.Size(800, 800);
            this.tabControlResults.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private StyledTabControl tabControlResults;
        private System.Windows.Forms.TabPage tabPageActiveThreads;
        private System.Windows.Forms.TabPage tabPageExceptions;
        private System.Windows.Forms.TabPage tabPageModules;
        private System.Windows.Forms.TabPage tabPageGdiObjects;
        private System.Windows.Forms.TabPage tabPageManagedObjects;


    }
}
