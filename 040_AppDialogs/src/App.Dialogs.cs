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
			// The caption always comes from localized text.
			MessageBox.Show(message, LocalizedText.cfae0353700ac778a8355ee0553b25cd6(1));
		}

		public static DialogResult ShowMessage(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// The localized prefix is joined straight onto the title, with no separator added
			// here.
			return MessageBox.Show(message, LocalizedText.cfae0353700ac778a8355ee0553b25cd6(44) + title, buttons, icon);
		}
	}

	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
