/*
 * Modal dialog for picking a byte offset. The offset is shown and entered 1-based, while callers
 * pass and receive 0-based offsets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace TraceViewer;
public class GotoDialog:Form
{
private Label addressLabel;
private Button cancelButton;
private Button okButton;
private NumericUpDown addressNumericUpDown;
private Label hintLabel;
private Panel separatorPanel;
private FlowLayoutPanel buttonPanel;
private System.ComponentModel.Container components=null;
public GotoDialog()
{
InitializeComponent();
}
protected override void Dispose(bool disposing)
{
if(disposing){
if(components!=null){
components.Dispose();
}
}
base.Dispose(disposing);
}
void InitializeComponent()
{
ComponentResourceManager resources=new ComponentResourceManager(typeof(GotoDialog));
addressLabel=new Label();
cancelButton=new Button();
okButton=new Button();
addressNumericUpDown=new NumericUpDown();
hintLabel=new Label();
separatorPanel=new Panel();
buttonPanel=new FlowLayoutPanel();
((System.ComponentModel.ISupportInitialize)addressNumericUpDown).BeginInit();
buttonPanel.SuspendLayout();
SuspendLayout();
resources.ApplyResources(addressLabel,"lblAdress");
addressLabel.Name="lblAdress";
resources.ApplyResources(cancelButton,"btnCanecel");
cancelButton.DialogResult=DialogResult.Cancel;
cancelButton.Name="btnCanecel";
cancelButton.Click+=this.CancelButton_Click;
resources.ApplyResources(okButton,"btnOk");
okButton.DialogResult=DialogResult.OK;
okButton.Name="btnOk";
okButton.Click+=this.OkButton_Click;
resources.ApplyResources(addressNumericUpDown,"numAdress");
addressNumericUpDown.Minimum=new decimal(new int[]{
1,
0,
0,
0});
addressNumericUpDown.Name="numAdress";
addressNumericUpDown.Value=new decimal(new int[]{
1,
0,
0,
0});
hintLabel.ForeColor=Color.Blue;
resources.ApplyResources(hintLabel,"label2");
hintLabel.Name="label2";
resources.ApplyResources(separatorPanel,"panel1");
separatorPanel.BackColor=Color.LightGray;
separatorPanel.Name="panel1";
resources.ApplyResources(buttonPanel,"flowLayoutPanel1");
buttonPanel.Controls.Add(cancelButton);
buttonPanel.Controls.Add(okButton);
buttonPanel.Name="flowLayoutPanel1";
resources.ApplyResources(this,"$this");
AutoScaleMode=AutoScaleMode.Dpi;
BackColor=SystemColors.Control;
Controls.Add(buttonPanel);
Controls.Add(separatorPanel);
Controls.Add(hintLabel);
Controls.Add(addressNumericUpDown);
Controls.Add(addressLabel);
FormBorderStyle=FormBorderStyle.FixedDialog;
MaximizeBox=false;
MinimizeBox=false;
Name="frmFindAdress";
ShowInTaskbar=false;
Activated+=this.GotoDialog_Activated;
((System.ComponentModel.ISupportInitialize)addressNumericUpDown).EndInit();
buttonPanel.ResumeLayout(false);
buttonPanel.PerformLayout();
ResumeLayout(false);
}
/// <summary>
/// Offset 15 shows as 16; GetSelectedOffset subtracts the 1 again, so 16 returns 15.
/// </summary>
public void SetCurrentOffset(long offset)
{
addressNumericUpDown.Value=(decimal)(offset+1);
}
public void SetMaximumOffset(long maximum)
{
addressNumericUpDown.Maximum=(decimal)(maximum+1);
}
public long GetSelectedOffset()
{
return Convert.ToInt64(addressNumericUpDown.Value)-1;
}
/// <summary>
/// Each activation focuses the number box and selects its digits, so typing replaces the current
/// value.
/// </summary>
private void GotoDialog_Activated(object sender,EventArgs e)
{
addressNumericUpDown.Focus();
addressNumericUpDown.Select(0,addressNumericUpDown.Value.ToString().Length);
}
private void OkButton_Click(object sender,EventArgs e)
{
DialogResult=DialogResult.OK;
}
private void CancelButton_Click(object sender,EventArgs e)
{
DialogResult=DialogResult.Cancel;
}
}
