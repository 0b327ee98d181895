/*
 * Wraps a ThemedCheckBox so it can sit on a tool strip. The host re-raises the inner box's
 * CheckedChanged and CheckStateChanged events and passes IsActive straight through to the box. The
 * hosted control is created in the base constructor call, so each property casts this.Control to
 * ThemedCheckBox.
 */
namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All), ToolboxBitmap(typeof(ThemedCheckBoxHost), "")]
	public class ThemedCheckBoxHost : ToolStripControlHost, ISwitchable
	{
		// Methods
		public ThemedCheckBoxHost() : base(new ThemedCheckBox())
		{
			// The forwarding handlers pass the inner box as sender, not the host, so listeners see
			// the ThemedCheckBox.
			this.CheckBox.CheckedChanged += new System.EventHandler(this.HandleCheckedChanged);
			this.CheckBox.CheckStateChanged += new System.EventHandler(this.HandleCheckStateChanged);
		}

		// Event handlers
		private void HandleCheckStateChanged(object sender, System.EventArgs e)
		{
			// The null check skips raising the event when no listener is attached.
			if (this.CheckStateChanged != null)
			{
				this.CheckStateChanged(sender, e);
			}
		}

		private void HandleCheckedChanged(object sender, System.EventArgs e)
		{
			if (this.CheckedChanged != null)
			{
				this.CheckedChanged(sender, e);
			}
		}

		// Events
		public event System.EventHandler CheckedChanged;

		public event System.EventHandler CheckStateChanged;

		// Properties
		public ThemedCheckBox CheckBox
		{
			get
			{
				// This cast holds because the base constructor was given a ThemedCheckBox.
				return (ThemedCheckBox)this.Control;
			}
		}

		public bool IsActive
		{
			get
			{
				return ((ThemedCheckBox)this.Control).IsActive;
			}
			set
			{
				((ThemedCheckBox)this.Control).IsActive = value;
			}
		}
	}
}
