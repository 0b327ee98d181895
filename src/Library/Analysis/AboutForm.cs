using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Text;
using Pelreza.SpeedTrace.Migration;

using Microsoft.Win32;
using System.Windows.Forms;
using Pelreza.Common;

using System.Collections.Generic;
using Path  = System.IO.Path;

namespace Analysis
{
	internal sealed class AboutForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// When this is null, Load falls back to TrialDaysRemaining to choose the license message.
		/// </summary>
		ILicenseManager licenseManager = null;

		/// <summary>
		/// Read only in Load and only when no license manager was given, so set it before the form
		/// is shown. -1 leaves the label blank, while the default 0 shows the trial text with "0
		/// days remaining".
		/// </summary>
		public int TrialDaysRemaining;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label labelTrialVersion;
		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox listBoxInstalledProducts;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonSystemInfo;
		private System.Windows.Forms.Button buttonCopyInfo;

		/// <summary>
		/// Maps each list box entry to its description text. Dictionary.Add throws on a duplicate
		/// key, so every feature name must be unique.
		/// </summary>
		Dictionary <string, string> featureDescriptions = new Dictionary <string, string> ();
		private System.Windows.Forms.Button buttonUpgrade;
		private Label labelBuild;

		/// <summary>
		/// Flipped by buttonUpgrade_Click before each call to UpdateProductInfo.
		/// </summary>
		bool upgradeMode = true;

		public AboutForm (ILicenseManager licenseManager)
		{
			// Must run before UpdateProductInfo, which writes to labelCopyright.
			InitializeComponent();

			UpdateProductInfo ();

			this.licenseManager			= licenseManager;
		}

		private void AboutForm_Load (object sender, System.EventArgs e)
		{
			// A license manager takes priority and is shown as type 2, a licensed message, or
			// blank at 0 days. Otherwise a trial count other than -1 gives type 3, the trial text.
			// For example, a null manager with TrialDaysRemaining = 13 shows "Unregistered version
			// - trial evaluation" and "13 days remaining".
			if (licenseManager != null)
				SetLicenseInfo (licenseManager.LicenseExpDays, 2);
			else if (TrialDaysRemaining != -1)
				SetLicenseInfo (TrialDaysRemaining, 3);
			else
				SetLicenseInfo (0, 2);

			featureDescriptions.Add ("Performance Profiler [line level]", "Pinpoints performance issues (CPU & clock time consumption) with line level granularity.");

			featureDescriptions.Add ("Memory Profiler & Resource Tracker [line level]", "Highlights memory and resource leaks.");

			featureDescriptions.Add ("Application Event Tracker [line level]", "Traces interested application events including data context.");

			featureDescriptions.Add ("- file I/O events", "Traces/Profiles all file I/O activity including trigger stacks.");

			featureDescriptions.Add ("- socket events", "Traces/Profiles all socket operations including trigger stacks.");

			featureDescriptions.Add ("- registry events", "Traces/Profiles all registry operations including trigger stacks.");

			featureDescriptions.Add ("- thread events", "Provides functionality to analyze asynchronous executions.");

			featureDescriptions.Add ("- GC events", "Traces/Profiles all garbage collection operations including trigger stacks.");

			featureDescriptions.Add ("- lock events", "Traces/Profiles lock operations including trigger stacks.");

			featureDescriptions.Add ("- JIT compilation events", "Profiles JIT compilations during the application startup with its trigger stacks.");

			featureDescriptions.Add ("- debug events", "Traces debug APIs including trigger stacks.");

			featureDescriptions.Add ("- window events", "Traces window operations including trigger stacks.");

			featureDescriptions.Add ("- module load events", "Traces module load operations during the application startup including trigger stacks.");

			featureDescriptions.Add ("Current Thread Stacks [line level]", "Shows the thread call stacks and CPU time consumption.");

			featureDescriptions.Add ("Exception Tracer [line level]", "Monitors runtime exceptions including trigger stacks.");

			// Removes the placeholder items set by InitializeComponent.
			listBoxInstalledProducts.Items.Clear ();

			// Iterates over a copy of the keys because the loop body may add to the dictionary,
			// which would invalidate an enumerator over Keys itself.
			foreach (string key in new ArrayList (featureDescriptions.Keys))
			{
				string name = key;
				// A key such as "(X)" is listed as "X" and also stored under "X", so the selection
				// handler can look it up by the displayed name.
				if (name.StartsWith ("("))
				{
					name = name.TrimStart (new char [] { '(' }).TrimEnd (new char [] { ')' });
					featureDescriptions.Add (name, featureDescriptions [key]);
				}

				listBoxInstalledProducts.Items.Add (name);
			}

			labelBuild.Text = "Build " + VersionInfo.GetProductVersion ();
		}

		private void buttonOk_Click (object sender, System.EventArgs e)
		{
			this.Close ();
		}

