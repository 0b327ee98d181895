/*
 * Shows a modal dialog for renaming a session and accepts the new name only after checking it. The
 * constructor fills the text box with the current name and keeps the tree node where the duplicate
 * search starts. The OK button, the Return key and the Escape paths set DialogResult, which closes
 * the modal form. Validation first adds the suffix from the string table if it is missing. It then
 * rejects any name that matches a visible tree node after the start node, or a file that already
 * exists in the project directory. On success the caller reads the public FileName field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Pelreza.SpeedTrace.Recording;
using System.IO;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Client.Configuration;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters.Soap;
using Pelreza.SpeedTrace.Communicator;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.SplashScreen;
using Pelreza.Common;
using Pelreza.SpeedTrace.RemoteObject;


namespace App.Options
{
/// <summary>
/// The dialog for the new node names
/// </summary>
public class FileNameDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// First node of the duplicate-name search; ValidateFileName walks forward from it through the
    /// visible nodes.
    /// </summary>
    private readonly System.Windows.Forms.TreeNode _directoryTreeNode;
    /// <summary>
    /// Set by ValidateFileName to the typed name with the suffix added, so after an OK result it
    /// may differ from what the user typed.
    /// </summary>
    public string FileName;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox fileNameTextBox;
    private System.Windows.Forms.Label captionLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;

    /// <summary>
    /// Constructor
    /// </summary>
    public FileNameDialog(string currentNodeName, string currentPath, System.Windows.Forms.TreeNode directoryTreeNode)
    {
        InitializeComponent();
        fileNameTextBox.Text = currentNodeName;
        // The window title shows the current path, replacing the designer's default title.
        Text = " Rename session - " + currentPath;

        _directoryTreeNode = directoryTreeNode;
    }

    private void OkButton_Click(object sender, System.EventArgs e)
    {
        // The dialog closes only if validation succeeds; otherwise it stays open so the user can
        // correct the name.
        if (ValidateFileName())
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        else
        {
            // Puts focus back in the text box after the warning box has taken it.
            bool Tmp = fileNameTextBox.Focus();
        }
    }

    private void CancelButton_Click(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void FileNameTextBox_KeyUp(object sender, KeyEventArgs e)
    {
        // Keeps OK disabled while the box is empty. KeyUp and MouseUp both run this check, so
        // typing and mouse edits such as a paste both update it.
        if (fileNameTextBox.Text.Length > 0)
        {
            okButton.Enabled = true;
        }
        else
        {
            okButton.Enabled = false;
        }
    }
    private void FileNameTextBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (fileNameTextBox.Text.Length > 0)
        {
            okButton.Enabled = true;
        }
        else
        {
            okButton.Enabled = false;
        }
    }
    private void FileNameDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // Keys.Cancel and Return set DialogResult straight away, without calling ValidateFileName.
        if (e.KeyCode == System.Windows.Forms.Keys.Cancel)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }

    private void CancelButton_Enter(object sender, System.EventArgs e)
    {
        // Entering the Cancel button by mouse click closes the dialog at once with Cancel; focus by Tab does not.
        if ((System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == 0)
        {
            return;
        }
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private bool ValidateFileName()
    {
        // Works on a copy in FileName, so the text box keeps what the user typed.
        FileName = fileNameTextBox.Text;

        // A name longer than four characters whose last four differ from the suffix gets the
        // suffix appended. Shorter names go to the next check, which appends the suffix only if it
        // occurs nowhere in the name.
        if (FileName.Length > 4)
        {
            if (FileName.Substring(
                FileName.Length - 4, 4) != StringTable.GetString(39064))
            {
                FileName += StringTable.GetString(39064);
            }
        }

        if (!FileName.Contains(StringTable.GetString(39064)))
        {
            FileName += StringTable.GetString(39064);
        }
        bool nameExists = false;
        var ctivtNode = this._directoryTreeNode;
        // Stops at the first node whose text equals the name, or the name followed by a dot. It
        // shows one warning and breaks, so the file check below is skipped.
        while (ctivtNode != null)
        {
            if ((FileName == ctivtNode.Text) || ((FileName + ".") == ctivtNode.Text))
            {
                nameExists = true;
                string errorMessage = StringTable.GetString(39073) + FileName + StringTable.GetString(39116);
                errorMessage += StringTable.GetString(39231);

                System.Windows.Forms.MessageBox.Show(
                    this,
                    errorMessage,
                    StringTable.GetString(20548),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning
                    );
                break;
            }
            ctivtNode = ctivtNode.NextVisibleNode;
        }

        if (!nameExists)
        {
            // The path is built by plain concatenation with no separator, so ProjectDir must
            // already end with one.
            if (File.Exists(SpeedTraceConfiguration.ProjectDir + FileName))
            {
                string existsMessage = StringTable.GetString(39073) + FileName +
                    StringTable.GetString(39306);

                existsMessage += StringTable.GetString(39231);

                DialogResult result = System.Windows.Forms.MessageBox.Show(
                    this,
                    existsMessage,
                    StringTable.GetString(20548),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning
                    );

                nameExists = true;
            }
        }

        // True only when neither the tree nor the file system has the name.
        return !nameExists;
    }

    private void FileNameTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Cancel)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            // With an empty box, Return does nothing here. After a failed check, None keeps the
            // modal dialog open.
            if (fileNameTextBox.Text.Length > 0)
            {
                if (ValidateFileName())
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.None;
                }
            }
        }
    }






    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileNameDialog));
        fileNameTextBox = new System.Windows.Forms.TextBox();
        captionLabel = new System.Windows.Forms.Label();
        okButton = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        SuspendLayout();
        // 
        // fileNameTextBox
        // 
        fileNameTextBox.Location = new System.Drawing.Point(14, 30);
        fileNameTextBox.Margin = new System.Windows.Forms.Padding(2);
        fileNameTextBox.Name = "fileNameTextBox";
        fileNameTextBox.Size = new System.Drawing.Size(321, 20);
        fileNameTextBox.TabIndex = 0;
        fileNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(FileNameTextBox_KeyDown);
        fileNameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(FileNameTextBox_KeyUp);
        fileNameTextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(FileNameTextBox_MouseUp);
        // 
        // captionLabel
        // 
        captionLabel.AutoSize = true;
        captionLabel.Location = new System.Drawing.Point(14, 8);
        captionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        captionLabel.Name = "captionLabel";
        captionLabel.Size = new System.Drawing.Size(181, 13);
        captionLabel.TabIndex = 1;
        captionLabel.Text = "Caption";
        // 
        // okButton
        // 
        okButton.Location = new System.Drawing.Point(186, 79);
        okButton.Margin = new System.Windows.Forms.Padding(2);
        okButton.Name = "okButton";
        okButton.Size = new System.Drawing.Size(67, 25);
        okButton.TabIndex = 2;
        okButton.Text = "&OK";
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new System.EventHandler(OkButton_Click);
        // 
        // cancelButton
        // 
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Location = new System.Drawing.Point(268, 79);
        cancelButton.Margin = new System.Windows.Forms.Padding(2);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new System.Drawing.Size(67, 25);
        cancelButton.TabIndex = 3;
        cancelButton.Text = "&Cancel";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += new System.EventHandler(CancelButton_Click);
        cancelButton.Enter += new System.EventHandler(CancelButton_Enter);
        // 
        // SpeedTraceClient
        // 
        AcceptButton = okButton;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        CancelButton = cancelButton;
        ClientSize = new System.Drawing.Size(348, 115);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(captionLabel);
        Controls.Add(fileNameTextBox);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        Margin = new System.Windows.Forms.Padding(2);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SpeedTraceClient";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "SpeedTrace";
        this.Click += new System.EventHandler(CancelButton_Click);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(FileNameDialog_KeyDown);
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
    }
}
