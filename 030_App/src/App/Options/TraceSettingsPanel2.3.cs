/*
 * Methods of a docking panel that edits trace target settings. LoadConfiguration fills the form
 * from a configuration and then calls ApplyTargetModeLayout. That method reads CurrentFilePath and
 * switches control visibility and editability according to which table strings the path contains,
 * so the path must be set before loading. SelectTraceFile and SetSelectedPath share the PathPicker
 * proxy: it is replaced whenever the requested path changes, and its dialog result is read after
 * it is shown. Dispose frees components under a lock on the panel and then notifies
 * animatorCallback.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
   internal sealed partial class TraceSettingsPanel2 : DockContent, IProjectDockContent, IShutdownGuard
   {
      #region Methods

      /// <summary>
      /// Passes each disk-space checker error to the status log as the argument's string form.
      /// </summary>
      private void HandleDiskspaceError(Object sender, 
Pelreza.SpeedTrace.Migration.DiskspaceChecker.StringErrorArgs args)
      {
         LogStatusMessage(args.ToString());
      }

      /// <summary>
      /// Joins the runtime type name, a table string and the project GUID, so panels for different
      /// projects get distinct persist keys.
      /// </summary>
      protected override string GetPersistString()
      {
         return GetType()+StringTable.GetString(3046)+traceProject.GUID;
      }

      /// <summary>
      /// Managed cleanup runs only when disposing is true, and the callback fires after components
      /// are released. The base class is disposed in both cases.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing) {
            lock (this) {
               if (components!=null) {
                  components.Dispose();
               }
            }
            if (animatorCallback!=null)
               animatorCallback(this, StringTable.GetString(3049));
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// File mode means the start-from-desktop radio button is checked.
      /// </summary>
      private bool UseFileMode
      {
         get { return StartFromDesktopRadio.Checked; }
      }

      /// <summary>
      /// In file mode the current path is returned untouched. Otherwise an existing path wins, then
      /// the same path under AppDir if that file exists, else the raw path. For example, a relative
      /// "a.xml" that is missing locally but present in AppDir resolves to AppDir\a.xml.
      /// </summary>
      private String ResolvedPath
      {
         get
         {
            string path = CurrentFilePath;
            if (UseFileMode)
            {
               return path;
            }
            if (File.Exists(path))
            {
               return path;
            }
            string appDirPath = Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, path);
            if (!File.Exists(appDirPath))
            {
               return path;
            }
            else
            {
               return appDirPath;
            }
         }
      }

      /// <summary>
      /// Counts as active once the control has been created.
      /// </summary>
      bool IProjectDockContent.IsActive2
      {
         get { return Created; }
      }

      /// <summary>
      /// A false result from Validate is turned into an ArgumentException so it shares the catch
      /// used for exceptions raised inside Validate. Only exceptions with a non-empty message are
      /// logged.
      /// </summary>
      private void ValidateOnLoad(object sender, 
EventArgs e)
      {
         try
         {
            if (!Validate())
               throw new ArgumentException("");
         }
         catch (ArgumentException ex)
         {
            if (!String.IsNullOrEmpty(ex.Message))
               LogMessage(ex.Message);
         }
      }

      private void LoadConfiguration(Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT configuration)
      {
         try
         {
            // With no configuration the panel is only made visible.
            if (configuration == null)
            {
               Visible = true;
               return;
            }
            
            PopulateFromProject(configuration.Project);
            // Reads the first target computer's first process, so both arrays must be non-empty.
            // Otherwise the outer catch hands the exception to MainForm.HandleException.
            StartCommandBox.Text = configuration.Project.TargetComputer[0].TargetProcess[0].Name;
            // Falls back to the current file's folder only when no working directory is set.
            // Exceptions from GetDirectoryName are swallowed, leaving the box empty.
            if (String.IsNullOrEmpty(WorkingDirectoryBox.Text))
            {
               try
               {
                  WorkingDirectoryBox.Text = Path.GetDirectoryName(CurrentFilePath);
               }
               catch { }
            }
            // Runs after the fields are filled because some branches overwrite
            // StartCommandBox.Text.
            ApplyTargetModeLayout();

            // The validating handlers are called directly with null sender and args, so they must
            // not dereference either.
            OnArgumentsValidating(null, null);
            OnFilterValidating(null, null);
            Boolean outputDirRefreshed = RefreshOutputDir();
            OnFormClosing(null, null);
            selectedMode = TargetMode.Default2;

         }
         catch (Exception ex)
         {
            MainForm.HandleException(ex);
         }
      }

      /// <summary>
      /// A path containing any of the five outer strings locks the location box, browse button and
      /// radio buttons before the inner branch runs. The inner checks are ordered, so a path
      /// matching several strings takes the first branch. The lower-cased check is only reached by
      /// paths that matched an outer string but not the first one.
      /// </summary>
      private void ApplyTargetModeLayout()
      {
         if (CurrentFilePath.Contains(StringTable.GetString(3062))
            || CurrentFilePath.Contains(StringTable.GetString(3093))
            || CurrentFilePath.Contains(StringTable.GetString(3134))
            || CurrentFilePath.Contains(StringTable.GetString(3179))
            || CurrentFilePath.Contains(
                  StringTable.GetString(3216)))
         {
            LocationBox.ReadOnly = true;
            browseButton.Enabled = false;
            StartFromDesktopRadio.Enabled = false;
            AttachRadio.Enabled = false;
            if (CurrentFilePath.Contains(StringTable.GetString(3062)))
            {
               websiteGroup.Location = serviceGroup.Location;
               serviceGroup.Visible = false;
               websiteGroup.Visible = true;
               websiteButton.Visible = true;
               websiteChooser = new Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector();

               ProcessEnabledCheckBox.Checked = true;
               ProcessEnabledCheckBox.Enabled = false;
               websiteButton.Enabled = true;
            }
            else if(CurrentFilePath.ToLower().Contains(StringTable.GetString(3247)))
            {
               websiteChooser = new Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector();
               String appFileName = Path.GetFileName(GetRegisteredAppPath());
               StartCommandBox.Text = appFileName;
               statusLabel.Text = StringTable.GetString(3278);

               ProcessEnabledCheckBox.Checked = true;
               ProcessEnabledCheckBox.Enabled = false;
               serviceButton.Visible = false;
               websiteButton.Visible = false;
               openButton.Visible = false;
            }
            else if (CurrentFilePath.Contains(StringTable.GetString(3093)))
            {
               statusLabel.Text = StringTable.GetString(3299);
               StartCommandBox.ReadOnly = true;

               ProcessEnabledCheckBox.Checked = true;
               ProcessEnabledCheckBox.Enabled = false;
               serviceButton.Visible = false;
               websiteButton.Visible = false;
               openButton.Visible = true;
            }
            else if (CurrentFilePath.Contains(StringTable.GetString(3134)))
            {
               statusLabel.Text = StringTable.GetString(3299);
               StartCommandBox.ReadOnly = true;

               ProcessEnabledCheckBox.Checked = true;
               ProcessEnabledCheckBox.Enabled = false;
               serviceButton.Visible = false;
               websiteButton.Visible = false;
               openButton.Visible = true;
            }
            else
            {
               statusLabel.Text = StringTable.GetString(3342);

               serviceChooser = new Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector();

               if (!ProcessEnabledCheckBox.Checked)
               {
                  StartCommandBox.Enabled = false;
               }
               serviceButton.Visible = true;
               websiteButton.Visible = false;
               openButton.Visible = false;
            }
         }
         else
         {
            statusLabel.Text = StringTable.GetString(3369);
            StartCommandBox.ReadOnly = false;

            browseButton.Enabled = true;
            StartFromDesktopRadio.Enabled = true;

            if (!ProcessEnabledCheckBox.Checked)
            {
               StartCommandBox.Enabled = false;
            }
         }
         // Runs on both branches, sizing the options group to end 10 pixels below the button
         // group.
         optionsGroup.Height = buttonGroup.Bottom + 10;
      }

      /// <summary>
      /// Reads the default value of a ClassesRoot subkey read-only, lower-cases it and strips a
      /// table string. If the result lacks the expected ending, it is cut four characters past the
      /// last marker. A marker at index 20, for example, keeps the first 24 characters.
      /// </summary>
      private string GetRegisteredAppPath()
      {
         string appPath;
         RegistryKey key = null;
         try
         {
            key = Registry.ClassesRoot.OpenSubKey(StringTable.GetString(3402), false);
            
            appPath = key?.GetValue(null).ToString().ToLower().Replace(StringTable.GetString(2748), "");

            if (appPath != null)
            {
               if (!appPath.EndsWith(StringTable.GetString(3449)))
               {
                  appPath = appPath.Substring(0,
                        appPath.LastIndexOf(StringTable.GetString(1257)) + 4);
               }
            }
         }

         catch (Exception ex)
         {
            appPath = String.Format(StringTable.GetString(3456),
            ex.GetType(), ex.TargetSite, GetType());
         }

         finally
         {
            if (key != null)
               key.Close();
         }
         return appPath;
      }

      /// <summary>
      /// Returns currentValue with changed set to false when the project file cannot be resolved or
      /// the viewer is not confirmed with OK. ResolveProjectFile may rewrite projectFile through
      /// the ref parameter before it is shown.
      /// </summary>
      private object SelectTraceFile(string currentValue, ref bool changed)
      {
         string projectFile = CurrentFilePath;
         bool resolved = ResolveProjectFile(ref projectFile);

         if (!resolved)
         {
            changed = false;
            return currentValue;
         }

         SetSelectedPath(projectFile);

         if (PathPicker.ViewerDialogResult == DialogResult.OK)
         {
            changed = true;
            return PathPicker.Selection;
         }

         changed = false;
         return currentValue;
      }

      /// <summary>
      /// The existing proxy is reused for the same path. For a new path it is shut down and
      /// replaced before the viewer opens, and SelectTraceFile reads the outcome from
      /// ViewerDialogResult.
      /// </summary>
      private void SetSelectedPath(string path)
      {
         if (PathPicker.AssemblyString != path)
         {
            PathPicker.Shutdown();
            PathPicker = new TraceViewerProxy()
            {
               AssemblyString = path
            };
         }
         DialogResult result = PathPicker.ShowViewer();
      }

      /// <summary>
      /// None maps to a table string, while milliseconds and seconds map to their EnumTimeUnits
      /// name plus a suffix. Any other value falls through to minutes.
      /// </summary>
      private static string FormatDelayUnit(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unit)
      {
         switch (unit)
         {
            case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.None:
               return StringTable.GetString(3628);
            case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Milliseconds:
               return Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess.EnumTimeUnits.Milliseconds+StringTable.GetString(793);
            case Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Seconds:
               return Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess.EnumTimeUnits.Seconds+StringTable.GetString(793);
         }
         return Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess.EnumTimeUnits.Minutes+StringTable.GetString(793);
      }

      #endregion Methods 
   }
}
