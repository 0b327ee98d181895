/*
 * Configures the trace settings panel's controls for the kind of target named in
 * CurrentServiceName, and helps pick a new target. ApplyTargetState tests that name for fixed
 * substrings. On the IIS path it calls GetAssociatedExecutable to put the default browser's file
 * name into the filter box. PromptForTarget first runs PromptForFile and then SetPickerPath, which
 * keeps the shared Options viewer proxy or replaces it. Only after the viewer has been shown does
 * it read the proxy's dialog result and selection. DescribeDelayUnit turns a recording delay unit
 * into display text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Pelreza.SpeedTrace.UserInterface.ServiceSelector;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI.Docking; // Context menu in the tabs

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IShutdownGuard
	{
		#region ApplyTargetState
		private void ApplyTargetState()
		{
			// Managed, ASP.NET and service targets get a fixed output file and lose the file and
			// remote output choices. The inner branches then tune the process filter controls for
			// each kind.
			if ((CurrentServiceName.Contains("AspDotNet") == true) ||
				(CurrentServiceName.Contains("C# Managed Process") == true) ||
				(CurrentServiceName.Contains("CS Managed Process") == true) ||
				(CurrentServiceName.Contains("Web Service") == true) ||
				(CurrentServiceName.Contains("Wcf Service") == true))
			{
				outputFileTextBox.ReadOnly = true;
				browseButton2.Enabled = false;
				useFileRadioButton.Enabled = false;
				RemoteRadioButton.Enabled = false;

				if (CurrentServiceName.Contains("AspDotNet") == true)
				{
					// The site group box takes the place of the service group box, so the layout
					// keeps no gap.
					groupBox07.Location = groupBox09.Location;
					groupBox09.Visible = false;
					groupBox07.Visible = true;
					addButton.Visible = true;
					siteSelector = new IISWebSiteSelector();
					serviceCheckBox.Checked = true;
					serviceCheckBox.Enabled = false;
					addButton.Enabled = true;
				}
				else if (CurrentServiceName.ToLower().Contains("iis") == true)
				{
					siteSelector = new IISWebSiteSelector();
					string filename = Path.GetFileName(GetAssociatedExecutable());
					serviceFilterTextBox.Text = filename;
					label05.Text = "Browser Process";
					serviceCheckBox.Checked = true;
					serviceCheckBox.Enabled = false;
					browseButton.Visible = false;
					addButton.Visible = false;
					cancelButton.Visible = false;
				}
				else if (CurrentServiceName.Contains("C# Managed Process") == true)
				{
					label05.Text = "Full Process Path";
					serviceFilterTextBox.ReadOnly = true;
					serviceCheckBox.Checked = true;
					serviceCheckBox.Enabled = false;
					browseButton.Visible = false;
					addButton.Visible = false;
					cancelButton.Visible = true;
				}
				else if (CurrentServiceName.Contains("CS Managed Process") == true)
				{
					label05.Text = "Full Process Path";
					serviceFilterTextBox.ReadOnly = true;
					serviceCheckBox.Checked = true;
					serviceCheckBox.Enabled = false;
					browseButton.Visible = false;
					addButton.Visible = false;
					cancelButton.Visible = true;
				}
				else
				{
					label05.Text = "Full Process Path";
					serviceSelector = new ServiceSelector();
					// The filter box is disabled only while the service box is unchecked. Checking
					// it here does not enable the box again.
					if (serviceCheckBox.Checked == false)
					{
						serviceFilterTextBox.Enabled = false;
					}

					browseButton.Visible = true;
					addButton.Visible = false;
					cancelButton.Visible = false;
				}
			}
			else
			{
				label05.Text = "Full Process Path";
				serviceFilterTextBox.ReadOnly = false;
				browseButton2.Enabled = true;
				useFileRadioButton.Enabled = true;
				if (serviceCheckBox.Checked == false)
				{
					serviceFilterTextBox.Enabled = false;
				}
			}
			// Runs for every target kind, so the outer box always fits its content plus a 10 pixel
			// margin.
			groupBox22.Height = contentGroupBox.Bottom + 10;
		}
		/// <summary>
		/// Returns the full path of the default browser, or null when the registry key is missing.
		/// If an exception is thrown, it returns an error message string instead of a path.
		/// </summary>
		private string GetAssociatedExecutable()
		{
			string result = null;
			RegistryKey browserKey = null;
			try
			{
				//read default browser path from the registry
				browserKey = Registry.ClassesRoot.OpenSubKey(@"htmlfile\shell\opennew\command", false);

				//get default browser path
				result = (browserKey == null) ? null : browserKey.GetValue(null).ToString().ToLower().Replace(" -osint -url \"%1\"", "");

				if (result != null)
				{
					// Example: "c:\app\b.exe" -osint -url "%1" becomes "c:\app\b.exe" after
					// Replace. It ends in a quote, so the Substring keeps the text up to .exe, and
					// Trim removes the leading quote.
					if (!result.EndsWith(".exe"))
					{
						//get rid of everything after the ".exe"
						result = result.Substring(0, result.LastIndexOf(".exe") + 4);
					}
					result = result.Trim('"');
				}
			}
			catch (Exception ex)
			{
				result = string.Format("Unable to obtain default browser from registry, Exception {0}, TargetSite '{1}' in assembly '{2}'", ex.GetType(), ex.TargetSite, this.GetType());
			}
			finally
			{
				if (browserKey != null)
					browserKey.Close();
			}
			return result;
		}

		#endregion

		#region Context Menu

		/// <summary>
		/// Returns the viewer's selection and sets isUpdateNeeded to true only if the file prompt
		/// and the viewer both finish with OK. Otherwise it returns eventName unchanged and sets
		/// the flag to false.
		/// </summary>
		private object PromptForTarget(string eventName, ref bool isUpdateNeeded)
		{
			string path = CurrentServiceName;
			if (!PromptForFile(ref path))
			{
				isUpdateNeeded = false;
				return eventName;
			}

			SetPickerPath(path);

			if (Options.ViewerDialogResult == DialogResult.OK)
			{
				isUpdateNeeded = true;
				return Options.Selection;
			}
			else
			{
				isUpdateNeeded = false;
				return eventName;
			}
		}
		
		private void SetPickerPath(string processName)
		{
            // A different path shuts down the old proxy before replacing it. The same path reuses
            // the existing proxy.
            if (Options.AssemblyString != processName)
            {
                Options.Shutdown();
                Options = new TraceViewerProxy() { AssemblyString = processName };
            }
            Options.ShowViewer();
		}

		private static string DescribeDelayUnit(ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unit)
		{
			switch (unit)
			{
				case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.None:
					return StringTable.GetString(3628);
				case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Seconds:
					return string.Concat(ConfigProcess.EnumTimeUnits.Seconds, StringTable.GetString(793));
				case ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Minutes:
					return string.Concat(ConfigProcess.EnumTimeUnits.Minutes, StringTable.GetString(793));
				// Hours, and any value not listed above, fall through to the hours text.
				default:
					return string.Concat(ConfigProcess.EnumTimeUnits.Hours, StringTable.GetString(793));
			}
		}
		#endregion

	}
}
