using System;
using System.Windows.Forms;

namespace FilterEditor
{
    public partial class RangeDialog2 : Form
    {
        #region Private Member Variables

        /// <summary>
        /// Both limits start at the full long range; MinimumLimit and MaximumLimit setters push
        /// them onto the two up-down controls, whose own Minimum and Maximum apply until then.
        /// </summary>
        private long minimumLimit = long.MinValue;
        private long maximumLimit = long.MaxValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the range selection form.
        /// </summary>
        public RangeDialog2()
        {
            this.InitializeComponent();

            //Manually set the accept & cancel buttons.
            this.AcceptButton = buttonOK;
            // Enter now clicks OK and Escape clicks Cancel, so the dialog closes with OK or Cancel
            // as its result.
            this.CancelButton = buttonCancel;
        }

        #endregion

        #region Property Handlers

        /// <summary>
        /// Handles the minimum checkbox change event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        private void checkMinimum_CheckedChanged(object sender, EventArgs e)
        {
            // Checked means a limit is set and the box is editable; unchecked means unlimited.
            this.numericMinimum.Enabled = this.checkMinimum.Checked;

            if (!this.numericMinimum.Enabled)
            {
                // With the minimum unlimited, the maximum box may again go as low as the absolute
                // limit.
                this.numericMaximum.Minimum = (long)MinimumLimit;
            }
            else
            {
                // Re-enabling the minimum reapplies its value as the floor of the maximum box.
                numericMinimum_ValueChanged(null, null);
            }
        }

        /// <summary>
        /// Handles the maximum checkbox change event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        private void checkMaximum_CheckedChanged(object sender, EventArgs e)
        {
            this.numericMaximum.Enabled = this.checkMaximum.Checked;

            if (!this.numericMaximum.Enabled)
            {
                // With the maximum unlimited, the minimum box may again go as high as the absolute
                // limit.
                this.numericMinimum.Maximum = (long)MaximumLimit;
            }
            else
            {
                // Re-enabling the maximum reapplies its value as the ceiling of the minimum box.
                numericMaximum_ValueChanged(null, null);
            }
        }

        /// <summary>
        /// Sets the minimum value to the filter range.
        /// </summary>
        public Object MinimumValue
        {
            get
            {
                //if the minimum box is disabled, return -1 for unlimited
                if(!this.numericMinimum.Enabled)
                {
                    // -1 is returned as a boxed long, so callers can unbox it as long.
                    return -1L;
                }

                // Value is a decimal, so it is converted back to long and kept at or above the
                // limit.
                return Math.Max((long)MinimumLimit, Convert.ToInt64(this.numericMinimum.Value));
            }
            set
            {
                //set the idxMin and uncheck it, if not.
                if((long)value < (long)MinimumLimit)
                {
                    // Clamping before assignment keeps NumericUpDown.Value from throwing when out
                    // of range.
                    value = MinimumLimit;
                }
             
                //specified value can be between low and high.
                if((long)value > (long)MaximumLimit)
                {
                    value = MaximumLimit;
                }

                this.numericMinimum.Value = (long)value;

                // A value equal to the lowest limit is taken as unlimited; e.g. with limit 0,
                // setting 0 unchecks the box.
                if(this.numericMinimum.Value <= (long)MinimumLimit)
                {
                    this.numericMinimum.Enabled = false;
                }
                else
                {
                    this.numericMinimum.Enabled = true;
                }

                // Setting Checked raises CheckedChanged only when it actually changes, which then
                // updates the other box's bounds.
                this.checkMinimum.Checked = numericMinimum.Enabled;
            }
        }

        /// <summary>
        /// Sets the maximum value of the filter range.
        /// </summary>
        public Object MaximumValue
        {
            get
            {
                //if the maximum box is disabled, return -1 for unlimited
                if(!this.numericMaximum.Enabled)
                {
                    return -1L;
                }

                // Kept at or below the absolute limit and returned as a long.
                return Math.Min((long)MaximumLimit, Convert.ToInt64(this.numericMaximum.Value));
            }
            set
            {
                //set the actual maximum value.
                //cap at maximum possible value
                if((long)value > (long)MaximumLimit)
                {
                    value = MaximumLimit;
                }

                //cap at (min. possible value)
                if((long)value < (long)MinimumLimit)
                {
                    value = MinimumLimit;
                }

                this.numericMaximum.Value = (long)value;

                // A value equal to the highest limit is taken as unlimited.
                if(this.numericMaximum.Value >= (long)MaximumLimit)
                {
                    this.numericMaximum.Enabled = false;
                }
                else
                {
                    this.numericMaximum.Enabled = true;
                }

                this.checkMaximum.Checked = numericMaximum.Enabled;
            }
        }

        /// <summary>
        /// Sets the absolute minimum possible value.
        /// </summary>
        public Object MinimumLimit
        {
            get
            {
                return minimumLimit;
            }
            set
            {
                // The unboxing cast needs a boxed long; an int or other type throws
                // InvalidCastException.
                minimumLimit = (long)value;

                // Both boxes share the same absolute floor, so the maximum can never drop below
                // it.
                this.numericMinimum.Minimum = (decimal)minimumLimit;
                this.numericMaximum.Minimum = (decimal)minimumLimit;
            }
        }

        /// <summary>
        /// Sets the absolute maximum possible value.
        /// </summary>
        public Object MaximumLimit
        {
            get
            {
                return maximumLimit;
            }
            set
            {
                // The value must be a boxed long, as for MinimumLimit.
                maximumLimit = (long)value;

                // Both boxes share the same absolute ceiling.
                this.numericMinimum.Maximum = (decimal)maximumLimit;
                this.numericMaximum.Maximum = (decimal)maximumLimit;
            }
        }

        #endregion

        /// <summary>
        /// Handles the minimum filter range value change event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        private void numericMinimum_ValueChanged(object sender, EventArgs e)
        {
            //If the maximum value is not unlimited,
            if(this.numericMaximum.Enabled)
            {
                //set the minimum value of a new maximum
                this.numericMaximum.Minimum = Math.Min(this.numericMaximum.Maximum, this.numericMinimum.Value);
            }
       }

        /// <summary>
        /// Handles the maximum filter range value change event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        private void numericMaximum_ValueChanged(object sender, EventArgs e)
        {
            //If the minimum value is not unlimited,
            if(this.numericMinimum.Enabled)
            {
                //set the maximum value of a new minimum
                this.numericMinimum.Maximum = Math.Max(this.numericMinimum.Minimum, this.numericMaximum.Value);
            }
        }

        /// <summary>
        /// Handles the OK button click event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event args.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult alone would close a modal dialog; Close also ends a modeless
            // one.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
