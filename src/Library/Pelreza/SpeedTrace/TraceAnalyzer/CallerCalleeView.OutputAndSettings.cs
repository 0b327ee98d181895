/*
 * Builds and refreshes a caller/callee analysis view made of three trees (parent, caller, callee),
 * and saves and restores their layouts. SetOutputData runs a full setup on its first call: it adds
 * an all-threads entry, picks a starting thread, sets the sort order, clears the trees and creates
 * the search filter. After that, activeFilter is non-null, so later calls only refresh the filter
 * branches and rows. LoadUiSettings and SaveUiSettings round-trip each tree's layout through three
 * XML files in a settings directory. ProcessUnitChange switches column visibility and captions for
 * a new display unit and then redraws the rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using WeifenLuo.WinFormsUI.Docking;

using Localization;
using Pelreza.SpeedTrace.TraceProcessing;
using TAControlLibrary.FilterControls;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// The Caller Callee analysis view.
	/// </summary>
	public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
	{
		#region SetOutputData
		/// <summary>
		/// The analyzed data is stored first so that both paths below work on it. Whether a full
		/// setup runs depends only on activeFilter, which is assigned late in the try block. If an
		/// exception is thrown before that assignment, the next call repeats the whole setup.
		/// </summary>
		public void SetOutputData(AnalyzedData data, bool doEverything)
		{
            try
            {
                this.analyzedData = data;

                // A filter exists only after an earlier full setup, so here the view just rebuilds
                // its branches against the new data and redraws. Selection, history and sort state
                // are kept.
                if (this.activeFilter != null)
                {
                    this.RefreshFilterBranches();

					#region  refreshtrees
					callerTree.UpdateRows();
					calleeTree.UpdateRows();
					parentTree.UpdateRows();
					#endregion
					return;
                }
                // The rest runs only on the first load. It drops earlier selections and disables
                // the navigation buttons, because no history exists yet.
                this.selectedNodesBuffer.Clear();

				//----------------------------
				backButton.Enabled = false;
				collapseAllButton.Enabled = false;
				historyButton.Enabled = false;
				historyButton.DropDownItems.Clear();
				//----------------------------

				#region  We want the threads always on top of the 'combo-box'
				DataRow allThreadsRow = data.Threads.NewRow();
				// Add a first entry for showing all threads!
				if (data.CallerCalleeAllThreads != null)
				{
					// The pseudo-row gets id 0. The highest-call search below also falls back to 0
					// when no thread has calls, which then selects this row.
					allThreadsRow[StringPool.GetString(16733)] = 0;
					allThreadsRow[StringPool.GetString(64427)] = StringPool.GetString(33465); // all threads

					// A failed insert is swallowed, so the combo box simply lacks the all-threads
					// row. When CallerCalleeAllThreads is null, the new row is created but never
					// added.
					try
					{
						data.Threads.Rows.InsertAt(allThreadsRow, 0);
					}
					catch { }
				}
				#endregion  We want the threads always on top of the 'combo-box'
				// Automatic thread selection is skipped when the lowercased process command line
				// contains the pooled string.
				if (!Environment.CommandLine.ToLower().Contains(StringPool.GetString(81825)))
				{
					if (data.Threads.Rows.Count > 0)
					{
						if (SpeedTrace.Migration.SpeedTraceConfiguration.ShowByThread == true) 
						{
							// The first row's thread id is a fallback. It remains current if
							// anything in the try block below throws, because currentThreadId is
							// only overwritten on that block's last line.
							object o_ThreadId = data.Threads.Rows[0][StringPool.GetString(16733)];
							currentThreadId = Convert.ToUInt32(o_ThreadId);
                            try
                            {
                                // Adds up Calls per ThreadID across the root's direct children,
                                // skipping id 0. For example, two roots on thread 5 with 10 and 4
                                // calls give 14. One root on thread 7 with 12 calls gives 12.
                                var threadIdDictionary = new HashtableEx<uint, long>();
                                foreach (CallTreeNode node in ((CallTreeNode)(data.Functions)).Children)
                                {
                                    if (node.RawData.ThreadID != 0)
                                    {
                                        threadIdDictionary[node.RawData.ThreadID] = threadIdDictionary[node.RawData.ThreadID] + node.RawData.Calls;
                                    }
                                }
                                long biggestCalls = 0;
                                uint biggestThreadId = 0;
                                // Keeps the thread with the most calls; in the example that is
                                // thread 5 with 14. The comparison is strict, so on a tie the key
                                // seen first wins. If every total is 0 or there are no entries,
                                // the result stays 0.
                                foreach(uint tid in threadIdDictionary.Keys)
                                {
                                    if(threadIdDictionary[tid] > biggestCalls)
                                    {
                                        biggestThreadId = tid;
                                        biggestCalls = threadIdDictionary[tid];
                                    }
                                }
                                currentThreadId = biggestThreadId;
                            }
                            catch { }

							// Fills the trees for the chosen thread before the sort settings and
							// data sources below are assigned.
							RefreshCallerCallee(true);
                        }
                    }
                }

				#region  SortingItems
				//Prepare the current sorting selections
				parentTree.SortColumn = callCountColumn2;
				// Both comparers sort descending (-1). The parent tree sorts by call count through
				// profileComparer, keyed on the trimmed column name. The callee tree sorts by
				// address through nodeComparer.
				profileComparer.SortColumn = TrimMethodSignature(parentTree.SortColumn.Name);
				profileComparer.SortDirection = -1;
				calleeTree.SortColumn = addressColumn;
				nodeComparer.SortColumn = calleeTree.SortColumn.Name;
				nodeComparer.SortDirection = -1;
				#endregion  SortingItems

				// Each tree gets a fresh empty list, so the trees show nothing until a method is
				// selected.
				callerTree.DataSource = new ArrayList();
				calleeTree.DataSource = new ArrayList();
				parentTree.DataSource = new ArrayList();

                // Once this assignment succeeds, every later SetOutputData call takes the short
                // refresh path above.
                activeFilter = new SearchWindow(this, analyzedData.FunctionsAllThreads, StringPool.GetString(81854));

                activeFilter.SetExclusiveTime(false);
                activeFilter.SetIndividualCharts(false);

                callstackFilter.ItemList = new System.Collections.Generic.List<ProfileFilterEntry>();

                // The filter list is reset to empty just before LoadFilter runs.
                LoadFilter();

                // Grouping managers are created last, after the trees have their data sources and
                // sort columns.
                callerGroupingManager = new Pelreza.SpeedTracePro.TraceAnalyzer.GroupingManager(parentTree, null);
                calleeGroupingManager = new Pelreza.SpeedTracePro.TraceAnalyzer.GroupingManager(calleeTree, null);
            }
			catch (Exception exInternal)
			{
				FormMain.HandleException(exInternal);
			}
		}
		#endregion

		#region LoadUiUpdate
		/// <summary>
		/// Event-handler form of a redraw. It updates the rows of all three trees without changing
		/// their data or sort settings.
		/// </summary>
		public void LoadUiUpdate(object sender, EventArgs e) 
		{
			try 
			{
				parentTree.UpdateRows();
                calleeTree.UpdateRows();
				callerTree.UpdateRows();
			}
			catch (Exception exInternal) 
			{
				FormMain.HandleException(exInternal);
			}
		}
		#endregion

		#region LoadUiSettings
		/// <summary>
		/// Returns true only if all three layout files exist and load without error. Files are read
		/// in the order parent, caller, callee. A missing file stops the load and returns false,
		/// but trees already read keep their new layout.
		/// </summary>
		public bool LoadUiSettings(string appDir)
		{
			try 
			{
				string parentFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(81887));
				string callerFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(81952));
				string calleeFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(82011));
				XmlTextReader xtr = null;

				if (!System.IO.File.Exists(parentFilePath))
				{
					return false;
				}

				xtr = new XmlTextReader(parentFilePath);
				// Clearing the resolver keeps the reader from fetching external resources
				// referenced by the layout files.
				xtr.XmlResolver = null;
				parentTree.ReadXml(xtr);
				xtr.Close();

				if (!System.IO.File.Exists(callerFilePath))
				{
					return false;
				}

				xtr = new XmlTextReader(callerFilePath);
				xtr.XmlResolver = null;
				callerTree.ReadXml(xtr);
				xtr.Close();

				if (!System.IO.File.Exists(calleeFilePath))
				{
					return false;
				}

				xtr = new XmlTextReader(calleeFilePath);
				xtr.XmlResolver = null;
				calleeTree.ReadXml(xtr);
				xtr.Close();
				return true;
			}
			catch (Exception exInternal)
			{
				// On any error, the layout is reloaded once from the default directory and that
				// result is ignored. The recursion ends because the inner call passes the default
				// directory, so it cannot recurse again. The outer call still reports the error
				// and returns false.
				if (appDir != FormMain.DefaultConfigDir) 
				{
					bool result = LoadUiSettings(FormMain.DefaultConfigDir);
				}
				FormMain.HandleException(exInternal);
				return false; // don't want the ui refreshed if exception 
			}
		}
		#endregion

		#region SaveUiSettings
		/// <summary>
		/// Writes the layout files LoadUiSettings reads, using the same three pooled file names.
		/// Each writer uses Encoding.Default, the system's default encoding. Any failure goes to
		/// the shared exception handler, so a partial save is possible.
		/// </summary>
		public void SaveUiSettings(string appDir)
		{
			try
			{
				//  Restore the column widths
				parentTree.ScaleTree(1f);
				// Scaling happens before writing so the saved widths are not tied to the current
				// scale factor.
				calleeTree.ScaleTree(1f);

				string parentFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(81887));
				string callerFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(81952));
				string calleeFilePath = System.IO.Path.Combine(appDir, StringPool.GetString(82011));
				XmlTextWriter xtw = new XmlTextWriter(parentFilePath, System.Text.Encoding.Default);

				// Each tree is written under its own pooled root element name.
				parentTree.WriteXml(xtw, StringPool.GetString(82078));
				xtw.Close();

				xtw = new XmlTextWriter(callerFilePath, System.Text.Encoding.Default);
				callerTree.WriteXml(xtw, StringPool.GetString(82129));
				xtw.Close();

				xtw = new XmlTextWriter(calleeFilePath, System.Text.Encoding.Default);
				calleeTree.WriteXml(xtw, StringPool.GetString(82174));
				xtw.Close();
			}
			catch (Exception exInternal)
			{
				FormMain.HandleException(exInternal);
			}
		}
		#endregion

		#region ProcessUnitChange
		/// <summary>
		/// Called when the display unit changes. It sets percentThreshold, switches a fixed set of
		/// columns off, turns some back on depending on the analysis mode, then re-captions columns
		/// and redraws.
		/// </summary>
		public void ProcessUnitChange(double multiplicator, string unitName)
		{
			try 
			{
                string unit = null;
                // With no unit name, the threshold falls back to 0 and unit stays null.
                if (!string.IsNullOrEmpty(unitName))
                {
                    unit = StringPool.GetString(31560) + unitName + StringPool.GetString(31565);
                    percentThreshold = multiplicator;
                }
                else
                    percentThreshold = 0;

                // These columns are reset on every call so that only the mode branches below
                // decide which of them are visible.
                byteCountColumn.Active = false;
                ioColumn.Active = false;
                lineNumberColumn.Active = false;
                gcColumn.Active = false;
                calleeIdColumn.Active = false;
                instanceColumn.Active = false;

                byteCountColumn.Sortable = false;
                ioColumn.Sortable = false;
                gcColumn.Sortable = false;
                calleeIdColumn.Sortable = false;
                instanceColumn.Sortable = false;
                lineNumberColumn.Sortable = false;

                callerNameColumn.Active = false;
                lockColumn.Active = false;
                exceptionColumn3.Active = false;
                firstCallColumn.Active = false;
                callerColumn.Active = false;
                cpuColumn.Active = false;
                exclusiveTimeColumn.Active = false;
                selfCountColumn.Active = false;
                callerIdColumn.Active = false;
                childCountColumn.Active = false;
                callCountColumn.Active = false;
                durationColumn.Active = false;

                // Comparison against a reference takes precedence over optimization rules. When
                // neither applies, every column reset above stays inactive. The cpu, context,
                // count and hit-count columns are only ever switched off here, so outside these
                // branches they keep their previous state.
                if (MainClass.CompareToReference != null)
                {
                    byteCountColumn.Active = true;
                    lineNumberColumn.Active = true;
                    calleeIdColumn.Active = true;
                    callerNameColumn.Active = true;
                    exceptionColumn3.Active = true;
                    callerColumn.Active = true;
                    exclusiveTimeColumn.Active = true;
                    callerIdColumn.Active = true;
                    callCountColumn.Active = true;

                    cpuTimeColumn.Active = false;
                    cpuTimeColumn2.Active = false;
                    cpuCallerColumn.Active = false;
                    contextColumn.Active = false;
                    cpuCalleeColumn.Active = false;
                    cpuSelfColumn.Active = false;
                    countColumn2.Active = false;
                    hitCountColumn.Active = false;
                }
				#region  ShowStatisticsOnlyOnActiveTime
				else if (SimulateMethodOptimization.HasRules()) 
				{
					calleeIdColumn.Active = true;
					instanceColumn.Active = true;
					callerColumn.Active = true;
					cpuColumn.Active = true;
					callCountColumn.Active = true;
					durationColumn.Active = true;

					cpuTimeColumn.Active = false;
					cpuTimeColumn2.Active = false;
					cpuCallerColumn.Active = false;
					contextColumn.Active = false;
					cpuCalleeColumn.Active = false;
					cpuSelfColumn.Active = false;
					countColumn2.Active = false;
					hitCountColumn.Active = false;
				}
				#endregion  ShowStatisticsOnlyOnActiveTime

                // Each caption is trimmed with TrimAfterMarker before the new unit is appended.
                // When unit is null, C# treats the null operand as empty, so only the trimmed
                // caption remains.
                callerNameColumn2.Caption = TrimAfterMarker(callerNameColumn2.Caption) + unit;
                calleeModuleColumn.Caption = TrimAfterMarker(calleeModuleColumn.Caption) + unit;
                calleeNameColumn.Caption = TrimAfterMarker(calleeNameColumn.Caption) + unit;
                moduleColumn.Caption = TrimAfterMarker(moduleColumn.Caption) + unit;
                averageColumn.Caption = TrimAfterMarker(averageColumn.Caption) + unit;
                averageTimeColumn2.Caption = TrimAfterMarker(averageTimeColumn2.Caption) + unit;
                averageTimeColumn.Caption = TrimAfterMarker(averageTimeColumn.Caption) + unit;
                endColumn.Caption = TrimAfterMarker(endColumn.Caption) + unit;
                threadColumn.Caption = TrimAfterMarker(threadColumn.Caption) + unit;
                callCountColumn2.Caption = TrimAfterMarker(callCountColumn2.Caption) + unit;
                averageOwnTimeColumn.Caption = TrimAfterMarker(averageOwnTimeColumn.Caption) + unit;
                exceptionColumn.Caption = TrimAfterMarker(exceptionColumn.Caption) + unit;
                callSiteColumn.Caption = TrimAfterMarker(callSiteColumn.Caption) + unit;
                ownTimeColumn.Caption = TrimAfterMarker(ownTimeColumn.Caption) + unit;
                averageMethodTimeColumn.Caption = TrimAfterMarker(averageMethodTimeColumn.Caption) + unit;
                methodTimeMinColumn.Caption = TrimAfterMarker(methodTimeMinColumn.Caption) + unit;
                callerCountColumn.Caption = TrimAfterMarker(callerCountColumn.Caption) + unit;
                depthColumn.Caption = TrimAfterMarker(depthColumn.Caption) + unit;
                eliminationTimeColumn.Caption = TrimAfterMarker(eliminationTimeColumn.Caption) + unit;
                returnTypeColumn.Caption = TrimAfterMarker(returnTypeColumn.Caption) + unit;
                addressColumn.Caption = TrimAfterMarker(addressColumn.Caption) + unit;
                namespaceColumn.Caption = TrimAfterMarker(namespaceColumn.Caption) + unit;
                contextColumn2.Caption = TrimAfterMarker(contextColumn2.Caption) + unit;
                attributesColumn.Caption = TrimAfterMarker(attributesColumn.Caption) + unit;
                assemblyColumn.Caption = TrimAfterMarker(assemblyColumn.Caption) + unit;
                asyncColumn.Caption = TrimAfterMarker(asyncColumn.Caption) + unit;
                levelColumn.Caption = TrimAfterMarker(levelColumn.Caption) + unit;
                averageCallsColumn.Caption = TrimAfterMarker(averageCallsColumn.Caption) + unit;
                gcColumn2.Caption = TrimAfterMarker(gcColumn2.Caption) + unit;
                exceptionColumn2.Caption = TrimAfterMarker(exceptionColumn2.Caption) + unit;
                pathColumn.Caption = TrimAfterMarker(pathColumn.Caption) + unit;
                idleColumn.Caption = TrimAfterMarker(idleColumn.Caption) + unit;

				// The cell editor's control is redrawn so it shows the new settings.
				editorColumn.CellEditor.Control.Refresh();

                calleeTree.UpdateRowData();
                parentTree.UpdateRowData();
                callerTree.UpdateRowData();
                // Skipped when no data has been loaded yet. Otherwise the Modules table is keyed
                // on the pooled id column, so rows can be looked up by key.
                if (analyzedData?.Modules != null)
                    analyzedData.Modules.PrimaryKey = new DataColumn[] { analyzedData.Modules.Columns[StringPool.GetString(16733)] };
                callstackFilter.Refresh();

                //The details depend if the times are shown or the call counts are shown.
                if (selectedEntry != null)
                {
                    // The selected method is shown again for the current thread so its details
                    // match the new unit.
                    ShowMethod(currentThreadId, selectedEntry.Node.RawData.MethodId);
                }

                // The toggle button shows the inverse of the flat-hierarchy setting read from
                // configuration.
                CallerCalleeList.UseFlatHierarchy = SpeedTrace.Migration.SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;
                flatHierarchyButton.Checked = !CallerCalleeList.UseFlatHierarchy;
			}
			catch (Exception exInternal) 
			{
				FormMain.HandleException(exInternal);
			}
		}
		#endregion
	}
}
