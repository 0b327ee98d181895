namespace Pelreza.RuntimeAnalyzer.Test
{
    partial class CpuRealTimeChartTestForm
    {
        private global::Analysis.CpuUsageTimelineControl cpuTimelineControl1;
        private System.ComponentModel.IContainer components;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuRealTimeChartTestForm));
            this.cpuTimelineControl1 = new global::Analysis.CpuUsageTimelineControl();
            this.SuspendLayout();
            // 
            // cpuTimelineControl1
            // 
            this.cpuTimelineControl1.ChartTitle = "CPU Usage";
            this.cpuTimelineControl1.CurrentIndex = 0;
            this.cpuTimelineControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cpuTimelineControl1.Location = new System.Drawing.Point(0, 0);
            this.cpuTimelineControl1.Name = "cpuTimelineControl1";
            this.cpuTimelineControl1.AttachedProcess = null;
            this.cpuTimelineControl1.Size = new System.Drawing.Size(709, 399);
            this.cpuTimelineControl1.TabIndex = 0;
            this.cpuTimelineControl1.UpdateRate = 250;
            this.cpuTimelineControl1.YAxisTitle = "# of used cores";
            // 
            // CpuRealTimeChartTestForm
            // 
            this.ClientSize = new System.Drawing.Size(709, 399);
            this.Controls.Add(this.cpuTimelineControl1);
            this.Name = "CpuRealTimeChartTestForm";
            this.ResumeLayout(false);

        }
    }
}
