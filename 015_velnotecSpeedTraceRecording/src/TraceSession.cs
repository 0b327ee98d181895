using velnotec.SpeedTrace.Analysis;
using velnotec.SpeedTrace.Migration.TraceOutputV1_3;
using velnotec.SpeedTrace.TraceAgent.RemoteObject;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace velnotec.SpeedTrace.Recording

{
    /// <summary>
    /// Encapsulates a trace session from client PC, where the trace engine resides,
    /// to the server process that needs the tracing.
    /// </summary>
    public class TraceSession
    {
        // Define recieve buffer size
        private const int DefaultRecieveTimeOutSeconds = 1000 * 5;  // Milliseconds
        /// <summary>
        /// Both constants hold the same port; only FileServerTCPPort is used to connect to the
        /// agent.
        /// </summary>
        private const int FileServerTCPPort = 33332;
        private const int TCPPort = 33332;


        /// <summary>
        /// Raw multicast delegate behind CollectorEventOccurred, combined and removed by hand;
        /// invoked from the agent's callback thread.
        /// </summary>
        private CollectorEventsHandler _callback;
        private RemoteTraceAgent tracingCollector;
        /// <summary>
        /// An event that will fire when any event happens on the collector,
        /// such as physically process attached.
        /// </summary>
        public event CollectorEventsHandler CollectorEventOccurred
        {
            add { _callback = (CollectorEventsHandler)Delegate.Combine(_callback, value); }
            remove { _callback = (CollectorEventsHandler)Delegate.Remove(_callback, value); }
        }

        #region Properties

        /// <summary>
        /// Name of the session, this is the same name that should be assigned in
        /// the trace file through arguments.
        /// </summary>
        public string SessionName
        {
            get { return _sessionName; }
            internal set { _sessionName = value; }
        } string _sessionName;

        /// <summary>
        /// Gets the unique ID assigned to this collector. 
        /// This can be used later on asynchronously to attach to this session through TraceProject.AttachToTargetMachine(string machineName, string sessionID);
        /// </summary>
        public string SessionID
        {
            get { return _sessionID; }

        } string _sessionID;

        /// <summary>
        /// Manual reset: once any process attaches, every later WaitForProcessAttach returns true
        /// at once, because nothing resets it.
        /// </summary>
        ManualResetEvent AttachEvent = new ManualResetEvent(false);
        /// <summary>
        /// Auto reset: each Set releases only one waiter, so two saves arriving before a wait show
        /// up as a single signal; GetTraceOutputs still drains both.
        /// </summary>
        AutoResetEvent SaveEvent = new AutoResetEvent(false);
        /// <summary>
        /// Both dictionaries are keyed by process id and are added to and removed from together,
        /// always under lock(this) in the callback.
        /// </summary>
        Dictionary<long, UDP_RSState> attachedProcesses = new Dictionary<long, UDP_RSState>();
        Dictionary<long, SingleTraceSession> sessions = new Dictionary<long, SingleTraceSession>();
        /// <summary>
        /// Filled on the callback thread and drained by GetTraceOutputs; every access locks the
        /// queue itself.
        /// </summary>
        Queue<SingleTraceSession> savedSessions = new Queue<SingleTraceSession>();

        /// <summary>
        /// Computer name or IP address on which the trace service is listening.
        /// </summary>
        public string MachineName 
        {
            get {return machineName;}
            set {machineName = value;}
        }
        /// <summary>
        /// Shared by all instances so DisposeAllSessions can release every agent, temporary ones
        /// included; every access locks the list.
        /// </summary>
        static List<RemoteTraceAgent> Agents = new List<RemoteTraceAgent>();
        string machineName = "127.0.0.1";
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public TraceSession(string projectConfigurationFileName, string sessionName, string outputName)
        {
            // Uses the default loopback address because machineName has not been set yet.
            Init(projectConfigurationFileName, sessionName, outputName, machineName);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverName">Server name on which to attach,ie a COM1 based server.</param>
        public TraceSession(string projectConfigurationFileName, 
            string sessionName, string outputName, string serverName)
        {
            machineName = serverName;
            Init(projectConfigurationFileName, sessionName, outputName, serverName);
        }

        /// <summary>
        /// Clears all resources taken up by all trace sessions.
        /// </summary>
        public static void DisposeAllSessions()
        {
            // Releases every agent, including those still used by live TraceSession instances, and
            // clears the list, so those instances cannot be used afterwards.
            lock (Agents)
            {
                for (int i = 0; i < Agents.Count; i++)
                {
                    RemoteTraceAgent agent = Agents[i];
                    agent.ReleaseAll();
                }
                Agents.Clear();
            }
        }

        public void Dispose()
        {
            // The agent stays in the static Agents list, so DisposeAllSessions will release it
            // again later.
            tracingCollector.ReleaseAll();
        }

        private void Init(string projectConfigurationFileName, 
            string sessionName, string outputName, string serverName)
        {
            // Resolved before connecting; a name that does not resolve throws here and no agent is
            // created. The first address is kept as the client's own address.
            System.Net.IPAddress[] IpAddresses = System.Net.Dns.GetHostByName(serverName).AddressList;

            // Add this agent to our global list of agents
            lock (Agents)
            {
                try
                {
                    // If construction throws, the exception is rethrown and the session is never
                    // built.
                    tracingCollector = new RemoteTraceAgent(serverName, FileServerTCPPort, false);
                    Agents.Add(tracingCollector);
                }
                catch
                {
                    tracingCollector = null;
                    throw;
                }
            }
            // Runs before the null check below; tracingCollector cannot be null here, because the
            // catch rethrows.
            tracingCollector.MyIPAddress = IpAddresses[0];
            if (tracingCollector != null)
            {
                // The local server and the callbacks are set up before the configuration is sent,
                // so state messages that arrive during the handshake are not lost.
                tracingCollector.CreateServer();
                SetupCallbacks(tracingCollector);
            }
            SetSessionIDAndSessionName(tracingCollector, projectConfigurationFileName, sessionName, outputName);
        }
        void SetSessionIDAndSessionName(RemoteTraceAgent collector, string projectConfigurationFileName, string sessionName, string outputName)
        {
            // The session name is overwritten with the new ID; the sessionName argument only
            // reaches the project file.
            _sessionID = collector.GetNewUniqueSessionID();
            _sessionName = SessionID;
            InitTraceAgent(collector, projectConfigurationFileName, sessionName, outputName);
        }
        void InitTraceAgent(RemoteTraceAgent collector, string projectConfigurationFileName, string sessionName, string outputName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(velnotec.SpeedTrace.Migration.TraceOutputV1_3.Project));
            // The file must be a version 1.3 Project; a different schema makes Deserialize throw.
            StreamReader fileReader = new StreamReader(projectConfigurationFileName);
            velnotec.SpeedTrace.Migration.TraceOutputV1_3.Project projectFile = (velnotec.SpeedTrace.Migration.TraceOutputV1_3.Project)serializer.Deserialize(fileReader.BaseStream);
            fileReader.Close();

            // Only the first target computer and its first process get the test automation block;
            // an empty array throws IndexOutOfRangeException.
            projectFile.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation = new ProjectTargetComputerTargetProcessAdvancedTestAutomation();
            projectFile.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation.OutputFileName = outputName;
            projectFile.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation.SessionName = sessionName;

            StringWriter memStream = new StringWriter();
            serializer.Serialize(memStream, projectFile);

            //send config 
            bool messageReceived = false;
            object rcvMessage = null;
            // Step one sends the file name with a 15 second timeout. Step two sends the edited XML
            // text, wrapped in StringClass.
            messageReceived = collector.SendReceiveMessage(null, Msg.s_Configname + " " + projectConfigurationFileName, ref rcvMessage, 15000);
            if (!messageReceived)
            {
                throw new Exception("Unable to send config");
            }
            //just for its memory container
            StringClass sc = new StringClass();
            sc.content = memStream.ToString();
            messageReceived = collector.SendReceiveMessage(null, sc, ref rcvMessage, DefaultRecieveTimeOutSeconds);
            if (!messageReceived || rcvMessage == null)
            {
                throw new Exception("Unable to send project config");
            }
            string recvStr = rcvMessage as string;
            if (recvStr == null)
            {
                throw new Exception("Unable to send project config, wrong answer");
            }
            // The reply has the form "<status>$<token>"; the token after the first '$' is sent
            // back to the agent both on rejection and on acceptance. A reply without '$' throws
            // IndexOutOfRangeException.
            if (recvStr.StartsWith(Msg.s_ConfigNotOK))
            {
                string[] arr = recvStr.Split('$');

                collector.SendMessage(arr[1]);
                throw new ArgumentException("Project configuration invalid!");
            }
            string[] arr2 = recvStr.Split('$');

            collector.SendMessage(arr2[1]);
        }

        #region Attachment related methods

        /// <summary>
        /// Gets a list of trace sessions currently running on the server.
        /// </summary>
        public List<SingleTraceSession> SingleTraceSessions
        {
            get
            {
                // Processes are looked up on machineName to refresh them, but the
                // SingleTraceSession objects go back unchanged; a process that has exited is
                // still listed until the agent reports it detached. The sessions are copied under
                // lock(this), as the callback changes them under that lock.
                List<SingleTraceSession> sessions = new List<SingleTraceSession>();
                List<SingleTraceSession> current;
                lock (this)
                {
                    current = new List<SingleTraceSession>(this.sessions.Values);
                }
                foreach (SingleTraceSession s in current)
                {
                    try
                    {
                        Process process = Process.GetProcessById((int)s.ProcessID,this.machineName);
                        process.Refresh();
                    }
                    catch (ArgumentException)
                    {
                    }
                    sessions.Add(s);
                }
                return sessions;
            }
        }

        /// <summary>
        /// Occurs when any of the attached processes' state are changed to "attached" to a server.
        /// </summary>
        public bool WaitForProcessAttach(int timeOutMilliseconds)
        {
            return AttachEvent.WaitOne(timeOutMilliseconds);
        }

        /// <summary>
        /// Occurs when any of the attached processes' state are changed to "saved the trace file on the server".
        /// </summary>
        public bool WaitForAnyTraceFileSaved(int timeOutMilliseconds)
        {
            return SaveEvent.WaitOne(timeOutMilliseconds);
        }

        /// <summary>
        /// Enumerates all saved trace files on the remote server.
        /// </summary>
        /// <returns></returns>
        public List<TraceOutput> GetTraceOutputs()
        {
            List<TraceOutput> traces = new List<TraceOutput>();
            lock (savedSessions)
            {
                // Draining: each saved file is returned only once, and a second call returns an
                // empty list until new saves arrive.
                while (savedSessions.Count > 0)
                {
                    SingleTraceSession s = savedSessions.Dequeue();
                    TraceOutput t = new TraceOutput(s.TraceFileName);
                    traces.Add(t);
                }
            }
            return traces;
        }

        /// <summary>
        /// Starts recording of all attached processes.  
        /// </summary>
        public void StartRecording()
        {
            StartRecording(this.tracingCollector);
        }

        /// <summary>
        /// Starts the recording for a SpeedTraceCollector object.
        /// </summary>
        /// <param name="collector"></param>
        /// <returns></returns>
        private static bool StartRecording(RemoteTraceAgent collector)
        {
            object rcvMessage = null;
            bool messageReceived = false;

            // Returns true only if the agent replied within the 5000 ms timeout; the reply content
            // is not checked.
            messageReceived = collector.SendReceiveMessage(
                null,
                collector.PackMesage(Msg.s_Start),
                ref rcvMessage, DefaultRecieveTimeOutSeconds);

            if (!messageReceived)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops the recording for a SpeedTraceCollector object.
        /// </summary>
        /// <returns></returns>
        public void StopRecording()
        {
            StopRecording(this.tracingCollector);
        }

        /// <summary>
        /// Stops the recording for a SpeedTraceCollector object.
        /// </summary>
        /// <param name="collector"></param>
        /// <returns></returns>
        private static bool StopRecording(RemoteTraceAgent collector)
        {
            object rcvMessage = null;
            bool messageReceived = collector.SendReceiveMessage(
                null,
                collector.PackMesage(Msg.s_Stop),
                ref rcvMessage, DefaultRecieveTimeOutSeconds);

            if (!messageReceived)
            {
                return false;
            }
            return messageReceived;
        }

        /// <summary>
        /// Detaches from all processes.  This can be called multiple times without
        /// raising any error.
        /// </summary>
        public void Detach()
        {
            Detach(this.tracingCollector);
        }

        private static bool Detach(RemoteTraceAgent collector)
        {
            // 先停止
            bool ret = StopRecording(collector);
            if(!ret)
                throw new Exception("StopRecording failed");

            object rcvMessage = null;
            bool messageReceived = collector.SendReceiveMessage(
                null,
                collector.PackMesage(Msg.s_ClearConfig),
                ref rcvMessage, DefaultRecieveTimeOutSeconds);

            if (!messageReceived)
            {
                throw new Exception("Clear config failed");
            }
            return messageReceived;
        }
        #endregion

        /// <summary>
        /// Set up remote callback entries
        /// </summary>
        /// <param name="collector"></param>
        void SetupCallbacks(RemoteTraceAgent collector)
        {
            if (collector != null)
            {
                RemoteTraceAgent.Callback OnIncMsg = new RemoteTraceAgent.Callback(OnIncomingMessage);
                // String messages are routed to a handler that does nothing; only UDP_RSState
                // messages update state.
                collector.SetCallbackForIncomingMessages(typeof(string), OnIncMsg);

                RemoteTraceAgent.Callback OnIncStreamMsg = new RemoteTraceAgent.Callback(OnIncomingStreamMessage);
                collector.SetCallbackForIncomingMessages(typeof(UDP_RSState), OnIncStreamMsg);
            }
        }

        #region Callback related functions

        /// <summary>
        /// Callback function for incoming string messages.
        /// </summary>
        void OnIncomingMessage(RemoteTraceAgent c, RemoteTraceAgent.Arguments e)
        {
        }

        /// <summary>
        /// Callback function for incoming process state messages.
        /// </summary>
        /// <param name="c">Agent we are recieving from</param>
        /// <param name="e">Remote Objects arguments</param>
        void OnIncomingStreamMessage(RemoteTraceAgent c, RemoteTraceAgent.Arguments e)
        {
            lock (this)
            {
                // The acknowledgement is sent before processing, so the agent is not held up by
                // the handlers below.
                UDP_RSState state = (UDP_RSState)e.Message();
                e.SendReply(new UDP_Ack());

                SingleTraceSession s = null;

                // A process id of 0 or less skips the session bookkeeping but still reaches the
                // switch, where s stays null.
                if (state.ProcessID > 0)
                {
                    if (!attachedProcesses.ContainsKey(state.ProcessID))
                    {
                        s = NewSingleSession(state);
                        try
                        {
                            // Refresh failures are ignored; Process returning null throws
                            // NullReferenceException, which is caught here.
                            s.Process.Refresh();
                        }
                        catch
                        {
                        }
                        sessions[state.ProcessID] = s;
                        attachedProcesses[state.ProcessID] = state;
                    }
                    else
                    {
                        s = sessions[state.ProcessID];
                        // An empty trace file name keeps the name already stored, so a later state
                        // without a file does not erase it.
                        if (!string.IsNullOrEmpty(state.TraceFile))
                            s.TraceFileName = state.TraceFile;
                        // The remote state number is cast into TraceStates, so the two
                        // enumerations have to keep the same order.
                        s.TraceState = (SingleTraceSession.TraceStates)state.RemoteServerState;
                        attachedProcesses[state.ProcessID] = state;
                    }

                    AttachEvent.Set();
                }
                switch (state.RemoteServerState)
                {
                    case Msg.EnumState.eAbortedState:
                        if (_callback != null)
                            _callback(this, TraceState.Error, state.Message);
                        break;
                    case Msg.EnumState.eAttachedState:
                        if (_callback != null)
                            _callback(this, TraceState.Attached, state.Message);
                        break;
                    case Msg.EnumState.eWaitState:
                        if (_callback != null)
                            _callback(this, TraceState.Waiting, state.Message);
                        break;
                    case Msg.EnumState.eRunningState:
                        if (_callback != null)
                            _callback(this, TraceState.Recording, state.Message);
                        break;
                    case Msg.EnumState.eTraceFileSaved:
                        // A save with a process id of 0 or less enqueues null, and GetTraceOutputs
                        // then throws on it.
                        lock (savedSessions)
                        {
                            savedSessions.Enqueue(s);
                        }
                        SaveEvent.Set();
                        break;
                    // The process leaves both dictionaries together; states for an id that was
                    // never added are ignored.
                    case Msg.EnumState.eDeTachedState:
                        // Remove ourselves from the lists of saved sessions
                        if (attachedProcesses.ContainsKey(state.ProcessID))
                        {
                            attachedProcesses.Remove(state.ProcessID);
                            sessions.Remove(state.ProcessID);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The object code, command line, file name and state are copied from the first message
        /// seen for a process id.
        /// </summary>
        private SingleTraceSession NewSingleSession(UDP_RSState state)
        {
            SingleTraceSession s = new SingleTraceSession(state.ObjectCode);
            s.ProcessArguments = state.CommandLineArgs;
            s.ProcessID = state.ProcessID;
            s.TraceFileName = state.TraceFile;
            s.ProcessName = state.ProcessName;
            s.TraceState = (SingleTraceSession.TraceStates)state.RemoteServerState;
            return s;
        }
        #endregion

        #region Static Functions. These can be safely called for a session even when the instance object is not available.
        /// <summary>
		/// Queries the remote server on a given computer, or localhost, for currently running trace sessions.
		/// </summary>
		/// <param name="machineName">Name of the computer, for e.g. .,COMNAME,ipaddress</param>
		/// <returns></returns>
		public static string ListTraceSessions(string machineName)
		{
            RemoteTraceAgent c;
            RemoteTraceAgent fc;
            // fc is always null after CreateTempCollector, so only the primary agent is queried.
            CreateTempCollector(machineName, "1", out c, out fc);
            StringBuilder sb = new StringBuilder();
            string str = InternalListSessions(c);
            sb.AppendLine(str);
            if (fc != null)
            {
                str = InternalListSessions(fc);
                sb.AppendLine(str);
            }
            return sb.ToString();
        }

        private static string InternalListSessions(RemoteTraceAgent c)
        {
            object obj = null;
            // The session id was sent earlier as a bare message; the query itself carries only the
            // command text.
            bool ret = c.SendReceiveMessage(null, c.PackMesage("ListSessions"), ref obj, 5000);
            if (!ret)
            {
                return null;
            }
            // A null reply with ret true throws NullReferenceException.
            return obj.ToString();
        }

        /// <summary>
        /// Returns detailed information about a trace session.
        /// </summary>
        /// <param name="machineName">Name of the computer, . COMNAME, ipaddress</param>
        /// <param name="sessionID">Session ID of the session.</param>
        /// <returns></returns>
        public static string GetSessionInfo(string machineName, string sessionID)
        {
            RemoteTraceAgent c;
            RemoteTraceAgent fc;
            
            CreateTempCollector(machineName, sessionID, out c, out fc);

            StringBuilder sb = new StringBuilder();
            string str = _GetSessionInfo(c);
            sb.AppendLine(str);
            if (fc != null)
            {
                str = _GetSessionInfo(fc);
                sb.AppendLine(str);
            }
            return sb.ToString();
        }
        /// <summary>
        /// The agent is added to the static list and is not released here; only the Start, Stop and
        /// Detach wrappers release it.
        /// </summary>
        private static void CreateTempCollector(string machineName, string sessionID, out RemoteTraceAgent c, out RemoteTraceAgent fc)
        {
            c = null;
            fc = null;
            lock (Agents)
            {
                c = new RemoteTraceAgent(machineName, FileServerTCPPort, false);
                Agents.Add(c);
            }
            if (c != null)
            {
                // The session id is sent before CreateServer, so it goes out before the callback
                // server exists.
                c.SendMessage(sessionID.ToString());
                c.CreateServer();
            }
            if (fc != null)
            {
                fc.SendMessage(sessionID.ToString());
                fc.CreateServer();
            }
        }

        /// <summary>
        /// Instance method of GetSessionInfo.  Gets information about this session.
        /// </summary>
        /// <returns></returns>
        public string GetSessionInfo()
        {
            StringBuilder sb = new StringBuilder();
            string str = _GetSessionInfo(tracingCollector);
            sb.AppendLine(str);
            return sb.ToString();
        }
        private static long _GetSessionIDByName(string sessionName, RemoteTraceAgent c)
        {
            // The sessionName argument is never sent; the reply must parse as a long or long.Parse
            // throws.
            object msg = (object)0;
            bool ret = c.SendReceiveMessage(null, c.PackMesage("GetSessionIDByName"), ref msg, DefaultRecieveTimeOutSeconds);
            if (!ret)
            {
                return 0;
            }
            return long.Parse(msg.ToString());
        }

        private static string _GetSessionInfo(RemoteTraceAgent c)
        {
            object msg = null;
            bool ret = c.SendReceiveMessage(null, c.PackMesage("GetSessionInfo"), ref msg, DefaultRecieveTimeOutSeconds);
            if (!ret)
            {
                return null;
            }
            return msg.ToString();
        }

        private static string _GetPlatformInfo(RemoteTraceAgent c)
        {
            object msg = null;
            bool ret = c.SendReceiveMessage(null, c.PackMesage("GetPlatformInfo"), ref msg, DefaultRecieveTimeOutSeconds);
            if (!ret)
            {
                return null;
            }
            return msg.ToString();
        }

        /// <summary>
        /// Starts recording an existing session, for instance after attaching to an existing session from a different machine.
        /// </summary>
        /// <param name="machineName">Computer name .,COMNAME,IPADDRESS</param>
        /// <param name="sessionID">ID of the session to start recording.</param>
        public static void StartRecording(string machineName, string sessionID)
        {
            RemoteTraceAgent c;
            RemoteTraceAgent fc;

            CreateTempCollector(machineName, sessionID, out c, out fc);
            // The result of StartRecording is ignored, so a timeout here fails silently.
            StartRecording(c);
            c.ReleaseAll();
            if (fc != null)
            {
                StartRecording(fc);
                fc.ReleaseAll();
            }
        }
        /// <summary>
        /// Stops recording an existing session, for instance after attaching to an existing session from a different machine.
        /// </summary>
        /// <param name="machineName">Name of the computer where the server resides, .,COMNAME,IPADDRESS</param>
        /// <param name="sessionID">ID of the session to stop recording.</param>
        public static void StopRecording(string machineName, string sessionID)
        {
            RemoteTraceAgent c;
            RemoteTraceAgent fc;
            CreateTempCollector(machineName, sessionID, out c, out fc);
            StopRecording(c);
            c.ReleaseAll();
            if (fc != null)
            {
                StopRecording(fc);
                fc.ReleaseAll();
            }
        }

        /// <summary>
        /// Detaches and exits an existing session.
        /// </summary>
        /// <param name="machineName">Name of the remotel computer, .,COMNAME,IPADDRESS</param>
        /// <param name="sessionID">Session ID</param>
        public static void Detach(string machineName, string sessionID)
        {
            RemoteTraceAgent c;
            RemoteTraceAgent fc;
            CreateTempCollector(machineName, sessionID, out c, out fc);
            Detach(c);
            c.ReleaseAll();
            if (fc != null)
            {
                Detach(fc);
                fc.ReleaseAll();
            }
        }

        #endregion
    }
}
