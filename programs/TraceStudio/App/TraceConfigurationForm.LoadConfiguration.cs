/*
 * Loads a saved trace configuration into the form and then changes which target-selection controls
 * are shown or enabled, based on marker substrings in the configuration file's path.
 * LoadConfiguration fills the controls from the project. It then runs UpdateControlStates, the
 * validators and the option-refresh handlers, and marks the form Loaded. GetAssociatedProgramPath
 * derives a program path from a value under HKEY_CLASSES_ROOT. EditConfiguration and
 * OpenProjectFile share one ReflectionTreeHost held in LazyConfigurationCache, which is rebuilt
 * only when the assembly path changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using static Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess;
using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
using Pelreza.SpeedTrace.UserInterface.ServiceSelector;
using WeifenLuo.WinFormsUI.Docking;

namespace App
{
	internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownPolicy
	{
		/// <summary>
		/// A null configuration only makes the form visible and leaves currentState unchanged. Any
		/// exception during loading goes to MainForm.ReportError instead of propagating, which also
		/// leaves the state not Loaded.
		/// </summary>
		private void LoadConfiguration(ConfigurationXPT configuration)
		{
			try
			{
				if (configuration == null)
				{
					Visible = true;
					return;
				}
				PopulateFromProject(configuration.Project);
				// Reads the first process of the first target computer, so an empty list throws
				// and lands in the catch below.
				nameTextBox.Text = configuration.Project.TargetComputer[0].TargetProcess[0].Name;
				// The directory is filled only when PopulateFromProject left it empty. A path that
				// GetDirectoryName rejects leaves the box blank instead of failing the load.
				if (string.IsNullOrEmpty(directoryTextBox.Text))
				{
					try
					{
						directoryTextBox.Text = Path.GetDirectoryName(filePath);
					}
					catch
					{
					}
				}
				UpdateControlStates();
				// Each validator gets a fresh CancelEventArgs, and its Cancel result is never read
				// here.
				ValidateTargetPathBox(this, new CancelEventArgs());
				ValidateTargetNameBox(this, new CancelEventArgs());
				ValidateSecondaryPathBox(this, new CancelEventArgs());
				ValidateSecondaryNameBox(this, new CancelEventArgs());
				UpdateTargetOptions(null, null);
				UpdateRecordingOptions(null, null);
				ToggleDependentOptions(null, null);
				UpdateBrowseControlsState(null, null);
				RefreshOutputEstimate();
				OnFormClosing(null, null);
				UpdateTriggerOptions(null, null);
				// Reached only if every step above completed without throwing.
				currentState = ConfigurationState.Loaded;
			}
			catch (Exception ex)
			{
				MainForm.ReportError(ex);
			}
		}

		/// <summary>
		/// When filePath contains any of five marker substrings, this picks one of five layouts by
		/// testing in the order shown, and the first match wins. Only the second test lower-cases
		/// filePath; the others are case-sensitive.
		/// </summary>
		private void UpdateControlStates()
		{
			if (filePath.Contains(StringResources.DecodeString(3115)) || filePath.Contains(StringResources.DecodeString(3146)) || filePath.Contains(StringResources.DecodeString(3187)) || filePath.Contains(StringResources.DecodeString(3232)) || filePath.Contains(StringResources.DecodeString(3269)))
			{
				pathTextBox.ReadOnly = true;
				browseButton.Enabled = false;
				attachRadioButton.Enabled = false;
				iisRadioButton.Enabled = false;
				if (filePath.Contains(StringResources.DecodeString(3115)))
				{
					iisGroupBox.Location = serviceGroupBox.Location;
					serviceGroupBox.Visible = false;
					iisGroupBox.Visible = true;
					selectIisSiteButton.Visible = true;
					iisSiteChooser = new IISWebSiteSelector();
					defaultCheckBox.Checked = true;
					defaultCheckBox.Enabled = false;
					selectIisSiteButton.Enabled = true;
				}
				else if (filePath.ToLower().Contains(StringResources.DecodeString(3300)))
				{
					iisSiteChooser = new IISWebSiteSelector();
					// The name box takes the file-name part of whatever GetAssociatedProgramPath
					// returns.
					string text = (nameTextBox.Text = Path.GetFileName(GetAssociatedProgramPath()));
					statusLabel.Text = StringResources.DecodeString(3331);
					defaultCheckBox.Checked = true;
					defaultCheckBox.Enabled = false;
					selectServiceButton.Visible = false;
					selectIisSiteButton.Visible = false;
					browseProcessButton.Visible = false;
				}
				else if (filePath.Contains(StringResources.DecodeString(3146)))
				{
					statusLabel.Text = StringResources.DecodeString(3352);
					nameTextBox.ReadOnly = true;
					defaultCheckBox.Checked = true;
					defaultCheckBox.Enabled = false;
					selectServiceButton.Visible = false;
					selectIisSiteButton.Visible = false;
					browseProcessButton.Visible = true;
				}
				else if (filePath.Contains(StringResources.DecodeString(3187)))
				{
					statusLabel.Text = StringResources.DecodeString(3352);
					nameTextBox.ReadOnly = true;
					defaultCheckBox.Checked = true;
					defaultCheckBox.Enabled = false;
					selectServiceButton.Visible = false;
					selectIisSiteButton.Visible = false;
					browseProcessButton.Visible = true;
				}
				else
				{
					statusLabel.Text = StringResources.DecodeString(3395);
					serviceChooser = new ServiceSelector();
					// The name box is disabled only when the default checkbox is unchecked;
					// checking it does not re-enable the box here.
					if (!defaultCheckBox.Checked)
					{
						nameTextBox.Enabled = false;
					}
					selectServiceButton.Visible = true;
					selectIisSiteButton.Visible = false;
					browseProcessButton.Visible = false;
				}
			}
			else
			{
				statusLabel.Text = StringResources.DecodeString(3422);
				nameTextBox.ReadOnly = false;
				browseButton.Enabled = true;
				attachRadioButton.Enabled = true;
				if (!defaultCheckBox.Checked)
				{
					nameTextBox.Enabled = false;
				}
			}
			// Sets the target group's height to the options group's bottom plus 10 pixels,
			// whichever branch ran.
			targetGroupBox.Height = optionsGroupBox.Bottom + 10;
		}

		/// <summary>
		/// Opens a HKEY_CLASSES_ROOT subkey read-only, takes its default value, lower-cases it and
		/// strips a substring. If the result lacks the expected ending, it is cut to four
		/// characters past the last occurrence of another marker.
		/// </summary>
		private string GetAssociatedProgramPath()
		{
			string text;
			RegistryKey registryKey = null;
			try
			{
				text = (registryKey = Registry.ClassesRoot.OpenSubKey(StringResources.DecodeString(3455), writable: false))?.GetValue(null).ToString().ToLower().Replace(StringResources.DecodeString(2801), "");
				if (text != null)
				{
					if (!text.EndsWith(StringResources.DecodeString(3502)))
					{
						// If the marker is absent, LastIndexOf returns -1, so -1 + 4 = 3 and the
						// first three characters are kept.
						text = text.Substring(0, text.LastIndexOf(StringResources.DecodeString(1260)) + 4);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a missing default value where ToString on null throws,
				// returns a message built from the exception type, target site and form type in
				// place of a path.
				text = string.Format(StringResources.DecodeString(3509), ex.GetType(), ex.TargetSite, GetType());
			}
			finally
			{
				// The key is closed whether or not the read succeeded.
				registryKey?.Close();
			}
			return text;
		}

		/// <summary>
		/// The prompt starts from filePath. A cancelled prompt or a tree dialog result other than
		/// OK returns currentValue with changed set to false; otherwise the tree's selection is
		/// returned.
		/// </summary>
		private object EditConfiguration(string currentValue, ref bool changed)
		{
			string path = filePath;
			if (!PromptForFile(ref path))
			{
				changed = false;
				return currentValue;
			}
			OpenProjectFile(path);
			if (LazyConfigurationCache.FormResult == DialogResult.OK)
			{
				changed = true;
				return LazyConfigurationCache.Selection;
			}
			changed = false;
			return currentValue;
		}

		private void OpenProjectFile(string assemblyPath)
		{
			// A host for the same assembly path is reused. Otherwise the old host is shut down
			// before it is replaced, so the cache holds a single host.
			if (LazyConfigurationCache.TargetAssembly != assemblyPath)
			{
				LazyConfigurationCache.Shutdown();
				LazyConfigurationCache = new ReflectionTreeHost
				{
					TargetAssembly = assemblyPath
				};
			}
			LazyConfigurationCache.ShowTree();
		}

		/// <summary>
		/// Maps a delay unit to display text; any value other than the three named cases takes the
		/// default branch.
		/// </summary>
		private static string FormatStartDelayUnit(ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unit)
		{
			switch (unit)
			{
			case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.ms:
				return StringResources.DecodeString(3681);
			case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.s:
				return EnumTimeUnits.msec + StringResources.DecodeString(796);
			case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.min:
				return EnumTimeUnits.sec + StringResources.DecodeString(796);
			default:
				return EnumTimeUnits.min + StringResources.DecodeString(796);
			}
		}
	}
}
