/*
 * A modal dialog that edits an optional percent range. Each end is switched on by its check box
 * and entered in a NumericUpDown. Callers set MinimumLimit and MaximumLimit, then set
 * MinimumPercent and MaximumPercent as fractions, show the form, and read the percents back,
 * getting -1 for an end that was left off. The ValueChanged and CheckedChanged handlers keep the
 * two spinners from crossing: an enabled lower spinner raises the upper spinner's floor, and an
 * enabled upper spinner lowers the lower spinner's ceiling.
 */
namespace FilterEditor
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	public class PercentRangeDialog : Form
	{
		/// <summary>
		/// Backs MinimumLimit. maximumLimit further down backs MaximumLimit, and both also bound
		/// the two spinners.
		/// </summary>
		private double minimumLimit = 0;
		private IContainer components;
		private Label minimumLabel;
		private Label maximumLabel;
		private CheckBox minimumCheckBox;
		private CheckBox maximumCheckBox;
		private Button okButton;
		private Button cancelButton;
		private NumericUpDown minimumUpDown;
		private NumericUpDown maximumUpDown;

		public PercentRangeDialog()
		{
			InitializeComponent();

			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;

			MinimumLimit = 0;
			MaximumLimit = 100;

			minimumUpDown.Minimum = maximumUpDown.Minimum = Convert.ToDecimal(minimumLimit);
			minimumUpDown.Maximum = maximumUpDown.Maximum = Convert.ToDecimal(maximumLimit);
		}

		private void MinimumCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			minimumUpDown.Enabled = minimumCheckBox.Checked;
			// Unchecking the lower end lets the upper spinner go down to the full lower limit
			// again. Checking it makes the current lower value the upper spinner's floor once
			// more.
			if (!minimumUpDown.Enabled)
			{
				maximumUpDown.Minimum = Convert.ToDecimal(MinimumLimit);
			}
			else
			{
				MinimumUpDown_ValueChanged(null, null);
			}
		}

		private void MaximumCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			maximumUpDown.Enabled = maximumCheckBox.Checked;
			if (!maximumUpDown.Enabled)
			{
				minimumUpDown.Maximum = Convert.ToDecimal(MaximumLimit);
			}
			else
			{
				MaximumUpDown_ValueChanged(null, null);
			}
		}

		/// <summary>
		/// Gets the lower percentage of the range, or -1 when it is not set; sets it from a fraction.
		/// </summary>
		public object MinimumPercent
		{
			get
			{
				// -1 marks an end that is off. Math.Max keeps any other result at or above
				// MinimumLimit.
				if(
                    ! minimumUpDown.Enabled
                  ) return -1;
				return Math.Max(
					Convert.ToDouble(MinimumLimit)
					, Convert.ToDouble(minimumUpDown.Value)
					 );
			}
			set
			{
				// The input is a fraction, so 0.25 becomes 25. It is clamped into the limits
				// first, because NumericUpDown.Value throws on values outside its range.
				double percent = Convert.ToDouble(value) * 100;
				if (percent < Convert.ToDouble(MinimumLimit)) percent = Convert.ToDouble(MinimumLimit);
				if (percent > Convert.ToDouble(MaximumLimit)) percent = Convert.ToDouble(MaximumLimit);
				minimumUpDown.Value = Convert.ToDecimal(percent);
				// A value at the lower limit counts as no lower bound, so that end is switched
				// off. With limits 0..100, a fraction of 0 or less leaves the box cleared.
				if (Convert.ToDouble(minimumUpDown.Value) <= Convert.ToDouble(MinimumLimit))
					minimumUpDown.Enabled = false;

				else
					minimumUpDown.Enabled = true;

				// When this changes the box's state, MinimumCheckBox_CheckedChanged runs and
				// updates the upper spinner's floor.
				minimumCheckBox.Checked = minimumUpDown.Enabled;
			}
		}

		/// <summary>
		/// Gets the upper percentage of the range, or -1 when it is not set; sets it from a fraction.
		/// </summary>
		public object MaximumPercent
		{
			get
			{
                if (
                    !maximumUpDown.Enabled
                  ) return -1;
				return Math.Min(
					Convert.ToDouble(MaximumLimit)
					, Convert.ToDouble(maximumUpDown.Value)
					);
			}
			set
			{
				double percent = Convert.ToDouble(value) * 100;
				if (Convert.ToDouble(percent) > Convert.ToDouble(MaximumLimit)) percent = Convert.ToDouble(MaximumLimit);
				if (Convert.ToDouble(percent) < Convert.ToDouble(MinimumLimit)) percent = Convert.ToDouble(MinimumLimit);
				maximumUpDown.Value = Convert.ToDecimal(percent);
				// A value at or above the upper limit counts as no upper bound. With a limit of
				// 100, a fraction of 1.0 gives 100 and clears the box.
				if (Convert.ToDouble(maximumUpDown.Value) >= Convert.ToDouble(MaximumLimit))
					maximumUpDown.Enabled = false;
				else
					maximumUpDown.Enabled = true;

				maximumCheckBox.Checked = maximumUpDown.Enabled;
			}
		}

		/// <summary>
		/// Gets or sets the lower bound of the percent range.
		/// </summary>
		public object MinimumLimit
		{
			get
			{
				return minimumLimit;
			}
			set
			{
				double limit = Convert.ToDouble(value);
				// -1 means no limit was given, so the current limit and the spinners stay as they
				// are.
				if (limit == -1) return;
				minimumLimit = limit;
				minimumUpDown.Minimum = Convert.ToDecimal(minimumLimit);
				maximumUpDown.Minimum = Convert.ToDecimal(minimumLimit);
			}
		}
		private double maximumLimit = 100;
		/// <summary>
		/// Gets or sets the upper bound of the percent range.
		/// </summary>
		public object MaximumLimit
		{
			get
			{
				return maximumLimit;
			}
			set
			{
				double limit = Convert.ToDouble(value);
				if (limit == -1) return;
				maximumLimit = Convert.ToDouble(limit);
				minimumUpDown.Maximum = Convert.ToDecimal(maximumLimit);
				maximumUpDown.Maximum = Convert.ToDecimal(maximumLimit);
			}
		}
		private void MinimumUpDown_ValueChanged(object sender, EventArgs e)
		{
			// The floor is capped at the upper spinner's Maximum. With a lower value of 40 and an
			// upper range of 0..100, the upper spinner can no longer go below 40.
			if (maximumUpDown.Enabled)
				maximumUpDown.Minimum = Math.Min(maximumUpDown.Maximum,
                    minimumUpDown.Value);
		}

		private void MaximumUpDown_ValueChanged(object sender, EventArgs e)
		{
			// The lower spinner's ceiling follows the upper value, but never drops below the lower
			// spinner's own Minimum.
			if (minimumUpDown.Enabled)
				minimumUpDown.Maximum = Math.Max(minimumUpDown.Minimum,
                    maximumUpDown.Value);
		}
		private void OkButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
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

		/// <summary>
		/// Creates the controls, places them and wires every handler. The constructor runs this
		/// before it touches any control.
		/// </summary>
		private void InitializeComponent()
		{
			this.minimumLabel = new Label();
			this.maximumLabel = new Label();
			this.minimumCheckBox = new CheckBox();
			this.maximumCheckBox = new CheckBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.minimumUpDown = new NumericUpDown();
			this.maximumUpDown = new NumericUpDown();
			((ISupportInitialize)this.minimumUpDown).BeginInit();
			((ISupportInitialize)this.maximumUpDown).BeginInit();
			this.SuspendLayout();
			//
			// minimumLabel
			//
			this.minimumLabel.AutoSize = true;
			this.minimumLabel.Location = new Point(12, 21);
			this.minimumLabel.Name = StringPool.ReadString(5835);
			this.minimumLabel.Size = new Size(68, 13);
			this.minimumLabel.TabIndex = 1;
			this.minimumLabel.Text = StringPool.ReadString(13272);
			//
			// maximumLabel
			//
			this.maximumLabel.AutoSize = true;
			this.maximumLabel.Location = new Point(12, 57);
			this.maximumLabel.Name = StringPool.ReadString(1943);
			this.maximumLabel.Size = new Size(71, 13);
			this.maximumLabel.TabIndex = 2;
			this.maximumLabel.Text = StringPool.ReadString(13297);
			//
			// minimumCheckBox
			//
			this.minimumCheckBox.AutoSize = true;
			this.minimumCheckBox.Location = new Point(252, 21);
			this.minimumCheckBox.Name = StringPool.ReadString(13322);
			this.minimumCheckBox.Size = new Size(65, 17);
			this.minimumCheckBox.TabIndex = 3;
			this.minimumCheckBox.Text = StringPool.ReadString(13361);
			this.minimumCheckBox.UseVisualStyleBackColor = true;
			this.minimumCheckBox.CheckedChanged += new EventHandler(this.MinimumCheckBox_CheckedChanged);
			//
			// maximumCheckBox
			//
			this.maximumCheckBox.AutoSize = true;
			this.maximumCheckBox.Location = new Point(252, 57);
			this.maximumCheckBox.Name = StringPool.ReadString(13376);
			this.maximumCheckBox.Size = new Size(65, 17);
			this.maximumCheckBox.TabIndex = 5;
			this.maximumCheckBox.Text = StringPool.ReadString(13361);
			this.maximumCheckBox.UseVisualStyleBackColor = true;
			this.maximumCheckBox.CheckedChanged += new EventHandler(this.MaximumCheckBox_CheckedChanged);
			//
			// okButton
			//
			this.okButton.Location = new Point(151, 105);
			this.okButton.Name = StringPool.ReadString(11981);
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = StringPool.ReadString(11998);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.Location = new Point(242, 105);
			this.cancelButton.Name = StringPool.ReadString(12003);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = StringPool.ReadString(12028);
			this.cancelButton.UseVisualStyleBackColor = true;
			//
			// minimumUpDown
			//
			this.minimumUpDown.DecimalPlaces = 2;
			this.minimumUpDown.Location = new Point(83, 18);
			this.minimumUpDown.Name = StringPool.ReadString(13415);
			this.minimumUpDown.Size = new Size(120, 20);
			this.minimumUpDown.TabIndex = 8;
			this.minimumUpDown.ValueChanged += new EventHandler(this.MinimumUpDown_ValueChanged);
			//
			// maximumUpDown
			//
			this.maximumUpDown.DecimalPlaces = 2;
			this.maximumUpDown.Location = new Point(83, 54);
			this.maximumUpDown.Name = StringPool.ReadString(13450);
			this.maximumUpDown.Size = new Size(120, 20);
			this.maximumUpDown.TabIndex = 9;
			this.maximumUpDown.ValueChanged += new EventHandler(this.MaximumUpDown_ValueChanged);
			//
			// PercentRangeDialog
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(331, 141);
			this.Controls.Add(this.maximumUpDown);
			this.Controls.Add(this.minimumUpDown);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.maximumCheckBox);
			this.Controls.Add(this.minimumCheckBox);
			this.Controls.Add(this.maximumLabel);
			this.Controls.Add(this.minimumLabel);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = StringPool.ReadString(13485);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = StringPool.ReadString(13538);
			((ISupportInitialize)this.minimumUpDown).EndInit();
			((ISupportInitialize)this.maximumUpDown).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
