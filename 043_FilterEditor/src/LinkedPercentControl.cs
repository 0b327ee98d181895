using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
	/// <summary>
	/// Two-handle range panel that keeps the start and end percentages, the slider and the two
	/// count boxes in step, with the end never below the start.
	/// </summary>
	public class LinkedPercentControl : System.Windows.Forms.UserControl
	{
		private EventHandler valueChanged;
		private long totalCount;
		private bool isWrapAround = false;

		public LinkedPercentControl(long capacity)
		{
			// The TotalCount setter below stores a quarter of its value, so after construction the
			// capacity is capacity / 4. For example, 1000 gives 250.
			totalCount = capacity;
			InitializeComponent();
			TotalCount = capacity;
			secondPercentUpDown.ValueChanged -= new EventHandler(secondPercentUpDown_ValueChanged);
			firstPercentUpDown.ValueChanged -= new EventHandler(firstPercentUpDown_ValueChanged);
			secondPercentUpDown.ValueChanged += new EventHandler(secondPercentUpDown_ValueChanged);
			firstPercentUpDown.ValueChanged += new EventHandler(firstPercentUpDown_ValueChanged);
			rangeSlider.Minimum = 0;
			rangeSlider.Maximum = 100;
			rangeSlider.SelectedMinimum = 0;
			rangeSlider.SelectedMaximum = 100;
			firstPercentUpDown.Value = 0;
			secondPercentUpDown.Value = 100;
			firstCountUpDown.Maximum = totalCount;
			secondCountUpDown.Maximum = totalCount;
			// Run the handlers once to push the initial 0 and 100 percent into the slider and
			// count boxes. The end runs first, so the start's "end below start" check sees the
			// final end value.
			secondPercentUpDown_ValueChanged(null, null);
			firstPercentUpDown_ValueChanged(null, null);
		}

		/// <summary>Raised whenever the start or end percentage changes</summary>
		public event EventHandler ValueChanged
		{
			// Lock-free add. It retries the compare-exchange until no other thread has replaced
			// the delegate between the read and the swap.
			add{
				EventHandler e;

				do{
					e = valueChanged;
				}while(System.Threading.Interlocked.CompareExchange(ref valueChanged, (EventHandler)System.Delegate.Combine(e,value), e) != e);
			}
			// Same retry loop as add, so a concurrent add or remove is never lost.
			remove{
				EventHandler e;

				do{
					e = valueChanged;
				}while(System.Threading.Interlocked.CompareExchange(ref valueChanged, (EventHandler)System.Delegate.Remove(e,value), e) != e);
			}
		}


		/// <summary>Set the capacity of the item sequence</summary>
		/// <remarks>
		///		<para>On the get, returns the current capacity of the item
		///		sequence</para>
		///		<para>On the set, stores a quarter of the given value as the capacity
		///		and consequently, the overall range of values that the start
		///		and length numeric up down controls may take</para>
		///	</remarks>
		public long TotalCount
		{
			get
			{
				return totalCount;
			}
			set
			{
				// Integer division drops the remainder. For example, 1003 / 4 gives 250. Both
				// count boxes get the same ceiling.
				totalCount = (value / 4);
				secondCountUpDown.Maximum = (value / 4);
				firstCountUpDown.Maximum = (value / 4);
			}
		}


		/// <summary>Set the starting percentage</summary>
		/// <remarks>
		///		<para>On the get, returns the starting percentage</para>
		///		<para>On the set, alters the contents of the starting percentage
		///		numeric up down control, clamped to the range 0 to 100</para>
		///	</remarks>
		public double FirstPercent
		{
			get
			{
				return Convert.ToDouble(firstPercentUpDown.Value);
			}
			
			set
			{
				try
				{
					// Clamp first to the box's own limits, then to 0..100, so an out-of-range
					// value is pulled to the nearest edge instead of rejected.
					firstPercentUpDown.Value = Math.Min(Math.Max(Convert.ToDecimal(value), firstPercentUpDown.Minimum), firstPercentUpDown.Maximum);
					firstPercentUpDown.Value = Math.Min(firstPercentUpDown.Value, 100);
					firstPercentUpDown.Value = Math.Max(firstPercentUpDown.Value, 0);
				}
				catch(Exception)
				{}
			}
		}


		/// <summary>Set the ending percentage</summary>
		/// <remarks>
		///		<para>On the get, returns the ending percentage</para>
		///		<para>On the set, alters the contents of the ending percentage
		///		numeric up down control, clamped to the range 0 to 100</para>
		///	</remarks>
		public double SecondPercent
		{
			get
			{
				return Convert.ToDouble(secondPercentUpDown.Value);
			}
			
			set
			{
				// Same clamping as FirstPercent. There is no catch here, so a failing
				// Convert.ToDecimal, such as on NaN, reaches the caller.
				secondPercentUpDown.Value = Math.Min(Math.Max(Convert.ToDecimal(value), secondPercentUpDown.Minimum), secondPercentUpDown.Maximum);
				secondPercentUpDown.Value = Math.Min(secondPercentUpDown.Value, 100);
				secondPercentUpDown.Value = Math.Max(secondPercentUpDown.Value, 0);
			}
		}


		
		/// <summary>Access the start as a count</summary>
		/// <remarks>
		///		<para>On the get, returns the start count</para>
		///		<para>On the set, alters the start count</para>
		///	</remarks>
		public long FirstCount
		{
			get
			{
				return Convert.ToInt64(firstCountUpDown.Value);
			}
			set
			{
				firstCountUpDown.Value = Convert.ToDecimal(value);
			}
		}


		/// <summary>Access the length as a count</summary>
		/// <remarks>
		///		<para>On the get, returns the length count</para>
		///		<para>On the set, alters the length count</para>
		///	</remarks>
		public long SecondCount
		{
			get
			{
				return Convert.ToInt64(secondCountUpDown.Value);
			}
			set
			{
				secondCountUpDown.Value = Convert.ToDecimal(value);
			}
		}


		/// <summary>
		///		<para>Copy the range slider selection into the percentage
		///		numeric up down controls and relay an event</para>
		///	</summary>
		/// <param name="oe">
		///		<para>Not used</para>
		/// </param>
		/// <param name="ex">
		///		<para>Not used</para>
		/// </param>
		private void rangeSlider_ValueChanged(object oe, System.EventArgs ex)
		{
			try
			{
				// Detach the percent handlers while copying the slider. Otherwise each write would
				// be pushed back into the slider and relayed as a further event.
				secondPercentUpDown.ValueChanged -= new EventHandler(secondPercentUpDown_ValueChanged);
				firstPercentUpDown.ValueChanged -= new EventHandler(firstPercentUpDown_ValueChanged);
				secondPercentUpDown.Value = rangeSlider.SelectedMaximum;
				firstPercentUpDown.Value = rangeSlider.SelectedMinimum;
				secondPercentUpDown.ValueChanged += new EventHandler(secondPercentUpDown_ValueChanged);
				firstPercentUpDown.ValueChanged += new EventHandler(firstPercentUpDown_ValueChanged);
				// Exactly one event is relayed for a slider move.
				if(valueChanged != null)
				{
					valueChanged(oe, ex);
				}
			}
			catch(Exception)
			{}
		}


		/// <summary>
		///		<para>Update the range slider and the start count
		///		based on the starting percentage</para>
		///		<para>Relay an event whenever the starting percentage changes</para>
		///	</summary>
		/// <param name="oe">
		///		<para>Not used</para>
		///	</param>
		/// <param name="ex">
		///		<para>Not used</para>
		///	</param>
		private void firstPercentUpDown_ValueChanged(object oe, System.EventArgs ex)
		{
			try
			{
				// Keep end >= start by raising the end. That assignment runs the end's handler,
				// which also relays an event.
				if(firstPercentUpDown.Value>secondPercentUpDown.Value)
				{
					secondPercentUpDown.Value = firstPercentUpDown.Value;
				}
				rangeSlider.SelectedMinimum = Convert.ToInt32(firstPercentUpDown.Value);
				// Listeners are told before the count box is updated, so during the event
				// FirstCount still holds the previous value.
				if(valueChanged!=null)
				{
					valueChanged(oe, ex);
				}

				// Count = percent / 100 * TotalCount. For example, 20% of 250 is 50. A value above
				// the box maximum throws and is swallowed by the catch.
				firstCountUpDown.Value = Convert.ToDecimal((Convert.ToDouble(firstPercentUpDown.Value)/100.0)*TotalCount);
			}
			catch(Exception)
			{}
		}

		/// <summary>
		///		<para>Update the range slider and the length count
		///		based on the ending percentage</para>
		///		<para>Relay an event whenever the ending percentage changes</para>
		///	</summary>
		/// <param name="oe">
		///		<para>Not used</para>
		///	</param>
		/// <param name="ex">
		///		<para>Not used</para>
		///	</param>
		private void secondPercentUpDown_ValueChanged(object oe, System.EventArgs ex)
		{
			try
			{
				// Keep start <= end by lowering the start, which runs the start's handler in turn.
				if(secondPercentUpDown.Value<firstPercentUpDown.Value)
				{
					firstPercentUpDown.Value = secondPercentUpDown.Value;
				}
				rangeSlider.SelectedMaximum = Convert.ToInt32(secondPercentUpDown.Value);
				if(valueChanged!=null)
				{
					valueChanged(oe, ex);
				}

				// For example, 100% of 250 gives 250, which equals the box maximum set from
				// TotalCount.
				secondCountUpDown.Value = Convert.ToDecimal((Convert.ToDouble(secondPercentUpDown.Value)/100.0)*TotalCount);
			}
			catch(Exception)
			{}
		}


		/// <summary>
		///		<para>Update the starting percentage on a direct change
		///		to the start count numeric up down control</para>
		///	</summary>
		/// <param name="oe">
		///		<para>Not used</para>
		///	</param>
		/// <param name="ex">
		///		<para>Not used</para>
		///	</param>
		private void firstCountUpDown_ValueChanged(object oe, System.EventArgs ex)
		{
			// Detach this handler so the percent handler, which writes this box back, cannot
			// re-enter it.
			firstCountUpDown.ValueChanged -= new EventHandler(firstCountUpDown_ValueChanged);
			// Percent = 100 * count / TotalCount. For example, 50 of 250 gives 20.
			firstPercentUpDown.Value = Convert.ToDecimal((100.0*Convert.ToDouble(firstCountUpDown.Value))/TotalCount);
			firstCountUpDown.ValueChanged += new EventHandler(firstCountUpDown_ValueChanged);
		}


		/// <summary>
		///		<para>Update the ending percentage on a direct change
		///		to the length count numeric up down control</para>
		///	</summary>
		/// <param name="oe">
		///		<para>Not used</para>
		///	</param>
		/// <param name="ex">
		///		<para>Not used</para>
		///	</param>
		private void secondCountUpDown_ValueChanged(object oe, System.EventArgs ex)
		{
			secondCountUpDown.ValueChanged -= new EventHandler(secondCountUpDown_ValueChanged);
			// For example, 125 of 250 gives 50%. The percent handler then updates the slider and
			// relays the event.
			secondPercentUpDown.Value = Convert.ToDecimal((100.0*Convert.ToDouble(secondCountUpDown.Value))/TotalCount);
			secondCountUpDown.ValueChanged += new EventHandler(secondCountUpDown_ValueChanged);
		}


		private void rangeSlider_Load(object oe, System.EventArgs ex)
		{

		}


		/// <summary>
		/// Only stored and returned; nothing else in this control reads it.
		/// </summary>
		public bool IsWrapAround
		{
			get
			{
				return isWrapAround;
			}
			set
			{
				isWrapAround = value;
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.firstPercentUpDown = new System.Windows.Forms.NumericUpDown();
			this.percentageLabel1 = new System.Windows.Forms.Label();
			this.percentLabel1 = new System.Windows.Forms.Label();
			this.secondPercentUpDown = new System.Windows.Forms.NumericUpDown();
			this.percentLabel2 = new System.Windows.Forms.Label();
			this.percentageLabel2 = new System.Windows.Forms.Label();
			this.firstPercentLabel = new System.Windows.Forms.Label();
			this.secondPercentLabel = new System.Windows.Forms.Label();
			this.firstCountLabel = new System.Windows.Forms.Label();
			this.secondCountLabel = new System.Windows.Forms.Label();
			this.firstCountUpDown = new System.Windows.Forms.NumericUpDown();
			this.secondCountUpDown = new System.Windows.Forms.NumericUpDown();
			this.rangeSlider = new RangeSlider();
			((System.ComponentModel.ISupportInitialize)(this.firstPercentUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.secondPercentUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.firstCountUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.secondCountUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// firstPercentUpDown
			// 
			this.firstPercentUpDown.DecimalPlaces = 4;
			this.firstPercentUpDown.Location = new System.Drawing.Point(91, 12);
			this.firstPercentUpDown.Name = "firstPercentUpDown";
			this.firstPercentUpDown.Size = new System.Drawing.Size(65, 20);
			this.firstPercentUpDown.TabIndex = 3;
			this.firstPercentUpDown.ValueChanged += new System.EventHandler(this.firstPercentUpDown_ValueChanged);
			// 
			// percentageLabel1
			// 
			this.percentageLabel1.AutoSize = true;
			this.percentageLabel1.Location = new System.Drawing.Point(19, 30);
			this.percentageLabel1.Name = "percentageLabel1";
			this.percentageLabel1.Size = new System.Drawing.Size(33, 13);
			this.percentageLabel1.TabIndex = 0;
			this.percentageLabel1.Text = "Percentage";
			// 
			// percentLabel1
			// 
			this.percentLabel1.AutoSize = true;
			this.percentLabel1.Location = new System.Drawing.Point(193, 30);
			this.percentLabel1.Name = "percentLabel1";
			this.percentLabel1.Size = new System.Drawing.Size(23, 13);
			this.percentLabel1.TabIndex = 2;
			this.percentLabel1.Text = "Percent";
			// 
			// secondPercentUpDown
			// 
			this.secondPercentUpDown.DecimalPlaces = 4;
			this.secondPercentUpDown.Location = new System.Drawing.Point(258, 12);
			this.secondPercentUpDown.Name = "secondPercentUpDown";
			this.secondPercentUpDown.Size = new System.Drawing.Size(65, 20);
			this.secondPercentUpDown.TabIndex = 5;
			this.secondPercentUpDown.ValueChanged += new System.EventHandler(this.secondPercentUpDown_ValueChanged);
			// 
			// percentLabel2
			// 
			this.percentLabel2.AutoSize = true;
			this.percentLabel2.Location = new System.Drawing.Point(193, 30);
			this.percentLabel2.Name = "percentLabel2";
			this.percentLabel2.Size = new System.Drawing.Size(23, 13);
			this.percentLabel2.TabIndex = 2;
			this.percentLabel2.Text = "Percent";
			// 
			// percentageLabel2
			// 
			this.percentageLabel2.AutoSize = true;
			this.percentageLabel2.Location = new System.Drawing.Point(19, 30);
			this.percentageLabel2.Name = "percentageLabel2";
			this.percentageLabel2.Size = new System.Drawing.Size(33, 13);
			this.percentageLabel2.TabIndex = 0;
			this.percentageLabel2.Text = "Percentage";
			// 
			// firstPercentLabel
			// 
			this.firstPercentLabel.AutoSize = true;
			this.firstPercentLabel.Location = new System.Drawing.Point(35, 14);
			this.firstPercentLabel.Name = "firstPercentLabel";
			this.firstPercentLabel.Size = new System.Drawing.Size(50, 13);
			this.firstPercentLabel.TabIndex = 2;
			this.firstPercentLabel.Text = "Percentage";
			// 
			// secondPercentLabel
			// 
			this.secondPercentLabel.AutoSize = true;
			this.secondPercentLabel.Location = new System.Drawing.Point(209, 14);
			this.secondPercentLabel.Name = "secondPercentLabel";
			this.secondPercentLabel.Size = new System.Drawing.Size(40, 13);
			this.secondPercentLabel.TabIndex = 4;
			this.secondPercentLabel.Text = "Percent";
			// 
			// firstCountLabel
			// 
			this.firstCountLabel.AutoSize = true;
			this.firstCountLabel.Location = new System.Drawing.Point(35, 95);
			this.firstCountLabel.Name = "firstCountLabel";
			this.firstCountLabel.Size = new System.Drawing.Size(53, 13);
			this.firstCountLabel.TabIndex = 7;
			this.firstCountLabel.Text = "Location";
			// 
			// secondCountLabel
			// 
			this.secondCountLabel.AutoSize = true;
			this.secondCountLabel.Location = new System.Drawing.Point(209, 95);
			this.secondCountLabel.Name = "secondCountLabel";
			this.secondCountLabel.Size = new System.Drawing.Size(43, 13);
			this.secondCountLabel.TabIndex = 8;
			this.secondCountLabel.Text = "Length";
			// 
			// firstCountUpDown
			// 
			this.firstCountUpDown.Location = new System.Drawing.Point(91, 92);
			this.firstCountUpDown.Name = "firstCountUpDown";
			this.firstCountUpDown.Size = new System.Drawing.Size(100, 20);
			this.firstCountUpDown.TabIndex = 9;
			this.firstCountUpDown.ThousandsSeparator = true;
			this.firstCountUpDown.ValueChanged += new System.EventHandler(this.firstCountUpDown_ValueChanged);
			// 
			// secondCountUpDown
			// 
			this.secondCountUpDown.Location = new System.Drawing.Point(258, 93);
			this.secondCountUpDown.Name = "secondCountUpDown";
			this.secondCountUpDown.Size = new System.Drawing.Size(100, 20);
			this.secondCountUpDown.TabIndex = 10;
			this.secondCountUpDown.ThousandsSeparator = true;
			this.secondCountUpDown.ValueChanged += new System.EventHandler(this.secondCountUpDown_ValueChanged);
			// 
			// rangeSlider
			// 
			this.rangeSlider.LineColor = System.Drawing.Color.Black;
			this.rangeSlider.Location = new System.Drawing.Point(29, 38);
			this.rangeSlider.Maximum = 100;
			this.rangeSlider.SelectedMaximum = 0;
			this.rangeSlider.Minimum = 0;
			this.rangeSlider.SelectedMinimum = 0;
			this.rangeSlider.Name = "rangeSlider";
			this.rangeSlider.Size = new System.Drawing.Size(340, 40);
			this.rangeSlider.TabIndex = 6;
			this.rangeSlider.Load += new System.EventHandler(this.rangeSlider_Load);
			this.rangeSlider.ValueChanged += new System.EventHandler(this.rangeSlider_ValueChanged);
			// 
			// LinkedPercentControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.secondCountUpDown);
			this.Controls.Add(this.firstCountUpDown);
			this.Controls.Add(this.secondCountLabel);
			this.Controls.Add(this.firstCountLabel);
			this.Controls.Add(this.rangeSlider);
			this.Controls.Add(this.secondPercentUpDown);
			this.Controls.Add(this.secondPercentLabel);
			this.Controls.Add(this.firstPercentUpDown);
			this.Controls.Add(this.firstPercentLabel);
			this.Name = "LinkedPercentControl";
			this.Size = new System.Drawing.Size(384, 141);
			((System.ComponentModel.ISupportInitialize)(this.firstPercentUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.secondPercentUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.firstCountUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.secondCountUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private NumericUpDown firstPercentUpDown;
		private Label percentageLabel1;
		private Label percentLabel1;
		private NumericUpDown secondPercentUpDown;
		private Label percentLabel2;
		private Label percentageLabel2;
		private Label firstPercentLabel;
		private Label secondPercentLabel;
		private RangeSlider rangeSlider;
		private Label firstCountLabel;
		private Label secondCountLabel;
		private NumericUpDown firstCountUpDown;
		private NumericUpDown secondCountUpDown;
	}
}
