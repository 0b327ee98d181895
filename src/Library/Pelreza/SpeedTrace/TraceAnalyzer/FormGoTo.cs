/*
 * A modal dialog for choosing a byte position. It shows positions counted from 1, while callers
 * pass and receive zero-based indices. Callers set the maximum and the default before showing it,
 * then read the result after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public class FormGoTo : Form
	{
		private Label _label;
		private Button _cancelButton;
		private Button _okButton;
		private NumericUpDown _valueNumericUpDown;
		private Label _hintLabel;
		private Panel _topPanel;
		private FlowLayoutPanel _buttonLayoutPanel;
		private Container components;
		
		public FormGoTo()	{
			InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)	{
			if (disposing)	{
				if (components != null)	{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGoTo));
			this._label = new System.Windows.Forms.Label();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._valueNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._hintLabel = new System.Windows.Forms.Label();
			this._topPanel = new System.Windows.Forms.Panel();
			this._buttonLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this._valueNumericUpDown)).BeginInit();
			this._buttonLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _label
			// 
			resources.ApplyResources(this._label, "_label");
			this._label.Name = "_label";
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// _okButton
			// 
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// _valueNumericUpDown
			// 
			resources.ApplyResources(this._valueNumericUpDown, "_valueNumericUpDown");
			this._valueNumericUpDown.Minimum = new decimal(new int[] {
									1,
									0,
									0,
									0});
			this._valueNumericUpDown.Name = "_valueNumericUpDown";
			this._valueNumericUpDown.Value = new decimal(new int[] {
									1,
									0,
									0,
									0});
			// 
			// _hintLabel
			// 
			this._hintLabel.ForeColor = System.Drawing.Color.Blue;
			resources.ApplyResources(this._hintLabel, "_hintLabel");
			this._hintLabel.Name = "_hintLabel";
			// 
			// _topPanel
			// 
			resources.ApplyResources(this._topPanel, "_topPanel");
			this._topPanel.BackColor = System.Drawing.Color.LightGray;
			this._topPanel.Name = "_topPanel";
			// 
			// _buttonLayoutPanel
			// 
			resources.ApplyResources(this._buttonLayoutPanel, "_buttonLayoutPanel");
			this._buttonLayoutPanel.Controls.Add(this._cancelButton);
			this._buttonLayoutPanel.Controls.Add(this._okButton);
			this._buttonLayoutPanel.Name = "_buttonLayoutPanel";
			// 
			// FormGoTo
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._buttonLayoutPanel);
			this.Controls.Add(this._topPanel);
			this.Controls.Add(this._hintLabel);
			this.Controls.Add(this._valueNumericUpDown);
			this.Controls.Add(this._label);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGoTo";
			this.ShowInTaskbar = false;
			this.Activated += new System.EventHandler(this.FormGoToActivated);
			((System.ComponentModel.ISupportInitialize)(this._valueNumericUpDown)).EndInit();
			this._buttonLayoutPanel.ResumeLayout(false);
			this._buttonLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		
		public void SetDefaultValue(long byteIndex)	{
			// Adds 1, so index 0 shows as 1. NumericUpDown rejects values outside
			// Minimum..Maximum, so set the maximum first.
			this._valueNumericUpDown.Value = (byteIndex + 1);
		}
		
		public void SetMaxByteIndex(long maxByteIndex) {
			this._valueNumericUpDown.Maximum = (maxByteIndex + 1);
		}

		public long GetByteIndex() {
			// Undoes the display offset: an entered 1 returns index 0.
			return Convert.ToInt64(this._valueNumericUpDown.Value) - 1;
		}

		private void FormGoToActivated(object sender, EventArgs e)
		{
			this._valueNumericUpDown.Focus();
			// Selects the whole shown number so that typing replaces it.
			this._valueNumericUpDown.Select(0, this._valueNumericUpDown.Value.ToString().Length);
		}
		
		void OkButtonClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		
		void CancelButtonClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
