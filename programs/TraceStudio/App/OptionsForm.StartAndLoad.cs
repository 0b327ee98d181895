using System;
#if WindowsCE
using Microsoft.WindowsCE.Forms;
#else
#endif
using System.Drawing;
using System.ComponentModel;
using System.Timers;
using System.IO;
using System.Windows.Forms;

using System.ServiceProcess;

using Microsoft.Win32;

using WeifenLuo.WinFormsUI.Docking;

using Pelreza.SpeedTrace.Common;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using TraceOutputV1_3 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using StringErrorArgs = Pelreza.SpeedTrace.Migration.DiskspaceChecker.StringErrorArgs;
using Pelreza.SpeedTrace.TraceAgent;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using XPT = Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT;
using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
namespace App
{
	internal sealed partial class OptionsForm : DockContent, IProjectDocument, ISupportInitialize, IShutdownPolicy
	{
		private bool ValidateProjectStart(bool showMessage)
		{
			try
			{
				StartDelegate checkComputer = new StartDelegate(PathHelper.IsValidComputerName);
				IAsyncResult ar = checkComputer.BeginInvoke(computerNameTextBox.Text, null, null);

				TraceOutputV1_3.Project configuration = ParentProject;

				//
				// Check service name
				//
				if (configuration.TargetComputer[0].TargetProcess[0].StartCommand.StartFromDesktop == false)
				{
					string location = configuration.TargetComputer[0].TargetProcess[0].StartCommand.Location;
					string arguments = configuration.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;

					if (location == StringResources.DecodeString(2298))
					{
						if (arguments.Length == 0)
						{
							if (IsFixedTarget == false)
							{
								string errorMessage = "Service name not specified.";
								mainTabControl.SelectedTab = computerTabPage;
								errorProvider.SetError(this.descriptionTextBox, errorMessage);
								throw new ArgumentException(errorMessage);
							}
						}
					}
					else if (location == StringResources.DecodeString(2386))
					{
						if (arguments.ToLower() == StringResources.DecodeString(2425))
						{
							if (IsFixedTarget == false)
							{
								string errorMessage = "Service name cannot be specified for spoolsv.exe.";
								mainTabControl.SelectedTab = computerTabPage;
								errorProvider.SetError(this.descriptionTextBox, errorMessage);
								throw new ArgumentException(errorMessage);
							}
						}
					}
					else if (location == ProjectFactory.DefaultFileName)
					{
						if (arguments.ToLower() == StringResources.DecodeString(2425))
						{
							if (IsFixedTarget == false)
							{
								string errorMessage = "Service name cannot be specified for inetinfo.exe.";
								mainTabControl.SelectedTab = computerTabPage;
								errorProvider.SetError(this.descriptionTextBox, errorMessage);
								throw new ArgumentException(errorMessage);
							}
						}
					}
				}

				if (ValidateOutputDirectory() == false)
				{
					throw new ArgumentException("");
				}

				if (enforceArgumentQuoting)
				{
					TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand cmd = configuration.TargetComputer[0].TargetProcess[0].StartCommand;
					if (!cmd.Arguments.EndsWith(StringResources.DecodeString(2782)))
					{
						cmd.Arguments = cmd.Arguments.Trim(' ');
						cmd.Arguments = cmd.Arguments.Trim('"');
						cmd.Arguments = cmd.Arguments.Trim(' ');

						cmd.Arguments = "\"" + cmd.Arguments + StringResources.DecodeString(2804);
					}
				}

				bool hasBeenInitiallyUpdated = checkComputer.EndInvoke(ar);

				if (ValidateOutputDirectory(hasBeenInitiallyUpdated) == false)
				{
					throw new ArgumentException("");
				}

				if (ValidateOutputSettings(hasBeenInitiallyUpdated, showMessage) == false)
				{
					throw new ArgumentException("");
				}

				return true;
			}
			catch
			{
				autoSaveButton.Enabled = true;
				SetControlsToConfiguration(false);
				throw;
			}
		}

