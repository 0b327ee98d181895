/*
 * Event handlers and checks for a trace-settings panel, part of a partial docking window. Control
 * events enable, disable or fill related controls, and then call OnServiceNameValidated,
 * OnTargetComputerChanged or one of the panel's delegate fields with the SelectedNode. A
 * connection check runs on a thread-pool thread and is marshaled back to the UI thread with Invoke
 * before the output file is checked. ValidateBufferSettings checks the first trace buffer's
 * directory, disk space and memory. It reports failures through errorHints and by throwing
 * ArgumentException.
 */
using System;
using System.IO;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Pelreza.SpeedTrace.UserInterface.ServiceSelector;
using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
using Pelreza.SpeedTrace.Migration;

namespace App.Options {
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownGuard {

		void SetControlsEnabled( bool value ) {
			// Unless the lowercased command line contains this string or the environment variable
			// of the same name has a value, value is forced to false.
			if( !Environment.CommandLine.ToLower().Contains( StringTable.GetString( 18743 ) ) )
				if( string.IsNullOrEmpty( Environment.GetEnvironmentVariable( StringTable.GetString( 18743 ) ) ) )
					value = false;
			// Because of &= these controls can only be disabled here and never re-enabled. A
			// control that is already disabled stays disabled even when value is true.
			limitLabel.Enabled &= value;

			cacheSizeLabel.Enabled &= value;

			cacheLimitNumeric.Enabled &= value;
			
			limitNumeric.Enabled &= value;
		}

		private void BrowseOutputDirectory( object sender, System.EventArgs e ) {
			try {
				var openFolderDialog = new FolderBrowserDialog {
					RootFolder = Environment.SpecialFolder.MyComputer
				};
				// The dialog starts at the current text, or at SpeedTraceConfiguration.OutputDir
				// when the box is empty.
				openFolderDialog.SelectedPath = string.IsNullOrEmpty( outputDirBox.Text ) ? SpeedTraceConfiguration.OutputDir : outputDirBox.Text;
				openFolderDialog.ShowNewFolderButton = true;
				if( openFolderDialog.ShowDialog() == DialogResult.OK ) {
					outputDirBox.Text = openFolderDialog.SelectedPath;
					// Picking a folder also turns on the custom output directory option.
					// OnFormClosing is then called with null arguments.
					outputDirCheckBox.Checked = true;
					OnFormClosing( null, null );
				}
			} catch( System.Exception ex ) {
				// Any failure, including one from the dialog, is shown as a message instead of
				// being thrown further.
				ShowMessage( ex.ToString() );
			}
		}

		private void OnContinuousCheckedChanged( object sender, EventArgs e ) {
			// Continuous mode forces full capture and verbose on and locks them. Unchecking it
			// only unlocks the two boxes and leaves them checked.
			if( continuousCheckBox.Checked ) {
				fullCaptureCheckBox.Enabled = false;
				fullCaptureCheckBox.Checked = true;
				verboseCheckBox.Enabled = false;
				verboseCheckBox.Checked = true;
			} else {
				fullCaptureCheckBox.Enabled = true;
				verboseCheckBox.Enabled = true;
			}
		}

		private void SelectService( object sender, EventArgs e ) {
			serviceSelector = new ServiceSelector();

			// On cancel the service name and validation are left untouched. The selector stays in
			// the serviceSelector field either way.
			if( serviceSelector.ShowDialog( this ) != DialogResult.OK )
				return;
			serviceNameTextBox.Text = serviceSelector.SelectedService.ServiceName;
			OnServiceNameValidated( null, null );
		}

		private void SelectSite( object sender, EventArgs e ) {
			siteSelector = new IISWebSiteSelector();
			// The site list is read from the computer named in computerNameTextBox, so that box
			// should be filled first.
			siteSelector.TargetComputerName = computerNameTextBox.Text;
			if( siteSelector.ShowDialog( this ) != DialogResult.OK )
				return;
			siteTextBox.Text = siteSelector.SelectedSiteAsText;
			OnServiceNameValidated( null, null );
		}

		private void BrowseFilePath( object sender, EventArgs e ) {
			var openFileDialog = new FolderBrowserDialog {
				RootFolder = Environment.SpecialFolder.MyComputer,
				ShowNewFolderButton = false,
				SelectedPath = string.IsNullOrEmpty( serviceNameTextBox.Text ) ? null : serviceNameTextBox.Text
			};
			if( openFileDialog.ShowDialog() == DialogResult.OK ) {
				serviceNameTextBox.Text = openFileDialog.SelectedPath;
				OnServiceNameValidated( null, null );
			}
		}

		private void OnAutoSaveCheckedChanged( object sender, EventArgs e ) {
			( (IFilterListControl)settingsHolder ).AutoSaveEnabled = autoSaveCheckBox.Checked;
			cacheSizeCheckBox.Enabled = autoSaveCheckBox.Checked;
		}

		void OnOutputFileTextChanged( object sender, EventArgs e ) {
			var text = fileNameTextBox.Text;
			// Checking Trim() also treats whitespace-only text as empty, so "   " unchecks the
			// output-file box.
			if( string.IsNullOrEmpty( text ) || string.IsNullOrEmpty( text.Trim() ) ) {
				outputFileCheckBox.Checked = false;
				return;
			}
			outputFileCheckBox.Checked = true;
		}

		void ValidateOutputFile( object sender, CancelEventArgs e ) {
			var text = fileNameTextBox.Text;
			// A blank file name both unchecks and disables the name box. Validation then
			// continues.
			if( string.IsNullOrEmpty( text ) || string.IsNullOrEmpty( text.Trim() ) ) {
				outputFileCheckBox.Checked = false;
				fileNameTextBox.Enabled = false;
			}
			if (serviceFilterTextBox.Text == null)
				return;
			if ( serviceFilterTextBox.Text.Length == 0 )
				return;
			// The rest runs only when the filter text is non-empty and occurs in
			// CurrentServiceName, compared without case.
			if(! CurrentServiceName.ToLower().Contains(serviceFilterTextBox.Text.ToLower()) )
				return;
			// With the service option off, the file name is cleared and the filter box is locked.
			if ( !serviceCheckBox.Checked ) {
				fileNameTextBox.Text = "";
				serviceFilterTextBox.Enabled = false;
				return;
			}
			if ( !IsFilterDisabled ) {
				var instance = serviceNameTextBox.Text.Trim();
				// Leading and trailing asterisks are trimmed first, then quotes. For example,
				// *"web"* becomes "web" and then web, which is wrapped on both sides with the same
				// string.
				var extention = StringTable.GetString( 1443 ) + instance.Trim( '*' ).Trim( '"' ) + StringTable.GetString( 1443 );
				extention = extention.Replace( StringTable.GetString( 1446 ), StringTable.GetString( 1443 ) );
				// If the wrapped result reduces to just the wrapper string, as with an empty
				// instance name, the file name is left blank.
				if( extention == StringTable.GetString( 1443 ) ) {
					extention = "";
				}
				fileNameTextBox.Text = extention;
			}
		}

		void ValidateServiceFilter( object sender, CancelEventArgs e ) {
			var text = serviceFilterTextBox.Text;
			// A blank filter only unchecks the service option and never checks it again.
			if( string.IsNullOrEmpty( text ) || string.IsNullOrEmpty( text.Trim() ) ) {
				serviceCheckBox.Checked = false;
			}
		}

		private void OnSettingsChanged( object sender, EventArgs e ) {
			// Any settings change clears the output state, marks that there are no output files
			// and disables saving before listeners are told.
			ResetOutputState();
			hasOutputFiles = false;
			saveButton.Enabled = false;

			// Copying the delegate to a local means a listener removed between the null check and
			// the call cannot cause a NullReferenceException.
			var handler = projectChangedHandler;

			if( handler == null ) 
				return;
			{
				handler( this, SelectedNode );
			}
		}

		private void OnValidationFailed( object sender, EventArgs e ) {
			try {
				var handler = traceStopped;

				if( handler != null ) {
					handler( this, SelectedNode );
				}
			} catch(System.ArgumentException ) {
				SetActivation( false );
			}
		}

		private void OnSelectionChanged( object sender, EventArgs e ) {
			var handler = selectionChangedHandler;

			if( handler == null ) 
				return;
			{
				handler( this, SelectedNode );
			}
		}

		private void OnApplyRequested( object sender, EventArgs e ) {
			var handler = applyRequestedHandler;

			if( handler == null ) 
				return;
			{
				handler( this, SelectedNode );
			}
		}


		public void Reset() {
			// The result of UpdateControlStates is discarded.
			bool ok = UpdateControlStates();
		}

		private void QueueConnectionCheck() {
			bool ok = ThreadPool.QueueUserWorkItem( new WaitCallback( CheckConnectionCallback ) );
		}

		private void CheckConnectionCallback( object stateInfo ) {
			try {
				// skipBackgroundCheck lets a queued check end without touching the connection or
				// the UI.
				if( skipBackgroundCheck ) {
					return;
				}
				bool canConnect = CanConnectToComputer( computerNameTextBox.Text );
				// All exceptions are swallowed here, since an exception escaping a thread-pool
				// callback would end the process. A failed check just leaves the status unchanged.
				bool ok = UpdateConnectionStatus( canConnect );
			} catch {
			}
		}

		private bool UpdateConnectionStatus( bool canConnect ) {
			EventHandler h = OnConnectionStatusUpdated;
			// Before the window handle exists, Invoke cannot marshal, so the update is skipped and
			// still reported as success.
			if( !this.Created )
				return true;
			// For an EventHandler with one argument, Control.Invoke passes that argument as sender
			// and EventArgs.Empty as the event data. That is how the bool arrives as o,
			// synchronously on the UI thread.
			object o = this.Invoke( h, new object[] { canConnect } );
			return true;
		}

		private void OnConnectionStatusUpdated( object o, EventArgs ea ) {
			bool ok = ValidateProjectFile( (bool)o );
		}

		private bool ValidateProjectFile( bool canConnect ) {
			// The existence check runs only when useFileRadioButton is not checked. Otherwise the
			// error hint is cleared.
			bool isChecked = !useFileRadioButton.Checked;
			string fileName = ControlHelper.ExpandEnvironmentPath( OutputFilePath );
			if( isChecked ) {
				if( !File.Exists( fileName ) ) {
					string txt;
					string tip;
					if( string.IsNullOrEmpty( fileName.Trim() ) ) {
						txt = StringTable.GetString( 1737 );
						tip = StringTable.GetString( 2001 );
					} else {
						// When the computer cannot be reached, a missing file is accepted without
						// a message. Any hint already on the box is left as it is.
						if( !canConnect ) {
							return true;
						}
						txt = StringTable.GetString( 1451 ) + OutputFilePath + StringTable.GetString( 1464 );
						txt += StringTable.GetString( 1636 );
						tip = StringTable.GetString( 1002 );
					}
					ReportError( txt, new object[0] );
					errorHints.SetError( outputFileTextBox, tip );
					// A blank path and a missing file each get their own message and tooltip, and
					// both return false.
					return false;
				}
			}
			errorHints.SetError( outputFileTextBox, "" );
			return true;
		}

		private static bool CanConnectToComputer( string computerName ) {
			return ControlHelper.CanConnectToComputer( computerName );
		}

		private void OnOutputFileCheckedChanged( object sender, EventArgs e ) {
			fileNameTextBox.Enabled = outputFileCheckBox.Checked;
		}

		private void SelectTargetComputer( object sender, EventArgs e ) {
			var computerSelector = new ComputerSelector();
			if( computerSelector.ShowDialog() == DialogResult.OK ) {
				computerNameTextBox.Text = computerSelector.SelectedComputer.Name;
			}
			// This runs even when the selector was cancelled, so the unchanged computer name is
			// processed again.
			OnTargetComputerChanged( sender, e );
		}

		private void OnTargetCheckedChanged( object sender, EventArgs e ) {
			targetTextBox.Enabled = enableTargetCheckBox.Checked;
		}

		private void OnTraceOptionChanged( object sender, EventArgs e ) {
			bool ok = QueueBackgroundValidation();
		}

		private void ShowOutputError( Control control, string message ) {
			// The output tab is selected first so that the error icon is shown on the visible
			// page.
			optionsTabControl.SelectedTab = outputTabPage;
			errorHints.SetError( control, message );
		}

		private bool ValidateBufferSettings() {
			// Checks are skipped, and pass, when the connection is already verified or the
			// computer cannot be reached.
			if( connectionVerified )
				return true;
			if( !CanConnectToComputer( computerNameTextBox.Text ) )
				return true;

			// Only the first target computer's first process buffer is checked. Its custom
			// directory replaces the configured one when enabled.
			var traceBuffer = ActiveProject.TargetComputer[ 0 ].TargetProcess[ 0 ].TraceBuffer;
			string outputDir = SpeedTraceConfiguration.OutputDir;
			if( traceBuffer.OutputStorageDirectoryEnabled )
				outputDir = traceBuffer.OutputStorageDirectory;

			if( !Directory.Exists( outputDir ) ) {
				try {
					Directory.CreateDirectory( outputDir );
				} catch( Exception ) {
					string message = StringTable.GetString( 2020 ) + outputDir + StringTable.GetString( 2087 );
					ShowOutputError( outputDirBox, message );
					throw new ArgumentException( message );
				}
			}

			string sizeFormat = StringTable.GetString( 18354 );
			if( traceBuffer.AutoSaveToDisk ) {
				decimal freeSpace;
				try {
					freeSpace = DiskspaceChecker.GetFreeDiskSpace( outputDir );
				} catch {
					// If free space cannot be read, it is taken as one byte and an error is shown.
					// The size check below then warns for any larger maximum, but nothing is
					// thrown.
					freeSpace = decimal.One;
					ShowOutputError( outputDirBox, StringTable.GetString( 2104 ) + outputDir + StringTable.GetString( 2087 ) );
				}
				if( traceBuffer.AutoSaveMaxSize > freeSpace ) {
					decimal freeMegabytes = freeSpace / BytesPerMegabyte;
					// The required size is scaled by the multiplier. For example, a maximum of 512
					// × BytesPerMegabyte with a multiplier of 2 is reported as 1024.
					decimal requiredMegabytes = (decimal)( traceBuffer.AutoSaveMaxSize / BytesPerMegabyte ) * storageMultiplierNumeric.Value;
					string message = StringTable.GetString( 18404 ) + traceBuffer.OutputStorageDirectory + StringTable.GetString( 18485 )
						+ requiredMegabytes.ToString( sizeFormat ) + StringTable.GetString( 18764 )
						+ freeMegabytes.ToString( sizeFormat ) + StringTable.GetString( 18803 );
					ShowOutputError( outputDirBox, message );
				}
				// In auto-save mode, too little disk space only warns, but a cache larger than
				// available memory throws.
				if( CanConnectToComputer( computerNameTextBox.Text ) ) {
					decimal availableMemory = (decimal)BytesPerMegabyte * MemoryUsage.GetMegabytes();
					if( traceBuffer.AutoSaveCacheSize > availableMemory ) {
						decimal availableMegabytes = availableMemory / BytesPerMegabyte;
						long cacheMegabytes = traceBuffer.AutoSaveCacheSize / BytesPerMegabyte;
						string message = StringTable.GetString( 18959 ) + cacheMegabytes.ToString( sizeFormat )
							+ StringTable.GetString( 19084 ) + availableMegabytes.ToString( sizeFormat );
						ShowOutputError( cacheSizeNumeric, message );
						throw new ArgumentException( message );
					}
				}
				errorHints.SetError( cacheSizeNumeric, "" );
			} else {
				decimal availableMemory = (decimal)BytesPerMegabyte * MemoryUsage.GetMegabytes();
				long limitMegabytes = traceBuffer.Limit / BytesPerMegabyte;
				// Without auto-save, the limit must fit both in memory and on disk. Each failure
				// throws, and the memory case sets no error hint.
				if( traceBuffer.Limit > availableMemory ) {
					decimal availableMegabytes = availableMemory / BytesPerMegabyte;
					string message = StringTable.GetString( 19125 ) + availableMegabytes.ToString( sizeFormat )
						+ StringTable.GetString( 19084 ) + limitMegabytes.ToString( sizeFormat );
					optionsTabControl.SelectedTab = outputTabPage;
					throw new ArgumentException( message );
				}
				decimal freeSpace;
				try {
					freeSpace = DiskspaceChecker.GetFreeDiskSpace( outputDir );
				} catch {
					string message = StringTable.GetString( 2104 ) + outputDir + StringTable.GetString( 2087 );
					optionsTabControl.SelectedTab = outputTabPage;
					throw new ArgumentException( message );
				}
				if( traceBuffer.Limit > freeSpace ) {
					decimal freeMegabytes = freeSpace / BytesPerMegabyte;
					string message = StringTable.GetString( 18404 ) + traceBuffer.OutputStorageDirectory + StringTable.GetString( 18485 )
						+ traceBuffer.Limit.ToString( sizeFormat ) + StringTable.GetString( 18764 )
						+ freeMegabytes.ToString( sizeFormat ) + StringTable.GetString( 18803 );
					ShowOutputError( outputDirBox, message );
					throw new ArgumentException( message );
				}
			}

			// Even with enough space, a directory that cannot be written fails validation.
			// Reaching the end returns true.
			if( !DirectoryPermissionInfo.IsDirectoryWritable( outputDir ) ) {
				string message = StringTable.GetString( 2167 ) + outputDir + StringTable.GetString( 2087 );
				ShowOutputError( outputDirBox, message );
				throw new ArgumentException( message );
			}
			return true;
		}

		private void OnValidateAndApply( object sender, EventArgs e ) {
			// The validation result is ignored and ApplyChanges runs regardless.
			bool ok = QueueBackgroundValidation();
			ApplyChanges( null, null );
		}

		private static string FormatSizeUnit( int index ) {
			// Index 0 gives no suffix and 1 gives a fixed string. Any other index, such as 3, is
			// substituted into a format string.
			switch( index ) {
				case 0:
					return "";
				case 1:
					return StringTable.GetString( 2210 );
				default:
					return string.Format( StringTable.GetString( 2233 ), index );
			}
		}
	}
}
