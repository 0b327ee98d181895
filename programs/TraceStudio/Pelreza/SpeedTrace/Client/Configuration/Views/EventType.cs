using System;
using System.Drawing.Design;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
    /// <summary>
    /// Event Type.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Output Information Event.
        /// </summary>
        E_Output_Generated,

        /// <summary>
        /// Update with other data (e.g project status...).
        /// </summary>
        E_Update,

        /// <summary>
        /// Project Configuration Error.
        /// </summary>
        E_ProjectConfiguration_Error,

        /// <summary>
        /// Project Configuration Warning.
        /// </summary>
        E_ProjectConfiguration_Warning,

        /// <summary>
        /// Project Configuration Info.
        /// </summary>
        E_ProjectConfiguration_Info,

        /// <summary>
        /// Unknown Error.
        /// </summary>
        E_UnknownError,

        /// <summary>
        /// Trace Agent error.
        /// </summary>
        E_TraceAgent_TargetMachine_Error,

        /// <summary>
        /// Project has been activated.
        /// </summary>
        E_Project_Activated,

        /// <summary>
        /// Project has been deactivated.
        /// </summary>
        E_Project_Deactivated,

        /// <summary>
        /// Project has failed on activation.
        /// </summary>
        E_Project_Activation_Failure,

        /// <summary>
        /// Process Attached event.
        /// </summary>
        E_Process_Attached,

        /// <summary>
        /// Process attachment has failed.
        /// </summary>
        E_Process_Attachment_Failure,

        /// <summary>
        /// Trace agent is waiting.
        /// </summary>
        E_Trace_Waiting,

        /// <summary>
        /// Trace agent is recording.
        /// </summary>
        E_Trace_Recording,

        /// <summary>
        /// Trace agent is stopped.
        /// </summary>
        E_Trace_Stopped,

        /// <summary>
        /// Process Detached event.
        /// </summary>
        E_Process_Detached,

        /// <summary>
        /// No license Rights.
        /// </summary>
        E_NoLicenseRights,

        /// <summary>
        /// Modules Instrumented.
        /// </summary>
        E_Module_Instrumentation,

        /// <summary>
        /// Trace recording is being stopped.
        /// </summary>
        E_Trace_Stopping,

        /// <summary>
        /// Message.
        /// </summary>
        E_Trace_Info
    }
    public enum ActionType
    {
        A_Activate_Project,
        A_Start_Recording_Trace,
        A_Stop_Recording_Trace,
        A_Detach_from_Process,
        A_Deactivate_Project,
    }
}