		private void OnValidateClick(object sender, System.EventArgs e)
		{
			try
			{
				ValidateOutputDirectory();
			}
			catch (ArgumentException eception)
			{
				LogError(eception.Message);
			}
		}

		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			settingsTree = new AppPoolPickerForm();
			settingsTree.TargetComputer = computerNameTextBox.Text;
			DialogResult result = settingsTree.ShowDialog(this);
			if (result != DialogResult.OK)
			{
				return;
			}
			filterTextBox.Text = StringResources.DecodeString(1446) + settingsTree.SelectedPoolName + StringResources.DecodeString(1446);
			projectNameTextBox.Text = settingsTree.SelectedPoolName;
		}

		private ReflectionTreeHost SelectionDialog
		{
			get
			{
				ReflectionTreeHost dialog = treeModel;
				if (dialog == null)
				{
					dialog = treeModel = new ReflectionTreeHost();
				}
				return dialog;
			}
			set
			{
				treeModel = value;
			}
		}

		private TraceOutputV1_3.Project BuildProjectConfiguration()
		{
			if (PathHelper.IsControlCreated(this) && InvokeRequired)
			{
				return (TraceOutputV1_3.Project)Invoke(new BuildProjectDelegate(BuildProjectConfiguration));
			}
			ConfigurationXPT source = new ConfigurationXPT();
			source.Project = project;
			ConfigurationXPT configuration = source.Clone(true);
			ApplyFormToConfiguration(configuration);
			configuration.Project.Name = project.Name;
			configuration.Project.GUID = project.GUID;
			return configuration.Project;
		}

		private void OnNameChanged(object sender, System.EventArgs e)
		{
			filterTextBox.Text = StringResources.DecodeString(1446) + projectNameTextBox.Text + StringResources.DecodeString(1446);
		}

		private void ScaleTabItemSizes(object sender, System.EventArgs e)
		{
			double scaleX = 1d;
			double scaleY = 1d;
			using (Graphics graphics = CreateGraphics())
			{
				scaleX = graphics.DpiX / 96f;
				scaleY = graphics.DpiY / 96f;
			}
			Size itemSize = new Size((int)(100d * scaleX), (int)(18d * scaleY));
			mainTabControl.ItemSize = itemSize;
			((TabControl)notesPanel).ItemSize = itemSize;
			optionsTabControl.ItemSize = itemSize;
			memoryTabControl.ItemSize = itemSize;
			outputTabControl.ItemSize = itemSize;
		}

		private void OnSettingsChanged(object sender, System.EventArgs e)
		{
			UpdateTabDirtyMark();
		}

		private void OnRefreshRequested(object sender, System.EventArgs e)
		{
			UpdateTabDirtyMark();
		}

		private void RaiseStatusAsync(string message)
		{
			try
			{
				EventHandler handler = new EventHandler(OnAsyncEventRaised);
				IAsyncResult ar = handler.BeginInvoke(message, null, null, null);
			}
			catch
			{
			}
		}

		private static void OnAsyncEventRaised(object sender, System.EventArgs e)
		{
		}

		private void FindTextBoxes(Control parent)
		{
			if (parent == null)
			{
				parent = this;
			}
			foreach (Control child in parent.Controls)
			{
				FindTextBoxes(child);
			}
			TextBox textBox = parent as TextBox;
		}

		private void AttachLeaveHandlers()
		{
			foreach (Control control in Controls)
			{
				AttachLeaveHandler(control);
			}
		}

