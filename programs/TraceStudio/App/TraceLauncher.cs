/*
 * Starts external analyzer processes for archived traces and passes each one a command line built
 * from the trace path and optional flags. Most launch paths quote the trace path, append flags and
 * a demo-mode value when the license is in demo mode, resolve the executable through AnalyzerPath,
 * and start it with AppDir as the working directory after PathHelper adjusts the start info.
 * Traces whose resolved extension matches the RTA suffix go to the RTA tool instead. If an RTA
 * process is already running, its arguments are sent to that process's main window with
 * WM_COPYDATA. ReconcileTraceFiles compares against the static current trace, so SetCurrentTrace
 * or CurrentTrace must be called first.
 */
namespace App
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using Pelreza.SpeedTrace.Migration;
    using System.Security.Principal;
    using Pelreza.SpeedTrace.Client.Configuration.Views;

    internal class TraceLauncher
    {
		/// <summary>
		/// Windows message that hands a block of data to another process's window.
		/// ProcessWindowState sends it to pass arguments to a running RTA process.
		/// </summary>
		private const uint WM_COPYDATA = 0x004A;

		/// <summary>
		/// Trace that ReconcileTraceFiles compares against. It must be set before that method runs,
		/// because ResolveExtension reads its FullPath.
		/// </summary>
		private static ArchiveNode currentTrace;

		/// <summary>
		/// Because the struct is passed by ref, it is marshalled as a pointer. SendMessage blocks
		/// the calling thread until the target window procedure returns.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr windowHandle, uint message, IntPtr wParam, ref CopyDataStruct data);
		
		/// <summary>
		/// Runs once and sets AppDir. Installed builds use the configured application directory.
		/// Otherwise the entry assembly's folder is used, unless a debugger is attached, in which
		/// case AppDir stays null.
		/// </summary>
		static TraceLauncher()
		{

			if (SpeedTraceConfiguration.IsInstalledVersion)
			{
				AppDir = SpeedTraceConfiguration.AppDir;
			}
			else
			{
				//In developer's mode
				if (!Debugger.IsAttached)
				{
					AppDir = Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName;
				}
			}
		}

        internal static void ExportTrace(ArchiveNode trace)
        {
            string exportFolder = trace.FolderPath;
            // The export subfolder is created before the dialog opens. Any failure is swallowed,
            // so the dialog still opens with this path as its starting location.
            exportFolder = Path.Combine(exportFolder, StringResources.DecodeString(54913));
            try
            {
                if (!Directory.Exists(exportFolder))
                {
                    Directory.CreateDirectory(exportFolder);
                }
            }
            catch
            {
            }
            ProjectLocationDialog dialog = new ProjectLocationDialog(exportFolder, trace.FullPath);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog's checkbox state is passed straight through to Export along with the
                // chosen project file path.
                PathUtility.Export(trace.FullPath, dialog.ProjectFilePath, dialog.IsOptionChecked);
            }
        }

        /// <summary>
        /// The four wrappers map to (interactive, transparent) as follows: Launch (true, false),
        /// Quiet (false, false), Logged (true, true), QuietLogged (false, true).
        /// </summary>
        internal static Process LaunchAnalyzer(ArchiveNode trace)
        {
            return TraceLauncher.StartAnalyzer(true, false, trace, null, null);
        }

        internal static Process LaunchAnalyzerQuiet(ArchiveNode trace)
        {
            return TraceLauncher.StartAnalyzer(false, false, trace, null, null);
        }

		internal static Process LaunchAnalyzerLogged(ArchiveNode trace)
        {
            return TraceLauncher.StartAnalyzer(true, true, trace, null, null);
        }

		internal static Process LaunchAnalyzerQuietLogged(ArchiveNode trace)
        {
            return TraceLauncher.StartAnalyzer(false, true, trace, null, null);
        }
		/// <summary>
		/// Passes the title and leaves the profile null. The profile variant below does the
		/// reverse.
		/// </summary>
		internal static Process LaunchAnalyzerWithTitle(ArchiveNode trace, string title, bool interactive)
        {
            return TraceLauncher.StartAnalyzer(interactive, false, trace, title, null);
        }
		internal static Process LaunchAnalyzerWithProfile(ArchiveNode trace, string profile, bool interactive)
        {
			return TraceLauncher.StartAnalyzer(interactive, false, trace, null, profile);
        }

        /// <summary>
        /// Appends the same suffix to the name chosen by AnalyzerExecutableName. If that file is
        /// missing, it falls back to the default name in the same directory and returns that path
        /// without checking whether it exists.
        /// </summary>
        public static string AnalyzerPath
        {
            get
            {
                string path = Path.Combine(TraceLauncher.AnalyzerDirectory, TraceLauncher.AnalyzerExecutableName + StringResources.DecodeString(1260));
                if (!File.Exists(path))
                {
                    path = Path.Combine(TraceLauncher.AnalyzerDirectory, TraceLauncher.DefaultAnalyzerName + StringResources.DecodeString(1260));
                }
                return path;
            }
        }

        private static string analyzerDirectory = null;

        private static string alternateAnalyzerDirectory;

        /// <summary>
        /// Lazily filled from the configured application directory on first read. Both fields
        /// receive the same value here, so the RTA branch returns the same directory as the other
        /// branch.
        /// </summary>
        private static string AnalyzerDirectory
        {
            get
            {
                if (TraceLauncher.analyzerDirectory == null)
                {
                    TraceLauncher.analyzerDirectory = SpeedTraceConfiguration.AppDir;
                    TraceLauncher.alternateAnalyzerDirectory = SpeedTraceConfiguration.AppDir;
                }
                if (SpeedTraceConfiguration.TraceAnalyzerType == ANALYZER_TYPE.RTA)
                {
                    return TraceLauncher.alternateAnalyzerDirectory;
                }
                else
                {
                    return TraceLauncher.analyzerDirectory;
                }
            }
        }

        /// <summary>
        /// For AUTO, the RTA name is tested for existence exactly as decoded, without the suffix
        /// AnalyzerPath adds. Example: AUTO with that file present gives the RTA name, and AUTO
        /// without it gives the default name.
        /// </summary>
        public static string AnalyzerExecutableName
        {
            get
            {
                string rtaAnalyzerName = StringResources.DecodeString(89414);
                string defaultAnalyzerName = StringResources.DecodeString(89487);
                int analyzerType = SpeedTraceConfiguration.TraceAnalyzerType;
                if (analyzerType == ANALYZER_TYPE.AUTO)
                {
                    if (File.Exists(Path.Combine(TraceLauncher.AnalyzerDirectory, rtaAnalyzerName)))
                    {
                        analyzerType = ANALYZER_TYPE.RTA;
                    }
                }
                if (analyzerType == ANALYZER_TYPE.RTA)
                {
                    return rtaAnalyzerName;
                }
                return defaultAnalyzerName;
            }
        }

        public static string DefaultAnalyzerName
        {
            get
            {
                return StringResources.DecodeString(89487);
            }
        }

		public static ArchiveNode CurrentTrace
		{
			get
			{
				return TraceLauncher.currentTrace;
			}
			set
			{
				TraceLauncher.currentTrace = value;
			}
		}

		internal static void SetCurrentTrace(ArchiveNode trace)
		{
			TraceLauncher.currentTrace = trace;
		}

		/// <summary>
		/// Opens the trace together with the current trace only when both resolve to the same
		/// extension; otherwise it returns without doing anything. The RTA suffix routes to
		/// OpenRtaSession with the current trace as the comparison, and any other extension starts
		/// the analyzer with both paths.
		/// </summary>
		internal static void ReconcileTraceFiles(ArchiveNode trace)
		{
			string extension = ResolveExtension(trace);
			string currentExtension = ResolveExtension(TraceLauncher.currentTrace);
			if (extension != currentExtension)
			{
				return;
			}
			if (extension == StringResources.DecodeString(52862))
			{
				TraceLauncher.OpenRtaSession(trace, TraceLauncher.currentTrace);
			}
			else
			{
				TraceLauncher.StartAnalyzer(trace.FullPath, TraceLauncher.currentTrace.FullPath);
			}
		}

		/// <summary>
		/// A sibling file named as the full path plus the suffix takes priority over the path's own
		/// extension. Example: for x.abc, if that sibling file exists the suffix is returned;
		/// otherwise the result is ".abc". A path with no extension gives an empty string.
		/// </summary>
		internal static string ResolveExtension(ArchiveNode trace)
		{
			if (File.Exists(trace.FullPath + StringResources.DecodeString(52862)))
			{
				return StringResources.DecodeString(52862);
			}
			return Path.GetExtension(trace.FullPath).ToLower();
		}

		/// <summary>
		/// Only double quotes get a backslash; existing backslashes are left as they are.
		/// </summary>
		private static string EscapeQuotes(string value)
		{
			return value.Replace("\"", "\\\"");
		}

		/// <summary>
		/// The flags are fixed locals, so the exact-version and newer-version arguments are always
		/// appended and the transparent argument never is. Exceptions are caught and reported with
		/// a null project.
		/// </summary>
		private static void StartAnalyzer(string tracePath, string comparePath)
		{
			try
			{
				bool transparent = false;
				bool allowsNewerVersions = true;
				bool requireExactVersionMatch = false;
				string arguments = null;
				arguments = arguments + StringResources.DecodeString(2801) + tracePath + StringResources.DecodeString(2801);
				if (comparePath != null)
				{
					arguments = arguments + StringResources.DecodeString(89556);
					arguments = arguments + StringResources.DecodeString(2801) + comparePath + StringResources.DecodeString(2801);
				}
				if (!requireExactVersionMatch)
				{
					arguments = arguments + StringResources.DecodeString(89581);
				}
				if (allowsNewerVersions)
				{
					arguments = arguments + StringResources.DecodeString(89602);
				}
				if (transparent)
				{
					arguments = arguments + StringResources.DecodeString(89621);
				}
				if (LicenseDialog.IsDemoMode)
				{
					// Today's local date in ticks shifted left four bits, which multiplies it by
					// 16. The value is the same for every launch on one day.
					arguments = arguments + string.Format(StringResources.DecodeString(89646), DateTime.Today.Ticks << 4);
				}
				// From here on, the catch block's message shows the analyzer executable path
				// rather than the trace path.
				tracePath = AnalyzerPath;
				ProcessStartInfo startInfo = new ProcessStartInfo(tracePath, arguments)
				{
					WorkingDirectory = AppDir
				};
				PathHelper.ConfigureStartInfo(startInfo);
				Process process = Process.Start(startInfo);
			}
			catch (Exception exception)
			{
				ProjectNode project = null;
				string errorText = StringResources.DecodeString(89665) + tracePath + StringResources.DecodeString(89712) + exception.Message;
				MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, project, null, errorText);
			}
		}

		/// <summary>
		/// Calls the six-argument overload with allowNewerVersions set to false. On failure it
		/// reports under the project that owns the trace's owner and returns null, so callers must
		/// handle a null Process.
		/// </summary>
		private static Process StartAnalyzer(bool interactive, bool transparent, ArchiveNode trace, string title, string profile)
		{
			string fullPath = trace.FullPath;
			try
			{
				return TraceLauncher.StartAnalyzer(fullPath, interactive, transparent, false, title, profile);
			}
			catch (Exception exception)
			{
				ProjectNode project = trace.OwnerProject.OwnerProject;
				string message = StringResources.DecodeString(89665) + fullPath + StringResources.DecodeString(89712) + exception.Message;
				MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, project, null, message);
			}
			return null;
		}

		/// <summary>
		/// Argument order is: quoted trace path, exactly one of the interactive or non-interactive
		/// flags, then newer-version, transparent, quoted title, quoted profile, and the demo
		/// value. Exceptions propagate to the caller.
		/// </summary>
		private static Process StartAnalyzer(string tracePath, bool interactive, bool transparent, bool allowNewerVersions, string title, string profile)
		{
			string arguments = null;
			arguments = arguments + StringResources.DecodeString(2801) + tracePath + StringResources.DecodeString(2801);
			if (interactive)
			{
				arguments = arguments + StringResources.DecodeString(89775);
			}
			else
			{
				arguments = arguments + StringResources.DecodeString(89581);
			}
			if (allowNewerVersions)
			{
				arguments = arguments + StringResources.DecodeString(89602);
			}
			if (transparent)
			{
				arguments = arguments + StringResources.DecodeString(89621);
			}
			if (title != null)
			{
				arguments = arguments + StringResources.DecodeString(89794) + EscapeQuotes(title) + StringResources.DecodeString(2801);
			}
			if (profile != null)
			{
				// A profile missing the suffix gets it appended once, so a profile that already
				// ends with it is left unchanged.
				if (!profile.EndsWith(StringResources.DecodeString(1446)))
				{
					profile += StringResources.DecodeString(1446);
				}
				arguments = arguments + StringResources.DecodeString(89827) + EscapeQuotes(profile) + StringResources.DecodeString(2801);
			}
			if (LicenseDialog.IsDemoMode)
			{
				arguments += string.Format(StringResources.DecodeString(89646), DateTime.Today.Ticks << 4);
			}
			tracePath = AnalyzerPath;
			// Re-evaluating AnalyzerPath repeats the file-existence checks on every launch.
			string fileName = AnalyzerPath;
			ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
			{
				WorkingDirectory = AppDir
			};
			PathHelper.ConfigureStartInfo(startInfo);
			return Process.Start(startInfo);
		}

		/// <summary>
		/// Ensures the path ends with the RTA suffix, then builds arguments with the owning
		/// project's id, an optional demo value, and an optional comparison trace with its own
		/// project id. A running RTA instance receives these arguments, and that process is
		/// returned instead of a new one.
		/// </summary>
		internal static Process OpenRtaSession(ArchiveNode trace, ArchiveNode compareTrace = null)
		{
			string fullPath = trace.FullPath;
			if (!fullPath.EndsWith(StringResources.DecodeString(52862)))
			{
				fullPath += StringResources.DecodeString(52862);
			}
			string fileName = Path.GetFileNameWithoutExtension(SpeedTraceConfiguration.RTAPath);
			// GetProcessesByName expects a name without an extension, hence the base file name.
			Process[] runningProcesses = Process.GetProcessesByName(fileName);
			Guid projectId = trace.OwnerProject.OwnerProject.Id;
			ProcessStartInfo startInfo = new ProcessStartInfo()
			{
				FileName = SpeedTraceConfiguration.RTAPath
			};
			startInfo.Arguments = StringResources.DecodeString(2801) + fullPath + StringResources.DecodeString(89854) + projectId.ToString();
			if (LicenseDialog.IsDemoMode)
			{
				startInfo.Arguments += string.Format(StringResources.DecodeString(89646), DateTime.Today.Ticks << 4);
			}
			if (compareTrace != null)
			{
				string comparePath = compareTrace.FullPath;
				if (!comparePath.EndsWith(StringResources.DecodeString(52862)))
				{
					comparePath += StringResources.DecodeString(52862);
				}
				Guid compareProjectId = compareTrace.OwnerProject.OwnerProject.Id;
				string[] strings = new string[5]
				{
					startInfo.Arguments,
					StringResources.DecodeString(89859),
					comparePath,
					StringResources.DecodeString(89854),
					compareProjectId.ToString()
				};
				startInfo.Arguments = string.Concat(strings);
			}
			// Only the first matching process receives the arguments, and the send result does not
			// affect what is returned.
			if (runningProcesses.Length != 0)
			{
				Process process = runningProcesses[0];
				bool sent = TraceLauncher.SendArgumentsToProcess(startInfo.Arguments, process);
				return process;
			}
			PathHelper.ConfigureStartInfo(startInfo);
			return Process.Start(startInfo);
		}

		/// <summary>
		/// Returns false without sending when the target has no main window handle. Otherwise the
		/// message is sent from a thread-pool thread, and the UI thread pumps messages while
		/// waiting. The loop runs 1200 passes of up to 50 ms each, which is roughly 60 seconds. It
		/// returns true even if the wait ran out.
		/// </summary>
		private static bool SendArgumentsToProcess(string arguments, Process target)
		{
			ProcessWindowState state = new ProcessWindowState();
			state.Target = target;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(arguments);
			if (state.Target.MainWindowHandle != IntPtr.Zero)
			{
				// Both length fields count one extra byte for the terminator of the ANSI string
				// that Payload marshals to.
				state.CopyData = new CopyDataStruct
				{
					Identifier = new IntPtr(stringBuilder.Length + 1),
					DataLength = stringBuilder.Length + 1,
					Payload = stringBuilder.ToString()
				};
				// Requires at least one open form. The same form is re-enabled after the wait.
				PathHelper.DisableForm(System.Windows.Forms.Application.OpenForms[0]);
				state.CompletionEvent = new ManualResetEvent(false);
				bool queued = ThreadPool.QueueUserWorkItem(state.SendCloseMessage);
				for (int i = 0; i < 24000; i += 20)
				{
					if (state.CompletionEvent.WaitOne(50))
					{
						break;
					}
					System.Windows.Forms.Application.DoEvents();
				}
				PathHelper.EnableForm(System.Windows.Forms.Application.OpenForms[0]);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// May be null; LaunchDialogInstance checks for this before building the dialog.
		/// </summary>
		public static AgentConnection Session
		{
			get
			{
				return MainForm.Instance.Agent;
			}
		}

		/// <summary>
		/// Builds one LaunchDialog bound to the session on first use and reuses it afterwards. It
		/// throws ArgumentException if no session exists at that moment.
		/// </summary>
		private static LaunchDialog LaunchDialogInstance
		{
			get
			{
				if (TraceLauncher.launchDialog == null)
				{
					if (TraceLauncher.Session == null)
					{
						throw new ArgumentException(StringResources.DecodeString(89884));
					}
					TraceLauncher.launchDialog = new LaunchDialog(TraceLauncher.Session);
				}
				return TraceLauncher.launchDialog;
			}
		}

		private static LaunchDialog launchDialog;

		private static string appDir;

		public static string AppDir
		{
			get
			{
				return appDir;
			}
			private set
			{
				appDir = value;
			}
		}

		/// <summary>
		/// RTA traces skip the dialog. Otherwise the dialog is told whether a settings file (full
		/// path plus suffix) exists. On OK, the analyzer starts with the dialog's interactive and
		/// newer-version choices; cancel returns null, and start failures propagate.
		/// </summary>
		internal static Process ShowLaunchDialog(ArchiveNode trace)
		{
			string extension = ResolveExtension(trace);
			if (extension.Equals(StringResources.DecodeString(52862)))
			{
				return TraceLauncher.OpenRtaSession(trace, null);
			}
			TraceLauncher.LaunchDialogInstance.Mode = LaunchDialog.LaunchMode.Analyze;
			bool requiresCopy = trace.RequiresCopy;
			string fullPath = trace.FullPath;
			string settingsFilePath = fullPath + StringResources.DecodeString(89921);
			if (File.Exists(settingsFilePath))
			{
				TraceLauncher.LaunchDialogInstance.SettingsFileExists = true;
			}
			else
			{
				TraceLauncher.LaunchDialogInstance.SettingsFileExists = false;
			}
			if (TraceLauncher.LaunchDialogInstance.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return TraceLauncher.StartAnalyzer(fullPath, TraceLauncher.LaunchDialogInstance.IsInteractive(), false, TraceLauncher.LaunchDialogInstance.AllowNewerVersions, null, null);
			}
			return null;
		}

		/// <summary>
		/// Skips disabled traces and missing files. The first qualifying file is quoted alone, the
		/// second gets one prefix, and every later file gets another. Example: with three traces
		/// where the second is disabled, the third counts as file two. A fixed trailing argument is
		/// always appended.
		/// </summary>
		internal static void LaunchBatchAnalyzer(List<ArchiveNode> traces)
		{
			string fileName = AnalyzerPath;
			string arguments = null;
			int fileCount = 0;
			foreach (ArchiveNode archive in traces)
			{
				if (!archive.IsDisabled)
				{
					if (File.Exists(archive.FullPath))
					{
						fileCount++;
						if (fileCount == 1)
						{
							arguments = arguments + StringResources.DecodeString(2801) + archive.FullPath + StringResources.DecodeString(2801);
							continue;
						}
						if (fileCount == 2)
						{
							arguments = arguments + StringResources.DecodeString(89938) + archive.FullPath + StringResources.DecodeString(2801);
							continue;
						}
						if (fileCount >= 3)
						{
							arguments = arguments + StringResources.DecodeString(89957) + archive.FullPath + StringResources.DecodeString(2801);
						}
					}
				}
			}
			arguments += StringResources.DecodeString(89962);
			if (LicenseDialog.IsDemoMode)
			{
				arguments += string.Format(StringResources.DecodeString(89646), DateTime.Today.Ticks << 4);
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
			{
				WorkingDirectory = AppDir
			};
			PathHelper.ConfigureStartInfo(startInfo);
            
			Process process = Process.Start(startInfo);
		}

		/// <summary>
		/// Carries the target, the data and the completion event from the UI thread to the pool
		/// thread. The pool thread blocks in SendMessage until the target has handled the message,
		/// then signals the event.
		/// </summary>
		private sealed class ProcessWindowState
		{
			public Process Target;
			public CopyDataStruct CopyData;
			public ManualResetEvent CompletionEvent;

			internal void SendCloseMessage(object state)
			{
				IntPtr result = TraceLauncher.SendMessage(Target.MainWindowHandle, WM_COPYDATA, IntPtr.Zero, ref CopyData);
				bool signaled = CompletionEvent.Set();
			}
		}

        /// <summary>
        /// Sequential layout with the ANSI charset, so Payload is marshalled as a pointer to a
        /// null-terminated ANSI string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CopyDataStruct
        {
            public int DataLength;
            public IntPtr Identifier;
            [MarshalAs(UnmanagedType.LPStr)]
            public string Payload;
        }
    }        
}
