/*
 * Connects to a trace agent process through an AgentCommunicator and drives it. Each instance
 * registers with the agent on a local or remote machine, starting the local agent first when none
 * is running. It then sends a serialized Project configuration and issues start, stop and detach
 * commands. State updates arrive on the communicator's callback thread, are queued, and pass
 * through processCallback and processState. Those keep the per-process SingleTraceSession maps
 * under lock(this), raise CollectorEventOccurred, signal the attach and trace-saved events, and
 * queue TraceOutput items for GetTraceOutputs. Static members read the agent configuration and
 * check the license once, track every communicator created so DisposeAllSessions can release it,
 * and offer one-shot commands that open their own communicator. The TRACE define keeps the
 * Trace.WriteLine calls in SendConfig compiled in.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;

using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using Metadata;
using System.Windows.Forms;
using System.Reflection;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0;
using Pelreza.Common;

namespace Pelreza.SpeedTrace.Recording
{
   
    /// <summary>
    /// Each constructor connects, registers and sends the configuration before returning, so a
    /// constructed instance holds a registered communicator or the constructor threw; an instance
    /// counts as disposed once _com32 becomes null.
    /// </summary>
    public class TraceSession
    {
        /// <summary>
        /// Raised from processState on a communicator callback thread while lock(this) is held,
        /// with a SingleTraceSession as sender, so a handler should not wait on another thread that
        /// needs this lock.
        /// </summary>
        public event CollectorEventsHandler CollectorEventOccurred;

        /// <summary>
        /// Set after any processed update with a positive ProcessID, even one whose process turned
        /// out to have exited, and never reset, so WaitForProcessAttach keeps returning true from
        /// then on.
        /// </summary>
        private ManualResetEvent _processAttached = new ManualResetEvent(false);

        /// <summary>
        /// Signalled when the agent reports a saved trace and also by Dispose after cMaxTimeout;
        /// being auto-reset, each Set releases one waiter.
        /// </summary>
        private AutoResetEvent _traceFileSaved = new AutoResetEvent(false);

        /// <summary>
        /// Milliseconds allowed for every request and response to the agent, and the delay Dispose
        /// waits before waking trace-file waiters.
        /// </summary>
        private const int cMaxTimeout = 5000;

        /// <summary>
        /// Shared by all instances: ReadConfiguration replaces the default with the configured
        /// port, and initCommunication overwrites it whenever a "host:port" string is given, so
        /// later sessions inherit the last port used.
        /// </summary>
        private static int _serverPort = ServerPort64;

        public static int ServerPort
        {
            get { return TraceSession._serverPort; }
            set { TraceSession._serverPort = value; }
        }

        /// <summary>
        /// Last UDP_RSState per ProcessID; it is added and removed together with
        /// _process2TraceSession, always under lock(this).
        /// </summary>
        private readonly Dictionary<long, UDP_RSState> _process2Info = new Dictionary<long, UDP_RSState>();
        /// <summary>
        /// Live SingleTraceSession per ProcessID; SingleTraceSessions copies it under the same
        /// lock, and a SERVER_STATE_DETACHED update removes the entry.
        /// </summary>
        private readonly Dictionary<long, SingleTraceSession> _process2TraceSession = new Dictionary<long, SingleTraceSession>();

        /// <summary>
        /// FIFO filled in processState when a trace file is saved and drained by GetTraceOutputs;
        /// both sides lock the queue itself, not this.
        /// </summary>
        private readonly Queue<TraceOutput> _savedTraceFiles = new Queue<TraceOutput>();
        private const int ServerPort64 = 33334;

        /// <summary>
        /// This instance's connection to the agent; setting it to null is what IsDisposed reports,
        /// and it happens in Dispose and when GetSessionInfo gets an ArgumentException.
        /// </summary>
        private AgentCommunicator _com32;

        /// <summary>
        /// Holds a license manager only while the static constructor runs and is null afterwards,
        /// so the Lm == null test in EnsureTraceAgentRunning passes.
        /// </summary>
        private static ILicenseManager _lm;

        private static ILicenseManager Lm
        {
            get { return _lm; }
            set { _lm = value; }
        }

        /// <summary>
        /// Copied from the communicator before the configuration is sent, then refreshed from it on
        /// every processed update with a positive ProcessID.
        /// </summary>
        private string _sessionId;

        public string SessionName
        {
            get { return _sessionName; }
            internal set { _sessionName = value; }
        }

        private string _sessionName;

        public string SessionID { get { return this._sessionId; } }


        /// <summary>
        /// Defaults to the local machine; constructors overwrite it with the server string, which
        /// may still carry a ":port" suffix.
        /// </summary>
        private string _machineName = System.Environment.MachineName;
        public string MachineName
        {
            get { return _machineName; }
            set { _machineName = value; }
        }

        /// <summary>
        /// Runs once, before first use of the type: the configuration is read first so the port and
        /// rules are set, then the license is checked unless the entry assembly name contains a
        /// fixed marker substring. A NotSupportedException here surfaces as a
        /// TypeInitializationException and leaves the type unusable for the rest of the AppDomain;
        /// the manager reference is dropped at the end.
        /// </summary>
        static TraceSession()
        {
            ReadConfiguration();

            // GetEntryAssembly can return null, for example when managed code is hosted from
            // unmanaged code, so the null checks default to performing the license check.
            var entryAssembly = Assembly.GetEntryAssembly();
            bool isSpeedTraceWeb = false;
            if (entryAssembly != null)
            {
                if (entryAssembly.FullName != null)
                    isSpeedTraceWeb = entryAssembly.FullName.ToLower().Contains("speedtracewebwrapper");
            }

            if (!isSpeedTraceWeb)
            {
                Lm = new LicenseManager64.LicenseManager(null, getLicenseFile(), "", "", "SpeedTrace", Migration.VersionInfo.VersionWithoutBuild, true);
                Lm.Application_Exit += new ApplicationExitHandler(_lm_Application_Exit);

                bool isValid = Lm.CheckRegistry(true);
                if (!isValid)
                    throw new System.NotSupportedException("Invalid license!");
                Lm.EnsureEvaluatioIsNotExpired();
                Lm = null;
            }

        }

        /// <summary>
        /// Stays null when ReadConfiguration fails before loading, and stays loaded but unused for
        /// rules and port when its Rules array is null.
        /// </summary>
        private static TraceAgentConfiguration _traceAgentConfiguration = null;
        /// <summary>
        /// Rules ordered by ascending Priority; empty when configuration could not be read.
        /// </summary>
        private static List<Rule> _traceAgentSecurityRules = new List<Rule>();

        /// <summary>
        /// Every communicator created by any instance or static command; the list object is also
        /// the lock guarding it, and entries stay here until DisposeAllSessions or a failed
        /// GetClr4Processes or GetSessionInfo removes them.
        /// </summary>
        private static readonly List<AgentCommunicator> _ourCommunicators = new List<AgentCommunicator>();

        /// <summary>
        /// Any failure, whether a missing file, a load error or null rules, is swallowed, leaving
        /// the earlier values: port 33334 and an empty rule list. The sort compares by subtraction,
        /// so priorities 3, 1, 2 end up in the order 1, 2, 3.
        /// </summary>
        private static void ReadConfiguration()
        {
            var path = SpeedTraceConfiguration.GetBestPath("SpeedTraceConfiguration.xml");

            try
            {
                if (!System.IO.File.Exists(path))
                    throw new System.IO.FileNotFoundException("Configuration not found", path);

                _traceAgentConfiguration = TraceAgentConfigurationConverter.LoadTraceAgentConfiguration(path);
                
                if (_traceAgentConfiguration.TraceAgentSecurity.Rules == null)
                    throw new System.ArgumentException("There are no rules to validate!");

                _traceAgentSecurityRules = new List<Rule>(_traceAgentConfiguration.TraceAgentSecurity.Rules);
                _traceAgentSecurityRules.Sort((Rule x, Rule y) => x.Priority - y.Priority);

                ServerPort = _traceAgentConfiguration.Port;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A configured license path wins; otherwise the best path for the default license file is
        /// used and written back, so later reads of LicenseFile return it too.
        /// </summary>
        private static string getLicenseFile()
        {
            var licenseFile = Migration.SpeedTraceConfiguration.LicenseFile;
            if (!String.IsNullOrEmpty(licenseFile))
                return licenseFile;
            var devLicenseFile = SpeedTraceConfiguration.GetBestPath("SpeedTraceEnterprise.xml");
            Migration.SpeedTraceConfiguration.LicenseFile = devLicenseFile;
            return devLicenseFile;
        }

        /// <summary>
        /// Ends the current process at once, without running finalizers or any other cleanup.
        /// </summary>
        private static void _lm_Application_Exit(object sender, bool allowCancel)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Disposes every tracked communicator, including ones that live instances still reference;
        /// those instances keep their _com32 reference, so their IsDisposed result does not change.
        /// </summary>
        public static void DisposeAllSessions()
        {
            lock (_ourCommunicators)
            {
                for (int i = 0; i < _ourCommunicators.Count; i++)
                    _ourCommunicators[i].Dispose();
                _ourCommunicators.Clear();
            }
        }

        /// <summary>
        /// Connects to the agent on this machine at the current ServerPort.
        /// </summary>
        public TraceSession(string projectConfigurationFileName, string sessionName, string outputName, string attachToProcessTarget = null)
        {
            var serverName = _machineName = System.Environment.MachineName;
            InitTraceSession(projectConfigurationFileName, sessionName, outputName, serverName, attachToProcessTarget);
        }

        /// <summary>
        /// serverName may be a plain host or "host:port"; the port part also becomes the shared
        /// ServerPort.
        /// </summary>
        public TraceSession(string projectConfigurationFileName, string sessionName, string outputName, string serverName, string attachToProcessTarget)
        {
            _machineName = serverName;
            InitTraceSession(projectConfigurationFileName, sessionName, outputName, serverName, attachToProcessTarget);
        }

        /// <summary>
        /// The project is cast with as, so an argument that is not a Project arrives as null and
        /// fails with a NullReferenceException when SendConfigToServer reads AttachToProcess.
        /// </summary>
        public TraceSession(object project, string sessionName, string outputName, string attachToProcessTarget)
        {
            Project projectObj = project as Project;

            var serverName = _machineName = System.Environment.MachineName;
            InitTraceSession(projectObj, sessionName, outputName, serverName, attachToProcessTarget);
        }

        public TraceSession(object project, string sessionName, string outputName, string serverName, string attachToProcessTarget = null)
        {
            Project projectObj = project as Project;
            _machineName = serverName;

            InitTraceSession(projectObj, sessionName, outputName, serverName, attachToProcessTarget);
        }

        /// <summary>
        /// The handler is subscribed before InitTraceSession, so updates arriving during
        /// registration already reach it; with the other constructors a handler can only be
        /// attached after construction returns.
        /// </summary>
        public TraceSession(object project, string sessionName, string outputName, string serverName, CollectorEventsHandler collectorEventOccured, string attachToProcessTarget = null)
        {
            Project projectObj = project as Project;
            _machineName = serverName;
            CollectorEventOccurred += collectorEventOccured;

            InitTraceSession(projectObj, sessionName, outputName, serverName, attachToProcessTarget);
        }

        /// <summary>
        /// Communication must come first because SendConfigToServer reads _com32; the session name
        /// is stored only if the agent accepted the configuration, since a rejection throws out of
        /// the constructor.
        /// </summary>
        private void InitTraceSession(string configurationFileName, string sessionName, string outputName, string serverName, string attachToProcessTarget)
        {
            initCommunication(serverName);
            SendConfigToServer(configurationFileName, sessionName, outputName, serverName, attachToProcessTarget);
            _sessionName = sessionName;
        }

        private void InitTraceSession(Project project, string sessionName, string outputName, string serverName, string attachToProcessTarget)
        {
            initCommunication(serverName);
            SendConfigToServer(project, sessionName, outputName, serverName, attachToProcessTarget);
            _sessionName = sessionName;
        }

        /// <summary>
        /// For "build01:40000" the host becomes "build01" and both the local and shared port become
        /// 40000. The agent process is only started for the local machine. An IP literal is used as
        /// is, otherwise the first DNS address is taken, and a DNS failure throws before any
        /// communicator exists.
        /// </summary>
        private void initCommunication(string serverNameAndPort)
        {
            int port = ServerPort;
            string serverName = MachineHelper.SplitServerNameAndPort(serverNameAndPort, ref port);
            ServerPort = port;

            if (MachineHelper.IsLocalMachine(serverName))
                EnsureTraceAgentRunning();

            IPAddress serverAddress;
            if (!isValidIPAddress(serverName, out serverAddress))
                serverAddress = Dns.GetHostEntry(serverName).AddressList[0];

            lock (_ourCommunicators)
            {
                try
                {
                    // A failing constructor leaves _com32 null and propagates, so nothing is added
                    // to the tracking list.
                    _com32 = new AgentCommunicator(serverName, port, false);
                    _ourCommunicators.Add(_com32);
                }
                catch
                {
                    _com32 = null;
                    throw;
                }
            }

            _com32.ServerAddress = serverAddress;
            if (_com32 != null)
            {
                // Registration and listener setup happen only after the communicator is tracked,
                // so DisposeAllSessions can still release it if either of them throws.
                _com32.SendRegistrationMessage();
                RegisterEvents(_com32);
            }
        }

        /// <summary>
        /// Looks for a running process named after the configured agent path without its extension,
        /// for example Agent for C:\x\Agent.exe. If there is none, the agent is started and the
        /// caller sleeps one second to give it time to come up. The method returns false when it
        /// had to start the agent, or when starting failed after that point, and true when the
        /// agent was already running or when listing processes threw. The extra arguments are a
        /// resource format string filled with today's tick count shifted left by four.
        /// </summary>
        public static bool EnsureTraceAgentRunning()
        {
            bool isRunning = true;
            string agentProcessName = Path.GetFileNameWithoutExtension(SpeedTraceConfiguration.TraceAgentPath);

            try
            {
                if (System.Diagnostics.Process.GetProcessesByName(agentProcessName).Length == 0)
                {
                    isRunning = false;
                    ProcessStartInfo startInfo = new ProcessStartInfo(SpeedTraceConfiguration.TraceAgentPath);
                    if (Lm == null || Lm.IsRegistered)
                        startInfo.Arguments = String.Format(ResourceStrings.ReadString(287), DateTime.Today.Ticks << 4);

                    MachineHelper.PrepareStartInfo(startInfo);
                    System.Diagnostics.Process.Start(startInfo);
                    Thread.Sleep(1000);
                }
            }
            catch
            { }

            return isRunning;
        }

        private bool isValidIPAddress(string serverName, out IPAddress serverAddress)
        {
            return IPAddress.TryParse(serverName, out serverAddress);
        }

        private void SendConfigToServer(string configurationFileName, string sessionName, string outputName, string serverAddress, string attachToProcessTarget)
        {
            // Returns quietly when disposed; in the constructor path _com32 was just set, so the
            // configuration is always sent there.
            if (IsDisposed) return;

            _sessionId = _com32.SessionId;
            SendConfig(configurationFileName, sessionName, outputName, _com32, attachToProcessTarget);
        }

        private void SendConfigToServer(Project project, string sessionName, string outputName, string serverAddress, string attachToProcessTarget)
        {
            if (IsDisposed) return;

            _sessionId = _com32.SessionId;
            // Only the first target process of the first target computer is renamed, and the
            // caller's Project object is changed in place.
            if (project.AttachToProcess && !String.IsNullOrEmpty(attachToProcessTarget))
                project.TargetComputer[0].TargetProcess[0].Name = attachToProcessTarget;

            SendConfigCore(project, sessionName, outputName, _com32);
        }

        /// <summary>
        /// Reads the Project from the XML file and applies the same attach-target override as the
        /// Project overload; an empty TargetComputer or TargetProcess array throws when indexed.
        /// </summary>
        private void SendConfig(string configurationFileName, string sessionName, string outputName, AgentCommunicator com, string attachToProcessTarget)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Project));
            StreamReader reader = new StreamReader(configurationFileName);
            Project project = (Project)serializer.Deserialize(reader.BaseStream);
            ProjectTargetComputerTargetProcess targetProcess = project.TargetComputer[0].TargetProcess[0];

            System.Diagnostics.Trace.WriteLine(String.Format(ResourceStrings.ReadString(306), project.AttachToProcess, attachToProcessTarget));
            if (project.AttachToProcess && !String.IsNullOrEmpty(attachToProcessTarget))
            {
                System.Diagnostics.Trace.WriteLine(String.Format(ResourceStrings.ReadString(389), targetProcess.Name, attachToProcessTarget));
                targetProcess.Name = attachToProcessTarget;
            }

            reader.Close();
            SendConfigCore(project, sessionName, outputName, com);
        }

        /// <summary>
        /// Replaces any TestAutomation block with the output file and session names, serializes the
        /// project to XML and sends it. A missing response, or one that is not a string, throws.
        /// Replies are '$'-separated with the session id in field 1: a success reply "X$42" sets
        /// SessionId to "42", while a rejection "&lt;not-OK prefix&gt;$42$Bad path" sets SessionId
        /// to "42" and throws an ArgumentException with "Bad path".
        /// </summary>
        private static void SendConfigCore(Project project, string sessionName, string outputName, AgentCommunicator com)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Project));
            project.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation = new ProjectTargetComputerTargetProcessAdvancedTestAutomation
            {
                OutputFileName = outputName,
                SessionName = sessionName
            };

            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, project);
            StringClass configMessage = new StringClass { content = writer.ToString() };

            Object response = null;
            if (com.SendMessageWaitResponse(null, configMessage, out response, cMaxTimeout) == false || response == null)
                throw new Exception(ResourceStrings.ReadString(466));

            string responseText = response as string;
            if (responseText == null)
                throw new Exception(ResourceStrings.ReadString(521));

            if (responseText.StartsWith(Msg.s_ConfigNotOK))
            {
                // Empty fields are removed here, so an empty message field does not count toward
                // the length test below.
                string[] errorParts = responseText.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
                com.SessionId = errorParts[1];
                if (errorParts.Length > 2)
                    throw new ArgumentException(errorParts[2]);
                throw new ArgumentException(ResourceStrings.ReadString(614));
            }

            string[] responseParts = responseText.Split(new char[] { '$' });
            com.SessionId = responseParts[1];
        }

        /// <summary>
        /// The map is copied under the lock and the slower process refresh runs outside it. The
        /// returned list is new, but its items are the live session objects; refresh errors, for
        /// example from an exited process, are ignored.
        /// </summary>
        public List<SingleTraceSession> SingleTraceSessions
        {
            get
            {
                List<SingleTraceSession> copiedList = new List<SingleTraceSession>();
                List<SingleTraceSession> localCopyOfList = null;

                lock (this)
                {
                    localCopyOfList = new List<SingleTraceSession>(_process2TraceSession.Values);
                }

                foreach (SingleTraceSession session in localCopyOfList)
                {
                    session.TraceSession = this;

                    try
                    {
                        session.Process.Refresh();
                    }
                    catch
                    { }

                    copiedList.Add(session);
                }

                return copiedList;
            }
        }

        /// <summary>
        /// Returns false on timeout; once any process has attached it returns true immediately on
        /// every call.
        /// </summary>
        public bool WaitForProcessAttach(int timeOutMilliseconds)
        {
            return _processAttached.WaitOne(timeOutMilliseconds, false);
        }

        /// <summary>
        /// Consumes the signal, so two saves before one wait produce only one wake. A wake caused
        /// by Dispose may find GetTraceOutputs empty.
        /// </summary>
        public bool WaitForAnyTraceFileSaved(int timeOutMilliseconds)
        {
            return _traceFileSaved.WaitOne(timeOutMilliseconds);
        }

        /// <summary>
        /// Drains the queue, so each TraceOutput is handed out exactly once across all callers.
        /// </summary>
        public List<TraceOutput> GetTraceOutputs()
        {
            List<TraceOutput> savedTraceFiles = new List<TraceOutput>();

            lock (_savedTraceFiles)
            {
                while (_savedTraceFiles.Count > 0)
                {
                    var item = _savedTraceFiles.Dequeue();
                    savedTraceFiles.Add(item);
                }
            }
            return savedTraceFiles;
        }

        //
        // Service commands
        //
        public void StartRecording()
        {
            // Does nothing once disposed; the overload without a pid sends pid 0.
            if (IsDisposed) return; 
            
            bool ok = Start(_com32);
        }

        public void StartRecording(int pid)
        {
            if (IsDisposed) return;

            bool ok = Start(_com32, pid);
        }

        private static bool Start(AgentCommunicator com)
        {
            return Start(com, 0);
        }

        /// <summary>
        /// True only if some response arrived within cMaxTimeout; the response content is not
        /// examined.
        /// </summary>
        private static bool Start(AgentCommunicator com, int pid)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_Start, pid), out response, cMaxTimeout) == false)
                return false;
            return true;
        }

        public void StopRecording()
        {
            if (IsDisposed) return;

            bool ok = Stop(_com32);
        }

        public void StopRecording(int pid)
        {
            if (IsDisposed) return;

            bool ok = Stop(_com32, pid);
        }

        private static bool Stop(AgentCommunicator com)
        {
            return Stop(com, 0);
        }

        /// <summary>
        /// Same contract as Start: false only when no response came back within the timeout.
        /// </summary>
        private static bool Stop(AgentCommunicator com, int pid)
        {
            Object response = null;
            var ret = com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_Stop, pid), out response, cMaxTimeout);
            if (ret == false) return false;
            return ret;
        }

        public void Detach()
        {
            if (IsDisposed) return;

            // Sends pid 0 to the agent, as the pid-less Start and Stop overloads do.
            bool ok = Detach(_com32, 0);
        }

        public void Detach(int pid)
        {
            bool ok = Detach(_com32, pid);
        }

        /// <summary>
        /// Sends the clear-configuration message; unlike Start and Stop, a missing response throws
        /// instead of returning false.
        /// </summary>
        private static bool Detach(AgentCommunicator com, int pid)
        {
            Object response = null;
            bool ret = com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_ClearConfig, pid), out response, cMaxTimeout);
            if (ret == false)
                throw new Exception("Error in configuring server");
            return ret;
        }

        private static bool ShutdownAgent(AgentCommunicator com)
        {
            Object response = null;
            bool ret = com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_SelfTermination), out response, cMaxTimeout);
            if (ret == false)
                throw new Exception("Error in terming the agent");
            return ret;
        }

        /// <summary>
        /// The app pool name is appended to the message text after a single space.
        /// </summary>
        private static bool RecycleAppPool(AgentCommunicator com, string appPool)
        {
            Object response = null;
            bool ret = com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage(Msg.s_RecycleAppPool) + " " + appPool, out response, cMaxTimeout);
            if (ret == false)
                throw new Exception("Error in terming the agent");
            return ret;
        }

        //
        // Commands
        //
        private void RegisterEvents(AgentCommunicator com)
        {
            if (com != null)
            {
                AgentCommunicator.ReceiveCallback cb1 = new AgentCommunicator.ReceiveCallback(UDP_CallbackStringUI);
                com.AddMessageListener(typeof(string), cb1);

                AgentCommunicator.ReceiveCallback cb2 = new AgentCommunicator.ReceiveCallback(OnUDP_CallbackRSState);
                com.AddMessageListener(typeof(UDP_RSState), cb2);
            }
        }

        /// <summary>
        /// Registered for string messages from the agent; incoming strings are accepted and not
        /// used.
        /// </summary>
        private void UDP_CallbackStringUI(AgentCommunicator com, AgentCommunicator.ReceivedInfo receivedInfo)
        {
        }

        /// <summary>
        /// Parallel queues: both are enqueued and dequeued together under the lock on
        /// _incomingStateUpdates, so position i of one always pairs with position i of the other.
        /// </summary>
        private Queue<UDP_RSState> _incomingStateUpdates = new Queue<UDP_RSState>();
        private Queue<AgentCommunicator> _incomingStateComs = new Queue<AgentCommunicator>();

        /// <summary>
        /// Enqueues the update unless disposed, then drains everything queued, possibly including
        /// updates queued by other callback threads, and processes them in arrival order. One ACK
        /// goes out through this call's receivedInfo per drained item, so a call that drains three
        /// items sends three ACKs and a concurrent call that finds the queue empty sends none.
        /// After disposal nothing is queued and no ACK is sent.
        /// </summary>
        private void OnUDP_CallbackRSState(AgentCommunicator com, AgentCommunicator.ReceivedInfo receivedInfo)
        {
            // store incoming events
            UDP_RSState state = receivedInfo._objectReceived as UDP_RSState;
            if (!IsDisposed)
            {
                lock (_incomingStateUpdates)
                {
                    _incomingStateUpdates.Enqueue(state);
                    _incomingStateComs.Enqueue(com);
                }
            }

            // for in threaded context, process one by one
            List<UDP_RSState> states = new List<UDP_RSState>();
            List<AgentCommunicator> coms = new List<AgentCommunicator>();
            lock (_incomingStateUpdates)
            {
                while (_incomingStateUpdates.Count > 0)
                {
                    var state2 = _incomingStateUpdates.Dequeue();
                    var com2 = _incomingStateComs.Dequeue();
                    states.Add(state2);
                    coms.Add(com2);
                }   
            }

            for (int i = 0; i < states.Count; i++)
            {
                var state2 = states[i];
                var com2 = coms[i];
                processCallback(com2, state2);
                receivedInfo._beginInvoke_delegate((object)new UDP_Ack());  // always return ACK, not to block the remote service
            }
        }

        /// <summary>
        /// The whole update is handled under lock(this), so the maps, _sessionId and event delivery
        /// stay serialized across callback threads.
        /// </summary>
        private void processCallback(AgentCommunicator com, UDP_RSState state)
        {
            lock (this)
            {
                SingleTraceSession currentSession = null;

                // Updates without a real process id are dropped and do not signal attach; the one
                // exception is a license error, which gets a throw-away session that is never
                // stored.
                if (state.ProcessID <= 0)
                {
                    if (state.RemoteServerState == Msg.EnumState.SERVER_STATE_ERROR_LICENSE)
                    {
                        // we have sent the registration message and we expect an error license. Don't create the session but deliver the message to the user.
                        currentSession = createTraceSessionFromRSState(state);
                        processState(state, currentSession, currentSession);                        
                    }

                    // we are only interested in messages that have a ProcessID different from 0
                    return;
                }

                // For a new pid the session is created and stored first, then kept only if its
                // process is still running; otherwise both entries are removed again.
                if (!_process2Info.ContainsKey(state.ProcessID))
                {
                    currentSession = createTraceSessionFromRSState(state);
                    try
                    {
                        _process2TraceSession[state.ProcessID] = currentSession;
                        _process2Info[state.ProcessID] = state;

                        {
                            bool hasExited = false;
                            try
                            {
                                hasExited = currentSession.Process.HasExited;
                            }
                            catch { }
                            // An exception from HasExited, for example access denied, leaves
                            // hasExited false, so such a session is kept as running.
                            if (!(currentSession.Process != null && !hasExited))
                            {
                                _process2TraceSession.Remove(state.ProcessID);
                                _process2Info.Remove(state.ProcessID);
                                //the process may be terminated meanwhile
                                throw new ArgumentException("Process ProcessID does not belong to a running process.");
                            }
                            else
                                currentSession.Process.Refresh();
                        }

                    }
                    catch (ArgumentException excArg)
                    {
                        // The message text is matched exactly, so any other ArgumentException from
                        // this block is swallowed without removing the entries, and processing
                        // continues below with a session that is no longer in the maps.
                        if (excArg.Message.Contains("Process ProcessID does not belong to a running process."))
                        {
                            _process2TraceSession.Remove(state.ProcessID);
                            _process2Info.Remove(state.ProcessID);
                            //the process may be terminated meanwhile

                        }

                    }
                }
                else
                {
                    currentSession = _process2TraceSession[state.ProcessID];
                    // An empty TraceFile keeps the previously known file name.
                    if (!String.IsNullOrEmpty(state.TraceFile))
                        currentSession.TraceFileName = state.TraceFile;
                    // An INIT update does not overwrite the tracked state; the cast maps the value
                    // by its number into TraceStates.
                    if (state.RemoteServerState != Msg.EnumState.INIT)
                        currentSession.TraceState = (SingleTraceSession.TraceStates)state.RemoteServerState;
                    _process2Info[state.ProcessID] = state;
                }

                // The agent may reassign the session id, so it is re-read on every update.
                _sessionId = com.SessionId;
                _processAttached.Set();                

                var session = currentSession; // in all cases the session is there

                try
                {
                    // Exceptions from event handlers are swallowed so a failing subscriber cannot
                    // stop later updates from being processed.
                    processState(state, currentSession, session);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Maps each agent state to a TraceState and raises the event with the session as sender.
        /// STOPPED and TRACE_SAVE_START record LastStopTime. TRACE_SAVED only queues the output and
        /// signals waiters without raising the event. DETACHED drops the pid from both maps, so a
        /// later update for the same pid creates a fresh session. STATE_UNKNOWN and any state not
        /// listed are ignored.
        /// </summary>
        private void processState(UDP_RSState state, SingleTraceSession currentSession, object session)
        {
            switch (state.RemoteServerState)
            {
                case Msg.EnumState.SERVER_STATE_INFORM_INSTRUMENTATION:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Instrumentation, state.Message);
                    break;
                    
                case Msg.EnumState.INIT:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.NotStarted, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_INFORM:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Info, state.Message);
                    break;

                case Msg.EnumState.SERVER_STATE_ERROR_LICENSE:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Error, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_ATTACHED:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Attached, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_STOPPING:
                case Msg.EnumState.SERVER_STATE_STOPPING_WITH_SAVE:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Stopping, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_WAITING:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Waiting, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_RECORDING:
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Recording, state.Message);
                    break;
                
                case Msg.EnumState.SERVER_STATE_STOPPED:
                    LastStopTime = DateTime.Now;
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Stopped, state.Message);
                    break;
                
                case Msg.EnumState.STATE_TRACE_SAVE_START:
                    LastStopTime = DateTime.Now;
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.SaveToDiskState, state.Message);
                    break;

                case Msg.EnumState.STATE_TRACE_SAVED:
                    lock (_savedTraceFiles)
                    {
                        TraceOutput traceOutput = new TraceOutput(state.TraceFile);
                        traceOutput.SingleTraceSession = currentSession;
                        _savedTraceFiles.Enqueue(traceOutput);
                        LastSaveTime = DateTime.Now;
                    }
                    _traceFileSaved.Set();
                    break;

                case Msg.EnumState.STATE_UNKNOWN:
                    break; // transient
                
                case Msg.EnumState.SERVER_STATE_DETACHED:
                    if (_process2Info.ContainsKey(state.ProcessID))
                    {
                        _process2Info.Remove(state.ProcessID);
                        _process2TraceSession.Remove(state.ProcessID);
                    }
                    if (CollectorEventOccurred != null) CollectorEventOccurred(session, TraceState.Detached, state.Message);
                    break;
            }
        }

        private System.Threading.Timer _disposalTimer;

        /// <summary>
        /// Starts a one-shot timer: 20000 ms due time and period -1, the infinite period, so it
        /// fires once; holding it in a field keeps it from being collected before it fires.
        /// </summary>
        private void MarkForDisposal()
        {
            // dispose the object anyway, if something goes wrong during the process
            _disposalTimer = new System.Threading.Timer(new TimerCallback(onDisposeTimerExpired), null, 20000, -1);
        }

        /// <summary>
        /// Disposes the session first, then the timer that fired this callback.
        /// </summary>
        private void onDisposeTimerExpired(object o)
        {
            Dispose();
            _disposalTimer.Dispose();
        }

        #region Overloads

        /// <summary>
        /// Copies the agent's process details into a new session; the remote state is cast into
        /// TraceStates by its numeric value.
        /// </summary>
        private SingleTraceSession createTraceSessionFromRSState(UDP_RSState state)
        {
            var traceSession = new SingleTraceSession(state.ObjectCode);
            traceSession.ProcessArguments = state.CommandLineArgs;
            traceSession.ProcessID = state.ProcessID;
            traceSession.TraceFileName = state.TraceFile;
            traceSession.ProcessName = state.ProcessName;
            traceSession.TraceState = (SingleTraceSession.TraceStates)state.RemoteServerState;
            traceSession.TraceSession = this;
            return traceSession;
        }

        #endregion

        #region Global Commands

        /// <summary>
        /// Registers with session id "0" and appends one line per reply; a timed-out query appends
        /// an empty line. The communicator stays tracked until DisposeAllSessions.
        /// </summary>
        public static string ListTraceSessions(string machineName)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, "0", out com32, out com64);

            StringBuilder sb = new StringBuilder();
            string strRes = ListSessions(com32);
            sb.AppendLine(strRes);
            if (com64 != null)
            {
                strRes = ListSessions(com64);
                sb.AppendLine(strRes);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Output is the process header line followed by one line per process line the agent
        /// returned and ClrProcessInfo could parse.
        /// </summary>
        public static string ListClr4Processes(string machineName)        
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, "0", out com32, out com64);

            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine(ClrProcessInfo.GetHeaderInfo());
            IEnumerable<ClrProcessInfo> processesInfo = GetClr4Processes(com32);
            if (com64 != null)
                processesInfo = GetClr4Processes(com64);

            if (processesInfo != null)
            {
                foreach (ClrProcessInfo processInfo in processesInfo)
                {
                    sb.AppendLine(processInfo.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same header-plus-lines layout as ListClr4Processes, built from the parsed GetWebSites
        /// list.
        /// </summary>
        public static string ListWebSites(string machineName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(IPTraceRemoteObject.WebSiteEntity.GetHeaderInfo());
            foreach (var item in GetWebSites(machineName))
            {
                sb.AppendLine(item.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// The reply is split on '\n' and its first line is treated as a header and skipped; lines
        /// the entity constructor rejects are dropped. For "header\nA\nB" the result holds two
        /// entries.
        /// </summary>
        public static List<IPTraceRemoteObject.WebSiteEntity> GetWebSites(string machineName)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, "0", out com32, out com64);

            string strRes = ListWebSites(com32);
            if (com64 != null)
                strRes = ListWebSites(com64);

            List<IPTraceRemoteObject.WebSiteEntity> webSites = new List<IPTraceRemoteObject.WebSiteEntity>();
            string[] result = strRes.ToString().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int line = 0;
            foreach (var item in result)
            {
                line++;
                if (line != 1)
                {
                    try
                    {
                        IPTraceRemoteObject.WebSiteEntity webSite = new IPTraceRemoteObject.WebSiteEntity(item);
                        webSites.Add(webSite);
                    }
                    catch { }
                }
            }

            return webSites;
        }

        /// <summary>
        /// Same header-plus-lines layout, built from the parsed GetAppPools list.
        /// </summary>
        public static string ListAppPools(string machineName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(IPTraceRemoteObject.AppPoolEntity.GetHeaderInfo());
            foreach (var item in GetAppPools(machineName))
            {
                sb.AppendLine(item.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parsed like GetWebSites: the first line is skipped as a header and unparsable lines are
        /// dropped.
        /// </summary>
        public static List<IPTraceRemoteObject.AppPoolEntity> GetAppPools(string machineName)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, "0", out com32, out com64);

            string strRes = ListAppPools(com32);
            if (com64 != null)
                strRes = ListAppPools(com64);

            List<IPTraceRemoteObject.AppPoolEntity> appPools = new List<IPTraceRemoteObject.AppPoolEntity>();
            string[] result = strRes.ToString().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int line = 0;
            foreach (var item in result)
            {
                line++;
                if (line != 1)
                {
                    try
                    {
                        IPTraceRemoteObject.AppPoolEntity appPool = new IPTraceRemoteObject.AppPoolEntity(item);
                        appPools.Add(appPool);
                    }
                    catch { }
                }
            }

            return appPools;
        }

        /// <summary>
        /// Null when the agent did not answer within cMaxTimeout.
        /// </summary>
        private static string ListSessions(AgentCommunicator com)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("ListSession"), out response, cMaxTimeout) == false)
                return null;
            return response.ToString();
        }

        private static string ListWebSites(AgentCommunicator com)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("ListWebSites"), out response, cMaxTimeout) == false)
                return null;
            return response.ToString();
        }

        private static string ListAppPools(AgentCommunicator com)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("ListAppPools"), out response, cMaxTimeout) == false)
                return null;
            return response.ToString();
        }

        /// <summary>
        /// Registers under the given session id so the agent answers for that session rather than
        /// for session "0".
        /// </summary>
        public static string GetSessionInfo(string machineName, string sessionID)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, sessionID, out com32, out com64);

            StringBuilder sb = new StringBuilder();
            string strRes = GetSessionInfo(com32);
            sb.AppendLine(strRes);
            if (com64 != null)
            {
                strRes = GetSessionInfo(com64);
                sb.AppendLine(strRes);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only a string that splits into exactly two parts on ':' changes the port, and int.Parse
        /// throws a FormatException for a non-numeric port. Any other count, such as an IPv6
        /// literal, keeps the whole string as the host and uses ServerPort. Unlike
        /// initCommunication, this neither updates the shared port nor starts a local agent. The
        /// session id is set before the registration message is sent.
        /// </summary>
        private static void createCommunicationObjects(string machineName, string sessionID, out AgentCommunicator com32, out AgentCommunicator com64)
        {
            int port = ServerPort;

            string[] strTmps = machineName.Split(new char[] { ':' });

            if (strTmps.Length == 2)
            {
                machineName = strTmps[0];
                port = int.Parse(strTmps[1]);
            }

            com32 = null;
            com64 = null;

            lock (_ourCommunicators)
            {
                com32 = new AgentCommunicator(machineName, port, false);
                _ourCommunicators.Add(com32);
            }
            if (com32 != null)
            {
                com32.SessionId = sessionID.ToString();
                com32.SendRegistrationMessage();
            }
            if (com64 != null)
            {
                com64.SessionId = sessionID.ToString();
                com64.SendRegistrationMessage();
            }
        }


        /// <summary>
        /// Returns an empty string when disposed. An ArgumentException means the static helper has
        /// already disposed and untracked the communicator, so clearing _com32 marks this instance
        /// as disposed too.
        /// </summary>
        public string GetSessionInfo()
        {
            if (IsDisposed) return "";

            try
            {
                StringBuilder sb = new StringBuilder();
                string strRes = GetSessionInfo(_com32);
                sb.AppendLine(strRes);

                return sb.ToString();
            }
            catch (ArgumentException)
            {
                _com32 = null;
                return String.Empty;
            }            
        }

        #endregion // Global Commands

        #region Normal Commands

        /// <summary>
        /// On an ArgumentException the communicator is disposed, removed from tracking and the
        /// exception is rethrown. A timeout or a null reply returns null; otherwise every line
        /// after the header that ClrProcessInfo accepts becomes an entry.
        /// </summary>
        private static IEnumerable<ClrProcessInfo> GetClr4Processes(AgentCommunicator com)
        {
            Object response = null;
            try
            {
                if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("GetClr4Processes"), out response, cMaxTimeout) == false)
                    return null;
            }
            catch (ArgumentException)
            {
                try { com.Dispose(); }
                catch { }

                lock (_ourCommunicators)
                {
                    _ourCommunicators.Remove(com);
                }
                throw;
            }

            if (response == null)
                return null;

            List<ClrProcessInfo> processesInfo = new List<ClrProcessInfo>();
            string[] result = response.ToString().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int line = 0;
            foreach (var item in result)
            {
                line++;
                if (line != 1)
                {
                    try
                    {
                        var processInfo = new ClrProcessInfo(item);
                        processesInfo.Add(processInfo);
                    }
                    catch { }
                }
            }

            return processesInfo;
        }


        /// <summary>
        /// Same cleanup on an ArgumentException as GetClr4Processes; a timeout returns null and a
        /// null reply returns an empty string.
        /// </summary>
        private static string GetSessionInfo(AgentCommunicator com)
        {
            Object response = null;
            try
            {
                if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("GetSessionInfo"), out response, cMaxTimeout) == false)
                    return null;
            }
            catch (ArgumentException)
            {
                try { com.Dispose(); }
                catch { }

                lock (_ourCommunicators)
                {
                    _ourCommunicators.Remove(com);
                }
                throw;
            }

            if (response == null)
                return String.Empty;
            return response.ToString();
        }

        /// <summary>
        /// Reads the "count" column of the session statistics; 0 when the column is missing,
        /// including when disposed or on timeout, and a non-numeric value throws a FormatException.
        /// </summary>
        public int JobQueueCount
        {
            get
            {
                Dictionary<string, string> sessionStats = SessionSessionStats;

                string key = "count";

                if (!sessionStats.ContainsKey(key))
                    return 0;

                return Convert.ToInt32(sessionStats["count"]);
            }
        }

        /// <summary>
        /// The first line holds tab-separated headers and the second the matching values; later
        /// lines are ignored, and headers without a value are dropped. "count\tsize\n3\t10" gives
        /// count=3 and size=10.
        /// </summary>
        private Dictionary<string, string> SessionSessionStats
        {
            get
            {
                Dictionary<string, string> sessionStats = new Dictionary<string, string>();
                string strTmp = GetSessionsStats();
                if (String.IsNullOrEmpty(strTmp))
                    return sessionStats;

                var tmpArr = strTmp.Split('\n');
                if (tmpArr.Length < 2)
                    return sessionStats;

                string[] headerElements = tmpArr[0].Split('\t');
                string[] contentElements = tmpArr[1].Split('\t');

                try
                {
                    for (int i = 0; i < headerElements.Length; i++)
                    {
                        if (i >= contentElements.Length)
                            break;
                        sessionStats[headerElements[i]] = contentElements[i];
                    }
                }
                catch { }
                return sessionStats;
            }
        }

        /// <summary>
        /// An empty string when disposed and null on timeout; both leave SessionSessionStats empty.
        /// </summary>
        public string GetSessionsStats()
        {
            if (IsDisposed) return "";

            return GetSessionStats(_com32);
        }

        private static string GetSessionStats(AgentCommunicator com)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("GetSessionStats"), out response, cMaxTimeout) == false)
                return null;

            if (response == null)
                return "";

            return response.ToString();
        }


        /// <summary>
        /// Null on timeout, otherwise the agent's reply as text.
        /// </summary>
        private static string GetPlatformInfo(AgentCommunicator com)
        {
            Object response = null;
            if (com.SendMessageWaitResponse(null, com.CreateMsgTypeMessage("GetPlatformInfo"), out response, cMaxTimeout) == false)
                return null;
            return response.ToString();
        }
        #endregion //Normal Commands

        #region Final System Commands

        /// <summary>
        /// One-shot form: connects under the given session id with pid 0, sends, then disposes the
        /// communicator.
        /// </summary>
        public static void StartRecording(string machineName, string sessionId)
        {
            StartRecording(machineName, sessionId, 0);
        }

        /// <summary>
        /// Opens a communicator under the given session id, sends start for pid, then disposes it;
        /// the result of Start is not checked.
        /// </summary>
        public static void StartRecording(string machineName, string sessionId, int pid)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, sessionId, out com32, out com64);

            bool ok = Start(com32, pid);
            com32.Dispose();
            if (com64 != null)
            {
                ok = Start(com64, pid);
                com64.Dispose();
            }
        }

        public static void StopRecording(string machineName, string sessionId)
        {
            StopRecording(machineName, sessionId, 0);
        }

        /// <summary>
        /// Same pattern as the static StartRecording, sending stop instead.
        /// </summary>
        public static void StopRecording(string machineName, string sessionId, int pid)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, sessionId, out com32, out com64);

            bool ok = Stop(com32, pid);
            com32.Dispose();
            if (com64 != null)
            {
                ok = Stop(com64, pid);
                com64.Dispose();
            }
        }

        public static void Detach(string machineName, string sessionId)
        {
            Detach(machineName, sessionId, 0);
        }

        /// <summary>
        /// Same one-shot pattern, but a missing response throws from Detach before the communicator
        /// is disposed.
        /// </summary>
        public static void Detach(string machineName, string sessionId, int pid)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, sessionId, out com32, out com64);

            bool ok = Detach(com32, pid);
            com32.Dispose();
            if (com64 != null)
            {
                ok = Detach(com64, pid);
                com64.Dispose();
            }
        }

        /// <summary>
        /// Always targets the agent on localhost with session id "0"; throws if the agent does not
        /// answer.
        /// </summary>
        public static void ShutdownAgent()
        {
            AgentCommunicator com32, com64;

            TraceSession.createCommunicationObjects("localhost", "0", out com32, out com64);

            bool ok = ShutdownAgent(com32);
            com32.Dispose();

            if (com64 != null)
            {
                ok = ShutdownAgent(com64);
                com64.Dispose();
            }
        }

        /// <summary>
        /// Connects under session id "0" and asks the agent to recycle the named app pool; throws
        /// if there is no answer.
        /// </summary>
        public static void RecycleAppPool(string machineName, string appPool)
        {
            AgentCommunicator com32, com64;

            createCommunicationObjects(machineName, "0", out com32, out com64);

            bool ok = RecycleAppPool(com32, appPool);
            com32.Dispose();
            if (com64 != null)
            {
                ok = RecycleAppPool(com64, appPool);
                com64.Dispose();
            }
        }
        #endregion //Final System COmmands

        /// <summary>
        /// DateTime.MinValue until the first STOPPED or TRACE_SAVE_START update; set on a callback
        /// thread.
        /// </summary>
        public DateTime LastStopTime { get; private set; }
        /// <summary>
        /// Set under the _savedTraceFiles lock each time a saved trace file is queued.
        /// </summary>
        public DateTime LastSaveTime { get; private set; }

        public static object Website { get; private set; }

        public static object AppPool { get; private set; }

        #region IDisposable Members

        /// <summary>
        /// Also true after a GetSessionInfo call that hit an ArgumentException, not only after
        /// Dispose.
        /// </summary>
        public bool IsDisposed { get { return _com32 == null; } }

        /// <summary>
        /// A second call does nothing because _com32 is already null. A new thread, a foreground
        /// thread by default, waits cMaxTimeout and then signals _traceFileSaved, so a pending
        /// WaitForAnyTraceFileSaved returns true even though no file was saved.
        /// </summary>
        public void Dispose()
        {
            if (_com32 != null)
            {
                _com32.Dispose();
                _com32 = null;

                var thread = new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.Sleep(cMaxTimeout);
                    _traceFileSaved.Set();
                });

                thread.Start();
            }
        }

        #endregion
    }
}
