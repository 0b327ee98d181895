using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Call-stack pattern dialog: the call-stack builder over a function list, frame by frame;
    /// Selection is the pattern "{frame}{frame}...".
    /// </summary>
    public class FunctionCallstackBrowser : Form
    {
        private Button buttonOK;
        private Button buttonCancel;
        private TAControlLibrary.CallstackBuilderControl callstackBuilderControl;
        private string selection;

        public FunctionCallstackBrowser(FunctionList list)
        {
            InitializeComponent();
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            callstackBuilderControl.CellDoubleClick += (sender, e) => buttonOK_Click(null, null);
            callstackBuilderControl.FunctionList = list;
        }

        /// <summary>The pattern; setting it loads its frames into the builder.</summary>
        public string Selection
        {
            get { return selection; }
            set
            {
                selection = value;
                callstackBuilderControl.Selection = value;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                selection = callstackBuilderControl.Selection;
            base.OnClosing(e);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            selection = callstackBuilderControl.Selection;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            buttonOK = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new System.Drawing.Point(290, 331), Size = new System.Drawing.Size(75, 23), Text = "OK", TabIndex = 1 };
            buttonCancel = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new System.Drawing.Point(371, 331), Size = new System.Drawing.Size(75, 23), Text = "Cancel", TabIndex = 2, DialogResult = DialogResult.Cancel };
            callstackBuilderControl = new TAControlLibrary.CallstackBuilderControl { Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Location = new System.Drawing.Point(12, 3), Size = new System.Drawing.Size(434, 322), TabIndex = 0 };
            buttonOK.Click += buttonOK_Click;
            ClientSize = new System.Drawing.Size(458, 366);
            Controls.AddRange(new Control[] { callstackBuilderControl, buttonOK, buttonCancel });
            StartPosition = FormStartPosition.CenterParent;
            Text = "Call Stack";
        }
    }
}
