/*
 * Lets the user pick a range either as start and end percentages, through two spin boxes and a
 * two-thumb slider, or as start and end positions, through two byte spin boxes, and keeps all four
 * in step. Moving the slider copies its thumbs into the percent boxes. A percent change keeps
 * start no greater than end, moves the matching thumb and converts the percent to a position using
 * TraceFileSize. A position change converts back to a percent, which then runs the same percent
 * path. The slider and percent handlers raise ValueChanged, and TraceFileSize must be set after
 * InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.norberteder.examples.TrackBarExample;

namespace TAControlLibrary.MemoryFilter
{
	public class MemoryRangeFilterControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NumericUpDown numUDStartPositionInPercent;
		private System.Windows.Forms.Label lblPosStart;
		private System.Windows.Forms.Label lblPosStart2;
		private System.Windows.Forms.NumericUpDown numUDEndPositionInPercent;
		private System.Windows.Forms.Label lblMemoryLogStreamRangeFThroughput;
		private System.Windows.Forms.Label lblMemoryP4RangeFThroughput;
		private System.Windows.Forms.Label lblPosEnd;
		private System.Windows.Forms.Label lblPosStartValue;
		private com.norberteder.examples.TrackBarExample.DoubleTrackBar doubleTrackBar;
		private Label label1;
		private Label label2;
		private NumericUpDown numUValidBytesFrom;
		private NumericUpDown numUValidBytesTo;

		/// <summary>
		/// Because the TraceFileSize setter stores length/4, every byte position and percentage
		/// conversion in this control works on that quarter value, not on the raw length.
		/// </summary>
		public MemoryRangeFilterControl(long length)
		{
			traceFileLength = length;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // This runs after InitializeComponent because the setter writes the byte boxes'
            // maxima, and those boxes do not exist before it.
            TraceFileSize = length;
			numUDEndPositionInPercent.ValueChanged += FilterChanged;
			numUDStartPositionInPercent.ValueChanged += StartValueChanged;
			doubleTrackBar.Minimum=0;
			doubleTrackBar.Maximum=100;
			doubleTrackBar.MinValue=0;
			doubleTrackBar.MaxValue=100;
			numUDStartPositionInPercent.Value=0;
			numUDEndPositionInPercent.Value=100;
			// These two lines overwrite the maxima that TraceFileSize just set with the quartered
			// length, so both stay equal to traceFileLength.
			numUValidBytesFrom.Maximum=traceFileLength;
			numUValidBytesTo.Maximum=traceFileLength;
			// Both handlers run once by hand so the slider and byte boxes pick up the initial 0
			// and 100 percent values.
			FilterChanged(null,null);
			StartValueChanged(null,null);
		}

		/// <summary>
		/// The slider and percent handlers raise this after updating the other controls. A byte box
		/// edit reaches it through the percent handler it triggers.
		/// </summary>
		public event EventHandler ValueChanged;

		private long traceFileLength;
	    /// <summary>
	    /// Reading returns the quartered value, not the one assigned: setting 4000 and then reading
	    /// gives 1000.
	    /// </summary>
	    public long TraceFileSize
		{
		    get => traceFileLength;
		    set 
			{ 
				// Quartered: a length of 4000 stores 1000, so 50% maps to byte position 500.
				traceFileLength = value/4L; 
				numUValidBytesTo.Maximum =  (value/4L);
				numUValidBytesFrom.Maximum =  (value/4L);
			}
	    }

		/// <summary>
		/// Reading converts the start spin box value to a double. Writing fires StartValueChanged,
		/// so the slider and the start byte box follow.
		/// </summary>
		public double PositionStartPercentage
		{
			get { return Convert.ToDouble(numUDStartPositionInPercent.Value); }
			set
			{
				// The input is clamped to the spin box range, then to 0..100. Any exception, such
				// as a NaN that cannot convert to decimal, is swallowed and the value is left as
				// it was.
				try
				{  numUDStartPositionInPercent.Value=Math.Min(Math.Max(Convert.ToDecimal(value),numUDStartPositionInPercent.Minimum),numUDStartPositionInPercent.Maximum);
					numUDStartPositionInPercent.Value=Math.Min(numUDStartPositionInPercent.Value,100);
					numUDStartPositionInPercent.Value=Math.Max(numUDStartPositionInPercent.Value,0);
				}
				catch (Exception ex)
				{
				}
			}
		}

		public double PositionEndPercentage
		{
			get { return Convert.ToDouble(numUDEndPositionInPercent.Value); }
			set
			{

				// Clamped like the start value, but with no try block: a value that cannot convert
				// to decimal throws to the caller.
				numUDEndPositionInPercent.Value=Math.Min(Math.Max(Convert.ToDecimal(value),numUDEndPositionInPercent.Minimum),numUDEndPositionInPercent.Maximum);
				numUDEndPositionInPercent.Value=Math.Min(numUDEndPositionInPercent.Value,100);
				numUDEndPositionInPercent.Value=Math.Max(numUDEndPositionInPercent.Value,0);
			}
		}
		/// <summary>
		/// Writing runs numUValidBytesFrom_ValueChanged, which turns the position into a start
		/// percent. NumericUpDown throws ArgumentOutOfRangeException for a value outside the box's
		/// Minimum and Maximum, and this setter does not catch it.
		/// </summary>
		public long PositionStart
		{
			get { return Convert.ToInt64(numUValidBytesFrom.Value); }
			set
			{
					numUValidBytesFrom.Value=Convert.ToDecimal(value);
			}
		}

		/// <summary>
		/// Works like PositionStart, but for the end byte box, which drives the end percent.
		/// </summary>
		public long PositionEnd
		{
			get { return Convert.ToInt64(numUValidBytesTo.Value); }
			set
			{
				numUValidBytesTo.Value=Convert.ToDecimal(value);
			}
		}

		#region Event Handling

		private void doubleTrackBar_OnTrackBarChange(object sender, EventArgs e)
		{
			try
			{
				// The handlers are detached so that copying slider values into the spin boxes does
				// not push them back into the slider. ValueChanged is raised only once, after both
				// values are set.
				numUDEndPositionInPercent.ValueChanged -= FilterChanged;
				numUDStartPositionInPercent.ValueChanged -= StartValueChanged;
				// The slider thumbs hold whole numbers, so the percent boxes receive integers here
				// even though they show four decimals.
				numUDEndPositionInPercent.Value = doubleTrackBar.MaxValue; 
				numUDStartPositionInPercent.Value = doubleTrackBar.MinValue;
				numUDEndPositionInPercent.ValueChanged += FilterChanged;
				numUDStartPositionInPercent.ValueChanged += StartValueChanged;
				if (ValueChanged != null) ValueChanged(sender,e);
            }
			catch (Exception ex)
			{
			}
		}
		private void StartValueChanged(object sender,EventArgs e)
		{
			try
			{
				// This keeps start no greater than end by dragging end up, which in turn raises
				// FilterChanged.
				if (numUDStartPositionInPercent.Value>numUDEndPositionInPercent.Value) numUDEndPositionInPercent.Value=numUDStartPositionInPercent.Value;
				// Convert.ToInt32 rounds to the nearest integer and sends halves to even: 33.3333
				// puts the thumb at 33, and 24.5 puts it at 24.
				doubleTrackBar.MinValue=Convert.ToInt32(numUDStartPositionInPercent.Value);
				// Percent to position: 25% of 1000 gives 250. A result above the byte box maximum
				// throws and is swallowed.
				numUValidBytesFrom.Value=Convert.ToDecimal(Convert.ToDouble(numUDStartPositionInPercent.Value)/100.0*TraceFileSize);
				if (ValueChanged != null) ValueChanged(sender,e);
			}
			catch (Exception ex)
			{
			}
		}

		private void FilterChanged(object sender,EventArgs e)
		{
			try
			{
				// This keeps end no smaller than start by pulling start down.
				if (numUDEndPositionInPercent.Value<numUDStartPositionInPercent.Value) numUDStartPositionInPercent.Value=numUDEndPositionInPercent.Value;
				doubleTrackBar.MaxValue=Convert.ToInt32(numUDEndPositionInPercent.Value);
				// Percent to position: 100% of 1000 gives 1000, exactly the box maximum, so the
				// full range still fits.
				numUValidBytesTo.Value=Convert.ToDecimal(Convert.ToDouble(numUDEndPositionInPercent.Value)/100.0*TraceFileSize);
				if (ValueChanged != null) ValueChanged(sender,e);
			}
			catch (Exception ex)
			{
			}
			
		}

		private void numUValidBytesFrom_ValueChanged(object sender, EventArgs e)
		{
			// Detaching stops the percent handler's write-back to this box from re-entering here.
			// With TraceFileSize zero the division gives NaN or infinity, and the decimal
			// conversion throws.
			numUValidBytesFrom.ValueChanged-=numUValidBytesFrom_ValueChanged;
			// Position to percent: 250 with a TraceFileSize of 1000 gives 25. If the percent box
			// already holds that value, NumericUpDown raises no further change.
			numUDStartPositionInPercent.Value=Convert.ToDecimal((double)100*Convert.ToDouble(numUValidBytesFrom.Value)/TraceFileSize);
			numUValidBytesFrom.ValueChanged+=numUValidBytesFrom_ValueChanged;
		}

		/// <summary>
		/// Mirrors the start handler for the end box. There is no try block, so a failing
		/// conversion propagates to whatever set the box.
		/// </summary>
		private void numUValidBytesTo_ValueChanged(object sender, EventArgs e)
		{
			numUValidBytesTo.ValueChanged-=numUValidBytesTo_ValueChanged;
			numUDEndPositionInPercent.Value=Convert.ToDecimal(((double)100*Convert.ToDouble(numUValidBytesTo.Value)/TraceFileSize));
			numUValidBytesTo.ValueChanged+=numUValidBytesTo_ValueChanged;
		}

		/// <summary>
		/// Does nothing. InitializeComponent wires it to the slider's Load event.
		/// </summary>
		private void doubleTrackBar_Load(object sender, EventArgs e)
		{

		}

		#endregion

		public bool IsWrapAround {get => isWrapAround;
			set => isWrapAround = value;
		}

		private bool isWrapAround = false;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Vom Designer generierter Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.numUDStartPositionInPercent = new System.Windows.Forms.NumericUpDown();
            this.lblPosStart = new System.Windows.Forms.Label();
            this.lblPosEnd = new System.Windows.Forms.Label();
            this.numUDEndPositionInPercent = new System.Windows.Forms.NumericUpDown();
            this.lblMemoryLogStreamRangeFThroughput = new System.Windows.Forms.Label();
            this.lblMemoryP4RangeFThroughput = new System.Windows.Forms.Label();
            this.lblPosStartValue = new System.Windows.Forms.Label();
            this.lblPosStart2 = new System.Windows.Forms.Label();
            this.doubleTrackBar = new com.norberteder.examples.TrackBarExample.DoubleTrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numUValidBytesFrom = new System.Windows.Forms.NumericUpDown();
            this.numUValidBytesTo = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numUDStartPositionInPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDEndPositionInPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUValidBytesFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUValidBytesTo)).BeginInit();
            this.SuspendLayout();
            // 
            // numUDStartPositionInPercent
            // 
            this.numUDStartPositionInPercent.DecimalPlaces = 4;
            this.numUDStartPositionInPercent.Location = new System.Drawing.Point(91, 12);
            this.numUDStartPositionInPercent.Name = "numUDStartPositionInPercent";
            this.numUDStartPositionInPercent.Size = new System.Drawing.Size(65, 20);
            this.numUDStartPositionInPercent.TabIndex = 3;
            this.numUDStartPositionInPercent.ValueChanged += new System.EventHandler(this.StartValueChanged);
            // 
            // lblPosStart
            // 
            this.lblPosStart.AutoSize = true;
            this.lblPosStart.Location = new System.Drawing.Point(19, 30);
            this.lblPosStart.Name = "lblPosStart";
            this.lblPosStart.Size = new System.Drawing.Size(33, 13);
            this.lblPosStart.TabIndex = 0;
            this.lblPosStart.Text = "Start:";
            // 
            // lblPosEnd
            // 
            this.lblPosEnd.AutoSize = true;
            this.lblPosEnd.Location = new System.Drawing.Point(193, 30);
            this.lblPosEnd.Name = "lblPosEnd";
            this.lblPosEnd.Size = new System.Drawing.Size(23, 13);
            this.lblPosEnd.TabIndex = 2;
            this.lblPosEnd.Text = "End";
            // 
            // numUDEndPositionInPercent
            // 
            this.numUDEndPositionInPercent.DecimalPlaces = 4;
            this.numUDEndPositionInPercent.Location = new System.Drawing.Point(258, 12);
            this.numUDEndPositionInPercent.Name = "numUDEndPositionInPercent";
            this.numUDEndPositionInPercent.Size = new System.Drawing.Size(65, 20);
            this.numUDEndPositionInPercent.TabIndex = 5;
            this.numUDEndPositionInPercent.ValueChanged += new System.EventHandler(this.FilterChanged);
            // 
            // lblMemoryLogStreamRangeFThroughput
            // 
            this.lblMemoryLogStreamRangeFThroughput.AutoSize = true;
            this.lblMemoryLogStreamRangeFThroughput.Location = new System.Drawing.Point(193, 30);
            this.lblMemoryLogStreamRangeFThroughput.Name = "lblMemoryLogStreamRangeFThroughput";
            this.lblMemoryLogStreamRangeFThroughput.Size = new System.Drawing.Size(23, 13);
            this.lblMemoryLogStreamRangeFThroughput.TabIndex = 2;
            this.lblMemoryLogStreamRangeFThroughput.Text = "End";
            // 
            // lblMemoryP4RangeFThroughput
            // 
            this.lblMemoryP4RangeFThroughput.AutoSize = true;
            this.lblMemoryP4RangeFThroughput.Location = new System.Drawing.Point(19, 30);
            this.lblMemoryP4RangeFThroughput.Name = "lblMemoryP4RangeFThroughput";
            this.lblMemoryP4RangeFThroughput.Size = new System.Drawing.Size(33, 13);
            this.lblMemoryP4RangeFThroughput.TabIndex = 0;
            this.lblMemoryP4RangeFThroughput.Text = "Start:";
            // 
            // lblPosStartValue
            // 
            this.lblPosStartValue.AutoSize = true;
            this.lblPosStartValue.Location = new System.Drawing.Point(35, 14);
            this.lblPosStartValue.Name = "lblPosStartValue";
            this.lblPosStartValue.Size = new System.Drawing.Size(50, 13);
            this.lblPosStartValue.TabIndex = 2;
            this.lblPosStartValue.Text = "Start Pos:";
            // 
            // lblPosStart2
            // 
            this.lblPosStart2.AutoSize = true;
            this.lblPosStart2.Location = new System.Drawing.Point(209, 14);
            this.lblPosStart2.Name = "lblPosStart2";
            this.lblPosStart2.Size = new System.Drawing.Size(40, 13);
            this.lblPosStart2.TabIndex = 4;
            this.lblPosStart2.Text = "End Pos";
            // 
            // doubleTrackBar
            // 
            this.doubleTrackBar.LineColor = System.Drawing.Color.Black;
            this.doubleTrackBar.Location = new System.Drawing.Point(29, 38);
            this.doubleTrackBar.Maximum = 100;
            this.doubleTrackBar.MaxValue = 0;
            this.doubleTrackBar.Minimum = 0;
            this.doubleTrackBar.MinValue = 0;
            this.doubleTrackBar.Name = "doubleTrackBar";
            this.doubleTrackBar.Size = new System.Drawing.Size(340, 40);
            this.doubleTrackBar.TabIndex = 6;
            this.doubleTrackBar.Load += new System.EventHandler(this.doubleTrackBar_Load);
            this.doubleTrackBar.OnTrackBarChange += new System.EventHandler(this.doubleTrackBar_OnTrackBarChange);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Start Pos:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(209, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "End Pos";
            // 
            // numUValidBytesFrom
            // 
            this.numUValidBytesFrom.Location = new System.Drawing.Point(91, 92);
            this.numUValidBytesFrom.Name = "numUValidBytesFrom";
            this.numUValidBytesFrom.Size = new System.Drawing.Size(100, 20);
            this.numUValidBytesFrom.TabIndex = 9;
            this.numUValidBytesFrom.ThousandsSeparator = true;
            this.numUValidBytesFrom.ValueChanged += new System.EventHandler(this.numUValidBytesFrom_ValueChanged);
            // 
            // numUValidBytesTo
            // 
            this.numUValidBytesTo.Location = new System.Drawing.Point(258, 93);
            this.numUValidBytesTo.Name = "numUValidBytesTo";
            this.numUValidBytesTo.Size = new System.Drawing.Size(100, 20);
            this.numUValidBytesTo.TabIndex = 10;
            this.numUValidBytesTo.ThousandsSeparator = true;
            this.numUValidBytesTo.ValueChanged += new System.EventHandler(this.numUValidBytesTo_ValueChanged);
            // 
            // MemoryRangeFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numUValidBytesTo);
            this.Controls.Add(this.numUValidBytesFrom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.doubleTrackBar);
            this.Controls.Add(this.numUDEndPositionInPercent);
            this.Controls.Add(this.lblPosStart2);
            this.Controls.Add(this.numUDStartPositionInPercent);
            this.Controls.Add(this.lblPosStartValue);
            this.Name = "MemoryRangeFilterControl";
            this.Size = new System.Drawing.Size(384, 141);
            ((System.ComponentModel.ISupportInitialize)(this.numUDStartPositionInPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDEndPositionInPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUValidBytesFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUValidBytesTo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
