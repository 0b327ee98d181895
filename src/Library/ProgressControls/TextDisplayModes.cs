using System;
using System.Runtime.InteropServices;

namespace ProgressControls
{
	/// <summary>
	/// Determines what type of text will be displayed on the SpinningWheel
	/// </summary>
	[Flags]
    [ComVisible(true)]
	public enum TextDisplayModes
	{
		/// <summary>
		/// Nothing gets displayed
		/// </summary>
		None = 0,
		/// <summary>
		/// Displays the percentage of wheel completed
		/// </summary>
		Percentage = 1,
		/// <summary>
		/// Displays the Text specified in the Text property
		/// </summary>
		Text = 2,
		/// <summary>
		/// Displays the Text and Percentage
		/// </summary>
		Both = 3
	}
}
