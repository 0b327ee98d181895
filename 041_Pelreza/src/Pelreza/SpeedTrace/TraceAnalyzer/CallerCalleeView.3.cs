/*
 * Drives a docked caller/callee view made of two trees (callerTree, calleeTree), each paired with
 * a pie chart, plus side browser panels. LoadAnalysisFile picks a screen configuration file for
 * filterState, preferring one beside Program.InputFile and falling back to the application's
 * Config folder. A tree selection change highlights the pie slice with the same LeafGroupID, and a
 * slice click looks up the matching node and selects its caller-chain row in a tree. Activating a
 * slice re-targets the view through UpdateCallerCallee. The trees show selectedNode as their
 * single root row, FormatCellData colours the change columns, and LayoutControls sizes every
 * control from splitContainer.Panel2's height.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Nexus.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
	{
        /// <summary>
        /// Builds the per-input configuration path by appending a string-table suffix to
        /// Program.InputFile; if that file is absent, uses
        /// AppDir\Config\CallerCalleeView\&lt;string-table name&gt; instead. When InputFile is null
        /// or empty nothing is loaded and filterState keeps whatever configuration it already had.
        /// </summary>
        private void LoadAnalysisFile()
        {
            string userConfigPath = Program.InputFile;

            if(!String.IsNullOrEmpty(userConfigPath))
            {
                string callerCalleeScreenConfig = userConfigPath + StringTable.ReadString(56711);

                if (!System.IO.File.Exists(callerCalleeScreenConfig))
                {
                    string appPath = SpeedTraceConfiguration.AppDir;
                    appPath = System.IO.Path.Combine(appPath, "Config");
                    appPath = System.IO.Path.Combine(appPath, "CallerCalleeView");
                    appPath = System.IO.Path.Combine(appPath, StringTable.ReadString(56794));
                    callerCalleeScreenConfig = appPath;
                }

                filterState.LoadScreenConfiguration(callerCalleeScreenConfig);
            }
        }

        /// <summary>
        /// Passes the event to OnViewSourceClicked first, then pops out the calleePieChart slice
        /// whose CallNode2 shares callerTree's selected LeafGroupID. For example, with a selection
        /// of ID 7 and slices tagged 3, 7 and 9, the offsets become 0, 10 and 0. Any exception is
        /// caught and discarded, so a failure part-way leaves earlier offsets as they were.
        /// </summary>
        private void OnCalleeSelectionChanged2(object sender, EventArgs e)
        {
            try
            {
                OnViewSourceClicked(sender, e);

                // A chart with a single slice is left as is, since there is nothing to single out.
                if (calleePieChart.Items.Count == 1)
                {
                    return;
                }
            
                // Returning here keeps the previous offsets when the tree has no selection.
                if(callerTree.SelectedItem == null)
                    return;

                CallNode2 selectedItem = callerTree.SelectedItem as CallNode2;

                foreach (Nexus.Windows.Forms.PieChartItem pieChartItem in calleePieChart.Items)
                {
                    CallNode2 analysisItem = pieChartItem.Tag as CallNode2;

                    // Slices whose Tag is not a CallNode2 are skipped and keep their current
                    // offset.
                    if(analysisItem == null)
                        continue;

                    if(selectedItem != null &&
                        selectedItem.LeafGroupDetailsCollection.LeafGroupID == analysisItem.LeafGroupDetailsCollection.LeafGroupID)
                    {
                        pieChartItem.Offset = 10;
                    }
                    else
                    {
                        pieChartItem.Offset = 0;
                    }
                }

                // Offsets only take effect on screen after the redraw; focus then goes back to
                // callerTree.
                calleePieChart.Refresh();
                callerTree.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of OnCalleeSelectionChanged2: reads calleeTree's selection and adjusts
        /// callerPieChart.
        /// </summary>
        private void OnCallerSelectionChanged2(object sender, EventArgs e)
        {
            try
            {
                OnViewSourceClicked(sender, e);

                if (callerPieChart.Items.Count == 1)
                {
                    return;
                }

                if(calleeTree.SelectedItem == null)
                    return;

                CallNode2 selectedItem = calleeTree.SelectedItem as CallNode2;

                foreach (Nexus.Windows.Forms.PieChartItem pieChartItem in callerPieChart.Items)
                {
                    CallNode2 analysisItem = pieChartItem.Tag as CallNode2;

                    // Unlike the callee handler, slices without a CallNode2 tag are reset to
                    // offset 0 here instead of being skipped.
                    if(analysisItem != null &&
                        selectedItem != null &&
                        selectedItem.LeafGroupDetailsCollection.LeafGroupID == analysisItem.LeafGroupDetailsCollection.LeafGroupID)
                    {
                        pieChartItem.Offset = 10;
                    }
                    else
                    {
                        pieChartItem.Offset = 0;
                    }
                }

                callerPieChart.Refresh();
                calleeTree.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// When callersButton or calleesButton2 is checked, scans the nodes under
        /// calleeTreeBuilder.ViewRoot for the first one sharing the clicked slice's LeafGroupID. It
        /// then builds that node's caller chain up to the view root's RootGroupId and selects and
        /// focuses the matching calleeTree row. Otherwise the slice's Tag is assigned straight to
        /// calleeTree.SelectedItem.
        /// </summary>
        private void OnCallerPieItemClicked(object sender, PieChart.PieChartItemEventArgs e)
        {
            object item = e.Item.Tag;
            CallNode2 analysisDataItem = item as CallNode2;

            if(analysisDataItem == null)
                return;

            if (callersButton.Checked || calleesButton2.Checked)
            {
                IEnumerator nodeEnumerator = ((CallNode2)calleeTreeBuilder.ViewRoot).GetNodeEnumerator();

                do
                {
                    CallNode2 pieAnalysisDataItem = nodeEnumerator.Current as CallNode2;

                    if(pieAnalysisDataItem != null &&
                        pieAnalysisDataItem.LeafGroupDetailsCollection.LeafGroupID == analysisDataItem.LeafGroupDetailsCollection.LeafGroupID)
                    {
                        IList ancestorChain = pieAnalysisDataItem.GetCallerChain(((CallNode2)calleeTreeBuilder.ViewRoot).RootGroupId);

                        if(ancestorChain != null)
                        {
                            Row foundRow = calleeTree.FindRow(ancestorChain);
                            if(foundRow != null)
                            {
                                calleeTree.SelectedRow = foundRow;
                                calleeTree.FocusRow = foundRow;
                            }
                        }
                        
                        // The scan stops at the first ID match even when no chain or row is found,
                        // so later nodes with the same ID are never tried.
                        break;
                    }
                }
                while (nodeEnumerator.MoveNext());
            }
            else
            {
                calleeTree.SelectedItem = item;
            }
        }

		/// <summary>
		/// Callee-side counterpart that walks calleeIcon.ViewRoot and selects in callerTree. A Tag
		/// that is not a CallNode2 is still handed to callerTree.SelectedItem before returning.
		/// </summary>
		private void OnCalleePieItemClicked(object sender, PieChart.PieChartItemEventArgs e)
		{
			object item = e.Item.Tag;
            CallNode2 analysisDataItem = item as CallNode2;

            if(analysisDataItem == null)
            {
                callerTree.SelectedItem = item;
                return;
            }

			if (callersButton.Checked || calleesButton2.Checked)
			{
				IEnumerator nodeEnumerator = ((CallNode2)calleeIcon.ViewRoot).GetNodeEnumerator();

				do
				{
					CallNode2 pieAnalysisDataItem = nodeEnumerator.Current as CallNode2;

					if(pieAnalysisDataItem != null &&
						pieAnalysisDataItem.LeafGroupDetailsCollection.LeafGroupID == analysisDataItem.LeafGroupDetailsCollection.LeafGroupID)
					{
                        IList ancestorChain = pieAnalysisDataItem.GetCallerChain(((CallNode2)calleeIcon.ViewRoot).RootGroupId);

						if(ancestorChain != null)
						{
							Row foundRow = callerTree.FindRow(ancestorChain);
							if(foundRow != null)
							{
								callerTree.SelectedRow = foundRow;
								callerTree.FocusRow = foundRow;
							}
						}
						
						break;
					}
				}
				while (nodeEnumerator.MoveNext());
			}
			else
			{
				callerTree.SelectedItem = item;
			}
		}

		/// <summary>
		/// Re-targets the whole view on the activated caller slice's time interval and leaf group.
		/// A Tag that is null or not a CallNode2 throws, and the exception is swallowed, so nothing
		/// changes.
		/// </summary>
		private void OnCallerChartItemActivated(object sender, PieChart.PieChartItemEventArgs e)
		{
            try
            {
                CallNode2 analysisDataItem = (CallNode2)e.Item.Tag;

                UpdateCallerCallee(analysisDataItem.LeafGroupDetailsCollection.TimeIntervalID, analysisDataItem.LeafGroupDetailsCollection.LeafGroupID);
            }
            catch
            {
            }
		}

		/// <summary>
		/// Callee slices carry a DictionaryEntry whose Value is the CallStatistics.
		/// GetAnalysisDataItem supplies the interval and group IDs. A Tag of another type fails at
		/// the unboxing and is silently ignored.
		/// </summary>
		private void OnCalleeChartItemActivated(object sender, PieChart.PieChartItemEventArgs e)
		{
            try
            {
                CallStatistics callData = ((DictionaryEntry)e.Item.Tag).Value as CallStatistics;

                if (callData != null)
                {
                    CallStatistics analysisDataItem = callData.GetAnalysisDataItem();

                    UpdateCallerCallee(analysisDataItem.TimeIntervalID, analysisDataItem.LeafGroupID);
                }
            }
            catch
            {
            }
		}

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        /// <summary>
        /// Child rows are requested lazily; every row gets an empty list except the top level,
        /// whose only child is selectedNode. This makes the tree a single root whose own children
        /// come from elsewhere.
        /// </summary>
        private void OnTreeGetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                e.Children = new System.Collections.ArrayList();

                // Add a row for the root
                if(e.Row.ParentRow == null)
                {
                    ArrayList childList = new ArrayList();					
                    childList.Add(selectedNode);

                    e.Children = childList;
                }
            }
            catch(Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

		/// <summary>
		/// Only the columns that normalise to "Time" or "%" are changed; other columns keep their
		/// data. The shown value is the negated ChangeInTime. A positive result gets red copies of
		/// the even/odd styles, zero clears Format and keeps the styles, and a negative result
		/// turns green. For example, ChangeInTime = -40 gives 40 (red), and with TotalTime = 200
		/// the % cell is 40 / 200 * 100 = 20.
		/// </summary>
		private static void FormatCellData(GetCellDataEventArgs e, CallStatistics rootCallNodeChange, long totalValue, double totalPercent)
		{
            // New Style objects built from the cell's styles, so only the fore colour differs from
            // the existing look.
            Style negativeEvenStyle = new Style(e.CellData.EvenStyle);
            Style negativeOddStyle = new Style(e.CellData.OddStyle);
            negativeEvenStyle.ForeColor = System.Drawing.Color.Red;
            negativeOddStyle.ForeColor = System.Drawing.Color.Red;

            Style positiveEvenStyle = new Style(e.CellData.EvenStyle);
            Style positiveOddStyle = new Style(e.CellData.OddStyle);
            positiveEvenStyle.ForeColor = System.Drawing.Color.Green;
            positiveOddStyle.ForeColor = System.Drawing.Color.Green;

			string columnType = NormalizeMethodName(e.Column.Name);

			if(columnType == "Time")
			{
                long val = -rootCallNodeChange.ChangeInTime;

                if(val > 0)
                {
                    //set color for gain time column
                    e.CellData.Format = "Red";
                    e.CellData.EvenStyle = negativeEvenStyle;
                    e.CellData.OddStyle = negativeOddStyle;
                }

                else if(val == 0)
                {
                    e.CellData.Format = "";
                }
                else
                {
                    e.CellData.Format = "Green";
                    e.CellData.EvenStyle = positiveEvenStyle;
                    e.CellData.OddStyle = positiveOddStyle;
                }

                // The Time cell text comes from MainForm.FormatTimeRatio using the totals the
                // caller passes in.
                e.CellData.Value = MainForm.FormatTimeRatio(val, totalValue, totalPercent);
			}
			else if(columnType == "%")
			{
                long val = -rootCallNodeChange.ChangeInTime;

                if(val > 0)
                {
                    //set color for gain time column
                    e.CellData.Format = "Red";
                    e.CellData.EvenStyle = negativeEvenStyle;
                    e.CellData.OddStyle = negativeOddStyle;
                }

                else if(val == 0)
                {
                    e.CellData.Format = "";
                }
                else
                {
                    e.CellData.Format = "Green";
                    e.CellData.EvenStyle = positiveEvenStyle;
                    e.CellData.OddStyle = positiveOddStyle;
                }

				// Floating-point division, so a TotalTime of 0 yields infinity or NaN rather than
				// an exception.
				e.CellData.Value = (double)val / (double)rootCallNodeChange.TotalTime * 100d;
			}
		}

        /// <summary>
        /// Each pie chart and tree gets half of Panel2's height after a fixed 145-pixel allowance.
        /// For example, a height of 545 gives 200, so callerPieChart ends at 200, bookmarkEnd sits
        /// at 250, the tool strip at 220, and callerTree starts 20 below bookmarkEnd. Steps must
        /// run in this order because later positions read earlier Bottom and Right values.
        /// </summary>
        private void LayoutControls(object sender, EventArgs e)
        {
            try
            {
                int startingSize = (splitContainer.Panel2.Height - 145) / 2;

                SuspendLayout();

                callerPieChart.Top = calleeTree.Top = 0;
                callerPieChart.Left = 3 + calleeDetailsView.Right;
                callerPieChart.Height = startingSize;

                bookmarkEnd.Top = callerPieChart.Bottom + 50;
                callerTree.Top = bookmarkEnd.Bottom + 20;
                mainToolStrip.Top = bookmarkEnd.Top - 30;
                mainToolStrip.Left = (this.Width / 2) - (mainToolStrip.Width / 2);

                int treeHeight = startingSize;

                callerTree.Height = treeHeight;
                calleeTree.Height = callerTree.Height - 7;
                // Both trees take the width left after two details-view widths, callerPieChart's
                // current width and a 25-pixel margin.
                calleeTree.Width = callerTree.Width = this.Width - (calleeDetailsView.Width * 2) - callerPieChart.Width - 25;

                bookmarkEnd.Left = 10;
                calleeDetailBrowser.Left = calleeDetailsView.Left = bookmarkEnd.Left;
                
                calleePieChart.Left = (calleeDetailBrowser.Right + 3);
                calleePieChart.Height = startingSize;
                calleePieChart.Top = callerTree.Top;
                calleeDetailBrowser.Top = calleePieChart.Top;
                calleeDetailBrowser.Height = calleePieChart.Height;

                calleeDetailsView.Top = callerPieChart.Top;
                calleeDetailsView.Height = callerPieChart.Height;

                calleeTreeBrowser.Top = calleeDetailBrowser.Top;
                calleeTreeBrowser.Height = calleeDetailBrowser.Height;
                
                callerTreeBrowser.Top = calleeDetailsView.Top;
                callerTreeBrowser.Height = calleeDetailsView.Height;

                calleeTreeBrowser.Height = calleeDetailBrowser.Height;
                // The browsers sit right of calleePieChart, so calleePieChart must already be
                // positioned; the trees then start at the browsers' right edge.
                callerTreeBrowser.Left = calleeTreeBrowser.Left = calleePieChart.Right;
                callerTreeBrowser.Height = calleeDetailsView.Height;

                callerTree.Left = calleeTree.Left = callerTreeBrowser.Right;
                calleeTree.HeaderLabel.Padding = new Padding(calleeTree.Left, 3, 3, 3);

                int totalWidth = calleeTree.Left - bookmarkEnd.Left;

                // bookmarkEnd spans from its left edge of 10 to the trees' right edge.
                bookmarkEnd.Width = calleeTree.Width + totalWidth;

                callerTree.RefreshLayout();
                bookmarkEnd.RefreshLayout();
                calleeTree.RefreshLayout();

                ResumeLayout(true);

                // The browser document-completed handlers are re-run with null arguments so their
                // content adapts to the new sizes.
                OnCallerBrowserDocumentCompleted(null, null);
                OnCalleeBrowserDocumentCompleted(null, null);
            }
            catch(Exception exception)
            {
                MainForm.LogException(exception);
            }
        }

        internal void NavigateToNode(CallNode2 graphNode)
        {
            SelectNodeInTree(graphNode);
        }

        /// <summary>
        /// A CallNodeProxy with a Target is replaced by that target before its caller chain is
        /// built. If the node can be navigated to and a chain exists, the matching callerTree row
        /// is expanded into view and selected; otherwise a string-table message is shown. The
        /// selected row is assigned even when FindRow returned null.
        /// </summary>
        public void SelectNodeInTree(CallNode2 graphNode)
        {
            CallNodeProxy proxy = graphNode as CallNodeProxy;

            if(proxy != null && proxy.Target != null)
            {
                graphNode = proxy.Target;
            }

            ArrayList ancestorChain = GetChildNodes(graphNode);

            if (graphNode.CanNavigate && 
                ancestorChain != null)
            {
                Row callersRow = callerTree.FindRow(ancestorChain);
                if(callersRow != null)
                {
                    callersRow.ExpandAncestors();
                    callersRow.EnsureVisible();
                }
                callerTree.SelectedRow = callersRow;
            }
            else
            {
                MessageBox.Show(this, StringTable.ReadString(56937));
            }
        }

        /// <summary>
        /// Returns leafGroup's caller chain relative to selectedNode's group, and falls back to the
        /// session's root group when that yields null. The result is null when neither root reaches
        /// the node.
        /// </summary>
        private ArrayList GetChildNodes(CallNode2 leafGroup)
        {
            ArrayList ancestorChain = leafGroup.GetCallerChain(selectedNode.GroupId);

            if(ancestorChain == null)
            {
                ancestorChain = leafGroup.GetCallerChain(traceSession.RootGroupId);
            }
            return ancestorChain;
        }
    }
}
