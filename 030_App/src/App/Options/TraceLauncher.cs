/*
 * Starts the external trace analyzer as a separate process for one or more trace archives,
 * building its command line from string-table fragments. The public Open methods and
 * ShowOptionsAndLaunch funnel into the private StartAnalyzer overloads. The executable is chosen
 * through AnalyzerExecutablePath, AnalyzerExecutableName and AnalyzerDirectory, according to
 * SpeedTraceConfiguration.TraceAnalyzerType. All state is static: a cached launch-options form,
 * the lazily filled analyzer directories, and the current trace used as the second side of a
 * comparison. CompareTraces and the archive-node StartAnalyzer overload report failures to
 * MainForm.MessageView as E_UnknownError events instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;

namespace App.Options
{
	internal class TraceLauncher
	{
		/// <summary>
		/// Set through CurrentTrace or SetCurrentTrace; CompareWithCurrentTrace reads it as the
		/// second file of a comparison.
		/// </summary>
		private static OutputNode currentTrace;
		/// <summary>
		/// This field and alternativeAnalyzerDirectory are filled together on the first read of
		/// AnalyzerDirectory.
		/// </summary>
		private static string analyzerDirectory;
		private static string alternativeAnalyzerDirectory;
		/// <summary>
		/// Created on first use by LaunchOptions and then reused for every later
		/// ShowOptionsAndLaunch call.
		/// </summary>
		private static LaunchOptionsForm launchOptions;

		#region Static Methods

		static TraceLauncher()
		{
		}

		internal static void EditTraceArguments(OutputNode archiveNode)
		{
			string projectDir = archiveNode.ProjectDirectory;
			// The arguments folder sits under the project directory; a failure to create it is
			// swallowed, so the dialog still opens.
			projectDir = Path.Combine(projectDir, StringTable.GetString(51088));
			try
			{
				if (!Directory.Exists(projectDir))
				{
					Directory.CreateDirectory(projectDir);
				}
			}
			catch (Exception) { }

			ArgumentsDialog dialog = new ArgumentsDialog(projectDir, archiveNode.FullPath);
			// Arguments are saved only when the dialog closes with OK; cancelling leaves any saved
			// arguments untouched.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				PathUtilities.SaveArguments(archiveNode.FullPath, dialog.ArgumentName, dialog.Arguments);
			}
		}

		/// <summary>
		/// The Open shortcuts differ only in their flags: the Analyzer variants pass WINDOWED as
		/// true, the Viewer variants pass false, and the WithWait variants set
		/// bCloseAfterCompletion.
		/// </summary>
		internal static Process OpenInAnalyzer(OutputNode archiveNode)
		{
			return StartAnalyzer(true, false, archiveNode, null);
		}

		internal static Process OpenInViewer(OutputNode archiveNode)
		{
			return StartAnalyzer(false, false, archiveNode, null);
		}

		internal static Process OpenInAnalyzerWithWait(OutputNode archiveNode)
		{
			return StartAnalyzer(true, true, archiveNode, null);
		}

		internal static Process OpenInViewerWithWait(OutputNode archiveNode)
		{
			return StartAnalyzer(false, true, archiveNode, null);
		}

		/// <summary>
		/// appData is passed on as processToProfile, so it is appended to the command line after
		/// the 82167 fragment.
		/// </summary>
		internal static Process OpenInViewerWithArgs(OutputNode archiveNode,string appData)
		{
			return StartAnalyzer(false, false, archiveNode, appData);
		}

        public static string AnalyzerExecutablePath
        {
            get
            {
                // Example: if the name resolves to the 81806 entry, the path is that name plus the
                // 1257 suffix inside AnalyzerDirectory; if no such file exists, the 81879 name is
                // used instead, and that path is returned whether it exists or not.
                string path = Path.Combine(AnalyzerDirectory, AnalyzerExecutableName + StringTable.GetString(1257));
                if (!File.Exists(path))
                {
                    path = Path.Combine(AnalyzerDirectory, FallbackAnalyzerExecutable + StringTable.GetString(1257));
                }
                return path;
            }
        }

        private static string AnalyzerDirectory
        {
            get
            {
                if (analyzerDirectory == null)
                {
                    analyzerDirectory = SpeedTraceConfiguration.AppDir;
                    alternativeAnalyzerDirectory = SpeedTraceConfiguration.AppDir;
                }
                // TraceAnalyzerType 2 selects the alternative field, but both fields are assigned
                // the same AppDir above.
                if (SpeedTraceConfiguration.TraceAnalyzerType == 2)
                    return alternativeAnalyzerDirectory;

                return analyzerDirectory;
            }
        }

        public static string AnalyzerExecutableName
        {
            get
            {
                string path = StringTable.GetString(81806);
                string path2 = StringTable.GetString(81879);

                // Type 0 is resolved by probing: if the 81806 file exists in AnalyzerDirectory, it
                // is treated like type 2. Any other type, or type 0 without that file, yields the
                // 81879 name, which is the same value FallbackAnalyzerExecutable returns.
                int type = SpeedTraceConfiguration.TraceAnalyzerType;

                if (type == 0)
                {
                    if (File.Exists(Path.Combine(AnalyzerDirectory, path)))
                        type = 2;
                }

                if (type == 2)
                    return path;

                return path2;
            }
        }

        public static string FallbackAnalyzerExecutable
        {
            get
            {
                return StringTable.GetString(81879);
            }
        }

        public static OutputNode CurrentTrace 
        {
            get 
            {
                return currentTrace;
            }
            set
            {
                currentTrace = value;
            }
        }

		internal static void SetCurrentTrace(OutputNode archiveNode)
		{
			currentTrace = archiveNode;
		}

		/// <summary>
		/// The archive node supplies the first path and the stored current trace supplies the
		/// second.
		/// </summary>
		internal static void CompareWithCurrentTrace(OutputNode archiveNode)
		{
			CompareTraces(archiveNode.FullPath, currentTrace.FullPath);
		}


		private static void CompareTraces(string path1, string path2)
		{
			try
			{
				// These flags are fixed locals, so a comparison always adds the 81973 and 81994
				// fragments and never adds 82013.
				bool WINDOWED = false;

				#region Create Execution Arguments
				bool bCloseAfterCompletion = false;
				bool bOverrideExistingSessions = true;

				string ProcessArgs = null;
				// Each path is wrapped in the 2748 fragment on both sides, and a second path
				// follows the 81948 separator.
				ProcessArgs = ProcessArgs + StringTable.GetString(2748) + path1 + StringTable.GetString(2748);

				if (path2 != null)
				{
					ProcessArgs += StringTable.GetString(81948);
					ProcessArgs = ProcessArgs + StringTable.GetString(2748) + path2 + StringTable.GetString(2748);
				}

				if (!WINDOWED)
				{
					ProcessArgs += StringTable.GetString(81973);
				}

				if (bOverrideExistingSessions)
				{
					ProcessArgs += StringTable.GetString(81994);
				}

				if (bCloseAfterCompletion)
				{
					ProcessArgs += StringTable.GetString(82013);
				}

				#endregion
				// From here on path1 holds the executable path, so a failure in Process.Start puts
				// the executable, not the first trace, into the message below.
				path1 = AnalyzerExecutablePath;
				ProcessStartInfo startInfo = new ProcessStartInfo(path1, ProcessArgs);
                ControlHelper.AddCommandLineInfoToProcessStartInfo(startInfo);
				Process process = Process.Start(startInfo);
			}
			catch (Exception ex)
			{
				// A comparison has no project context, so the event is logged without one.
				ProjectNode context = null;

				string msg = StringTable.GetString(82038) + path1 +
							 StringTable.GetString(82085) + ex.Message;

				MainForm.MessageView.AddEvent(StringTable.GetString(4173), EventType.E_UnknownError, context, null, msg);
			}
		}

		private static Process StartAnalyzer(bool WINDOWED, bool bCloseAfterCompletion,
			OutputNode archiveNode, string processToProfile)
		{
			string path1 = archiveNode.FullPath;
			try
			{
				return StartAnalyzer(path1, WINDOWED, bCloseAfterCompletion, false, processToProfile);
			}
			catch (Exception ex)
			{
				// The project is taken as the archive node's grandparent; if that is not a
				// ProjectNode, the cast yields null and the event is logged without a project.
				ProjectNode context = (archiveNode.ParentNode.ParentNode as ProjectNode);

				string msg = StringTable.GetString(82038) + path1 +
							 StringTable.GetString(82085) + ex.Message;

				MainForm.MessageView.AddEvent(StringTable.GetString(4173), EventType.E_UnknownError, context, null, msg);
				// Callers receive null instead of an exception when the launch fails.
				return null;
			}
		}

		/// <summary>
		/// This overload throws on failure. The archive-node overload wraps it, but
		/// ShowOptionsAndLaunch calls it directly, so its exceptions reach that method's caller.
		/// </summary>
		private static Process StartAnalyzer(string exportResultName, bool WINDOWED, bool bCloseAfterCompletion,bool bOverrideExistingSessions, string processToProfile)
		{
			#region Create Execution Arguments

			string ProcessArgs = null;
			ProcessArgs = ProcessArgs + StringTable.GetString(2748) + exportResultName + StringTable.GetString(2748);

			// Exactly one of 82148 or 81973 is always added; the remaining pieces follow in the
			// fixed order override, close, process.
			if (WINDOWED)
			{
				ProcessArgs += StringTable.GetString(82148);
			}
			else
			{
				ProcessArgs += StringTable.GetString(81973);
			}

			if (bOverrideExistingSessions)
			{
				ProcessArgs += StringTable.GetString(81994);
			}

			if (bCloseAfterCompletion)
			{
				ProcessArgs += StringTable.GetString(82013);
			}

			if (processToProfile != null)
			{
				// The process name gets the 82167 fragment before it and the 2748 fragment after
				// it.
				ProcessArgs = ProcessArgs + StringTable.GetString(82167) + processToProfile + StringTable.GetString(2748);
			}
			#endregion
			exportResultName = AnalyzerExecutablePath;

			ProcessStartInfo startInfo = new ProcessStartInfo(AnalyzerExecutablePath, ProcessArgs);
			ControlHelper.AddCommandLineInfoToProcessStartInfo(startInfo);
			return Process.Start(startInfo);
		}



		#endregion

		#region DataProperties

		public static ConfigurationHost ClientConfiguration
		{
			get { return MainForm.Instance.Lm; }
		}

		private static LaunchOptionsForm LaunchOptions
		{
			get
			{
				// Once built, the form is kept even if ClientConfiguration changes later; until
				// then, a null configuration throws ArgumentException.
				if (launchOptions != null) return launchOptions;

				if (ClientConfiguration == null)
				{
					throw new ArgumentException(StringTable.GetString(82200));
				}
				launchOptions = new LaunchOptionsForm(ClientConfiguration);
				return launchOptions;
			}
		}

		internal static Process ShowOptionsAndLaunch(OutputNode archiveNode)
		{
			// The cached form is reused, so Mode is set back to Windowed before each showing.
			LaunchOptions.Mode = LaunchOptionsForm.LaunchMode.Windowed;


			bool areBookmarksAvailable = archiveNode.HasBookmarks;
			string path1 = archiveNode.FullPath;

			// The companion file is the archive path plus the 82237 suffix, and its presence is
			// passed to the form before the dialog opens.
			string path2 = archiveNode.FullPath + StringTable.GetString(82237);

			if (File.Exists(path2))
			{
				LaunchOptions.CompanionFileExists = true;
			}
			else
			{
				LaunchOptions.CompanionFileExists = false;
			}

			// On OK, the window mode and the override choice come from the form, and
			// close-after-completion is always false; cancelling returns null without starting
			// anything.
			if (LaunchOptions.ShowDialog() == DialogResult.OK)
			{
				return StartAnalyzer(path1, 
                    LaunchOptions.IsWindowed(), false, 
                    LaunchOptions.OverrideExistingSessions, 
                    null);
			}
            return null;
		}

		internal static void OpenTracesInViewer(List<OutputNode> explorerNodes)
		{
			string path = AnalyzerExecutablePath;
			string args = null;

			// c counts only enabled archives whose file exists, so skipped nodes do not change
			// which separator the next path gets.
			int c = 0;

			foreach (OutputNode item in explorerNodes)
			{
				if (!item.IsDisabled && File.Exists(item.FullPath))
				{
					c++;

					// Example: with three usable nodes, the first path gets the 2748 prefix, the
					// second the 82254 prefix and the third the 82273 prefix, and each is closed
					// by 2748.
					if ((c == 1) )
                    {
						args = args + StringTable.GetString(2748) + item.FullPath + StringTable.GetString(2748);
                    }
                    else if (c == 2)
                    {
						args = args + StringTable.GetString(82254) + item.FullPath + StringTable.GetString(2748);
                    }
                    else if (c >= 3)
                    {
						args = args + StringTable.GetString(82273) + item.FullPath + StringTable.GetString(2748);
                    }
				}
			}
            // Appended even when no node qualified; in that case it is the whole argument string
            // and the analyzer still starts.
            args += StringTable.GetString(82278);

			ProcessStartInfo startInfo = new ProcessStartInfo(path, args);
            ControlHelper.AddCommandLineInfoToProcessStartInfo(startInfo);
			// The process is not returned to the caller, and exceptions from Process.Start are not
			// caught here.
			Process process = Process.Start(startInfo);
		}

		#endregion
	}
}
