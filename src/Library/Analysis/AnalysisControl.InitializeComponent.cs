/*
 * Builds this control's layout and holds its helpers for search patterns, property-change events,
 * connector setup, attaching to a target process and clearing temp folders. The layout has a fill
 * panel for content above a bottom bar with a row of clickable status labels, a zoom slider and a
 * progress strip. Attaching disables the attach and zoom-out buttons and puts the timeline in a
 * wait state; both are undone either when there is nothing to trace or by OnDetach. Most helpers
 * catch and discard any exception, so a failing step leaves the control in whatever state it had
 * reached.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Collections;

using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.Common;

#region RtaSessionControl

namespace Analysis
{
    internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable
    {
        #region ControlEvents

        /// <summary>
        /// Layout is suspended on each container before its properties are set and resumed at the
        /// end, and the track bar is wrapped in BeginInit/EndInit, so no layout runs on half-set
        /// values. contentPanel is added before toolbarPanel, so the bottom-docked toolbarPanel
        /// claims its 60 pixels first and contentPanel fills the rest: 514 - 60 = 454, which
        /// matches contentPanel's height. The progress text and bar start hidden while the last
        /// label reads "Ready".
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            contentPanel = new System.Windows.Forms.Panel();
            statusStrip = new System.Windows.Forms.StatusStrip();
            jitLabel = new System.Windows.Forms.ToolStripStatusLabel();
            exceptionLabel = new System.Windows.Forms.ToolStripStatusLabel();
            progressLabel = new System.Windows.Forms.ToolStripStatusLabel();
            progressSpeedLabel = new System.Windows.Forms.ToolStripStatusLabel();
            recordsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            memoryLabel = new System.Windows.Forms.ToolStripStatusLabel();
            progressPercentLabel = new System.Windows.Forms.ToolStripStatusLabel();
            cpuLabel = new System.Windows.Forms.ToolStripStatusLabel();
            timeLabel = new System.Windows.Forms.ToolStripStatusLabel();
            eventLabel = new System.Windows.Forms.ToolStripStatusLabel();
            threadLabel = new System.Windows.Forms.ToolStripStatusLabel();
            samplesLabel = new System.Windows.Forms.ToolStripStatusLabel();
            gcLabel = new System.Windows.Forms.ToolStripStatusLabel();
            toolbarPanel = new System.Windows.Forms.Panel();
            mainPanel = new System.Windows.Forms.Panel();
            zoomLabel = new System.Windows.Forms.Label();
            zoomTrackBar = new System.Windows.Forms.TrackBar();
            navigationState = new BufferedStatusStrip();
            progressTextLabel = new System.Windows.Forms.ToolStripStatusLabel();
            progressBar = new System.Windows.Forms.ToolStripProgressBar();
            progressEtaLabel = new System.Windows.Forms.ToolStripStatusLabel();
            zoomToolTip = new System.Windows.Forms.ToolTip(components);
            helpToolTip = new System.Windows.Forms.ToolTip(components);
            timelineLayout = new StyledTabControl();
            statusStrip.SuspendLayout();
            toolbarPanel.SuspendLayout();
            mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(zoomTrackBar)).BeginInit();
            navigationState.SuspendLayout();
            SuspendLayout();
            // 
            // panelMain
            // 
            contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            contentPanel.Location = new System.Drawing.Point(0, 0);
            contentPanel.Margin = new System.Windows.Forms.Padding(0);
            contentPanel.Name = "panelMain";
            contentPanel.Size = new System.Drawing.Size(1064, 454);
            contentPanel.TabIndex = 6;
            // 
            // statusStripPerfInfos
            // 
            statusStrip.BackColor = System.Drawing.Color.Transparent;
            statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            statusStrip.GripMargin = new System.Windows.Forms.Padding(0);
            statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { jitLabel, exceptionLabel, progressLabel, progressSpeedLabel, recordsLabel, memoryLabel, progressPercentLabel, cpuLabel, timeLabel, eventLabel, threadLabel, samplesLabel, gcLabel });
            statusStrip.Location = new System.Drawing.Point(0, 0);
            statusStrip.Name = "statusStripPerfInfos";
            statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 13, 0);
            statusStrip.Size = new System.Drawing.Size(16, 22);
            statusStrip.SizingGrip = false;
            statusStrip.TabIndex = 7;
            statusStrip.Text = "statusStripOnlineInfos";
            // 
            // toolStripStatusThreads
            // 
            jitLabel.Name = "toolStripStatusThreads";
            jitLabel.Size = new System.Drawing.Size(0, 17);
            jitLabel.Click += new System.EventHandler(OnActiveThreadsClick);
            // 
            // toolStripStatusCPUTime
            // 
            exceptionLabel.Name = "toolStripStatusCPUTime";
            exceptionLabel.Size = new System.Drawing.Size(0, 17);
            exceptionLabel.Click += new System.EventHandler(OnPerformanceClick);
            // 
            // toolStripStatusGC
            // 
            progressLabel.Name = "toolStripStatusGC";
            progressLabel.Size = new System.Drawing.Size(0, 17);
            progressLabel.Click += new System.EventHandler(OnGcClick);
            // 
            // toolStripStatusManagedBytes
            // 
            progressSpeedLabel.Name = "toolStripStatusManagedBytes";
            progressSpeedLabel.Size = new System.Drawing.Size(0, 17);
            progressSpeedLabel.Click += new System.EventHandler(OnManagedObjectsClick);
            // 
            // toolStripStatusAllocs
            // 
            recordsLabel.Name = "toolStripStatusAllocs";
            recordsLabel.Size = new System.Drawing.Size(0, 17);
            recordsLabel.Click += new System.EventHandler(OnMemoryOverviewClick);
            // 
            // toolStripStatusExceptions
            // 
            memoryLabel.Name = "toolStripStatusExceptions";
            memoryLabel.Size = new System.Drawing.Size(0, 17);
            memoryLabel.Click += new System.EventHandler(OnExceptionsClick);
            // 
            // toolStripStatusLabelLocks
            // 
            progressPercentLabel.Name = "toolStripStatusLabelLocks";
            progressPercentLabel.Size = new System.Drawing.Size(0, 17);
            progressPercentLabel.Click += new System.EventHandler(OnLocksClick);
            // 
            // toolStripStatusJITs
            // 
            cpuLabel.Name = "toolStripStatusJITs";
            cpuLabel.Size = new System.Drawing.Size(0, 17);
            cpuLabel.Click += new System.EventHandler(OnJitClick);
            // 
            // toolStripStatusIOs
            // 
            timeLabel.Name = "toolStripStatusIOs";
            timeLabel.Size = new System.Drawing.Size(0, 17);
            timeLabel.Click += new System.EventHandler(OnIoClick);
            // 
            // toolStripStatusSockets
            // 
            eventLabel.Name = "toolStripStatusSockets";
            eventLabel.Size = new System.Drawing.Size(0, 17);
            eventLabel.Click += new System.EventHandler(OnNetworkClick);
            // 
            // toolStripStatusLabelRegistry
            // 
            threadLabel.Name = "toolStripStatusLabelRegistry";
            threadLabel.Size = new System.Drawing.Size(0, 17);
            threadLabel.Click += new System.EventHandler(OnRegistryClick);
            // 
            // toolStripStatusLabelDebugs
            // 
            samplesLabel.Name = "toolStripStatusLabelDebugs";
            samplesLabel.Size = new System.Drawing.Size(0, 17);
            samplesLabel.Click += new System.EventHandler(OnDebugClick);
            // 
            // toolStripStatusLabelStacks
            // 
            gcLabel.Name = "toolStripStatusLabelStacks";
            gcLabel.Size = new System.Drawing.Size(0, 17);
            gcLabel.Click += new System.EventHandler(OnPanelEvent);
            // 
            // panelBottom
            // 
            toolbarPanel.BackColor = System.Drawing.Color.FromArgb(43, 60, 89);
            toolbarPanel.Controls.Add(mainPanel);
            toolbarPanel.Controls.Add(statusStrip);
            toolbarPanel.Controls.Add(navigationState);
            toolbarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            toolbarPanel.ForeColor = System.Drawing.Color.White;
            toolbarPanel.Location = new System.Drawing.Point(0, 454);
            toolbarPanel.Margin = new System.Windows.Forms.Padding(0);
            toolbarPanel.Name = "panelBottom";
            toolbarPanel.Size = new System.Drawing.Size(1064, 60);
            toolbarPanel.TabIndex = 8;
            // 
            // panelZoom
            // 
            mainPanel.BackColor = System.Drawing.Color.FromArgb(43, 60, 89);
            mainPanel.Controls.Add(zoomLabel);
            mainPanel.Controls.Add(zoomTrackBar);
            mainPanel.Dock = System.Windows.Forms.DockStyle.Right;
            mainPanel.Location = new System.Drawing.Point(914, 0);
            mainPanel.Name = "panelZoom";
            mainPanel.Size = new System.Drawing.Size(150, 60);
            mainPanel.TabIndex = 11;
            // 
            // _labelZoomPercentage
            // 
            zoomLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            zoomLabel.AutoSize = true;
            zoomLabel.Location = new System.Drawing.Point(0, 28);
            zoomLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            zoomLabel.Name = "_labelZoomPercentage";
            zoomLabel.Size = new System.Drawing.Size(33, 13);
            zoomLabel.TabIndex = 10;
            zoomLabel.Text = "100%";
            // 
            // _trackBarViewZoom
            // 
            zoomTrackBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            zoomTrackBar.Location = new System.Drawing.Point(50, 26);
            zoomTrackBar.Margin = new System.Windows.Forms.Padding(2);
            zoomTrackBar.Name = "_trackBarViewZoom";
            zoomTrackBar.Size = new System.Drawing.Size(80, 45);
            zoomTrackBar.TabIndex = 8;
            zoomTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // statusStripSymbols
            // 
            navigationState.BackColor = System.Drawing.Color.Transparent;
            navigationState.Dock = System.Windows.Forms.DockStyle.None;
            navigationState.GripMargin = new System.Windows.Forms.Padding(0);
            navigationState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { progressTextLabel, progressBar, progressEtaLabel });
            navigationState.Location = new System.Drawing.Point(0, 32);
            navigationState.Name = "statusStripSymbols";
            navigationState.Padding = new System.Windows.Forms.Padding(1, 0, 13, 0);
            navigationState.Size = new System.Drawing.Size(71, 22);
            navigationState.SizingGrip = false;
            navigationState.TabIndex = 6;
            navigationState.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            progressTextLabel.BackColor = System.Drawing.Color.Transparent;
            progressTextLabel.Name = "toolStripStatusLabel1";
            progressTextLabel.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            progressTextLabel.Size = new System.Drawing.Size(65, 31);
            progressTextLabel.Text = "Progress:";
            progressTextLabel.Visible = false;
            // 
            // toolStripProgressBar
            // 
            progressBar.Name = "toolStripProgressBar";
            progressBar.Size = new System.Drawing.Size(89, 30);
            progressBar.Visible = false;
            // 
            // toolStripStatusLabel3
            // 
            progressEtaLabel.BackColor = System.Drawing.Color.Transparent;
            progressEtaLabel.Margin = new System.Windows.Forms.Padding(8, 3, 0, 2);
            progressEtaLabel.Name = "toolStripStatusLabel3";
            progressEtaLabel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            progressEtaLabel.Size = new System.Drawing.Size(47, 17);
            progressEtaLabel.Text = "Ready";
            // 
            // tabControlResults
            // 
            timelineLayout.DisplayStyle = System.Windows.Forms.TabStyle.VS2005;
            timelineLayout.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            timelineLayout.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            timelineLayout.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(127, 157, 185);
            timelineLayout.DisplayStyleProvider.CloserColor = System.Drawing.Color.Empty;
            timelineLayout.DisplayStyleProvider.FocusTrack = false;
            timelineLayout.DisplayStyleProvider.HotTrack = true;
            timelineLayout.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            timelineLayout.DisplayStyleProvider.Opacity = 1F;
            timelineLayout.DisplayStyleProvider.Overlap = 16;
            timelineLayout.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            timelineLayout.DisplayStyleProvider.ShowTabCloser = true;
            timelineLayout.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            timelineLayout.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            timelineLayout.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            timelineLayout.HotTrack = true;
            timelineLayout.Location = new System.Drawing.Point(0, 0);
            timelineLayout.Name = "tabControlResults";
            timelineLayout.SelectedIndex = 0;
            timelineLayout.Size = new System.Drawing.Size(200, 100);
            timelineLayout.TabIndex = 0;
            // 
            // RtaSessionControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(contentPanel);
            Controls.Add(toolbarPanel);
            Margin = new System.Windows.Forms.Padding(2);
            Name = "RtaSessionControl";
            Size = new System.Drawing.Size(1064, 514);
            Load += OnControlLoad;
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            toolbarPanel.ResumeLayout(false);
            toolbarPanel.PerformLayout();
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(zoomTrackBar)).EndInit();
            navigationState.ResumeLayout(false);
            navigationState.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
        #region ControlMethods

        private void KeyUpPopup(object sender, KeyPressEventArgs e)
        {
        }
        public bool SearchStackFilterNameChangedHandler(SearchEventArgs args)
        {
            return true;
        }

        public bool SearchStackDisplayFilterNameChangedHandler(SearchEventArgs args)
        {
            return true;
        }

        /// <summary>
        /// Wraps the name in '*' on any side that lacks one: "foo" gives "*foo*", "*foo" gives
        /// "*foo*", and "" gives "*" because the added star also satisfies EndsWith. A null name
        /// throws on StartsWith.
        /// </summary>
        internal static string FormatSearchString(string searchName)
        {
            if (!searchName.StartsWith("*"))
            {
                searchName = "*" + searchName;
            }
            if (!searchName.EndsWith("*"))
            {
                searchName += "*";
            }

            return searchName;
        }

        public void NotifyPropertyChanged(ArrayList changes)
        {
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChangedHandlers += value; }
            remove { propertyChangedHandlers -= value; }
        }
        public void NotifyPropertyChanged(string name)
        {
            // Copying the delegate to a local means a handler removed after the null check cannot
            // turn the call into a null invocation.
            PropertyChangedEventHandler handler = propertyChangedHandlers;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        #region IRtaConnectorClient

        void InitializeConnector(object _)
        {
            // Any failure while creating the connector or subscribing is swallowed, so Connector
            // may stay null or have only some of its handlers attached.
            try
            {
                Connector = new RtaConnector(this);
                Connector.ProcessExited += OnProcessExited;
                Connector.DebugMessageReceived += UpdateProgressFromText;
                Connector.OnlineInfosReceived += RefreshOnlineInfos;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Matches a thread whose Id equals the stack thread id held in onlineInfos, so it can
        /// serve as a predicate over ProcessThread.
        /// </summary>
        bool EqualThreadCall(ProcessThread thread)
        {
            return thread.Id == (long)onlineInfos.StackThreadId;
        }
        #endregion
        #region RtaSolution

        bool EqualThread(ProcessThread thread)
        {
            return thread.Id == (long)onlineInfos.StackThreadId;
        }
        #endregion
        #region ControlHelpers

        private void HideProgressAndStatusForFetchingObjectGraph()
        {
            ((IAnalysisContext)this).ShowError("Fetching Object Graph..");
        }
        private void ShowProgressAndStatusForFetchingObjectGraph()
        {
            ((IAnalysisContext)this).ShowError("Ready");
            ProgressIndicator.EndWait(This);
        }
        private void UpdatePerformanceTicker()
        {
            // PadRight keeps the CPU text at least 30 characters, so the label does not narrow as
            // the number gets shorter.
            jitLabel.Text = string.Format("Threads: {0}",processedCount);
            exceptionLabel.Text = string.Format("CPU [ms]: {0}", cpuTotal).PadRight(30, ' ');
        }
        private void OnSettingsChanged()
        {
            StartBackgroundRefresh();
        }
        private void OnSolutionExplorerLoaded()
        {
            activeOptions = Options;
            SetOnlineInfos(new OnlineInfos());
            try
            {
                lastSelectedItem = SourceView.DecompilerObject;
            }
            catch
            {
            }

            // Raised only after the options and a fresh OnlineInfos are in place, so handlers see
            // the new state.
            EventHandler handler = SynchroTimeChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        private void ApplicationIdling()
        {
            try
            {
                ((IAnalysisContext)this).UpdateProgressEnd(null);
                navigationState.Visible = true;

                // DoEvents only runs on the UI thread; it lets pending messages, such as showing
                // navigationState, be processed before attach operations are enabled again.
                if (!InvokeRequired)
                {
                    Application.DoEvents();
                }
                EnableAllAttachOperations();
            }
            catch
            {
            }
        }
        private void NotifyOnlineConnectorKillSequence(object _)
        {
            try
            {
                // The session is reset before the connector is disposed, and Connector is read
                // once so the null check and Dispose act on the same object.
                ResetSession();
                RtaConnector connector = Connector;

                if (connector != null)
                    connector.Dispose();
            }
            catch
            {
            }
        }
        private void AttachTargetProcess()
        {
            bool isInvoking = InvokeRequired;

            // With no active application view, the bottom bar is shown and the parent form re-laid
            // out before tracing starts.
            if (activeApplicationView == null)
            { 
                this.SuspendLayout();
                ApplicationTypes = Options.ApplicationTypes;
                toolbarPanel.Visible = true;
                if ( ParentForm != null )
                    ParentForm.PerformLayout();
                this.ResumeLayout();
                if ( !isInvoking )
                    Application.DoEvents();
            }

            TimelineControl?.SetWait(true);
            if (UiController != null)
                UiController.AttachSplitButton.Enabled = UiController.ZoomOutButton.Enabled = false;
            HookEventHandlers(Options);
            // With no process or no tracee, the wait state and the buttons are restored and the
            // session state is not reset.
            if (Process == null || Connector.TraceeCount == 0)
            {
                TimelineControl?.SetWait(false);
                if (UiController != null)
                    UiController.AttachSplitButton.Enabled = UiController.ZoomOutButton.Enabled = true;
                return;
            }

            // Session state and timelines are reset only when a process with at least one tracee
            // is present.
            ResetSessionState();
            ResetTimelines();
        }
        private void OnDetach()
        {
            FinishBusy();
            // Re-enables the buttons that AttachTargetProcess disabled.
            UiController.AttachSplitButton.Enabled = UiController.ZoomOutButton.Enabled = true;
        }
        private void ClearDumpFolder(object _)
        {
            try
            {
                // Deletes every temp subfolder whose lowercased path lacks "debug", except the
                // current output directory. Each folder has its own catch, so one failure does not
                // stop the others. Directory.Delete is not recursive, so a folder that still holds
                // subfolders is left in place.
                foreach (string folder in Directory.GetDirectories(PathUtils.TempDir))
                {
                    if (!folder.ToLower().Contains("debug"))
                    {
                        string outputDirectory = PathUtils.GetOutputDirectory(false, loadStartedAt);

                        if (folder == outputDirectory)
                            continue;
                        try
                        {

                            if (!isNoDelMode)
                            {
                                new List<string>(Directory.GetFiles(folder)).ForEach(File.Delete);
                                Directory.Delete(folder);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}

#endregion
