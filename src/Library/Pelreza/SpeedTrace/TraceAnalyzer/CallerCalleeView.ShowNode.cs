/*
 * Drives the caller/callee view: it keeps the trees and their pie charts in step, and it reloads
 * the view when a method is chosen. Selecting a tree row pushes out the matching pie slice.
 * Clicking a slice selects the matching tree row, and activating a slice reloads the view for that
 * slice's thread and method through ShowMethod. ShowMethod builds a CallerCalleeList, taking all
 * threads when the thread id is 0, and on OutOfMemoryException retries with a flat hierarchy.
 * ApplyCallerCalleeResult then sets selectedEntry and refreshes the view. ShowNode turns a node
 * into a path and selects its row in calleeTree.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using System.Collections.Generic;
using System.Text;

using Pelreza.Common;
using Nexus.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Engine;

using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Drawing.Imaging;
using Pelreza.RuntimeAnalyzer.Search;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// This class is used for the display of the callers and callees of any method. 
	/// </summary>
	public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// Shows the source for the selection, then pushes out by 10 every callee slice whose
		/// MethodId matches the selected node and resets the others to 0. Slices whose Tag is not a
		/// CallTreeNode keep their offset, and any exception is swallowed.
		/// </summary>
		private void OnChildTreeSelected ( object sender, EventArgs e )
		{
			try
			{
				OnShowSourceClicked ( sender, e );

				// A chart with a single slice is left as it is, so there is no highlight to set or
				// clear.
				if ( calleePieChart.Items.Count == 1 )
					return;

				if ( calleeTree.SelectedItem == null )
					return;

				// If the selected item is not a CallTreeNode, selected is null and every node
				// slice falls back to offset 0.
				CallTreeNode selected = calleeTree.SelectedItem as CallTreeNode;

				foreach ( PieChartItem item in calleePieChart.Items )
				{
					CallTreeNode node = item.Tag as CallTreeNode;
					if ( node != null )
					{
						// Slices are matched by MethodId, not by reference, so several slices for
						// the same method are all pushed out together.
						if ( selected != null && selected.RawData.MethodId == node.RawData.MethodId )
							item.Offset = 10f;
						else
							item.Offset = 0f;
					}
				}

				calleePieChart.Refresh ();
				calleeTree.Focus ();
			}
			catch
			{}
		}

		/// <summary>
		/// Mirrors OnChildTreeSelected for the caller side, with one difference: slices whose Tag
		/// is not a CallTreeNode are reset to 0 here instead of keeping their offset.
		/// </summary>
		private void OnParentTreeSelected ( object sender, EventArgs e )
		{
			try
			{
				OnShowSourceClicked ( sender, e );

				if ( callerPieChart.Items.Count == 1 )
					return;

				if ( parentTree.SelectedItem == null )
					return;

				CallTreeNode selected = parentTree.SelectedItem as CallTreeNode;

				foreach ( PieChartItem item in callerPieChart.Items )
				{
					CallTreeNode node = item.Tag as CallTreeNode;
					if ( node != null && selected != null && selected.RawData.MethodId == node.RawData.MethodId )
						item.Offset = 10f;
					else
						item.Offset = 0f;
				}

				callerPieChart.Refresh ();
				parentTree.Focus ();
			}
			catch
			{}
		}

		/// <summary>
		/// Selects the tree row for a clicked caller slice. In tree or search mode it walks
		/// callerGroupingManager.AllVisibleRoot depth-first and takes only the first node with the
		/// same MethodId. It then turns that node into a path and a row in parentTree. If the path
		/// or the row is missing, the selection stays unchanged.
		/// </summary>
		private void OnParentChartItemClick ( object sender, PieChart.PieChartItemEventArgs e )
		{
			object tag = e.Item.Tag;
			CallTreeNode clicked = tag as CallTreeNode;
			// Tags that are not CallTreeNodes are ignored on the caller side, while the callee
			// handler selects them directly.
			if ( clicked == null )
				return;

			if ( callTreeButton.Checked || calleeSearchButton.Checked )
			{
				CallTreeNode root = ( CallTreeNode ) callerGroupingManager.AllVisibleRoot;
				IEnumerator enumerator = root.GetDepthFirstEnumerator ();
				do
				{
					CallTreeNode node = enumerator.Current as CallTreeNode;
					if ( node != null && node.RawData.MethodId == clicked.RawData.MethodId )
					{
						// The path is taken relative to the root's Parent rather than to the root,
						// which is the reference FindRow is given here.
						ArrayList path = node.GetRelativePath ( ( ( CallTreeNode ) callerGroupingManager.AllVisibleRoot ).Parent );
						if ( path == null )
							return;

						Row row = parentTree.FindRow ( path );
						if ( row == null )
							return;

						parentTree.SelectedRow = row;
						parentTree.FocusRow = row;
						return;
					}
				}
				while ( enumerator.MoveNext () );
			}
			else
			{
				// Outside tree and search mode, the slice tag itself is used as the tree item.
				parentTree.SelectedItem = tag;
			}
		}

		/// <summary>
		/// Callee counterpart of OnParentChartItemClick, searching calleeGroupingManager and
		/// selecting in calleeTree.
		/// </summary>
		private void OnChildChartItemClick ( object sender, PieChart.PieChartItemEventArgs e )
		{
			object tag = e.Item.Tag;
			CallTreeNode clicked = tag as CallTreeNode;
			// Tags that are not CallTreeNodes are tree items and are selected directly, as is a
			// CallTreeNode outside tree or search mode.
			if ( clicked == null )
			{
				calleeTree.SelectedItem = tag;
			}
			else if ( callTreeButton.Checked || calleeSearchButton.Checked )
			{
				CallTreeNode root = ( CallTreeNode ) calleeGroupingManager.AllVisibleRoot;
				IEnumerator enumerator = root.GetDepthFirstEnumerator ();
				do
				{
					CallTreeNode node = enumerator.Current as CallTreeNode;
					if ( node != null && node.RawData.MethodId == clicked.RawData.MethodId )
					{
						ArrayList path = node.GetRelativePath ( ( ( CallTreeNode ) calleeGroupingManager.AllVisibleRoot ).Parent );
						if ( path == null )
							return;

						Row row = calleeTree.FindRow ( path );
						if ( row == null )
							return;

						calleeTree.SelectedRow = row;
						calleeTree.FocusRow = row;
						return;
					}
				}
				while ( enumerator.MoveNext () );
			}
			else
			{
				calleeTree.SelectedItem = tag;
			}
		}

		/// <summary>
		/// Activating a slice reloads the whole view for that slice's thread and method. A tag that
		/// is not a CallTreeNode fails the cast, and the exception is swallowed.
		/// </summary>
		private void OnPieItemActivated ( object sender, PieChart.PieChartItemEventArgs e )
		{
			try
			{
				CallTreeNode node = ( CallTreeNode ) e.Item.Tag;
				ShowMethod ( node.RawData.ThreadID, node.RawData.MethodId );
			}
			catch
			{}
		}

		/// <summary>
		/// Profile chart tags are DictionaryEntry pairs holding a MethodProfile value, and
		/// ShowMethod reads the ids from a clone of that profile. Any other value is skipped.
		/// </summary>
		private void OnProfileItemActivated ( object sender, PieChart.PieChartItemEventArgs e )
		{
			try
			{
				DictionaryEntry entry = ( DictionaryEntry ) e.Item.Tag;
				MethodProfile profile = entry.Value as MethodProfile;
				if ( profile != null )
				{
					MethodProfile copy = profile.Clone ();
					ShowMethod ( copy.ThreadID, copy.MethodId );
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region --------------- Methods ---------------

		/// <summary>
		/// Supplies rows to the virtual tree. The top row gets the single selectedEntry as its only
		/// child, and every deeper row gets an empty list. Errors go to FormMain.HandleException.
		/// </summary>
		private void OnGetTreeChildren ( object sender, GetChildrenEventArgs e )
		{
			try
			{
				e.Children = new ArrayList();

				if ( null == e.Row.ParentRow )
				{
					ArrayList tmpList = new ArrayList();

					tmpList.Add( selectedEntry );
					e.Children = tmpList;
				}
			}
			catch ( Exception ex )
			{
				FormMain.HandleException( ex );
			}
		}

		/// <summary>
		/// Fills the two elimination columns from the negated EliminationTime. A positive value is
		/// shown red with one format, zero gets a neutral format, and a negative value is shown
		/// green. The first column shows a time span built from timeBase and timeScale; the second
		/// shows a percentage of MethodTime_Value. Example: EliminationTime 50 and MethodTime_Value
		/// 200 give value -50, coloured green, with a percentage of -25.
		/// </summary>
		private static void FormatEliminationCell ( GetCellDataEventArgs args, MethodProfile profile, long timeBase, double timeScale )
		{
			// Fresh Style copies are made on each call so the colour changes never touch the
			// cell's original even and odd styles.
			Style redEvenStyle = new Style ( args.CellData.EvenStyle );
			Style redOddStyle = new Style ( args.CellData.OddStyle );
			redEvenStyle.ForeColor = Color.Red;
			redOddStyle.ForeColor = Color.Red;

			Style greenEvenStyle = new Style ( args.CellData.EvenStyle );
			Style greenOddStyle = new Style ( args.CellData.OddStyle );
			greenEvenStyle.ForeColor = Color.Green;
			greenOddStyle.ForeColor = Color.Green;

			// Column names are compared after TrimMethodSignature, against localized strings.
			string columnName = TrimMethodSignature ( args.Column.Name );

			if ( columnName == Localization.StringPool.GetString(80896) )
			{
				// The cast to long comes before the negation.
				long value = - ( long ) profile.EliminationTime;
				
				if ( value > 0 )
				{
					args.CellData.Format = Localization.StringPool.GetString(80925);
					args.CellData.EvenStyle = redEvenStyle;
					args.CellData.OddStyle = redOddStyle;
				}
				else if ( value == 0 )
				{
					args.CellData.Format = Localization.StringPool.GetString(80940);
				}
				else
				{
					args.CellData.Format = Localization.StringPool.GetString(77770);
					args.CellData.EvenStyle = greenEvenStyle;
					args.CellData.OddStyle = greenOddStyle;
				}

				args.CellData.Value = FormMain.GetTimeSpanValueByTicks ( value, timeBase, timeScale );
			}
			else if ( columnName == Localization.StringPool.GetString(80943) )
			{
				long value = -(long) profile.EliminationTime;
				
				if ( value > 0 )
				{
					args.CellData.Format = Localization.StringPool.GetString(80925);
					args.CellData.EvenStyle = redEvenStyle;
					args.CellData.OddStyle = redOddStyle;
				}
				else if ( value == 0 )
				{
					args.CellData.Format = Localization.StringPool.GetString(80940);
				}
				else
				{
					args.CellData.Format = Localization.StringPool.GetString(77770);
					args.CellData.EvenStyle = greenEvenStyle;
					args.CellData.OddStyle = greenOddStyle;
				}

				args.CellData.Value = ( ( double ) value / ( double ) profile.MethodTime_Value ) * 100;
			}
		}

		/// <summary>
		/// Lays the controls out from Panel2's height: (Height - 145) / 2 gives the height shared
		/// by both pie charts and the callee tree, so 745 gives 300. The caller tree sits 50 below
		/// the caller pie and the callee tree 20 below it. The tool strip goes 30 above the caller
		/// tree, centred horizontally.
		/// </summary>
		private void LayoutControls ( object sender, EventArgs e )
		{
			try
			{
				int halfHeightPanel2 = ( mainSplitContainer.Panel2.Height - 145 )/2;
				this.SuspendLayout ();

				callerPieChart.Top = parentTree.Top = 0;
				callerPieChart.Left = 3 + parentBrowser.Right;
				callerPieChart.Height = halfHeightPanel2;
				callerTree.Top = callerPieChart.Bottom + 50;
				calleeTree.Top = callerTree.Bottom + 20;

				this.mainToolStrip.Top = callerTree.Top - 30;
				this.mainToolStrip.Left = this.Width / 2 - this.mainToolStrip.Width / 2;

				calleeTree.Height = halfHeightPanel2;
				parentTree.Height = calleeTree.Height - 7;
				// Both trees take what is left of the form width after two browser widths, the pie
				// width and a 25 margin.
				parentTree.Width = calleeTree.Width = ( ( this.Width - ( 2 * parentBrowser.Width ) ) - callerPieChart.Width ) - 25;
				callerTree.Left = 10;
				childBrowser.Left = parentBrowser.Left = callerTree.Left;
				calleePieChart.Left = 3 + childBrowser.Right;
				calleePieChart.Height = halfHeightPanel2;
				calleePieChart.Top = calleeTree.Top;
				childBrowser.Top = calleePieChart.Top;
				childBrowser.Height = calleePieChart.Height;
				parentBrowser.Top = callerPieChart.Top;
				parentBrowser.Height = callerPieChart.Height;
				calleeHelpBrowser.Top = childBrowser.Top;
				calleeHelpBrowser.Height = childBrowser.Height;
				calleeBrowser.Top = parentBrowser.Top;
				calleeBrowser.Height = parentBrowser.Height;
				calleeHelpBrowser.Height = childBrowser.Height;
				// This step needs calleePieChart.Right, which depends on childBrowser.Right, so it
				// must come after childBrowser and the pie are placed; the tree Left below depends
				// on it in turn.
				calleeBrowser.Left = calleeHelpBrowser.Left = calleePieChart.Right;
				calleeBrowser.Height = parentBrowser.Height;
				calleeTree.Left = parentTree.Left = calleeBrowser.Right;
				parentTree.ToolStripFunctionShift.Padding = new Padding ( parentTree.Left ,3,3,3 );

				int deltaToolStrip = parentTree.Left - callerTree.Left;
				// Stretches callerTree from its Left of 10 to the right edge of parentTree: width
				// = parentTree.Width + (parentTree.Left - 10).
				callerTree.Width = parentTree.Width + deltaToolStrip;

				calleeTree.UpdateColumnCustomizeForm();
				callerTree.UpdateColumnCustomizeForm();
				parentTree.UpdateColumnCustomizeForm();

				this.ResumeLayout ( true );

				// Both browser completion handlers run again with null arguments once the new
				// sizes are in effect.
				OnCallerBrowserDocumentCompleted ( null, null );
				OnCalleeBrowserDocumentCompleted ( null, null );
			}
			catch ( Exception ex )
			{
				FormMain.HandleException( ex );
			}
		}

		internal void ShowCallTreeNode ( CallTreeNode node )
		{
			ShowNode( node );
		}

		/// <summary>
		/// A ClonedLinkedCallTreeNode with a Link is swapped for that link first. A hidden node, or
		/// one with no path, produces a message box instead. When no row matches, SelectedRow is
		/// still assigned the null row.
		/// </summary>
		public void ShowNode ( CallTreeNode node )
		{
			// First check if we have a clone
			ClonedLinkedCallTreeNode clone = node as ClonedLinkedCallTreeNode;
			if ( clone?.Link != null )
			{
				node = clone.Link;
			}

			ArrayList path = GetNodePath ( node );

			if ( !node.IsVisible || path == null )
			{
				MessageBox.Show ( this, Localization.StringPool.GetString(80996) );
				return;
			}

			Row row = this.calleeTree.FindRow ( path );

			if ( row != null )
			{
				row.ExpandAncestors ();
				row.EnsureVisible ();
			}

			this.calleeTree.SelectedRow = row;
		}

		/// <summary>
		/// Looks for the path first relative to selectedEntry._allLevels, then relative to the
		/// whole analyzedData.CallTree. It returns null if neither yields one.
		/// </summary>
		private ArrayList GetNodePath ( CallTreeNode node )
		{
			ArrayList path;

			path = node.GetRelativePath ( selectedEntry._allLevels );
			if ( path == null )
				path = node.GetRelativePath ( analyzedData.CallTree );

			return path;
		}

		/// <summary>
		/// Returns early when calculation is blocked or methodId is uint.MaxValue. Otherwise it
		/// resets cachedNodes and the toolbar: reload is enabled and unchecked, and tree and search
		/// modes are turned off. Group methods go through PopulateCallerCallee with their linked
		/// nodes. Thread 0 uses CallTreeAllThreads, and any other thread uses CallTree.
		/// </summary>
		public void ShowMethod ( uint threadId, uint methodId )
		{
			if ( BlockCallerCalleeCalculation== true)
				return;
			if( methodId == uint.MaxValue )
				return;

			cachedNodes = null;

			this.reloadButton.Enabled = true;
			this.reloadButton.Checked = false;

			this.callTreeButton.Checked = false;
			this.calleeSearchButton.Checked = false;

			// The button is the inverse of the setting and UseFlatHierarchy is the inverse of the
			// button, so UseFlatHierarchy ends up equal to the configured value.
			this.flatHierarchyButton.Checked = !SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;
			CallerCalleeList.UseFlatHierarchy = !flatHierarchyButton.Checked;
			this.flatHierarchyButton.Enabled = true;

			MemberFunctionInfo methodInfo = TraceProfilersInfo.InfoMain.MethodTable.GetInfo ( methodId );

			if ( methodInfo.IsGroupNode )
			{
				// Calculate all linked methodId
				List<CallTreeNode> linkedNodes = FindCallTreeNodes( methodInfo, threadId );
			
				PopulateCallerCallee( linkedNodes, threadId, methodId);
				return;
			}

			// If the call tree for the chosen thread mode is missing, the method returns and
			// leaves the view untouched.
			if ( threadId == 0 )
			{
				if ( analyzedData.CallTreeAllThreads == null)
				{
					return;
				}
			}
			else
			{
				if ( analyzedData.CallTree == null )
				{
					return;
				}
			}
			bool useFlat = false;
			CallerCalleeList list = null;
			try
			{
				if ( threadId == 0 )
				{
					int progressIterationCallerCallee = 0;
					list = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList ( ref progressIterationCallerCallee, true, true, methodId );
				}
				else
				{
					int progressIterationCallerCallee = 0;
					list = analyzedData.CallTree.CalculateCallerCalleeList ( ref progressIterationCallerCallee, false, true, methodId );
				}
			}
			catch ( OutOfMemoryException )
			{
				// On the first OutOfMemoryException with a non-flat hierarchy, the user is warned,
				// flat mode is switched on and the list is recomputed with the third argument
				// false; useFlat records the switch. If the hierarchy was already flat, the
				// rethrow is caught by the inner OutOfMemoryException handler, as is a second
				// failure during the retry.
				try
				{
					// Progress is reported complete before any dialog, so the progress display
					// does not stay open behind it.
					progressCallback?.Invoke ( this, ProgressInfo.Complete );

					if ( !CallerCalleeList.UseFlatHierarchy )
					{
						DialogResult dr = MessageBox.Show ( this, Localization.StringPool.GetString(81085), Localization.StringPool.GetString(81241), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
						CallerCalleeList.UseFlatHierarchy = true;

						if ( threadId == 0 )
						{
							int progressIterationCallerCallee = 0;
							list = analyzedData.CallTreeAllThreads.CalculateCallerCalleeList ( ref progressIterationCallerCallee, true, false, methodId );
						}
						else
						{
							int progressIterationCallerCallee = 0;
							list = analyzedData.CallTree.CalculateCallerCalleeList ( ref progressIterationCallerCallee, false, false, methodId );
						}
						useFlat = true;
					}
					else
					{
						throw;
					}
				}
				catch ( OutOfMemoryException )
				{
					progressCallback?.Invoke ( this, ProgressInfo.Complete );
					DialogResult dr = SimpleApiOriginal.ErrorMessageBox ( Localization.StringPool.GetString(81310), Localization.StringPool.GetString(81373) );
				}
				catch ( Exception )
				{
					progressCallback?.Invoke ( this, ProgressInfo.Complete );
					DialogResult dr = SimpleApiOriginal.ErrorMessageBox ( Localization.StringPool.GetString(81438), Localization.StringPool.GetString(81373) );
				}
			}
			catch ( Exception )
			{
				progressCallback?.Invoke ( this, ProgressInfo.Complete );
				DialogResult dr = SimpleApiOriginal.ErrorMessageBox ( Localization.StringPool.GetString(81438), Localization.StringPool.GetString(81373) );
			}

			// On the failure paths list is still null, and the failed lookup inside
			// ApplyCallerCalleeResult is absorbed by its catch.
			ApplyCallerCalleeResult( threadId, methodId, useFlat, list );
		}

		/// <summary>
		/// Without the flat fallback, it sets UseFlatHierarchy from the button, looks up the entry
		/// by ThreadMethod(threadId, methodId) and stores it as selectedEntry. It then either
		/// expands all of its levels or clears the find results. After the fallback it only calls
		/// ToggleFlatHierarchy.
		/// </summary>
		private void ApplyCallerCalleeResult ( uint threadId, uint methodId, bool useFlat, CallerCalleeList list )
		{
			try
			{
				if ( !useFlat )
				{
					if ( flatHierarchyButton.Checked )
						CallerCalleeList.UseFlatHierarchy = false;
					else
						CallerCalleeList.UseFlatHierarchy = true;
					
					CallerCalleeEntry tmpEntry = (CallerCalleeEntry)list[new ThreadMethod(threadId, methodId)];
					if( tmpEntry != null )
					{
						try
						{
							// When the entry belongs to another thread, RefreshCallerCallee runs
							// before selectedEntry is replaced, so that refresh still sees the old
							// entry.
							if( Convert.ToInt32(tmpEntry.Node.RawData.ThreadID) != currentThreadId )
							{
								currentThreadId = Convert.ToUInt32(tmpEntry.Node.RawData.ThreadID);
								RefreshCallerCallee ( false );
							}
							
							this.selectedEntry = tmpEntry;
							RefreshView();
						}
						catch( Exception exc)
						{
							FormMain.HandleException(exc);
						}
					}

					if ( !CallerCalleeList.UseFlatHierarchy )
					{
						if ( tmpEntry != null )
						{
							ShowAllChildren ( tmpEntry._allLevels );
						}
					}
					else
					{
						MainClass.FormMain.ShowFindResultsCallerCallee ( null );
					}
				}
				else
				{
					ToggleFlatHierarchy ( null, null );
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Group nodes are shown with thread id and method id both 0.
		/// </summary>
		internal void ShowGroupNodes ( List<CallTreeNode> nodes )
		{
			PopulateCallerCallee( nodes, 0, 0 );
		}

		#endregion --------------- Methods ---------------
	}
}
