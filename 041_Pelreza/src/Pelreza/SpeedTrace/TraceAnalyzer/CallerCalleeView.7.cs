/*
 * Binds trace data to the caller/callee view and keeps its layout and columns in step with
 * settings. SetOutputData fully sets up the view on its first successful call: it picks a starting
 * thread, sets sort columns, data sources and filters, and creates the AnalysisSession. Later
 * calls only re-filter and redraw. LoadUiSettings and SaveUiSettings read and write the layouts of
 * the three trees, calleeTree, bookmarkEnd and callerTree, in three XML files, using the same
 * file-to-tree pairing. ProcessUnitChange sets timeScale, chooses visible columns by mode, appends
 * the unit to captions and redraws. All these methods share traceSession, columnLayout,
 * currentNodeId, selectedNode and filterState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Results

        public void SetOutputData(TraceData data, bool doEverything)
        {
            try
            {
                // Stored first because every later step, including the refresh path, reads
                // traceSession rather than the parameter.
                traceSession = data;

                // columnLayout is assigned only further down in this method, so a non-null value
                // marks a later call. Such calls keep the existing sorts, data sources and
                // session, and only re-apply the filter and redraw the three trees.
                if (columnLayout != null)
                {
                    // Support dynamic update of the current data view
                    RefreshFilter();
                    bookmarkEnd.UpdateRows();
                    callerTree.UpdateRows();
                    calleeTree.UpdateRows();

                    return;
                }

                // First-call path: resets the cell formatter, disables the navigation and filter
                // buttons, and empties the filter drop-down before new entries exist.
                cellFormatter.Reset();

                backButton.Enabled = false;
                excludeButton.Enabled = false;
                filterMenuButton.Enabled = false;
                filterMenuButton.DropDownItems.Clear();

                // Show a thread marker in this table
                var callRow = traceSession.CallInfoTable.NewRow();
                // The new row is inserted at position 0 only when the data carries a reference
                // row. One column gets 0 and the other the text "Reference". If the insert throws,
                // it is ignored so setup continues.
                if (data.ReferenceRow != null)
                {
                    callRow[StringTable.ReadString(15796)] = 0;
                    callRow[StringTable.ReadString(57766)] = "Reference";
                    try
                    {
                        traceSession.CallInfoTable.Rows.InsertAt(callRow, 0);
                    }
                    catch
                    {
                    }
                }

                // The starting-thread choice is skipped whenever the process command line contains
                // "postprocess" in any letter case, since ToLower is applied first.
                if (!Environment.CommandLine.ToLower().Contains("postprocess"))
                {
                    // Set thread = area with the highest total Exclusive Time.
                    if ((data.CallInfoTable.Rows.Count > 0) && (SpeedTraceConfiguration.ShowByThread))
                    {
                        // Seeds currentNodeId from the first row's value in that column. It stays
                        // in effect only if the summing below throws.
                        var o = data.CallInfoTable.Rows[0][StringTable.ReadString(15796)];
                        currentNodeId = Convert.ToUInt32(o);

                        try
                        {
                            // Sums ExclusiveTime per ThreadId over the items of
                            // ThreadedCallInfoTable, cast to CallNode2. Items with ThreadId 0 are
                            // left out of the totals.
                            var consum = new NodeMap<uint, long>();
                            foreach (var dataItem in ((CallNode2) traceSession.ThreadedCallInfoTable).Items)
                            {
                                if (dataItem.CallInfoRow.ThreadId == 0)
                                {
                                    continue;
                                }

                                consum[dataItem.CallInfoRow.ThreadId] =
                                    consum[dataItem.CallInfoRow.ThreadId] + dataItem.CallInfoRow.ExclusiveTime;
                            }

                            // Picks the largest total using a strict greater-than. With totals
                            // {4:300, 7:500, 9:500}, whichever of threads 7 and 9 comes first in
                            // Keys wins. If there are no threads or every total is 0 or less,
                            // mostBusyTid stays 0.
                            var max = 0L;
                            var mostBusyTid = 0u;

                            foreach (var tid in consum.Keys)
                            {
                                if (consum[tid] > max)
                                {
                                    mostBusyTid = tid;
                                    max = consum[tid];
                                }
                            }

                            // Overwrites the seeded value unconditionally, so the 0 case above
                            // also becomes the current node.
                            currentNodeId = mostBusyTid;
                        }
                        catch
                        {
                        }

                        // Runs before the sort columns, data sources and columnLayout below are
                        // set.
                        RebuildView(true);
                    }
                }

                // Both trees sort descending (SortOrder -1): the callee tree by percentColumn2 and
                // the caller tree by childColumn. The callee model gets the column name passed
                // through NormalizeMethodName, while the caller model gets it unchanged.
                calleeTree.SortColumn = percentColumn2;
                calleeModel.SortColumn = NormalizeMethodName(calleeTree.SortColumn.Name);
                calleeModel.SortOrder = -1;
                callerTree.SortColumn = childColumn;
                callTreeModel.SortColumn = callerTree.SortColumn.Name;
                callTreeModel.SortOrder = -1;

                // Empty lists stand in as data sources until rows are supplied later.
                bookmarkEnd.DataSource = new ArrayList();
                callerTree.DataSource = new ArrayList();
                calleeTree.DataSource = new ArrayList();

                // Assigning columnLayout here switches every later SetOutputData call to the
                // refresh path. Auto-update and expand-all are turned off right after.
                columnLayout = new AnalysisSession(this, traceSession.ViewData, StringTable.ReadString(57806));
                columnLayout.SetAutoUpdate(false);
                columnLayout.SetExpandAll(false);

                // Starts each fresh setup with an empty filter list before LoadAnalysisFile runs.
                filterState.FilterList = new List<ProfileFilterEntry>();

                LoadAnalysisFile();

                // The callee controller wraps calleeTree, and calleeIcon wraps callerTree. Both
                // are created only after the analysis file has been loaded.
                calleeTreeBuilder = new FileTreeController(calleeTree, null);
                calleeIcon = new FileTreeController(callerTree, null);
            }
            catch (Exception ex)
            {
                // If an exception occurs before columnLayout is assigned, it stays null, so the
                // next call repeats the full setup.
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Event-handler signature. It redraws the rows of the same three trees that SetOutputData
        /// refreshes.
        /// </summary>
        public void LoadUiUpdate(object sender, EventArgs e)
        {
            try
            {
                calleeTree.UpdateRows();
                callerTree.UpdateRows();
                bookmarkEnd.UpdateRows();
            }
            catch (Exception ex)
            {
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the configuration from XML file in the AppData folder (used by this specific module).
        /// This function is custom-built for each UI module.
        /// </summary>
        /// <param name="appDir">
        /// The directory under which configuration will be saved.
        /// </param>
        /// <returns>
        /// Whether the configuration file was found.  This is used to re-try from another folder (on failure).
        /// </returns>
        public bool LoadUiSettings(string appDir)
        {
            // The three files are read in a fixed order. A missing file returns false at once, but
            // trees loaded before it keep their loaded layout. A missing file does not trigger the
            // fallback below; only an exception does.
            try
            {
                var pathToCcfuncVtData = Path.Combine(appDir, "VetCallerCalleeFuncs.xml");
                var pathToCcGeneralVtData = Path.Combine(appDir, "VetGeneral.xml");
                var pathToCceVtData = Path.Combine(appDir, "VetCallerCalleeSuper.xml");

                XmlTextReader reader = null;
                if (!File.Exists(pathToCcfuncVtData))
                {
                    return false;
                }

                reader = new XmlTextReader(pathToCcfuncVtData);
                // With no resolver, the reader does not fetch external resources such as DTDs
                // referenced by the file.
                reader.XmlResolver = null;
                calleeTree.ReadXml(reader);
                reader.Close();

                if (!File.Exists(pathToCcGeneralVtData))
                {
                    return false;
                }

                reader = new XmlTextReader(pathToCcGeneralVtData);
                reader.XmlResolver = null;
                bookmarkEnd.ReadXml(reader);
                reader.Close();

                if (!File.Exists(pathToCceVtData))
                {
                    return false;
                }

                reader = new XmlTextReader(pathToCceVtData);
                reader.XmlResolver = null;
                callerTree.ReadXml(reader);
                reader.Close();

                return true;
            }
            catch (Exception ex)
            {
                // On an exception, loading is retried once from MainForm.DefaultConfigDir. The
                // check against that directory stops the retry from recursing again. Whatever the
                // retry achieves, this call still logs the first exception and returns false.
                if (appDir != MainForm.DefaultConfigDir)
                {
                    var result = LoadUiSettings(MainForm.DefaultConfigDir);
                }

                MainForm.LogException(ex);

                return false;
            }
        }

        /// <summary>
        /// Saves the configuration in an XML file stored in the AppData folder.
        /// This function is custom-built for each UI module.
        /// </summary>
        /// <param name="appDir">
        /// The directory under which configuration will be saved.
        /// </param>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                // The callee and caller trees have ResizeAllColumns(1F) applied before their
                // layout is written. bookmarkEnd is written as it stands.
                calleeTree.ResizeAllColumns(1F);
                callerTree.ResizeAllColumns(1F);

                // Uses the same names and pairing as LoadUiSettings, so each file is read back
                // into the tree that wrote it.
                var pathToCcfuncVtData = Path.Combine(appDir, "VetCallerCalleeFuncs.xml");
                var pathToCcGeneralVtData = Path.Combine(appDir, "VetGeneral.xml");
                var pathToCceVtData = Path.Combine(appDir, "VetCallerCalleeSuper.xml");

                // Written with System.Text.Encoding.Default, and each tree's WriteXml gets a name
                // taken from StringTable.
                var reader = new XmlTextWriter(pathToCcfuncVtData, System.Text.Encoding.Default);
                calleeTree.WriteXml(reader, StringTable.ReadString(58030));
                reader.Close();

                reader = new XmlTextWriter(pathToCcGeneralVtData, System.Text.Encoding.Default);
                bookmarkEnd.WriteXml(reader, StringTable.ReadString(58081));
                reader.Close();

                reader = new XmlTextWriter(pathToCceVtData, System.Text.Encoding.Default);
                callerTree.WriteXml(reader, StringTable.ReadString(58126));
                reader.Close();
            }
            catch (Exception ex)
            {
                // A failure partway through is logged only, so files already written stay on disk.
                MainForm.LogException(ex);
            }
        }

        /// <summary>
        /// A null or empty unitName sets timeScale to 0 and leaves unit null, so the captions below
        /// get no suffix. Otherwise timeScale takes the multiplicator, and unit becomes " / " +
        /// unitName followed by a StringTable string. For example, ("ms", 1000) gives timeScale
        /// 1000 and a suffix starting " / ms". The switch has only a default case.
        /// </summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            try
            {
                string unit = null;
                if (string.IsNullOrEmpty(unitName))
                {
                    timeScale = 0;
                }
                else
                {
                    switch (unitName)
                    {
                        default:
                            unit = " / " + unitName + StringTable.ReadString(31654);
                            break;
                    }

                    timeScale = multiplicator;
                }

                // Eighteen comparison and method columns are deactivated and six of them made
                // unsortable, then reactivated below according to the mode. Sortable is never set
                // back to true in this method.
                CallsColumn.Active = false;
                CallsPercentSubColumn.Active = false;
                OwnTimeColumn.Active = false;
                OwnPercentColumn.Active = false;
                MethodTimeColumn.Active = false;
                MethodPercentColumn.Active = false;
                CallsColumn.Sortable = false;
                CallsPercentSubColumn.Sortable = false;
                OwnPercentColumn.Sortable = false;
                MethodTimeColumn.Sortable = false;
                MethodPercentColumn.Sortable = false;
                OwnTimeColumn.Sortable = false;
                CallsTotalColumn.Active = false;
                CallsPercentTotalColumn.Active = false;
                OwnTimeTotalColumn.Active = false;
                OwnPercentTotalColumn.Active = false;
                MethodTimeTotalColumn.Active = false;
                MethodPercentSubColumn.Active = false;
                CallsSubtotalColumn.Active = false;
                CallsPercentColumn.Active = false;
                OwnTimeSubColumn.Active = false;
                OwnPercentSubColumn.Active = false;
                MethodTimeSubColumn.Active = false;
                MethodPercentTotalColumn.Active = false;

                // Compare mode, where Program.CompareFile is non-null, takes precedence over
                // optimization rules. It turns on the nine Calls, OwnTime and MethodTime columns
                // in their plain, total and subtotal forms.
                if (Program.CompareFile != null)
                {
                    CallsColumn.Active = true;
                    OwnTimeColumn.Active = true;
                    MethodTimeColumn.Active = true;
                    CallsTotalColumn.Active = true;
                    OwnTimeTotalColumn.Active = true;
                    MethodTimeTotalColumn.Active = true;
                    CallsSubtotalColumn.Active = true;
                    OwnTimeSubColumn.Active = true;
                    MethodTimeSubColumn.Active = true;

                    // Both mode branches hide the same eight columns. In neither mode are these
                    // eight touched, so they keep whatever Active state they had.
                    endColumn2.Active = false;
                    processIdColumn.Active = false;
                    durationColumn.Active = false;
                    frameRateColumn.Active = false;
                    cpuLoadColumn.Active = false;
                    cpuTimeColumn.Active = false;
                    percentColumn.Active = false;
                    colorColumn.Active = false;
                }
                else if (OptimizationRuleForm.HasOptimizationRules())
                {
                    // With optimization rules and no compare file, only the six MethodTime and
                    // MethodPercent columns come back.
                    MethodTimeColumn.Active = true;
                    MethodPercentColumn.Active = true;
                    MethodTimeTotalColumn.Active = true;
                    MethodPercentSubColumn.Active = true;
                    MethodTimeSubColumn.Active = true;
                    MethodPercentTotalColumn.Active = true;

                    endColumn2.Active = false;
                    processIdColumn.Active = false;
                    durationColumn.Active = false;
                    frameRateColumn.Active = false;
                    cpuLoadColumn.Active = false;
                    cpuTimeColumn.Active = false;
                    percentColumn.Active = false;
                    colorColumn.Active = false;
                }

                // Each caption is rebuilt from its current text through BuildSortLabel with the
                // unit appended. When unit is null, the concatenation adds nothing.
                averageCallTimeColumn.Caption = BuildSortLabel(averageCallTimeColumn.Caption) + unit;
                maxTimeColumn.Caption = BuildSortLabel(maxTimeColumn.Caption) + unit;
                minTimeColumn2.Caption = BuildSortLabel(minTimeColumn2.Caption) + unit;
                callTimeColumn.Caption = BuildSortLabel(callTimeColumn.Caption) + unit;
                averageTotalTimeColumn.Caption = BuildSortLabel(averageTotalTimeColumn.Caption) + unit;
                addressColumn.Caption = BuildSortLabel(addressColumn.Caption) + unit;
                minTimeColumn.Caption = BuildSortLabel(minTimeColumn.Caption) + unit;
                calleeColumn.Caption = BuildSortLabel(calleeColumn.Caption) + unit;
                childTimeColumn2.Caption = BuildSortLabel(childTimeColumn2.Caption) + unit;
                percentColumn2.Caption = BuildSortLabel(percentColumn2.Caption) + unit;
                percentPerCallColumn.Caption = BuildSortLabel(percentPerCallColumn.Caption) + unit;
                medianColumn.Caption = BuildSortLabel(medianColumn.Caption) + unit;
                idColumn.Caption = BuildSortLabel(idColumn.Caption) + unit;
                averageColumn.Caption = BuildSortLabel(averageColumn.Caption) + unit;
                averagePerCallColumn.Caption = BuildSortLabel(averagePerCallColumn.Caption) + unit;
                inclusiveColumn.Caption = BuildSortLabel(inclusiveColumn.Caption) + unit;
                handleColumn.Caption = BuildSortLabel(handleColumn.Caption) + unit;
                flagsColumn.Caption = BuildSortLabel(flagsColumn.Caption) + unit;
                totalTimeColumn.Caption = BuildSortLabel(totalTimeColumn.Caption) + unit;
                parentColumn.Caption = BuildSortLabel(parentColumn.Caption) + unit;
                childColumn.Caption = BuildSortLabel(childColumn.Caption) + unit;
                averageSelfColumn.Caption = BuildSortLabel(averageSelfColumn.Caption) + unit;
                assemblyColumn.Caption = BuildSortLabel(assemblyColumn.Caption) + unit;
                moduleColumn.Caption = BuildSortLabel(moduleColumn.Caption) + unit;
                selfTimeColumn.Caption = BuildSortLabel(selfTimeColumn.Caption) + unit;
                averageTimeColumn.Caption = BuildSortLabel(averageTimeColumn.Caption) + unit;
                lineColumn.Caption = BuildSortLabel(lineColumn.Caption) + unit;
                fileColumn.Caption = BuildSortLabel(fileColumn.Caption) + unit;
                targetColumn.Caption = BuildSortLabel(targetColumn.Caption) + unit;
                childTimeColumn.Caption = BuildSortLabel(childTimeColumn.Caption) + unit;
                baselineColumn.Caption = BuildSortLabel(baselineColumn.Caption) + unit;
                countColumn2.Caption = BuildSortLabel(countColumn2.Caption) + unit;
                // Refreshes the name column's editor control so it redraws after the caption
                // changes.
                nameColumn3.CellEditor.Control.Refresh();

                // Row data of all three trees is updated so they redisplay after the column and
                // unit changes.
                callerTree.UpdateRowData();
                calleeTree.UpdateRowData();
                bookmarkEnd.UpdateRowData();

                // The null-conditional skips this when no data has been bound yet. Otherwise the
                // thread table's primary key is set to that single column.
                if (traceSession?.ThreadInfoTable != null)
                {
                    traceSession.ThreadInfoTable.PrimaryKey = new[] {traceSession.ThreadInfoTable.Columns[StringTable.ReadString(15796)]};
                }

                filterState.Refresh();

                // Only when a node is selected are the caller/callee lists recomputed, for
                // currentNodeId and the selected row's FunctionId.
                if (selectedNode != null)
                {
                    UpdateCallerCallee(currentNodeId, selectedNode.Entry.CallInfoRow.FunctionId);
                }

                // Sync setting flat/not (in "Options")
                CallTreeModel2.DisplayChildrenFlat =
                    SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;
                // The button shows the inverse of the flat-children setting just copied from the
                // configuration.
                calleesButton.Checked = !CallTreeModel2.DisplayChildrenFlat;
            }
            catch (Exception ex)
            {
                // Any failure is logged, leaving columns and captions as far as they got.
                MainForm.LogException(ex);
            }
        }

        #endregion
    }
}
