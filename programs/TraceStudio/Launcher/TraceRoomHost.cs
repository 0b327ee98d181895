/*
 * Starts the trace application and also acts as the remoting room that other processes call into.
 * Main raises the default remoting lease, keeps one instance in a static field and runs it. Run
 * sets the working directory, then either relaunches the executable from the application directory
 * in /autowait mode, or records the .speedtrace or .speedtrace_smp file from the command line and
 * runs the main form. The room's interface methods forward each request to that static form, so
 * they depend on Run having created it.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using Pelreza.SpeedTrace.Communication.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels.Ipc;
using System.Diagnostics;
using System.Reflection;
using System.Diagnostics.Eventing.Reader;
using System.Runtime;
using Microsoft.Win32;
using WORD = System.UInt16;
using Pelreza.SpeedTrace.Migration;
using App;

namespace Launcher
{
    /// <summary>
    /// Entry point of SpeedTrace .NET.
    /// Prepares the working directory, handles the command line and opens the main form.
    /// It also serves as the remoting room that forwards trace requests to the main form.
    /// </summary>
    public class TraceRoomHost : MarshalByRefObject, ISTPRoom2, ISTPRoom
    {
        #region Entry Point
        [STAThread]
        static void Main(string[] args)
        {
            // Set before any object is marshalled, so objects that use the default lease live for
            // a year unless InitializeLifetimeService overrides it.
            LifetimeServices.LeaseTime = TimeSpan.FromDays(365);
            
            _obj = new TraceRoomHost();
            _obj.Run(args);
            // Keeps the instance reachable until Run returns, which covers the whole message loop.
            GC.KeepAlive(_obj);
        }

        void Run(string[] args)
        {
            // An installed copy works from the configured application directory. A copy that is
            // not installed works from the folder of the entry assembly, unless a debugger is
            // attached; in that case the debugger's directory is kept.
            if (SpeedTraceConfiguration.IsInstalledVersion)
            {
                Environment.CurrentDirectory = SpeedTraceConfiguration.AppDir;
            }
            else
            {
                if (!Debugger.IsAttached)
                {
                    Environment.CurrentDirectory = Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName;
                }
            }

            // The check is case-insensitive on the whole command line. This mode never opens the
            // form here: it may first run the external tool, then it starts the same executable
            // from AppDir and returns.
            if (Environment.CommandLine.ToLower().Contains("/autowait"))
            {
                if (Environment.CommandLine.ToLower().Contains("autowaitfilter="))
                {
                    var filter = Environment.GetCommandLineArgs()
                        .FirstOrDefault(x => x.Contains("autowaitfilter="));

                    // Strips the prefix, so an argument of autowaitfilter=X passes X to
                    // RunDeployTool. RunDeployTool waits for that tool to exit before the
                    // relaunch.
                    filter = filter.Replace("autowaitfilter=", "");

                    RunDeployTool(filter);
                }

                var targetDirectory = SpeedTraceConfiguration.AppDir;
                var targetPath = Path.Combine(targetDirectory, Path.GetFileName(this.GetType().Assembly.Location));
                var startInfo = new ProcessStartInfo(targetPath, "/ticktockmantech");
                startInfo.WorkingDirectory = targetDirectory;
                // Runs before Process.Start so that the cleared variables are inherited by the new
                // process.
                setEnv(startInfo);
                Process process = Process.Start(startInfo);
                return;
            }
            
            string projectToLoad = null;
            if (args != null && args.Length > 0)
            {
                string arg = args[0];
                if (arg.ToLower().EndsWith(".speedtrace"))
                {
                    //message is opening workspace
                    string w = SpeedTraceConfiguration.WorkspaceFiles;
                    // Recent entries may be separated by ';' or '|'. The opened file goes first
                    // and at most the first five old entries follow, with case-insensitive copies
                    // of it skipped. For example, "a;b|c" opened with d.speedtrace becomes
                    // "d.speedtrace;a;b;c".
                    string[] recentWorkspaces = w.Split(';', '|');
                    w = arg;
                    int count=0;
                    if (5 < recentWorkspaces.Length)
                    {
                        count = 5;
                    }
                    else
                    {
                        count = recentWorkspaces.Length;
                    }
                    for (int i = 0; i < count; i++)
                    {
                        if (recentWorkspaces[i].ToLower() != arg.ToLower())
                        {
                            w += ";" + recentWorkspaces[i];
                        }
                    }
                    // The list is saved only when the file exists, so a missing path leaves the
                    // stored list unchanged.
                    if (File.Exists(arg))
                    {
                        SpeedTraceConfiguration.WorkspaceFiles = w;
                    }
                }
                else if (arg.ToLower().EndsWith(".speedtrace_smp"))
                {
                    //message is opening project
                    projectToLoad = arg;
                }
            }
            // Null when there is no argument or the argument has neither extension.
            MainForm.ProjectToLoad = projectToLoad;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(true);
                // The interface methods read this field, so remote calls made before this
                // assignment would find no form.
                _frmSpeedTrace = new MainForm();
                Application.Run(_frmSpeedTrace);
            }
            catch (Exception ex)
            {
                // Only an exception whose message equals this fixed text shows a message box. Any
                // other exception ends Run without a message.
                if (ex.Message == "同じ名前のベース ディレクトリが既に使われています")
                {
                    DialogResult re = MessageBox.Show("既にアプリケーションが起動しています。起動中のアプリケーションを終了してから起動してください。");
                }
            }
            
        }
        #endregion

        private static MainForm _frmSpeedTrace;
        private static TraceRoomHost _obj;

        #region ISTPRoom メンバー

        void ISTPRoom.AttachClient(ISTPClient client)
        {
        }

        void ISTPRoom.DetachClient(ISTPClient client)
        {
        }

        /// <summary>
        /// Each trace call is passed unchanged to the main form and runs in the context of the
        /// remoting call.
        /// </summary>
        void ISTPRoom.TraceExe(string projname, string exe, string workingdir, string arguments, string folderName, string wspace, string PAssembly, string PreInitializeData, string communicationName)
        {
            TraceRoomHost._frmSpeedTrace.TraceExe(projname, exe, workingdir, arguments, folderName, wspace, PAssembly, PreInitializeData, communicationName);
        }

        void ISTPRoom2.TraceExe2(string projname, string exe, string workingdir, string arguments, string folderName, string wspace, string PAssembly,
            string PreInitializeData, string communicationName, string rerun)
        {
            TraceRoomHost._frmSpeedTrace.TraceExe2(projname, exe, workingdir, arguments, folderName, wspace, PAssembly, PreInitializeData, communicationName, rerun);
        }

        void ISTPRoom.TraceASPNET(string projectFileFullName, int isExisting, 
            string p_TraceFileNamePath, string p_BuildSetFileNamePath, string workspaceFullName)
        {
            TraceRoomHost._frmSpeedTrace.TraceASPNET(projectFileFullName, isExisting, 
                p_TraceFileNamePath, p_BuildSetFileNamePath, workspaceFullName);
        }

        public bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath)
        {
            return _frmSpeedTrace.OptimizeTraceProjectsRecordingFilter(projectGuid, traceProjectFilterFilePath);
        }
        
        public bool OptimizeTraceProjectsRecordingFilter2(Guid projectGuid, string snapshotFilePath, string filterFilePath)
        {
            return _frmSpeedTrace.OptimizeTraceProjectsRecordingFilter2(projectGuid, snapshotFilePath, filterFilePath);
        }
        
        
        /// <summary>
        /// Always returns true and checks no state.
        /// </summary>
        bool ISTPRoom.Test()
        {
            return true;
        }

        public event TraceEventHandler TraceEventHandler;

        #endregion

        /// <summary>
        /// Lengthens the first lease of this object to a year. Once the lease has left its initial
        /// state it is returned unchanged. If lease setup throws, null is returned, and remoting
        /// treats a null lease as an unlimited lifetime.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            try
            {
                ILease lease = (ILease)base.InitializeLifetimeService();
                if (lease != null)
                {
                    if (lease.CurrentState == LeaseState.Initial)
                    {
                        lease.InitialLeaseTime = TimeSpan.FromDays(365);
                    }
                }
                return lease;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Setting a variable to an empty string deletes it from this process. With UseShellExecute
        /// false, the child takes its environment from this process, so it starts without these
        /// profiler variables.
        /// </summary>
        private static void setEnv(System.Diagnostics.ProcessStartInfo p)
        {
            Environment.SetEnvironmentVariable("COR_ENABLE_PROFILING", "");
            Environment.SetEnvironmentVariable("COR_PROFILER", "");
            Environment.SetEnvironmentVariable("COR_PROFILER_PATH", "");
            Environment.SetEnvironmentVariable("COR_ENABLE_PROFILING", "");

            p.UseShellExecute = false;
        }


        /// <summary>
        /// Returns -1 when the tool path cannot be resolved or the file does not exist, otherwise 0
        /// once the tool exits. The tool's exit code is not read. The call blocks the caller until
        /// the tool exits.
        /// </summary>
        public static int RunDeployTool(string arguments)
        {
            if (String.IsNullOrEmpty(ToolPath))
            {
                Trace.WriteLine("Optimization executable path is not found.");
                return -1;
            }

            if (!System.IO.File.Exists(ToolPath))
            {
                Trace.WriteLine("Exe file is not found in " + GetInstallDirFromRegistry());
                return -1;
            }

            const char QuotationChar = '\"';

            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
            {
                FileName = QuotationChar + ToolPath + QuotationChar,
                Arguments = QuotationChar + arguments.Trim(QuotationChar) + QuotationChar
            };

            Process process = System.Diagnostics.Process.Start(startInfo);

            process.WaitForExit();

            return 0;
        }

        /// <summary>
        /// The path is resolved from the registry on each read. It is null when
        /// GetInstallDirFromRegistry finds no usable entry, and otherwise is bin\STOpt.exe under
        /// the directory of the registered file.
        /// </summary>
        public static string ToolPath
        {
            get
            {
                string optimizerDirPath = GetInstallDirFromRegistry();

                if (optimizerDirPath != null)
                    return System.IO.Path.Combine(optimizerDirPath, @"bin\STOpt.exe");

                return null;
            }
        }

        public static string GetInstallDirFromRegistry()
        {
            string keyPath = @"Software\Microsoft\Windows\CurrentVersion\App Paths\STOpt.exe";

            // Reads the default value of the App Paths key under HKLM. "as string" yields null if
            // the key is absent or the value is not a string.
            string head = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + keyPath, "", null) as string;
            head = head?.Trim('"');

            // An empty value, or one that names no existing file, gives null, so callers see a
            // single "not found" result.
            if (String.IsNullOrEmpty(head) || !System.IO.File.Exists(head))
                return null;

            string directoryPath = Path.GetDirectoryName(head);

            return directoryPath;
        }
        
    }
}
