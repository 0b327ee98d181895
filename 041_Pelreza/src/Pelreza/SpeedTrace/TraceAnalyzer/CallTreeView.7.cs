/*
 * Handles the call-tree view's per-node dialogs, range filtering, zoom, progress reporting during
 * row scans, bookmark and comment import and export, annotation loading and UI layout persistence.
 * New trace data enters through SetOutputData or SetOutputData2, which pick the root node, set up
 * sorting and start an AnalysisSession; LoadUiUpdate later binds that root to the tree. Bookmarked
 * nodes are kept in allNodes and commented nodes in editedValues, and both are filled by
 * LoadUsermarks and read back by ExportUsermarks. CleanUp clears the shared node, filter and
 * navigation state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using TraceViewer;

using Usermarks = Pelreza.SpeedTrace.Migration.AnnotationV1_0.Usermarks;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView: WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Opens the node search dialog on the selected CallNode2 as a modal window, and does
        /// nothing when no row is selected.
        /// </summary>
        private void ShowNodeDetails( object sender, EventArgs e ) {
			CallNode2 selectedRow = callTree.SelectedItem as CallNode2;
			if( selectedRow == null ) {
				return;
			}

			TreeSearchForm tcDlg = new TreeSearchForm();
			tcDlg.SetDataSource( selectedRow );
			DialogResult tcR = tcDlg.ShowDialog();
		}

		/// <summary>
		/// Only an OK result from the rule dialog switches on the allocation and exception columns
		/// and refreshes the row data; cancelling leaves the view as it was.
		/// </summary>
		private void EditSelectedNode( object sender, EventArgs e ) {
			CallNode2 selectedRow = callTree.SelectedItem as CallNode2;
			if( selectedRow == null ) {
				return;
			}

			OptimizationRuleForm ruleForm = new OptimizationRuleForm( selectedRow, traceData );
			DialogResult result = ruleForm.ShowDialog();
			if( result != DialogResult.OK ) {
				return;
			}
			allocationColumn.Active = true;
			exceptionColumn.Active = true;
			callTree.UpdateRowData();
		}

		private void OnEditNodeClick( object sender, EventArgs e ) {
			EditSelectedNode( sender, e );
		}

		/// <summary>
		/// Gives the trace duration in seconds divided by oldMaxPercentage. For example, ticks from
		/// 1000 to 5000 at 1000 per second give a span of 4, and with oldMaxPercentage 0 the
		/// maximum becomes 4 / 0.001 = 4000.
		/// </summary>
		internal static FilterEntry.RangeTotalTime CalculateRangeTotalTime( ref double oldMaxPercentage ) {
			long totalSum = TraceSession2.Clock.EndTicks;

			long maxTime = TraceSession2.Clock.StartTicks;
			double span = ( (double)totalSum - maxTime ) / TraceSession2.Clock.TickFrequency;
			FilterEntry.RangeTotalTime dlgRange = new FilterEntry.RangeTotalTime();
			dlgRange.Minimum = 0;

			// A zero divisor is replaced with 0.001 to avoid dividing by zero, and because the
			// parameter is ref, the caller's variable is changed as well.
			if( oldMaxPercentage == 0 ) {
				oldMaxPercentage = 0.001;
			}

			dlgRange.Maximum =  span / oldMaxPercentage ;

			return dlgRange;
		}

		private void OnFilterRangeClick( object sender, EventArgs e ) {
			double oldMaxPercentage = unitMultiplier;
			FilterEntry.RangeTotalTime dlgRange = CalculateRangeTotalTime( ref oldMaxPercentage );
			// The model is created only on the first click, so the range computed then stays in
			// its boxes on every later click.
			if( callTreeModel == null ) {
				callTreeModel = new CallTreeModel( unitMultiplier ) {
				                                                    	minTimeBox = dlgRange.Minimum, 
				                                                    	maxTimeBox = dlgRange.Maximum, 
				                                                    	minMillisBox = 300d, 
				                                                    	maxMillisBox = 6000d
				                                                    };
			}

			// On OK the filter is given the model's millisecond fields converted to double.
			// ReloadFromFilter runs whatever the dialog returned.
			if( callTreeModel.ShowDialog() == DialogResult.OK ) {
				object minTimeBox = callTreeModel.minMillisBox;
				object maxTimeBox = callTreeModel.maxMillisBox;
				profileState.FilterByRangeTotalTime(Convert.ToDouble(minTimeBox), Convert.ToDouble(maxTimeBox));
				profileState.FilterByTop();
			}
			ReloadFromFilter();
		}

		/// <summary>
		/// The zoom is narrowed to float and applied to both the tree control and the profile
		/// state, so the two stay in step.
		/// </summary>
		internal void SetZoom( double ui_percentile ) {
			callTree.SetZoom( (float)ui_percentile );
			profileState.SetZoom( (float)ui_percentile );
		}

		/// <summary>
		/// Passes hoveredNode rather than rData as the row data, and shifts the counter by
		/// expandCount.
		/// </summary>
		private bool ShouldShowRow( Row aRow, object rData, int loopCounter ) {
			return IsRowVisibleAt( aRow, hoveredNode, expandCount + loopCounter );
		}

		private bool IsRowVisibleAt( Row aRow, object rData, int loopCounter ) {
			return MatchesSampleInterval( aRow, rData, loopCounter );
		}

		/// <summary>
		/// Returns false for rows of other trees, for data that is not a CallNode2, and for counts
		/// that fall between sampling points. Otherwise it raises a progress event and returns the
		/// cancelCheck result, or false when no cancelCheck is set.
		/// </summary>
		private bool MatchesSampleInterval( Row aRow, object rData, int loopCounter ) {
			if( !ReferenceEquals( aRow.Tree, callTree ) ) {
				return false;
			}

			if( !( rData is CallNode2 rowData ) ) {
				return false;
			}

			// Samples about every one percent of the nodes, and never less often than every call.
			// With NodeCount 250 the interval is 2, so counter 50 reports progress 50 / 250 = 0.2.
			// Any NodeCount under 200 gives an interval of 1.
			uint updateInterval = Math.Max( 1u, rowData.NodeCount / 100 );
			if( loopCounter % updateInterval != 0 ) {
				return false;
			}

			if( loadCompleted != null ) {
				ProgressEventArgs args = new ProgressEventArgs{number = (loopCounter / (double)rowData.NodeCount), text = StringTable.GetString2( 81650 ) };
				loadCompleted( this,
				                args
					);
			}

			return cancelCheck == null ? false : cancelCheck( aRow );
		}

		public void ChangeColumnPolicy( ColumnAutoSizePolicy policy ) {
			lineColumn2.AutoSizePolicy = policy;
		}

		/// <summary>
		/// Writes bookmarks first, then commented nodes that are not bookmarks, so a node that is
		/// in both collections appears once as a bookmark. Any exception is logged, and the
		/// Usermarks object is then left without new entries.
		/// </summary>
		public void ExportUsermarks(Usermarks usermarks )
		{
            try {
                List<CallstackUsermark> data = new List<CallstackUsermark>();
                foreach ( CallNode2 row in allNodes )
                {
                    CallstackUsermark usermark = new CallstackUsermark();
                    usermark.Location = string.Format(StringTable.GetString2(81701), row.PackageKey, row.FunctionInstance.OffsetInInstance, row.FunctionInstance.RootSourceCodeKey);
                    usermark.Comment = row.Comment;
                    usermark.IsBookmark = true;
                    usermark.IsBookmarkSpecified = true;
                    data.Add(usermark);
                }
                // Comment-only entries leave IsBookmarkSpecified unset, unlike the bookmark
                // entries above.
                foreach ( CallNode2 rowData in editedValues.Keys )
                {
                    if ( rowData.IsBookmark )
                    {
                        continue;
                    }
                    CallstackUsermark usermark = new CallstackUsermark();
                    usermark.Location = string.Format(StringTable.GetString2(81701), rowData.PackageKey, rowData.FunctionInstance.OffsetInInstance, rowData.FunctionInstance.RootSourceCodeKey);
                    usermark.Comment = rowData.Comment;
                    usermark.IsBookmark = false;
                    data.Add(usermark);

                }
                usermarks.CallstackUsermarks = data.ToArray();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
		}

	    /// <summary>
	    /// The annotation file sits next to the input file, with a suffix from the string table
	    /// added to its path.
	    /// </summary>
	    public void SaveAnnotations() {
            String fileName = Program.InputFile + StringTable.GetString2(81724);
	        profileState.SaveAnnotations(fileName);
	    }

		/// <summary>
		/// Nothing is loaded when no input file is set. If the per-input annotation file is
		/// missing, a fixed path under the application directory is used instead.
		/// </summary>
		private void LoadAnnotations()
		{
			if (!string.IsNullOrEmpty(Program.InputFile))
			{
				string fileName = Program.InputFile + StringTable.GetString2(81724);
				if (!File.Exists(fileName))
				{
					String appDir = SpeedTraceConfiguration.AppDir;
					appDir = Path.Combine(appDir, StringTable.GetString2(56766));
					appDir = Path.Combine(appDir, StringTable.GetString2(56779));
					appDir = Path.Combine(appDir, StringTable.GetString2(56794));
					fileName = appDir;
				}
				profileState.LoadAnnotations(fileName);
			}
		}

		/// <summary>
		/// Setting DataSource to null and then calling UpdateRows clears the rows on screen once
		/// the backing data is gone.
		/// </summary>
		public void CleanUp(bool all) {
            traceData = null;
			filteredNodes = null; 
			allNodes.Clear();
			currentPath = null;
			nodeFilter = new NodeComparer();
			navigationStack.Clear();
			currentNode = null;
			profileState.FilterEntries.Clear();
			callTree.DataSource = null;
			callTree.UpdateRows();
        }

		public void SetOutputData(TraceData data, bool doEverything) {
            SetOutputData2(data, false, null, doEverything);
		}

	    /// <summary>
	    /// A null analysisSession means no session has been started yet, so the navigation and
	    /// toolbar state is reset only then. Once a session exists, the early return below leaves
	    /// the method, skipping usermark loading and the button resets at the end.
	    /// </summary>
	    public void SetOutputData2(TraceData data, bool isSortActionNotFromUser, Column originalColumn, bool doEverything) {
			try {
				// The notes of the selected node are kept in statusText so that LoadUiUpdate can
				// search for them again after the reload.
				if (callTree.SelectedRow != null)
				{
                    CallNode2 selectedRow = callTree.SelectedItem as CallNode2;
                    statusText = selectedRow?.CallStackUserNotes;
                }

				traceData = data;
                if ( analysisSession == null ) {
                    expandedNodes.Reset();
                    expandButton2.Enabled = false;
                    backButton.Enabled = false;
                    viewDropDownButton.Enabled = false;
                    viewDropDownButton.DropDownItems.Clear();
                    navigationStack.Clear();
                    nodeFilter = new NodeComparer();
                }
                if (doEverything)
				{
				    // Without source-code data, the call-tree root is forced as the view and the
				    // menu item is locked so the user cannot switch to a null root.
				    if (traceData.RootSourceCode == null)
				    {
				        printPreviewMenuItem.Checked = true;
				        printPreviewMenuItem.Enabled = false;
				    }

				    currentNode = !printPreviewMenuItem.Checked
								? traceData.RootSourceCode : traceData.CallTreeRoot;

					navigationStack.Clear();

					if (currentNode != null)
					{
						// The root is given itself as its old parent, and it becomes the bottom
						// entry of the navigation stack.
						currentNode.OldParentNode = currentNode;
						navigationStack.Push(currentNode);
					}
				}
				if (analysisSession != null)
				{
					return;
				}
				// A sort started by the user resets to the depth column in descending order (-1).
				// Otherwise the previous column and its direction are restored by name, with
				// Descending mapped to -1 and anything else to 1.
				if (!isSortActionNotFromUser)
				{
					callTree.SortColumn = depthColumn;
					nodeFilter.SortColumn = callTree.SortColumn.Name;
					nodeFilter.SortDirection = -1;
					ApplyFilterState();
				}
				else
				{
					callTree.SortColumn = callTree.Columns[originalColumn.Name];
					callTree.SortColumn.SortDirection = callTree.Columns[originalColumn.Name].SortDirection;
					nodeFilter.SortColumn = callTree.SortColumn.Name;
					nodeFilter.SortDirection = callTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
				}
				// Shrinks an auto-increase column back to its minimum width so that it can grow
				// again to fit the new data.
				if (lineColumn2.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease)
				{
					lineColumn2.Width = lineColumn2.MinWidth;
					callTree.PerformLayout();
				}
				analysisSession = new AnalysisSession(this, traceData.Thread, StringTable.GetString2(81773))
									 	{
									 	    doCalculateHotness = true
									 	};

                profileState.FilterEntries = new List<ProfileFilterEntry>();

                LoadAnnotations();
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}

			// Usermarks load in their own try block, so an exception in the setup above still lets
			// them load, as long as that exception came before the early return.
			try
			{
			if (!isSortActionNotFromUser) {
			    LoadUsermarks(data.Usermarks);
			}
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}

			detailsButton.Enabled = false;
            nextButton.Enabled = false;
            clearButton.Enabled = false;
            // Expanding is offered only when bookmarks were loaded.
            expandButton.Enabled = allNodes.Count != 0;
            copyButton.Enabled = false;
            openMenuItem.Enabled = false;
            refreshButton.Enabled = false;
            toolbarCollapseMenuItem.Enabled = false;
            zoomOutButton.Enabled = false;
            toolbarExpandMenuItem.Enabled = false;
            zoomInButton.Enabled = false;
            toolbarColumnsMenuItem.Enabled = false;
		}

		/// <summary>
		/// showSelfTimes and showInclusiveTimes act as already-sorted flags, so each root is sorted
		/// at most once. Every exception here is swallowed.
		/// </summary>
		private void ApplyFilterState() {
			try {
				if( printPreviewMenuItem.Checked ) {
					if( showSelfTimes ) {
						return;
					}
					traceData.CallTreeRoot.ApplySort( nodeFilter );
					showSelfTimes = true;
				} else {
					if( traceData.RootSourceCode == null ) {
						return;
					}
					if( !showInclusiveTimes ) {
						traceData.RootSourceCode.ApplySort( nodeFilter );
						showInclusiveTimes = true;
					}
				}
			} catch {
			}
		}

		/// <summary>
		/// Replaces the current bookmark list. Each location is split at commas and its first field
		/// parsed as a long package key, which is looked up under currentNode; a parse failure
		/// throws to the caller's handler. Key 0 and keys that are not found are skipped.
		/// </summary>
		private void LoadUsermarks( Usermarks usermarks ) {
			if( usermarks == null ) {
				return;
			}

            if ( usermarks.CallstackUsermarks == null )
            {
                return;
            }
			allNodes.Clear();

			foreach( CallstackUsermark callstackUsermark in usermarks.CallstackUsermarks ) {
				string[] splitLocation = callstackUsermark.Location.Split( new[] { ',' } );
				long packageKey = long.Parse( splitLocation[ 0 ] );

				CallNode2 row = null;
				if( packageKey != 0 ) {
                    row = currentNode.FindPackageKey(packageKey);
                }
				if( row == null ) {
					continue;
				}
				row.IsBookmark = callstackUsermark.IsBookmark;
				row.Comment = callstackUsermark.Comment;
				if( row.IsBookmark ) {
					allNodes.Add( row );
				}
				if( !string.IsNullOrEmpty( row.Comment ) ) {
					// Keyed by node, so a repeated location overwrites the earlier comment instead
					// of adding a second entry.
					editedValues[ row ] = callstackUsermark.Comment;
				}
			}
			if( allNodes != null )
				callTree.UpdateRowData();
		}

        /// <summary>
        /// Binds currentNode to the tree, refreshes the rows when a root row exists, and then runs
        /// the search again for any notes kept by SetOutputData2.
        /// </summary>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
	        try {

	            if(currentNode != null)
	            {
	                callTree.DataSource = currentNode;

		            if ( callTree.RootRow != null ) {
			            callTree.UpdateRows();
		            }

	            }
	            if (statusText != null)
	            {
	                bool result = CanExport( new SearchCriteria( statusText, true, true, true, false ) );
	            }
	            bool focusResult = callTree.Focus();
	        }catch (Exception ex)
                {
                    MainForm.LogException(ex);
                }
	    }

        /// <summary>
        /// Returns false when the layout file is missing or fails to load. After a failure it tries
        /// once more with the default config directory. That second call cannot recurse again
        /// because its directory equals the default, and its result is ignored.
        /// </summary>
        public bool LoadUiSettings( string appDir ) {
		    try {
		        string fileName = Path.Combine( appDir, StringTable.GetString2( 81802 ) );
		        if( !File.Exists( fileName ) ) {
		            return false;
		        }

		        MainForm.LoadTreeXml( callTree, fileName );
		        return true;
		    } catch( Exception ex ) {
		        MainForm.LogException( ex );

		        if( appDir != MainForm.DefaultConfigDir ) {
		            bool r = LoadUiSettings( MainForm.DefaultConfigDir );
		        }
		        return false;
		    }
		}

        public void SaveUiSettings( string appDir )
        {

	        try {
		        // The zoom is reset to 1 before writing, so the layout is saved at normal scale.
		        callTree.SetZoom( 1f );

		        string fileName = Path.Combine( appDir, StringTable.GetString2( 81802 ) );

		        // Encoding.Default is the system's ANSI code page, so the file depends on the
		        // machine's locale settings.
		        XmlTextWriter writer = new XmlTextWriter( fileName, System.Text.Encoding.Default );
		        callTree.WriteXml( writer, StringTable.GetString2( 81845 ) );
		        writer.Close();
	        } catch( Exception ex ) {
		        MainForm.LogException( ex );
	        }
        }
    }
}
