/*
 * Holds what is known about one recorded trace: its project, session, file path and creation time.
 * The machine and process names are worked out on first read and cached in private fields. The
 * machine name comes from the session's target machine first, then the trace session's machine
 * name, then the first target computer of the project's view. ActionTrace and EventTrace add the
 * action or event kind that was traced.
 */
using System;

namespace App.Options
{
	public class TraceInfoBase
	{
		public ProjectNode project;
		public Pelreza.SpeedTrace.Recording.SingleTraceSession session;
		public string filePath;
		private string m_machineName;
		private string m_processName;
		/// <summary>
		/// Set when the object is constructed, in local time.
		/// </summary>
		public DateTime createdAt = DateTime.Now;

      public string MachineName
      {
         get
         {
            // Only a non-empty value counts as cached, so an empty result is looked up again on
            // the next read.
            if (!string.IsNullOrEmpty(this.m_machineName))
               return this.m_machineName;

            if (this.session != null)
            {
               if (this.session.TargetMachine != null)
               {
                  return this.m_machineName =
                     this.session.TargetMachine;
               }

               if (this.session.TraceSession?.MachineName != null)
               {
                  return this.m_machineName =
                     this.session.TraceSession.MachineName;
               }
            }
            
            if (this.project == null)
               return null;

            // Loads the project's view if needed, and reads the first target computer of its
            // active project.
            IProjectDockContent cSpeedTraceGetPIDs =
               ViewManager.GetOrLoadView(
                  this.project);

            return this.m_machineName =
               cSpeedTraceGetPIDs
                  .ActiveProject
                  .TargetComputer[0].Name;
         }
      }

      public object ProcessName
      {
         get
         {
            if (!string.IsNullOrEmpty(this.m_processName))
               return this.m_processName;

            // If the view comes back null, the null-conditional chain yields null instead of
            // reading the active project.
            IProjectDockContent cSpeedTraceGetPIDs =
               ViewManager.GetOrLoadView(
                  this.project);

            // Caches the name of the first target process on the first target computer.
            return this.m_processName =
               cSpeedTraceGetPIDs
                  ?.ActiveProject
                  .TargetComputer[0].TargetProcess[0].Name;
         }
      }
	}

   public class ActionTrace : TraceInfoBase
	{
		public Pelreza.SpeedTrace.Client.Configuration.Views.ActionType Action;
	}

	public class EventTrace : TraceInfoBase
	{
		public Pelreza.SpeedTrace.Client.Configuration.Views.EventType EventKind;
		public string EventName;
	}
}
