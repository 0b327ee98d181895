/*
 * Carries a progress fraction and label for progress events. Complete returns one shared instance,
 * reset on each read.
 */
namespace Pelreza.SpeedTrace.Instrument
{
	#region Using Directives

	using System;

	#endregion

	public class ProgressInfo : EventArgs
	{
		public double Progress;
		public string Text = "";

		static ProgressInfo ProgressInfoS = new ProgressInfo();

		public static ProgressInfo Complete
		{
			get
			{
				// Every caller gets the same object, so a change made by one caller is seen by all
				// the others.
				ProgressInfo info = ProgressInfoS;
				info.Progress = 1;
				info.Text = "Complete";
				return info;
			}
		}
}

}
