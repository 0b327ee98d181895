/*
 * A modal dialog that hosts a MethodBrowserControl rooted at the given AssemblySource. Whenever
 * the dialog closes, it copies the control's selected item text into SelectedPath. OK, Cancel, or
 * activating an item closes it.
 */
using System;


namespace FilterEditor
{
	public class SelectionDialog : System.Windows.Forms.Form
	{
		#region Attributes
		private string soLocation;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private MethodBrowserControl directoryTreeUserControl;
		#endregion

		#region Construction / Destruction
		/// <summary>
		/// Any exception while wiring the event or setting Source is ignored, so the dialog can
		/// still open with an empty tree.
		/// </summary>
		public SelectionDialog(AssemblySource oInitiatoryNode)
		{
			InitializeComponent();

			try
			{
				directoryTreeUserControl.ItemActivated += new System.EventHandler(directoryTreeUserControl_ItemActivated);
				directoryTreeUserControl.Source = oInitiatoryNode;

			}
			catch (Exception)
			{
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
		#endregion


		#region Attribute Access
		/// <summary>
		/// Null until the dialog has closed. After that it holds the selection text whatever the
		/// close reason, so callers should check DialogResult.
		/// </summary>
		public string SelectedPath
		{
			get { return soLocation; }
		}
		#endregion



		#region Handlers
		void SelectionDialog_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Activating an item behaves exactly like pressing OK.
		/// </summary>
		private void directoryTreeUserControl_ItemActivated(object sender, System.EventArgs e)
		{
			buttonOK_Click( null, null );
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}


		/// <summary>
		/// This runs on every close path, including Cancel and the window's close box, so the
		/// selection is captured even when the dialog is cancelled.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Get seleccted directory path
			soLocation = directoryTreeUserControl.SelectedItemText;	
			base.OnClosing (e);
		}
		#endregion
		private void buttonOK_Click(object o_Sender, EventArgs o_EventArgs)
		{
			// Get seleccted directory path
			soLocation = directoryTreeUserControl.SelectedItemText;	
			
			// Close then triggers OnClosing, which reads the same selection text again.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();		
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			directoryTreeUserControl = new MethodBrowserControl();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(420, 421);
			buttonOK.Name = StringPool.ReadString(12670);
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 6;
			buttonOK.Text = StringPool.ReadString(12711);
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(514, 421);
			buttonCancel.Name = StringPool.ReadString(12003);
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 7;
			buttonCancel.Text = StringPool.ReadString(12718);
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
			// 
			// directoryTreeUserControl
			// 
			directoryTreeUserControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			directoryTreeUserControl.Location = new System.Drawing.Point(12, 3);
			directoryTreeUserControl.Name = StringPool.ReadString(12733);
			directoryTreeUserControl.Size = new System.Drawing.Size(595, 398);
			directoryTreeUserControl.TabIndex = 8;
			// 
			// SelectionDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(601, 454);
			this.Controls.Add(directoryTreeUserControl);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonOK);
			this.Name = StringPool.ReadString(12780);
			this.Text = StringPool.ReadString(12811);
			Load += new System.EventHandler(SelectionDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
