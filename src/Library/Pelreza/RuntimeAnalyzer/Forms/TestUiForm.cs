/*
 * Test window that fills a PercentileControl with random weighted data so the control can be
 * viewed without real measurements.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Analysis;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public class TestUiForm: Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private PercentileControl percentileControl1;
        /// <summary>
        /// Seeded from the tick count, so each run draws different data.
        /// </summary>
        private Random random = new Random(Environment.TickCount);
        
        public TestUiForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The data is loaded after InitializeComponent because percentileControl1 exists only
            // from then on.
            Dictionary<double, int> data = CreateFakeData();
        	percentileControl1.LoadDistribution(data);
        }
        
        /// <summary>
        /// Draws 1000 keys in [0, 1000) with weights in [0, 999]. A repeated key is skipped rather
        /// than overwritten, so the dictionary holds at most 1000 entries.
        /// </summary>
        Dictionary<double, int> CreateFakeData()
        {
        	HashSet<double> allKeys = new HashSet<double>();
        	Dictionary<double, int> data = new Dictionary<double, int>();
        	for(int i = 0; i < 1000; i++)
        	{
        		double key = random.NextDouble() * 1000;
        		if(!allKeys.Contains(key))
        		{
        			bool tmp = allKeys.Add(key);
        			int weight = random.Next(1000);
        			data[key] = weight;
        		}
        	}
        	return data;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.percentileControl1 = new Analysis.PercentileControl();
            this.SuspendLayout();
            // 
            // percentileControl1
            // 
            this.percentileControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.percentileControl1.Location = new System.Drawing.Point(0, 0);
            this.percentileControl1.Name = "percentileControl1";
            this.percentileControl1.Size = new System.Drawing.Size(752, 454);
            this.percentileControl1.TabIndex = 0;
            // 
            // TestUiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 454);
            this.Controls.Add(this.percentileControl1);
            this.Name = "TestUiForm";
            this.Text = "TestUiForm";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
