/*
 * Copies a PerformanceCounter's category, counter, instance and help strings once, in the
 * constructor, into settable properties that later counter changes don't update.
 */
using System.Diagnostics;

namespace App.Resources
{
	internal sealed class PerformanceCounterInfo
	{
		public PerformanceCounterInfo(PerformanceCounter performanceCounterElement)
		{
			// A null counter throws NullReferenceException here.
			CategoryName=performanceCounterElement.CategoryName;
			CounterName=performanceCounterElement.CounterName;
			InstanceName=performanceCounterElement.InstanceName;
			CounterHelp=performanceCounterElement.CounterHelp;
		}
		public string CategoryName { get; set; }

		public string CounterName { get; set; }

		public string InstanceName { get; set; }

		public string CounterHelp { get; set; }
	}
}
