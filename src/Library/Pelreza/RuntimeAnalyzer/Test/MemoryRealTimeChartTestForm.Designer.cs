namespace Pelreza.RuntimeAnalyzer.Test
{
    partial class MemoryRealTimeChartTestForm
    {
        private global::Analysis.GcMemoryTimelineControl memoryTimelineControl1;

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
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.memoryTimelineControl1 = new global::Analysis.GcMemoryTimelineControl();
            this.SuspendLayout();
            // 
            // memoryTimelineControl1
            // 
            this.memoryTimelineControl1.ApplicationType = Pelreza.RuntimeAnalyzer.Forms.ApplicationTypes.None;
            this.memoryTimelineControl1.BackColor = System.Drawing.SystemColors.Control;
            this.memoryTimelineControl1.ChartTitle = null;
            this.memoryTimelineControl1.CurrentIndex = 0;
            this.memoryTimelineControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoryTimelineControl1.Location = new System.Drawing.Point(0, 0);
            this.memoryTimelineControl1.Name = "memoryTimelineControl1";
            this.memoryTimelineControl1.AttachedProcess = null;
            this.memoryTimelineControl1.SessionFileName = null;
            this.memoryTimelineControl1.Size = new System.Drawing.Size(565, 364);
            this.memoryTimelineControl1.TabIndex = 0;
            this.memoryTimelineControl1.UpdateRate = 250;
            this.memoryTimelineControl1.YAxisTitle = "Usage (MB)";
            // 
            // MemoryRealTimeChartTestForm
            // 
            this.ClientSize = new System.Drawing.Size(565, 364);
            this.Controls.Add(this.memoryTimelineControl1);
            this.Name = "MemoryRealTimeChartTestForm";
            this.ResumeLayout(false);

        }
    }
}