		private void buttonSystemInfo_Click (object sender, System.EventArgs e)
		{
			string path = string.Empty;
			// Starts the tool only when a path was found and the file exists.
			if (TryGetSystemInfoPath(ref path))
				StartSystemInfo(path);
		}

		/// <summary>
		/// Attempts to retrieve the location of the MSInfo32 tool from the registry.
		/// </summary>
		/// <param name="msInfoFile">When this method returns, contains the location of MSInfo32.
		/// If not found, this is empty and the return value is <see langword="false"/>.</param>
		/// <returns><see langword="true"/> if the system information tool is available, otherwise <see langword="false"/></returns>
		public bool TryGetSystemInfoPath(ref string msInfoFile)
		{
			// Cleared first so the caller gets an empty string on every failure path.
			msInfoFile = string.Empty;
			object msInfoDirectory = null;
			RegistryKey key = Registry.LocalMachine;
			if (key != null)
			{
				key = key.OpenSubKey("Software\\Microsoft\\Shared Tools\\MSInfo");
				// The "Path" value is taken as the full executable path. The fallback key holds a
				// directory, which is then joined with MSInfo32.exe.
				if (key != null) msInfoDirectory = key.GetValue("Path");
				if (msInfoDirectory == null)
				{
					key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Shared Tools Location");
					if (key != null)
					{
						msInfoDirectory = key.GetValue("MSInfo");
						if (msInfoDirectory != null) msInfoFile = Path.Combine(msInfoDirectory.ToString(), "MSInfo32.exe");
					}
				}
				else msInfoFile = msInfoDirectory.ToString();
				// When no path was found, msInfoFile is empty and FileInfo throws
				// ArgumentException, so the method returns false.
				try
				{
					return new FileInfo(msInfoFile).Exists;
				}
				catch (ArgumentException)
				{
					msInfoFile = string.Empty;
				}
			}
			return false;
		}

