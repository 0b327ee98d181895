/*
 * Declares delegate signatures for callbacks about strings, messages, session counts, and trace
 * output or trace state changes tied to project nodes.
 */
using System;

namespace App.Options
{
    public delegate void StringEventHandler(object sender, string e);
    public delegate void MessageHandler(string s);
    /// <summary>
    /// Both counts are passed by ref, so each handler can adjust the totals that the caller reads
    /// back after the call.
    /// </summary>
    public delegate void SessionCountHandler(System.Guid projectGuid, ref int stoppedSingleSessions, ref int startedSingleSessions);

    public delegate void TraceOutputHandler(ProjectNode node, Pelreza.SpeedTrace.Recording.TraceOutput traceOutput, OutputNode archiveNode);
    public delegate void TraceEventHandler2(ProjectNode node, Pelreza.SpeedTrace.Recording.SingleTraceSession session,
       Pelreza.SpeedTrace.Recording.TraceState e,
        Pelreza.SpeedTrace.Client.Configuration.Views.EventType eventType, 
       
        string message, ClientCounters counter);
}
