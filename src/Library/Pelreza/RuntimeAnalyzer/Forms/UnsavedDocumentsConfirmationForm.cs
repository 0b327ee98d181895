/*
 * Modal prompt that lists unsaved snapshots and returns the choice as a DialogResult: Save gives
 * Yes, Drop gives No, and Cancel or Escape gives Cancel, while Enter triggers Save. The text box
 * only displays the list, and its caret is hidden through the Win32 HideCaret call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public class UnsavedDocumentsConfirmationForm: Form
    {
        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private Label label1;
        private Button buttonSave;
        private Button buttonDrop;
        private Button buttonCancel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="documentsToSave">Text listing the snapshots that are not saved yet.</param>
        public UnsavedDocumentsConfirmationForm(String documentsToSave = null)
        {
            InitializeComponent();
            // The list is display-only: disabled, read-only and showing an arrow cursor, and each
            // focus event hides the caret again.
            textBox1.Enabled = false;
            textBox1.ForeColor = System.Drawing.Color.Black;
            textBox1.ReadOnly = true;
            textBox1.GotFocus += HideTextBoxCaret;
            textBox1.Cursor = Cursors.Arrow;
            // A null argument leaves the box empty.
            textBox1.Text = documentsToSave;
            Icon = null;
        }

        /// <summary>
        /// Hides the caret as soon as the window handle exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs once the handle exists, since HideCaret needs a window handle. The call passes
            // the form's handle, and its return value is not used.
            bool ret = HideCaret(Handle);
        }

        private void HideTextBoxCaret(object sender, EventArgs e)
        {
            bool ret = HideCaret(Handle);
        }

        private void ButtonSaveClick(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it with that result.
            DialogResult = DialogResult.Yes;
        }

        private void ButtonDropClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDrop = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Location = new System.Drawing.Point(12, 43);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(447, 214);
            this.textBox1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(151, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Save the following snapshots?";
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(184, 263);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(82, 28);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.ButtonSaveClick);
            // 
            // buttonDrop
            // 
            this.buttonDrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDrop.Location = new System.Drawing.Point(280, 263);
            this.buttonDrop.Name = "buttonDrop";
            this.buttonDrop.Size = new System.Drawing.Size(82, 28);
            this.buttonDrop.TabIndex = 3;
            this.buttonDrop.Text = "Drop";
            this.buttonDrop.UseVisualStyleBackColor = true;
            this.buttonDrop.Click += new System.EventHandler(this.ButtonDropClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(375, 263);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(82, 28);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // UnsavedDocumentsConfirmationForm
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(469, 320);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDrop);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Name = "UnsavedDocumentsConfirmationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = ".NET Runtime Analyzer 7.0";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion    
    }
}
