/*
 * Holds the main trace window's setup, theming, thread-safe event plumbing and shutdown helpers.
 * InitializeMainForm drives startup: RunStartupActions builds the views, the form is sized and
 * themed, and each view loads its saved UI settings. Views' progress and cancel events are then
 * routed into the form's own handlers. BusyChanged and CancelRequested keep their subscribers in
 * the progressHandler and cancelHandler fields, and RaiseBusyChanged reads progressHandler. On
 * close, ReleaseResources or DisposeTraceSession shut the trace session down, and CloseOnUiThread
 * moves a close request onto the UI thread first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelreza.SpeedTrace.Migration;
using System.Drawing;
using System.Windows.Forms;

namespace TraceViewer
{

    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The bold font used in many places.
        /// </summary>
        private static System.Drawing.Font BoldFont
        {
            get
            {
                // The font is created on the first read and the same instance is returned on every
                // later read.
                if (boldFont != null) return boldFont;
                {
                    // The font family name comes from the string table; the size is 9 points,
                    // bold.
                    boldFont = new Font(StringTable.ReadString(148), 9, FontStyle.Bold);
                    return boldFont;
                }

            }
        }

        public static Infralution.Controls.VirtualTree.SelectionMode RowSelectionMode
        {
            get
            {
                // A configuration flag decides whether clicking a row selects the whole row or
                // only the main cell's text.
                var a = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.UseFullRowSelection
                    ? Infralution.Controls.VirtualTree.SelectionMode.FullRow
                    : Infralution.Controls.VirtualTree.SelectionMode.MainCellText;
                return a;
            }
        }

        private void ApplyDockTheme(WeifenLuo.WinFormsUI.Docking.DockPanel panel)
        {
            // Only the panel gets lightTheme; the menu strip gets a fresh VS2015 light theme
            // through SetToolStripStyle.
            panel.Theme = lightTheme;
            panel.ShowDocumentIcon = true;
            SetToolStripStyle(WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender.VsVersion.Vs2015, new WeifenLuo.WinFormsUI.Docking.VS2015LightTheme());
        }

        private void SetToolStripStyle(WeifenLuo.WinFormsUI.Docking.VisualStudioToolStripExtender.VsVersion version, WeifenLuo.WinFormsUI.Docking.ThemeBase theme)
        {
            // Styling goes through toolStripExtender and targets MainMenuStrip only, so other tool
            // strips keep their current look.
            toolStripExtender.SetStyle(MainMenuStrip, version, theme);
        }

        public double PercentageZoom
        {
            get { return this.zoomFactor; }
            // The setter is private, so the zoom can only change from inside the form.
            private set { this.zoomFactor = value; }
        }

        /// <summary>
        /// Event that is fired every time the progress of a certain background thread changes
        /// </summary>
        public event LoadProgressHandler
            BusyChanged
        {
            add
            {
                // A lock-free update: take a snapshot of the delegate, build the combined
                // delegate, and publish it only if the field still holds the snapshot. If another
                // thread changed it meanwhile, CompareExchange returns the newer value and the
                // loop retries with it.
                LoadProgressHandler current = progressHandler;
                LoadProgressHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<LoadProgressHandler>(ref progressHandler, (LoadProgressHandler)System.Delegate.Combine(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            remove
            {
                // This mirrors the add accessor but uses Delegate.Remove. Removing a handler that
                // was never added leaves the list unchanged, and the loop still ends after one
                // pass.
                LoadProgressHandler current = progressHandler;
                LoadProgressHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<LoadProgressHandler>(ref progressHandler, (LoadProgressHandler)System.Delegate.Remove(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

        public event LoadProgressHandler
            CancelRequested
        {
            add
            {
                // This uses the same compare-and-swap retry loop as BusyChanged, on the
                // cancelHandler field.
                LoadProgressHandler current = cancelHandler;
                LoadProgressHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<LoadProgressHandler>(ref cancelHandler, (LoadProgressHandler)System.Delegate.Combine(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            remove
            {
                LoadProgressHandler current = cancelHandler;
                LoadProgressHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<LoadProgressHandler>(ref cancelHandler, (LoadProgressHandler)System.Delegate.Remove(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

        public event System.EventHandler
            StatusChanged
        {
            add
            {
                // This event keeps its subscribers in the closedHandler field. The retry loop is
                // the same as for the other events.
                System.EventHandler current = closedHandler;
                System.EventHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref closedHandler, (System.EventHandler)System.Delegate.Combine(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            remove
            {
                System.EventHandler current = closedHandler;
                System.EventHandler previous;
                do
                {
                    previous = current;
                    current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref closedHandler, (System.EventHandler)System.Delegate.Remove(previous, value), previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

        private void InitializeMainForm()
        {
            #region ugly code
            // Layout is suspended until ResumeLayout near the end, so the many size, dock and
            // color changes below cause a single layout pass.
            this.SuspendLayout();

            // construct all views
            RunStartupActions();

            // create properties
            //
            InitializeProperties();

            double dpiY = 0;
            // A Graphics for the whole screen (handle zero) gives the vertical DPI. The finally
            // block disposes it even if reading DpiY throws.
            var gd = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            try
            {
                dpiY = gd.DpiY;
            }
            finally
            {
                gd?.Dispose();
            }
            // The bottom panel is 30 pixels at 96 DPI and scales with it: at 144 DPI, 144 / 96 *
            // 30 = 45 pixels.
            var panelHeight = (int)(dpiY / 96 * 30);

            // here we go
            //
            dockPanel.Dock = DockStyle.Fill;
            // This red is temporary; ApplyBackColor further down sets contentPanel's color again.
            contentPanel.BackColor = System.Drawing.Color.Red;

            contentPanel.Height = panelHeight;
            // Centers the label vertically. With a 30 pixel panel and a 13 pixel label, Top = 15 -
            // 6 = 9.
            statusLabel.Top = contentPanel.Height / 2 - statusLabel.Height / 2;


            zoomTrackBar.Top = contentPanel.Height / 2 - zoomTrackBar.Height / 2;
            contentPanel.Dock = DockStyle.Bottom;

            filterToolButton.Image = Icons.Thread;
            namespaceButton.Image = Icons.Namespace2;
            signaturesButton.Image = Icons.ShowSignatures;

            actionButton.Click += MarkLoaded;

            // enable mouse wheel
            this.MouseWheel += OnMouseWheelZoom;

            // set form size
            //
            this.TopLevel = true;
            // The size is capped at 1280x1024 and may be smaller on small desktops (see
            // GetDefaultWindowSize).
            this.Size = GetDefaultWindowSize();
            this.StartPosition = FormStartPosition.CenterScreen;

            // select icon
            this.alertIcon = notifyIcon.Icon;
            this.busyIcon = Icons.NotifyIconBusy;

            // DockingMdi document style needs the form to be an MDI container, which the next
            // statement sets.
            dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingMdi;
            // IsMDIContainer
            IsMdiContainer = true;
            // apply colors for this window
            ApplyBackColor(this);

            var
                configDir = MainForm.ConfigDir;
            ApplyDockTheme(dockPanel);
            var settingsViews = new System.Collections.Generic.List<ITraceView>
            {
                summaryView,
                traceView,
                callTreeView,
                callerCalleeView,
                functionView,
                callHistoryView,
                callstackHistoryView,
                findResultsTraceView,
                showMethodPairs,
                findResultsFunctionView,
                findResultsCallstackView,
                findResultsCallerCalleeView,
                showBookmarksTrace
            };

            // Each view first tries the user's config directory. If that returns false, it loads
            // the defaults. If either call throws, the view's tab text, text and name are written
            // to the trace output and the loop moves on, so one bad view does not stop the others.
            foreach (ITraceView uc in settingsViews)
            {
                bool
                    reloadWasOkay = false;
                try
                {
                    reloadWasOkay = uc.LoadUiSettings(configDir);
                    if (reloadWasOkay)
                    {
                        continue;
                    }
                    uc.LoadUiSettings(DefaultConfigDir);
                }
                catch
                {
                    try
                    {
                      if (uc is WeifenLuo.WinFormsUI.Docking.DockContent dock)
                      {
                          var
                              tableName = dock.TabText + dock.Text + dock.Name;
                          System.Diagnostics.Trace.WriteLine(tableName);
                      }
                    }
                    catch
                    {
                        // ok, just continue trying to load the rest of the views.
                    }
                }
            }

            // The null checks cover views whose create action failed, because RunStartupActions
            // swallows those exceptions.
            if (null != traceView)
            {
                traceView.DataChanged += RefreshViewMenu;
            }

            if (null != callTreeView)
            {
                callTreeView.DataChanged += RefreshViewMenu;
            }

            if (null != callerCalleeView)
            {
                // callerCalleeView raises ContentChanged rather than DataChanged, but it refreshes
                // the same view menu.
                callerCalleeView.ContentChanged += RefreshViewMenu;
            }

            if (null != functionView)
            {
                functionView.DataChanged += RefreshViewMenu;
            }

            ResumeLayout(true);
            #endregion

            // These handlers are attached after ResumeLayout, so none of them can fire during the
            // setup above.
            Closed += IgnoreEvent;

            // We can warn the user that things are going to close. 
            Closing += SaveWorkspaceOnClosing;

            // whenever any updates are received, display it in the status tab.
            this.BusyChanged += this.OnMainProgressChanged;

            CancelRequested += OnSecondaryProgressChanged;

            // listen to progress events from the background componens.
            //
            var infoList = new System.Collections.Generic.List<ITraceView>
            {
                traceView,
                callTreeView,
                functionView,
                callerCalleeView,
                callstackHistoryView,
                callHistoryView,
                findResultsCallstackView,
                findResultsFunctionView,
                findResultsCallerCalleeView,
                cpuUsageView,
                layerBreakDownView,
                systemEventsView
            };

            // Null views are skipped. Any exception while subscribing is ignored, so one view can
            // leave its events unconnected without affecting the others.
            foreach (ITraceView view in infoList)
            {
                if (null == view)
                {
                    continue;
                }

                try
                {
                    System.Diagnostics.Trace.WriteLine(view.ToString());
                    view.LoadProgress += OnMainProgressChanged;
                    // A view's cancellation is routed to IsCancelRequested, separate from its
                    // progress updates.
                    view.WasCanceled += IsCancelRequested;
                }
                catch
                {
                }
            }

            // finished with initializing
            //
            ShowHints = true;
            SkipWarnings = true;
            menuEntry44.Checked = true;
            layoutMenuItem.Checked = true;

            // Instance is set only after all views and handlers are wired, so code that reads it
            // sees a fully set-up form.
            Instance = this;
            try
            {
                // The layout store is built from the configured registry path and a string-table
                // entry. If the constructor throws, layoutStore keeps its previous value.
                this.layoutStore = new RegistryLayoutStore(
                    this,
                    SpeedTraceConfiguration.RegistryPath,
                    StringTable.ReadString(100490),
                    false);
            }
            catch
            {

            }
        }

        internal bool CanClose()
        {
            // With no trace session this returns false. Otherwise the session decides, called with
            // false.
            return this.TraceSession != null && this.TraceSession.CanClose(false);
        }

        internal bool CanSave()
        {
            return this.TraceSession != null && this.TraceSession.CanSave(false);
        }

        #region both Initialization and update logic deal with the reloading of the views when trace is reloaded.

        /// <summary>
        /// Will contruct all views.
        /// </summary>
        private void RunStartupActions()
        {
            // Each action builds one view on this form. They run in list order, and a failing
            // action does not stop the ones after it.
            var z = new System.Collections.Generic.List<System.Action<MainForm>>
            {
                CreateTraceView,
                CreateCallTreeView,
                CreateFunctionView,
                CreateSummaryView,
                CreateThreadStackView,
                CreateSourceView,
                CreateHexView,
                CreateHistogramView,
                CreateIoEventsView,
                CreateAsyncTasksView,
                CreateRegistryEventsView,
                CreateNetworkEventsView,
                CreateDebugOutputEventsView,
                CreateUserMarkEventsView,
                CreateCallHistoryView,
                CreateCallstackHistoryView,
                CreateFindResultsTraceView,
                CreateCpuUsageView,
                CreateLayerBreakDownView,
                CreateSystemEventsView,
                CreateUserMarksView,
                CreateShowMethodPairs,
                CreateFindResultsFunctionView,
                CreateFindResultsCallstackView,
                CreateFindResultsCallerCalleeView,
                CreateShowBookmarksTrace
            };

            // The pending counter is a one-element array so InvokeStartupAction can decrement the
            // shared value under a lock. It starts at the number of actions, 26.
            var zCount = new[] { z.Count };

            for (var i = 0; i < z.Count; i++)
            {
                var
                    ze = z[i];
                try
                {
                    this.InvokeStartupAction(ze, ref zCount);
                }
                catch
                {
                }
            }
            // The caller/callee view is built directly here rather than through the action list.
            this.callerCalleeView = new Pelreza.SpeedTrace.TraceAnalyzer.CallerCalleeView();

            // This waits until every action has reported back. It pumps window messages every 10
            // ms so the UI stays responsive while waiting.
            while (zCount[0] > 0)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private void InvokeStartupAction(object action, ref int[] pending)
        {
            try
            {
                var
                    a = action as System.Action<MainForm>;
                // If the object is not an Action of MainForm, nothing runs, but the counter is
                // still decremented below.
                a?.Invoke(this);
            }
            catch
            {

            }
            // The decrement runs whether the action succeeded, threw, or was skipped, so the wait
            // loop in RunStartupActions always sees one decrement per action.
            lock (this)
            {
                pending[0]--;
            }
        }

        #endregion

        #region Somewhat ugly UI Helper Methods

        private void ApplyBackColor(System.Windows.Forms.Control control, int mode = 0)
        {
            // This color matches the one OnPaint uses.
            var backColor = System.Drawing.Color.FromArgb(238, 238, 242);
            // In mode 0 the color goes to the form itself and its menu strip, main tool strip and
            // content panel. Every mode resets the form's padding to zero.
            if (0 == mode)
            {
                BackColor = backColor;
                MainMenuStrip.BackColor = backColor;
                mainToolStrip.BackColor = backColor;
                contentPanel.BackColor = backColor;
            }
            Padding = new Padding(0, 0, 0, 0);
        }

        /// <summary>
        /// Paint routine.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // This is the same light gray as in ApplyBackColor.
            var
                backColor = System.Drawing.Color.FromArgb(238, 238, 242);
            // Draws only the outline of the clip rectangle in the background color; nothing is
            // filled.
            e.Graphics.DrawRectangle(new System.Drawing.Pen(new System.Drawing.SolidBrush(backColor)), e.ClipRectangle);
        }

        private void OnMouseWheelZoom(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Wheel zoom works only while Ctrl is held; otherwise the wheel event is ignored here.
            if (0 != (Control.ModifierKeys & Keys.Control))
            {
                // A negative delta (wheel turned toward the user) zooms out. Any other delta,
                // including zero, zooms in.
                if (0 > e.Delta)
                {
                    OnZoomOut(null, null);
                }
                else
                {
                    OnZoomIn(null, null);
                }
            }
        }

        /// <summary>
        /// Closes the trace session and releases the notify icons when the form closes.
        /// </summary>
        private void ReleaseResources(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Shutdown comes first. If it throws, the icons below are not cleared, and the
            // exception is swallowed so closing continues.
            try
            {
                // close the trace session
                TraceSession.Shutdown();

                // Remove the notify-icon to avoid icon-cache issues
                notifyIcon.Icon = null;
                this.busyIcon = null;
                this.alertIcon = null;
            }
            catch
            {
                // can't do anything here, just let it fail and exit the application.
            }
        }

        /// <summary>
        /// Compute the default size the main form should take.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String)")]
        private static System.Drawing.Size GetDefaultWindowSize()
        {
            // The start rectangle is chosen so that the first Union takes the first screen's left
            // and top edges.
            var bounds = new Rectangle(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
            foreach (Screen scr in Screen.AllScreens) bounds = Rectangle.Union(bounds, scr.Bounds);

            // Each dimension is capped separately. For example, a single 1920x1080 screen gives
            // 1280x1024, and a 1366x768 screen gives 1280x768.
            int
                desiredWidth = System.Math.Min(1280, bounds.Width),
                desiredHeight = System.Math.Min(1024, bounds.Height);
            return new System.Drawing.Size(desiredWidth, desiredHeight);
        }

        /// <summary>
        /// Closes the form on the UI thread.
        /// </summary>
        private void CloseOnUiThread(object sender, bool closing)
        {
            // When called from another thread, the method re-invokes itself on the UI thread with
            // the same arguments and blocks until that call finishes. Exceptions from Invoke are
            // ignored.
            if (TextMatcher.IsInvokeRequired(this))
            {
                try
                {
                    // ReSharper disable once UnusedVariable
                    var
                        zznotused = this.Invoke(new InvokeCallback(this.CloseOnUiThread), sender, closing);
                }
                catch
                {
                }
            }
            else
            {
                // initialized is set just before Close, while already on the UI thread.
                initialized = true;
                this.Close();
            }
        }

        private void DisposeTraceSession(object sender, System.EventArgs e)
        {
            // initialized is set before shutdown. A failing Shutdown is ignored, but Dispose still
            // runs afterward and outside the try.
            initialized = true;
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                // close the trace session
                this.TraceSession.Shutdown();
            }
            catch
            {
                // can't do anything here, just let it fail and exit the application.
            }
            this.TraceSession.Dispose();
        }

        private void RaiseBusyChanged(object sender, System.EventArgs e)
        {
            // Copying the field to a local means a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            var
                handler = this.progressHandler;
            handler?.Invoke(this, ProgressEventArgs.Completed);
        }

        /// <summary>
        /// Negates the value, then splits it: major = value / 10000, minor = the remainder / 100.
        /// For example, -12345 gives 12345, so major = 1 and minor = 23. The error message is
        /// shown, the application exits, and 12345 is returned.
        /// </summary>
        private static int FormatElapsedAndExit(int elapsed)
        {
            elapsed = -elapsed;
            var
                major = elapsed / 100 / 100;
            var
                minor = (elapsed - 10000 * major) / 100;

            string
                message = string.Format(StringTable.ReadString(100517), major, minor);
            MessageService.ShowError(message, StringTable.ReadString(100777));
            System.Windows.Forms.Application.Exit();
            return elapsed;
        }

        #endregion
    }
}
