/*
 * Dialog for choosing an optional lower and upper integer bound inside an absolute range. Each
 * bound's spin box is enabled by its check box, and an unchecked bound reads back as -1. A value
 * change in one box moves the other box's limit, so the upper value cannot drop below the lower
 * one. Set AbsoluteMinimum and AbsoluteMaximum first, since the Minimum and Maximum setters clamp
 * against them.
 */
using System;
using System.Windows.Forms;
using App.Resources;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser
{
	public class MinMaxBrowserForInteger : Form
	{
		private System.ComponentModel.IContainer components;
		private Label minLabel;
		private Label maxLabel;
		private CheckBox minCheckBox;
		private CheckBox maxCheckBox;
		private Button okButton;
		private Button cancelButton;
		private NumericUpDown minUpDown;
		private NumericUpDown maxUpDown;

		private long defaultAbsoluteMinimum = long.MinValue;
		private long defaultAbsoluteMaximum = long.MaxValue;

		public MinMaxBrowserForInteger()
		{
			InitializeComponent();
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
		}
		
		#region EVENT HANDLERS

		private void OnMinCheckedChanged(object sender, EventArgs e)
		{
			minUpDown.Enabled = minCheckBox.Checked;
			if (!minUpDown.Enabled)
			{
				// With no lower bound, the upper box may again go down to the absolute minimum.
				maxUpDown.Minimum = (long) AbsoluteMinimum;
			}
			else
			{
				DefineRespectiveMinMax(null, null);
			}
		}
		private void OnMaxCheckedChanged(object sender, EventArgs e)
		{
			maxUpDown.Enabled = maxCheckBox.Checked;
			if(!maxUpDown.Enabled)
			{
				minUpDown.Maximum = (long) AbsoluteMaximum; 
			}
			else
			{
				DefineRespectiveMaxMin(null, null);
			}
		}
		#endregion
		#region PROPERTIES
		public object Minimum
		{
			get
			{
				if (!minUpDown.Enabled) return -1;
				return Math.Max((long) AbsoluteMinimum, Convert.ToInt64(minUpDown.Value));
			}
			set
			{
				// The value must be a boxed long. Example with an absolute range of 0..100: 150
				// clamps to 100 and enables the box; -5 clamps to 0, which disables the box and
				// unchecks its check box.
				if ((long) value < (long) AbsoluteMinimum) value = AbsoluteMinimum;
				if ((long) value > (long) AbsoluteMaximum) value = AbsoluteMaximum;
				minUpDown.Value = (Decimal)(long) value;
				if (minUpDown.Value <= (long) AbsoluteMinimum)
				{
					minUpDown.Enabled = false;
				}
				else
				{
					minUpDown.Enabled = true;
				}
				// Setting the check box fires OnMinCheckedChanged only when its state actually
				// changes.
				minCheckBox.Checked = minUpDown.Enabled;
			}
		}

		public object Maximum
		{
			get
			{
				if (!maxUpDown.Enabled) return -1;
				return Math.Min((long) AbsoluteMaximum, Convert.ToInt64(maxUpDown.Value));
			}
			set
			{
				if ((long) value > (long) AbsoluteMaximum) value = AbsoluteMaximum;
				if ((long) value < (long) AbsoluteMinimum) value = AbsoluteMinimum;
				maxUpDown.Value = (Decimal)(long) value;
				if (maxUpDown.Value >= (long) AbsoluteMaximum)
				{
					maxUpDown.Enabled = false;
				}
				else
				{
					maxUpDown.Enabled = true;
				}
				maxCheckBox.Checked = maxUpDown.Enabled;
			}
		}

		public object AbsoluteMinimum
		{
			get { return defaultAbsoluteMinimum;  }
			set {
				defaultAbsoluteMinimum = (long) value;
				minUpDown.Minimum = defaultAbsoluteMinimum;
				maxUpDown.Minimum = defaultAbsoluteMinimum;
			}
		}

		public object AbsoluteMaximum
		{
			get { return defaultAbsoluteMaximum; }
			set {
				defaultAbsoluteMaximum = (long) value;
				minUpDown.Maximum = defaultAbsoluteMaximum;
				maxUpDown.Maximum = defaultAbsoluteMaximum;
			}
		}

		private void DefineRespectiveMinMax(object sender, EventArgs e)
		{
			if (maxUpDown.Enabled)
			{
				// Raises the upper box's floor to the lower value, capped by the upper box's own
				// Maximum; for example, a lower value of 30 with an upper range up to 100 gives a
				// floor of 30.
				maxUpDown.Minimum = Math.Min(maxUpDown.Maximum, minUpDown.Value);
			}
		}

		private void DefineRespectiveMaxMin(object sender, EventArgs e)
		{
			if (minUpDown.Enabled)
			{
				minUpDown.Maximum = Math.Max(minUpDown.Minimum, maxUpDown.Value);
			}
		}
		#endregion

		private void OnOK(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires each check box to enable its spin box, and each spin box's ValueChanged to the
		/// handler that adjusts the other box's limit.
		/// </summary>
		private void InitializeComponent()
		{
			this.minLabel = new Label();
			this.maxLabel = new Label();
			this.minCheckBox = new CheckBox();
			this.maxCheckBox = new CheckBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.minUpDown = new NumericUpDown();
			this.maxUpDown = new NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.minUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maxUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// minLabel
			// 
			this.minLabel.AutoSize = true;
			this.minLabel.Location = new System.Drawing.Point(12, 21);
			this.minLabel.Name = StringTable.GetString(5590);
			this.minLabel.Size = new System.Drawing.Size(51, 13);
			this.minLabel.TabIndex = 1;
			this.minLabel.Text = StringTable.GetString(13076);
			// 
			// maxLabel
			// 
			this.maxLabel.AutoSize = true;
			this.maxLabel.Location = new System.Drawing.Point(12, 57);
			this.maxLabel.Name = StringTable.GetString(1511);
			this.maxLabel.Size = new System.Drawing.Size(54, 13);
			this.maxLabel.TabIndex = 2;
			this.maxLabel.Text = StringTable.GetString(13093);
			// 
			// minCheckBox
			// 
			this.minCheckBox.AutoSize = true;
			this.minCheckBox.Location = new System.Drawing.Point(252, 21);
			this.minCheckBox.Name = StringTable.GetString(12125);
			this.minCheckBox.Size = new System.Drawing.Size(65, 17);
			this.minCheckBox.TabIndex = 3;
			this.minCheckBox.Text = StringTable.GetString(12164);
			this.minCheckBox.UseVisualStyleBackColor = true;
			this.minCheckBox.CheckedChanged += new EventHandler(this.OnMinCheckedChanged);
			// 
			// maxCheckBox
			// 
			this.maxCheckBox.AutoSize = true;
			this.maxCheckBox.Location = new System.Drawing.Point(252, 57);
			this.maxCheckBox.Name = StringTable.GetString(12179);
			this.maxCheckBox.Size = new System.Drawing.Size(65, 17);
			this.maxCheckBox.TabIndex = 5;
			this.maxCheckBox.Text = StringTable.GetString(12164);
			this.maxCheckBox.UseVisualStyleBackColor = true;
			this.maxCheckBox.CheckedChanged += new EventHandler(this.OnMaxCheckedChanged);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(151, 105);
			this.okButton.Name = StringTable.GetString(10784);
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = StringTable.GetString(10801);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OnOK);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(242, 105);
			this.cancelButton.Name = StringTable.GetString(10806);
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = StringTable.GetString(10831);
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// minUpDown
			// 
			this.minUpDown.Location = new System.Drawing.Point(79, 18);
			this.minUpDown.Name = StringTable.GetString(12218);
			this.minUpDown.Size = new System.Drawing.Size(120, 20);
			this.minUpDown.TabIndex = 8;
			this.minUpDown.ValueChanged += new EventHandler(this.DefineRespectiveMinMax);
			// 
			// maxUpDown
			// 
			this.maxUpDown.Location = new System.Drawing.Point(79, 54);
			this.maxUpDown.Name = StringTable.GetString(12253);
			this.maxUpDown.Size = new System.Drawing.Size(120, 20);
			this.maxUpDown.TabIndex = 9;
			this.maxUpDown.ValueChanged += new EventHandler(this.DefineRespectiveMaxMin);
			// 
			// MinMaxBrowserForInteger
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(331, 141);
			this.Controls.Add(this.maxUpDown);
			this.Controls.Add(this.minUpDown);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.maxCheckBox);
			this.Controls.Add(this.minCheckBox);
			this.Controls.Add(this.maxLabel);
			this.Controls.Add(this.minLabel);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = StringTable.GetString(13236);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = StringTable.GetString(12341);
			((System.ComponentModel.ISupportInitialize)(this.minUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maxUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
