using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms
{
    /// <summary>
    /// The what-if dialog: how much faster a method would be, kept as a rule (method and the share
    /// of its own time that would remain), and what the trace's total time would then be.
    /// </summary>
    public class SimulateMethodOptimization : Form
    {
        private static readonly Dictionary<uint, double> rules = new Dictionary<uint, double>();
        private readonly CallTreeNode node;
        private readonly AnalyzedData data;
        private readonly NumericUpDown speedUp = new NumericUpDown { Minimum = 0, Maximum = 100, Value = 50, Dock = DockStyle.Top };
        private readonly Label result = new Label { Dock = DockStyle.Fill, AutoSize = false };
        private readonly TextBox callStack = new TextBox { Dock = DockStyle.Top, ReadOnly = true };

        public SimulateMethodOptimization(CallTreeNode node, AnalyzedData data)
        {
            this.node = node;
            this.data = data;
            Text = node?.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 120);
            Button ok = new Button { DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Name = "okButton" };
            AcceptButton = ok;
            speedUp.ValueChanged += (sender, e) => ShowResult();
            Controls.Add(result);
            Controls.Add(speedUp);
            Controls.Add(callStack);
            Controls.Add(ok);
            ShowResult();
        }

        /// <summary>
        /// The call stack pattern the rule is for ("*/caller/method" and the like), which the callers/callees view
        /// preselects from its selected row; shown above the percentage.
        /// </summary>
        public string PreSelectedCallStack
        {
            get { return callStack.Text; }
            set { callStack.Text = value ?? ""; }
        }

        /// <summary>True once a rule was made.</summary>
        public static bool HasRules()
        {
            return rules.Count > 0;
        }

        /// <summary>The share of the method's own time that its rule leaves (1 without a rule).</summary>
        public static double RemainingShare(uint methodId)
        {
            double share;
            return rules.TryGetValue(methodId, out share) ? share : 1.0;
        }

        /// <summary>The trace's total time with the method's own time cut by the chosen percentage.</summary>
        private long SimulatedTotal()
        {
            if (node == null || data?.CallTree == null)
                return 0;
            long total = data.CallTree.RawData.MethodTime_Value;
            long own = 0;
            foreach (CallTreeNode function in data.FunctionsAllThreads?.Children ?? new CallTreeNode[0])
                if (function.RawData.MethodId == node.RawData.MethodId)
                    own += function.RawData.OwnTime_Value;
            return total - (long)(own * (double)speedUp.Value / 100.0);
        }

        private void ShowResult()
        {
            long clock = data?.TraceProfilerInfo == null ? 0 : data.TraceProfilerInfo.ourClockSpeedLong;
            result.Text = FormMain.GetTimeSpanValueByTicks(SimulatedTotal(), clock, 0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && node != null)
                rules[node.RawData.MethodId] = 1.0 - (double)speedUp.Value / 100.0;
            base.OnFormClosed(e);
        }
    }
}
