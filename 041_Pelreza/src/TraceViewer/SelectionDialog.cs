/*
 * Shows a dialog where a predefined view is set through Selection and extra views are picked with
 * six child checkboxes under a three-state master checkbox. Setting Selection changes the
 * predefined view caption and locks the matching child, checked and disabled. That locked child is
 * skipped when the master pushes its state down and when child states are read back up. Each child
 * change recomputes the master, and a master change fans out to the children; OK and Cancel close
 * the form with the matching DialogResult.
 */
using System;
using System.Windows.Forms;

namespace TraceViewer
{
	public class SelectionDialog : Form
	{
		private Choice m_predefinedView;
		/// <summary>
		/// The locked child for the current predefined view; it stays null until Selection is first
		/// assigned, so until then no child is skipped.
		/// </summary>
		private CheckBox m_defaultCheckBox = null;
		/// <summary>
		/// Ensures the master checkbox is synced from the children only on the first Load.
		/// </summary>
		private bool m_bInitialized = false;
		private System.ComponentModel.IContainer components = null;

		public enum Choice
		{
			Choice1,
			Choice2,
			Choice3,
			Choice4,
			Choice5,
			Choice6
		}

		public SelectionDialog()
		{
			InitializeComponent();
			this.Load += new EventHandler( OnLoad );
		}

		#region Public Properties

		public Choice Selection
		{
			get
			{
				return m_predefinedView;
			}
			set
			{
				m_predefinedView = value;

				// Releases the previously locked child before a new one is picked, so switching
				// from Choice1 to Choice3 leaves FirstCheckBox checked but editable and locks
				// ThirdCheckBox.
				if ( m_defaultCheckBox != null )
				{
					m_defaultCheckBox.Enabled = true;
					m_defaultCheckBox.Visible = true; // Make sure that checkbox is visible
				}

				// A value outside the six members matches no case, so the caption is unchanged and
				// the previous child is locked again below.
				switch ( value )
				{
					case Choice.Choice1:
						groupAllBox.Text = "Performance Overview";
						m_defaultCheckBox = FirstCheckBox;
						break;

					case Choice.Choice2:
						groupAllBox.Text = "Solution Overview";
						m_defaultCheckBox = SecondCheckBox;
						break;

					case Choice.Choice3:
						groupAllBox.Text = "Address Overview";
						m_defaultCheckBox = ThirdCheckBox;
						break;

					case Choice.Choice4:
						groupAllBox.Text = @"TimeStamp";
						m_defaultCheckBox = FourthCheckBox;
						break;

					case Choice.Choice5:
						groupAllBox.Text = @"Thread";
						m_defaultCheckBox = FifthCheckBox;
						break;

					case Choice.Choice6:
						groupAllBox.Text = "Component Overview";
						m_defaultCheckBox = SixthCheckBox;
						break;
				}

				if ( m_defaultCheckBox != null )
				{
					m_defaultCheckBox.Checked = true;
					m_defaultCheckBox.Enabled = false;
				}
			}
		}

		#endregion

		#region Events

		private void OnLoad( object sender, EventArgs e )
		{
			if ( ! m_bInitialized )
			{
				m_bInitialized = true;
				UpdateAllViewsState();
			}
		}

