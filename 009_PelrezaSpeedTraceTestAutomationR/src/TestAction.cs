#define TRACE

using System;
using System.Collections.Generic;
using JetBrains.ActionManagement;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.IDE;
using JetBrains.IDE.UI;
using JetBrains.ProjectModel;
using JetBrains.UI.ActionsRevised;
using System.Diagnostics;
using System.IO;
using Pelreza.SpeedTrace.Recording;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
namespace Pelreza.SpeedTrace.TestAutomation.Resharper.UnitTesting
{
    [ActionHandler]
    public class B_TestAction
    {
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            // The action is enabled only while a solution is present in the data context.
            return context.CheckAllNotNull(Constants.SOLUTION);
        }
       
        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            // The null check makes this a no-op before A_TestAction has created any session.
            if (A_TestAction.TheTraceSession != null)
            {
                A_TestAction.TheTraceSession.Detach();
            }
        }
    } 

    [ActionHandler]
    public class A_TestAction
    {
        public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
        {
            return context.CheckAllNotNull(Constants.SOLUTION);
        }

        public static TraceSession TheTraceSession
        {
            get { return _traceSession; }
            set { _traceSession = value; }
        }
        /// <summary>
        /// Static, so both handlers and the background waiter share one session.
        /// </summary>
        private static TraceSession _traceSession = null;

        public void Execute(IDataContext context, DelegateExecute nextExecute)
        {
            ISolution solution = context.GetData(Constants.SOLUTION);
            if (solution == null) return;
            // A running session is only detached; the waiter already queued for it opens its
            // outputs and starts the next recording.
            if (TheTraceSession != null)
            {
                TheTraceSession.Detach();
                return;
            }

            activateTraceSession();
        }

        private bool activateTraceSession()
        {
            // The trace project is looked up in the folder that holds the plugin assembly.
            string appPath = System.IO.Directory.GetParent(GetType().Assembly.Location).FullName;
            string traceProjectName = "Resharper.TaskRunner.xpt";
            string proj = Path.Combine(appPath, traceProjectName);
            // The timestamp gives each recording its own project name and output file.
            string newProjectName = string.Format("Resharper.TaskRunner_{0}", DateTime.Now.ToString("yyyyMMdd_hhmmssfff"));
            string outputCsv = Path.Combine(SpeedTraceConfiguration.OutputDirectory, newProjectName + ".prf");
            Trace.TraceInformation(string.Format("SpeedTrace: TraceOutput={0}", outputCsv));
            // With no project file, an error box is shown and no session is created, so the
            // recording loop stops.
            if (!File.Exists(proj))
            {
                MessageBox.Show(string.Format("File not found: {0}", proj), "SpeedTrace@Resharper: Project file not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                try
                {
                    // A failed construction is retried once; a second failure is logged and
                    // rethrown to the caller.
                    TheTraceSession = new TraceSession(proj, newProjectName, outputCsv);
                }
                catch
                {
                    try
                    {
                        TheTraceSession = new TraceSession(proj, newProjectName, outputCsv);                    
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                        throw ex;
                    }
                }
                async_showOutput(TheTraceSession);
                return true;
            }
        }

        private void async_showOutput(TraceSession newTraceSession)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(sync_showOutput), newTraceSession);
        }

        private void sync_showOutput(Object o)
        {
            try
            {
                TraceSession newTraceSession = o as TraceSession;
                // Blocks this pool thread, not the UI, until the session reports a saved trace
                // file.
                newTraceSession.WaitForAnyTraceFileSaved(-1);
                List<TraceOutput> outputList = newTraceSession.GetTraceOutputs();
                foreach (TraceOutput output in outputList)
                {
                    string fileName = output.FileName;
                    // Each output is opened with the program the shell associates with its file
                    // type.
                    Process.Start(fileName);
                }

                newTraceSession.Dispose();
                // Starting a fresh session here keeps recording going; any exception from this
                // cycle is only traced.
                activateTraceSession();
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.ToString());
            }
        }
    }

    public static class Constants
    {
        /// <summary>
        /// Gives both handlers one short name for the solution data key.
        /// </summary>
        public static DataConstant<ISolution> SOLUTION
        {
            get { return DataConstants.SOLUTION; }
        }
    }
}