		private void StartSystemInfo(string path)
		{
			try
			{
				// Process.Start throws Win32Exception if the file cannot be launched, and the
				// message is shown as a warning instead.
				Process process				= Process.Start(path);
			}
			catch (System.ComponentModel.Win32Exception we)
			{
				DialogResult result	= MessageBox.Show(this, we.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void buttonCopyInfo_Click (object sender, System.EventArgs e)
		{
			string text = "";

			// Each item is followed by "\n", so three entries A, B, C give "A\nB\nC\n".
			for (int index = 0; index < listBoxInstalledProducts.Items.Count; index++)
				text += listBoxInstalledProducts.Items [index] + "\n";

			Clipboard.SetDataObject(text);
		}

		private void buttonUpgrade_Click(object sender, System.EventArgs e)
		{
			if (upgradeMode)
			{
				upgradeMode = false;
				UpdateProductInfo();
			}
			else
			{
				upgradeMode = true;
				UpdateProductInfo();
			}
		}

		private void listBoxInstalledProducts_SelectedIndexChanged (object sender, System.EventArgs e)
		{
			// The lookup needs every list entry to have a key in the dictionary, which Load
			// ensures by adding exactly the names it lists.
			string name = listBoxInstalledProducts.Items [listBoxInstalledProducts.SelectedIndex] as string;
			textBoxDescription.Text = featureDescriptions [name];
		}

		/// <summary>
		/// Sets the license expiration info
		/// </summary>
		/// <param name="days">Value assigned to remaining days</param>
		/// <param name="licenseType">An integer representing the type of the event occured.</param>
		private void SetLicenseInfo (int days, int licenseType)
		{
			// Any type other than 2 gives the trial text. Type 2 with 30 days shows "License valid
			// for another 30 days", and with 0 days clears the label.
			if (licenseType != 2)
				labelTrialVersion.Text		= "Unregistered version - trial evaluation\n" + days.ToString () + " days remaining";
			else if (days != 0)
				labelTrialVersion.Text		= "License valid for another " + days.ToString () + " days";
			else
				labelTrialVersion.Text		= "";
		}

		private void UpdateProductInfo ()
		{
			string productName								= VersionInfo.ProductName;
			// Replaces the designer text, which uses "\r\n" line breaks, with "\n" line breaks.
			labelCopyright.Text	= string.Format ("{0}\nVersion 9.0\n© 2025 Pelreza GmbH\nAll rights reserved.", ".NET Runtime Analyzer", VersionInfo.VersionWithoutBuild);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
					components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.labelTrialVersion = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.listBoxInstalledProducts = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonSystemInfo = new System.Windows.Forms.Button();
			this.buttonCopyInfo = new System.Windows.Forms.Button();
			this.buttonUpgrade = new System.Windows.Forms.Button();
			this.labelBuild = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelTrialVersion
			// 
			this.labelTrialVersion.BackColor = System.Drawing.Color.Transparent;
			this.labelTrialVersion.Location = new System.Drawing.Point(271, 84);
			this.labelTrialVersion.Name = "labelTrialVersion";
			this.labelTrialVersion.Size = new System.Drawing.Size(242, 32);
			this.labelTrialVersion.TabIndex = 0;
			this.labelTrialVersion.Text = "Unregistered version - trial evaluation only 13 days remaining";
			// 
			// labelCopyright
			// 
			this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
			this.labelCopyright.Location = new System.Drawing.Point(14, 84);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(238, 61);
			this.labelCopyright.TabIndex = 1;
			this.labelCopyright.Text = ".NET Runtime Analyzer\r\nVersion 9.0\r\n© 2025 Pelreza GmbH\r\nAll rights reserved.";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(14, 158);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 18);
			this.label3.TabIndex = 2;
			this.label3.Text = "Installed features:";
			// 
			// listBoxInstalledProducts
			// 
			this.listBoxInstalledProducts.FormattingEnabled = true;
			this.listBoxInstalledProducts.Items.AddRange(new object[] {
            "JITCompilation Profiler",
            "Module Tracer",
            "Exception Tracer"});
			this.listBoxInstalledProducts.Location = new System.Drawing.Point(17, 179);
			this.listBoxInstalledProducts.Name = "listBoxInstalledProducts";
			this.listBoxInstalledProducts.Size = new System.Drawing.Size(401, 56);
			this.listBoxInstalledProducts.TabIndex = 3;
			this.listBoxInstalledProducts.SelectedIndexChanged += new System.EventHandler(this.listBoxInstalledProducts_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(14, 250);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(102, 18);
			this.label4.TabIndex = 5;
			this.label4.Text = "Feature details:";
			// 
			// textBoxDescripton
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(17, 271);
			this.textBoxDescription.Name = "textBoxDescripton";
			this.textBoxDescription.Size = new System.Drawing.Size(401, 20);
			this.textBoxDescription.TabIndex = 6;
			this.textBoxDescription.Text = "Description of the product installed";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(14, 310);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(383, 60);
			this.label5.TabIndex = 7;
			this.label5.Text = resources.GetString("label5.Text");
			// 
			// button1
			// 
			this.buttonOk.Location = new System.Drawing.Point(426, 310);
			this.buttonOk.Name = "button1";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 8;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// button2
			// 
			this.buttonSystemInfo.Location = new System.Drawing.Point(426, 347);
			this.buttonSystemInfo.Name = "button2";
			this.buttonSystemInfo.Size = new System.Drawing.Size(75, 23);
			this.buttonSystemInfo.TabIndex = 9;
			this.buttonSystemInfo.Text = "System Info";
			this.buttonSystemInfo.UseVisualStyleBackColor = true;
			this.buttonSystemInfo.Click += new System.EventHandler(this.buttonSystemInfo_Click);
			// 
			// button3
			// 
			this.buttonCopyInfo.Location = new System.Drawing.Point(424, 192);
			this.buttonCopyInfo.Name = "button3";
			this.buttonCopyInfo.Size = new System.Drawing.Size(75, 23);
			this.buttonCopyInfo.TabIndex = 10;
			this.buttonCopyInfo.Text = "Copy Info";
			this.buttonCopyInfo.UseVisualStyleBackColor = true;
			this.buttonCopyInfo.Click += new System.EventHandler(this.buttonCopyInfo_Click);
			// 
			// button4
			// 
			this.buttonUpgrade.Location = new System.Drawing.Point(426, 119);
			this.buttonUpgrade.Name = "button4";
			this.buttonUpgrade.Size = new System.Drawing.Size(75, 23);
			this.buttonUpgrade.TabIndex = 11;
			this.buttonUpgrade.Text = "Upgrade...";
			this.buttonUpgrade.UseVisualStyleBackColor = true;
			this.buttonUpgrade.Visible = false;
			this.buttonUpgrade.Click += new System.EventHandler(this.buttonUpgrade_Click);
			// 
			// labelBuild
			// 
			this.labelBuild.AutoSize = true;
			this.labelBuild.BackColor = System.Drawing.Color.Transparent;
			this.labelBuild.Location = new System.Drawing.Point(79, 97);
			this.labelBuild.Name = "labelBuild";
			this.labelBuild.Size = new System.Drawing.Size(30, 13);
			this.labelBuild.TabIndex = 12;
			this.labelBuild.Text = "Build";
			// 
			// AboutSTDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(518, 378);
			this.Controls.Add(this.labelBuild);
			this.Controls.Add(this.buttonUpgrade);
			this.Controls.Add(this.buttonCopyInfo);
			this.Controls.Add(this.buttonSystemInfo);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.listBoxInstalledProducts);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelCopyright);
			this.Controls.Add(this.labelTrialVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutSTDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About Pelreza .NET Runtime Analyzer";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
