using System;

namespace Pelreza.SpeedTrace.Communication.Remoting
{
    /// <summary>
    /// The remoting contract of Trace Studio's main window: the IDE add-ins, the Trace Analyzer and
    /// the Runtime Analyzer call it to record a program or a web site and to hand back an
    /// optimised recording filter.
    /// </summary>
    public interface ISTPRoom
    {
        event TraceEventHandler TraceEventHandler;

        void AttachClient(ISTPClient client);

        void DetachClient(ISTPClient client);

        void TraceExe(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments,
            string fullProjectPath, string path, string outputPath, string profilerType);

        void TraceASPNET(string startPage, int portNumber, string physicalPath, string virtualPath, string profilerType);

        bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath);

        bool Test();
    }

    /// <summary>
    /// The newer contract: a launch profile to record with, and a filter taken from a runtime snapshot.
    /// </summary>
    public interface ISTPRoom2 : ISTPRoom
    {
        void TraceExe2(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments,
            string fullProjectPath, string path, string outputPath, string profilerType, string activeDebugProfile);

        bool OptimizeTraceProjectsRecordingFilter2(Guid projectGuid, string snapshotFilePath, string filterFilePath);
    }

    /// <summary>
    /// A client that attaches to the room for its events.
    /// </summary>
    public interface ISTPClient
    {
    }

    public delegate void TraceEventHandler(object sender, string message);
}
