/*
 * Tears down a monitored process's collector session, reacts to collector state changes and builds
 * the file names a session writes. CleanupBeingAttached drives teardown: it forces the collector
 * to Detached, closes the client pipe through CloseCollectorSocket, calls DestroyCollectorSocket
 * to terminate the data provider and mark the session disposed, then deletes leftover files and
 * unregisters from Friends and the Connector. The communicator callbacks feed each collector state
 * into HandleCollectorStateChanged and SignalState, and reply to the collector through SendCommand
 * only for stopping states. Most properties wrap private fields; BaseFileName and
 * SaveToDiskFileNamePattern derive paths from Project, and setting Configuration writes both into
 * the project's first target process. Defining TRACE keeps the Trace.WriteLine calls compiled in,
 * since those methods are conditional on that symbol.
 */
#define TRACE
#pragma warning disable 1591

namespace ProcessMonitoring
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Net.NetworkInformation;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Pelreza.SpeedTrace.TraceAgent;
    using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
    using Pelreza.SpeedTrace.TraceAgent.Configuration;
    using Pelreza.SpeedTrace.Migration;
    using SpeedTraceCollector = Pelreza.SpeedTrace.TraceAgent.Collector;
    using TraceOutput = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

    public partial class CollectorSession : ISessionStateHandler, ICollectorHost
    {
        /// <summary>
        /// Runs teardown in a fixed order: dispose the attacher, note whether the collector was
        /// still active, clear attached state, close the pipe, force the Detached state, destroy
        /// the socket, release the monitor and delete leftovers. The stages after the pipe close
        /// each sit in their own try, so one failing stage does not stop the ones after it.
        /// </summary>
        private void CleanupBeingAttached()
        {
            // With no collector the null-conditional yields null, and the PID placeholder formats
            // as empty instead of throwing.
            Trace.WriteLine(String.Format("CleanupBeingAttached for PID:{0}", Collector?.ProcessId));
            if (this.attacher != null)
                this.attacher.Dispose();

            // Captured before the attached state is cleared and the pipe is closed, so the pause
            // below depends on the collector's state on entry.
            bool fwasCollecting = ((this.Collector != null) && (this.Collector.State != SpeedTraceCollector.TraceState.Detached));
            clearAttachedState();

            CloseCollectorSocket();

            if (fwasCollecting)
            {
                // A collector that had not yet detached gets a 100 ms pause after its pipe is
                // closed and before its state is forced below.
                System.Threading.Thread.Sleep(100);
            }

            if (this.Collector != null)
            {
                try
                {
                    // Only a collector not already Detached is forced. Both the State field and
                    // SetCollectorState are set, then HasStateChanged is polled so a pending
                    // change still reaches HandleCollectorStateChanged.
                    if (this.Collector.State != SpeedTraceCollector.TraceState.Detached)
                    {
                        // this is 'hustling' the collector into thinking it has been "gracefully" detached.
                        if (StopRecordTime == System.DateTime.MinValue)
                        {
                            StopRecordTime = System.DateTime.Now;
                        }
                        this.Collector.State = SpeedTraceCollector.TraceState.Detached;
                        Collector.SetCollectorState(SpeedTraceCollector.TraceState.Detached);
                        SpeedTraceCollector.TraceState ignoreState;
                        if (this.Collector.HasStateChanged(out ignoreState))
                        {
                            HandleCollectorStateChanged(ignoreState);
                        }
                    }
                }
                catch
                {
                    /* ignore */
                }
            }

            try
            {
                DestroyCollectorSocket();
            }
            catch
            {
            }

            try
            {
                // Monitor.Exit throws SynchronizationLockException when the calling thread does
                // not hold the lock on this object; the empty catch absorbs that.
                System.Threading.Monitor.Exit(this);
            }
            catch { }
            // handle potential empty files remaining behind (Client)
            try
            {
                // Leftovers are named from BaseFileName: <base>.bin and <base>.heap here, and
                // <base>.binf after the suffix is extended below.
                string p = BaseFileName + ".bin";
                string heapFilePath = BaseFileName + ".heap";
                try
                {
                    string binaryPath = System.IO.Path.Combine(SpeedTraceConfiguration.AppDir, @"cockpit\bin\");
                    // The .bin and .heap files are deleted only when File.Exists reports nothing
                    // at the cockpit bin path under AppDir.
                    if (!System.IO.File.Exists(binaryPath))
                    {
                        if (System.IO.File.Exists(p))
                            System.IO.File.Delete(p);
                        if (System.IO.File.Exists(heapFilePath))
                            System.IO.File.Delete(heapFilePath);
                    }
   
                    // Appending f turns the .bin path into .binf, which is deleted regardless of
                    // the cockpit check above.
                    p += "f";
                    if (System.IO.File.Exists(p))
                        System.IO.File.Delete(p);

                    // Remove the temp file if exists
                    var target = Project.TargetComputer[0].TargetProcess[0];
                    // Only the first target computer's first process decides this; for isolated or
                    // test-leak projects the temp file sits at OutputPath.bin rather than under
                    // BaseFileName.
                    if (IsIsolatedOrTestLeakProject(target))
                    {
                        p = OutputPath + ".bin";
                        DeleteTempFile(p);
                    }
                }
                catch
                {
                }

                // Removal locks the Friends collection itself, so it is serialised with other code
                // locking that collection; the Remove result is not used.
                if (Friends != null)
                {
                    lock (Friends)
                    {// should hold on to object until even last user is out of this object
                        var res = Friends.Remove(this);
                    }
                }
                // The Connector is told last, after the files and the Friends entry are gone.
                if (Connector != null)
                    Connector.DestroyConnectionTriggered(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method called by the client to send a command to server.
        /// </summary>
        public bool SendCommand(object iCommand, out object oRetObj, int waitTimeInMS)
        {
            // Delegates to the communicator's transport over its client socket; the return value
            // and oRetObj come straight from the transport, and waitTimeInMS is passed through
            // unchanged.
            return Communicator.Transport.SendCommand(Communicator.ClientSocket, iCommand, out oRetObj, waitTimeInMS);
        }

        /// <summary>
        /// This function when invoked will cause this Connection Object to
        /// not reference the heap shared memory object directly. This will
        /// then cause the resource to be destroyed on garbage collection
        /// when there are no other references to the heap shared memory
        /// object.
        /// </summary>
        public void ForgetHeap()
        {
            // A disabled hub leaves the shared memory untouched.
            if (ConnectorHub.IsDisabled)
                return;

            lock (this) // bc alloc could be in progress
            {
                // Destroying and then nulling under the lock makes a second call, or one racing
                // it, return here without destroying twice.
                if (this.sharedMemory == null)
                    return;
                sharedMemory.Destroy();
                sharedMemory = null;
            }
        }


        /// <summary>
        /// This function will close the client side of the collector
        /// process Socket Connection.
        /// </summary>
        private void CloseCollectorSocket()
        {
            try
            {
                // Clears Collector.ClientConnection after close and Dispose, so later calls,
                // DestroyCollectorSocket included, take the already-closed path. Any exception is
                // traced, not rethrown.
                PipeClient clientConnection = Collector == null ? null : Collector.ClientConnection;
                if (clientConnection == null)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("Client connection socket has already been closed for PID:{0}", Collector.ProcessId));
                    return;
                }
                Trace.WriteLine(StringLookup.Get(5009) + Collector.ClientConnection.m_Guid + StringLookup.Get(5056));
                // close receives a fixed four-byte array of 0xFF before the connection is
                // disposed.
                Collector.ClientConnection.close(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF });
                Trace.WriteLine(StringLookup.Get(5009) + Collector.ClientConnection.m_Guid + StringLookup.Get(5063));
                Collector.ClientConnection.Dispose();
                Collector.ClientConnection = null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Terminates the data provider, marks the session disposed, closes and disposes any
        /// remaining client pipe, then releases the shared heap through ForgetHeap.
        /// </summary>
        private void DestroyCollectorSocket()
        {
            if (dataProviderService != null)
            {
                // IDataProviderService can have cross appDomain reference
                try
                {
                    // Terminate failures are swallowed so a failing call cannot stop the rest of
                    // the teardown.
                    dataProviderService.Terminate();
                }
                catch
                {
                }
            }

            // WithCaller is switched on only around this one Exit call and reset right after.
            SharedTracer.WithCaller = true;
            SharedTracer.Exit("DestroyCollectorSocket");
            SharedTracer.WithCaller = false;

            // Set before the pipe is touched, so it holds even when the close below throws or the
            // method returns early.
            isDisposed = true;

            try
            {
                // allow client to clean up
                if (Collector != null && Collector.ClientConnection != null)
                {
                    Trace.WriteLine(StringLookup.Get(5009) + Collector.ClientConnection.m_Guid + StringLookup.Get(5056));
                    Collector.ClientConnection.close(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF });
                    Trace.WriteLine(StringLookup.Get(5009) + Collector.ClientConnection.m_Guid + StringLookup.Get(5063));
                    Collector.ClientConnection.Dispose();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("Client connection socket has already been closed for PID:{0}", Collector.ProcessId));
                    // Returning inside the try skips ForgetHeap, so with no open client connection
                    // the shared heap is left as it is; after CloseCollectorSocket has run, this
                    // is the branch taken.
                    return;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }

            // Reached only after an open client connection was closed, or after an attempt that
            // threw.
            ForgetHeap();
        }
        #region These are communicator callbacks;
        /// <summary>
        /// This function will handle the trace state event that occurs
        /// on the client side. 
        /// </summary>
        public void OnCollectorTraceStateHandler(string logString, SpeedTraceCollector.TraceState stateChange)
        {
            // Passes the collector's current State rather than stateChange, then reports that
            // state once more after setCollectorState has finished.
            CollectorSession connection = this;
            setCollectorState(connection.Collector.State, logString, stateChange);

            HandleCollectorStateChanged(ConvertToListener(connection.Collector.State));
        }

        public void setCollectorState(SpeedTraceCollector.TraceState collectorState, string logString, SpeedTraceCollector.TraceState stateChange)
        {
            CollectorSession connection = this;
            bool wasSuccessful = false;

            // The handler is notified first, before any log text is gathered, the state is
            // signalled or a reply is sent.
            HandleCollectorStateChanged(ConvertToListener(collectorState));

            if (collectorState == SpeedTraceCollector.TraceState.Instrumentation)
            {
                // In Instrumentation with no log text, the debug block is read with clearOutput
                // true and UInt32.MaxValue, and only the last string becomes the log text; with
                // three strings, Join over index 2, count 1 yields just the third.
                if (string.IsNullOrEmpty(logString))
                {
                    //logString if any, would be cleared when get status
                    //if there is data in logStore, we need to display it;
                    string[] debugStrings = new string[0];
                    bool clearOutput = true;
                    connection.Collector.GetDebugBlock(ref clearOutput, UInt32.MaxValue, ref debugStrings);
                    if (debugStrings.Length > 0)
                        logString = String.Join(System.Environment.NewLine, debugStrings, debugStrings.Length - 1, 1);
                }
            }

            SignalState(connection, collectorState, logString);

            // stopTime covers Stopped and FetchingHeap only; Detached joins them for the cleanup
            // below but not for the reply to the collector.
            bool stopTime = (collectorState == SpeedTraceCollector.TraceState.Stopped ||
                             collectorState == SpeedTraceCollector.TraceState.FetchingHeap);

            if (stopTime || collectorState == SpeedTraceCollector.TraceState.Detached)
            {
                var target = Project.TargetComputer[0].TargetProcess[0];
                // Only a managed target entering FetchingHeap has its OutputPath.bin temp file
                // removed; retryTimeout is reset in finally, so it is zero even when the removal
                // throws.
                if (IsManagedTarget(target) && collectorState == SpeedTraceCollector.TraceState.FetchingHeap)
                {
                    var path = OutputPath + ".bin";
                    try
                    {
                        RemoveTempFile(path);
                    }
                    finally
                    {
                        // Reset counter
                        retryTimeout = 0;
                    }
                }

                // Stopped ends the trace; Detached removes temp IPC files and stops tracing
                // through CleanupListenedState.
                if (collectorState == SpeedTraceCollector.TraceState.Stopped)
                {
                    connection.SignalTraceEnd();
                }
                if (collectorState == SpeedTraceCollector.TraceState.Detached)
                {
                    CleanupListenedState();
                }
            }

            // Every state other than Stopped and FetchingHeap, Detached included, returns here
            // without a reply; on Recording an existing attacher is resumed and then reset.
            if (!stopTime) // too volatile down this branch
            {
                if (collectorState == SpeedTraceCollector.TraceState.Recording &&
                    this.attacher != null)
                {
                    this.attacher.Resume();
                    this.attacher.Reset();
                }
                return; // don't send back to collector
            }

            try
            {

                object dontcarecontext;
                // MaxPendingEvents is passed as the wait time in milliseconds; a thrown exception
                // is swallowed and leaves wasSuccessful false.
                wasSuccessful = connection.SendCommand(Msg.s_CollectorTraceStateStopped, out dontcarecontext, MaxPendingEvents);
            }
            catch (Exception)
            {
            }
            // An end-trace message is signalled either way; a failed or thrown send gets a
            // looked-up prefix and a (timeout/noread) suffix on it.
            if (wasSuccessful)
            {
                SignalEndTraceMessageArrived(Msg.s_CollectorTraceStateStopped);
            }
            else // we're getting some false positives
            {
                SignalEndTraceMessageArrived((StringLookup.Get(5151) + Msg.s_CollectorTraceStateStopped + "(timeout/noread)"));
            }
        }

        private void CleanupListenedState()
        {
            // Temp file cleanup runs before tracing is stopped.
            CleanupListenedStateTempIpcFile();
            StopTracing();
        }

        /// <summary>
        /// Walks a numbered file series starting at OutputPath.bin, or OutputPath.temp.bin for
        /// isolated or test-leak projects, deleting files of zero length. The character at index 19
        /// of the file name is read as the series index; each pass increments it and writes it back
        /// at that position, and the walk ends at the first name that does not exist. Any failure,
        /// including a non-digit at that position, is swallowed by the outer catch.
        /// </summary>
        private void CleanupListenedStateTempIpcFile()
        {
            // Best guess cleanup.
            try
            {
                string bindir = OutputPath;
                string file = bindir + ".bin";
                var target = Project.TargetComputer[0].TargetProcess[0];
                bool isIsolatedMode = IsIsolatedOrTestLeakProject(target);
                if (isIsolatedMode)
                {
                    file = bindir + ".temp.bin";
                }
                string fileName = Path.GetFileName(file);
                string directory = SessionHelper.GetDirectoryName(file);
                // The length check is made on the full path, while Substring below works on the
                // file name alone; a short name makes Substring throw into the outer catch.
                if (file.Length < 20)
                    return;

                string idxString = fileName.Substring(19, 1);
                int fileIndex = Convert.ToInt32(idxString);
                while (File.Exists(file))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        if (fi.Length == 0)
                        { // shame shame. This is inefficient.
                            System.IO.File.Delete(file);
                            // For the first file of the series only, OutputPath itself is also
                            // passed to File.Delete.
                            if (fileIndex == 0)
                            {
                                if (fi.Exists)
                                    System.IO.File.Delete(bindir);
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The next name is built even when the step above failed, so one undeletable
                    // file does not end the walk.
                    string nextFileName = "";
                    fileIndex++;
                    nextFileName = fileName.Remove(19, 1);
                    nextFileName = nextFileName.Insert(19, fileIndex.ToString());
                    file = Path.Combine(directory, nextFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles a stop request on channel c. With a collector it acknowledges c; if the
        /// collector is neither Stopped nor Detached it takes a non-blocking lock on the OutputPath
        /// string, aborts any dispatch in progress and polls for Stopped, then stops tracing and
        /// reports TransitionFetching. Without a collector the Connector drops the session.
        /// </summary>
        public void RecordStartStop(ChannelDefinitions.MessageChannel c)
        {
            CollectorSession tmpcollInfo = this;
            if (tmpcollInfo.Collector != null)
            {
                try
                {
                    c.SignalOperationComplete(new UDP_Ack());
                }
                catch
                {
                }
                bool shut = ((tmpcollInfo.Collector.State == SpeedTraceCollector.TraceState.Stopped) ||
                    (tmpcollInfo.Collector.State == SpeedTraceCollector.TraceState.Detached));
                string socket_tag = tmpcollInfo.OutputPath;
                if (!shut)
                {
                    Trace.WriteLine(String.Format("StopRecording: procId {0} Stop Request recvd in Main...", tmpcollInfo.Collector.ProcessId));

                    // TryEnter returns false at once when another thread holds the lock on this
                    // same string object, and the request is rejected with a log line.
                    if (!Monitor.TryEnter(socket_tag))
                    {
                        Log("SpeedTraceConnection.RecordStartStop RejectCollectorRecord.");
                        return; // Couldn't enter tunnel so reject another collector process
                    }

                    // in case this was in a command
                    bool droppedCmdAltogether = tmpcollInfo.DispatchAbortNow();

                    SpeedTraceCollector.TraceState finalstate;

                    // Polls at most 20 times at 100 ms, about two seconds, and moves on even if
                    // Stopped never arrives.
                    for (int i = 0; i < 20; i++)
                    {
                        if (tmpcollInfo.Collector.State == SpeedTraceCollector.TraceState.Stopped)
                        {
                            shut = true;
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                    Trace.WriteLine(String.Format("StopRecording: procId {0} Stop Request processed...", tmpcollInfo.Collector.ProcessId));
                    // Any state change seen after the wait is passed on, whether or not Stopped
                    // was reached.
                    if (Collector.HasStateChanged(out finalstate))
                    {
                        HandleCollectorStateChanged(finalstate);
                    }

                }
                Trace.WriteLine(String.Format("StopRecording: procId {0} Download stop request...", tmpcollInfo.Collector.ProcessId));
                tmpcollInfo.StopTracing();
                // The calling thread's priority is set back to Normal in both branches.
                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Normal;
                HandleCollectorStateChanged(Msg.EnumState.TransitionFetching);
            }
            else
            {
                Connector.DestroyConnectionTriggered(tmpcollInfo);
                // A session with a recorded attach time is acknowledged; one never attached, with
                // AttachTime still MinValue, has its client socket closed instead.
                if (AttachTime != DateTime.MinValue)
                    c.SignalOperationComplete(new UDP_Ack());
                else if (c.ClientSocket != null)
                    c.ClientSocket.Close();
                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Normal;
            }
        }

        #endregion

        // ---------- properties   
        public ConnectorHub.CollectorSource CollectorSource
        {
            // Write-only; each set builds a new collector from the source and replaces any current
            // one.
            set { Collector = new SpeedTraceCollector(value); }
        }
        /// <summary>
        /// CpuTime, IdleTime, ArrivalTime and VirtualMemory are plain wrappers over cpuUsageStart,
        /// cpuUsageEnd, lastCheckTime and sessionTicks.
        /// </summary>
        public double CpuTime
        {
            get { return cpuUsageStart; }
            set
            {
                cpuUsageStart = value;
            }
        }
        public double IdleTime
        {
            get { return cpuUsageEnd; }
            set { cpuUsageEnd = value; }
        }
        public System.DateTime ArrivalTime
        {
            get { return lastCheckTime; }
            set { lastCheckTime = value; }
        }

        public long VirtualMemory
        {
            get { return sessionTicks; }
            set { sessionTicks = value; }
        }

        public SpeedTraceCollector Collector
        {
            get { return collector; }
            set { collector = value; }
        }
        public ChannelDefinitions.MessageChannel Communicator
        {
            get { return sessionState; }
            set { sessionState = value; }
        }
        public EndPoint RemoteEndPoint
        {
            get
            {
                if (Communicator.ClientSocket.Connected)
                {
                    try
                    {
                        return Communicator.ClientSocket.RemoteEndPoint;
                    }
                    catch
                    {
                    }
                }
                // Falls back to IPAddress.Any with port 0 when the socket is not connected or
                // reading its endpoint throws.
                return new IPEndPoint(IPAddress.Any, 0);
            }
        }
        public long GetProcId()
        {
            // Returns sequenceId, not a value read from the collector.
            return sequenceId;
        }
        public DateTime ActivateTime
        {
            get { return lastAccess; }
            set { lastAccess = value; }
        }

        /// <summary>
        /// AttachTime stays DateTime.MinValue until set; RecordStartStop and
        /// SaveToDiskFileNamePattern treat MinValue as never attached.
        /// </summary>
        public DateTime AttachTime
        {
            get { return attachStart; }
            set { attachStart = value; }
        }
        public DateTime StartRecordTime
        {
            get { return stopTime; }
            set { stopTime = value; }
        }
        public DateTime StopRecordTime
        {
            get { return detachTime; }
            set { detachTime = value; }
        }



        /// <summary>Decouples getting path from details relevant to attached or new</summary>
        public String BaseFileName
        {
            // Prefers the test automation output name. Otherwise it joins the trace buffer's
            // storage directory, or OutputDir when that directory is disabled, with ActivateTime
            // as yyMMdd_HHmmss_, then @, the project name without extension, @ and the process id.
            // A project App.xml and process 42 give <time>@App@42; without a collector, or if
            // reading the id throws, the hash code replaces the id.
            get
            {
                TraceOutput.Project pprj = Project;
                
                // try to use our filename from the new integration settings
                string custom_path = BuildPathUsingIntegrationSettings(pprj);
                if (!String.IsNullOrEmpty(custom_path))
                    return custom_path;

                // otherwise, fall back to old default naming scheme
                TraceOutput.ProjectTargetComputerTargetProcessTraceBuffer traceBufferObj = pprj.TargetComputer[0].TargetProcess[0].TraceBuffer;
                string place = traceBufferObj.OutputStorageDirectory;
                if (!traceBufferObj.OutputStorageDirectoryEnabled)
                {
                    place = SpeedTraceConfiguration.OutputDir;
                }
                string fname = System.IO.Path.GetFileNameWithoutExtension(Project.Name);

                string end = ActivateTime.ToString(@"yyMMdd_HHmmss_") + "@";
                end += fname;
                if (Collector != null)
                {
                    try
                    {
                        end += "@" + Collector.ProcessId.ToString();
                    }
                    catch
                    {
                        end += "@" + GetHashCode().ToString();
                    }
                }
                else
                {
                    end += "@" + GetHashCode().ToString();
                }
                return System.IO.Path.Combine(place, end);
                
            }
        }



        /// <summary>
        /// Returns the output file name from the test automation settings of the project, if any.
        /// </summary>
        private string BuildPathUsingIntegrationSettings(TraceOutput.Project project)
        {
            // Only the first target computer's first process is read; a missing TestAutomation
            // section gives null, and callers also fall back on an empty name because they test
            // IsNullOrEmpty.
            TraceOutput.ProjectTargetComputerTargetProcessAdvancedTestAutomation integrationSettings = project.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation;

            if (integrationSettings != null)
                return integrationSettings.OutputFileName;

            return null;
        }



        public string SequenceNumberFormat
        {
            get
            {
                // Backed by defaultSessionName and substituted for the <Seq> token when the trace
                // file name is built.
                return defaultSessionName;
            }
            set
            {
                defaultSessionName = value;
            }
        }
        
        /// <summary>
        /// Builds the trace file name from the configured trace file format.
        /// </summary>
        public string SaveToDiskFileNamePattern
        {
            // Fills the configured TraceFileFormat tokens and places the result under the test
            // session folder. With format <Name>_<Seq>, project Demo.cfg and SequenceNumberFormat
            // 3, the result is Demo_3.jtr in that folder; a test automation name is returned
            // unchanged instead.
            get
            {
                TraceOutput.Project pprj = Project;

                // try to use our filename from the new integration settings
                string custom_path = BuildPathUsingIntegrationSettings(pprj);
                if (!String.IsNullOrEmpty(custom_path))
                    return custom_path;
                
                string basepath = ConnectorHub.GetTestSessionName(pprj);
                string uncompressed = SpeedTraceConfiguration.TraceFileFormat;

                string startTime = ActivateTime.ToString(@"yyMMdd_HHmmss_");
                string attachTime = AttachTime.ToString(@"yyMMdd_HHmmss_");

                String format = SequenceNumberFormat;

                string the_filename = System.IO.Path.GetFileNameWithoutExtension(pprj.Name);
                String proc_name = ""; String proc_id = "";
                if (Collector != null)
                {
                    proc_name = Collector.ProcessName;
                    proc_id = Collector.ProcessId.ToString();
                }

                // <Time> takes ActivateTime, not AttachTime; <P.Name> and <P.ID> become empty when
                // there is no collector.
                string result =
                    uncompressed.
                    Replace("<Time>", startTime).
                    Replace("<Seq>", format).
                    Replace("<Name>", the_filename).
                    Replace("<P.Name>", proc_name).
                    Replace("<P.ID>", proc_id);

                // Without an attach time, the "<AttachTime>" token is removed from the name.
                if (AttachTime != DateTime.MinValue)
                {
                    result =
                    result.Replace("<AttachTime>", attachTime);
                }
                else
                {
                    result = result.Replace("<AttachTime>", "");
                }

                // The .jtr extension is appended after every token is replaced, so each name built
                // from the format ends in .jtr.
                result += ".jtr";
                return System.IO.Path.Combine(basepath, result);
             }
        }




        public ConfigurationXPT Configuration
        {
            get { return configuration; }
            set
            {
                // The field is stored before anything else because Project reads Configuration; a
                // null value is stored and nothing more happens.
                configuration = value;
                if (configuration == null)
                    return;

                TraceOutput.Project project = Project;
                TraceOutput.ProjectTargetComputerTargetProcess target =
                    project.TargetComputer[0].TargetProcess[0];

                // AutoSaveFileName therefore ends in .jtr.bin, and ExtraLines is overwritten with
                // a single TRACEFILE entry pointing at BaseFileName.
                target.TraceBuffer.AutoSaveFileName = SaveToDiskFileNamePattern + ".bin";
                target.ExtraLines.lines = "TRACEFILE=" + BaseFileName;
            }
        }
        public TraceOutput.Project Project
        {
            get
            {
                // Requires Configuration to be set; there is no null check here.
                return Configuration.Project;
            }
        }

        public double CurrentMetric
        {
            get
            {
                // Keyed by CurrentProcessId, which is recomputed on each access; a key with no
                // entry reads as 0.0.
                if (!cpuHistory.ContainsKey(CurrentProcessId))
                    return 0.0;
                else
                    return cpuHistory[CurrentProcessId];
            }
            set
            {
                cpuHistory[CurrentProcessId] = value;
            }
        }
        public int CurrentProcessId
        {
            get
            {
                // With no OutputPath, or when reading received data throws, the value falls back
                // to the checkpoint count; otherwise the received total is also stored in
                // pollCount.
                if (OutputPath == null)
                    return IncrementCheckpointCountOnFetchBatchComplete();
                
                try
                {
                    pollCount = GetTotalReceivedData(OutputPath);
                    return pollCount;
                }
                catch
                {
                    // ignored
                }
                return IncrementCheckpointCountOnFetchBatchComplete();
            }
            set
            {
                pollCount = value;
            }
        }
        private int IncrementCheckpointCountOnFetchBatchComplete()
        {
            // Returns pollCount minus one when the first process's start trigger is not armed
            // immediately and pollCount is positive, otherwise pollCount as is; pollCount 5 with
            // non-immediate arming gives 4, and pollCount itself is not changed.
            bool notFromScenario = !Project.TargetComputer[0].TargetProcess[0].Trigger.Start.Arming.Immediate;
            if (notFromScenario && pollCount > 0)
            {
                return pollCount - 1; // don't count subsequent polling messages
            }
            return pollCount;

        }

    }
}
