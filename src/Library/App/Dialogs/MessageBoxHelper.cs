/*
 * Shows WinForms message boxes whose caption comes from LocalizedText. The four-argument overload
 * puts a localized prefix before the caller's title and returns the button the user chose.
 */
using System;
using System.Windows.Forms;

namespace App.Dialogs
{
	public class MessageBoxHelper
	{
		public MessageBoxHelper()
		{
		}

		public static void ShowMessage(string message)
		{
			MessageBox.Show(message, LocalizedText.Get(1));
		}

		public static DialogResult ShowMessage(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// The caption is the localized string joined directly to title, with no separator
			// added, so any spacing must come from one of the two strings.
			return MessageBox.Show(message, LocalizedText.Get(44) + title, buttons, icon);
		}
	}

	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