		private bool ValidateWithRetry()
		{
			DialogResult result = DialogResult.Retry;
			while (result == DialogResult.Retry)
			{
				try
				{
					if (TryOpen(false) == false)
					{
						throw new ArgumentException("");
					}
					return true;
				}
				catch (ArgumentException exception)
				{
					string message = StringResources.DecodeString(2827);
					if (String.IsNullOrEmpty(exception.Message) == false)
					{
						message = message + StringResources.DecodeString(3019) + exception.Message;
					}
					result = MessageBox.Show(this, message, StringResources.DecodeString(3048), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
					LogError(message);
					switch (result)
					{
						case DialogResult.Abort:
							return false;
						case DialogResult.Ignore:
							return true;
					}
				}
			}
			return false;
		}

		private void AttachLeaveHandler(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				child.Leave += new EventHandler(OnSettingsTextChanged);
				AttachLeaveHandler(child);
			}
		}

		private void OnDiskspaceError(object sender, StringErrorArgs e)
		{
			LogWarning(e.ToString());
		}

		protected override string GetPersistString()
		{
			return GetType().ToString() + StringResources.DecodeString(3099) + project.GUID;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (this)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				animatorHandler?.Invoke(this, StringResources.DecodeString(3102));
			}
			base.Dispose(disposing);
		}

		private bool IsFixedTarget
		{
			get
			{
				return fileSourceRadio.Checked;
			}
		}

		private string ConfigFileName
		{
			get
			{
				string fileName = ProjectFilePath;
				if (IsFixedTarget)
				{
					return fileName;
				}
				if (File.Exists(fileName))
				{
					return fileName;
				}
				string appDirFileName = Path.Combine(SpeedTraceConfiguration.AppDir, fileName);
				if (File.Exists(appDirFileName) == false)
				{
					return fileName;
				}
				return appDirFileName;
			}
		}

		bool IProjectDocument.IsRecording
		{
			get
			{
				return Created;
			}
		}

		private void OnFormLoaded(object sender, System.EventArgs e)
		{
			try
			{
				if (TryOpen(true) == false)
				{
					throw new ArgumentException("");
				}
			}
			catch (ArgumentException exception)
			{
				if (String.IsNullOrEmpty(exception.Message) == false)
				{
					LogError(exception.Message);
				}
			}
		}

		private void LoadConfiguration(ConfigurationXPT configuration)
		{
			try
			{
				if (configuration == null)
				{
					Visible = true;
					return;
				}
				LoadProject(configuration.Project);
				pathTextBox.Text = configuration.Project.TargetComputer[0].TargetProcess[0].Name;

				if (String.IsNullOrEmpty(fileNameTextBox.Text))
				{
					try
					{
						fileNameTextBox.Text = Path.GetDirectoryName(ProjectFilePath);
					}
					catch
					{
					}
				}

				UpdateTargetTypeUi();

				OnProjectFileValidating(null, null);
				OnProjectNameValidating(null, null);
				RefreshOutputDirectory();
				OnFormClosing(null, null);

				currentPage = ConfigMode.Ready;
			}
			catch (Exception exception)
			{
				MainForm.ReportError(exception);
			}
		}

		private void UpdateTargetTypeUi()
		{
			if (ProjectFilePath.Contains(StringResources.DecodeString(3115)) ||
				ProjectFilePath.Contains(StringResources.DecodeString(3146)) ||
				ProjectFilePath.Contains(StringResources.DecodeString(3187)) ||
				ProjectFilePath.Contains(StringResources.DecodeString(3232)) ||
				ProjectFilePath.Contains(StringResources.DecodeString(3269)))
			{
				configPathTextBox.ReadOnly = true;
				moveDownButton.Enabled = false;
				fileSourceRadio.Enabled = false;
				defaultRadioButton.Enabled = false;

				if (ProjectFilePath.Contains(StringResources.DecodeString(3115)))
				{
					attachGroupBox.Location = targetGroupBox.Location;
					targetGroupBox.Visible = false;
					attachGroupBox.Visible = true;
					moveUpButton.Visible = true;

					iisSiteSelector = new Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector();
					cpuCheckBox.Checked = true;
					cpuCheckBox.Enabled = false;
					moveUpButton.Enabled = true;
				}
				else if (ProjectFilePath.ToLower().Contains(StringResources.DecodeString(3300)))
				{
					iisSiteSelector = new Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector();
					string processName = Path.GetFileName(GetRegisteredAppPath());
					pathTextBox.Text = processName;
					statusLabel.Text = "Monitor a process running in a thread";
					cpuCheckBox.Checked = true;
					cpuCheckBox.Enabled = false;
					addServiceButton.Visible = false;
					moveUpButton.Visible = false;
					browseSamplesButton.Visible = false;
				}
				else if (ProjectFilePath.Contains(StringResources.DecodeString(3146)))
				{
					statusLabel.Text = StringResources.DecodeString(3352);
					pathTextBox.ReadOnly = true;
					cpuCheckBox.Checked = true;
					cpuCheckBox.Enabled = false;
					addServiceButton.Visible = false;
					moveUpButton.Visible = false;
					browseSamplesButton.Visible = true;
				}
				else if (ProjectFilePath.Contains(StringResources.DecodeString(3187)))
				{
					statusLabel.Text = StringResources.DecodeString(3352);
					pathTextBox.ReadOnly = true;
					cpuCheckBox.Checked = true;
					cpuCheckBox.Enabled = false;
					addServiceButton.Visible = false;
					moveUpButton.Visible = false;
					browseSamplesButton.Visible = true;
				}
				else
				{
					statusLabel.Text = StringResources.DecodeString(3395);
					serviceSelector = new Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector();
					if (cpuCheckBox.Checked == false)
					{
						pathTextBox.Enabled = false;
					}
					addServiceButton.Visible = true;
					moveUpButton.Visible = false;
					browseSamplesButton.Visible = false;
				}
			}
			else
			{
				statusLabel.Text = StringResources.DecodeString(3422);
				pathTextBox.ReadOnly = false;
				moveDownButton.Enabled = true;
				fileSourceRadio.Enabled = true;
				if (cpuCheckBox.Checked == false)
				{
					pathTextBox.Enabled = false;
				}
			}
			performanceGroupBox.Height = heapGroupBox.Bottom + 10;
		}

		private string GetRegisteredAppPath()
		{
			string appPath = string.Empty;
			RegistryKey inprocServerKey = null;
			try
			{
				inprocServerKey = Registry.ClassesRoot.OpenSubKey(StringResources.DecodeString(3455), false);
				appPath = (inprocServerKey == null) ? null : inprocServerKey.GetValue(null).ToString().ToLower().Replace("\"", "");
				if (appPath != null)
				{
					if (!appPath.EndsWith(StringResources.DecodeString(3502)))
					{
						appPath = appPath.Substring(0, appPath.LastIndexOf(StringResources.DecodeString(1260)) + 4);
					}
				}
			}
			catch (Exception e)
			{
				appPath = String.Format("osql.ProcessErrorMsg: error type {0} which involves {1} in function: {2} ", e.GetType(), e.TargetSite, this.GetType().ToString());
			}
			finally
			{
				if (inprocServerKey != null)
				{
					inprocServerKey.Close();
				}
			}
			return appPath;
		}

		private object BrowseForValue(string currentValue, ref bool hasSelection)
		{
			string fileName = ProjectFilePath;
			if (EnsureProjectFile(ref fileName) == false)
			{
				hasSelection = false;
				return currentValue;
			}

			SetSelectionPath(fileName);

			if (SelectionDialog.FormResult == DialogResult.OK)
			{
				hasSelection = true;
				return SelectionDialog.Selection;
			}
			else
			{
				hasSelection = false;
				return currentValue;
			}
		}

		private void SetSelectionPath(String configurationFilePath)
		{
			if (SelectionDialog.TargetAssembly != configurationFilePath)
			{
				SelectionDialog.Shutdown();
				SelectionDialog = new ReflectionTreeHost();
				SelectionDialog.TargetAssembly = configurationFilePath;
			}
			DialogResult res = SelectionDialog.ShowTree();
		}
	}
}
