/*
 * Provides a modal dialog for editing a date-time interval with two pickers, each paired with a
 * checkbox that turns that bound on or off. A caller sets MinimumLimit and MaximumLimit first,
 * because they set the pickers' MinDate and MaxDate, which the value setters then clamp against.
 * MinimumValue and MaximumValue clamp their input into the limits, and a value at or beyond a
 * limit unchecks that side. While both sides are enabled, the ValueChanged handlers keep the end
 * picker's MinDate at the start value and the start picker's MaxDate at the end value, so start
 * cannot pass end.
 */
namespace FilterEditor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DateRangeDialog : Form, IRangeSettings
    {
        private IContainer components;
        private DateTimePicker startDateTimePicker;
        private Label startDateTimeLabel;
        private Label endDateTimeLabel;
        private CheckBox startEnabledCheckBox;
        private CheckBox endEnabledCheckBox;
        private DateTimePicker endDateTimePicker;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Until a caller sets the limits, the dialog treats both ends as unbounded.
        /// </summary>
        private DateTime minimumTime = DateTime.MinValue;
        private DateTime maximumTime = DateTime.MaxValue;

        public DateRangeDialog()
        {
            this.InitializeComponent();
            // Enter triggers OK, and Escape or the Cancel button closes the dialog with
            // DialogResult.Cancel, with no handler of its own.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
        }
        
        private void startEnabledCheckBox_CheckedChanged(
            object sender, 
            EventArgs e)
        {
            this.startDateTimePicker.Enabled = this.startEnabledCheckBox.Checked;
            if (!this.startDateTimePicker.Enabled)
            {
                // Unchecking start lets the end picker go down to the limit again. Math.Max keeps
                // MinDate no earlier than DateTimePicker.MinimumDateTime even when the limit is
                // DateTime.MinValue.
                this.endDateTimePicker.MinDate =
                    new DateTime(Math.Max(((DateTime)this.MinimumLimit).Ticks, DateTimePicker.MinimumDateTime.Ticks));
            }
            else
            {
                // Re-checking start sets the end picker's lower bound back to the start value. The
                // handler ignores its arguments, so null is passed.
                this.startDateTimePicker_ValueChanged(null, null);
            }
        }

        private void endEnabledCheckBox_CheckedChanged(
            object sender, 
            EventArgs e)
        {
            this.endDateTimePicker.Enabled = this.endEnabledCheckBox.Checked;
            if (!this.endDateTimePicker.Enabled)
            {
                // This mirrors the start case: Math.Min keeps MaxDate no later than
                // DateTimePicker.MaximumDateTime.
                this.startDateTimePicker.MaxDate =
                    new DateTime(Math.Min(((DateTime)this.MaximumLimit).Ticks, DateTimePicker.MaximumDateTime.Ticks));
            }
            else
            {
                this.endDateTimePicker_ValueChanged(null, null);
            }
        }

        public object MinimumValue
        {
            // A disabled start means there is no lower bound, reported as DateTime.MinValue.
            get { return this.startDateTimePicker.Enabled ? this.startDateTimePicker.Value : DateTime.MinValue; }
            set
            {
                // The value is clamped into the limits, then again into the picker's current
                // range. For example, with limits 10:00–12:00, an input of 09:00 becomes 10:00.
                if ((DateTime)value < (DateTime)this.MinimumLimit)
                {
                    value = this.MinimumLimit;
                }

                if ((DateTime)value > (DateTime)this.MaximumLimit)
                {
                    value = this.MaximumLimit;
                }

                this.startDateTimePicker.Value = new DateTime(Math.Min(this.startDateTimePicker.MaxDate.Ticks,
                    Math.Max(this.startDateTimePicker.MinDate.Ticks, ((DateTime)value).Ticks)));
                // A value at or below the limit counts as unbounded, so the 10:00 from the example
                // leaves start disabled.
                if ((DateTime)value <= (DateTime)this.MinimumLimit)
                {
                    this.startDateTimePicker.Enabled = false;
                }
                else
                {
                    this.startDateTimePicker.Enabled = true;
                }

                // Changing the checkbox raises CheckedChanged, which re-applies the pairing
                // between the two pickers.
                this.startEnabledCheckBox.Checked = this.startDateTimePicker.Enabled;
            }
        }

        public object MaximumValue
        {
            // A disabled end reports DateTime.MaxValue, meaning there is no upper bound.
            get { return this.endDateTimePicker.Enabled ? this.endDateTimePicker.Value : DateTime.MaxValue; }
            set
            {
                if ((DateTime)value > (DateTime)this.MaximumLimit)
                {
                    value = this.MaximumLimit;
                }

                if ((DateTime)value < (DateTime)this.MinimumLimit)
                {
                    value = this.MinimumLimit;
                }

                this.endDateTimePicker.Value = new DateTime(Math.Min(this.endDateTimePicker.MaxDate.Ticks,
                    Math.Max(this.endDateTimePicker.MinDate.Ticks, ((DateTime)value).Ticks)));
                // An end value at or above the maximum limit disables the end side.
                if ((DateTime)value >= (DateTime)this.MaximumLimit)
                {
                    this.endDateTimePicker.Enabled = false;
                }
                else
                {
                    this.endDateTimePicker.Enabled = true;
                }

                this.endEnabledCheckBox.Checked = this.endDateTimePicker.Enabled;
            }
        }

        public object MinimumLimit
        {
            get
            {
                return this.minimumTime;
            }

            set
            {
                // A non-DateTime value throws InvalidCastException. The limit applies to both
                // pickers.
                this.minimumTime = (DateTime)value;
                this.startDateTimePicker.MinDate = this.minimumTime;
                this.endDateTimePicker.MinDate = this.minimumTime;
            }
        }

        public object MaximumLimit
        {
            get
            {
                return this.maximumTime;
            }

            set
            {
                this.maximumTime = (DateTime)value;
                this.startDateTimePicker.MaxDate = this.maximumTime;
                this.endDateTimePicker.MaxDate = this.maximumTime;
            }
        }

        private void startDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (this.endDateTimePicker.Enabled)
            {
                // Math.Min stops MinDate from exceeding MaxDate. For example, a start of 11:00
                // with an end MaxDate of 12:00 sets the end's MinDate to 11:00.
                this.endDateTimePicker.MinDate =
                    new DateTime(Math.Min(this.endDateTimePicker.MaxDate.Ticks, this.startDateTimePicker.Value.Ticks));
            }
        }

        private void endDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (this.startDateTimePicker.Enabled)
            {
                // Math.Max stops MaxDate from falling below the start picker's MinDate.
                this.startDateTimePicker.MaxDate =
                    new DateTime(Math.Max(this.startDateTimePicker.MinDate.Ticks, this.endDateTimePicker.Value.Ticks));
            }
        }
        
        private void okButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult to OK before Close is what ShowDialog returns to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not from the finalizer.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both pickers use a custom format that shows milliseconds, so the interval can be edited
        /// to millisecond precision.
        /// </summary>
        private void InitializeComponent()
        {
            this.startDateTimePicker = new DateTimePicker();
            this.startDateTimeLabel = new Label();
            this.endDateTimeLabel = new Label();
            this.startEnabledCheckBox = new CheckBox();
            this.endEnabledCheckBox = new CheckBox();
            this.endDateTimePicker = new DateTimePicker();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // startDateTimePicker
            // 
            this.startDateTimePicker.CustomFormat = "yyyy/MM/dd HH:mm:ss.fff";
            this.startDateTimePicker.Format = DateTimePickerFormat.Custom;
            this.startDateTimePicker.Location = new Point(64, 16);
            this.startDateTimePicker.Name = "startDateTimePicker";
            this.startDateTimePicker.Size = new Size(152, 20);
            this.startDateTimePicker.TabIndex = 0;
            this.startDateTimePicker.ValueChanged += this.startDateTimePicker_ValueChanged;
            // 
            // startDateTimeLabel
            // 
            this.startDateTimeLabel.AutoSize = true;
            this.startDateTimeLabel.Location = new Point(12, 20);
            this.startDateTimeLabel.Name = "startDateTimeLabel";
            this.startDateTimeLabel.Size = new Size(33, 13);
            this.startDateTimeLabel.TabIndex = 1;
            this.startDateTimeLabel.Text = "Start:";
            // 
            // endDateTimeLabel
            // 
            this.endDateTimeLabel.AutoSize = true;
            this.endDateTimeLabel.Location = new Point(12, 67);
            this.endDateTimeLabel.Name = "endDateTimeLabel";
            this.endDateTimeLabel.Size = new Size(23, 13);
            this.endDateTimeLabel.TabIndex = 2;
            this.endDateTimeLabel.Text = "End:";
            // 
            // startEnabledCheckBox
            // 
            this.startEnabledCheckBox.AutoSize = true;
            this.startEnabledCheckBox.Location = new Point(252, 16);
            this.startEnabledCheckBox.Name = "startEnabledCheckBox";
            this.startEnabledCheckBox.Size = new Size(65, 17);
            this.startEnabledCheckBox.TabIndex = 3;
            this.startEnabledCheckBox.Text = "Enabled";
            this.startEnabledCheckBox.UseVisualStyleBackColor = true;
            this.startEnabledCheckBox.CheckedChanged += this.startEnabledCheckBox_CheckedChanged;
            // 
            // endEnabledCheckBox
            // 
            this.endEnabledCheckBox.AutoSize = true;
            this.endEnabledCheckBox.Location = new Point(252, 66);
            this.endEnabledCheckBox.Name = "endEnabledCheckBox";
            this.endEnabledCheckBox.Size = new Size(65, 17);
            this.endEnabledCheckBox.TabIndex = 5;
            this.endEnabledCheckBox.Text = "Enabled";
            this.endEnabledCheckBox.UseVisualStyleBackColor = true;
            this.endEnabledCheckBox.CheckedChanged += this.endEnabledCheckBox_CheckedChanged;
            // 
            // endDateTimePicker
            // 
            this.endDateTimePicker.CustomFormat = "yyyy/MM/dd HH:mm:ss.fff";
            this.endDateTimePicker.Format = DateTimePickerFormat.Custom;
            this.endDateTimePicker.Location = new Point(64, 63);
            this.endDateTimePicker.Name = "endDateTimePicker";
            this.endDateTimePicker.Size = new Size(152, 20);
            this.endDateTimePicker.TabIndex = 4;
            this.endDateTimePicker.ValueChanged += this.endDateTimePicker_ValueChanged;
            // 
            // okButton
            // 
            this.okButton.Location = new Point(150, 118);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += this.okButton_Click;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(242, 118);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DateRangeDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(322, 150);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.endEnabledCheckBox);
            this.Controls.Add(this.endDateTimePicker);
            this.Controls.Add(this.startEnabledCheckBox);
            this.Controls.Add(this.endDateTimeLabel);
            this.Controls.Add(this.startDateTimeLabel);
            this.Controls.Add(this.startDateTimePicker);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ExecutionContinuousTimeDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Continuous time interval";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