		private void CancelButton_Click( object sender, EventArgs e )
		{
			// Handler wired to the OK button: it stores OK as the result and closes the form.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void CheckBox_Cancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OnAllCheckBoxCheckedStateChanged( object sender, EventArgs e )
		{
			bool bChecked = m_allViews.Checked;

			// Only continue if we do not have an intermediate state
			if ( m_allViews.CheckState != CheckState.Indeterminate )
			{
				// Each assignment fires OnChildCheckboxCheckedStateChanged, which recomputes the
				// master from the children changed so far. The Indeterminate test above stops such
				// a partial state from fanning out again.
				OnSetCheckState( FirstCheckBox, bChecked );
				OnSetCheckState( ThirdCheckBox, bChecked );
				OnSetCheckState( SecondCheckBox, bChecked );
				OnSetCheckState( FifthCheckBox, bChecked );
				OnSetCheckState( FourthCheckBox, bChecked );
				OnSetCheckState( SixthCheckBox, bChecked );
			}
		}

		/// <summary>
		/// Skipping the locked child means the master can never uncheck the predefined view's own
		/// child.
		/// </summary>
		private void OnSetCheckState( CheckBox checkBox, bool bChecked )
		{
			if ( checkBox != m_defaultCheckBox )
			{
				// Only set the checked state if it is not the default checkbox
				checkBox.Checked = bChecked;
			}
		}

		private void OnChildCheckboxCheckedStateChanged( object sender, EventArgs e )
		{
			UpdateAllViewsState();
		}

		/// <summary>
		/// With no locked child, if only FirstCheckBox and ThirdCheckBox are checked, the first
		/// flag ends false and the second true, so the master becomes Indeterminate. With all six
		/// checked it becomes Checked, and with none Unchecked.
		/// </summary>
		private void UpdateAllViewsState()
		{
			bool bAllChildChecked = true;
			// Becomes true once any counted child is checked, while the flag above stays true only
			// while every counted child is checked.
			bool bAllChildNotChecked = false;

			CheckChildState( FirstCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );
			CheckChildState( ThirdCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );
			CheckChildState( SecondCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );
			CheckChildState( FifthCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );
			CheckChildState( FourthCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );
			CheckChildState( SixthCheckBox, ref bAllChildChecked, ref bAllChildNotChecked );

			if ( bAllChildNotChecked && ! bAllChildChecked )
			{
				m_allViews.CheckState = CheckState.Indeterminate;
			}
			else
			{
				m_allViews.CheckState = bAllChildNotChecked ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Only visible children other than the locked one are counted, so hidden boxes and the
		/// always-checked child do not affect the master.
		/// </summary>
		private void CheckChildState( CheckBox childCheckBox, ref bool bAllChildChecked, ref bool bAllChildNotChecked )
		{
			if ( childCheckBox != m_defaultCheckBox )
			{
				if ( childCheckBox.Visible )
				{
					// If we don't have the default checkbox that is always checked and
					// the checkbox is visible then check if it is checked or not.
					bAllChildChecked = bAllChildChecked && childCheckBox.Checked;
					bAllChildNotChecked = bAllChildNotChecked || childCheckBox.Checked;
				}
			}
		}

		/// <summary>
		/// With true, checks the master and all six children, then disables them and the predefined
		/// view checkbox. With false, only re-enables those controls and keeps their checked
		/// states.
		/// </summary>
		internal void ApplySelection( bool bAllValue )
		{
			if ( bAllValue )
			{
				m_allViews.Checked = bAllValue;
				SixthCheckBox.Checked = bAllValue;
				FourthCheckBox.Checked = bAllValue;
				FifthCheckBox.Checked = bAllValue;
				SecondCheckBox.Checked = bAllValue;
				ThirdCheckBox.Checked = bAllValue;
				FirstCheckBox.Checked = bAllValue;
			}
			m_allViews.Enabled = ! bAllValue;
			groupAllBox.Enabled = ! bAllValue;
			FirstCheckBox.Enabled = ! bAllValue;
			FifthCheckBox.Enabled = ! bAllValue;
			FourthCheckBox.Enabled = ! bAllValue;
			SixthCheckBox.Enabled = ! bAllValue;
			ThirdCheckBox.Enabled = ! bAllValue;
			SecondCheckBox.Enabled = ! bAllValue;
			// Reapplies the current choice so the locked child, which the lines above just
			// enabled, is checked and disabled again.
			Selection = m_predefinedView;
		}


		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
		}

		private void OnCncThreadsViewCheckedChanged( object sender, EventArgs e )
		{
			// Copies the predefined view checkbox onto its locked child; before Selection is first
			// assigned there is no child to update.
			if ( m_defaultCheckBox != null )
			{
				m_defaultCheckBox.Checked = groupAllBox.Checked;
			}
		}

		#endregion

		#region Overrides

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SelectionDialog ) );
			this.FirstCheckBox = new System.Windows.Forms.CheckBox();
			this.FifthCheckBox = new System.Windows.Forms.CheckBox();
			this.FourthCheckBox = new System.Windows.Forms.CheckBox();
			this.SixthCheckBox = new System.Windows.Forms.CheckBox();
			this.m_cncOkButton = new System.Windows.Forms.Button();
			this.m_cncPreconfiguredCaption = new System.Windows.Forms.Label();
			this.m_cncCancelButton = new System.Windows.Forms.Button();
			this.groupAllBox = new System.Windows.Forms.CheckBox();
			this.m_predefinedViewGroup = new System.Windows.Forms.GroupBox();
			this.choiceGroup = new System.Windows.Forms.GroupBox();
			this.SecondCheckBox = new System.Windows.Forms.CheckBox();
			this.ThirdCheckBox = new System.Windows.Forms.CheckBox();
			this.m_allViews = new System.Windows.Forms.CheckBox();
			this.m_predefinedViewGroup.SuspendLayout();
			this.choiceGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// FirstCheckBox
			// 
			this.FirstCheckBox.AutoSize = true;
			this.FirstCheckBox.Location = new System.Drawing.Point( 21, 25 );
			this.FirstCheckBox.Name = "m_cncOperationBox";
			this.FirstCheckBox.Size = new System.Drawing.Size( 69, 17 );
			this.FirstCheckBox.TabIndex = 0;
			this.FirstCheckBox.Text = "Symbols";
			this.FirstCheckBox.UseVisualStyleBackColor = true;
			this.FirstCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// FifthCheckBox
			// 
			this.FifthCheckBox.AutoSize = true;
			this.FifthCheckBox.Location = new System.Drawing.Point( 131, 60 );
			this.FifthCheckBox.Name = "m_cncSolutionBox";
			this.FifthCheckBox.Size = new System.Drawing.Size( 84, 17 );
			this.FifthCheckBox.TabIndex = 1;
			this.FifthCheckBox.Text = "Source";
			this.FifthCheckBox.UseVisualStyleBackColor = true;
			this.FifthCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// FourthCheckBox
			// 
			this.FourthCheckBox.AutoSize = true;
			this.FourthCheckBox.Location = new System.Drawing.Point( 21, 97 );
			this.FourthCheckBox.Name = "m_cncAddressBox";
			this.FourthCheckBox.Size = new System.Drawing.Size( 79, 17 );
			this.FourthCheckBox.TabIndex = 2;
			this.FourthCheckBox.Text = "Address";
			this.FourthCheckBox.UseVisualStyleBackColor = true;
			this.FourthCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// SixthCheckBox
			// 
			this.SixthCheckBox.AutoSize = true;
			this.SixthCheckBox.Location = new System.Drawing.Point( 131, 97 );
			this.SixthCheckBox.Name = "m_cncTimeStampBox";
			this.SixthCheckBox.Size = new System.Drawing.Size( 80, 17 );
			this.SixthCheckBox.TabIndex = 0;
			this.SixthCheckBox.Text = "TimeStamp";
			this.SixthCheckBox.UseVisualStyleBackColor = true;
			this.SixthCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// m_cncOkButton
			// 
			this.m_cncOkButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_cncOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_cncOkButton.Location = new System.Drawing.Point( 110, 275 );
			this.m_cncOkButton.Name = "m_cncOkButton";
			this.m_cncOkButton.Size = new System.Drawing.Size( 75, 23 );
			this.m_cncOkButton.TabIndex = 4;
			this.m_cncOkButton.Text = "OK";
			this.m_cncOkButton.UseVisualStyleBackColor = true;
			this.m_cncOkButton.Click += new System.EventHandler( this.CancelButton_Click );
			// 
			// m_cncPreconfiguredCaption
			// 
			this.m_cncPreconfiguredCaption.AutoSize = true;
			this.m_cncPreconfiguredCaption.Location = new System.Drawing.Point( 6, 9 );
			this.m_cncPreconfiguredCaption.Name = "m_cncPreconfiguredCaption";
			this.m_cncPreconfiguredCaption.Size = new System.Drawing.Size( 144, 13 );
			this.m_cncPreconfiguredCaption.TabIndex = 5;
			this.m_cncPreconfiguredCaption.Text = "Create Predefined View for ...";
			// 
			// m_cncCancelButton
			// 
			this.m_cncCancelButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_cncCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cncCancelButton.Location = new System.Drawing.Point( 191, 275 );
			this.m_cncCancelButton.Name = "m_cncCancelButton";
			this.m_cncCancelButton.Size = new System.Drawing.Size( 75, 23 );
			this.m_cncCancelButton.TabIndex = 6;
			this.m_cncCancelButton.Text = "Cancel";
			this.m_cncCancelButton.UseVisualStyleBackColor = true;
			this.m_cncCancelButton.Click += new System.EventHandler( this.CheckBox_Cancel_Click );
			// 
			// groupAllBox
			// 
			this.groupAllBox.AutoSize = true;
			this.groupAllBox.Checked = true;
			this.groupAllBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.groupAllBox.Location = new System.Drawing.Point( 23, 21 );
			this.groupAllBox.Name = "m_cncThreadsView";
			this.groupAllBox.Size = new System.Drawing.Size( 72, 17 );
			this.groupAllBox.TabIndex = 7;
			this.groupAllBox.Text = "Performance Overview";
			this.groupAllBox.UseVisualStyleBackColor = true;
			this.groupAllBox.CheckedChanged += new System.EventHandler( this.OnCncThreadsViewCheckedChanged );
			// 
			// m_predefinedViewGroup
			// 
			this.m_predefinedViewGroup.Controls.Add( this.groupAllBox );
			this.m_predefinedViewGroup.Location = new System.Drawing.Point( 10, 36 );
			this.m_predefinedViewGroup.Name = "m_predefinedViewGroup";
			this.m_predefinedViewGroup.Size = new System.Drawing.Size( 245, 44 );
			this.m_predefinedViewGroup.TabIndex = 8;
			this.m_predefinedViewGroup.TabStop = false;
			this.m_predefinedViewGroup.Text = "Predefined View";
			// 
			// choiceGroup
			// 
			this.choiceGroup.Controls.Add( this.SecondCheckBox );
			this.choiceGroup.Controls.Add( this.SixthCheckBox );
			this.choiceGroup.Controls.Add( this.ThirdCheckBox );
			this.choiceGroup.Controls.Add( this.m_allViews );
			this.choiceGroup.Controls.Add( this.FourthCheckBox );
			this.choiceGroup.Controls.Add( this.FifthCheckBox );
			this.choiceGroup.Controls.Add( this.FirstCheckBox );
			this.choiceGroup.Location = new System.Drawing.Point( 12, 109 );
			this.choiceGroup.Name = "m_additionalViewGroupBox";
			this.choiceGroup.Size = new System.Drawing.Size( 245, 142 );
			this.choiceGroup.TabIndex = 9;
			this.choiceGroup.TabStop = false;
			this.choiceGroup.Text = "Additional Views";
			// 
			// SecondCheckBox
			// 
			this.SecondCheckBox.AutoSize = true;
			this.SecondCheckBox.Location = new System.Drawing.Point( 21, 60 );
			this.SecondCheckBox.Name = "m_cncModuleBox";
			this.SecondCheckBox.Size = new System.Drawing.Size( 72, 17 );
			this.SecondCheckBox.TabIndex = 8;
			this.SecondCheckBox.Text = "Symbols";
			this.SecondCheckBox.UseVisualStyleBackColor = true;
			this.SecondCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// ThirdCheckBox
			// 
			this.ThirdCheckBox.AutoSize = true;
			this.ThirdCheckBox.Location = new System.Drawing.Point( 131, 25 );
			this.ThirdCheckBox.Name = "m_cncThreadBox";
			this.ThirdCheckBox.Size = new System.Drawing.Size( 82, 17 );
			this.ThirdCheckBox.TabIndex = 6;
			this.ThirdCheckBox.Text = "Thread";
			this.ThirdCheckBox.UseVisualStyleBackColor = true;
			this.ThirdCheckBox.CheckedChanged += new System.EventHandler( this.OnChildCheckboxCheckedStateChanged );
			// 
			// m_allViews
			// 
			this.m_allViews.AutoSize = true;
			this.m_allViews.Location = new System.Drawing.Point( 11, 1 );
			this.m_allViews.Name = "m_allViews";
			this.m_allViews.Size = new System.Drawing.Size( 15, 14 );
			this.m_allViews.TabIndex = 4;
			this.m_allViews.UseVisualStyleBackColor = true;
			this.m_allViews.CheckedChanged += new System.EventHandler( this.OnAllCheckBoxCheckedStateChanged );
			// 
			// SelectionDialog
			// 
			this.AcceptButton = this.m_cncOkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cncCancelButton;
			this.ClientSize = new System.Drawing.Size( 275, 310 );
			this.Controls.Add( this.choiceGroup );
			this.Controls.Add( this.m_predefinedViewGroup );
			this.Controls.Add( this.m_cncCancelButton );
			this.Controls.Add( this.m_cncPreconfiguredCaption );
			this.Controls.Add( this.m_cncOkButton );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MultithreadingToFlameGraphMigrationDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Migrate Trace";
			this.m_predefinedViewGroup.ResumeLayout( false );
			this.m_predefinedViewGroup.PerformLayout();
			this.choiceGroup.ResumeLayout( false );
			this.choiceGroup.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion
		/// <summary>
		/// InitializeComponent creates these controls; the six child checkboxes, groupAllBox and
		/// choiceGroup are public, so code outside the form can reach them directly.
		/// </summary>
		public System.Windows.Forms.CheckBox FirstCheckBox;
		public System.Windows.Forms.CheckBox FifthCheckBox;
		public System.Windows.Forms.CheckBox FourthCheckBox;
		public System.Windows.Forms.CheckBox SixthCheckBox;
		private System.Windows.Forms.Button m_cncOkButton;
		private System.Windows.Forms.Label m_cncPreconfiguredCaption;
		private System.Windows.Forms.Button m_cncCancelButton;
		public System.Windows.Forms.CheckBox groupAllBox;
		private System.Windows.Forms.GroupBox m_predefinedViewGroup;
		public System.Windows.Forms.GroupBox choiceGroup;
		private System.Windows.Forms.CheckBox m_allViews;
		public System.Windows.Forms.CheckBox ThirdCheckBox;
		public System.Windows.Forms.CheckBox SecondCheckBox;
	}
}
