/*
 * Modal dialog that wraps a FunctionBrowserControl to let the user pick a function from a
 * FunctionList. OK, a cell double-click and any close all copy the control's Selection into the
 * Selection property. Cancel also passes through OnClosing, so callers must check DialogResult
 * rather than Selection alone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Function dialog
    /// </summary>
    public class FunctionBrowser : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components;
        private TAControlLibrary.FunctionBrowserControl functionBrowserControl;

        /// <summary>
        /// Last copy of the control's selection. It is null until the dialog closes or OK runs.
        /// </summary>
        private String selection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">Function list</param>
        public FunctionBrowser(FunctionList list)
            : base()
        {
            InitializeComponent();

            // If hooking the event or assigning the list throws, the exception is swallowed and
            // the dialog still opens.
            try
            {
                functionBrowserControl.CellDoubleClick += new EventHandler(functionExplorer_CellDoubleClick);
                functionBrowserControl.FunctionList = list;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selection
        /// </summary>
        public String Selection
        {
            get
            {
                return selection;
            }
        }

        /// <summary>
        /// A double-click behaves exactly like pressing OK.
        /// </summary>
        void functionExplorer_CellDoubleClick(object sender, EventArgs e)
        {
            buttonOK_Click(null, null);
        }
        
        /// <summary>
        /// Form closing
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs on every close, including Cancel and the title-bar close, so selection is
            // refreshed then too.
            selection = functionBrowserControl.Selection;
            base.OnClosing(e);
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            selection = functionBrowserControl.Selection;
            // DialogResult is set before Close so that ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void FunctionBrowser_Load(object sender, System.EventArgs e)
        {

        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Closing still triggers OnClosing, which overwrites selection even on Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonUnfilterFunctions_Click(object sender, System.EventArgs e)
        {
            // Acts the same as OK.
            buttonOK_Click(null, null);
        }

        /// <summary>
        /// Clean up
        /// </summary>
        /// <param name="disposing">Clean up?</param>
        protected override void Dispose( bool disposing )
        {
            // The designer's components are disposed only on an explicit Dispose, not from a
            // finalizer.
            if( disposing )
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
        /// Initialize designer
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.functionBrowserControl = new TAControlLibrary.FunctionBrowserControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(420, 421);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(514, 421);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // functionBrowserControl
            // 
            this.functionBrowserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.functionBrowserControl.Location = new System.Drawing.Point(12, 3);
            this.functionBrowserControl.Name = "functionBrowserControl";
            this.functionBrowserControl.Size = new System.Drawing.Size(595, 398);
            this.functionBrowserControl.TabIndex = 8;
            // 
            // FunctionBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 454);
            this.Controls.Add(this.functionBrowserControl);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "FunctionBrowser";
            this.Text = "Function Browser";
            this.Load += new System.EventHandler(this.FunctionBrowser_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
