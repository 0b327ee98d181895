using System;

namespace ChartDirector
{
	/// <summary>
	/// The WinViewPortEventArgs class represents the Event Arguments in the WinViewPortControl
	/// events.
	/// </summary>
	public class WinViewPortEventArgs : EventArgs
	{
		/// <summary>
		/// Both flags are writable after construction, so an event handler can change what the
		/// event reports.
		/// </summary>
		private bool needUpdateChart;
		private bool needUpdateImageMap;

		//
		// This constructor is for internal use only
		//
		internal WinViewPortEventArgs(bool updateChart, bool updateImageMap)
		{
			needUpdateChart = updateChart; needUpdateImageMap = updateImageMap;
		}

		/// <summary>
		/// A "Need Update Chart" Flag.
		/// </summary>
		public bool NeedUpdateChart
		{
			get { return needUpdateChart; }
			set { needUpdateChart = value; }
		}

		/// <summary>
		/// A "Need Update ImageMap" Flag.
		/// </summary>
		public bool NeedUpdateImageMap
		{
			get { return needUpdateImageMap; }
			set { needUpdateImageMap = value; }
		}
	}
}
