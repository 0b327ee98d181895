/*
 * Holds a user mark: a time, a duration defaulting to 800, a comment, and two fully transparent
 * presentation colors.
 */
using System;
using System.Drawing;


namespace Pelreza.RuntimeAnalyzer.Controls
{
	public class UserMark
	{
	#region Public members
		public DateTime Time;
		public double Duration = 800;
		public string Comment;

		public Color PresentationBackColor = Color.FromArgb(0, Color.Beige);
		public Color PresentationColor = Color.FromArgb(0, Color.Black);
	#endregion
	}
}
