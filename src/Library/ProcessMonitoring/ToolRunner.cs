/*
 * Runs an external tool executable, picked by the target process's bitness from a directory fixed
 * at type initialization, and returns the tool's standard output. When a host is given, a
 * thread-pool work item runs TrackProgress. It polls a progress file named from the tool's process
 * id in the output directory and passes tab-separated label and fraction lines to the host as
 * progress items. A one-element int array shared by both threads signals the end of the run:
 * RunTool sets it to 0 after the tool exits, which ends the polling.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Pelreza.SpeedTrace.Migration;

namespace ProcessMonitoring {

	public class ToolRunner
    {
        private static string rtaDir;
        public delegate void ProgressCallback(Process targetProcess, Process attachHelper, int[] openTasks, ICollectorHost context);
        /// <summary>
        /// RtaDir is the directory of the RTAPath setting when that file exists; otherwise it is
        /// the directory of the first command-line argument, with quotes trimmed.
        /// </summary>
        static ToolRunner() {
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            string configPath = commandLineArgs[0];
            configPath = configPath.Trim(new char[] { '"' });
            if (File.Exists(SpeedTraceConfiguration.RTAPath)){
                RtaDir = Path.GetDirectoryName(SpeedTraceConfiguration.RTAPath);
            }
            else {
                RtaDir = Path.GetDirectoryName(configPath);
            }
        }

		internal static string RtaDir	{
			get {
				return rtaDir;
			}

			set {
				rtaDir = value;
			}
		}

		/// <summary>
		/// With a tracker, the process is passed as the attach helper and TrackProgress is the
		/// callback; without one, no progress work is queued.
		/// </summary>
		public static string RunTool(Process process, string arguments, ICollectorHost tracker) {
			int bitness = NativeMethods.Is64BitProcess(process.Handle) ? 64 : 32;
			if (tracker != null) {
				return RunTool(arguments, bitness, new ProgressCallback(TrackProgress), process, tracker);
			}
			return RunTool(arguments, bitness, null, null, null);
		}

		/// <summary>
		/// Any bitness other than 32 uses the first tool name. If the tool file is missing, the
		/// message text is returned instead of tool output.
		/// </summary>
		public static string RunTool(string arguments, int bitness, ProgressCallback callback = null, Process attachHelper = null, ICollectorHost tracker = null) {
			ToolRunState state = new ToolRunState();
			state.Callback = callback;
			state.AttachHelper = attachHelper;
			state.Tracker = tracker;
			string toolName = StringLookup.GetString(10375);
			if (bitness == 32) {
				toolName = StringLookup.GetString(10474);
			}
			string toolPath = Path.Combine(RtaDir, Path.Combine(StringLookup.GetString(8412), toolName));
			if (!File.Exists(toolPath)) {
				string message = StringLookup.GetString(10577) + toolPath;
				Trace.WriteLine(message);
				return message;
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(toolPath, arguments) {
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			};
			state.ToolProcess = Process.Start(startInfo);
			// Element 0 stays 1 while the tool runs; the progress thread polls it.
			int[] openTasks = new int[] { 1 };
			if (state.Callback != null) {
				ThreadPool.QueueUserWorkItem(new WaitCallback(state.InvokeCallback), openTasks);
			}
			StreamReader reader = new StreamReader(state.ToolProcess.StandardOutput.BaseStream);
			// Blocks until the tool closes its output while progress is tracked in parallel on the
			// pool thread.
			string output = reader.ReadToEnd();
			state.ToolProcess.WaitForExit();
			// Signals TrackProgress to stop after the tool has exited.
			openTasks[0] = 0;
			return output;
		}

		/// <summary>
		/// Waits in 100 ms steps for the progress file and returns if the tool ends before the file
		/// appears. Each line "label\tfraction" with a new label finishes the current item and
		/// begins another. The same label updates only after a gain of at least 5 points or when
		/// the fraction reaches 0.9999: from 0.40, a line with 0.43 is skipped and 0.46 is applied.
		/// Bad lines are ignored, and the file is deleted at the end.
		/// </summary>
		private static void TrackProgress(Process attachHelper, Process toolProcess, int[] openTasks, ICollectorHost tracker) {
			string outputDir = SpeedTraceConfiguration.OutputDir;
			string progressPath = Path.Combine(outputDir, string.Format(StringLookup.GetString(10608), toolProcess.Id));
			FileInfo progressFile = new FileInfo(progressPath);
			while (openTasks[0] > 0) {
				progressFile.Refresh();
				if (progressFile.Exists) {
					break;
				}
				Thread.Sleep(100);
			}
			progressFile.Refresh();
			if (!progressFile.Exists) {
				return;
			}
			using (FileStream stream = new FileStream(progressPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				using (StreamReader reader = new StreamReader(stream)) {
					int startLength = 0;
					ProgressItem item = null;
					while (openTasks[0] > 0) {
						progressFile.Refresh();
						if (progressFile.Length == startLength) {
							Thread.Sleep(100);
							item?.Finish();
						}
						else {
							try {
								string line = reader.ReadLine();
								if (line == null) {
									Thread.Sleep(100);
									continue;
								}
								string[] parts = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
								if (parts.Length < 2) {
									continue;
								}
								string label = parts[0];
								double progress = double.Parse(parts[1], CultureInfo.InvariantCulture);
								string text = label + StringLookup.GetString(10627);
								if (text != item?.Text) {
									item?.Finish();
									item = tracker.BeginProgress(text);
								}
								else if (item != null) {
									double step = 100.0 * (progress - item.Progress);
									if (step < 5.0 && progress < 0.9999) {
										Thread.Sleep(100);
										continue;
									}
								}
								item.SetProgress(progress);
							}
							catch {
							}
						}
					}
					item?.Finish();
				}
			}
			if (progressFile.Exists) {
				try {
					progressFile.Delete();
				}
				catch {
				}
			}
		}

		/// <summary>
		/// QueueUserWorkItem passes a single state object, the shared array here, so the other
		/// callback arguments travel in this instance.
		/// </summary>
		private sealed class ToolRunState {
			public ProgressCallback Callback;
			public Process AttachHelper;
			public Process ToolProcess;
			public ICollectorHost Tracker;

			internal void InvokeCallback(object state) {
				Callback(AttachHelper, ToolProcess, (int[])state, Tracker);
			}
		}
	}
}
