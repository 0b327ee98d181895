/*
 * Persists a Windows Forms window's position, size and window state under HKEY_CURRENT_USER, in a
 * key built from the subkey, the app name and the form's Name. The state is read back when the
 * form loads, if SetFormStateOnLoad allows it, and written when it closes. Both steps work through
 * the AppRegistryKey property, and SaveValue, GetValue and GetIntValue use the same key for other
 * named values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Pelreza.Common.FormState
{
    [System.Runtime.InteropServices.ComVisible(true)]
	public class FormState
	{
		public FormState(Form parent, string subkey, string app)
		{
			m_parent = parent;
			m_subkey = subkey + "\\" + app;
			m_parent.Load += new EventHandler(UiLoadEvent);
			m_parent.FormClosed += new FormClosedEventHandler(FormState_FormClosed);		
		}

        /// <summary>
        /// Unlike the three-argument constructor, this one does not hook Load, so the saved state
        /// is applied only if the caller invokes SetFormState; saving on close still happens, and
        /// test is not read.
        /// </summary>
        public FormState(Form parent, string subkey, string app, bool test)
        {
            m_parent = parent;
            m_subkey = subkey + "\\" + app;
            m_parent.FormClosed += new FormClosedEventHandler(FormState_FormClosed);
        }

		public bool SetFormStateOnLoad
		{
			get { return m_auto_set; }
			set { m_auto_set = value; }
		}

		private void UiLoadEvent(object sender, EventArgs e)
		{
			if (m_auto_set)
				SetFormState();
		}

		public void SaveValue(string name, object value)
		{
			AppRegistryKey.SetValue(name, value);
		}

		public object GetValue(string name, object default_value)
		{
			return AppRegistryKey.GetValue(name, default_value);
		}

        public int GetIntValue(string name, int default_value)
        {
            int result = default_value;
            // The stored value or the default is turned into text and parsed, so a non-numeric
            // stored value also yields default_value.
            if (!int.TryParse(AppRegistryKey.GetValue(name, default_value).ToString(), out result))
                result = default_value;

            return result;
        }

		private RegistryKey AppRegistryKey
		{
			// CreateSubKey opens the key, or makes it if absent, on every access, and it uses the
			// form's Name as it is at that moment.
			get{ return Registry.CurrentUser.CreateSubKey(m_subkey + "\\" + m_parent.Name); }
		}

		public bool SetFormState()
		{
            RegistryKey key = AppRegistryKey;

			int width;
            if (!int.TryParse(key.GetValue("Width", m_parent.DesktopBounds.Width).ToString(), out width))
            {
                width = m_parent.DesktopBounds.Width;
            }

			int height;
			if (!int.TryParse(key.GetValue("Height", m_parent.DesktopBounds.Height).ToString(), out height))
            {
                height = m_parent.DesktopBounds.Height;
            }

            int x;
			if (!int.TryParse(key.GetValue("X", m_parent.DesktopBounds.X).ToString(), out x))
            {
                x = m_parent.DesktopBounds.X;
            }

            int y;
			if (!int.TryParse(key.GetValue("Y", m_parent.DesktopBounds.Y).ToString(), out y))
            {
                y = m_parent.DesktopBounds.Y;
            }

            // Each saved value falls back to the current DesktopBounds when missing or unparsable,
            // and Screen.GetBounds gives the bounds of the display for the saved point.
            Rectangle current_bounds = Screen.GetBounds(new Point(x, y));
			if (x < 0)
				x = 0;
			if (y < 0) 
				y = 0;
			// With a single 1920-wide screen at origin 0, a saved x of 2500 exceeds 0+1920, so the
			// form moves to 0,0.
			if (x > current_bounds.X + current_bounds.Width)
			{
				x = current_bounds.X;
				y = current_bounds.Y;
			}

			Rectangle r = new Rectangle(x, y, width, height);
			// Returns true when the restored rectangle differs from the current bounds.
			bool canchange = r != m_parent.DesktopBounds;

            m_parent.DesktopBounds = r;

			int window_state;
            if (!int.TryParse(key.GetValue("WindowState", (int)m_parent.WindowState).ToString(), out window_state))
            {
                window_state = (int)m_parent.WindowState;
            }
			if ((int)m_parent.WindowState != window_state)
			{
				m_parent.WindowState = (FormWindowState)window_state;
			}

			return canchange;
		}

        private void FormState_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_parent.FormClosed -= FormState_FormClosed;
            // A minimized form is saved as Normal, so it never reopens minimized.
            RegistryKey key = AppRegistryKey;

            // save the state of the window
            key.SetValue("WindowState", (int)(m_parent.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : m_parent.WindowState));

            // restore the window state so we can save the other values
            if (m_parent.WindowState != FormWindowState.Normal)
                m_parent.WindowState = FormWindowState.Normal;

            // create the registry entries
            key.SetValue("Y", (m_parent.DesktopBounds.Y > 0) ? m_parent.DesktopBounds.Y : 0);
            // Negative coordinates are stored as 0, matching the clamp in SetFormState.
            key.SetValue("X", (m_parent.DesktopBounds.X > 0) ? m_parent.DesktopBounds.X : 0);
            key.SetValue("Width", m_parent.DesktopBounds.Width);
            key.SetValue("Height", m_parent.DesktopBounds.Height);
        }

		private Form m_parent;
		private string m_subkey;
		/// <summary>
		/// Defaults to true, so the Load handler restores the state unless this is turned off
		/// first.
		/// </summary>
		private bool m_auto_set = true;
	}

}
