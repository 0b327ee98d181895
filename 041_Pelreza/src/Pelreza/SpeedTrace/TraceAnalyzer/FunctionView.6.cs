/*
 * Filters call nodes against a search term, keeping a node when its built text matches, when Show
 * All is checked, or when any node under it matches. Search text is the line text, plus a
 * string-table entry and extra fields for each active column, lowercased.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer;

public partial class FunctionView : DockContent, ITraceView, IContextMenuHandler
{
	private Column ValueColumn;

	private Column NameColumn;

	private ToolStripButton ShowAllButton;

	private void FilterNodes(List<CallNode2> hashedNodes, string searchItem, ref List<CallNode2> filteredNodes)
	{
		foreach (CallNode2 hashedNode in hashedNodes)
		{
			string valueToSearch = BuildSearchText(hashedNode);
			if (TextMatcher.IsMatch(searchItem, valueToSearch) || ShowAllButton.Checked)
			{
				filteredNodes.Add(hashedNode);
			}
			else
			{
				// A non-matching node whose HashedChildSubTextline is null is dropped without
				// checking children.
				if (hashedNode.HashedChildSubTextline == null)
				{
					continue;
				}
				List<CallNode2> list = new List<CallNode2>();
				// The recursion fills a separate list, so only this ancestor is added to
				// filteredNodes, not its matching descendants.
				FilterNodes(new List<CallNode2>(hashedNode.HashedChildSubTextlineList), searchItem, ref list);
				if (list.Count > 0)
				{
					filteredNodes.Add(hashedNode);
				}
			}
		}
	}

	private string BuildSearchText(CallNode2 item)
	{
		string text = item.TraceTextline.Textline;
		if (NameColumn.Active)
		{
			text = text + StringTable.ReadString(38952) + item.TraceTextline.UsrClass;
		}
		if (ValueColumn.Active)
		{
			text = text + StringTable.ReadString(38952) + item.TraceTextline?.ToString();
		}
		return text.ToLower();
	}
}
