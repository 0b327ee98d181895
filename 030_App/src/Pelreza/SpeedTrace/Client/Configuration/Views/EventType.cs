/*
 * Lists the kinds of events and user actions the client reports; TraceLauncher logs failed
 * analyzer launches as E_UnknownError.
 */
namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting a member in the
    /// middle renumbers every later member.
    /// </summary>
    public enum EventType
    {
        E_Output_Generated,
        E_Update,

        E_ProjectConfiguration_Error,
        E_ProjectConfiguration_Warning,
        E_ProjectConfiguration_Info,
        E_UnknownError,
        E_TraceAgent_TargetMachine_Error,
        E_Project_Activated,
        E_Project_Deactivated,

        E_Project_Activation_Failure,

        E_Process_Attached,
        E_Process_Attachment_Failure,

        E_Trace_Waiting,
        E_Trace_Recording,
        E_Trace_Stopped,
        E_Process_Detached,

        E_NoLicenseRights,
        E_Module_Instrumentation,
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
