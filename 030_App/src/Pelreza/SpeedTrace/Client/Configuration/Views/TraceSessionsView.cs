/*
 * Shows a dockable, filterable list of the processes being traced for each active project, and
 * drives their trace sessions. ViewManager events call AddTraceSession, which starts one worker
 * thread per project. That thread creates a TraceSession, registers it in two maps guarded by a
 * lock on _traceSession2ProjectNode, and passes each saved trace output to
 * TraceOutputReceivedEvent. A separate refresh thread wakes every _refreshRate milliseconds, or
 * when _timer is signalled, and rebuilds _dataCache from every session. It then invokes a tree
 * update, and the tree reads its rows and cells from _dataCache. Collector callbacks turn
 * TraceState changes into EventType notifications and unregister sessions that disconnect or
 * detach. OnClosing sets isShuttingDown and signals _timer so both kinds of loop end.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using App.Options;

using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.CallbackAPI.PreliminaryTestCS;
using Pelreza.SpeedTrace.Client.Configuration.Views.DialogViews;
using Pelreza.SpeedTrace.Common;
using Pelreza.SpeedTrace.Recording;

using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
  public class TraceSessionsView : DockContent
  {
    #region Variables

    /// <summary>
    /// Runs _refreshTimer_Tick. It is started in the constructor and its loop ends only after
    /// OnClosing sets isShuttingDown.
    /// </summary>
    private Thread _refreshTimer;
    /// <summary>
    /// Milliseconds the refresh thread waits between polls. It starts at 1000 and is replaced by
    /// the parsed combo selection; a new value takes effect at the next wait.
    /// </summary>
    private int    _refreshRate = 1000;
    /// <summary>
    /// Set only by OnClosing; the refresh loop and every session worker loop check it to exit.
    /// </summary>
    private bool   isShuttingDown;

    /// <summary>
    /// Project GUID to its TraceSession, kept in step with the reverse map below. Writers take the
    /// lock on _traceSession2ProjectNode for both maps.
    /// </summary>
    private readonly Dictionary<Guid,              TraceSession> _project2TraceSession     = new Dictionary<Guid, TraceSession>();
    /// <summary>
    /// TraceSession to its project node. This instance is also the lock object for both session
    /// maps.
    /// </summary>
    private readonly Dictionary<TraceSession, ProjectNode>       _traceSession2ProjectNode = new Dictionary<TraceSession, ProjectNode>();

    /// <summary>
    /// Created signalled, so the first refresh runs as soon as the thread starts. Set() wakes the
    /// refresh thread early after each collector event, and on closing.
    /// </summary>
    private AutoResetEvent                       _timer = new AutoResetEvent(true);
    /// <summary>
    /// Rows for the tree, replaced as a whole list by the refresh thread. Readers lock the list
    /// instance they hold, and it is null until the first refresh finishes.
    /// </summary>
    private List<SingleSessionInfo>              _dataCache;
    /// <summary>
    /// Time the filter was last applied, used to throttle filtering while typing to one apply per
    /// 250 ms.
    /// </summary>
    private DateTime                             myLastUpdate = DateTime.Now;
    /// <summary>
    /// Lower-cased filter text wrapped in '!' marks, e.g. typing " W3WP " gives "!w3wp!". The
    /// initial "!" corresponds to no text typed.
    /// </summary>
    private string _filter = "!";

    #endregion

    #region Constructor

    /// <summary>
    /// The designer controls must exist before the tree and combo handlers are wired. The refresh
    /// thread starts before any project is activated, so it first publishes an empty list.
    /// </summary>
    public TraceSessionsView()
    {
      InitializeComponent();


      this.myTree.Dock = DockStyle.Fill;
      myTree.GetChildren +=myTree_GetChildren;
      myTree.GetCellData +=myTree_GetCellData;
      // The root row is hidden, so the level-1 children supplied by myTree_GetChildren appear as a
      // flat list.
      this.myTree.ShowRootRow = false;

      this.myTree.ContextMenuStrip = contextMenuStripSingleSession;

      refreshRate.Text = _refreshRate.ToString();
      // Three combo events reparse the selection, so the rate changes however the user picks a
      // value.
      refreshRate.TextChanged          +=refreshRate_TextChanged;
      refreshRate.Validated            +=refreshRate_TextChanged;
      refreshRate.SelectedIndexChanged +=refreshRate_TextChanged;

      // Because _timer starts signalled, the first refresh runs at once and _dataCache becomes
      // non-null shortly after construction.
      _refreshTimer = new Thread(_refreshTimer_Tick);
      _refreshTimer.Start();

      // Maps ViewManager notifications to session actions: opening activates a project, saving
      // deactivates it, refresh and clear start or stop recording on all sessions, and the rest
      // forward messages, modification flags and counter requests.
      ViewManager.Opened          +=PropertyPagesManager_PPV_ActivateProject;
      ViewManager.Saved           +=PropertyPagesManager_PPV_DeactivateProject;
      ViewManager.Refreshed       +=PropertyPagesManager_PPV_StartRecording;
      ViewManager.Cleared         +=PropertyPagesManager_PPV_StopRecording;
      ViewManager.ViewChanged     +=PropertyPagesManager_PPV_MessageThrown;
      ViewManager.ProjectChanged  +=PropertyPagesManager_PPV_WasModified;
      ViewManager.SampleRequested +=PropertyPagesManager_PPV_GetTraceSessionCounter;

      this.Init();
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised through NotifyTraceSessionEvent with current counters. It can fire on worker threads,
    /// on the refresh thread, or on the UI thread.
    /// </summary>
    public event TraceEventHandler2   TraceSessionEvent;
    /// <summary>
    /// Raised on a project's worker thread once for each trace output that session returns.
    /// </summary>
    public event TraceOutputHandler   TraceOutputReceivedEvent;
    public event SessionCountHandler  GetTraceSessionCounter;

    #endregion

    #region Events Handling

    /// <summary>
    /// Lets the view dock on any side. HideOnClose makes closing the pane hide it rather than
    /// dispose it.
    /// </summary>
    private void Init()
    {
      this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
      this.HideOnClose = true;
    }

    private void PropertyPagesManager_PPV_WasModified(IProjectDockContent sender, bool wasModified)
    {
      MainForm.WorkspaceExplorerView.OnProjectModified(sender.SelectedNode, sender.ActiveProject, wasModified);
    }
    /// <summary>
    /// Picks the severity from the category text: "Validate Project" becomes info, "Project
    /// Validation" becomes a warning, and any other category becomes an error.
    /// </summary>
    private void PropertyPagesManager_PPV_MessageThrown(IProjectDockContent sender, ProjectNode projectNode, string category, string msg)
    {
      if (category == "Validate Project")
      {
        MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Info,    projectNode, null, msg);
          return;
        }
        if (category == "Project Validation")
        {
        MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Warning, projectNode, null, msg);
          return;
        }
      MainForm.MessageView.AddEvent(category, EventType.E_ProjectConfiguration_Error, projectNode, null, msg);
    }

    private void PropertyPagesManager_PPV_StopRecording(IProjectDockContent sender, ProjectNode projectNode)
    {
      StopRecording();
    }
    private void PropertyPagesManager_PPV_StartRecording(IProjectDockContent sender, ProjectNode projectNode)
    {
      StartRecording();
    }

    /// <summary>
    /// RemoveTraceSession throws ArgumentException when the project has no registered session. The
    /// node is still marked inactive before the exception is rethrown to the caller.
    /// </summary>
    private void PropertyPagesManager_PPV_DeactivateProject(IProjectDockContent sender, ProjectNode projectNode)
    {
      try
      {
      RemoveTraceSession(projectNode);
      }
      catch (ArgumentException)
      {
        projectNode.IsActive = false;
        throw;
      }
    }

    private void PropertyPagesManager_PPV_ActivateProject(IProjectDockContent sender, ProjectNode projectNode)
    {
      AddTraceSession(projectNode);
    }
    /// <summary>
    /// getSessionCounter stores the stopped count in RetryCount and the started count in
    /// TimeoutSeconds, and this reads them back in that same pairing.
    /// </summary>
    private void PropertyPagesManager_PPV_GetTraceSessionCounter(Guid projectGuid, ref int StoppedSingleSessions, ref int StartedSingleSessions)
    {
      var counter                 = getSessionCounter(projectGuid);
      StoppedSingleSessions = counter.RetryCount;
      StartedSingleSessions = counter.TimeoutSeconds;
    }

    #endregion

    #region Refresh Handling

    /// <summary>
    /// Parses the selected item's text as an integer number of milliseconds; the refresh loop reads
    /// the new value at its next wait.
    /// </summary>
    private void refreshRate_TextChanged(object sender, EventArgs e)
    {
      _refreshRate = int.Parse(refreshRate.SelectedItem.ToString());
    }

    /// <summary>
    /// Wakes the refresh thread immediately. The collector callback also posts this method through
    /// BeginInvoke so each state change triggers a refresh.
    /// </summary>
    private void refreshRate_Validated(object sender, EventArgs e)
    {
      int tempRefreshRate = int.Parse(refreshRate.SelectedItem.ToString());
      _timer.Set();
    }

    #endregion

    #region Trace Session State Handling

    /// <summary>
    /// When at least one session already exists, another one is added only if the license check
    /// passes. Activation then continues on a worker thread, so the session maps may not contain
    /// the new session yet when this returns.
    /// </summary>
    public void AddTraceSession(ProjectNode node)
    {
      if (_traceSession2ProjectNode.Count > 0)
      {
        if (!checkRightsForMultipleProcesses(node))
        {
          return;
        }
      }

      getTargetMachine(node);
      var project = ViewManager.GetOrLoadView(node);
      // For projects flagged IsActive2, the view is shown if disabled, refreshed if it cannot
      // start, and validated. A failed validation ends activation silently, before any action is
      // logged or a thread is started.
      if (project.IsActive2)
      {
        if (!project.IsEnabled)
        {
          var projectItems = ViewManager.ShowView(node, this.DockPanel);
        }

        if (!project.CanStart)
        {
          project.Refresh();
        }

        try
        {
          if (!project.Validate())
          {
            throw new ArgumentException();
          }
        }
        catch (ArgumentException)
        {
          return;
        }
      }

      MainForm.MessageView.AddAction(ActionType.A_Activate_Project, node, null, null);
      new Thread(workerThreadTraceSession) { Name = "TraceSession " + node.ProjectName }.Start(node);
      // Rows shown in the tree come from myTree_GetChildren, which reads _dataCache rather than
      // this dictionary's entries.
      myTree.DataSource = _traceSession2ProjectNode;
    }

    /// <summary>
    /// Logs an E_NoLicenseRights event and returns false when the license check fails.
    /// myTree_GetChildren calls it with a null node.
    /// </summary>
    private bool checkRightsForMultipleProcesses(ProjectNode node)
    {
      if (!MainForm.Instance.CheckLicense())
      {
        MainForm.MessageView.AddEvent("TraceSessionsView", EventType.E_NoLicenseRights, node, null, "Multiple processes should be handled!!");
        return false;
      }
      return true;
    }
      


    /// <summary>
    /// Entry point of the per-project thread; the argument is the ProjectNode passed to Start.
    /// </summary>
    private void workerThreadTraceSession(object project)
    {
      ProjectNode projectNode = project as ProjectNode;

      try
      {
        string                 commonPrefix     = Path.GetFileNameWithoutExtension(projectNode.FullPath);
        string                 commonPostfix    = "2nd";
        // Makes the session name unique per activation, e.g. a project file "Demo.proj" gives
        // "Demo2nd" followed by the current tick count.
        string                 traceSessionName = commonPrefix + commonPostfix + DateTime.Now.Ticks;
        string                 currentMachine   = getTargetMachine(projectNode);
        TraceSession traceSession     = null;
        string                 connectProblem   = null;
        Project                currentTraceProject;

        try
        {
          currentTraceProject = ViewManager.GetOrLoadView(projectNode).ActiveProject;
          currentTraceProject.Name = projectNode.FullPath;
          traceSession = new TraceSession(currentTraceProject, traceSessionName, null, currentMachine, newSession_CollectorEventOccurred);
        }
        catch (Exception ex)
        {
          connectProblem = ex.Message ?? "";
          NotifyTraceSessionEvent(projectNode, null, TraceState.NotConnected, EventType.E_Project_Activation_Failure, connectProblem);
          return;
        }

        // Both maps are updated under one lock so the refresh thread and removal code never see
        // only one of the two entries.
        lock (_traceSession2ProjectNode)
        {
          _traceSession2ProjectNode[traceSession] = projectNode;
          _project2TraceSession[projectNode.ProjectGuid] = traceSession;
        }

        projectNode.IsActive = true;
        
        TraceState state = TraceState.AttachedInitialized;
        connectProblem = null;
        NotifyTraceSessionEvent(projectNode, null, state, EventType.E_Project_Activated, connectProblem);

        string website = "";
        // For IIS start commands that yield a website, the user is told first, and after five
        // seconds the website is opened through the shell.
        if (isIISProject(currentTraceProject, ref website) && website.Length > 0)
        {
          connectProblem = "Starting IIS Client \nin few moments open Internet Explorer and browse the website for profiling.\nOpen the Website http://localhost/";
          NotifyTraceSessionEvent(projectNode, null, TraceState.AttachedInitialized, EventType.E_ProjectConfiguration_Info, connectProblem);
          Thread.Sleep(5000);

          Process.Start(website);
        }

        // Ends on shutdown or once the session is disposed, for example by removeTraceSessionCore.
        while (!isShuttingDown)
        {
          if (traceSession.IsDisposed)
            break;

          // The one-second timeout bounds how long shutdown or disposal go unnoticed when no trace
          // file is saved.
          if (traceSession.WaitForAnyTraceFileSaved(1000))
          {
            List<TraceOutput> traceOutputs = traceSession.GetTraceOutputs();

            // Drains outputs until GetTraceOutputs returns an empty list, so outputs saved during
            // delivery are also handled. An exception from one handler is reported and does not
            // stop the remaining outputs.
            do
            {
              foreach (var traceOutput in traceOutputs)
              {
                try
                {
                  if (TraceOutputReceivedEvent != null)
                  {
                    TraceOutputReceivedEvent(projectNode, traceOutput, null);
                  }
                }
                catch (Exception ex)
                {
                  NotifyTraceSessionEventException(projectNode, null, ex);
                }
              }

              traceOutputs = traceSession.GetTraceOutputs();
            }
            while (traceOutputs.Count != 0);
          }
        }
      }
      catch (Exception ex)
      {
        NotifyTraceSessionEventException(projectNode, null, ex);
      }
    }

    /// <summary>
    /// Treats a project as IIS-hosted when its first target process's start location is wrapped in
    /// angle brackets and contains "iis" in any case. The website is taken from the first
    /// double-quoted part of the arguments, e.g. arguments x "Pool1 site1" with pool filter "Pool1"
    /// give "site1". It returns true even when no quoted part exists, and the caller then checks
    /// the website length.
    /// </summary>
    private static bool isIISProject(Project traceProject, ref string website)
    {
      if (traceProject == null)
        return false;

      ProjectTargetComputerTargetProcess currentTargetProcess = traceProject.TargetComputer[0].TargetProcess[0];
      string sl = currentTargetProcess.StartCommand.Location;
      if (!sl.StartsWith("<") || !sl.EndsWith(">"))
        return false;
      string isl = sl.ToLower();
      if (!isl.Contains("iis"))
        return false;

      string[] parts = currentTargetProcess.StartCommand.Arguments.Split(new char[] { '"' });
      // Splitting on '"' gives at least two parts only when the arguments contain a quote, and
      // parts[1] is then the text after the first quote.
      if (parts.Length > 0 && parts.Length > 1)
      {
        website = parts[1];

        // remove application pool
        if (!String.IsNullOrEmpty(currentTargetProcess.ApplicationPoolFilter))
        {
          website = website.Replace(currentTargetProcess.ApplicationPoolFilter, "").TrimStart(' ');
        }
      }
      return true;
    }

    /// <summary>
    /// Returns the name of the first target computer of the project's active configuration.
    /// </summary>
    private string getTargetMachine(ProjectNode projectNode)
    {
      string fullPath = projectNode.FullPath;
      return ViewManager.GetOrLoadView(projectNode).ActiveProject.TargetComputer[0].Name;
    }


   

    /// <summary>
    /// Collector callback for one single session. It finds the owning project node, turns the state
    /// into an event, and unregisters the session when it disconnects or detaches.
    /// </summary>
    private void newSession_CollectorEventOccurred(object sender, TraceState e, string message)
    {
      SingleTraceSession session        = sender as SingleTraceSession;
      ProjectNode        projectNode = null;
      // This lookup takes the map's lock, because the map may be changed at the same
      // time by worker or removal code.
      lock (_traceSession2ProjectNode)
      {
        if (_traceSession2ProjectNode.ContainsKey(session.TraceSession))
        {
          projectNode = _traceSession2ProjectNode[session.TraceSession];
        }
      }

      if (e == TraceState.NotConnected)
      {
        if (session != null && session.TargetMachine == null)
        {
          session.TargetMachine = session.TraceSession.MachineName;
        }
        // With no registered node, the project GUID is read from the message after "Project " up
        // to a space, ';' or '.'. E.g. in "Lost Project X; retry", where X is the GUID text, i=5,
        // the search starts at 13, ';' is at 14, and the length is 14-5-8=1. A match at index 0 is
        // not parsed.
        if (projectNode == null)
        {
          string startWith = "Project ";
          int i = message.IndexOf(startWith);
          if (i > 0)
          {
            string guidString;
            int index = message.IndexOfAny(new char[] { ' ', ';', '.' }, i + startWith.Length);
            if (index > 0)
            {
              int lenght = index - i - startWith.Length;
              guidString = message.Substring(i + startWith.Length, lenght);
            }
            else
              guidString = message.Substring(i + startWith.Length);

            Guid guid = new Guid(guidString);
            MainForm.WorkspaceExplorerView.ShowError(guid, message);
          }
        }


        NotifyTraceSessionEvent(projectNode, session, e, EventType.E_TraceAgent_TargetMachine_Error, message);
        removeTraceSession(session, projectNode);
      }
      else
      {
        // States not listed keep E_Update, and IISCycle and Recording both report as recording.
        EventType evType = EventType.E_Update;

        switch (e)
        {
          case TraceState.Attached:
            evType = EventType.E_Process_Attached;
            break;
          case TraceState.Detach:
            evType = EventType.E_Process_Detached;
            break;
          case TraceState.Instrumentation:
            evType = EventType.E_Module_Instrumentation;
            break;

          case TraceState.IISCycle:
            evType = EventType.E_Trace_Recording;
            break;
          case TraceState.Recording:
            evType = EventType.E_Trace_Recording;
            break;
          case TraceState.Stopped:
            evType = EventType.E_Trace_Stopped;
            break;
          case TraceState.WaitingForIIS:
            evType = EventType.E_Trace_Waiting;
            break;
        }

        // On Detach the session is unregistered before listeners are notified.
        if (e == TraceState.Detach)
          removeTraceSession(session, projectNode);

        NotifyTraceSessionEvent(projectNode, session, e, evType, message);
      }

      // Posts refreshRate_Validated to the UI thread, which signals _timer so the tree refreshes
      // now rather than after up to _refreshRate milliseconds.
      BeginInvoke(new EventHandler(refreshRate_Validated), sender, null);
    }

    /// <summary>
    /// Unregisters a session only when it has no single sessions left and its job queue is empty;
    /// otherwise the maps keep it. After removal, the project node is marked inactive.
    /// </summary>
    private void removeTraceSession(SingleTraceSession session, ProjectNode projectNode)
    {
      if (session.TraceSession.SingleTraceSessions.Count > 0)
      {
        return;
      }

      if (session.TraceSession.JobQueueCount > 0)
      {
        return;
      }


      bool jobsStillPending = false;

      lock (_traceSession2ProjectNode)
      {
        _traceSession2ProjectNode.Remove(session.TraceSession);
        if (projectNode != null && !jobsStillPending)
        {
          var b = _project2TraceSession.Remove(projectNode.ProjectGuid);
        }
      }

      deactivateProjectNode(projectNode);
    }

    /// <summary>
    /// Marks the node inactive. A null node does nothing, and any exception here is swallowed so
    /// callers continue.
    /// </summary>
    private static void deactivateProjectNode(ProjectNode projectNode)
    {
      try
      {
        if (projectNode == null)
        {
          return;
        }
        if (projectNode.TraceProject == null)
        {
          projectNode.IsActive = false;
          return;
        }

        var targetProcess = projectNode.TraceProject.TargetComputer[0].TargetProcess[0];

        projectNode.IsActive = false;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Counts one project's rows in _dataCache, matched by the session name.
    /// Attached-and-instrumented and saved rows count as stopped; recording, waiting, ready and
    /// not-connected rows count as started. An unknown GUID returns zero counts.
    /// </summary>
    private ClientCounters getSessionCounter(Guid projectGuid)
    {
      var counter = new ClientCounters();

      if (!_project2TraceSession.ContainsKey(projectGuid))
        return counter;

      TraceSession session = _project2TraceSession[projectGuid];

      int stoppedSessions = 0;
      int startedSessions = 0;
      lock (_dataCache)
      {
        foreach (SingleSessionInfo info in _dataCache)
        {
          if (info.TraceSession.SessionName != session.SessionName)
            continue;

          switch (info.TraceState)
          {
            case "Attached & Instrumented":
            case "Trace saved & Attached":
              stoppedSessions++;
              break;

            case "Recording":
            case "Ready to be attached":
            case "Attached & Recording":
            case "IIS is recording":
            case "Not connected":
            case "IIS not yet started":
              startedSessions++;
              break;
          }
        }
      }

      counter.TimeoutSeconds = startedSessions;
      counter.RetryCount     = stoppedSessions;
      return counter;
    }

    /// <summary>
    /// Same counting over all rows, but only three states count as started. E.g. rows "Attached
    /// &amp; Recording", "Recording" and "Trace saved &amp; Attached" give started 1 and stopped 1
    /// here, but started 2 in the per-project version. A null cache returns zeros.
    /// </summary>
    private ClientCounters getSessionCounter()
    {
      var counter = new ClientCounters();
      if (_dataCache == null)
        return counter;

      int stoppedSessions = 0;
      int startedSessions = 0;
      lock (_dataCache)
      {
        foreach (SingleSessionInfo info in _dataCache)
        {
          switch (info.TraceState)
          {
            case "Attached & Instrumented":
            case "Trace saved & Attached":
              stoppedSessions++;
              break;

            case "Ready to be attached":
            case "Attached & Recording":
            case "IIS not yet started":
              startedSessions++;
              break;
          }
        }
      }

      counter.TimeoutSeconds = startedSessions;
      counter.RetryCount     = stoppedSessions;
      return counter;
    }

    /// <summary>
    /// Logs the detach message first, then removes the session. It throws ArgumentException when
    /// the project has no registered session.
    /// </summary>
    internal void RemoveTraceSession(ProjectNode projectNode)
    {
      string                 targetMachine = getTargetMachine(projectNode);
      string                 msg           = "SpeedTrace Client: Detach '" + projectNode.ProjectName + "' from '" + targetMachine + "'";
      MainForm.MessageView.Messaging("TraceSessionsView", msg, new object[0]);
      Guid                   guid          = projectNode.ProjectGuid;
      removeTraceSessionCore(guid);
    }

    /// <summary>
    /// Under the map lock it stops recording (errors ignored), detaches, and marks the node
    /// inactive, notifying listeners and deactivating the view. Listeners run while the lock is
    /// held. The session is disposed and unregistered only when its job queue is empty; otherwise
    /// both map entries remain.
    /// </summary>
    private void removeTraceSessionCore(Guid guid)
    {
      bool jobsStillPending = false;

      lock (_traceSession2ProjectNode)
      {
        if (_project2TraceSession.ContainsKey(guid))
        {
          TraceSession session = _project2TraceSession[guid];
          try
          {
            session.StopRecording();
          }
          catch
          {
          }

          try
          {
            session.Detach();
            if (_traceSession2ProjectNode.ContainsKey(session))
            {
              if (!jobsStillPending)
              {
                ProjectNode       pn              = _traceSession2ProjectNode[session];
                deactivateProjectNode(pn);
                
                string targetMachine = session.MachineName;
                string msg           = "SpeedTrace Client: Detach '" + pn.ProjectName + "' from '" + targetMachine + "'";

                TraceState             traceState      = TraceState.Detach;
                NotifyTraceSessionEvent(pn, null, traceState, EventType.E_Project_Deactivated, msg);

                var projectItems = ViewManager.GetOrLoadView(pn);
                if (projectItems != null)
                {
                  projectItems.SetActivation(false);
                }
              }
            }

            jobsStillPending = session.JobQueueCount > 0;
            if (!jobsStillPending)
              session.Dispose();
          }
          catch (ArgumentException)
          {
            // ArgumentException reaches the caller; any other failure is reported as a session
            // exception.
            throw;
          }
          catch (Exception ex)
          {
            NotifyTraceSessionEventException(_traceSession2ProjectNode[session], null, ex);
          }

          if (!jobsStillPending)
          {

            var b1 = _traceSession2ProjectNode.Remove(session);
            var b2 = _project2TraceSession.Remove(guid);
          }
        }
        else
        {
          throw new ArgumentException("not found!");
        }
      }
    }

    #region Notification

    /// <summary>
    /// Reports any exception as a NotConnected state with E_UnknownError and the exception's
    /// message.
    /// </summary>
    private void NotifyTraceSessionEventException(ProjectNode projectNode, SingleTraceSession session, Exception ex)
    {
      NotifyTraceSessionEvent(projectNode, session, TraceState.NotConnected, EventType.E_UnknownError, ex.Message);
    }

    /// <summary>
    /// Counters are computed only when someone is subscribed. They come from the last _dataCache
    /// snapshot, so they can lag the state being reported.
    /// </summary>
    private void NotifyTraceSessionEvent(ProjectNode projectNode, SingleTraceSession session, TraceState state, EventType eventType, string msg)
    {
      if (TraceSessionEvent != null)
      {
        ClientCounters counter = getSessionCounter();
        TraceSessionEvent(projectNode, session, state, eventType, msg, counter);
      }
    }

    #endregion

    #endregion

    #region TreeView Event Handling


    /// <summary>
    /// Only the hidden root row has children, so the list stays flat. Rows come from _dataCache
    /// filtered by _filter. If the cache is null, no children are assigned.
    /// </summary>
    private void myTree_GetChildren(object sender, GetChildrenEventArgs e)
    {
      if (e.Row.Level > 0)
        return;

      List<SingleSessionInfo> children = new List<SingleSessionInfo>();

      if (_dataCache == null)
        return;

      lock (_dataCache)
      {
        int c = 0;
        foreach (SingleSessionInfo info in _dataCache)
        {
          if (isNodeVisible(_filter, info))
          {
            children.Add(info);
          }
          c++;
          // From the second row on, each row rechecks the license; a failed check stops the
          // listing, so at most the first two rows can be listed.
          if (c > 1)
          {
            if (!checkRightsForMultipleProcesses(null))
              break;
          }

        }

        e.Children = children;
      }
    }

    /// <summary>
    /// Maps the column's Name to a row property; unknown columns get no value. getFormattedString
    /// also calls this with a temporary row, and any exception leaves the cell empty.
    /// </summary>
    private void myTree_GetCellData(object sender, GetCellDataEventArgs e)
    {
      try
      {
        SingleSessionInfo info = e.Row.Item as SingleSessionInfo;
        if (info == null)
        {
          return;
        }

        string columnName = e.Column.Name;
        switch (columnName)
        {
          case "columnDeltaCPUTime":
            e.CellData.Value = info.DeltaCPUTime;
            break;
          case "columnPrivateBytes":
            e.CellData.Value = info.PrivPrivateBytes;
            break;
          case "columnPID":
            e.CellData.Value = info.PID;
            break;
          case "columnPlatform":
            e.CellData.Value = info.Platform;
            break;
          case "columnProcessName":
            e.CellData.Value = info.ProcessName;
            break;
          case "columnProcessStartArguments":
            e.CellData.Value = info.ProcessStartArguments;
            break;
          case "columnTraceState":
            e.CellData.Value = info.TraceState;
            break;
          case "columnTargetMachine":
            if (info.TraceSession != null)
            {
              e.CellData.Value = info.TraceSession.MachineName;
            }

            break;
          case "columnCurrentTraceFileName":
            e.CellData.Value = info.CurrentTraceFileName;
            break;
        }
      }
      catch
      {
        // ignore error
      }
    }

    #endregion

    #region Background Worker

    /// <summary>
    /// WaitOne returns on timeout or when _timer is set, and the flag is checked right after so
    /// closing exits without a refresh. Sessions are copied under the lock and queried outside it.
    /// Rows in the "Not loaded" state are dropped, and a failure in one session is reported without
    /// affecting the others.
    /// </summary>
    private void _refreshTimer_Tick(object sender)
    {
      while (!isShuttingDown)
      {
        bool reason = _timer.WaitOne(_refreshRate, false);
        if (isShuttingDown)
          return;
        try
        {
          List<TraceSession> copiedSessions = getCopiedSessions();

          List<SingleSessionInfo> infoList = new List<SingleSessionInfo>();
          foreach (TraceSession session in copiedSessions)
          {
            try
            {
              
              List<SingleSessionInfo> converted = SessionInfoConverter.GetSessionInfoList(session.GetSessionInfo(), session);
              foreach (SingleSessionInfo info in converted)
              {
                if (info.TraceState != "Not loaded")
                  infoList.Add(info);
              }
            }
            catch (Exception ex)
            {
              NotifyTraceSessionEventException(_traceSession2ProjectNode[session], null, ex);
            }
          }
          // The whole list reference is replaced, so readers that locked the previous list keep a
          // consistent snapshot.
          _dataCache = infoList;
          if (myTree.Created)
          {
            // Invoke blocks this thread until the UI thread has updated, and it runs only once the
            // tree's handle exists.
            var x = myTree.Invoke(new EventHandler(updateTree));
          }
          NotifyTraceSessionEvent(null, null, TraceState.AttachedInitialized, EventType.E_Update, null);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// UpdateRows makes the tree ask myTree_GetChildren again, and every view is updated as well.
    /// </summary>
    private void updateTree(object sender, EventArgs e)
    {
      myTree.UpdateRows();
      ViewManager.UpdateAllViews();
    }

    private void updateTreeData(object sender, EventArgs e)
    {
      myTree.UpdateRowData();

    }




    #endregion

    #region Tree Filter Management

    /// <summary>
    /// Enter applies the filter at once, through the same path as a programmatic apply, which also
    /// collapses the rows.
    /// </summary>
    private void toolStripTextBoxFilter_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
        toolStripButtonApplyFilter_Click(null, null);
    }

    /// <summary>
    /// The setter stores the raw value and then sets the text box. When that text differs from the
    /// current text, TextChanged replaces _filter with the wrapped, lower-cased form.
    /// </summary>
    public string Filter
    {
      get { return this._filter; }
      set
      {
        this._filter                  = value;
        this.toolStripTextBoxFilter.Text = value;
      }
    }

    /// <summary>
    /// Rebuilds the wrapped filter on every keystroke. If more than 250 ms have passed since the
    /// last apply, it applies now; otherwise a new 250 ms timer is started for this keystroke.
    /// </summary>
    private void toolStrip_filter_TextChanged(object sender, EventArgs e)
    {
      _filter = "!";
      _filter += toolStripTextBoxFilter.Text.Trim().ToLower() + "!";

      if ((DateTime.Now - myLastUpdate).TotalMilliseconds > 250)
      {
        toolStripButtonApplyFilter_Click(null, null);
        myLastUpdate = DateTime.Now;
        return;
      }

      System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer() { Interval = 250 };
      t1.Tick += t1_Tick;
      t1.Start();
    }

    /// <summary>
    /// While the cursor is not the arrow, for example during an apply that set the wait cursor, the
    /// timer keeps ticking every 250 ms. Once the cursor is the arrow, the filter is applied and
    /// this timer stops.
    /// </summary>
    private void t1_Tick(object sender, EventArgs e)
    {
      if (this.Cursor == Cursors.Arrow)
      {
        toolStripButtonApplyFilter_Click(null, null);
        myLastUpdate = DateTime.Now;
        var t1 = sender as System.Windows.Forms.Timer;
        if (t1 != null)
          t1.Stop();
      }
    }

    /// <summary>
    /// UpdateRows re-runs myTree_GetChildren with the current _filter. Rows are collapsed only on
    /// programmatic calls (sender null), not on a button click, and the cursor is restored on both
    /// the success and failure paths.
    /// </summary>
    private void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;

        myTree.UpdateRows();
        int filterLenght = toolStripTextBoxFilter.Text.Trim().Length;

        if (sender == null)
          myTree.RootRow.CollapseChildren(true);

        this.Cursor = Cursors.Arrow;
      }
      catch
      {
        this.Cursor = Cursors.Arrow;
      }
    }

    /// <summary>
    /// Matches the filter against the row's lower-cased column text through
    /// ControlHelper.IsNodeVisible.
    /// </summary>
    private bool isNodeVisible(string filter, SingleSessionInfo info)
    {
      string tocheck = getFormattedString(info);

      tocheck = tocheck.ToLower();


      bool isVisible = ControlHelper.IsNodeVisible(filter, tocheck);
      return isVisible;
    }

    /// <summary>
    /// Builds one "Caption==value" entry per active column, e.g. a column captioned "PID" with
    /// value 1234 gives "PID==1234". Cell values come from myTree_GetCellData through a temporary
    /// row on a throwaway tree. A line break follows each active column except the last; a failure
    /// returns what was built so far.
    /// </summary>
    private string getFormattedString(SingleSessionInfo info)
    {
      StringBuilder sb    = new StringBuilder();
      try
      {
        VirtualTree vtTmp   = new VirtualTree();
        RowEx       rowTemp = new RowEx(vtTmp, info);

        VirtualTree vt = this.myTree;
        for (int x = 0; x < vt.Columns.Count; x++)
        {
          Column c = vt.Columns[x];
          if (c.Active == true)
          {
            CellData cd = new CellData(c);
            myTree_GetCellData(rowTemp, new GetCellDataEventArgs(rowTemp, c, cd));
            if (cd.Value != null)
            {
              sb.Append(c.Caption);
              sb.Append("==");
              sb.AppendFormat(cd.Format, cd.Value);
            }

            if (x < vt.Columns.Count - 1)
            {
              sb.Append(Environment.NewLine);
            }
          }
        }

        vtTmp.Dispose();
        vtTmp   = null;
        rowTemp = null;
      }
      catch
      {
      }

      return sb.ToString();
    }


    /// <summary>
    /// Row subclass used to build a standalone row for getFormattedString; it passes null and zeros
    /// for the remaining base constructor arguments.
    /// </summary>
    public class RowEx : Row
    {
      public RowEx(VirtualTree tree, object item)
        : base(tree, item, null, 0, 0)
      {
      }
    }

    #endregion

    #region Menu click handlers

    /// <summary>
    /// Logs one action, then starts recording for each selected row's process. A row whose PID text
    /// does not parse, or whose call fails, is skipped.
    /// </summary>
    private void startToolStripMenuItem_Click(object sender, EventArgs e)
    {
      MainForm.MessageView.AddAction(ActionType.A_Start_Recording_Trace, null, null, null);
      foreach (SingleSessionInfo info in myTree.SelectedItems)
      {
        try
        {
          int pid = int.Parse(info.PID);
          info.TraceSession.StartRecording(pid);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Same per-row pattern as start, stopping recording for each selected process.
    /// </summary>
    private void stopToolStripMenuItem_Click(object sender, EventArgs e)
    {
      MainForm.MessageView.AddAction(ActionType.A_Stop_Recording_Trace, null, null, null);
      foreach (SingleSessionInfo info in myTree.SelectedItems)
      {
        try
        {
          int pid = int.Parse(info.PID);
          info.TraceSession.StopRecording(pid);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Same per-row pattern, detaching each selected process.
    /// </summary>
    private void detachToolStripMenuItem_Click(object sender, EventArgs e)
    {
      MainForm.MessageView.AddAction(ActionType.A_Detach_from_Process, null, null, null);
      foreach (SingleSessionInfo info in myTree.SelectedItems)
      {
        try
        {
          int pid = int.Parse(info.PID);
          info.TraceSession.Detach(pid);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Opens each selected row's current trace file through the shell's association; failures are
    /// ignored.
    /// </summary>
    private void toolStripMenuItemOpenTrace_Click(object sender, EventArgs e)
    {
      foreach (SingleSessionInfo info in myTree.SelectedItems)
      {
        try
        {
          Process.Start(new ProcessStartInfo(info.CurrentTraceFileName));
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// With nothing selected, start, stop and detach are disabled and open-trace keeps its previous
    /// state. With one row, the items follow its state text. With several rows, start, stop and
    /// detach are enabled and open-trace is disabled.
    /// </summary>
    private void contextMenuStripSingleSession_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (myTree.SelectedItems.Count == 0)
      {
        startToolStripMenuItem.Enabled = false;
        stopToolStripMenuItem.Enabled  = false;
        detachToolStripMenuItem.Enabled = false;
        return;
      }

      if (myTree.SelectedItems.Count == 1)
      {
        detachToolStripMenuItem.Enabled = true;
        SingleSessionInfo info = myTree.SelectedItem as SingleSessionInfo;
        if (info != null)
        {
          switch (info.TraceState)
          {
            case "Trace saved & Attached":
            case "Attached & Instrumented":
              stopToolStripMenuItem.Enabled   = false;
              startToolStripMenuItem.Enabled  = true;
              toolStripMenuItemOpenTrace.Enabled = true;
              break;
            case "Recording":
            case "Attached & Recording":
            case "IIS is recording":
              stopToolStripMenuItem.Enabled   = true;
              startToolStripMenuItem.Enabled  = false;
              toolStripMenuItemOpenTrace.Enabled = false;
              break;
            default:
              stopToolStripMenuItem.Enabled   = false;
              startToolStripMenuItem.Enabled  = false;
              toolStripMenuItemOpenTrace.Enabled = false;
              break;
          }
        }
        else
        {
          stopToolStripMenuItem.Enabled  = false;
          startToolStripMenuItem.Enabled = false;
          detachToolStripMenuItem.Enabled = false;
          toolStripMenuItemOpenTrace.Enabled = false;
        }
      }
      else // Multiple 
      {
        startToolStripMenuItem.Enabled = true;
        stopToolStripMenuItem.Enabled  = true;
        detachToolStripMenuItem.Enabled = true;
        toolStripMenuItemOpenTrace.Enabled = false;
      }
    }

    #endregion

    #region Trace Session State Handling

    /// <summary>
    /// Starts recording on every registered session. The map lookup throws for a session removed
    /// after the snapshot, and that session is skipped.
    /// </summary>
    internal void StartRecording()
    {
      foreach (var session in getCopiedSessions())
      {
        try
        {
          var projectNode = _traceSession2ProjectNode[session];
          session.StartRecording();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Stops recording on every registered session; a session removed after the snapshot is skipped
    /// the same way.
    /// </summary>
    internal void StopRecording()
    {
      foreach (var session in getCopiedSessions())
      {
        try
        {
          var projectNode = _traceSession2ProjectNode[session];
          session.StopRecording();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Does nothing when the project has no registered session; otherwise logs the action and
    /// starts recording.
    /// </summary>
    internal void StartRecording(ProjectNode projectNode)
    {
      TraceSession session = getTraceSession(projectNode.ProjectGuid);
      if (session == null)
        return;

      MainForm.MessageView.AddAction(ActionType.A_Start_Recording_Trace, projectNode, null, null);
      session.StartRecording();
    }

    internal void StopRecording(ProjectNode projectNode)
    {
      TraceSession session = getTraceSession(projectNode.ProjectGuid);
      if (session == null)
        return;

      MainForm.MessageView.AddAction(ActionType.A_Stop_Recording_Trace, projectNode, null, null);
      session.StopRecording();
    }


    #region Closing StopTreeTimer

    /// <summary>
    /// Setting the flag before signalling _timer makes the refresh loop see it as soon as it wakes.
    /// Worker loops notice it within their one-second wait.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      _refreshTimer = null;
      isShuttingDown = true;
      bool reason = _timer.Set();
    }

    #endregion


    /// <summary>
    /// Returns null when the GUID has no registered session.
    /// </summary>
    private TraceSession getTraceSession(Guid guid)
    {
      TraceSession session = null;
      if (_project2TraceSession.ContainsKey(guid))
      {
        session = _project2TraceSession[guid];
      }
      return session;
    }

    /// <summary>
    /// Copies the session keys under the lock, so callers iterate without holding it while the maps
    /// change.
    /// </summary>
    private List<TraceSession> getCopiedSessions()
    {
      List<TraceSession> copiedSessions = new List<TraceSession>();
      lock (_traceSession2ProjectNode)
      {
        foreach (var session in _traceSession2ProjectNode.Keys)
        {
          copiedSessions.Add(session);
        }
      }
      return copiedSessions;
    }

    /// <summary>
    /// Stops and then detaches every registered session, ignoring errors from each step. The maps
    /// and the refresh thread are left as they are.
    /// </summary>
    internal void TerminateSessions()
    {
      var copiedSessions = getCopiedSessions();
      var infoList = new List<SingleSessionInfo>();
      foreach (var session in copiedSessions)
      {
        try
        {
          session.StopRecording();
        }
        catch
        {
          // ignore error
        }
        try
        {
          session.Detach();
        }
        catch
        {
          // ignore error
        }
      }
    }

    #endregion

    #region IDisposable Members

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Virtual tree whose rows come from myTree_GetChildren and whose cells come from
    /// myTree_GetCellData, matched by column Name.
    /// </summary>
    private WorkspaceTree myTree;
    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private Column columnProcessName;
    private Column columnPID;
    private Column columnProcessStartArguments;
    private Column columnDeltaCPUTime;
    private Column columnTraceState;
    private Column columnTargetMachine;
    private Column columnPlatform;
    private Column columnCurrentTraceFileName;
    private System.Windows.Forms.ToolStrip toolStrip2;
    private System.Windows.Forms.ToolStripLabel toolStripLabel2;
    private System.Windows.Forms.ToolStripComboBox refreshRate;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilter;
    private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripSingleSession;
    private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem detachToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenTrace;

    /// <summary>
    /// Designer layout. The refresh-rate combo items come from the string table, and
    /// refreshRate_TextChanged parses their text as milliseconds. The combo's Validated event is
    /// wired here to refreshRate_Validated, besides the handlers added in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceSessionsView));
      this.myTree = new WorkspaceTree();
      this.columnTargetMachine = new Column();
      this.columnProcessName = new Column();
      this.columnPlatform = new Column();
      this.columnPID = new Column();
      this.columnProcessStartArguments = new Column();
      this.columnTraceState = new Column();
      this.columnDeltaCPUTime = new Column();
      this.columnCurrentTraceFileName = new Column();
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripTextBoxFilter = new System.Windows.Forms.ToolStripTextBox();
      this.toolStripButtonApplyFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStrip2 = new System.Windows.Forms.ToolStrip();
      this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
      this.refreshRate = new System.Windows.Forms.ToolStripComboBox();
      this.contextMenuStripSingleSession = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.detachToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemOpenTrace = new System.Windows.Forms.ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.myTree)).BeginInit();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.toolStrip2.SuspendLayout();
      this.contextMenuStripSingleSession.SuspendLayout();
      this.SuspendLayout();
      // 
      // myTree
      // 
      this.myTree.AllowAutoScrollMainColumn = false;
      this.myTree.CellDataCallback = null;
      this.myTree.ColumnCustomizeFormTitle = StringTable.GetString(13769);
      this.myTree.Columns.Add(this.columnTargetMachine);
      this.myTree.Columns.Add(this.columnProcessName);
      this.myTree.Columns.Add(this.columnPlatform);
      this.myTree.Columns.Add(this.columnPID);
      this.myTree.Columns.Add(this.columnProcessStartArguments);
      this.myTree.Columns.Add(this.columnTraceState);
      this.myTree.Columns.Add(this.columnDeltaCPUTime);
      this.myTree.Columns.Add(this.columnCurrentTraceFileName);
      this.myTree.ContextMenuResetToDefaultsEnabled = true;
      this.myTree.RowStyleBackup = null;
      this.myTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.myTree.EnableIndentIndication = true;
      this.myTree.ExpandOnDoubleClick = false;
      this.myTree.HighlightText = null;
      this.myTree.IsHighlightingActive = true;
      this.myTree.KeepSelection = true;
      this.myTree.Location = new System.Drawing.Point(6, 6);
      this.myTree.MainColumnIndex = 0;
      this.myTree.Name = "myTree";
      this.myTree.RowEvenStyleBackup = null;
      this.myTree.RowOddStyleBackup = null;
      this.myTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
      this.myTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.myTree.RowStyle.BackColor = System.Drawing.Color.White;
      this.myTree.AutoFitColumns = false;
      this.myTree.Size = new System.Drawing.Size(629, 308);
      this.myTree.StyleTemplate = StyleTemplate.Office2007;
      this.myTree.TabIndex = 0;
      this.myTree.UseHierachicSelection = false;
      // 
      // columnTargetMachine
      // 
      this.columnTargetMachine.Caption = StringTable.GetString(70446);
      this.columnTargetMachine.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnTargetMachine.Name = "columnTargetMachine";
      // 
      // columnProcessName
      // 
      this.columnProcessName.Caption = StringTable.GetString(70475);
      this.columnProcessName.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnProcessName.Name = "columnProcessName";
      // 
      // columnPlatform
      // 
      this.columnPlatform.Caption = StringTable.GetString(38896);
      this.columnPlatform.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnPlatform.Name = "columnPlatform";
      // 
      // columnPID
      // 
      this.columnPID.Caption = StringTable.GetString(38889);
      this.columnPID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnPID.Name = "columnPID";
      this.columnPID.Width = 50;
      // 
      // columnProcessStartArguments
      // 
      this.columnProcessStartArguments.Caption = StringTable.GetString(70500);
      this.columnProcessStartArguments.Name = "columnProcessStartArguments";
      this.columnProcessStartArguments.Width = 200;
      // 
      // columnTraceState
      // 
      this.columnTraceState.Caption = StringTable.GetString(70547);
      this.columnTraceState.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnTraceState.Name = "columnTraceState";
      // 
      // columnDeltaCPUTime
      // 
      this.columnDeltaCPUTime.Caption = StringTable.GetString(70570);
      this.columnDeltaCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnDeltaCPUTime.Image = ((System.Drawing.Image)(resources.GetObject("columnDeltaCPUTime.Image")));
      this.columnDeltaCPUTime.Name = "columnDeltaCPUTime";
      this.columnDeltaCPUTime.Pinned = true;
      // 
      // columnCurrentTraceFileName
      // 
      this.columnCurrentTraceFileName.Caption = StringTable.GetString(70648);
      this.columnCurrentTraceFileName.Name = "columnCurrentTraceFileName";
      this.columnCurrentTraceFileName.Width = 300;
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.myTree);
      this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(641, 320);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(641, 345);
      this.toolStripContainer1.TabIndex = 0;
      this.toolStripContainer1.Text = "toolStripContainer1";
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripLabel1,
        this.toolStripTextBoxFilter,
        this.toolStripButtonApplyFilter});
      this.toolStrip1.Location = new System.Drawing.Point(3, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(213, 25);
      this.toolStrip1.TabIndex = 2;
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
      this.toolStripLabel1.Text = StringTable.GetString(13144);
      // 
      // toolStripTextBoxFilter
      // 
      this.toolStripTextBoxFilter.Name = "toolStripTextBoxFilter";
      this.toolStripTextBoxFilter.Size = new System.Drawing.Size(140, 25);
      this.toolStripTextBoxFilter.ToolTipText = StringTable.GetString(13144);
      this.toolStripTextBoxFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxFilter_KeyDown);
      this.toolStripTextBoxFilter.TextChanged += new System.EventHandler(this.toolStrip_filter_TextChanged);
      // 
      // toolStripButtonApplyFilter
      // 
      this.toolStripButtonApplyFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonApplyFilter.Image")));
      this.toolStripButtonApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonApplyFilter.Name = "toolStripButtonApplyFilter";
      this.toolStripButtonApplyFilter.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonApplyFilter.Text = StringTable.GetString(13424);
      this.toolStripButtonApplyFilter.Click += new System.EventHandler(this.toolStripButtonApplyFilter_Click);
      // 
      // toolStrip2
      // 
      this.toolStrip2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripLabel2,
        this.refreshRate});
      this.toolStrip2.Location = new System.Drawing.Point(224, 0);
      this.toolStrip2.Name = "toolStrip2";
      this.toolStrip2.Size = new System.Drawing.Size(191, 25);
      this.toolStrip2.TabIndex = 3;
      // 
      // toolStripLabel2
      // 
      this.toolStripLabel2.Name = "toolStripLabel2";
      this.toolStripLabel2.Size = new System.Drawing.Size(102, 22);
      this.toolStripLabel2.Text = StringTable.GetString(29941);
      // 
      // refreshRate
      // 
      this.refreshRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.refreshRate.DropDownWidth = 40;
      this.refreshRate.Items.AddRange(new object[] {
        StringTable.GetString(70771),
        StringTable.GetString(70778),
        StringTable.GetString(70785),
        StringTable.GetString(70792),
        StringTable.GetString(70801),
        StringTable.GetString(70810)});
      this.refreshRate.Name = "refreshRate";
      this.refreshRate.Size = new System.Drawing.Size(75, 25);
      this.refreshRate.Validated += new System.EventHandler(this.refreshRate_Validated);
      // 
      // contextMenuStripSingleSession
      // 
      this.contextMenuStripSingleSession.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.startToolStripMenuItem,
        this.stopToolStripMenuItem,
        this.toolStripMenuItem1,
        this.detachToolStripMenuItem,
        this.toolStripSeparator1,
        this.toolStripMenuItemOpenTrace});
      this.contextMenuStripSingleSession.Name = "contextMenuStripSingleSession";
      this.contextMenuStripSingleSession.Size = new System.Drawing.Size(136, 104);
      this.contextMenuStripSingleSession.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripSingleSession_Opening);
      // 
      // startToolStripMenuItem
      // 
      this.startToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("startToolStripMenuItem.Image")));
      this.startToolStripMenuItem.Name = "startToolStripMenuItem";
      this.startToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
      this.startToolStripMenuItem.Text = StringTable.GetString(24137);
      this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
      // 
      // stopToolStripMenuItem
      // 
      this.stopToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopToolStripMenuItem.Image")));
      this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
      this.stopToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
      this.stopToolStripMenuItem.Text = StringTable.GetString(25436);
      this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(132, 6);
      // 
      // detachToolStripMenuItem
      // 
      this.detachToolStripMenuItem.Name = "detachToolStripMenuItem";
      this.detachToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
      this.detachToolStripMenuItem.Text = StringTable.GetString(71038);
      this.detachToolStripMenuItem.Click += new System.EventHandler(this.detachToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(132, 6);
      // 
      // toolStripMenuItemOpenTrace
      // 
      this.toolStripMenuItemOpenTrace.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemOpenTrace.Image")));
      this.toolStripMenuItemOpenTrace.Name = "toolStripMenuItemOpenTrace";
      this.toolStripMenuItemOpenTrace.Size = new System.Drawing.Size(135, 22);
      this.toolStripMenuItemOpenTrace.Text = StringTable.GetString(71169);
      this.toolStripMenuItemOpenTrace.Click += new System.EventHandler(this.toolStripMenuItemOpenTrace_Click);
      // 
      // TraceSessionsView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(641, 345);
      this.Controls.Add(this.toolStripContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "TraceSessionsView";
      this.TabText = StringTable.GetString(71225);
      this.Text = StringTable.GetString(71225);
      ((System.ComponentModel.ISupportInitialize)(this.myTree)).EndInit();
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.toolStrip2.ResumeLayout(false);
      this.toolStrip2.PerformLayout();
      this.contextMenuStripSingleSession.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
