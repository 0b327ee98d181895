/*
 * Shows the recorded call-stack history for one or more selected call-tree nodes. The history
 * comes from the analyzed data's callstack table, which SetOutputData stores in the tree field, so
 * it must run before SetCallstacks indexes that table. SetCallstacks gathers the matching entries
 * and passes them to ShowHistory. ShowFilteredFileHistory filters by a folder list instead and
 * keeps that list, which decides what the filter button does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;

using System.Windows.Forms;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public class CallstackHistoryView : CallHistoryView
	{
		/// <summary>
		/// Last selection passed to SetCallstacks; the filter button opens the callers/callees view
		/// for it when no folder filter is stored.
		/// </summary>
		private List<CallTreeNode> nodes;
		private HashtableEx<CallTreeNode, ArrayList> tree;
		private List<string> mappedFileFilter;
		private System.ComponentModel.IContainer components;

		public CallstackHistoryView()
		{
			Text = TitleText;
			TabText = Text;
		}

		protected override string TitleText => TraceViewer.StringTable.ReadString(94898);
		protected override string ViewName => TraceViewer.StringTable.ReadString(94935);

		public void SetCallstacks(List<CallTreeNode> selectedNodes)
		{
			nodes = selectedNodes;
			CallTreeNode node = null;
			// A single selection names the tab after that node; several nodes get a generic title.
			if ( selectedNodes.Count == 1 )
			{
				node = selectedNodes[0];
				string name = node.Name;
				Text = string.Concat(TraceViewer.StringTable.ReadString(95548), name, TraceViewer.StringTable.ReadString(23992));
				TabText = Text;
				_name = name;
			}
			else
			{
				Text = TraceViewer.StringTable.ReadString(95589);
				TabText = Text;
				_name = TraceViewer.StringTable.ReadString(95660);
			}
			// Only a single node with a nonzero thread ID is looked up directly; several nodes, or
			// a zero thread ID, fall through to the per-thread search below.
			if ( node != null && node.RawData.ThreadID != 0u )
			{
				ArrayList nodeHistory = new ArrayList();
				foreach ( CallTreeNode item in selectedNodes )
				{
					ArrayList range = tree[item];
					nodeHistory.AddRange(range);
				}
				ShowHistory(nodeHistory);
				return;
			}
			ArrayList allHistory = new ArrayList();
			try
			{
				foreach ( DataRow row in Data.Threads.Rows )
				{
					uint threadId = (uint)row[TraceViewer.StringTable.ReadString(15796)];
					foreach ( CallTreeNode selectedNode in selectedNodes )
					{
						// Each node's thread ID is temporarily set to the thread row's ID so the
						// table lookup returns that thread's entries, then put back after the
						// lookup.
						uint context = selectedNode.RawData.ThreadID;
						selectedNode.RawData.ThreadID = threadId;
						ArrayList contextHistory = tree[selectedNode];
						if ( contextHistory != null )
						{
							allHistory.AddRange(contextHistory);
						}
						selectedNode.RawData.ThreadID = context;
					}
				}
			}
			catch {}
			// An exception during the scan ends it silently, and the entries gathered so far are
			// still shown.
			ShowHistory(allHistory);
		}

		internal void ShowFilteredFileHistory(List<string> aVFFolderList, List<CallTreeNode> selectedNodes)
		{
			List<MemberFunctionInfo> list = new List<MemberFunctionInfo>();
			foreach ( CallTreeNode selectedNode in selectedNodes )
			{
				MemberFunctionInfo id = selectedNode.FunctionInfo;
				list.Add(id);
			}
			ShowMappedFileHistory(list, aVFFolderList);
			// The folder list is kept so that the filter button reapplies this folder filter
			// instead of showing the nodes in the callers/callees view.
			mappedFileFilter = aVFFolderList;
		}

		protected override void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
		{
			if ( mappedFileFilter == null )
			{
				if ( nodes == null )
				{
					return;
				}
				MainClass.FormMain.ShowCalleeCallerView(nodes);
			}
			else
			{
				// With a folder filter stored, the current method IDs are filtered again by those
				// folders.
				ShowMappedFileHistory(MethodIds, mappedFileFilter);
			}
		}

		public override void SetOutputData(AnalyzedData data, bool doEverything)
		{
			Data = data;
			tree = data.CallstackHistory;
			Tree.DataSource = tree;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CallstackHistoryView));
			Tree = new HistoryVirtualTree();
			((System.ComponentModel.ISupportInitialize)Tree).BeginInit();
			SuspendLayout();
			Tree.AllowDrop = true;
			Tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Tree.DataSource = componentResourceManager.GetObject(TraceViewer.StringTable.ReadString(95689));
			Tree.FocusOddCell = true;
			Tree.ExpandOnDoubleClick = false;
			Tree.Location = new Point(3, 58);
			Tree.Name = TraceViewer.StringTable.ReadString(34596);
			Tree.RowEvenStyle.BackColor = Color.White;
			Tree.RowEvenStyle.Font = new Font(TraceViewer.StringTable.ReadString(148), 8.25f);
			Tree.RowOddStyle.BackColor = Color.FromArgb(240, 240, 240);
			Tree.RowOddStyle.Font = new Font(TraceViewer.StringTable.ReadString(148), 8.25f);
			Tree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
			Tree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
			Tree.RowStyle.BackColor = Color.White;
			Tree.ShowRootRow = false;
			Tree.Size = new Size(1095, 276);
			Tree.TabIndex = 1;
			ClientSize = new Size(1105, 309);
			Name = TraceViewer.StringTable.ReadString(95724);
			TabText = TraceViewer.StringTable.ReadString(94898);
			Text = TraceViewer.StringTable.ReadString(94898);
			((System.ComponentModel.ISupportInitialize)Tree).EndInit();
			ResumeLayout(false);
		}
	}
}
