/*
 * Hosts a dockable hex viewer over a byte array assigned through Data, which wraps it in a
 * provider for the HexBox. Ctrl+F, Ctrl+G and the context menu open a reused modeless find dialog
 * or a reused modal go-to dialog that moves the selection. The copy and view-mode items act on the
 * HexBox directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Be.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TraceViewer;
namespace Pelreza.SpeedTrace.TraceAnalyzer;
public class HexView:DockContent
{
private FindDialog findDialog;
private GotoDialog gotoDialog;
private byte[]data;
private Be.Windows.Forms.HexBox hexBox;
private ContextMenuStrip contextMenuStrip;
private ToolStripMenuItem findMenuItem;
private ToolStripMenuItem goToMenuItem;
private ToolStripMenuItem findNextMenuItem;
private ToolStripSeparator separator1;
private ToolStripMenuItem copyMenuItem;
private ToolStripSeparator separator2;
private ToolStripMenuItem showAsStringMenuItem;
private ToolStripMenuItem showAsHexMenuItem;
private System.ComponentModel.IContainer components=null;
/// <summary>
/// Runs after InitializeComponent, so settings here replace the designer's. For example,
/// BytesPerLine ends at 16 rather than 256. It also attaches the context menu to the HexBox.
/// </summary>
public HexView()
{
InitializeComponent();
hexBox.ColumnInfoVisible=true;
hexBox.HexCasing=HexCasing.Lower;
hexBox.InfoForeColor=Color.Gray;
hexBox.LineInfoVisible=true;
hexBox.Name="hexBox1";
hexBox.ShadowSelectionColor=Color.FromArgb(100,60,188,255);
hexBox.StringViewVisible=true;
hexBox.UseFixedBytesPerLine=true;
hexBox.VScrollBarVisible=true;
hexBox.ContextMenuStrip=contextMenuStrip;
hexBox.BytesPerLine=16;
DockAreas=WeifenLuo.WinFormsUI.Docking.DockAreas.Float|WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft|WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight|WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop|WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
}
/// <summary>
/// Setting a new array replaces the HexBox's provider, so the view shows the new bytes. The getter
/// returns the reference that was assigned.
/// </summary>
public byte[]Data
{
get{
return data;
}
set{
data=value;
hexBox.ByteProvider=new ByteArrayProvider(Data);
}
}
protected override void OnKeyDown(KeyEventArgs e)
{
if(e.Control){
if(e.KeyCode==Keys.G){
ShowGoTo();
}
if(e.KeyCode==Keys.F){
ShowFind();
}
}
base.OnKeyDown(e);
}
private void ShowFind()
{
GetFindDialog();
}
/// <summary>
/// Creates the find dialog on first use and shows it modeless, owned by this view. A closed,
/// disposed dialog is rebuilt with fresh FindOptions; a live one only gets focus.
/// </summary>
private FindDialog GetFindDialog()
{
if(findDialog==null||findDialog.IsDisposed){
findDialog=new FindDialog();
findDialog.HexBox=hexBox;
findDialog.FindOptions=new FindOptions();
findDialog.Show(this);
}else{
findDialog.Focus();
}
return findDialog;
}
private void FindNext()
{
if(findDialog!=null){
findDialog.FindNext();
}else
GetFindDialog().FindNext();
}
private void StopFind_Click(object sender,EventArgs e)
{
hexBox.AbortFind();
}
/// <summary>
/// Reuses one modal go-to dialog. It reads the provider's length, so Data must be assigned first.
/// </summary>
private void ShowGoTo()
{
if(gotoDialog==null||gotoDialog.IsDisposed){
gotoDialog=new GotoDialog();
}
// The maximum is set before the current offset because NumericUpDown rejects a Value above its
// Maximum.
gotoDialog.SetMaximumOffset(hexBox.ByteProvider.Length);
gotoDialog.SetCurrentOffset(hexBox.SelectionStart);
if(gotoDialog.ShowDialog()==DialogResult.OK){
hexBox.SelectionStart=gotoDialog.GetSelectedOffset();
hexBox.SelectionLength=1;
hexBox.Focus();
}
}
private void FindMenuItem_Click(object sender,EventArgs e)
{
ShowFind();
}
private void GoToMenuItem_Click(object sender,EventArgs e)
{
ShowGoTo();
}
private void FindNextMenuItem_Click(object sender,EventArgs e)
{
FindNext();
}
private void ShowAsHexMenuItem_Click(object sender,EventArgs e)
{
showAsHexMenuItem.Checked=true;
showAsStringMenuItem.Checked=false;
hexBox.ShowHex=false;
}
private void ShowAsStringMenuItem_Click(object sender,EventArgs e)
{
showAsStringMenuItem.Checked=true;
showAsHexMenuItem.Checked=false;
hexBox.ShowHex=true;
}
private void CopyMenuItem_Click(object sender,EventArgs e)
{
hexBox.Copy();
}
protected override void Dispose(bool disposing)
{
if(disposing&&components!=null){
components.Dispose();
}
base.Dispose(disposing);
}
void InitializeComponent()
{
this.components=new System.ComponentModel.Container();
hexBox=new Be.Windows.Forms.HexBox();
contextMenuStrip=new ContextMenuStrip(components);
findMenuItem=new ToolStripMenuItem();
findNextMenuItem=new ToolStripMenuItem();
goToMenuItem=new ToolStripMenuItem();
separator1=new ToolStripSeparator();
copyMenuItem=new ToolStripMenuItem();
separator2=new ToolStripSeparator();
showAsHexMenuItem=new ToolStripMenuItem();
showAsStringMenuItem=new ToolStripMenuItem();
contextMenuStrip.SuspendLayout();
SuspendLayout();
hexBox.BytesPerLine=256;
hexBox.Dock=DockStyle.Fill;
hexBox.Font=new Font("Courier New",9F);
hexBox.Location=new Point(0,0);
hexBox.Name="hexBox";
hexBox.ShadowSelectionColor=Color.FromArgb(100,60,188,255);
hexBox.ShowHex=false;
hexBox.Size=new Size(651,392);
hexBox.TabIndex=0;
contextMenuStrip.Items.AddRange(new ToolStripItem[]{
findMenuItem,
findNextMenuItem,
goToMenuItem,
separator1,
copyMenuItem,
separator2,
showAsHexMenuItem,
showAsStringMenuItem});
contextMenuStrip.Name="contextMenuStrip1";
contextMenuStrip.Size=new Size(181,170);
findMenuItem.Name="findToolStripMenuItem";
findMenuItem.ShortcutKeys=Keys.Control|Keys.F;
findMenuItem.Size=new Size(180,22);
findMenuItem.Text="Find..";
findMenuItem.Click+=this.FindMenuItem_Click;
findNextMenuItem.Name="findNextToolStripMenuItem";
findNextMenuItem.ShortcutKeys=Keys.F3;
findNextMenuItem.Size=new Size(180,22);
findNextMenuItem.Text="Find next";
findNextMenuItem.Click+=this.FindNextMenuItem_Click;
goToMenuItem.Name="gotToToolStripMenuItem";
goToMenuItem.ShortcutKeys=Keys.Control|Keys.G;
goToMenuItem.Size=new Size(180,22);
goToMenuItem.Text="Go To..";
goToMenuItem.Click+=this.GoToMenuItem_Click;
separator1.Name="toolStripMenuItem1";
separator1.Size=new Size(177,6);
copyMenuItem.Name="copyToolStripMenuItem";
copyMenuItem.ShortcutKeys=Keys.Control|Keys.C;
copyMenuItem.Size=new Size(180,22);
copyMenuItem.Text="Copy";
copyMenuItem.Click+=this.CopyMenuItem_Click;
separator2.Name="toolStripMenuItem2";
separator2.Size=new Size(177,6);
showAsHexMenuItem.Checked=true;
showAsHexMenuItem.CheckState=CheckState.Checked;
showAsHexMenuItem.Name="showAsToolStripMenuItem";
showAsHexMenuItem.Size=new Size(180,22);
showAsHexMenuItem.Text="Show as Hexadecimal";
showAsHexMenuItem.Click+=this.ShowAsHexMenuItem_Click;
showAsStringMenuItem.Name="showAsStringToolStripMenuItem";
showAsStringMenuItem.Size=new Size(180,22);
showAsStringMenuItem.Text="Show as String";
showAsStringMenuItem.Click+=this.ShowAsStringMenuItem_Click;
AutoScaleDimensions=new SizeF(6F,13F);
AutoScaleMode=AutoScaleMode.Font;
ClientSize=new Size(651,392);
Controls.Add(hexBox);
FormBorderStyle=FormBorderStyle.SizableToolWindow;
Name="HexView";
StartPosition=FormStartPosition.CenterScreen;
Text="Hex View";
contextMenuStrip.ResumeLayout(false);
ResumeLayout(false);
}
}
