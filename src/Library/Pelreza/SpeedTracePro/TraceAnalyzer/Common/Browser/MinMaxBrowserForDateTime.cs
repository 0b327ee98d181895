/*
 * Shows a dialog for picking an optional lower and upper DateTime bound, each with its own picker
 * and enable checkbox. AbsoluteMinimum and AbsoluteMaximum set the outer range of both pickers.
 * The Minimum and Maximum setters clamp against those limits as they stand at that moment, so the
 * limits should be set first. The ValueChanged handlers keep the max picker from going below the
 * min value, and the min picker from going above the max value. A side that is turned off reads
 * back as DateTime.MinValue or DateTime.MaxValue.
 */
using System;
using System.Windows.Forms;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser {
	/// <summary>
	/// A dialog for selecting a minimum and maximum DateTime value.
	/// </summary>
	public class MinMaxBrowserForDateTime : System.Windows.Forms.Form, IMaxMinForm {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DateTimePicker minutePicker;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox minutePickerEnabledCheckBox; //Flag to check if minimum limit is enabled
		private System.Windows.Forms.CheckBox maksimumPickerEnabledCheckBox; //Flag to check if maksimum limit is enabled
		private System.Windows.Forms.DateTimePicker maksimumPicker;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnCancel;
		private System.DateTime absoluteMinimum = DateTime.MinValue;
		private System.DateTime absoluteMaximum = DateTime.MaxValue;

		public MinMaxBrowserForDateTime() {
			InitializeComponent();
			// Pressing Enter clicks Select and pressing Escape clicks Cancel.
			AcceptButton = btnSelect;
			CancelButton = btnCancel;
		}

		private void OnMinumumCheckedChanged(object sender, EventArgs e) {
			minutePicker.Enabled = minutePickerEnabledCheckBox.Checked;
			// Turning the min side off lets the max picker go back down to the absolute minimum.
			// Turning it on runs the coupling again, so the max picker's lower bound becomes the
			// current min value.
			if (!minutePicker.Enabled)
				maksimumPicker.MinDate = (DateTime)AbsoluteMinimum;
			else
				MinumumValueChanged(null, null);
		}

		private void OnMaksimumCheckedChanged(object sender, EventArgs e) {
			maksimumPicker.Enabled = maksimumPickerEnabledCheckBox.Checked;
			if (!maksimumPicker.Enabled)
				minutePicker.MaxDate = (DateTime)AbsoluteMaximum;
			else
				MaksimumValueChanged(null, null);
		}

		public object Minimum {
			get {
				// A disabled side means no lower limit, so DateTime.MinValue is returned rather
				// than AbsoluteMinimum.
				if (!minutePicker.Enabled)
					return DateTime.MinValue;
				else
					return minutePicker.Value;
			}
			set {
				if ((DateTime)value < (DateTime)AbsoluteMinimum)
					value = AbsoluteMinimum;
				if ((DateTime)value > (DateTime)AbsoluteMaximum)
					value = AbsoluteMaximum;
				minutePicker.Value = (DateTime)value;
				// A value clamped down to the absolute minimum is treated as no limit. The picker
				// is turned off and its checkbox is unchecked.
				if (minutePicker.Value <= (DateTime)AbsoluteMinimum) //disable the value field if (min) date limit is reached
					minutePicker.Enabled = false;
				else
					minutePicker.Enabled = true;
				// Setting Checked can raise CheckedChanged, which updates the other picker's bound
				// through OnMinumumCheckedChanged.
				minutePickerEnabledCheckBox.Checked = minutePicker.Enabled;
			}
		}

		public object Maximum {
			get {
				if (!maksimumPicker.Enabled)
					return DateTime.MaxValue;
				else
					return maksimumPicker.Value;
			}
			set {
				if ((DateTime)value > (DateTime)AbsoluteMaximum)
					value = AbsoluteMaximum;
				//we should not allow setting maksimum smaller than minumum
				if ((DateTime)value < (DateTime)AbsoluteMinimum)
				{
					value = AbsoluteMinimum;
				}
				maksimumPicker.Value = (DateTime)value;
				// A value at or above the absolute maximum turns this side off, the same way the
				// Minimum setter does.
				if (maksimumPicker.Value >= (DateTime)AbsoluteMaximum)
					maksimumPicker.Enabled = false;
				else
					maksimumPicker.Enabled = true;
				maksimumPickerEnabledCheckBox.Checked = maksimumPicker.Enabled;
			}
		}

		public object AbsoluteMinimum {
			get { return absoluteMinimum; }
			set {
				absoluteMinimum = (DateTime)value;
				minutePicker.MinDate = absoluteMinimum;
				maksimumPicker.MinDate = absoluteMinimum;
			}
		}

		public object AbsoluteMaximum {
			get { return absoluteMaximum; }
			set {
				absoluteMaximum = (DateTime)value;
				minutePicker.MaxDate = absoluteMaximum;
				maksimumPicker.MaxDate = absoluteMaximum;
			}
		}

		private void MinumumValueChanged(object sender, EventArgs e) {
			// Math.Min keeps the new MinDate from passing MaxDate. For example, with MaxDate 10:00
			// and a min value of 12:00, MinDate becomes 10:00.
			if (maksimumPicker.Enabled) //it might have happened that both dates are disabled
				maksimumPicker.MinDate = new DateTime(Math.Min(maksimumPicker.MaxDate.Ticks, minutePicker.Value.Ticks));
		}

		private void MaksimumValueChanged(object sender, EventArgs e) {
			// Math.Max keeps the new MaxDate from falling below MinDate. For example, with MinDate
			// 08:00 and a max value of 06:00, MaxDate becomes 08:00.
			if (minutePicker.Enabled) //it might have happened that both dates are disabled
				minutePicker.MaxDate = new DateTime(Math.Max(minutePicker.MinDate.Ticks, maksimumPicker.Value.Ticks));
		}

		private void btnSelect_Click(object sender, System.EventArgs e) {
			// Callers read DialogResult to tell Select apart from Cancel.
			DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool isDisposing) {
			// Owned components are released only on an explicit dispose, not from a finalizer.
			if (isDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(isDisposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.minutePicker = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.minutePickerEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.maksimumPickerEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.maksimumPicker = new System.Windows.Forms.DateTimePicker();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//minutePicker
			//
			this.minutePicker.CustomFormat = "dd.MM.yyyy. HH:mm";
			this.minutePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.minutePicker.Location = new System.Drawing.Point(64, 16);
			this.minutePicker.Name = "minutePicker";
			this.minutePicker.Size = new System.Drawing.Size(152, 20);
			this.minutePicker.TabIndex = 0;
			this.minutePicker.ValueChanged += new System.EventHandler(this.MinumumValueChanged);
			//
			//label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Min:";
			//
			//label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 67);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(23, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Max:";
			//
			//minutePickerEnabledCheckBox
			//
			this.minutePickerEnabledCheckBox.AutoSize = true;
			this.minutePickerEnabledCheckBox.Location = new System.Drawing.Point(252, 16);
			this.minutePickerEnabledCheckBox.Name = "minutePickerEnabledCheckBox";
			this.minutePickerEnabledCheckBox.Size = new System.Drawing.Size(65, 17);
			this.minutePickerEnabledCheckBox.TabIndex = 3;
			this.minutePickerEnabledCheckBox.Text = "Enable";
			this.minutePickerEnabledCheckBox.UseVisualStyleBackColor = true;
			this.minutePickerEnabledCheckBox.CheckedChanged += new System.EventHandler(this.OnMinumumCheckedChanged);
			//
			//maksimumPickerEnabledCheckBox
			//
			this.maksimumPickerEnabledCheckBox.AutoSize = true;
			this.maksimumPickerEnabledCheckBox.Location = new System.Drawing.Point(252, 66);
			this.maksimumPickerEnabledCheckBox.Name = "maksimumPickerEnabledCheckBox";
			this.maksimumPickerEnabledCheckBox.Size = new System.Drawing.Size(65, 17);
			this.maksimumPickerEnabledCheckBox.TabIndex = 5;
			this.maksimumPickerEnabledCheckBox.Text = "Enable";
			this.maksimumPickerEnabledCheckBox.UseVisualStyleBackColor = true;
			this.maksimumPickerEnabledCheckBox.CheckedChanged += new System.EventHandler(this.OnMaksimumCheckedChanged);
			//
			//maksimumPicker
			//
			this.maksimumPicker.CustomFormat = "dd.MM.yyyy. HH:mm";
			this.maksimumPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.maksimumPicker.Location = new System.Drawing.Point(64, 63);
			this.maksimumPicker.Name = "maksimumPicker";
			this.maksimumPicker.Size = new System.Drawing.Size(152, 20);
			this.maksimumPicker.TabIndex = 4;
			this.maksimumPicker.ValueChanged += new System.EventHandler(this.MaksimumValueChanged);
			//
			//btnSelect
			//
			this.btnSelect.Location = new System.Drawing.Point(150, 118);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(75, 23);
			this.btnSelect.TabIndex = 6;
			this.btnSelect.Text = "Select";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			//
			//btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(242, 118);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			//MinMaxBrowserForDateTime
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(322, 150);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.maksimumPickerEnabledCheckBox);
			this.Controls.Add(this.maksimumPicker);
			this.Controls.Add(this.minutePickerEnabledCheckBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.minutePicker);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "MinMaxBrowserForDateTime";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select date value region";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	} // END OF CLASS
} // END OF NAMESPACE
