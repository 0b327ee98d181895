using System;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// A dialog for selecting the workspace, projects and outputs shown in a tree
    /// </summary>
    public partial class SelectionForm : Form
    {
        /// <summary>
        /// Releases the designer-created components only on an explicit dispose; the finalizer path
        /// skips them because they may already be collected.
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
            // The base call must run in both paths so the form's own handle is released.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do no modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.virtualTree1 = new SelectionTree();
            this.column3 = new Infralution.Controls.VirtualTree.Column();
            this.textBoxEdit1 = new Infralution.Controls.VirtualTree.CellEditor();
            this.m_mainColumn = new Infralution.Controls.VirtualTree.Column();
            this.column2 = new Infralution.Controls.VirtualTree.Column();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // virtualTree1
            // 
            this.virtualTree1.AllowAutoScrollMainColumn = false;
            this.virtualTree1.AllowDrop = true;
            this.virtualTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.virtualTree1.ColumnCustomizeFormTitle = "Column Customization";
            this.virtualTree1.Columns.Add(this.column3);
            this.virtualTree1.Columns.Add(this.m_mainColumn);
            this.virtualTree1.Columns.Add(this.column2);
            this.virtualTree1.Editors.Add(this.textBoxEdit1);
            this.virtualTree1.GridLines = true;
            this.virtualTree1.Location = new System.Drawing.Point(0, 0);
            this.virtualTree1.MainColumn = this.m_mainColumn;
            this.virtualTree1.MouseDragScrollSpeed = 0;
            this.virtualTree1.Name = "virtualTree1";
            this.virtualTree1.PrefixColumn = this.column2;
            this.virtualTree1.RowEvenStyleBackup = null;
            this.virtualTree1.RowOddStyleBackup = null;
            this.virtualTree1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.virtualTree1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.virtualTree1.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTree1.Size = new System.Drawing.Size(463, 196);
            this.virtualTree1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Style2;
            this.virtualTree1.TabIndex = 0;
            // 
            // column3
            // 
            this.column3.Caption = "Type";
            this.column3.CellEditor = this.textBoxEdit1;
            this.column3.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.column3.Name = "Output..";
            this.column3.Width = 40;
            // 
            // textBoxEdit1
            // 
            this.textBoxEdit1.Control = null;
            this.textBoxEdit1.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            // 
            // m_mainColumn
            // 
            this.m_mainColumn.Caption = null;
            this.m_mainColumn.Name = "Name..";
            this.m_mainColumn.Sortable = false;
            this.m_mainColumn.Width = 500;
            // 
            // column2
            // 
            this.column2.Caption = null;
            this.column2.MinWidth = 20;
            this.column2.Name = "Column..";
            this.column2.Width = 20;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(206, 204);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.Location = new System.Drawing.Point(287, 204);
            this.btnNo.Name = StringResources.DecodeString(42913);
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = StringResources.DecodeString(42942);
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(380, 204);
            this.btnCancel.Name = StringResources.DecodeString(17828);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = StringResources.DecodeString(40679);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SelectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(466, 233);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.virtualTree1);
            this.Name = "UnpWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unprocessed Measurement Points Messages";
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
