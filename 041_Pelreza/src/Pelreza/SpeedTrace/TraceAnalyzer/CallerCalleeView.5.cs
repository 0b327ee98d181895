/*
 * Event handlers for a caller/callee view that has a callee tree, a caller tree and a bookmark
 * list. Selections are handed to the host as call-stack entries or as a log window. The back and
 * forward buttons, and the filter-history menu, step through positions held by cellFormatter. Each
 * step sets selectedNode and reloads the view through UpdateCallerCallee. Filter changes go into
 * filterState, and RefreshViews then pushes them to the model, the nodes, the tab title and all
 * three lists. activeTree records the last focused tree so that the detail window knows which
 * selection to show.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
public partial class CallerCalleeView
{
/// <summary>
/// The branch is chosen by activeSource. From bookmarkEnd, the selected function opens a log
/// window. From the callee tree, or otherwise from the caller tree, selected entries become
/// parallel lists, where path i belongs with node i.
/// </summary>
private void CopySelection(object sender, EventArgs e)
{
if (activeSource == bookmarkEnd)
{
CallStatistics statistics = GetSelectedFunction();
if (statistics != null)
{
FunctionDescriptor function = TraceSession2.Clock.ProfileLookup.GetFunction(statistics.FunctionId);
Program.Host.ShowLogWindow(function);
}
}
else
{
if (activeSource == calleeTree)
{
List<string> pathsCall = new List<string>();
List<CallNode2> processes = new List<CallNode2>();
foreach (Row row in calleeTree.SelectedRows)
{
string path = null;
object item = row.Item;
// Top-level rows carry function statistics, so their path is built from the thread name. Deeper
// rows use the text of the call stack leading to them.
if (row.Level == 0)
{
CallStatistics statistics = ResolveFunction(item);
FunctionDescriptor function = TraceSession2.Clock.ProfileLookup.GetFunction(statistics.FunctionId);
path = StringTable.ReadString(34807) + function.ThreadName + StringTable.ReadString(34812);
}
else
{
StringBuilder sb = BuildCallStackText(row);
path = sb.ToString();
}
pathsCall.Add(path);
// Every callee row is paired with the root of the current selectedNode, so the two lists always
// have the same length.
processes.Add(selectedNode.Root);
}
Program.Host.ShowCallstackEntriesWithNames(pathsCall, processes);
}
else
{
List<string> pathsCall = new List<string>();
List<CallNode2> processes = new List<CallNode2>();
foreach (object item in callerTree.SelectedItems)
{
// Items that are not CallNode2 add nothing to either list, which keeps the lists aligned.
if (item is CallNode2 node)
{
string path = StringTable.ReadString(34807) + selectedNode.Root.FullName + StringTable.ReadString(34812) + node.Name;
pathsCall.Add(path);
processes.Add(node);
}
}
Program.Host.ShowCallstackEntriesWithNames(pathsCall, processes);
}
}
}
private void ConfigureViewOnLoad(object sender, EventArgs e)
{
// When the main form cannot close, the first panel is collapsed to zero width and the splitter is
// locked.
if (!MainForm.Instance.CanClose())
{
splitContainer.Panel1MinSize = 0;
splitContainer.Panel2MinSize = 0;
splitContainer.SplitterDistance = 0;
splitContainer.IsSplitterFixed = true;
}
// Navigation and history stay disabled until a history move enables them.
backButton.Enabled = false;
excludeButton.Enabled = false;
filterMenuButton.Enabled = false;
if (!MainForm.Instance.CanSave())
{
filterButton.Visible = false;
}
}
/// <summary>
/// Steps one position back through cellFormatter. atEnd reports that no earlier position exists,
/// and that disables backButton. Moving back always makes excludeButton, the forward step,
/// available again.
/// </summary>
private void IncludeFromDialog(object sender, EventArgs e)
{
bool atEnd = false;
CallNode node = cellFormatter.MoveBack(ref atEnd);
// If no node is returned, the selection is left as it is, but backButton still follows atEnd.
if (null != node)
{
hasSelection = true;
selectedNode = node;
UpdateCallerCallee(selectedNode.Root.Function.ThreadId, selectedNode.Root.Function.FunctionId);
excludeButton.Enabled = true;
}
backButton.Enabled = !atEnd;
}
/// <summary>
/// Mirrors IncludeFromDialog: steps forward, re-enables backButton, and lets atEnd decide whether
/// excludeButton stays enabled.
/// </summary>
private void ExcludeFromDialog(object sender, EventArgs e)
{
bool atEnd = false;
CallNode node = cellFormatter.MoveForward(ref atEnd);
if (null != node)
{
hasSelection = true;
selectedNode = node;
UpdateCallerCallee(selectedNode.Root.Function.ThreadId, selectedNode.Root.Function.FunctionId);
backButton.Enabled = true;
}
excludeButton.Enabled = !atEnd;
}
private void SelectFilterFromMenu(object sender, ToolStripItemClickedEventArgs e)
{
string name = e.ClickedItem.Text;
// The key is the menu text before the first ';'; for example, "Main;3" looks up "Main".
string[] arrName = name.Split(';');
string prefix = arrName[0];
CallNode node = historyEntries[prefix];
if (node == null)
{
return;
}
hasSelection = true;
selectedNode = node;
UpdateCallerCallee(selectedNode.Root.Function.ThreadId, selectedNode.Root.Function.FunctionId);
bool atStart = false;
bool atEnd = false;
int index = filterMenuButton.DropDown.Items.IndexOf(e.ClickedItem);
// The clicked item's position in the drop-down is used as the history index, so menu order must
// match history order.
cellFormatter.SeekTo(index, ref atStart, ref atEnd);
backButton.Enabled = !atStart;
excludeButton.Enabled = !atEnd;
}
private void ApplyOptions(object sender, EventArgs e)
{
if (DialogResult.Cancel == ChartStyles.ShowDialog())
{
return;
}
// isCallerView is true for any non-null sender.
bool isCallerView = sender != null;
bool firstChecked = ChartStyles.FirstCheckBox.Checked;
bool fifthChecked = ChartStyles.FifthCheckBox.Checked;
bool groupAllChecked = ChartStyles.groupAllBox.Checked;
bool fourthChecked = ChartStyles.FourthCheckBox.Checked;
bool sixthChecked = ChartStyles.SixthCheckBox.Checked;
bool thirdChecked = ChartStyles.ThirdCheckBox.Checked;
Program.Host.UpdateView(isCallerView, true, firstChecked, fifthChecked, groupAllChecked, fourthChecked, sixthChecked, thirdChecked);
}
private void SaveProfile(object sender, EventArgs e)
{
// The dialog is first primed with whether a profile filter is active, and that flag also decides
// how the result is applied.
ChartStyles.ApplySelection(filterState.IsProfileActive);
if (DialogResult.Cancel == ChartStyles.ShowDialog())
{
return;
}
if (filterState.IsProfileActive)
{
MainForm.ApplyProfileFilter(filterState.Filters, traceSession);
UpdateTabText();
}
else
{
// Without a profile, the six checkbox states go to the main form in the same order that
// ApplyOptions uses.
bool firstChecked = ChartStyles.FirstCheckBox.Checked;
bool fifthChecked = ChartStyles.FifthCheckBox.Checked;
bool groupAllChecked = ChartStyles.groupAllBox.Checked;
bool fourthChecked = ChartStyles.FourthCheckBox.Checked;
bool sixthChecked = ChartStyles.SixthCheckBox.Checked;
bool thirdChecked = ChartStyles.ThirdCheckBox.Checked;
MainForm.Instance.ApplyFilter(filterState.Filters,
firstChecked,
fifthChecked,
groupAllChecked,
fourthChecked,
sixthChecked,
thirdChecked);
}
}
private void RefreshFilter()
{
FilterList<ProfileFilterEntry> filter = CallTreeModel2.Filter;
filter.Refresh();
ApplyFilterToViews(filter, selectedNode);
}
private void ApplyFilterToViews(FilterList<ProfileFilterEntry> filter, CallNode node)
{
// A target receives the filter only if it has a child collection. A null node or a null
// auxiliaryTarget is skipped.
if (node?.BaseNode?.Children != null)
{
node.BaseNode.Filter = filter;
node.BaseNode.UpdateFilter(false);
}
if (auxiliaryTarget?.Children != null)
{
auxiliaryTarget.Filter = filter;
auxiliaryTarget.UpdateFilter(false);
}
}
/// <summary>
/// Passing refreshViews as false stores the filters without rebuilding, so a later RefreshViews
/// call applies them.
/// </summary>
public void ApplyFilter(List<ProfileFilterEntry> filters, bool refreshViews)
{
filterState.Filters = filters;
if (refreshViews)
{
RefreshViews();
}
}
public void UpdateView(bool enabled, bool refreshViews)
{
filterState.SetEnabled(enabled);
if (refreshViews)
{
RefreshViews();
}
}
private void ShowHelp(object sender, EventArgs e)
{
MainForm.ApplyMenuDisplayStyle(fileMenuItem);
}
private void RefreshViews()
{
try
{
// The model gets the filter before confirmation is asked for. If confirmation is declined, the
// method returns before any view is rebuilt.
CallTreeModel2.SetFilter(filterState.Filters);
if (!MainForm.ConfirmUnsavedFilter<ProfileFilterEntry>(CallTreeModel2.Filter))
{
return;
}
RefreshFilter();
RebuildView(true);
UpdateTabText();
bookmarkEnd.UpdateRows();
callerTree.UpdateRows();
calleeTree.UpdateRows();
}
catch (Exception e)
{
MainForm.LogException(e);
ProgressChanged?.Invoke(this, ProgressEventArgs.Completed);
}
}
private void UpdateTabText()
{
// The title is the selected function's display name, or a fallback when nothing is selected. When
// filters are active, the current time is formatted and appended.
if (CallTreeModel2.Filter.ActiveCount == 0)
{
TabText = ((selectedNode != null) ? (StringTable.ReadString(57583) + TraceSession2.Clock.ProfileLookup.FormatDisplayName(selectedNode.Root.Function.FunctionId, false, false)) : StringTable.ReadString(17324));
}
else
{
TabText = ((selectedNode != null) ? (StringTable.ReadString(57583) + TraceSession2.Clock.ProfileLookup.FormatDisplayName(selectedNode.Root.Function.FunctionId, false, false)) : StringTable.ReadString(17324));
TabText = TabText + string.Format(StringTable.ReadString(57618), DateTime.Now);
}
}
protected override void OnDeactivate(EventArgs e)
{
// The detail window is hidden when this view loses activation.
if (columnLayout != null && columnLayout.Visible)
{
columnLayout.Hide();
}
base.OnDeactivate(e);
}
private void TrackFocusedTree(object sender, EventArgs e)
{
if (calleeTree.Focused)
{
activeTree = calleeTree;
}
else if (callerTree.Focused)
{
activeTree = callerTree;
}
// Errors from showing the detail window are logged rather than thrown out of the event.
try
{
ShowDetailWindow();
}
catch (Exception ex)
{
MainForm.LogException(ex);
}
}
private void ShowDetailWindow()
{
// Caller mode is on only when the caller tree has focus.
if (callerTree.Focused)
{
columnLayout.SetCallerMode(true);
}
else
{
columnLayout.SetCallerMode(false);
}
columnLayout.SearchPattern = columnModel.SearchText;
// activeTree must already be set by one of the focus handlers. A selection that is not a CallNode2
// leaves the shown function unchanged.
CallNode2 node = activeTree.SelectedItem as CallNode2;
if (node != null)
{
string fullName = node.FullName;
columnLayout.ShowFunction(fullName);
}
// The first time, the window is shown owned by this view; later calls only reactivate it.
if (!columnLayout.Visible)
{
columnLayout.Show(this);
}
else
{
columnLayout.Activate();
}
columnLayout.BringToFront();
}
private void ShowSourceInfo(object sender, EventArgs e)
{
try
{
// When CanPrint succeeds, nothing else happens. Otherwise a notice naming the search text is
// shown, owned by this view if the detail window is visible and by Parent if it is not.
bool bRC = CanPrint(columnModel);
if (bRC)
{
return;
}
DialogResult dialogResult = MessageBox.Show(((columnLayout.Visible) ? this : Parent), StringTable.ReadString(57673) + columnModel.SearchText + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
}
catch (Exception ex)
{
MainForm.LogException(ex);
}
}
private void ShowSourceInfoOrParent(object sender, EventArgs e)
{
try
{
// This follows ShowSourceInfo, but uses CanSelect as the test.
if (CanSelect(columnModel))
{
return;
}
Control temp = null;
if (!columnLayout.Visible)
{
temp = Parent;
}
else
{
temp = this;
}
DialogResult dialogResult = MessageBox.Show(temp, StringTable.ReadString(57673) + columnModel.SearchText + StringTable.ReadString(57760), StringTable.ReadString(48976), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
}
catch (Exception ex)
{
MainForm.LogException(ex);
}
}
/// <summary>
/// Only records the focused tree and does not show the detail window. If neither tree has focus,
/// activeTree keeps its previous value.
/// </summary>
private void TrackFocusOnEnter(object sender, EventArgs e)
{
if (calleeTree.Focused)
{
activeTree = calleeTree;
}
else if (callerTree.Focused)
{
activeTree = callerTree;
}
}
private void TrackFocusOnLeave(object sender, EventArgs e)
{
if (calleeTree.Focused)
{
activeTree = calleeTree;
}
else if (callerTree.Focused)
{
activeTree = callerTree;
}
}
}
}
