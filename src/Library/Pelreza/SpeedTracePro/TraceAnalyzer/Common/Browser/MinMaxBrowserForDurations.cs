using System;
using System.Windows.Forms;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser
{
	/// <summary>
	/// Dialog for an optional lower and upper duration, each switched by a check box, in the unit
	/// that the view unit names (1 seconds, 0.001 milliseconds, 0.000001 microseconds, 0.000000001
	/// nanoseconds). A disabled bound reads back as -1, as in the other min/max browsers.
	/// </summary>
	public class MinMaxBrowserForDurations : Form, IMaxMinForm
	{
		private Label minLabel;
		private Label maxLabel;
		private Label minUnitLabel;
		private Label maxUnitLabel;
		private CheckBox minCheckBox;
		private CheckBox maxCheckBox;
		private Button okButton;
		private Button cancelButton;
		private NumericUpDown minUpDown;
		private NumericUpDown maxUpDown;

		private double absoluteMinimum = 0.0;
		private double absoluteMaximum = (double)decimal.MaxValue;

		public MinMaxBrowserForDurations(double viewUnit)
		{
			InitializeComponent();
			AcceptButton = okButton;
			CancelButton = cancelButton;
			minUnitLabel.Text = maxUnitLabel.Text = UnitName(viewUnit);
		}

		private static string UnitName(double viewUnit)
		{
			if (viewUnit == 0.001)
				return "ms";
			if (viewUnit == 0.000001)
				return "\u00b5s";
			if (viewUnit == 0.000000001)
				return "ns";
			return "s";
		}

		private static decimal ToDecimal(double value)
		{
			// NumericUpDown takes decimals; a bound past decimal's range is held at its edge.
			if (value >= (double)decimal.MaxValue) return decimal.MaxValue;
			if (value <= (double)decimal.MinValue) return decimal.MinValue;
			return Convert.ToDecimal(value);
		}

		private void OnMinCheckedChanged(object sender, EventArgs e)
		{
			minUpDown.Enabled = minCheckBox.Checked;
			if (!minUpDown.Enabled)
				maxUpDown.Minimum = ToDecimal(absoluteMinimum);
			else
				OnMinValueChanged(null, null);
		}

		private void OnMaxCheckedChanged(object sender, EventArgs e)
		{
			maxUpDown.Enabled = maxCheckBox.Checked;
			if (!maxUpDown.Enabled)
				minUpDown.Maximum = ToDecimal(absoluteMaximum);
			else
				OnMaxValueChanged(null, null);
		}

		private void OnMinValueChanged(object sender, EventArgs e)
		{
			// Keeps the upper bound at or above the lower one.
			if (maxUpDown.Enabled)
				maxUpDown.Minimum = Math.Min(maxUpDown.Maximum, minUpDown.Value);
		}

		private void OnMaxValueChanged(object sender, EventArgs e)
		{
			if (minUpDown.Enabled)
				minUpDown.Maximum = Math.Max(minUpDown.Minimum, maxUpDown.Value);
		}

		public object Minimum
		{
			get
			{
				if (!minUpDown.Enabled) return -1;
				return Math.Max(absoluteMinimum, Convert.ToDouble(minUpDown.Value));
			}
			set
			{
				// Clamped first, since NumericUpDown throws on a value outside its range. A value
				// at the absolute minimum counts as no bound and switches the box off.
				double bound = Math.Min(absoluteMaximum, Math.Max(absoluteMinimum, Convert.ToDouble(value)));
				minUpDown.Value = Math.Min(minUpDown.Maximum, Math.Max(minUpDown.Minimum, ToDecimal(bound)));
				minUpDown.Enabled = bound > absoluteMinimum;
				minCheckBox.Checked = minUpDown.Enabled;
			}
		}

		public object Maximum
		{
			get
			{
				if (!maxUpDown.Enabled) return -1;
				return Math.Min(absoluteMaximum, Convert.ToDouble(maxUpDown.Value));
			}
			set
			{
				// A value at the absolute maximum counts as no bound and switches the box off.
				double bound = Math.Min(absoluteMaximum, Math.Max(absoluteMinimum, Convert.ToDouble(value)));
				maxUpDown.Value = Math.Min(maxUpDown.Maximum, Math.Max(maxUpDown.Minimum, ToDecimal(bound)));
				maxUpDown.Enabled = bound < absoluteMaximum;
				maxCheckBox.Checked = maxUpDown.Enabled;
			}
		}

		public object AbsoluteMinimum
		{
			get { return absoluteMinimum; }
			set
			{
				absoluteMinimum = Convert.ToDouble(value);
				minUpDown.Minimum = maxUpDown.Minimum = ToDecimal(absoluteMinimum);
			}
		}

		public object AbsoluteMaximum
		{
			get { return absoluteMaximum; }
			set
			{
				absoluteMaximum = Convert.ToDouble(value);
				minUpDown.Maximum = maxUpDown.Maximum = ToDecimal(absoluteMaximum);
			}
		}

		private void OnOK(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			minLabel = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 21), Text = "Minimum:" };
			maxLabel = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 57), Text = "Maximum:" };
			minUpDown = new NumericUpDown { Location = new System.Drawing.Point(79, 18), Size = new System.Drawing.Size(120, 20), DecimalPlaces = 3, TabIndex = 0 };
			maxUpDown = new NumericUpDown { Location = new System.Drawing.Point(79, 54), Size = new System.Drawing.Size(120, 20), DecimalPlaces = 3, TabIndex = 2 };
			minUnitLabel = new Label { AutoSize = true, Location = new System.Drawing.Point(205, 21) };
			maxUnitLabel = new Label { AutoSize = true, Location = new System.Drawing.Point(205, 57) };
			minCheckBox = new CheckBox { AutoSize = true, Location = new System.Drawing.Point(252, 21), Text = "Limit", TabIndex = 1 };
			maxCheckBox = new CheckBox { AutoSize = true, Location = new System.Drawing.Point(252, 57), Text = "Limit", TabIndex = 3 };
			okButton = new Button { Location = new System.Drawing.Point(151, 105), Size = new System.Drawing.Size(75, 23), Text = "OK", TabIndex = 4 };
			cancelButton = new Button { Location = new System.Drawing.Point(242, 105), Size = new System.Drawing.Size(75, 23), Text = "Cancel", TabIndex = 5, DialogResult = DialogResult.Cancel };
			minUpDown.Minimum = maxUpDown.Minimum = ToDecimal(absoluteMinimum);
			minUpDown.Maximum = maxUpDown.Maximum = ToDecimal(absoluteMaximum);
			minCheckBox.CheckedChanged += OnMinCheckedChanged;
			maxCheckBox.CheckedChanged += OnMaxCheckedChanged;
			minUpDown.ValueChanged += OnMinValueChanged;
			maxUpDown.ValueChanged += OnMaxValueChanged;
			okButton.Click += OnOK;
			ClientSize = new System.Drawing.Size(331, 141);
			Controls.AddRange(new Control[] { minLabel, maxLabel, minUpDown, maxUpDown, minUnitLabel, maxUnitLabel, minCheckBox, maxCheckBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Duration";
		}
	}
}
