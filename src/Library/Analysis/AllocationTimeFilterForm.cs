/*
 * Dialog that lets the user pick an allocation time window as two integer tick counts, StartTime
 * and EndTime, entered in the unit chosen in the Type combo box. OnTypeSelectedIndexChanged either
 * binds the start and end boxes to user marks or turns them into free text showing the current
 * range in that unit. OnOkClick turns the text back into ticks, using the last "Attach" or
 * "Snapshot" mark as the reference point. It then checks that start is before end and closes with
 * OK. SetTimeRange or the properties can seed a range before the form is shown.
 */
using System.Linq;

namespace Analysis
{
	internal sealed class AllocationTimeFilterForm : System.Windows.Forms.Form
	{
		private readonly IAnalysisContext AnalyzerSession;

		/// <summary>
		/// Zero means no range yet: the type handler leaves the boxes alone while StartTime is 0,
		/// and "None" sets both back to 0.
		/// </summary>
		private int startTime = 0;

		private int endTime;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.Button buttonOK;

		private System.Windows.Forms.Button btnCancel;

		private System.Windows.Forms.ComboBox Type;

		private System.Windows.Forms.ComboBox comboBoxStart;

		private System.Windows.Forms.ComboBox comboBoxEnd;

		public AllocationTimeFilterForm(IAnalysisContext context)
		{
			AnalyzerSession = context;
			InitializeComponent();
			// Index 0 is "Relative Start Time [ms]", and setting it already fires the type
			// handler, since that handler is wired in InitializeComponent.
			Type.SelectedIndex = 0;
			comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			comboBoxStart.Items.Clear();
			comboBoxEnd.Items.Clear();
			comboBoxStart.DataSource = null;
			comboBoxEnd.DataSource = null;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			// Runs the type handler again, so a range set after construction appears in the boxes
			// when the form opens.
			OnTypeSelectedIndexChanged(null, null);
			base.OnLoad(e);
		}

