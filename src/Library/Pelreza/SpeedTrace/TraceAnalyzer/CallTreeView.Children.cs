/*
 * Drives the column layout and child rows of a call tree view. ProcessUnitChange picks which
 * columns are active from the graphics setting, a loaded reference comparison or simulated
 * optimization rules. It then rewrites every column caption with a unit suffix, sets
 * minimumDuration and refreshes the tree and filter. OnGetChildren answers the virtual tree's
 * child requests. At the top level with thread merging on, it first builds a synthetic root that
 * groups visible top-level nodes per thread. Children are sorted by nodeComparer whenever a sort
 * column is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallTreeView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// minimumDuration becomes multiplicator only when unitName is non-empty; otherwise it is
		/// reset to 0.
		/// </summary>
		public void ProcessUnitChange(double multiplicator, string unitName)
		{
			try
			{
				// Only setting values 1 and 2 change the graphics columns; any other value leaves
				// their state untouched.
				if (SpeedTraceConfiguration.ProfileShowGraphics == 1)
				{
					graphicsColumn.Active = true;
					parentColumn.Active = true;
				}
				if (SpeedTraceConfiguration.ProfileShowGraphics == 2)
				{
					graphicsColumn.Active = false;
					barGraphColumn.Active = false;
					levelColumn.Active = false;
					parentColumn.Active = false;
				}
				// These columns are first switched off and then turned back on per mode. A
				// reference comparison wins over simulation rules because of the else-if.
				childCountColumn2.Active = false;
				childTimeColumn.Active = false;
				inclusiveColumn.Active = false;
				childCountColumn.Active = false;
				rulesColumn.Active = false;
				endOffsetColumn.Active = false;
				if (MainClass.CompareToReference != null)
				{
					graphicsColumn.Active = false;
					indexColumn.Active = false;
					simulatedColumn.Active = false;
					differenceColumn.Active = false;
					childCountColumn2.Active = true;
					inclusiveColumn.Active = true;
					rulesColumn.Active = true;
				}
				else if (SimulateMethodOptimization.HasRules())
				{
					graphicsColumn.Active = false;
					indexColumn.Active = false;
					simulatedColumn.Active = false;
					differenceColumn.Active = false;
					rulesColumn.Active = true;
					endOffsetColumn.Active = true;
				}
				// When unitName is empty, units stays null, and appending null adds nothing, so
				// each caption is left with only its trimmed base text.
				string units = null;
				if (!string.IsNullOrEmpty(unitName))
				{
					units = StringPool.GetString(31560) + unitName + StringPool.GetString(31565);
					minimumDuration = multiplicator;
				}
				else
				{
					minimumDuration = 0;
				}
				// TrimCaption removes the previous suffix first, so calling this repeatedly
				// replaces the unit text rather than stacking it.
				depthColumn.Caption = TrimCaption(depthColumn.Caption) + units;
				threadColumn.Caption = TrimCaption(threadColumn.Caption) + units;
				moduleColumn.Caption = TrimCaption(moduleColumn.Caption) + units;
				callerColumn.Caption = TrimCaption(callerColumn.Caption) + units;
				selfPercentColumn.Caption = TrimCaption(selfPercentColumn.Caption) + units;
				methodColumn.Caption = TrimCaption(methodColumn.Caption) + units;
				callCountColumn.Caption = TrimCaption(callCountColumn.Caption) + units;
				exclusiveTimeColumn.Caption = TrimCaption(exclusiveTimeColumn.Caption) + units;
				inclusiveTimeColumn.Caption = TrimCaption(inclusiveTimeColumn.Caption) + units;
				differenceColumn.Caption = TrimCaption(differenceColumn.Caption) + units;
				callCountColumn2.Caption = TrimCaption(callCountColumn2.Caption) + units;
				averageTimeColumn2.Caption = TrimCaption(averageTimeColumn2.Caption) + units;
				callstackTree.UpdateRowData();
				if (autoSizeColumn.AutoSizePolicy == ColumnAutoSizePolicy.AutoIncrease)
				{
					// Dropping the width to its minimum before layout lets the auto-increase
					// policy size the column from the new captions.
					autoSizeColumn.Width = autoSizeColumn.MinWidth;
					callstackTree.PerformLayout();
				}
				if (analysisData?.Modules != null)
				{
					// The primary key of the Modules table is set again to the column named by the
					// pooled string whenever module data is loaded.
					analysisData.Modules.PrimaryKey = new DataColumn[] { analysisData.Modules.Columns[StringPool.GetString(102298)] };
				}
				callstackFilter.Refresh();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Cuts the text at the first ordinal match of the pooled marker, then trims trailing
		/// whitespace. A match at index 0, or no match, keeps the whole string.
		/// </summary>
		private static string TrimCaption(string urlString)
		{
			int captionIndex = urlString.IndexOf(StringPool.GetString(31557), System.StringComparison.Ordinal);
			if (captionIndex > 0)
			{
				urlString = urlString.Substring(0, captionIndex);
			}
			return urlString.TrimEnd();
		}

		private void OnGetChildren(object sender, GetChildrenEventArgs e)
		{
			try
			{
				// An empty list is assigned first, so a null node or a caught exception leaves the
				// row with no children.
				e.Children = new ArrayList();
				CallTreeNode item = (CallTreeNode)e.Row.Item;
				if (mergeThreadsButton.Checked)
				{
					if (e.Row.Level == 0)
					{
						// The merged root replaces the row item only at level 0 while the
						// navigation stack holds at most one entry.
						if (navigationStack.Count <= 1)
						{
							item = BuildMergedThreadRoot();
						}
					}
				}

				CallTreeNode node = item;
				if (node == null)
				{
					return;
				}
				SetSortedChildren(e, node);
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Reuses placeholderNode as the root and clears its children hash. It then groups each
		/// visible top-level child by ThreadID into one SummaryCallTreeNode per thread. Thread id 0
		/// gets its own pooled name instead of the formatted one.
		/// </summary>
		private CallTreeNode BuildMergedThreadRoot()
		{
			CallTreeNode root = placeholderNode;
			HashtableEx<uint, CallTreeNode> threadRoots = new HashtableEx<uint, CallTreeNode>();
			if (root.ChildrenHash != null)
			{
				root.ChildrenHash.Clear();
			}
			foreach (var child in analysisData.CallTree.VisibleChildren)
			{
				CallTreeNode threadRoot = threadRoots[child.RawData.ThreadID];
				if (threadRoot == null)
				{
					string threadName = string.Format(StringPool.GetString(6859), child.RawData.ThreadID);
					if (child.RawData.ThreadID == 0)
					{
						threadName = StringPool.GetString(6884);
					}
					var invisibleRootFunction = new MemberFunctionInfo(threadName, false, 0, 0, 0);
					var method = child.TraceProfilerInfo.MethodTable.Create(invisibleRootFunction);
					threadRoot = new SummaryCallTreeNode { RawData = { ThreadID = child.RawData.ThreadID, MethodId = method } };
					threadRoots[child.RawData.ThreadID] = threadRoot;
				}

				// Parent and TraceProfilerInfo are taken from the first child seen for that
				// thread.
				if (threadRoot.Parent == null)
				{
					threadRoot.Parent = root;
					threadRoot.TraceProfilerInfo = child.TraceProfilerInfo;
				}
				// The child's subtree summary is merged into the thread root, and a clone of the
				// branch is parented under it.
				CallTreeNode childCopy = child.GetSummaryOfAllChildren();
				threadRoot.HierarchicLightMerge(childCopy, true);
				CallTreeNode cloneBranch = child.Clone(true);
				cloneBranch.Parent = threadRoot;
			}
			return root;
		}

		private void SetSortedChildren(GetChildrenEventArgs e, CallTreeNode node)
		{
			List<CallTreeNode> children = new List<CallTreeNode>(node.VisibleChildren);
			if (callstackTree.SortColumn != null)
			{
				children = OptimizedArrayListSort(children, nodeComparer);
			}
			e.Children = children;
		}

		/// <summary>
		/// A null input gives an empty list. Otherwise the items are copied, sorted with the
		/// comparer and copied again, so the list passed in keeps its order.
		/// </summary>
		public static List<CallTreeNode> OptimizedArrayListSort(List<CallTreeNode> toSort,
			CallTreeNodeComparer comparer)
		{
			if (toSort == null)
				return new List<CallTreeNode>();
			List<CallTreeNode> clonedList = new List<CallTreeNode>(toSort.Count);
			foreach (var tmp in toSort)
			{
				clonedList.Add(tmp);
			}

			clonedList.Sort(comparer);
			List<CallTreeNode> retval = new List<CallTreeNode>(clonedList.Count);
			foreach (var tmp in clonedList)
			{
				retval.Add(tmp);
			}

			return retval;
		}
	}
}
