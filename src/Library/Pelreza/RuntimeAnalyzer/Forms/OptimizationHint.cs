/*
 * Shows a dockable panel that reports how far the recording filters could cut profiling overhead,
 * and lets the user apply or ignore the optimization. Assigning OptimizationResult rewrites the
 * label with the saving as a whole-number percent. Optimize Now runs the optimization callback on
 * a pool thread while the UI thread waits. On success it hides the panel and calls PostOnOKAction;
 * Ignore hides it and calls PostOnIgnoreAction. Both paths record ShowAgain from the checkbox
 * before hiding. The three actions are invoked without null checks, so each must be set before its
 * button is clicked.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Analysis;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public class OptimizationHint : DockContent
    {
        private OptimizedFilterResult _OptimizationResult;
        private Guid _TraceProjectGuid;
        private Action _OptimizeRecordingFilterFunction;
        private Action _PostOnOKAction;
        private Action _PostOnIgnoreAction;
        private bool _ShowAgain;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOptimizeNow;
        private System.Windows.Forms.Button buttonIgnore;
        private System.Windows.Forms.CheckBox checkBoxDontShowAgin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;

        public OptimizationHint()
        {
            InitializeComponent();
            TabText = "Recording Filter Optimization Hint";

            // AutoResetBackColor = false: not in the served DockPanelSuite 3.1.1.
            label1.Font = new Font(label1.Font.FontFamily, 10f);
            buttonOptimizeNow.Font = new Font(buttonOptimizeNow.Font.FontFamily, 8.25f);
            buttonIgnore.Font = new Font(buttonOptimizeNow.Font.FontFamily, 8.25f);

            // Closing hides the panel instead of disposing it, so the same instance and its
            // ShowAgain value survive to be shown again.
            HideOnClose = true;
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
        }

        public Guid TraceProjectGuid
        {
            get { return _TraceProjectGuid; }
            set { _TraceProjectGuid = value; }
        }

        public OptimizedFilterResult OptimizationResult
        {
            get { return _OptimizationResult; }
            // Assigning refreshes the label at once, so the value must not be null: the refresh
            // reads its OptimizationRatio.
            set { _OptimizationResult = value; UpdateTextWithOptimizationRatio(); }
        }

        public Action OptimizeRecordingFilterFunction
        {
            get { return _OptimizeRecordingFilterFunction; }
            internal set { _OptimizeRecordingFilterFunction = value; }
        }

        public Action PostOnOKAction
        {
            get { return _PostOnOKAction; }
            internal set { _PostOnOKAction = value; }
        }

        public Action PostOnIgnoreAction
        {
            get { return _PostOnIgnoreAction; }
            internal set { _PostOnIgnoreAction = value; }
        }

        public bool ShowAgain
        {
            get { return _ShowAgain; }
            private set { _ShowAgain = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void UpdateTextWithOptimizationRatio()
        {
            // Restoring the template first puts the placeholder back, so a second assignment of
            // OptimizationResult still finds $SAVEPERCENT$ to replace.
            UpdateText();
            // The ratio is a fraction scaled to percent; for example 0.237 gives 23.7, which N0
            // formats as 24, so the label reads by 24 %.
            double optimizationRatio = 100 * OptimizationResult.OptimizationRatio;
            label1.BackColor = BackColor;
            label1.Text = label1.Text.Replace("$SAVEPERCENT$", optimizationRatio.ToString("N0"));
        }

        private void UpdateText()
        {
            label1.Text = "The recording filters can be optimized to minimize \r\n"
            + "the profiling (instrumentation- and execution-) overhead \r\n"
            + "by $SAVEPERCENT$ %.\r\n";
        }

        private void buttonOptimizeNow_Click(object sender, EventArgs e)
        {
            Utility.BeginWait(this);
            bool success = false;
            bool done = false;
            // The worker writes success before done, and done is set after the catch, so the wait
            // loop below ends whether the callback returned or threw.
            ThreadPool.QueueUserWorkItem((p) =>
            {
                try
                {
                    success = TryOptimizeRecordingFiltersAndRestart();
                }
                catch (Exception ex)
                { 
                    Trace.WriteLine(ex.ToString());
                }
                done = true;
            });
            // Pumps UI messages every 10 ms while the pool thread runs, so the panel stays
            // responsive; the buttons are disabled during this loop.
            buttonOptimizeNow.Enabled = false;
            buttonIgnore.Enabled = false;
            while (!done)
            {
                //wait until finished
                Thread.Sleep(10);
                Application.DoEvents();
            }
            Utility.EndWait(this);
            buttonOptimizeNow.Enabled = true;
            buttonIgnore.Enabled = true;

            // success stays false only when the worker threw, because
            // TryOptimizeRecordingFiltersAndRestart returns true on every path.
            if (success)
            {
                NoteDialogResult();
                Hide();

                // Runs after the panel is hidden and ShowAgain is recorded, so the callback can
                // read the user's choice.
                PostOnOKAction();
            }
            else
            {
                DialogResult dlgResult = MessageBox.Show(this, "Filter import failed.", "Error importing optimized filters", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool TryOptimizeRecordingFiltersAndRestart()
        {
            // Runs on the pool thread. No active session document, or a session not using the
            // instrumentation profiler, skips the callback yet still reports success.
            RtaSessionContent tp = DockPanel.ActiveDocument as RtaSessionContent;
            if (tp == null)
            {
                return true;
            }
            if (!tp.Options.UseInstrumentationProfiler)
            {
                return true;
            }

            OptimizeRecordingFilterFunction();
            return true;
        }

        private void buttonIgnore_Click(object sender, EventArgs e)
        {
            NoteDialogResult();
            Hide();

            // As on the OK path, ShowAgain is recorded and the panel hidden before the callback
            // runs.
            PostOnIgnoreAction();
        }

        private void NoteDialogResult()
        {
            // A checked box gives false, so a caller reading ShowAgain after either button can
            // suppress the hint.
            ShowAgain = !checkBoxDontShowAgin.Checked;
        }

        private void OptimizationHint_Load(object sender, EventArgs e)
        {

        }

        private void checkBoxDontShowAgin_CheckedChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Only the explicit-dispose path releases the designer component container before the
            // base cleanup.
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
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOptimizeNow = new System.Windows.Forms.Button();
            this.buttonIgnore = new System.Windows.Forms.Button();
            this.checkBoxDontShowAgin = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(118, 122);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(402, 60);
            this.label1.TabIndex = 0;
            this.label1.Text = "The recording filters can be optimized to minimize \r\nthe profiling (instrumentati" +
    "on- and execution-) overhead \r\nby $SAVEPERCENT$ %.\r\n";
            // 
            // buttonOptimizeNow
            // 
            this.buttonOptimizeNow.Location = new System.Drawing.Point(24, 312);
            this.buttonOptimizeNow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOptimizeNow.Name = "buttonOptimizeNow";
            this.buttonOptimizeNow.Size = new System.Drawing.Size(150, 43);
            this.buttonOptimizeNow.TabIndex = 1;
            this.buttonOptimizeNow.Text = "Optimize Now";
            this.buttonOptimizeNow.UseVisualStyleBackColor = true;
            this.buttonOptimizeNow.Click += new System.EventHandler(this.buttonOptimizeNow_Click);
            // 
            // buttonIgnore
            // 
            this.buttonIgnore.Location = new System.Drawing.Point(255, 312);
            this.buttonIgnore.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonIgnore.Name = "buttonIgnore";
            this.buttonIgnore.Size = new System.Drawing.Size(150, 43);
            this.buttonIgnore.TabIndex = 3;
            this.buttonIgnore.Text = "Ignore";
            this.buttonIgnore.UseVisualStyleBackColor = true;
            this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
            // 
            // checkBoxDontShowAgin
            // 
            this.checkBoxDontShowAgin.AutoSize = true;
            this.checkBoxDontShowAgin.Location = new System.Drawing.Point(69, 231);
            this.checkBoxDontShowAgin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxDontShowAgin.Name = "checkBoxDontShowAgin";
            this.checkBoxDontShowAgin.Size = new System.Drawing.Size(276, 24);
            this.checkBoxDontShowAgin.TabIndex = 4;
            this.checkBoxDontShowAgin.Text = "Don\'t show optimization hint again";
            this.checkBoxDontShowAgin.UseVisualStyleBackColor = true;
            this.checkBoxDontShowAgin.CheckedChanged += new System.EventHandler(this.checkBoxDontShowAgin_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(18, 14);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(356, 64);
            this.label3.TabIndex = 5;
            this.label3.Text = "Optimize Recording Filters \r\n for excecuted scenario";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Analysis.ImageResources.Icons_32x32_Warning;
            this.pictureBox1.Location = new System.Drawing.Point(54, 132);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(56, 69);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // OptimizationHint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Wheat;
            this.ClientSize = new System.Drawing.Size(649, 383);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxDontShowAgin);
            this.Controls.Add(this.buttonIgnore);
            this.Controls.Add(this.buttonOptimizeNow);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "OptimizationHint";
            this.Text = "OptimizationHint";
            this.Load += new System.EventHandler(this.OptimizationHint_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
