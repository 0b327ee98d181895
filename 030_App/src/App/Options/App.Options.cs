/*
 * Handles the events of a docked settings panel for a tracing project. Dialog buttons fill the
 * computer, folder, site and argument boxes, and text-changed and validating handlers keep check
 * boxes and enabled states in step with those boxes. Validation runs two ways: a thread-pool
 * worker checks whether the target computer can be reached and passes the result back to the UI
 * thread through Invoke, while ValidateStartCommand checks the active project's start command,
 * output storage and target path in turn. Each failing check sets an error-provider message and
 * throws ArgumentException, and ValidateWithRetry wraps Validate in an Abort/Retry/Ignore loop.
 * Apply, cancel and close clicks are relayed as project events that carry SelectedNode.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options {
	sealed partial class TraceSettingsPanel2 : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, WeifenLuo.WinFormsUI.Docking.IDockContent, WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard {
		/// <summary>
		/// Opens the site selector for the computer named in ComputerNameBox and keeps the chooser
		/// in a field; on OK its site text goes to CleanedArgumentsBox and validation is rerun,
		/// while any other result changes nothing.
		/// </summary>
		void OnSelectIisSiteClicked(object sender, System.EventArgs e)
		{
			websiteChooser = new Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector() {
				TargetComputerName = ComputerNameBox.Text
			};

			if(websiteChooser.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return ;
			}
			CleanedArgumentsBox.Text = websiteChooser.SelectedSiteAsText;
			
			ValidateArguments(null, null);
		}

		void OnBrowseFolderClicked(object sender, System.EventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog() {
				RootFolder = System.Environment.SpecialFolder.MyComputer,
				ShowNewFolderButton = false
			};
			
			// An empty ArgumentsBox passes null, so the dialog opens at its root folder instead of
			// being given an empty path.
			dialog.SelectedPath = !string.IsNullOrEmpty(ArgumentsBox.Text) ? ArgumentsBox.Text : null; 
			
			if(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				ArgumentsBox.Text = dialog.SelectedPath;
				ValidateArguments(null, null);
			}
		}

		
		/// <summary>
		/// Whitespace counts as empty here, so "  " unchecks the arguments check box and " -x "
		/// checks it.
		/// </summary>
		void OnArgumentsTextChanged(object sender, System.EventArgs e)
		{
			string text = StartArgumentsBox.Text;
			
			if(string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim())) {
				StartArgumentsCheckBox.Checked = false;
				return ;
			}
			
			StartArgumentsCheckBox.Checked = true;
		}

		
		/// <summary>
		/// The start arguments are rewritten only when the command text is non-empty, appears
		/// within CurrentFilePath, the process check box is checked and file mode is off; each
		/// earlier return stops before the rewrite.
		/// </summary>
		void OnArgumentsValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string text = StartArgumentsBox.Text;
			if(string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim())) {
				StartArgumentsCheckBox.Checked = false;
				StartArgumentsBox.Enabled = false;
			}
				
			if(StartCommandBox.Text == null) {
				return ;
			}
				
			if(StartCommandBox.Text.Length < 1) {
				return ;
			}
				
			// Both sides are lowered first, so a command "App.EXE" matches a path ending in
			// "app.exe".
			if(!CurrentFilePath.ToLower().Contains(StartCommandBox.Text.ToLower())) {
				return ;
			}
				
			// With the process check box unchecked, the arguments are cleared and the command box
			// is disabled instead.
			if(!ProcessEnabledCheckBox.Checked) {
				StartArgumentsBox.Text = "";
				StartCommandBox.Enabled = false;
				return ;
			}
				
			if(UseFileMode) {					
				return ;
			}
			
			string content = ArgumentsBox.Text.Trim();	
			// Leading and trailing '*' and '"' are stripped from the trimmed text, the rest is
			// placed between two copies of string 1443, and every occurrence of string 1446 is
			// then replaced by string 1443.
			string k = StringTable.GetString(1443) + content.Trim('*').Trim('"') + StringTable.GetString(1443);				
			k = k.Replace(StringTable.GetString(1446), StringTable.GetString(1443));											
			// When the built value collapses to exactly one copy of the wrapper string, the box is
			// cleared instead.
			if(k == StringTable.GetString(1443)) k = "";													
			StartArgumentsBox.Text = k;								
		}

		/// <summary>
		/// An empty or whitespace-only command unchecks the process check box; non-empty text
		/// leaves it as it is.
		/// </summary>
		void OnFilterValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string text = StartCommandBox.Text;
			
			if(string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim())) {
				ProcessEnabledCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// The start button is disabled before StartRequested is raised; ValidateStartCommand
		/// enables it again when a check fails.
		/// </summary>
		void OnStartClicked(object sender, System.EventArgs e)
		{
			UpdateDirtyState();
			
			stopRequested = false;
			startButton.Enabled = false;
			
			StartRequested?.Invoke(this,SelectedNode);
		}

		
		void RelayApplyRequested(object sender, System.EventArgs e)
		{
			// Copying the event into a local first means a subscriber removed between the null
			// check and the call cannot cause a null call; the two handlers below follow the same
			// pattern.
			ProjectEventHandler handler = ApplyRequested;
			if (handler == null) return;
			handler.Invoke(this, SelectedNode);
		}
		
		void RelayCancelRequested(object sender, System.EventArgs e)
		{
			ProjectEventHandler handler = CancelRequested;
			if (handler == null) return;
			handler.Invoke(this, SelectedNode);
		}
		
		void RelayCloseRequested(object sender, System.EventArgs e)
		{
			ProjectEventHandler handler = CloseRequested;
			if (handler == null) return;
			handler.Invoke(this, SelectedNode);
		}
		
		public void Reset()
		{
			bool result = RefreshOutputDir();
		}
		
		/// <summary>
		/// Queues RunValidationWorker on the thread pool, so the reachability check does not block
		/// the UI thread.
		/// </summary>
		void ValidateInBackground()
		{
			bool result = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(RunValidationWorker));
		}
		
		/// <summary>
		/// Runs on a pool thread and returns at once once the panel is closing; any exception is
		/// caught and discarded here, so none leaves the worker.
		/// </summary>
		void RunValidationWorker(object stateInfo)
		{
			try {
				if(isClosing) {					
					return ;
				}
				
				bool running = CanConnectToComputer(ComputerNameBox.Text);
				
				ReportValidationResult(running);
			} catch {
			}
		}
		
		/// <summary>
		/// Invoke blocks the worker until OnValidationReported has run on the UI thread; if the
		/// window handle is not created yet, nothing is reported. True is returned in both cases.
		/// </summary>
		bool ReportValidationResult(bool running)
		{
			System.EventHandler handler = new System.EventHandler(OnValidationReported);
			
			if(!Created)
				return true;
			
			Object result = this.Invoke(handler, new object[]{running});
			return true;
		}
		
		void OnValidationReported(object sender, System.EventArgs e)
		{
			// The reachability flag travels through the sender argument, so it is unboxed here.
			bool running = (bool) sender;
			bool result = ValidateTargetPath(running);
		}
		
		/// <summary>
		/// The expanded path must exist only when the "start from desktop" radio is unchecked. A
		/// missing non-empty path passes when the computer is unreachable; when the computer is
		/// reachable, a message naming ResolvedPath is logged and LocationBox is flagged. An empty
		/// path is flagged whether or not the computer is reachable, and every passing case clears
		/// the LocationBox error.
		/// </summary>
		bool ValidateTargetPath(bool running)
		{
			bool checkFilename = !StartFromDesktopRadio.Checked;
			
			string assemblyFilename = ControlHelper.ExpandPath(ResolvedPath);

			if(checkFilename) {
				if(!System.IO.File.Exists(assemblyFilename)) {
					string msg;
					string field;
					
					if(!string.IsNullOrEmpty(assemblyFilename.Trim())) {
						if(!running) {
							return true;
						}
						msg = StringTable.GetString(1451) + ResolvedPath + StringTable.GetString(1464);
						msg += StringTable.GetString(1636);
						field = StringTable.GetString(1002);
					} else {
						msg = StringTable.GetString(1737);
						field = StringTable.GetString(2001);
					}
					
					LogMessage(msg, new object[0]);
					
					errorProvider.SetError(LocationBox, field);
					return false;
				}
			}
			
			errorProvider.SetError(LocationBox, "");
			return true;
		}
		
		static bool CanConnectToComputer(string computerName)
		{
			return ControlHelper.CanConnectToComputer(computerName);
		}
		
		void OnArgumentsCheckedChanged(object sender, System.EventArgs e)
		{
			StartArgumentsBox.Enabled = StartArgumentsCheckBox.Checked;
		}

		void OnBrowseComputerClicked(object sender, System.EventArgs e)
		{
			ComputerSelector selector = new ComputerSelector();
			
			if(selector.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				ComputerNameBox.Text = selector.SelectedComputer.Name;
			}
			
			OnOutputDirChanged(sender, e);
		}

		void OnWorkingDirCheckedChanged(object sender, System.EventArgs e)
		{
			PasswordBox.Enabled = PasswordEnabledCheckBox.Checked;
		}

		void OnRefreshClicked(object sender, System.EventArgs e)
		{
			QueueValidation();
		}
		
		/// <summary>
		/// Returns true without checking when skipOutputValidation is set or the computer cannot be
		/// reached. Otherwise it sets the autosave limits, where 0x6400000 is 104,857,600 and
		/// 0x3200000 is 52,428,800, exactly half.
		/// </summary>
		bool ValidateTraceOutput()
		{
			if(skipOutputValidation)			
				return true;
			
			if(!CanConnectToComputer(ComputerNameBox.Text))		
				return true;
			
			Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTraceBuffer buffer = ActiveProject.TargetComputer[0].TargetProcess[0].TraceBuffer;
			
			buffer.AutoSaveMaxSize = 0x6400000;
			buffer.AutoSaveCacheSize = 0x3200000;
			
			string absTempDir = SpeedTraceConfiguration.OutputDir;
			// The configured output directory is the default; the project's own storage directory
			// replaces it when that is enabled.
			if(buffer.OutputStorageDirectoryEnabled) {
				absTempDir = buffer.OutputStorageDirectory;
			}			
			
			if(!System.IO.Directory.Exists(absTempDir)) {
				// A failure to create a missing directory selects the general tab, flags
				// OutputDirBox and throws with that message, so callers can show it.
				try {
					DirectoryInfo info = System.IO.Directory.CreateDirectory(absTempDir);
				} catch(Exception) {
					string msg = StringTable.GetString(2020) + absTempDir + StringTable.GetString(2087);
					mainTabControl.SelectedTab = generalTabPage;
					errorProvider.SetError(OutputDirBox, msg);
					throw new System.ArgumentException(msg);			
				}
			}
			
			if(buffer.AutoSaveToDisk) {
				decimal freeDiskSpace;
				try {
					freeDiskSpace = DiskspaceChecker.GetFreeDiskSpace(absTempDir);
				} catch {
					freeDiskSpace = 1;
					string msg = StringTable.GetString(2104) + absTempDir + StringTable.GetString(2087);
					mainTabControl.SelectedTab = generalTabPage;
					errorProvider.SetError(OutputDirBox, msg);
				}
				
				bool localComputer = CanConnectToComputer( ComputerNameBox.Text);
			}
			
			string Directory = absTempDir;
			// A directory that cannot be written to is a hard failure and throws in the same way
			// as a failed creation.
			if(!DirectoryPermissionInfo.IsDirectoryWritable( Directory ) ) {
				string msg = StringTable.GetString(2167) + absTempDir + StringTable.GetString(2087);
				mainTabControl.SelectedTab = generalTabPage;
				errorProvider.SetError(OutputDirBox, msg);
				throw new System.ArgumentException(msg);
			}
			
			return true;
		}
		
		void OnSaveAndRefreshClicked(object sender, System.EventArgs e)
		{
			QueueValidation();
			OnPathChanged(null, null);
		}
		
		static string GetStatusText( int time)
		{
			// 0 gives an empty string, 1 gives a fixed text, and any other value, such as 5, is
			// formatted into string 2233.
			switch (time) {
				case 0:
					return "";
				case 1:
					return StringTable.GetString(2210);
				default:
					return string.Format(StringTable.GetString(2233), time);
			}
		}
		
		bool ValidateStartCommand()
		{
			try {
				// BeginInvoke starts the reachability check at once, so it overlaps the project
				// checks; EndInvoke below waits for it only where its result is needed.
				ComputerCheck asynPass = new ComputerCheck(ControlHelper.CanConnectToComputer);
				
				IAsyncResult res = asynPass.BeginInvoke(ComputerNameBox.Text, null, null);
				
				Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project instance = ActiveProject;

				if(!instance.TargetComputer[0].TargetProcess[0].StartCommand.StartFromDesktop) {
					string location = instance.TargetComputer[0].TargetProcess[0].StartCommand.Location;
					string args = instance.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
					
					// Each of the three known locations rejects its arguments case only outside
					// file mode, after selecting the process tab and flagging ArgumentsBox.
					if(location == StringTable.GetString(2264)) {
						if(args.Length == 0) {		
							if(!UseFileMode) {
								string errMsg = StringTable.GetString(2309);
								mainTabControl.SelectedTab = processTabPage;
								errorProvider.SetError(ArgumentsBox, errMsg);
								throw new System.ArgumentException(errMsg);
							}
						}
					} else if(location == StringTable.GetString(2352)) {
						if(args.ToLower() == StringTable.GetString(2391)) {
							if(!UseFileMode) {
								string errMsg = StringTable.GetString(2406);
								mainTabControl.SelectedTab = processTabPage;
								errorProvider.SetError(ArgumentsBox, errMsg);
								throw new System.ArgumentException(errMsg);
							}
						}
						
					} else if(location == ProjectFactory.StoredPathName) {
						if(args.ToLower() == StringTable.GetString(2391)) {
							if(!UseFileMode) {
								string errMsg = StringTable.GetString(2574);
								mainTabControl.SelectedTab = processTabPage;
								errorProvider.SetError(ArgumentsBox, errMsg);
								throw new System.ArgumentException(errMsg);
							}
						}
					}
				}

				// ValidateTraceOutput throws its own messages, so a false result becomes an
				// exception with an empty message.
				if(!ValidateTraceOutput()) {
					throw new System.ArgumentException("");
				}
				
				// The arguments are trimmed of spaces, then quotes, then spaces again before being
				// wrapped, so ' "a b" ' becomes 'a b' between strings 2748 and 2751.
				if(IsPathReadOnly) {
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand c = instance.TargetComputer[0].TargetProcess[0].StartCommand;
					c.Arguments = c.Arguments.Trim(' ');
					c.Arguments = c.Arguments.Trim('"');
					c.Arguments = c.Arguments.Trim(' ');
					c.Arguments = StringTable.GetString(2748) + c.Arguments + StringTable.GetString(2751);
				}
				
				bool result = asynPass.EndInvoke(res);
				
				if(!ValidateOutputDirectory(result)) {
					throw new System.ArgumentException("");
				}
				
				if(!ValidateTargetPath(result)) {
					throw new System.ArgumentException("");
				}
				
				return true;
			} catch {
				startButton.Enabled = true;
				SetActivation(false);
				throw;
			}
		}
		
		void OnValidateClicked(object sender, System.EventArgs e)
		{
			try {
				bool ok = ValidateTraceOutput();
			}
			catch(System.ArgumentException exc) {
				LogMessage( exc.Message, new object[0]);
			}
		}

		/// <summary>
		/// On OK the selected entry name goes, wrapped in string 1443, into StartArgumentsBox and,
		/// unwrapped, into ApplicationPoolFilterBox.
		/// </summary>
		void OnChooseTargetComputerClicked(object sender, System.EventArgs e)
		{
			iisSiteSelector = new IisWebSiteSelectorForm() {
				TargetComputer = ComputerNameBox.Text
			};
			
			if(iisSiteSelector.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
				return ;
			}
			StartArgumentsBox.Text = StringTable.GetString(1443) + iisSiteSelector.SelectedEntryName + StringTable.GetString(1443);
				
			ApplicationPoolFilterBox.Text = iisSiteSelector.SelectedEntryName;
		}

		TraceViewerProxy PathPicker 
		{
			// The proxy is created lazily on first read; setting null makes the next read create a
			// new one.
			get { return pathPicker ?? (pathPicker = new TraceViewerProxy()); }
			set { pathPicker = value; }
		}
		
		#region CreateProject
		
		Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project LoadProjectConfiguration()
		{
			// When called off the UI thread, the load is run on it through Invoke and that result is returned.
			if(ControlHelper.IsInvokeRequired(this)) {
				object result = this.Invoke((System.Delegate) new ProjectProvider(LoadProjectConfiguration));
				return (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project) result;
			}
			
			// The configuration built around traceProject is cloned and the form's values are
			// applied to the clone; name and GUID are then taken from traceProject.
			Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT c = new Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT( ) {
				Project = traceProject
			}.Clone(true);
			Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT config = c;
		
			ApplyToConfiguration( config);
			
			config.Project.Name = traceProject.Name;
			config.Project.GUID = traceProject.GUID;
			
			return config.Project;
		}
		#endregion
		
		void SyncComputerNameText(object sender, System.EventArgs e)
		{
			// Mirrors the filter box into StartArgumentsBox, wrapped in string 1443 on both sides.
			StartArgumentsBox.Text = StringTable.GetString(1443) + ApplicationPoolFilterBox.Text + StringTable.GetString(1443);
		}

		void OnIdleClick(object sender, System.EventArgs e)
		{
			
		}

		void OnReloadClicked(object sender, System.EventArgs e)
		{
			UpdateDirtyState();
		}

		void OnResetClicked(object sender, System.EventArgs e)
		{
			UpdateDirtyState();
		}
		
		void PostNotification(string p0)
		{
			try {
				// Runs the empty handler asynchronously with the text as sender; a failure to
				// start the call is ignored.
				IAsyncResult result = (new EventHandler(OnNotificationDispatched)).BeginInvoke(p0, null, null, null);
			} catch {}
		}
		static void OnNotificationDispatched(object sender, System.EventArgs args)
		{
		}
		
		/// <summary>
		/// Recurses depth-first through every descendant, starting at the panel itself when parent
		/// is null.
		/// </summary>
		void VisitControlTree(Control parent)
		{
			if(parent == null) 
				parent = this;
			
			foreach(Control item in parent.Controls) {
				VisitControlTree(item);
			}
		}

		void VisitChildControls()
		{
			foreach(Control item in this.Controls) {
				AttachLeaveHandlers(item);
			}
		}
		
		bool ValidateWithRetry()
		{
			DialogResult ok = DialogResult.Retry;
			
			// Validate returning false is turned into an exception, so both failure kinds reach
			// the same message box. Abort returns false, Ignore returns true, and Retry validates
			// again.
			while(ok == DialogResult.Retry) {
				try {
					if(!Validate()) {													
						throw new System.ArgumentException("");
					}
				
					return true;
				}
				catch(System.ArgumentException exc) {		
					string errMsg = StringTable.GetString(2774);
					if(!string.IsNullOrEmpty(exc.Message)) {
						// The exception text is appended after a separator only when it is
						// non-empty.
						errMsg += StringTable.GetString(2966) + exc.Message;
					}
					ok = MessageBox.Show(this, errMsg, StringTable.GetString(2995), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
					LogMessage( errMsg, new object[0]);
					
					switch(ok) {
						case DialogResult.Abort:
							return false;
						case DialogResult.Ignore:
							return true;
						default:
							continue;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds OnOutputDirChanged as the Leave handler of every descendant, depth-first, so
		/// leaving any nested field triggers it.
		/// </summary>
		void AttachLeaveHandlers(Control parent)
		{
			foreach(Control item in parent.Controls) {
				item.Leave += new System.EventHandler(OnOutputDirChanged);
				AttachLeaveHandlers(item);
			}
		}
	}
}
