/*
 * Adapts the call tree view to a change of time unit and supplies the virtual tree with child
 * rows. ProcessUnitChange picks which columns are shown from the graphics setting, a loaded
 * comparison file or optimization rules, appends the unit to column captions, and stores the
 * multiplier. It then refreshes rows, layout, the table's primary key and the profile state.
 * OnGetChildren answers the tree's child requests. With the export button checked, it swaps the
 * top-level row for a root that BuildMergedRoot builds by grouping the trace's top-level calls by
 * function id, and AssignSortedChildren returns the children, ordered through SortNodes when a
 * sort column is set.
 */
using TraceViewer;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;


namespace Pelreza.SpeedTrace.TraceAnalyzer {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using System.Windows.Forms;
	using Migration;

    public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler {
		#region unit conversion
		/// <summary>
		/// The steps run in a fixed order, so later ones win: a comparison file or optimization
		/// rules override the graphics setting, and cpuColumn stays hidden in compare mode even
		/// when ProfileShowGraphics is 1. Any exception is logged instead of reaching the caller.
		/// </summary>
		public void ProcessUnitChange(double multiplicator, string unitName) {
            try {
                if (SpeedTraceConfiguration.ProfileShowGraphics == 1) {
                    cpuColumn.Active = true;
                    graphicsColumnB.Active = true;
                }
                if (SpeedTraceConfiguration.ProfileShowGraphics == 2) {
                    cpuColumn.Active             = false;
                    gcColumn.Active      = false;
                    firstCallColumn.Active = false;
                    graphicsColumnB.Active = false;
                }


                // These six columns are hidden on every call and come back only if the comparison
                // or rules branch below turns some of them on again.
                childCountColumn.Active  = false;
                parentCountColumn.Active      = false;
                lineColumn.Active  = false;
                memoryColumn.Active = false;
                allocationColumn.Active   = false;
                exceptionColumn.Active       = false;

                // Because of the else if, a comparison file takes precedence, and the rule columns
                // are shown only when no comparison file is loaded.
                if (Program.CompareFile != null) {
                    cpuColumn.Active       = false;
                    idColumn.Active   = false;
                    networkTimeColumn.Active   = false;
                    lockColumn.Active = false;
                    childCountColumn.Active = true;
                    lineColumn.Active   = true;
                    allocationColumn.Active       = true;
	            } else if (OptimizationRuleForm.HasOptimizationRules()) {
                    cpuColumn.Active       = false;
                    idColumn.Active   = false;
                    networkTimeColumn.Active   = false;
                    lockColumn.Active = false;
                    allocationColumn.Active   = true;
                    exceptionColumn.Active       = true;
                }
                // This stays null when there is no unit, so the concatenations below leave each
                // caption with only its old suffix removed.
                string columnAppendix = null;

                if (! string.IsNullOrEmpty(unitName)) {
                    // The unit name is wrapped between two string-table pieces, and the multiplier
                    // is kept only when a unit is given; otherwise unitMultiplier is reset to 0.
                    columnAppendix                = StringTable.ReadString(31649) + unitName + StringTable.ReadString(31654);
                    this.unitMultiplier = multiplicator;
                } else {
                    this.unitMultiplier = 0;
                }

                // Trimming before appending stops repeated unit changes from stacking several
                // suffixes on the same caption.
                grossTimeColumn.Caption  = TrimCaptionSuffix(grossTimeColumn.Caption)  + columnAppendix;
                averageTimeColumn.Caption      = TrimCaptionSuffix(averageTimeColumn.Caption)      + columnAppendix;
                moduleColumn.Caption        = TrimCaptionSuffix(moduleColumn.Caption)        + columnAppendix;
                callerColumn.Caption= TrimCaptionSuffix(callerColumn.Caption)+ columnAppendix;
                percentColumn.Caption       = TrimCaptionSuffix(percentColumn.Caption)       + columnAppendix;

                exclusiveTimeColumn.Caption              = TrimCaptionSuffix(exclusiveTimeColumn.Caption)              + columnAppendix;
                callCountColumn2.Caption           = TrimCaptionSuffix(callCountColumn2.Caption)           + columnAppendix;
                depthColumn.Caption           = TrimCaptionSuffix(depthColumn.Caption)           + columnAppendix;
                minTimeColumn.Caption           = TrimCaptionSuffix(minTimeColumn.Caption)           + columnAppendix;
                lockColumn.Caption               = TrimCaptionSuffix(lockColumn.Caption)               + columnAppendix;

                frameColumn.Caption = TrimCaptionSuffix(frameColumn.Caption) + columnAppendix;
                callCountColumn.Caption        = TrimCaptionSuffix(callCountColumn.Caption)        + columnAppendix;

                // This runs after unitMultiplier and the captions are set, so any row values read
                // during the refresh see the new multiplier.
                callTree.UpdateRowData();

				// Update auto-width
				if (lineColumn2.AutoSizePolicy == ColumnAutoSizePolicy.AutoSize) {
					// Shrinking the column to its minimum before PerformLayout makes the following
					// layout start from MinWidth rather than the previous width.
					lineColumn2.Width = lineColumn2.MinWidth;
					callTree.PerformLayout();
                }

				// Re-compute primary key for update function (may have changed)
				if (this.traceData?.Table != null) {
					this.traceData.Table.PrimaryKey = new DataColumn[]{this.traceData.Table.Columns[StringTable.ReadString(79359)]};
				}
				profileState.Refresh();
			}
            catch (Exception ex) {
				MainForm.LogException(ex);
			}
		}

		/// <summary>
		/// Cuts the caption at the first ordinal occurrence of the string-table marker and trims
		/// trailing spaces; if the marker is at index 0 or absent, only TrimEnd changes the text.
		/// </summary>
		private static string TrimCaptionSuffix(string caption) {
			int nIndex = caption.IndexOf(StringTable.ReadString(31646), StringComparison.Ordinal);
			if (nIndex > 0) {
				caption = caption.Substring(0, nIndex);
			}
			return caption.TrimEnd();
		}
		#endregion
		private void OnGetChildren(object sender, GetChildrenEventArgs e) {
			try {
                // This is set first so that a null node or a caught exception still leaves the
                // tree with an empty child list.
                e.Children = new ArrayList();
				CallNode2 hierarchyRow = (CallNode2)e.Row.Item;
				if (exportButton.Checked) {
					// Only the level-0 row is replaced by the merged root, and only while
					// navigationStack holds at most one entry.
					if (e.Row.Level==0 && navigationStack.Count<=1) { // root
					    hierarchyRow = BuildMergedRoot();

					}
				}
				CallNode2 hierarchy = hierarchyRow;
				if (hierarchy == null) return;
						 
					AssignSortedChildren(e, hierarchy);
			}
			catch (Exception ex) {
				MainForm.LogException(ex);
			}
		}

		/// <summary>
		/// Uses focusedNode as the container: its child index is cleared, then each top-level call
		/// of the trace is filed under one GroupNode per function id. For example, root children
		/// with ids 5, 5 and 7 yield two groups, and the group for 5 receives two rows.
		/// </summary>
		private CallNode2 BuildMergedRoot() {
            CallNode2 hTemp                               = focusedNode;
			NodeMap<uint, CallNode2>              stackNodes                          = new NodeMap<uint, CallNode2>();

            Dictionary<NodeKey, CallNode2> resultHierarchies = hTemp.ChildIndex;
            if (resultHierarchies != null)
                resultHierarchies.Clear();

            foreach (CallNode2 percentage in traceData.Root.Children) {
                CallNode2 perc                                = percentage;
                // A null lookup means no group exists yet for this function id.
                CallNode2 hPerc                       = stackNodes[perc.Key.FunctionId];

                if (hPerc == null) {
                    string name = string.Format(StringTable.ReadString(15855), perc.Key.FunctionId);

                    // Function id 0 gets its own fixed name instead of the formatted one.
                    if (perc.Key.FunctionId == 0)
                        name = StringTable.ReadString(15880);

                    FunctionDescriptor    pfd                 = new FunctionDescriptor(name, false, 0, 0, 0);
                    // The descriptor is registered with the trace, and the returned hash becomes
                    // the group key's NameHash.
                    uint                       nNameHash           = perc.Trace.Functions.AddFunction(pfd);

                    CallNode2 hRecord     = new GroupNode();
                    hRecord.Key.FunctionId = perc.Key.FunctionId;
                    hRecord.Key.NameHash     = nNameHash;
                    hPerc                 = hRecord;
                    stackNodes[perc.Key.FunctionId] = hPerc;
                }

                // Parent and Trace are set only once per group, taken from its first member.
                if (hPerc.Parent == null) {
                    hPerc.Parent = hTemp;
                    hPerc.Trace = perc.Trace;
                }

                CallNode2 pParentFunction   = perc.GetParent();
                hPerc.AddRow(pParentFunction, true);
                CallNode2 pNode             = perc.GetRow(true);
				// The row returned by GetRow is reparented onto its group node.
				pNode.Parent = hPerc;
            }
            return hTemp;
		}
		
		private void AssignSortedChildren(GetChildrenEventArgs e, CallNode2 hierarchy) {
			
			// This is a copy, so sorting never reorders hierarchy.Children itself; without a sort
			// column the original order is kept.
			List<CallNode2> leafHierarchiesList       = new List<CallNode2>(hierarchy.Children);
		
			if (this.callTree.SortColumn != null) {
				leafHierarchiesList             = SortNodes(leafHierarchiesList, nodeFilter);
			}
			e.Children = leafHierarchiesList;
		}
		/// <summary>
		/// Returns a new list and leaves the input untouched; a null input gives an empty list.
		/// List.Sort is not stable, so nodes the comparer ranks as equal may change their relative
		/// order.
		/// </summary>
		public static List<CallNode2> SortNodes(List<CallNode2> hierarchies, NodeComparer sort) {
			if (hierarchies == null) return new List<CallNode2>();
			List<CallNode2> sortedHierarchies               = new List<CallNode2>(hierarchies.Count);
			foreach(CallNode2 hierarchy in hierarchies)
				sortedHierarchies.Add(hierarchy);
			sortedHierarchies.Sort(sort);

			List<CallNode2>  leafHierarchies= new List<CallNode2>(sortedHierarchies.Count);
			foreach(CallNode2 hierarchy in sortedHierarchies)
				leafHierarchies.Add(hierarchy);
			return leafHierarchies;
		}
	}
}
