/*
 * Holds metadata for one recorded trace and resolves its machine and process names lazily. Each
 * name is cached in a private field once a non-empty value is found. The machine name comes from
 * the session first and the project's trace document second; the process name comes only from the
 * document. The two subclasses add either an action, or an event with a category.
 */
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Recording;
using System;

namespace App
{
    public class TraceInfo
    {
        public ProjectNode Project;
        public SingleTraceSession Session;
        public string Description;

        private string m_machineName;
        private string m_processName;
        /// <summary>
        /// Stamped with the local time at which this object is constructed.
        /// </summary>
        public DateTime CreatedAt = DateTime.Now;

        public string MachineName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_machineName))
                    return m_machineName;

                // Session values win over the project: TargetMachine first, then the inner trace
                // session's MachineName. An empty TargetMachine is returned but does not stay
                // cached, since the check above rejects empty strings.
                if (Session!=null)
                {
                    if (Session.TargetMachine != null)
                    {
                        m_machineName = Session.TargetMachine;
                        return Session.TargetMachine;
                    }
                    else if(Session.TraceSession?.MachineName!=null)
                    {
                        m_machineName = Session.TraceSession.MachineName;
                        return Session.TraceSession.MachineName;
                    }                    
                }

                if (Project == null)
                    return null;

                var traceDataAccess = TraceDocuments.GetDocument(Project);

                // Falls back to the first target computer of the project's document; with no
                // session value and no project the result is null.
                m_machineName = traceDataAccess.ParentProject.TargetComputer[0].Name;

                return m_machineName;
            }
        }       

        public object ProcessName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_processName))
                    return m_processName;

                // Uses the first process of the first target computer; a null document leaves the
                // name null and uncached.
                var traceDataAccess = TraceDocuments.GetDocument(Project);
                m_processName = traceDataAccess?.ParentProject.TargetComputer[0].TargetProcess[0].Name;

                return m_processName;
            }
        }
    }

    public class ActionTraceInfo : TraceInfo
    {
        public ActionType Action;
    }

    public class EventTraceInfo: TraceInfo
    {
        public EventType Event;
        public string Category;
    }
}
