/*
 * Lets the user choose which views a filter is applied to. An origin checkbox stands for the view
 * the filter came from, and a profile group holds one checkbox per view under a tri-state master
 * checkbox. Setting Origin picks the matching view checkbox as the filter source, keeps it checked
 * and disabled, and frees the previous one. Each view checkbox change recomputes the master state,
 * and toggling the master pushes its state to every view checkbox except the source.
 * InitializeComponent must run before Origin is set, because the setter writes to checkBoxOrigin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	/// <summary>
	/// Dialog to select the views a filter is applied to.
	/// </summary>
	public class DlgApplyFilter : Form
	{
		#region Member variables

		/// <summary>
		/// View checkbox matching Origin; null until Origin is first set, and skipped by both the
		/// master-state check and the master toggle.
		/// </summary>
		CheckBox checkBoxFilterSource;
		OriginType origin;

		/// <summary>
		/// Makes OnLoad compute the master state only on the first Load event.
		/// </summary>
		bool initialized = false;

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.CheckBox checkBoxSummary;
		public System.Windows.Forms.CheckBox checkBoxCallerCallee;
		public System.Windows.Forms.CheckBox checkBoxCallstacks;
		public System.Windows.Forms.CheckBox checkBoxTrace;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.CheckBox checkBoxOrigin;
		private System.Windows.Forms.GroupBox groupBoxOrigin;
		public System.Windows.Forms.GroupBox groupBoxProfile;
		private System.Windows.Forms.CheckBox checkBoxProfile;
		public System.Windows.Forms.CheckBox checkBoxCPUUsage;
		public CheckBox checkBoxFunctions;

		#endregion


		#region Construction

		public DlgApplyFilter()
		{
			InitializeComponent();

			Load += new EventHandler(OnLoad);
		}


		#endregion

		#region Properties

		public OriginType Origin
		{
			get { return origin; }
			set
			{
				origin = value;

				// Re-enables and shows the previous source box so it acts as an ordinary view
				// checkbox again before a new one is chosen.
				if( checkBoxFilterSource != null )
				{
					checkBoxFilterSource.Enabled = true;
					checkBoxFilterSource.Visible = true;
				}

				switch( value )
				{
					case OriginType.Summary:
						checkBoxOrigin.Text = "Summary";
						checkBoxFilterSource = checkBoxSummary;
						break;
					case OriginType.Functions:
						checkBoxOrigin.Text = "Function";
						checkBoxFilterSource = checkBoxFunctions;
						break;
					case OriginType.CPUUsage:
						checkBoxOrigin.Text = "Call Usage";
						checkBoxFilterSource = checkBoxCPUUsage;
						break;
					case OriginType.Callstacks:
						checkBoxOrigin.Text = "Callstacks";
						checkBoxFilterSource = checkBoxCallstacks;
						break;
					case OriginType.CallerCallee:
						checkBoxOrigin.Text = Texts.c_strApplyFilter_Callees;
						checkBoxFilterSource = checkBoxCallerCallee;
						break;
					case OriginType.Trace:
						checkBoxOrigin.Text = Texts.c_strApplyFilter_Trace;
						checkBoxFilterSource = checkBoxTrace;
						break;
				}
				
				// The origin view is always included, so the user cannot uncheck it in the profile
				// group.
				if( checkBoxFilterSource != null )
				{
					checkBoxFilterSource.Checked = true;
					checkBoxFilterSource.Enabled = false;
				}
			}
		}

		#endregion


		#region Internal event handling

		/// <summary>
		/// Runs after the caller has set Origin and the checkbox states, so the master checkbox
		/// reflects them when the dialog appears.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if( initialized == false )
			{
				//only once
				initialized = true;
				//calc profile checkbox
				OnChangedProfile();
			}
		}

		/// <summary>
		/// buttonOK also carries DialogResult.OK, so setting it here repeats that result.
		/// </summary>
		void OnButtonOK(object sender, EventArgs e)		
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		void OnButtonCancel(object sender, EventArgs e)	
		{
			DialogResult = DialogResult.Cancel;
			Close();	
		}
			
		void OnChangedProfileCheckBox(object sender, EventArgs e)	
		{
			bool check = checkBoxProfile.Checked;
			// Going from Unchecked to Indeterminate raises CheckedChanged with Checked true.
			// Without this guard, the mixed state set by OnChangedProfile would check every view.
			if( checkBoxProfile.CheckState != CheckState.Indeterminate )
			{
				SetProfileChild(checkBoxSummary, check);
				SetProfileChild(checkBoxCPUUsage, check);
				SetProfileChild(checkBoxFunctions, check);
				SetProfileChild(checkBoxCallerCallee, check);
				SetProfileChild(checkBoxCallstacks, check);
				SetProfileChild(checkBoxTrace, check);
			}
		}

		/// <summary>
		/// Each assignment fires that box's handler, which recomputes the master state.
		/// </summary>
		void SetProfileChild(CheckBox aBox, bool check)
		{
			if( aBox == checkBoxFilterSource )
			{
				//let source box be the way it is
				return;
			}
			aBox.Checked = check;
		}

		void OnChangedSummary(object sender, EventArgs e)			
		{ 
			OnChangedProfile();
		}
		void OnChangedCPUUsage(object sender, EventArgs e)			
		{ 
			OnChangedProfile();
		}
		void OnChangedFunctions(object sender, EventArgs e)			
		{ 
			OnChangedProfile();
		}
		void OnChangedCallerCallee(object sender, EventArgs e)		
		{ 
			OnChangedProfile();
		}
		void OnChangedCallstacks(object sender, EventArgs e)		
		{ 
			OnChangedProfile();
		}
		void OnChangedTrace(object sender, EventArgs e)				
		{ 
			OnChangedProfile();
		}

		/// <summary>
		/// Example: with Summary as the source and the other five visible, if only Functions and
		/// Trace are checked, some are selected but not all, so the master becomes Indeterminate.
		/// If none are checked it becomes Unchecked. If all five are checked it becomes Checked.
		/// </summary>
		void OnChangedProfile()
		{
			bool bAllSelected = true;
			bool bSomeSelected = false;
			
			CheckCheckboxSetting(checkBoxSummary, ref bAllSelected, ref bSomeSelected);
			CheckCheckboxSetting(checkBoxCPUUsage, ref bAllSelected, ref bSomeSelected);
			CheckCheckboxSetting(checkBoxFunctions, ref bAllSelected, ref bSomeSelected);
			CheckCheckboxSetting(checkBoxCallerCallee, ref bAllSelected, ref bSomeSelected);
			CheckCheckboxSetting(checkBoxCallstacks, ref bAllSelected, ref bSomeSelected);
			CheckCheckboxSetting(checkBoxTrace, ref bAllSelected, ref bSomeSelected);

			if( bSomeSelected )
			{
				if( bAllSelected == false )
				{
					//there are several states -> indeterminate
					checkBoxProfile.CheckState = CheckState.Indeterminate;
					return;
				}
			}
			checkBoxProfile.CheckState = bSomeSelected?CheckState.Checked:CheckState.Unchecked;
		}

		/// <summary>
		/// Folds one box into the running flags. The source box and hidden boxes do not count.
		/// </summary>
		void CheckCheckboxSetting(CheckBox aBox, ref bool bAllSelected, ref bool bSomeSelected)
		{
			//check only visible checkboxes
			if( aBox == checkBoxFilterSource)
				return;	//ignore
			if( aBox.Visible)
			{
				bAllSelected = bAllSelected && aBox.Checked;
				bSomeSelected = bSomeSelected || aBox.Checked;
			}
		}

		/// <summary>
		/// True checks every box and disables them all. False only re-enables them and leaves their
		/// checks as they were. The final Origin assignment disables the source box again.
		/// </summary>
		internal void SetProfileMode(bool bReadOnly)
		{
			//select all items in this mode
			if( bReadOnly )
			{
				checkBoxProfile.Checked		= bReadOnly;
				checkBoxTrace.Checked		= bReadOnly;
				checkBoxCallstacks.Checked	= bReadOnly;
				checkBoxCallerCallee.Checked= bReadOnly;
				checkBoxFunctions.Checked	= bReadOnly;
				checkBoxCPUUsage.Checked	= bReadOnly;
				checkBoxSummary.Checked		= bReadOnly;
			}
			//enable read only
			checkBoxProfile.Enabled		= !bReadOnly;
			checkBoxOrigin.Enabled		= !bReadOnly;
			checkBoxSummary.Enabled		= !bReadOnly;
			checkBoxCPUUsage.Enabled	= !bReadOnly;
			checkBoxFunctions.Enabled	= !bReadOnly;
			checkBoxCallerCallee.Enabled= !bReadOnly;
			checkBoxCallstacks.Enabled	= !bReadOnly;		
			checkBoxTrace.Enabled		= !bReadOnly;
			//recalc which box is enabled
			Origin = origin;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
		}


		#endregion

		#region Form stuff

		/// <summary>
		/// The source box is disabled, so after Origin is set the user can change its check only
		/// through the origin box.
		/// </summary>
		private void OnChangedOrigin(object sender, EventArgs e)
		{
			if( checkBoxFilterSource != null )
			{
				checkBoxFilterSource.Checked = checkBoxOrigin.Checked;
			}
		}
		#endregion

		#region Dispose & InitializeComponent

		/// <summary>
		/// Disposing components releases what the designer container holds before the form itself
		/// is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgApplyFilter));
			checkBoxSummary = new System.Windows.Forms.CheckBox();
			checkBoxCallerCallee = new System.Windows.Forms.CheckBox();
			checkBoxCallstacks = new System.Windows.Forms.CheckBox();
			checkBoxTrace = new System.Windows.Forms.CheckBox();
			buttonOK = new System.Windows.Forms.Button();
			labelHint = new System.Windows.Forms.Label();
			buttonCancel = new System.Windows.Forms.Button();
			checkBoxOrigin = new System.Windows.Forms.CheckBox();
			groupBoxOrigin = new System.Windows.Forms.GroupBox();
			groupBoxProfile = new System.Windows.Forms.GroupBox();
			checkBoxFunctions = new System.Windows.Forms.CheckBox();
			checkBoxCPUUsage = new System.Windows.Forms.CheckBox();
			checkBoxProfile = new System.Windows.Forms.CheckBox();
			groupBoxOrigin.SuspendLayout();
			groupBoxProfile.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxSummary
			// 
			checkBoxSummary.AutoSize = true;
			checkBoxSummary.Location = new System.Drawing.Point(21, 25);
			checkBoxSummary.Name = "checkBoxSummary";
			checkBoxSummary.Size = new System.Drawing.Size(69, 17);
			checkBoxSummary.TabIndex = 0;
			checkBoxSummary.Text = "Summary";
			checkBoxSummary.UseVisualStyleBackColor = true;
			checkBoxSummary.CheckedChanged += new System.EventHandler(this.OnChangedSummary);
			// 
			// checkBoxCallerCallee
			// 
			checkBoxCallerCallee.AutoSize = true;
			checkBoxCallerCallee.Location = new System.Drawing.Point(131, 60);
			checkBoxCallerCallee.Name = "checkBoxCallerCallee";
			checkBoxCallerCallee.Size = new System.Drawing.Size(84, 17);
			checkBoxCallerCallee.TabIndex = 1;
			checkBoxCallerCallee.Text = "Caller/Callee";
			checkBoxCallerCallee.UseVisualStyleBackColor = true;
			checkBoxCallerCallee.CheckedChanged += new System.EventHandler(this.OnChangedCallerCallee);
			// 
			// checkBoxCallstacks
			// 
			checkBoxCallstacks.AutoSize = true;
			checkBoxCallstacks.Location = new System.Drawing.Point(21, 97);
			checkBoxCallstacks.Name = "checkBoxCallstacks";
			checkBoxCallstacks.Size = new System.Drawing.Size(79, 17);
			checkBoxCallstacks.TabIndex = 2;
			checkBoxCallstacks.Text = "Callstacks";
			checkBoxCallstacks.UseVisualStyleBackColor = true;
			checkBoxCallstacks.CheckedChanged += new System.EventHandler(this.OnChangedCallstacks);
			// 
			// checkBoxTrace
			// 
			checkBoxTrace.AutoSize = true;
			checkBoxTrace.Location = new System.Drawing.Point(131, 97);
			checkBoxTrace.Name = "checkBoxTrace";
			checkBoxTrace.Size = new System.Drawing.Size(80, 17);
			checkBoxTrace.TabIndex = 0;
			checkBoxTrace.Text = "Event Trace";
			checkBoxTrace.UseVisualStyleBackColor = true;
			checkBoxTrace.CheckedChanged += new System.EventHandler(this.OnChangedTrace);
			// 
			// buttonOK
			// 
			buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(110, 275);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 4;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(this.OnButtonOK);
			// 
			// labelHint
			// 
			labelHint.AutoSize = true;
			labelHint.Location = new System.Drawing.Point(6, 9);
			labelHint.Name = "labelHint";
			labelHint.Size = new System.Drawing.Size(144, 13);
			labelHint.TabIndex = 5;
			labelHint.Text = "Apply filter to selected items:";
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(191, 275);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 6;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new System.EventHandler(this.OnButtonCancel);
			// 
			// checkBoxOrigin
			// 
			checkBoxOrigin.AutoSize = true;
			checkBoxOrigin.Checked = true;
			checkBoxOrigin.CheckState = System.Windows.Forms.CheckState.Checked;
			checkBoxOrigin.Location = new System.Drawing.Point(23, 21);
			checkBoxOrigin.Name = "checkBoxOrigin";
			checkBoxOrigin.Size = new System.Drawing.Size(72, 17);
			checkBoxOrigin.TabIndex = 7;
			checkBoxOrigin.Text = "Function";
			checkBoxOrigin.UseVisualStyleBackColor = true;
			checkBoxOrigin.CheckedChanged += new System.EventHandler(this.OnChangedOrigin);
			// 
			// groupBoxOrigin
			// 
			groupBoxOrigin.Controls.Add(checkBoxOrigin);
			groupBoxOrigin.Location = new System.Drawing.Point(10, 36);
			groupBoxOrigin.Name = "groupBoxOrigin";
			groupBoxOrigin.Size = new System.Drawing.Size(245, 44);
			groupBoxOrigin.TabIndex = 8;
			groupBoxOrigin.TabStop = false;
			groupBoxOrigin.Text = "Origin";
			// 
			// groupBoxProfile
			// 
			groupBoxProfile.Controls.Add(checkBoxFunctions);
			groupBoxProfile.Controls.Add(checkBoxTrace);
			groupBoxProfile.Controls.Add(checkBoxCPUUsage);
			groupBoxProfile.Controls.Add(checkBoxProfile);
			groupBoxProfile.Controls.Add(checkBoxCallstacks);
			groupBoxProfile.Controls.Add(checkBoxCallerCallee);
			groupBoxProfile.Controls.Add(checkBoxSummary);
			groupBoxProfile.Location = new System.Drawing.Point(12, 109);
			groupBoxProfile.Name = "groupBoxProfile";
			groupBoxProfile.Size = new System.Drawing.Size(245, 142);
			groupBoxProfile.TabIndex = 9;
			groupBoxProfile.TabStop = false;
			groupBoxProfile.Text = "Profile View";
			// 
			// checkBoxFunctions
			// 
			checkBoxFunctions.AutoSize = true;
			checkBoxFunctions.Location = new System.Drawing.Point(21, 60);
			checkBoxFunctions.Name = "checkBoxFunctions";
			checkBoxFunctions.Size = new System.Drawing.Size(72, 17);
			checkBoxFunctions.TabIndex = 8;
			checkBoxFunctions.Text = "Function";
			checkBoxFunctions.UseVisualStyleBackColor = true;
			checkBoxFunctions.CheckedChanged += new System.EventHandler(this.OnChangedFunctions);
			// 
			// checkBoxCPUUsage
			// 
			checkBoxCPUUsage.AutoSize = true;
			checkBoxCPUUsage.Location = new System.Drawing.Point(131, 25);
			checkBoxCPUUsage.Name = "checkBoxCPUUsage";
			checkBoxCPUUsage.Size = new System.Drawing.Size(82, 17);
			checkBoxCPUUsage.TabIndex = 6;
			checkBoxCPUUsage.Text = "Call Usage";
			checkBoxCPUUsage.UseVisualStyleBackColor = true;
			checkBoxCPUUsage.CheckedChanged += new System.EventHandler(this.OnChangedCPUUsage);
			// 
			// checkBoxProfile
			// 
			checkBoxProfile.AutoSize = true;
			checkBoxProfile.Location = new System.Drawing.Point(11, 1);
			checkBoxProfile.Name = "checkBoxProfile";
			checkBoxProfile.Size = new System.Drawing.Size(15, 14);
			checkBoxProfile.TabIndex = 4;
			checkBoxProfile.UseVisualStyleBackColor = true;
			checkBoxProfile.CheckedChanged += new System.EventHandler(this.OnChangedProfileCheckBox);
			// 
			// DlgApplyFilter
			// 
			this.AcceptButton = buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = buttonCancel;
			this.ClientSize = new System.Drawing.Size(275, 310);
			this.Controls.Add(groupBoxProfile);
			this.Controls.Add(groupBoxOrigin);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(labelHint);
			this.Controls.Add(buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgApplyFilter";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Apply Filter";
			groupBoxOrigin.ResumeLayout(false);
			groupBoxOrigin.PerformLayout();
			groupBoxProfile.ResumeLayout(false);
			groupBoxProfile.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		#region OriginType enum

		/// <summary>
		/// The Origin setter maps each value to one view checkbox and one origin label.
		/// </summary>
		public enum OriginType
		{
			Summary,
			Functions,
			CPUUsage,
			Callstacks,
			CallerCallee,
			Trace
		}

		#endregion

	}
}
