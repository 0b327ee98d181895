/*
 * Presents a modal options dialog with two exclusive modes, an extra check box and a
 * folder-opening button. The check box is enabled only while Active is true and Choice is Primary,
 * so the Active and Choice setters both recompute it. Radio button changes feed back into Choice
 * through UpdateChoice. OnShown pushes the stored choice onto the radio buttons, so callers set
 * Choice and Active before showing.
 */
namespace TraceViewer
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class OptionsDialog : Form
	{
		RadioButton primaryRadioButton;
		RadioButton secondaryRadioButton;
		Button okButton;
		GroupBox optionsGroupBox;
		Button cancelButton;
		Button openFolderButton;

		CheckBox extraCheckBox;
		
		ChoiceMode choice = ChoiceMode.Primary;

		bool active = false;
		string folderName = StringTable.ReadString(48203);

		private System.ComponentModel.IContainer components = null;

		public enum ChoiceMode 
		{
			Secondary = 0,
			Primary = 1
		}

		public OptionsDialog(FeatureGate featureGate)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// With no gate the secondary button keeps its designer default and stays enabled.
			if ( featureGate != null )
			{
                secondaryRadioButton.Enabled = featureGate.IsEnabled(true);
			}
		}

		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
				// Activating re-checks the box and deactivating clears it, so ExtraChecked is
				// false whenever Active is false.
				if ( active ) 
				{
					ExtraChecked = true;

					if (choice == ChoiceMode.Primary)
					{
						extraCheckBox.Enabled = true;
					} 
					else 
					{
						extraCheckBox.Enabled = false;
					}
				}
				else
				{
					ExtraChecked = false;
					extraCheckBox.Enabled = false;
				}
			}
		}

		public bool ExtraChecked 
		{
			get 
			{
				return extraCheckBox.Checked; 
			 }

			set 
			{
				extraCheckBox.Checked = value; 
			 }
		}

		public ChoiceMode Choice 
		{
			get 
			{
				return choice;
			}
			set 
			{
				choice = value;

				if (choice == ChoiceMode.Primary && Active)
				{
					extraCheckBox.Enabled = true;
				} 
				else 
				{
					extraCheckBox.Enabled = false;
				}
			}
		}

		protected override void OnShown(EventArgs e)
		{
			// Each Checked assignment may fire a handler that recomputes Choice from the secondary
			// button, and the second assignment in each case leaves Choice equal to its value on
			// entry.
			switch(choice)
			{
				case ChoiceMode.Secondary:
					primaryRadioButton.Checked = false;
					secondaryRadioButton.Checked = true;
					break;
				case ChoiceMode.Primary:
					primaryRadioButton.Checked = true;
					secondaryRadioButton.Checked = false;
					break;
			}

			bool focused = okButton.Focus();

			base.OnShown(e);
		}

		void OkButton_Click(object sender, EventArgs e) 
		{
			// Setting DialogResult closes a modally shown form and reports OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		public bool IsSecondaryChecked()
		{
			return secondaryRadioButton.Checked;
		}

		void PrimaryRadioButton_CheckedChanged(object sender, EventArgs e) 
		{
			UpdateChoice();
		}

		void SecondaryRadioButton_CheckedChanged(object sender, EventArgs e) 
		{
			UpdateChoice();
		}

		void UpdateChoice()
		{
			if (IsSecondaryChecked()) Choice = ChoiceMode.Secondary;
			else Choice = ChoiceMode.Primary;
		}

		void OpenFolderButton_Click (object sender, EventArgs e)
		{
			// Any failure, including in the fallback, is swallowed so the click never throws.
			try
			{
				string arguments = string.Format(StringTable.ReadString(47586)
					, System.IO.Path.GetFullPath(folderName)
					);
				try
				{
					System.Diagnostics.Process.Start(string.Format(StringTable.ReadString(47657), System.Environment.GetEnvironmentVariable(StringTable.ReadString(47678)))
						, arguments);
				}
				catch (System.Exception)
				{
					// If the first launch fails, the full folder path itself is passed to
					// Process.Start.
					System.Diagnostics.Process.Start(string.Format(StringTable.ReadString(47691), System.IO.Path.GetFullPath(folderName)));
				}
			}
			catch (System.Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if ( disposing && ( components != null ) )   components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = 
				new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
			primaryRadioButton = new System.Windows.Forms.RadioButton();
			secondaryRadioButton = new System.Windows.Forms.RadioButton();
			okButton = new System.Windows.Forms.Button();
			optionsGroupBox = new System.Windows.Forms.GroupBox();
			extraCheckBox = new System.Windows.Forms.CheckBox();
			cancelButton = new System.Windows.Forms.Button();
			openFolderButton = new System.Windows.Forms.Button();

			optionsGroupBox.SuspendLayout();

			this.SuspendLayout();

			primaryRadioButton.AutoSize = true;
			primaryRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			primaryRadioButton.Location = new System.Drawing.Point(38, 32);
			primaryRadioButton.Name = StringTable.ReadString(47790);
			primaryRadioButton.Size = new System.Drawing.Size(126, 17);
			primaryRadioButton.TabIndex = 1;
			primaryRadioButton.TabStop = true;
			primaryRadioButton.Text = StringTable.ReadString(47817);
			primaryRadioButton.UseVisualStyleBackColor = true;
			primaryRadioButton.CheckedChanged += new System.EventHandler(PrimaryRadioButton_CheckedChanged);

			secondaryRadioButton.AutoSize = true;
			secondaryRadioButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			secondaryRadioButton.Location = new System.Drawing.Point(38, 90);
			secondaryRadioButton.Name = StringTable.ReadString(47858);
			secondaryRadioButton.Size = new System.Drawing.Size(89, 17);
			secondaryRadioButton.TabIndex = 2;
			secondaryRadioButton.TabStop = true;
			secondaryRadioButton.Text = StringTable.ReadString(47893);
			secondaryRadioButton.UseVisualStyleBackColor = true;
			secondaryRadioButton.CheckedChanged += new System.EventHandler(SecondaryRadioButton_CheckedChanged);

			okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			okButton.Location = new System.Drawing.Point(30, 152);
			okButton.Name = StringTable.ReadString(47918);
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = StringTable.ReadString(8537);
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new System.EventHandler(OkButton_Click);

			optionsGroupBox.Controls.Add(extraCheckBox);
			optionsGroupBox.Controls.Add(secondaryRadioButton);
			optionsGroupBox.Controls.Add(primaryRadioButton);
			optionsGroupBox.Location = new System.Drawing.Point(22, 12);
			optionsGroupBox.Name = StringTable.ReadString(9649);
			optionsGroupBox.Size = new System.Drawing.Size(278, 124);
			optionsGroupBox.TabIndex = 4;
			optionsGroupBox.TabStop = false;
			optionsGroupBox.Text = StringTable.ReadString(47929);

			extraCheckBox.AutoSize = true;
			extraCheckBox.Checked = true;
			extraCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			extraCheckBox.Font = new System.Drawing.Font(StringTable.ReadString(48006), 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			extraCheckBox.Location = new System.Drawing.Point(63, 55);
			extraCheckBox.Name = StringTable.ReadString(48021);
			extraCheckBox.Size = new System.Drawing.Size(143, 16);
			extraCheckBox.TabIndex = 3;
			extraCheckBox.Text = StringTable.ReadString(48078);
			extraCheckBox.UseVisualStyleBackColor = true;

			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(122, 152);
			cancelButton.Name = StringTable.ReadString(7487);
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.TabIndex = 5;
			cancelButton.Text = StringTable.ReadString(7512);
			cancelButton.UseVisualStyleBackColor = true;

			openFolderButton.DialogResult = System.Windows.Forms.DialogResult.None;
			openFolderButton.Location = new System.Drawing.Point(215, 152);
			openFolderButton.Name = StringTable.ReadString(7525);
			openFolderButton.Size = new System.Drawing.Size(75, 23);
			openFolderButton.TabIndex = 6;
			openFolderButton.Text = StringTable.ReadString(7546);
			openFolderButton.UseVisualStyleBackColor = true;
			openFolderButton.Click += new System.EventHandler(OpenFolderButton_Click);

			this.AcceptButton = okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = cancelButton;
			this.ClientSize = new System.Drawing.Size(322, 186);
			this.Controls.Add(openFolderButton);
			this.Controls.Add(cancelButton);
			this.Controls.Add(optionsGroupBox);
			this.Controls.Add(okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.ReadString(533))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringTable.ReadString(48125);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = StringTable.ReadString(48164);
			optionsGroupBox.ResumeLayout(false);
			optionsGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
