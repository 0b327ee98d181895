/*
 * A fixed-size dialog for picking an optional lower and upper bound inside a range that starts as
 * 0 to 100. Callers set AbsoluteMinimum and AbsoluteMaximum, then Minimum and Maximum as fractions
 * that the setters multiply by 100 into two numeric boxes. Each box has an Enable checkbox, and a
 * value at or past the range edge leaves its box disabled. While both boxes are enabled, the
 * ValueChanged handlers move each box's limit to the other box's value, so the minimum cannot pass
 * the maximum. After OK, the getters return each enabled box's value, or -1 for a disabled box.
 */
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class MinMaxBrowserForPercentage : System.Windows.Forms.Form
	{
        #region Private Data Members
        /// <summary>
        /// Lower edge of the allowed range; it starts at 0 and the AbsoluteMinimum setter copies it
        /// into the Minimum of both boxes.
        /// </summary>
        private double _AbsoluteMinimum ;
		
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblMinimum;
		private System.Windows.Forms.Label lblMaximum;
		private System.Windows.Forms.CheckBox rbMinimum;
		private System.Windows.Forms.CheckBox rbMaximum;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.NumericUpDown txtMinimum;
		private System.Windows.Forms.NumericUpDown txtMaximum;
        /// <summary>
        /// Upper edge of the allowed range; the AbsoluteMaximum setter copies it into the Maximum
        /// of both boxes.
        /// </summary>
        private double  _AbsoluteMaximum  = 100.0;

        #endregion 

        #region Constructors and destructor

        public MinMaxBrowserForPercentage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Enter clicks OK and Esc clicks Cancel.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AbsoluteMinimum = 0;
			AbsoluteMaximum = 100;
            txtMinimum.Minimum = txtMaximum.Minimum = Convert.ToDecimal(_AbsoluteMinimum);
            txtMinimum.Maximum = txtMaximum.Maximum= Convert.ToDecimal(_AbsoluteMaximum);
		}

        /// <summary>
        /// Releases unmanaged  and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources; 
        /// <see langword="false"/> to release only unmanaged resources.
        /// </param>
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
		#endregion      

		#region Private Methods

        #region Event Handlers
        
        #region Check Box CheckedChanged event handling
        
        private void onMinimumCheckedChanged(object sender, System.EventArgs e)
		{
			txtMinimum.Enabled = rbMinimum.Checked;
			// Unchecking the minimum lets the maximum box go back down to the range edge; checking
			// it re-runs the minimum handler, so the maximum box is again held at or above the
			// minimum value.
			if(!txtMinimum.Enabled)
			{
				txtMaximum.Minimum = Convert.ToDecimal(AbsoluteMinimum);
			}
			else
			{
				this.txtMinimum_ValueChanged(null,null);
			}
		}
		
        private void onMaximumCheckedChanged(object sender, System.EventArgs e)
		{
			txtMaximum.Enabled = rbMaximum.Checked;
			// Same as the minimum case: unchecking frees the minimum box's upper limit, and
			// checking ties it to the maximum value again.
			if(!txtMaximum.Enabled)
			{
				txtMinimum.Maximum = Convert.ToDecimal(AbsoluteMaximum);
			}
            else
            {
				txtMaximum_ValueChanged(null,null);
			}
		}
        #endregion


        #region Min/Max ValueChanged Event handling
        private void txtMinimum_ValueChanged(object sender, System.EventArgs e)
		{
			if(txtMaximum.Enabled)
			{
				// Math.Min keeps the new lower limit from passing the box's own upper limit; with
				// an upper limit of 100 and a minimum value of 30, the maximum box cannot go below
				// 30.
				txtMaximum.Minimum = Math.Min(txtMaximum.Maximum,txtMinimum.Value);
			}
		}

		private void txtMaximum_ValueChanged(object sender, System.EventArgs e)
		{
			if(txtMinimum.Enabled)
			{
				// Math.Max likewise keeps the new upper limit at or above the box's own lower
				// limit.
				txtMinimum.Maximum = Math.Max(txtMinimum.Minimum,txtMaximum.Value);
			}

		}
		
        #endregion

        private void btnOK_Click(object sender, System.EventArgs e)
		{
			// ShowDialog returns OK to the caller once the form closes.
			DialogResult = DialogResult.OK;
			this.Close();
		}

        #endregion

        #endregion 
        #region Properties

        public object  Minimum
		{
			get
			{
				// -1 marks an unused bound, the same value the Absolute setters ignore; otherwise
				// the box value comes back as shown, not divided by 100.
				if(!txtMinimum.Enabled)
					return -1;
				return Math.Max(Convert.ToDouble(AbsoluteMinimum),Convert.ToDouble(txtMinimum.Value));
			}
			set
			{
                // Scales the incoming fraction and clamps it to the range: 0.25 becomes 25, and
                // -0.1 becomes -10, which is clamped to 0.
                double lvDVal = Convert.ToDouble(value) * 100;
				if(lvDVal < Convert.ToDouble(AbsoluteMinimum))
				{
                    lvDVal = Convert.ToDouble(AbsoluteMinimum);
				}
                if (lvDVal > Convert.ToDouble(AbsoluteMaximum))
                {
                    lvDVal = Convert.ToDouble(AbsoluteMaximum);
                }
                txtMinimum.Value = Convert.ToDecimal(lvDVal);
				// A value at the range floor means no minimum, so the box is disabled and the
				// checkbox follows. A changed checkbox state raises onMinimumCheckedChanged.
				// Setting 0 leaves the box disabled, so the getter returns -1.
				if(Convert.ToDouble(txtMinimum.Value) <= Convert.ToDouble(AbsoluteMinimum))
				{
					txtMinimum.Enabled = false;
				}
				else
				{
					txtMinimum.Enabled = true;
				}
				rbMinimum.Checked = txtMinimum.Enabled;
			}
		}
        
        public object  Maximum
		{
			get
            {
				if(!txtMaximum.Enabled)
					return -1;
				return Math.Min(Convert.ToDouble(AbsoluteMaximum),Convert.ToDouble(txtMaximum.Value));

			}
			set
            {
                // 1.5 becomes 150 and is clamped to 100, which then disables the box below.
                double lvDVal = Convert.ToDouble(value) * 100;
                if (Convert.ToDouble(lvDVal) > Convert.ToDouble(AbsoluteMaximum))
				{
                    lvDVal = Convert.ToDouble(AbsoluteMaximum);
				}
				if(lvDVal < Convert.ToDouble(AbsoluteMinimum))
				{
                    lvDVal = Convert.ToDouble(AbsoluteMinimum);
				}
                txtMaximum.Value = Convert.ToDecimal(lvDVal);
				if(Convert.ToDouble(txtMaximum.Value) >= Convert.ToDouble(AbsoluteMaximum))
				{
					txtMaximum.Enabled = false ;
				}
				else
				{
					txtMaximum.Enabled = true;
				}
				rbMaximum.Checked = txtMaximum.Enabled;
			}
		}

        public object AbsoluteMinimum
		{
			get
            {
                return _AbsoluteMinimum;
			}
			set
            {
                double lvDVal = Convert.ToDouble(value);
				// -1 is the value the getters return for a disabled box, so passing it back leaves
				// the range unchanged.
				if(lvDVal == -1) return;

                _AbsoluteMinimum = lvDVal;
                txtMinimum.Minimum = Convert.ToDecimal(_AbsoluteMinimum);
                txtMaximum.Minimum = Convert.ToDecimal(_AbsoluteMinimum);

			}
        }
        
        public object AbsoluteMaximum
		{
			get
            {
                return _AbsoluteMaximum;
			}
			set
            {
                double lvDVal = Convert.ToDouble(value);
				if(lvDVal == -1) return;

                _AbsoluteMaximum = Convert.ToDouble(lvDVal);

                txtMinimum.Maximum = Convert.ToDecimal(_AbsoluteMaximum);
                txtMaximum.Maximum = Convert.ToDecimal(_AbsoluteMaximum);
			}
        }
        #endregion

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMinimum = new System.Windows.Forms.Label();
			this.lblMaximum = new System.Windows.Forms.Label();
			this.rbMinimum = new System.Windows.Forms.CheckBox();
			this.rbMaximum = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtMinimum = new System.Windows.Forms.NumericUpDown();
			this.txtMaximum = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
            this.SuspendLayout();
			// 
			// lblMinimum
			// 
			this.lblMinimum.AutoSize = true;
			this.lblMinimum.Location = new System.Drawing.Point(12, 21);
			this.lblMinimum.Name = "lblMinimum";
			this.lblMinimum.Size = new System.Drawing.Size(68, 13);
			this.lblMinimum.TabIndex = 1;
			this.lblMinimum.Text = "Minimum : ";
			// 
			// lblMaximum
			// 
			this.lblMaximum.AutoSize = true;
			this.lblMaximum.Location = new System.Drawing.Point(12, 57);
			this.lblMaximum.Name = "lblMaximum";
			this.lblMaximum.Size = new System.Drawing.Size(71, 13);
			this.lblMaximum.TabIndex = 2;
			this.lblMaximum.Text = "Maximum : ";
			// 
			// rbMinimum
			// 
			this.rbMinimum.AutoSize = true;
			this.rbMinimum.Location = new System.Drawing.Point(252, 21);
			this.rbMinimum.Name = "rbMinimum";
			this.rbMinimum.Size = new System.Drawing.Size(65, 17);
			this.rbMinimum.TabIndex = 3;
			this.rbMinimum.Text = "Enable ";
			this.rbMinimum.UseVisualStyleBackColor = true;
			this.rbMinimum.CheckedChanged += new System.EventHandler(this.onMinimumCheckedChanged);
			// 
			// rbMaximum
			// 
			this.rbMaximum.AutoSize = true;
			this.rbMaximum.Location = new System.Drawing.Point(252, 57);
			this.rbMaximum.Name = "rbMaximum";
			this.rbMaximum.Size = new System.Drawing.Size(65, 17);
			this.rbMaximum.TabIndex = 5;
			this.rbMaximum.Text = "Enable ";
			this.rbMaximum.UseVisualStyleBackColor = true;
			this.rbMaximum.CheckedChanged += new System.EventHandler(this.onMaximumCheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(151, 105);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(242, 105);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// txtMinimum
			// 
			this.txtMinimum.DecimalPlaces = 2;
			this.txtMinimum.Location = new System.Drawing.Point(83, 18);
			this.txtMinimum.Name = "txtMinimum";
			this.txtMinimum.Size = new System.Drawing.Size(120, 20);
			this.txtMinimum.TabIndex = 8;
			this.txtMinimum.ValueChanged += new System.EventHandler(this.txtMinimum_ValueChanged);
			// 
			// txtMaximum
			// 
			this.txtMaximum.DecimalPlaces = 2;
			this.txtMaximum.Location = new System.Drawing.Point(83, 54);
			this.txtMaximum.Name = "txtMaximum";
			this.txtMaximum.Size = new System.Drawing.Size(120, 20);
			this.txtMaximum.TabIndex = 9;
			this.txtMaximum.ValueChanged += new System.EventHandler(this.txtMaximum_ValueChanged);
			// 
			// MinMaxBrowserForPercentage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(331, 141);
			this.Controls.Add(this.txtMaximum);
			this.Controls.Add(this.txtMinimum);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rbMaximum);
			this.Controls.Add(this.rbMinimum);
			this.Controls.Add(this.lblMaximum);
			this.Controls.Add(this.lblMinimum);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "MinMaxBrowserForPercentage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Min Max Browser";
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
