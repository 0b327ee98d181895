using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms
{
    /// <summary>
    /// Shows the call stack of a call tree node: the node and its callers, walking Parent up to the thread
    /// (written from the calls of CallTreeView, CallerCalleeView and CallHistoryView: ShowStack, ShowDialog).
    /// </summary>
    public class StackViewer : Form
    {
        private readonly ListBox listFrames = new ListBox();
        private readonly Button buttonCopy = new Button();
        private readonly Button buttonClose = new Button();

        public StackViewer()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(560, 360);
            listFrames.SetBounds(8, 8, 544, 312);
            listFrames.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listFrames.HorizontalScrollbar = true;
            listFrames.IntegralHeight = false;
            buttonCopy.SetBounds(396, 328, 75, 23);
            buttonClose.SetBounds(477, 328, 75, 23);
            buttonCopy.Anchor = buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.OK;
            buttonCopy.Click += (s, e) => CopyToClipboard();
            AcceptButton = CancelButton = buttonClose;
            Controls.AddRange(new Control[] { listFrames, buttonCopy, buttonClose });
        }

        /// <summary>The frames shown, innermost first.</summary>
        public IList<string> Frames
        {
            get
            {
                var frames = new List<string>();
                foreach (object item in listFrames.Items)
                    frames.Add((string)item);
                return frames;
            }
        }

        public void ShowStack(CallTreeNode node)
        {
            ShowStack(node, false);
        }

        /// <summary>
        /// Lists the node and its parents. With <paramref name="builtChain"/> the chain was built by the caller from a
        /// recorded stack and ends at an empty node, which is not a frame.
        /// </summary>
        public void ShowStack(CallTreeNode node, bool builtChain)
        {
            listFrames.BeginUpdate();
            listFrames.Items.Clear();
            for (CallTreeNode n = node; n != null; n = n.Parent)
            {
                if (builtChain && n.Parent == null && n.RawData.MethodId == 0)
                    break;
                string name = n.FullName;
                listFrames.Items.Add(string.IsNullOrEmpty(name) ? "0x" + n.RawData.MethodId.ToString("X") : name);
            }
            listFrames.EndUpdate();
        }

        private void CopyToClipboard()
        {
            var text = new StringBuilder();
            foreach (string frame in Frames)
                text.AppendLine(frame);
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }
    }
}
