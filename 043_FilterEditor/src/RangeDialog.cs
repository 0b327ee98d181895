/*
 * Lets the user pick an optional lower and upper bound that lie between MinimumBound and
 * MaximumBound. Each bound has a check box that enables its spinner. While a spinner is enabled,
 * the other spinner's value-changed handler narrows its limit, so the lower bound cannot pass the
 * upper one. Set the bounds before LowerValue and UpperValue, because those setters clamp against
 * the current bounds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FilterEditor
{
	public class RangeDialog : Form
	{
		private IContainer components = null;
		private Label leftLabel;
		private Label rightLabel;
		private CheckBox leftCheckBox;
		private CheckBox rightCheckBox;
		private Button resizeOkButton;
		private Button resizeCancelButton;
		private NumericUpDown leftValue;
		private NumericUpDown rightValue;
		private Label leftDisplay;
		private Label rightDisplay;

		/// <summary>
		/// The scale is matched exactly, so 0.001 shows "Milliseconds" and any value that is not
		/// matched falls back to "Seconds".
		/// </summary>
		public RangeDialog(double currentScale)
		{
			InitializeComponent();
			AcceptButton = resizeOkButton;
			CancelButton = resizeCancelButton;

            string unitString = "";
            // Check to understand what the current unit is.
            // We currently assume a second only system.
            if (currentScale == 1)
            {
                unitString = "Seconds";
            }
            else if (currentScale == 0.001)
            {
                unitString = "Milliseconds";

            }
            else if (currentScale == 0.000001)
            {
                unitString = "Microseconds";
            }
            else if (currentScale == 0.000000001)
            {
                unitString = "Nanoseconds";
            }
            else
            {
                unitString = "Seconds";
            }

			leftDisplay.Text = rightDisplay.Text = unitString;
		}
		
		/// <summary>
		/// Unchecking resets the upper spinner's floor to MinimumBound. Checking reruns the upper
		/// handler, so the lower spinner's ceiling follows the current upper value.
		/// </summary>
		private void leftCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			leftValue.Enabled = leftCheckBox.Checked;
			if (!leftValue.Enabled)
			{
				rightValue.Minimum = Convert.ToDecimal(MinimumBound);
			} 
			else
			{
				rightValue_ValueChanged(null, null);
			}
		}

		/// <summary>
		/// Mirrors the lower check box: unchecking restores the lower ceiling to MaximumBound, and
		/// checking reapplies the upper spinner's floor.
		/// </summary>
		private void rightCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			rightValue.Enabled = rightCheckBox.Checked;
			if (!rightValue.Enabled)
			{
				leftValue.Maximum = Convert.ToDecimal(MaximumBound);
			}
			else
			{
				leftValue_ValueChanged(null, null);
			}
		}

		public object LowerValue
		{
			get
			{
				if (!leftValue.Enabled)
				{
					return -1;
				}
				else
				{
					// Keeps the decimal places shown in the spinner when comparing; a disabled
					// bound reads as -1.
					return (object)Math.Max((double)MinimumBound, Convert.ToDouble(leftValue.Value));
				}
			}
			set
			{
				// The value is clamped first. A result at or below MinimumBound disables the
				// spinner, so with MinimumBound 0, setting 0 or -5 leaves no lower bound. Updating
				// the check box last can fire its CheckedChanged handler.
				if ((double)value < (double)MinimumBound)
				{
					value= MinimumBound;
				}
				if ((double)value > (double)MaximumBound)
				{
					value= MaximumBound;
				}

				leftValue.Value = Convert.ToDecimal(value);

				if (Convert.ToDouble(leftValue.Value) <= (double)MinimumBound)
				{
					leftValue.Enabled = false;
				}
				else
				{
					leftValue.Enabled = true;
				}

				leftCheckBox.Checked = leftValue.Enabled;
			}
		}

		public object UpperValue
		{
			get
			{
				if (!rightValue.Enabled)
				{
					return -1;
				}
				else
				{
					// Keeps the spinner's decimal places and caps it at MaximumBound; a disabled
					// bound reads as -1.
					return (object)Math.Min((double)MaximumBound, Convert.ToDouble(rightValue.Value));
				}
			}
			set
			{
				// A result at or above MaximumBound disables the upper spinner, which then reads
				// as no upper bound.
				if ((double)value > (double)MaximumBound)
				{
					value= MaximumBound;
				}
				if ((double)value < (double)MinimumBound)
				{
					value= MinimumBound;
				}

				rightValue.Value = Convert.ToDecimal(value);
				
				if (Convert.ToDouble(rightValue.Value) >= (double)MaximumBound)
				{
					rightValue.Enabled = false;
				}
				else
				{
					rightValue.Enabled = true;
				}

				rightCheckBox.Checked = rightValue.Enabled;
			}
		}

		private double m_minValue = 0.0;

		public object MinimumBound
		{
			get
			{
				return m_minValue;
			}
			// Both spinners get the same floor. This overwrites any narrower floor that
			// leftValue_ValueChanged set earlier.
			set
			{
				m_minValue = (double)value;
				leftValue.Minimum = Convert.ToDecimal(m_minValue);
				rightValue.Minimum = Convert.ToDecimal(m_minValue);
			}
		}

		private double m_maxValue = double.MaxValue;

		public object MaximumBound
		{
			get
			{
				return m_maxValue;
			}
			// Both spinners get the same ceiling. This replaces any ceiling that
			// rightValue_ValueChanged narrowed.
			set
			{
				m_maxValue = (double)value;
				leftValue.Maximum = Convert.ToDecimal(m_maxValue);
				rightValue.Maximum = Convert.ToDecimal(m_maxValue);
			}
		}

		/// <summary>
		/// Raises the upper floor to the lower value, capped at the upper maximum so Minimum never
		/// exceeds Maximum. For example, lower 2.5 with an upper maximum of 10 makes the upper
		/// floor 2.5.
		/// </summary>
		private void leftValue_ValueChanged(object sender, System.EventArgs e)
		{
			if (rightValue.Enabled)
			{
				rightValue.Minimum = Math.Min(rightValue.Maximum, leftValue.Value);
			}
		}

		/// <summary>
		/// Lowers the lower ceiling to the upper value, but never below the lower spinner's own
		/// floor.
		/// </summary>
		private void rightValue_ValueChanged(object sender, System.EventArgs e)
		{
			if (leftValue.Enabled)
			{
				leftValue.Maximum = Math.Max(leftValue.Minimum, rightValue.Value);
			}
		}

		private void resizeOkButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.leftLabel = new Label();
			this.rightLabel = new Label();
			this.leftCheckBox = new CheckBox();
			this.rightCheckBox = new CheckBox();
			this.resizeOkButton = new Button();
			this.resizeCancelButton = new Button();
			this.leftValue = new NumericUpDown();
			this.rightValue = new NumericUpDown();
			this.leftDisplay = new Label();
			this.rightDisplay = new Label();
			((ISupportInitialize)(this.leftValue)).BeginInit();
			((ISupportInitialize)(this.rightValue)).BeginInit();
			this.SuspendLayout();
			// 
			// leftLabel
			// 
			this.leftLabel.AutoSize = true;
			this.leftLabel.Location = new Point(12, 19);
			this.leftLabel.Name = StringPool.ReadString(5835);
			this.leftLabel.Size = new Size(51, 13);
			this.leftLabel.TabIndex = 1;
			this.leftLabel.Text = StringPool.ReadString(14273);
			// 
			// rightLabel
			// 
			this.rightLabel.AutoSize = true;
			this.rightLabel.Location = new Point(12, 65);
			this.rightLabel.Name = StringPool.ReadString(1943);
			this.rightLabel.Size = new Size(54, 13);
			this.rightLabel.TabIndex = 2;
			this.rightLabel.Text = StringPool.ReadString(14290);
			// 
			// leftCheckBox
			// 
			this.leftCheckBox.AutoSize = true;
			this.leftCheckBox.Location = new Point(265, 20);
			this.leftCheckBox.Name = StringPool.ReadString(13322);
			this.leftCheckBox.Size = new Size(65, 17);
			this.leftCheckBox.TabIndex = 3;
			this.leftCheckBox.Text = StringPool.ReadString(13361);
			this.leftCheckBox.UseVisualStyleBackColor = true;
			this.leftCheckBox.CheckedChanged += new EventHandler(this.leftCheckBox_CheckedChanged);
			// 
			// rightCheckBox
			// 
			this.rightCheckBox.AutoSize = true;
			this.rightCheckBox.Location = new Point(265, 67);
			this.rightCheckBox.Name = StringPool.ReadString(13376);
			this.rightCheckBox.Size = new Size(65, 17);
			this.rightCheckBox.TabIndex = 5;
			this.rightCheckBox.Text = StringPool.ReadString(13361);
			this.rightCheckBox.UseVisualStyleBackColor = true;
			this.rightCheckBox.CheckedChanged += new EventHandler(this.rightCheckBox_CheckedChanged);
			// 
			// resizeOkButton
			// 
			this.resizeOkButton.Location = new Point(162, 112);
			this.resizeOkButton.Name = StringPool.ReadString(11981);
			this.resizeOkButton.Size = new Size(75, 23);
			this.resizeOkButton.TabIndex = 6;
			this.resizeOkButton.Text = StringPool.ReadString(11998);
			this.resizeOkButton.UseVisualStyleBackColor = true;
			this.resizeOkButton.Click += new EventHandler(this.resizeOkButton_Click);
			// 
			// resizeCancelButton
			// 
			this.resizeCancelButton.Location = new Point(255, 112);
			this.resizeCancelButton.Name = StringPool.ReadString(12003);
			this.resizeCancelButton.Size = new Size(75, 23);
			this.resizeCancelButton.TabIndex = 7;
			this.resizeCancelButton.Text = StringPool.ReadString(12028);
			this.resizeCancelButton.UseVisualStyleBackColor = true;
			// 
			// leftValue
			// 
			this.leftValue.DecimalPlaces = 3;
			this.leftValue.Enabled = false;
			this.leftValue.Location = new Point(79, 16);
			this.leftValue.Name = StringPool.ReadString(13415);
			this.leftValue.Size = new Size(120, 20);
			this.leftValue.TabIndex = 8;
			this.leftValue.ValueChanged += new EventHandler(this.leftValue_ValueChanged);
			// 
			// rightValue
			// 
			this.rightValue.DecimalPlaces = 3;
			this.rightValue.Enabled = false;
			this.rightValue.Location = new Point(79, 63);
			this.rightValue.Name = StringPool.ReadString(13450);
			this.rightValue.Size = new Size(120, 20);
			this.rightValue.TabIndex = 9;
			this.rightValue.ValueChanged += new EventHandler(this.rightValue_ValueChanged);
			// 
			// leftDisplay
			// 
			this.leftDisplay.AutoSize = true;
			this.leftDisplay.Location = new Point(205, 19);
			this.leftDisplay.Name = StringPool.ReadString(14307);
			this.leftDisplay.Size = new Size(14, 13);
			this.leftDisplay.TabIndex = 10;
			this.leftDisplay.Text = StringPool.ReadString(14334);
			// 
			// rightDisplay
			// 
			this.rightDisplay.AutoSize = true;
			this.rightDisplay.Location = new Point(205, 67);
			this.rightDisplay.Name = StringPool.ReadString(14337);
			this.rightDisplay.Size = new Size(14, 13);
			this.rightDisplay.TabIndex = 11;
			this.rightDisplay.Text = StringPool.ReadString(14334);
			// 
			// RangeDialog
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(334, 146);
			this.Controls.Add(this.rightDisplay);
			this.Controls.Add(this.leftDisplay);
			this.Controls.Add(this.rightValue);
			this.Controls.Add(this.leftValue);
			this.Controls.Add(this.resizeCancelButton);
			this.Controls.Add(this.resizeOkButton);
			this.Controls.Add(this.rightCheckBox);
			this.Controls.Add(this.leftCheckBox);
			this.Controls.Add(this.rightLabel);
			this.Controls.Add(this.leftLabel);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = StringPool.ReadString(14364);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = StringPool.ReadString(13538);
			((ISupportInitialize)(this.leftValue)).EndInit();
			((ISupportInitialize)(this.rightValue)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
