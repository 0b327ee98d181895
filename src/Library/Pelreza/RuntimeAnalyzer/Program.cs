/*
 * Starts the analyzer: it sets self mode from the command line and, in timeline mode, quits after
 * bringing any other instance forward when SaveToSnapshotFile returns false. Options come either
 * from a chooser dialog or, when a snapshot path is passed, are set directly to performance
 * analysis. It then builds the analysis control and main window, hooks an assembly resolver,
 * starts a trace session on a background task and runs the message loop; closing the content form
 * clears its trace.
 */
using Pelreza.RuntimeAnalyzer.Forms;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Pelreza.Common;
using System.IO;
using Microsoft.Win32;
using Process = System.Diagnostics.Process;
using System.Reflection;
using System.Threading.Tasks;
using Tuple= System.Tuple;
using Analysis;
using ProcessHelper = Analysis.ProcessHelper;

namespace Pelreza.RuntimeAnalyzer
{
  public static class Program
  {
  

    /// <summary>
    /// Der Haupteinsprungspunkt für die Anwendung.
    /// </summary>
    static public void Main(string[] args)
    {
        // Checks the whole command line rather than args, so any argument containing "self" turns
        // the mode on, here and in FunctionInfo.
        if (System.Environment.CommandLine.Contains("self"))
        {
            IsSelfMode = true;
            FunctionInfo.IsSelfMode = true;  
        }

      if (LicenseGate.StartedInTimelineMode && !LicenseGate.SaveToSnapshotFile())
      {
        //Bring an already running Analyzer to front and abort
        var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
        var processId = currentProcess.Id;
        // Picks another process with this process's name; if there is none, Main just returns
        // without showing anything.
        var analyzer = System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName).Where((e) => e.Id != processId).FirstOrDefault();

        if (analyzer != null)
        {
          var ret = ProcessHelper.BringToFront(analyzer.MainWindowHandle);
        }

        return;
      }

      // These must run before any window is created, so they come ahead of the chooser and main
      // form.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      string snapshot = string.Empty, guid = string.Empty ;
    
      if (args.Length != 0)

      {
        
        // args[0] is kept whole as the snapshot only when the path ParseArguments takes from it
        // exists; a third argument, if given, becomes the GUID.
        if (File.Exists(ParseArguments(args[0]).Item1))
        {
          snapshot = args[0];
        }

        if (args.Length > 2)
        {
          guid = args[2];
        }
      }

      {
        Options options = null;
        ApplicationChooserForm selApp = new ApplicationChooserForm()
        {
          Options = new Options(ApplicationTypes.None, false)
        };

        var licManager = selApp.LicenseManager;

        // With no snapshot the user must confirm the chooser and cancelling ends the program; with
        // one, the dialog is skipped.
        if (string.IsNullOrEmpty(snapshot))
        {
          if (selApp.ShowDialog() != DialogResult.OK)
          {
            return;
          }

          switch (selApp.ApplicationTypes)
          {
            case ApplicationTypes.Performance:
              break;

            case ApplicationTypes.System:
              break;

            case ApplicationTypes.System | ApplicationTypes.Performance:
              break;

            case ApplicationTypes.Memory:
              break;
            
              
          }

          options = selApp.Options.Clone(true);
        }
        else
        {
          options = new Options(ApplicationTypes.None, false)
          {
            ApplicationTypes = ApplicationTypes.Performance,
          };
        }

        var analyzerContext = new AnalysisControl(options){LicenseManager = licManager };
        analyzerContext.InitializeLayout();
        analyzerContext.SnapshotToLoad = snapshot;
        analyzerContext.SnapshotToLoadGuid = guid;

      
        var formMainView = new FormMainContainer();
        formMainView.MainContent = new RtaSessionContent(analyzerContext);
        formMainView.LicenseManager = licManager;

        var parentAppDomain = AppDomain.CurrentDomain;
        parentAppDomain.AssemblyResolve += Resolver;

        var client2 = Task.Run(() =>
        {
          // Runs on a thread pool task so starting the session does not block the UI thread; the
          // inner task then blocks in Process while events arrive.
          _tcSession = new TraceEventSession("TplCaptureSession", TraceEventSessionOptions.Create);
          bool enabled2 = _tcSession.EnableProvider(new Guid("2e5dba47-a3d2-4d16-8ee0-6671ffdcd7b5"), TraceEventLevel.Always, ulong.MaxValue);

          Task<bool> Start = Task.Run(() => _tcSession.Source.Process());
        });

        // Kept static so CloseMainForm can reach the content to clear its trace and unhook itself.
        fmc = formMainView;
        ((Form)formMainView.MainContent).FormClosed += CloseMainForm;

        try
        {
          // An exception escaping the message loop is written to trace output and Main then
          // returns normally.
          Application.Run(formMainView);
          
        }
        catch(Exception ex) 
        {
          System.Diagnostics.Trace.WriteLine(ex);
        }
      }
    }

    private static Assembly Resolver(object sender, ResolveEventArgs e)
    {

      // Only names containing Microsoft.Win32.Registry map to the loaded Registry assembly; others
      // get null, leaving default resolution to fail.
      if (e.Name.Contains("Microsoft.Win32.Registry"))
      {
          return typeof(Microsoft.Win32.Registry).Assembly;         
      }
      return null;
    }

    static FormMainContainer fmc = null;
    internal static bool IsSelfMode { get; private set; } = false;

    private static void CloseMainForm(object s, FormClosedEventArgs e)
    {
      fmc.MainContent?.CoreControl?.ClearTrace();
      ((Form)fmc.MainContent).FormClosed -= CloseMainForm;
    }

    private static TraceEventSession _tcSession;
    private static object _locker;

    /// <summary>
    /// Splits on ';' then '|': for "a.speedtrace"|12;x=b.dll|42 it returns (a.speedtrace, b.dll,
    /// 12, 42) when both files exist, (a.speedtrace, empty, 12, empty) when b.dll is missing, and
    /// four empty strings when the snapshot is missing. A second segment must hold '=' followed by
    /// text, or indexing [1] throws.
    /// </summary>
    internal static Tuple<string, string,string, string> ParseArguments(string cmdLine)
    {
      //"Testfiles\Gaming_01.speedtrace" |12;  nameof=Testfiles_simple\SpeedTraceUIDeobfuscation.dll|42;

      var splits = cmdLine.Split(new char[] {';' }, StringSplitOptions.RemoveEmptyEntries);
      string deObfutscationDll = string.Empty;
      string deObfSequenceNumber = string.Empty;

      var snap = splits[0].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
      if (snap.Length > 1)
      {
        deObfutscationDll = snap[1];
      }
    

      if (!File.Exists(snap[0].Trim(new char[] { '"' })))
      {
        return new Tuple<string, string, string,string>(string.Empty, string.Empty,string.Empty, string.Empty);
      }

      var snapshot = snap[0].Trim(new char[] { '"' });

      if (splits.Length > 1)
      {
        var deobSeq = splits[1].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1];

        var deObfuFile = deobSeq.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (deObfuFile.Length > 1)
        {
          deObfSequenceNumber = deObfuFile[1];
        }

        var deObfuscationFile = deObfuFile[0].Trim(new char[] { '"' });

        if (System.IO.File.Exists(deObfuscationFile))
        {
          return new Tuple<string, string,string, string>(snapshot, deObfuscationFile, deObfutscationDll, deObfSequenceNumber);
        }
      }

      return new Tuple<string, string, string,string>(snapshot, string.Empty, deObfutscationDll, string.Empty);
    }
  }
}
