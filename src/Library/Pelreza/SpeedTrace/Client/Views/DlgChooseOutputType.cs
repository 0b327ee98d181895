/*
 * Shows a modal choice between profile-only and trace-and-profile output, plus a checkbox for
 * loading the profile from a cache. Values set on FileProfileCacheExist and OutputType before
 * showing are applied in OnShown. OnShown checks the matching radio button, which raises
 * CheckedChanged, runs SetOutputType and re-runs the OutputType setter. That setter enables the
 * cache checkbox only for Profile with an existing cache. After closing, the result is read from
 * DialogResult, OutputType or IsTraceAndProfile, and LoadProfileFromCache.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Pelreza.Common;
using Localization;

namespace Pelreza.SpeedTrace.Client.Views
{
	/// <summary>
	/// Bestimmung des Ausgabeformates: Trace-and-Profile oder Profile
	/// </summary>
	public class DlgChooseOutputType : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rdBtnProfile;
		private System.Windows.Forms.RadioButton rdBtnTraceAndProfile;
		private System.Windows.Forms.Button btnOK;
		private GroupBox theGroupBox;
		private Button btnClose;
		/// <summary>
		/// Defaults to Profile, so OnShown checks the profile radio button unless OutputType was
		/// set first.
		/// </summary>
		private ProfileType m_OutputType = ProfileType.Profile;
		private bool m_profileCacheExists = false;
		public enum ProfileType : int { TraceAndProfile, Profile };
		/// <summary>
		/// Resolved with Path.GetFullPath only when the help button is clicked, so a relative value
		/// depends on the current directory at that moment.
		/// </summary>
		private string m_licenseActivationHelpPath = StringPool.GetString(48201);
		private Button licenseActivationHelpButton;
		private CheckBox loadProfileFromCache;

		/// <summary>
		/// With a null license manager the trace-and-profile option keeps its designer state, which
		/// is enabled.
		/// </summary>
		public DlgChooseOutputType(ILicenseManager lm)
		{
			InitializeComponent();
			// If HasProfessionalRights returns false, the button is disabled and the user cannot
			// switch to trace-and-profile.
			if (lm != null)
				rdBtnTraceAndProfile.Enabled = lm.HasProfessionalRights(true);
		}

		public bool FileProfileCacheExist { 
			get => m_profileCacheExists;
			// The checkbox is enabled only when a cache exists and the output type is Profile.
			// When a cache exists it is pre-checked even while disabled.
			set {
				m_profileCacheExists = value;
				if (m_profileCacheExists) {
					// Checking happens before the enabled state is set, so the box is checked even
					// if it ends up disabled.
					LoadProfileFromCache = true;
					if (m_OutputType == ProfileType.Profile)
						loadProfileFromCache.Enabled = true;
					else
						loadProfileFromCache.Enabled = false;
				}
				else {
					LoadProfileFromCache = false;
					loadProfileFromCache.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Disabling the checkbox does not uncheck it, so this can read true while OutputType is
		/// TraceAndProfile.
		/// </summary>
		public bool LoadProfileFromCache { 
			get => loadProfileFromCache.Checked;
			set => loadProfileFromCache.Checked = value; 
		}

		/// <summary>
		/// Setting this also updates the checkbox, using FileProfileCacheExist as currently set.
		/// </summary>
		public ProfileType OutputType { 
			get => m_OutputType;
			set { 
				m_OutputType = value;
				// Example: with a cache, switching to TraceAndProfile disables the box, and
				// switching back to Profile enables it again with its checked state kept.
				if (m_OutputType == ProfileType.Profile && FileProfileCacheExist)
					loadProfileFromCache.Enabled = true;
				else
					loadProfileFromCache.Enabled = false;
			} 
		}

		protected override void OnShown(EventArgs e)
		{
			// Checking a radio button raises CheckedChanged, which runs SetOutputType and updates
			// the cache checkbox again.
			switch (m_OutputType) {
				case ProfileType.Profile:
					rdBtnProfile.Checked = true;
					rdBtnTraceAndProfile.Checked = false;
					break;
				case ProfileType.TraceAndProfile:
					rdBtnProfile.Checked = false;
					rdBtnTraceAndProfile.Checked = true;
					break;
			}

			// Gives the OK button initial focus rather than the first tab stop.
			btnOK.Focus();

			base.OnShown(e);
		}
		/// <summary>
		/// The designer gives this button DialogResult.Cancel. The click handler runs afterwards
		/// and changes the result to OK.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Reads the radio button, not m_OutputType. The designer checks neither button, so this
		/// returns false until OnShown has run.
		/// </summary>
		public bool IsTraceAndProfile()
		{
			return rdBtnTraceAndProfile.Checked;
		}

		private void rdBtnTraceAndProfile_CheckedChanged(object sender, EventArgs e)
		{
			SetOutputType();
		}

		private void rdBtnProfile_CheckedChanged(object sender, EventArgs e)
		{
			SetOutputType();
		}

		/// <summary>
		/// Both radio buttons call this when one is checked and the other unchecked, so it reads
		/// the current state instead of the sender.
		/// </summary>
		private void SetOutputType()
		{
			// If neither button is checked, the result is Profile.
			if (IsTraceAndProfile())
				OutputType = ProfileType.TraceAndProfile;
			else
				OutputType = ProfileType.Profile;
		}

		private void btnLiendesetActivationHelp_Click(object sender, EventArgs e)
		{
			// First starts a program built from an environment variable, with the file as its
			// argument. If that throws, it starts the file path directly. Any remaining failure is
			// ignored.
			try {
				// The full help-file path is wrapped in a pooled format string to form the
				// argument for the launched program.
				string fullFileName = string.Format(StringPool.GetString(47584), Path.GetFullPath(m_licenseActivationHelpPath));
				try {
					System.Diagnostics.Process.Start(string.Format(StringPool.GetString(47655), Environment.GetEnvironmentVariable(StringPool.GetString(47676))), fullFileName);
				}
				catch (Exception) {
					// Fallback: starts the formatted full path itself, leaving the choice of
					// program to the shell.
					System.Diagnostics.Process.Start(string.Format(StringPool.GetString(47689), Path.GetFullPath(m_licenseActivationHelpPath)));
				}
			}
			catch (Exception) {
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgChooseOutputType));
			this.rdBtnProfile = new System.Windows.Forms.RadioButton();
			this.rdBtnTraceAndProfile = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.theGroupBox = new System.Windows.Forms.GroupBox();
			this.loadProfileFromCache = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.licenseActivationHelpButton = new System.Windows.Forms.Button();
			this.theGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdBtnProfile
			// 
			this.rdBtnProfile.AutoSize = true;
			this.rdBtnProfile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.rdBtnProfile.Location = new System.Drawing.Point(38, 32);
			this.rdBtnProfile.Name = StringPool.GetString(47788);
			this.rdBtnProfile.Size = new System.Drawing.Size(126, 17);
			this.rdBtnProfile.TabIndex = 1;
			this.rdBtnProfile.TabStop = true;
			this.rdBtnProfile.Text = StringPool.GetString(47815);
			this.rdBtnProfile.UseVisualStyleBackColor = true;
			this.rdBtnProfile.CheckedChanged += new System.EventHandler(this.rdBtnProfile_CheckedChanged);
			// 
			// rdBtnTraceAndProfile
			// 
			this.rdBtnTraceAndProfile.AutoSize = true;
			this.rdBtnTraceAndProfile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.rdBtnTraceAndProfile.Location = new System.Drawing.Point(38, 90);
			this.rdBtnTraceAndProfile.Name = StringPool.GetString(47856);
			this.rdBtnTraceAndProfile.Size = new System.Drawing.Size(89, 17);
			this.rdBtnTraceAndProfile.TabIndex = 2;
			this.rdBtnTraceAndProfile.TabStop = true;
			this.rdBtnTraceAndProfile.Text = StringPool.GetString(47891);
			this.rdBtnTraceAndProfile.UseVisualStyleBackColor = true;
			this.rdBtnTraceAndProfile.CheckedChanged += new System.EventHandler(this.rdBtnTraceAndProfile_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.Location = new System.Drawing.Point(30, 152);
			this.btnOK.Name = StringPool.GetString(47916);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = StringPool.GetString(9474);
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// theGroupBox
			// 
			this.theGroupBox.Controls.Add(this.loadProfileFromCache);
			this.theGroupBox.Controls.Add(this.rdBtnTraceAndProfile);
			this.theGroupBox.Controls.Add(this.rdBtnProfile);
			this.theGroupBox.Location = new System.Drawing.Point(22, 12);
			this.theGroupBox.Name = StringPool.GetString(10586);
			this.theGroupBox.Size = new System.Drawing.Size(278, 124);
			this.theGroupBox.TabIndex = 4;
			this.theGroupBox.TabStop = false;
			this.theGroupBox.Text = StringPool.GetString(47927);
			// 
			// loadProfileFromCache
			// 
			this.loadProfileFromCache.AutoSize = true;
			this.loadProfileFromCache.Checked = true;
			this.loadProfileFromCache.CheckState = System.Windows.Forms.CheckState.Checked;
			this.loadProfileFromCache.Font = new System.Drawing.Font(StringPool.GetString(48004), 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.loadProfileFromCache.Location = new System.Drawing.Point(63, 55);
			this.loadProfileFromCache.Name = StringPool.GetString(48019);
			this.loadProfileFromCache.Size = new System.Drawing.Size(143, 16);
			this.loadProfileFromCache.TabIndex = 3;
			this.loadProfileFromCache.Text = StringPool.GetString(48076);
			this.loadProfileFromCache.UseVisualStyleBackColor = true;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(122, 152);
			this.btnClose.Name = StringPool.GetString(8424);
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = StringPool.GetString(8449);
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// licenseActivationHelpButton
			// 
			this.licenseActivationHelpButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.licenseActivationHelpButton.Location = new System.Drawing.Point(215, 152);
			this.licenseActivationHelpButton.Name = StringPool.GetString(8462);
			this.licenseActivationHelpButton.Size = new System.Drawing.Size(75, 23);
			this.licenseActivationHelpButton.TabIndex = 6;
			this.licenseActivationHelpButton.Text = StringPool.GetString(8483);
			this.licenseActivationHelpButton.UseVisualStyleBackColor = true;
			this.licenseActivationHelpButton.Click += new System.EventHandler(this.btnLiendesetActivationHelp_Click);
			// 
			// DlgChooseOutputType
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(322, 186);
			this.Controls.Add(this.licenseActivationHelpButton);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.theGroupBox);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(48123);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = StringPool.GetString(48162);
			this.theGroupBox.ResumeLayout(false);
			this.theGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