		public int StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		public int EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
			}
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			Pelreza.RuntimeAnalyzer.UserMarkInfo attachMark;
			switch (Type.Text)
			{
				case "User Marks":
					// In this mode both boxes are bound with ValueMember "TickCount", so
					// SelectedValue is the mark's tick. With no selection, the earlier value
					// stays.
					if (comboBoxStart.SelectedValue is int startTick)
					{
						StartTime = startTick;
					}

					if (comboBoxEnd.SelectedValue is int endTick)
					{
						EndTime = endTick;
					}
					break;
				case "Object Age [ms]":
					// Age is counted back from the last Snapshot tick. With snapshot 10000, a
					// start of "500" and an end of "2000" give 9500 and 8000, and the swap below
					// yields 8000..9500.
					Pelreza.RuntimeAnalyzer.UserMarkInfo snapshotMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Snapshot");
					if (snapshotMark != null)
					{
						// double.Parse accepts group separators such as "1,500", and the cast
						// drops any fraction. A parse failure leaves the previous value, and the
						// check after the switch then judges it.
						try
						{
							StartTime = snapshotMark.TickCount - (int)double.Parse(comboBoxStart.Text);
						}
						catch
						{
						}

						try
						{
							EndTime = snapshotMark.TickCount - (int)double.Parse(comboBoxEnd.Text);
						}
						catch
						{
						}

						if (StartTime > EndTime)
						{
							int swap = StartTime;
							StartTime = EndTime;
							EndTime = swap;
						}
					}

					break;
				case "Relative Start Time [ms]":
					// Offsets are added to the Attach tick. With attach at 2000, "100" and "300"
					// give 2100 and 2300.
					attachMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Attach");
					if (attachMark != null)
					{
						try
						{
							StartTime = attachMark.TickCount + (int)double.Parse(comboBoxStart.Text);
						}
						catch
						{
						}

						try
						{
							EndTime = attachMark.TickCount + (int)double.Parse(comboBoxEnd.Text);
						}
						catch
						{
						}
					}

					break;
				case "Date Time":
					attachMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Attach");
					if (attachMark != null)
					{
						try
						{
							// NoCurrentDateDefault gives a time-only entry the date of
							// DateTime.MinValue. That date is then replaced by the attach day, so
							// "12:00:01.500" means that time on the attach date.
							System.DateTime end = System.DateTime.Parse(comboBoxEnd.Text, null, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
							if (end.Date == System.DateTime.MinValue.Date)
							{
								end = attachMark.TimeStamp.Date + end.TimeOfDay;
							}

							EndTime = ToTickCount(end);
						}
						catch (System.Exception)
						{
						}

						try
						{
							System.DateTime start = System.DateTime.Parse(comboBoxStart.Text, null, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
							if (start.Date == System.DateTime.MinValue.Date)
							{
								start = attachMark.TimeStamp.Date + start.TimeOfDay;
							}

							StartTime = ToTickCount(start);
						}
						catch (System.Exception)
						{
						}
					}

					break;
			}

			// "None" clears the range and skips validation. An equal or reversed range shows an
			// error and leaves the dialog open.
			if (Type.Text == "None")
			{
				StartTime = 0;
				EndTime = 0;
			}
			else if (StartTime >= EndTime)
			{
				System.Windows.Forms.MessageBox.Show(this, "End time must be greater than start time.", "Validation Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}

			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Adds the milliseconds between d and the last Attach mark to that mark's tick: attach at
		/// 10:00:00.000 with tick 5000 and d = 10:00:02.250 give 7250. With no Attach mark, it uses
		/// the session attach time and the last Snapshot mark instead. DateTime.MinValue,
		/// DateTime.MaxValue, or neither mark present give 0, which means unset.
		/// </summary>
		private int ToTickCount(System.DateTime d)
		{
			if (d.Equals(System.DateTime.MinValue))
			{
				return 0;
			}

			if (d.Equals(System.DateTime.MaxValue))
			{
				return 0;
			}

			Pelreza.RuntimeAnalyzer.UserMarkInfo attachMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Attach");
			if (attachMark != null)
			{
				double offset;
				offset = d.Subtract(attachMark.TimeStamp).TotalMilliseconds;
				return attachMark.TickCount + (int)offset;
			}

			System.DateTime attachTime = AnalyzerSession.ToDateTime(AnalyzerSession.AttachTime);
			double sinceAttach = d.Subtract(attachTime).TotalMilliseconds;
			Pelreza.RuntimeAnalyzer.UserMarkInfo snapshotMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Snapshot");
			if (snapshotMark != null)
			{
				double snapshotOffset = (snapshotMark.TimeStamp - attachTime).TotalMilliseconds;
				// Snapshot tick plus (d − attach) minus (snapshot − attach), with each term
				// truncated to int on its own.
				return snapshotMark.TickCount + (int)sinceAttach - (int)snapshotOffset;
			}

			return 0;
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void OnTypeSelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxStart.Enabled = true;
			comboBoxEnd.Enabled = true;
			switch (Type.Text)
			{
				case "User Marks":
					System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.UserMarkInfo> marks = AnalyzerSession.UserEventMarksProvider.GetEventsAsDataTable();
					// The end box gets its own copy of the list, so the two boxes do not share one
					// binding position.
					System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.UserMarkInfo> endMarks = new System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.UserMarkInfo>();
					endMarks.AddRange(marks);
					comboBoxStart.DataSource = marks;
					comboBoxStart.DisplayMember = "EventText";
					comboBoxStart.ValueMember = "TickCount";
					comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					try
					{
						// The start box defaults to the first mark and the end box to the last.
						// With no marks the value is null, and any exception from the assignment
						// is ignored.
						comboBoxStart.SelectedValue = marks.FirstOrDefault()?.TickCount;
					}
					catch (System.Exception)
					{
					}

					comboBoxEnd.DataSource = endMarks;
					comboBoxEnd.DisplayMember = "EventText";
					comboBoxEnd.ValueMember = "TickCount";
					try
					{
						comboBoxEnd.SelectedValue = marks.LastOrDefault()?.TickCount;
					}
					catch (System.Exception)
					{
					}

					comboBoxEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					break;
				default:
					comboBoxStart.DataSource = null;
					comboBoxEnd.DataSource = null;
					comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
					comboBoxEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
					if (StartTime == 0)
					{
						break;
					}

					Pelreza.RuntimeAnalyzer.UserMarkInfo snapshotMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Snapshot");
					Pelreza.RuntimeAnalyzer.UserMarkInfo attachMark = AnalyzerSession.UserEventMarksProvider.GetLastByType("Attach");
					switch (Type.Text)
					{
						case "Object Age [ms]":
							if (snapshotMark != null)
							{
								// This reverses the OK conversion: snapshot 10000 and StartTime
								// 8000 give "2,000", and the N0 separators parse back on OK.
								comboBoxStart.Text = (snapshotMark.TickCount - StartTime).ToString("N0");
								comboBoxEnd.Text = (snapshotMark.TickCount - EndTime).ToString("N0");
							}

							break;
						case "Relative Start Time [ms]":
							if (attachMark != null)
							{
								comboBoxStart.Text = (StartTime - attachMark.TickCount).ToString("N0");
								comboBoxEnd.Text = (EndTime - attachMark.TickCount).ToString("N0");
							}

							break;
						case "Date Time":
							if (attachMark != null)
							{
								// Only the time of day is shown. On OK the date comes back from
								// the attach mark.
								System.DateTime start = attachMark.TimeStamp.AddMilliseconds(StartTime - attachMark.TickCount);
								comboBoxStart.Text = start.ToString("HH:mm:ss.fff");
								System.DateTime end = attachMark.TimeStamp.AddMilliseconds(EndTime - attachMark.TickCount);
								comboBoxEnd.Text = end.ToString("HH:mm:ss.fff");
							}

							break;
						case "None":
							StartTime = 0;
							EndTime = 0;
							comboBoxStart.Text = string.Empty;
							comboBoxEnd.Text = string.Empty;
							comboBoxStart.Enabled = false;
							comboBoxEnd.Enabled = false;
							break;
					}

					break;
			}
		}

		/// <summary>
		/// Each DateTime goes through ToTickCount, so a MinValue or MaxValue bound becomes 0.
		/// </summary>
		public void SetTimeRange(Pelreza.RuntimeAnalyzer.Controls.TimeRangeEventArgs e)
		{
			StartTime = ToTickCount(e.StartTime);
			EndTime = ToTickCount(e.EndTime);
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
		/// The order of the Type items fixes index 0, which the constructor selects.
		/// </summary>
		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			buttonOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			Type = new System.Windows.Forms.ComboBox();
			comboBoxStart = new System.Windows.Forms.ComboBox();
			comboBoxEnd = new System.Windows.Forms.ComboBox();
			SuspendLayout();
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(13, 30);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(47, 20);
			label1.TabIndex = 0;
			label1.Text = "Type:";
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 65);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(48, 20);
			label2.TabIndex = 1;
			label2.Text = "Start:";
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(13, 100);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(42, 20);
			label3.TabIndex = 2;
			label3.Text = "End:";
			buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			buttonOK.Location = new System.Drawing.Point(174, 166);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 33);
			buttonOK.TabIndex = 3;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(OnOkClick);
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(260, 166);
			btnCancel.Name = "buttonCancel";
			btnCancel.Size = new System.Drawing.Size(75, 33);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(OnCancelClick);
			Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			Type.FormattingEnabled = true;
			Type.Items.AddRange(new object[]
				{
					"Relative Start Time [ms]", 
					"Date Time", 
					"User Marks", "Object Age [ms]", "None"
				});
			Type.Location = new System.Drawing.Point(93, 30);
			Type.Name = "comboBoxType";
			Type.Size = new System.Drawing.Size(199, 28);
			Type.TabIndex = 5;
			Type.SelectedIndexChanged += new System.EventHandler(OnTypeSelectedIndexChanged);
			comboBoxStart.FormattingEnabled = true;
			comboBoxStart.Location = new System.Drawing.Point(93, 65);
			comboBoxStart.Name = "comboBoxStartTime";
			comboBoxStart.Size = new System.Drawing.Size(199, 28);
			comboBoxStart.TabIndex = 6;
			comboBoxEnd.FormattingEnabled = true;
			comboBoxEnd.Location = new System.Drawing.Point(93, 100);
			comboBoxEnd.Name = "comboBoxEndTime";
			comboBoxEnd.Size = new System.Drawing.Size(199, 28);
			comboBoxEnd.TabIndex = 7;
			AcceptButton = buttonOK;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(347, 212);
			Controls.Add(comboBoxEnd);
			Controls.Add(comboBoxStart);
			Controls.Add(Type);
			Controls.Add(btnCancel);
			Controls.Add(buttonOK);
			Controls.Add(label3);
			Controls.Add(label2);
			Controls.Add(label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = "AllocationTimeFilterForm";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Allocation Time Filter";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
