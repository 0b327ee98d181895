/*
 * Draws a cumulative distribution as a single chart series. LoadDistribution turns bucket counts
 * into running percentages and stores them as the series values, with the bucket sizes as matching
 * X values. It then resets user marks and fits the view. The constructor sets axis titles and a
 * colour for that one series name, which LoadDistribution must use verbatim.
 */
using ChartDirector;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace Analysis
{
    internal sealed class PercentileControl : RealTimeChartControl
    {
        /// datas for cumulative distribution
        Dictionary<double, int> m_CumulativeDistribution;
        private System.ComponentModel.IContainer components;
        private ToolStripContainer toolStripContainer1;
        private ChartDirector.WinChartViewer winChartViewer;
        /// <summary>
        /// Rebuilt on every load; index i here matches index i of both the series values and
        /// RecordTimes.
        /// </summary>
        private List<PercentilePoint> m_Points = new List<PercentilePoint>();

        public PercentileControl()
        {
            InitializeComponent();

            YAxisTitle = "Percentile (%)";
            XAxisTitle = "Bucket Size";
            // Alpha 0 makes this colour fully transparent; the key must equal the series name
            // added in LoadDistribution.
            this.Series2Color["Bucket Size - Cumulative Distribution"] = Color.FromArgb(0, Color.Green);
        }

        ///<summary>
        /// points: -> (bucket size, count), bucket size --> asc
        ///</summary>
        public void LoadDistribution(Dictionary<double, int> points)
        {
            SetLegendVisible(false);
            // Percentages never exceed 100, so the axis is capped there.
            YAxisMaximum = 100;
            m_CumulativeDistribution = points;
            SelectionEnabled = false;

            int total = 0;
            // The total of all counts is the denominator for every percentage; an empty dictionary
            // skips the loop and leaves an empty series.
            var sum = points.Sum(u => u.Value);

            m_Points.Clear();
            foreach(var item in points.OrderBy(u => u.Key))
            {
                double bucketSize = item.Key;
                int count = item.Value;
                total += count;
                // Running total over buckets in ascending key order, truncated to int. For
                // example, counts {1:1, 2:2, 5:1} give sum 4 and percents 25, 75, 100. The last
                // point is exactly 100 whenever sum is positive.
                m_Points.Add(new PercentilePoint() { Bucket = bucketSize, Percent = (int)(100.0 * total / sum) });
            }
            var pointsForCumulativeDistribution = m_Points.OrderBy(u => u.Bucket).Select(u => (double)u.Percent).ToList();
            SeriesData.Clear();
            SeriesData.Add("Bucket Size - Cumulative Distribution", pointsForCumulativeDistribution);
         
            RefreshSeriesRows();

            // Bucket sizes become the X values in the same order as the series values, so each
            // percent lines up with its bucket.
            this.RecordTimes = m_Points.Select(u => u.Bucket).ToList();

            ClearUserMarks();
            FitViewToXValues();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.winChartViewer = new ChartDirector.WinChartViewer();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.winChartViewer);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(574, 312);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(574, 337);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // winChartViewer
            // 
            this.winChartViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.winChartViewer.Location = new System.Drawing.Point(0, 0);
            this.winChartViewer.Margin = new System.Windows.Forms.Padding(4);
            this.winChartViewer.Name = "winChartViewer";
            this.winChartViewer.Size = new System.Drawing.Size(574, 312);
            this.winChartViewer.TabIndex = 1;
            this.winChartViewer.TabStop = false;
            // 
            // PercentileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "PercentileControl";
            this.Size = new System.Drawing.Size(574, 337);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// One cumulative point: a bucket size and the truncated percent of all counts at or below
        /// it.
        /// </summary>
        private sealed class PercentilePoint
        {
            public double Bucket;
            public int Percent;
        }
    }
}
