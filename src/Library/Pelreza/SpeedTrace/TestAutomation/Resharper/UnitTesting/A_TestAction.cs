/*
 * Starts a trace session from a project file beside the add-in assembly and queues a thread-pool
 * wait for it; once a trace file is saved, the wait opens each trace output, disposes the session
 * and starts the next one. The static session property is the shared state: Execute here and
 * B_TestAction detach the session it holds rather than starting another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using JetBrains.ActionManagement;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions.MainMenu.ActionsMenu.MainMenu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.TextControl;
using JetBrains.Util;

using Pelreza.SpeedTrace.Recording;
using System.Threading;


namespace Pelreza.SpeedTrace.TestAutomation.Resharper.UnitTesting
{
    /// <summary>
    /// Action handler whose Execute detaches a running trace session, or else starts a fresh one; a
    /// background wait per session opens its trace files and restarts recording.
    /// </summary>
    [ActionHandler]
    public class A_TestAction
    {
        /// <summary>
        /// Enables the action only while the data context carries a solution.
        /// </summary>
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            return context.CheckAllNotNull(Constants.SOLUTION);
        }

         
        public static TraceSession TheTraceSession
        {
            get { return A_TestAction._traceSession; }
            set { A_TestAction._traceSession = value; }
        }
        /// <summary>
        /// Shared by all instances and by B_TestAction; the shown code only ever assigns new
        /// sessions to it and never sets it back to null.
        /// </summary>
        private static TraceSession _traceSession = null;

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {           
            var solution = context.GetData(Constants.SOLUTION);
            // Update already requires a solution, so this guard only matters if Execute is reached
            // without one.
            if (solution == null)
                return;

            // A session left from an earlier run is only detached; the wait already queued for it
            // opens its trace files and starts the next session.
            if ((TheTraceSession) != null)
            {
                TheTraceSession.Detach();
                return;
            }
            activateTraceSession();
        }


        /// <summary>
        /// Returns false with no new session when the project file is missing; otherwise it stores
        /// the session in the shared property and then queues its wait.
        /// </summary>
        bool activateTraceSession() {
            string appPath = Directory.GetParent(GetType().Assembly.Location).FullName;
            string projectFileName="Resharper.TaskRunner.xpt";
            
            string projectPath = Path.Combine(appPath, projectFileName);
            string projectTitle = String.Format("Resharper.TaskRunner_{0}", DateTime.Now.ToString("yyyyMMdd_hhmmssfff"));
            string projectTraceTarget=Path.Combine(SpeedTraceConfiguration.OutputDirectory, projectTitle+".prf");
            Trace.TraceInformation(String.Format("SpeedTrace: TraceOutput={0}", projectTraceTarget));

            if (!File.Exists(projectPath))
            {
                // Project file not found
                MessageBox.Show(String.Format("File not found: {0}", projectPath), "SpeedTrace@Resharper: Project file not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Construction is tried twice; a second failure is logged and rethrown, reaching the
            // action framework from Execute or the catch in sync_showOutput from the wait.
            try {
                TheTraceSession = new TraceSession(projectPath, projectTitle, projectTraceTarget);
            }catch {
                try {
                    TheTraceSession = new TraceSession(projectPath, projectTitle, projectTraceTarget);
                }catch(Exception x) {
                    Trace.WriteLine(x.ToString());
                    throw x;
                }
            }

            async_showOutput(TheTraceSession);
            
            
            return true;
        }

        private void async_showOutput(TraceSession newTraceSession){
            ThreadPool.QueueUserWorkItem(sync_showOutput, newTraceSession);
        }

        /// <summary>
        /// Runs on a pool thread for one session; any exception is logged and stops the chain of
        /// restarts, since activateTraceSession is not reached.
        /// </summary>
        private void sync_showOutput(object o){
            try{
                var oldTraceSession = o as TraceSession;
                oldTraceSession.WaitForAnyTraceFileSaved(-1);
                var outputs = oldTraceSession.GetTraceOutputs();
                foreach(var o_traceOutput in outputs) {
                    var traceOutput = o_traceOutput as TraceOutput;
                    string traceFile = traceOutput.FileName;
                    System.Diagnostics.Process.Start(traceFile);
                }
                // Disposed only after its outputs are opened, because their file names come from
                // this session.
                oldTraceSession.Dispose();
                activateTraceSession();

            }catch(Exception x) {
                Trace.TraceInformation(x.ToString());
            }
        }
    }
}
