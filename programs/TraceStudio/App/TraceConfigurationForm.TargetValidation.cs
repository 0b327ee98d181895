/*
 * Event handlers and checks behind the trace configuration form. Picker dialogs write their choice
 * into a text box and most then call ValidateInputPath, while checkbox handlers lock or unlock
 * dependent controls. The action buttons pass ProjectNode to whichever handler delegate is set.
 * ValidateExecutablePath and ValidateOutputStorage report problems through
 * validationErrorProvider; the storage check also throws ArgumentException, which
 * OnSecondaryActionClick catches. Background checks go from ScheduleValidation to a thread-pool
 * item, which marshals ApplyValidation back onto the form's thread.
 */
namespace App {
	internal sealed partial class TraceConfigurationForm : global::WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDocument , global::WeifenLuo.WinFormsUI.Docking.IDockContent, global::WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, global::System.ComponentModel.ISupportInitialize, IShutdownPolicy {
		private void EnableLimitControls ( bool enable ) {
			// Limit controls stay as they are only when the command line (lower-cased) contains
			// the decoded string or an environment variable of that name has a value; otherwise
			// enable is forced to false.
			if ( !global::System.Environment.CommandLine.ToLower ().Contains ( StringResources.DecodeString ( 21843 ) ) ) {
				if ( string.IsNullOrEmpty ( global::System.Environment.GetEnvironmentVariable ( StringResources.DecodeString ( 21843 ) ) ) ) {
					enable = false;
				}
			}
			// The &= means this method can only turn these controls off, never back on; a control
			// already disabled stays disabled even when enable is true.
			limitLabel.Enabled &= enable;
			thresholdLabel.Enabled &= enable;
			thresholdNumeric.Enabled &= enable;
			limitNumeric.Enabled &= enable;
		}
		private void OnBrowseOutputDirectoryClick ( object sender , global::System.EventArgs e ) {
			try {
				var dialog = new global::System.Windows.Forms.FolderBrowserDialog {
					RootFolder = global::System.Environment.SpecialFolder.MyComputer
				};
				string initialPath;
				// The dialog opens at the path already typed in userNameTextBox, or at the
				// configured OutputDir when that box is empty.
				if ( !string.IsNullOrEmpty ( userNameTextBox.Text ) ) {
					initialPath = userNameTextBox.Text;
				} else {
					initialPath = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
				}
				dialog.SelectedPath = initialPath;
				dialog.ShowNewFolderButton = true;
				if ( dialog.ShowDialog () != global::System.Windows.Forms.DialogResult.OK ) {
					return;
				}
				userNameTextBox.Text = dialog.SelectedPath;
				includeStackTracesCheckBox.Checked = true;
				// The folder change is saved through OnFormClosing, called directly with null
				// arguments.
				OnFormClosing ( null , null );
			}
			catch ( System.Exception ex ) {
				// Any failure in the dialog or the follow-up calls is logged and not rethrown, so
				// the click never ends in an unhandled exception.
				LogMessage3 ( ex.ToString () );
			}
		}
		private void OnAntialiasCheckedChanged ( object sender , global::System.EventArgs e ) {
			// While antialias is on, bold and italic are forced on and locked; turning antialias
			// off unlocks them but leaves them checked.
			if ( antialiasCheckBox.Checked ) {
				boldCheckBox.Enabled = false;
				boldCheckBox.Checked = true;
				italicCheckBox.Enabled = false;
				italicCheckBox.Checked = true;
				return;
			}
			boldCheckBox.Enabled = true;
			italicCheckBox.Enabled = true;
		}
		private void OnSelectServiceClick ( object sender , global::System.EventArgs e ) {
			serviceChooser = new global::Pelreza.SpeedTrace.UserInterface.ServiceSelector.ServiceSelector {
			};
			var result = ( ( global::System.Windows.Forms.Form ) serviceChooser ).ShowDialog ( ( global::System.Windows.Forms.IWin32Window ) this );
			if ( result != global::System.Windows.Forms.DialogResult.OK ) {
				return;
			}
			// Only the service name is copied; the text then goes through the same path validation
			// as a browsed folder.
			storagePathTextBox.Text = serviceChooser.SelectedService.ServiceName;
			ValidateInputPath ( null , null );
		}
		private void OnSelectIisSiteClick ( object sender , global::System.EventArgs e ) {
			iisSiteChooser = new global::Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector.IISWebSiteSelector {
				// The site list is read from the computer named in exportPathTextBox.
				TargetComputerName = exportPathTextBox.Text
			};
			var result = ( ( global::System.Windows.Forms.Form ) iisSiteChooser ).ShowDialog ( ( global::System.Windows.Forms.IWin32Window ) this );
			if ( result != global::System.Windows.Forms.DialogResult.OK ) {
				return;
			}
			// Two boxes are filled from the chosen site: its display text and its application
			// pool.
			filterExpressionTextBox.Text = iisSiteChooser.SelectedSiteAsText;
			hostTextBox.Text = iisSiteChooser.SelectedSite.AppPool;
			ValidateInputPath ( null , null );
		}
		private void OnBrowseStoragePathClick ( object sender , global::System.EventArgs e ) {
			var dialog = new global::System.Windows.Forms.FolderBrowserDialog {
				RootFolder = global::System.Environment.SpecialFolder.MyComputer ,
				ShowNewFolderButton = false
			};
			// An empty box leaves SelectedPath null so the dialog uses its default start point
			// instead of an empty path.
			dialog.SelectedPath = string.IsNullOrEmpty ( storagePathTextBox.Text ) ? null : storagePathTextBox.Text;
			if ( dialog.ShowDialog () == global::System.Windows.Forms.DialogResult.OK ) {
				storagePathTextBox.Text = dialog.SelectedPath;
				ValidateInputPath ( null , null );
			}
		}
		private void OnStrikeoutCheckedChanged ( object sender , global::System.EventArgs e ) {
			( ( TraceOptions ) fontSetting ).IsEnabled = strikeoutCheckBox.Checked;
			// The checkbox drives both the IsEnabled flag on fontSetting and the four dependent
			// controls, so both stay in step.
			captureArgumentsCheckBox.Enabled = strikeoutCheckBox.Checked;
			profileCustomRadioButton.Enabled = strikeoutCheckBox.Checked;
			profileDescriptionTextBox.Enabled = strikeoutCheckBox.Checked;
			profileDefaultRadioButton.Enabled = strikeoutCheckBox.Checked;
		}
		private void OnFontNameTextChanged ( object sender , global::System.EventArgs e ) {
			var text = fontNameTextBox.Text;
			// The Trim check makes whitespace-only text count as empty, so "  " unchecks sampling
			// just like "".
			if ( string.IsNullOrEmpty ( text ) || string.IsNullOrEmpty ( text.Trim () ) ) {
				enableSamplingCheckBox.Checked = false;
				return;
			}
			enableSamplingCheckBox.Checked = true;
		}
		private void OnFontNameValidating ( object sender , global::System.ComponentModel.CancelEventArgs e ) {
			var text = fontNameTextBox.Text;
			if ( string.IsNullOrEmpty ( text ) || string.IsNullOrEmpty ( text.Trim () ) ) {
				enableSamplingCheckBox.Checked = false;
				fontNameTextBox.Enabled = false;
			}
			// The rest runs only when nameTextBox has text that filePath contains,
			// case-insensitively; for example "app" matches "C:\MyApp\run.exe".
			if ( nameTextBox.Text == null ) {
				return;
			}
			if ( nameTextBox.Text.Length == 0 ) {
				return;
			}
			if ( !filePath.ToLower ().Contains ( nameTextBox.Text.ToLower () ) ) {
				return;
			}
			// With the default box unchecked, the font name is cleared and nameTextBox is
			// disabled, and no pattern is built.
			if ( !defaultCheckBox.Checked ) {
				fontNameTextBox.Text = "";
				nameTextBox.Enabled = false;
				return;
			}
			if ( !IsPathRelative ) {
				var storagePath = storagePathTextBox.Text.Trim ();
				// For a non-relative path, surrounding '*' and '"' are stripped from the storage
				// path and the result is wrapped in the decoded string on both sides.
				var pattern = StringResources.DecodeString ( 1446 ) + storagePath.Trim ( new char[] {
					'*'
				} ).Trim ( new char[] {
					'\"'
				} ) + StringResources.DecodeString ( 1446 );
				pattern = pattern.Replace ( StringResources.DecodeString ( 1449 ) , StringResources.DecodeString ( 1446 ) );
				// If the finished pattern equals that wrapper string on its own, the box gets
				// empty text.
				if ( pattern == StringResources.DecodeString ( 1446 ) ) {
					pattern = "";
				}
				fontNameTextBox.Text = pattern;
			}
		}
		private void OnNameValidating ( object sender , global::System.ComponentModel.CancelEventArgs e ) {
			var text = nameTextBox.Text;
			if ( string.IsNullOrEmpty ( text ) || string.IsNullOrEmpty ( text.Trim () ) ) {
				defaultCheckBox.Checked = false;
			}
		}
		private void OnSaveClick ( object sender , global::System.EventArgs e ) {
			try {
				// The counter guards against re-entry: a second click arriving while a save is
				// still running sees a count above 1, logs and returns.
				global::System.Threading.Interlocked.Increment ( ref pendingCount );
				if ( pendingCount > 1 ) {
					System.Diagnostics.Trace.WriteLine ( StringResources.DecodeString ( 1454 ) );
					return;
				}
				// The node is marked handled, New is disabled, the tab text is refreshed and the
				// dirty flag is cleared before the handler runs.
				ProjectNode.Handled = true;
				newToolButton.Enabled = false;
				UpdateTabTextDirty ();
				hasPendingChanges = false;
				// The delegate is copied to a local so the null check and the call see the same
				// value.
				var handler = primaryValueBinding;
				if ( handler == null ) {
					return;
				}
				handler ( this , ProjectNode );
			}
			finally {
				// The finally block runs on every exit, including the early returns, so each
				// increment is matched by a decrement.
				global::System.Threading.Interlocked.Decrement ( ref pendingCount );
			}
		}
		private void OnSecondaryActionClick ( object sender , global::System.EventArgs e ) {
			try {
				var handler = secondaryValueBinding;
				if ( handler == null ) {
					return;
				}
				handler ( this , ProjectNode );
			}
			catch ( global::System.ArgumentException ) {
				// An ArgumentException from the handler, the type ValidateOutputStorage throws,
				// turns the running state off instead of escaping the click.
				SetRunningState ( false );
			}
		}
		private void OnTertiaryActionClick ( object sender , global::System.EventArgs e ) {
			var handler = tertiaryValueBinding;
			if ( handler == null ) {
				return;
			}
			handler ( this , ProjectNode );
		}
		private void OnQuaternaryActionClick ( object sender , global::System.EventArgs e ) {
			var handler = quaternaryValueBinding;
			if ( handler == null ) {
				return;
			}
			handler ( this , ProjectNode );
		}
		public void Stop () {
			RefreshOutputEstimate ();
		}
		private void ScheduleValidation ( bool silent ) {
			// The flag is boxed as the work-item state and unboxed by ApplyValidation on the
			// form's thread.
			global::System.Threading.ThreadPool.QueueUserWorkItem ( new global::System.Threading.WaitCallback ( OnValidationWorkItem )  , ( object ) silent );
		}
		private void OnValidationWorkItem ( object state ) {
			try {
				// A read-only form skips validation entirely.
				if ( isReadOnly ) {
					return;
				}
				global::System.Action < object > action = new global::System.Action < object > ( ApplyValidation );
				// ApplyValidation is marshalled onto the form's thread because it touches
				// controls, which must not be changed from a thread-pool thread.
				PathHelper.InvokeOnControl ( ( global::System.Windows.Forms.Control ) this , action , new object[] {
					state
				} );
			}
			catch {
			}
		}
		private bool ValidateTarget ( bool reportMissing , bool silent ) {
			// The check is skipped when attaching to a process or before the form's handle exists.
			// The method returns true in every case and reports problems only through the error
			// provider.
			if ( ParentProject.AttachToProcess ) {
				return true;
			}
			if ( !base.Created ) {
				return true;
			}
			ValidateExecutablePath ( reportMissing , silent );
			return true;
		}
		private bool ValidateExecutablePath ( bool reportMissing , bool silent ) {
			// An executable is required only when attachRadioButton is unchecked.
			var requiresExecutable = !attachRadioButton.Checked;
			var resolvedPath = PathHelper.ResolvePath ( ResolvedLocation );
			if ( requiresExecutable ) {
				if ( !System.IO.File.Exists ( resolvedPath ) ) {
					string message , error;
					if ( !string.IsNullOrEmpty ( resolvedPath.Trim () ) ) {
						// When a path is given but missing and reportMissing is false, the method
						// returns at once and the error already shown on pathTextBox is left
						// unchanged.
						if ( !reportMissing ) {
							return true;
						}
						message = StringResources.DecodeString ( 1485 ) + ResolvedLocation + StringResources.DecodeString ( 1498 );
						message += StringResources.DecodeString ( 1670 );
						error = StringResources.DecodeString ( 1005 );
					} else {
						// A blank path is always reported, whatever reportMissing says.
						message = StringResources.DecodeString ( 1771 );
						error = StringResources.DecodeString ( 2035 );
					}
					// silent only suppresses the log entry; the error icon on pathTextBox is still
					// set.
					if ( !silent ) {
						LogError ( message , new object[0] );
					}
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) pathTextBox , error );
					return false;
				}
			}
			// Reaching here clears any earlier error on pathTextBox.
			validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) pathTextBox , "" );
			return true;
		}
		private static bool IsLocalComputer ( string computerName ) {
			return PathHelper.IsLocalComputer ( computerName );
		}
		private void OnEnableSamplingCheckedChanged ( object sender , global::System.EventArgs e ) {
			fontNameTextBox.Enabled = enableSamplingCheckBox.Checked;
		}
		private void OnSelectComputerClick ( object sender , global::System.EventArgs e ) {
			var dialog = new ComputerNameDialog {
			};
			if ( dialog.ShowDialog () == global::System.Windows.Forms.DialogResult.OK ) {
				exportPathTextBox.Text = dialog.SelectedComputer.Name;
			}
			// The page refresh runs even when the dialog is cancelled.
			OnPageSelected ( sender , e );
		}
		private void OnAutoStartCheckedChanged ( object sender , global::System.EventArgs e ) {
			reportPathTextBox.Enabled = autoStartCheckBox.Checked;
		}
		private void OnValidationTriggered ( object sender , global::System.EventArgs e ) {
			QueueBackgroundValidation ();
		}
		private bool ValidateOutputStorage () {
			// Storage is not checked during an update or when exportPathTextBox names another
			// computer.
			if ( isUpdating ) {
				return true;
			}
			if ( !IsLocalComputer ( exportPathTextBox.Text ) ) {
				return true;
			}
			var project = ParentProject;
			// Only the first process of the first target computer is used for the buffer settings.
			var traceBuffer = project.TargetComputer [ 0 ].TargetProcess [ 0 ].TraceBuffer;
			var outputDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
			if ( traceBuffer.OutputStorageDirectoryEnabled ) {
				outputDirectory = traceBuffer.OutputStorageDirectory;
			}
			if ( !global::System.IO.Directory.Exists ( outputDirectory ) ) {
				try {
					// A missing output directory is created; if that fails, the error is shown on
					// userNameTextBox and thrown.
					global::System.IO.Directory.CreateDirectory ( outputDirectory );
				}
				catch ( global::System.Exception ) {
					var createError = StringResources.DecodeString ( 2054 ) + outputDirectory + StringResources.DecodeString ( 2121 );
					mainTabControl.SelectedTab = routeAuthTab;
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) userNameTextBox , createError );
					throw new global::System.ArgumentException ( createError );
				}
			}
			if ( traceBuffer.AutoSaveToDisk ) {
				decimal freeSpace;
				try {
					freeSpace = Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetFreeDiskSpace ( outputDirectory );
				}
				catch {
					// When free space cannot be read in auto-save mode, it is set to one so the
					// size check below still runs, and the read error is shown without throwing.
					freeSpace = global::System.Decimal.One;
					var freeSpaceError = StringResources.DecodeString ( 2138 ) + outputDirectory + StringResources.DecodeString ( 2121 );
					mainTabControl.SelectedTab = routeAuthTab;
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) userNameTextBox , freeSpaceError );
				}
				if ( ( decimal ) traceBuffer.AutoSaveMaxSize > freeSpace ) {
					var freeSpaceMb = freeSpace / new decimal ( MegabyteInBytes );
					var maxSizeMb = traceBuffer.AutoSaveMaxSize / MegabyteInBytes;
					// The reported total is the per-file maximum in MB times portNumeric; for
					// example, a maximum of 200 MegabyteInBytes with portNumeric at 3 shows 600.
					var totalSizeMb = ( decimal ) maxSizeMb * portNumeric.Value;
					var diskError = StringResources.DecodeString ( 21504 ) + traceBuffer.OutputStorageDirectory + StringResources.DecodeString ( 21585 ) + totalSizeMb.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 21864 ) + freeSpaceMb.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 21903 );
					mainTabControl.SelectedTab = routeAuthTab;
					// In auto-save mode a disk shortfall only shows an error; it does not throw.
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) userNameTextBox , diskError );
				}
				if ( IsLocalComputer ( exportPathTextBox.Text ) ) {
					// Available memory in MB is converted to bytes so it can be compared with the
					// cache size in bytes.
					var maxMemory = new decimal ( MegabyteInBytes ) * MemoryLimits.GetAvailableMegabytes ();
					if ( ( decimal ) traceBuffer.AutoSaveCacheSize > maxMemory ) {
						var maxMemoryMb = maxMemory / new decimal ( MegabyteInBytes );
						var cacheSizeMb = traceBuffer.AutoSaveCacheSize / MegabyteInBytes;
						var cacheError = StringResources.DecodeString ( 22059 ) + cacheSizeMb.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 22184 ) + maxMemoryMb.ToString ( StringResources.DecodeString ( 21454 ) );
						mainTabControl.SelectedTab = routeAuthTab;
						validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) maxEntriesNumeric , cacheError );
						// A cache larger than available memory throws, unlike the disk shortfall
						// above.
						throw new global::System.ArgumentException ( cacheError );
					}
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) maxEntriesNumeric , "" );
				} else {
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) maxEntriesNumeric , "" );
				}
			} else {
				var maxMemory = new decimal ( MegabyteInBytes ) * MemoryLimits.GetAvailableMegabytes ();
				var limitMb = traceBuffer.Limit / MegabyteInBytes;
				decimal freeSpace;
				// Without auto-save, the whole buffer limit must fit in memory; this error
				// switches tabs and throws but sets no error icon.
				if ( ( decimal ) traceBuffer.Limit > maxMemory ) {
					var maxMemoryMb = maxMemory / new decimal ( MegabyteInBytes );
					var memoryError = StringResources.DecodeString ( 22225 ) + maxMemoryMb.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 22184 ) + limitMb.ToString ( StringResources.DecodeString ( 21454 ) );
					mainTabControl.SelectedTab = routeAuthTab;
					throw new global::System.ArgumentException ( memoryError );
				}
				try {
					freeSpace = Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetFreeDiskSpace ( outputDirectory );
				}
				catch {
					var freeSpaceError = StringResources.DecodeString ( 2138 ) + outputDirectory + StringResources.DecodeString ( 2121 );
					mainTabControl.SelectedTab = routeAuthTab;
					// In this mode, failing to read free space is fatal and throws.
					throw new global::System.ArgumentException ( freeSpaceError );
				}
				if ( ( decimal ) traceBuffer.Limit > freeSpace ) {
					var freeSpaceMb = freeSpace / new decimal ( MegabyteInBytes );
					var limit = traceBuffer.Limit;
					var diskError = StringResources.DecodeString ( 21504 ) + traceBuffer.OutputStorageDirectory + StringResources.DecodeString ( 21585 ) + limit.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 21864 ) + freeSpaceMb.ToString ( StringResources.DecodeString ( 21454 ) ) + StringResources.DecodeString ( 21903 );
					mainTabControl.SelectedTab = routeAuthTab;
					validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) userNameTextBox , diskError );
					throw new global::System.ArgumentException ( diskError );
				}
			}
			// The write check runs last in both modes and is reached only when no earlier step has
			// thrown.
			if ( !Pelreza.SpeedTrace.Migration.DirectoryPermissionInfo.IsDirectoryWritable ( outputDirectory ) ) {
				var writeError = StringResources.DecodeString ( 2201 ) + outputDirectory + StringResources.DecodeString ( 2121 );
				mainTabControl.SelectedTab = routeAuthTab;
				validationErrorProvider.SetError ( ( global::System.Windows.Forms.Control ) userNameTextBox , writeError );
				throw new global::System.ArgumentException ( writeError );
			}
			return true;
		}
		private void OnInputChanged ( object sender , global::System.EventArgs e ) {
			QueueBackgroundValidation ();
			// Queues a background check and then refreshes the file selection straight away.
			OnFileSelected ( null , null );
		}
		private static string FormatCount ( int count ) {
			// A count of 0 gives empty text, 1 gives a fixed string, and any other count is
			// formatted into a template.
			switch ( count ) {
				 case 0:
					return "";
				 case 1:
					return StringResources.DecodeString ( 2244 );
				 default:
					return string.Format ( StringResources.DecodeString ( 2267 ) , count );
			}
		}
	}
}
