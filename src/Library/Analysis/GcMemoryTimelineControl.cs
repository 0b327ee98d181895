/*
 * Samples four managed-heap sizes of an attached process from .NET CLR Memory performance
 * counters: generation 0, 1 and 2 and the large object heap. The sizes are plotted in megabytes.
 * Each CollectSample call shifts the fixed-size buffer when it is full, then walks the series keys
 * and, by position, calls one of four reader methods, writing each result at CurrentIndex next to
 * a timestamp. The readers share m_activeInstanceName. A reader opens its counter when that
 * counter is missing or the instance name differs, and disposes the other three when it does.
 * SetLegendVisible disposes all four.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Configuration;

namespace Analysis
{
	internal sealed class GcMemoryTimelineControl : RealTimeChartControl
	{
		private IContainer components = null;

		#region Private members
		DateTime m_currentTime;
		/// <summary>
		/// One counter per series: the first to fourth fields back Gen0, Gen1, Gen2 and LOH, in
		/// that order.
		/// </summary>
		private PerformanceCounter m_privilegedTimePerformanceCounter = null, 
								   m_privilegedTimePerformanceCounter2 = null, 
								   m_privilegedTimePerformanceCounter3 = null, 
								   m_privilegedTimePerformanceCounter4 = null;
		/// <summary>
		/// The instance name the most recent counter was opened for. The readers compare it with
		/// the current name to decide whether to open a new counter.
		/// </summary>
		private string m_activeInstanceName;
		private readonly string LARGE_OBJECT_HEAP_SIZE,HEAP_SIZE_GEN_0,HEAP_SIZE_GEN_1,HEAP_SIZE_GEN_2;
		#endregion

		#region Constructors
		public GcMemoryTimelineControl()
		{
            // Truncates the start time to whole seconds. CollectSample replaces it with the exact
            // time of each sample.
            m_currentTime = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
            // These untranslated names are replaced by the translated ones assigned further down.
            // Readonly fields may be assigned more than once inside a constructor.
            LARGE_OBJECT_HEAP_SIZE = "Large Object heap size";
            HEAP_SIZE_GEN_0 = "Gen 0 heap size";
            HEAP_SIZE_GEN_1 = "Gen 1 heap size";
            HEAP_SIZE_GEN_2 = "Gen 2 heap size";
			InitializeComponent();

            var appSettings = ConfigurationManager.AppSettings;
            // Missing settings fall back to 100 and 2000. A non-integer value makes int.Parse
            // throw, so the control cannot be constructed.
            string updateRate = appSettings["InstanceNameUpdateRate"] ?? "100";
            InstanceNameUpdateRate = int.Parse(updateRate);
            UpdateRate = int.Parse(appSettings["CounterUpdateRate"] ?? "2000");

            // Initialize custom palettes
			SeriesData["Gen0"] = new List<double>();
			SeriesData["Gen1"] = new List<double>();
			SeriesData["Gen2"] = new List<double>();
			SeriesData["LOH"] = new List<double>();
			
			// Alpha 0 makes all four series colors transparent. Gen2 is built from explicit RGB
			// values instead of a named color.
			Series2Color["Gen0"] = Color.FromArgb(0, Color.LightSkyBlue);
			Series2Color["Gen1"] = Color.FromArgb(0, Color.LightGreen);
			Series2Color["Gen2"] = Color.FromArgb(0, 255, 227, 3);
			Series2Color["LOH"] = Color.FromArgb(0, Color.DarkOrange);

			RefreshSeriesRows();

			YAxisTitle = "Usage (MB)";
			this.Dock = DockStyle.Fill;

            LARGE_OBJECT_HEAP_SIZE = AdminChecker.Translate("Large Object heap size");
            HEAP_SIZE_GEN_0 = AdminChecker.Translate("Gen 0 heap size");
            HEAP_SIZE_GEN_1 = AdminChecker.Translate("Gen 1 heap size");
            HEAP_SIZE_GEN_2 = AdminChecker.Translate("Gen 2 heap size");

            // Runs after the translated names are set. All four counter fields are still null at
            // this point, so the disposal part has nothing to release.
            SetLegendVisible(false);
		}

		protected override void OnLoad(EventArgs e)
		{
            YAxisMaximum = 0;
			base.OnLoad(e);
		}
		#endregion
	
		#region Public members/implementation
		public override void SetLegendVisible(bool visible)
		{
			// Besides the base call, disposes all four counters so the next sample opens fresh
			// ones for the current instance name.
			base.SetLegendVisible(visible);

			m_privilegedTimePerformanceCounter?.Dispose();
		    m_privilegedTimePerformanceCounter = null;

			m_privilegedTimePerformanceCounter2?.Dispose();
		    m_privilegedTimePerformanceCounter2 = null;

			m_privilegedTimePerformanceCounter3?.Dispose();
		    m_privilegedTimePerformanceCounter3 = null;

			m_privilegedTimePerformanceCounter4?.Dispose();
		    m_privilegedTimePerformanceCounter4 = null;
		}

		protected override void CollectSample ()
		{
			// Returns during batch updates or after the process exits, leaving CurrentIndex
			// unchanged.
			if (isBatchUpdating || AttachedProcess.HasExited)
				return;

            // cache current process
            var process = AttachedProcess;

            m_currentTime = DateTime.Now;

			// check count
			if (CurrentIndex >= TimeStamps.Count)
			{
                // set data for start from beginning
                CurrentIndex = LENGTH * 95 / 100 - 1;
                for (int i = 0; i < CurrentIndex; i++)
				{
					int actualIndex = i + LENGTH - CurrentIndex;
					TimeStamps[i] = TimeStamps[actualIndex];
					foreach (string key in SeriesData.Keys)
					{
                        List<double> list = SeriesData[key];
						list[i] = list[actualIndex];
					}
				}
			}

			int counter = 0;
			// The key's position picks the reader: first Gen0, second Gen1, third Gen2, fourth
			// LOH. A fifth key would get 0. This matches the names above only if the enumeration
			// keeps insertion order.
			foreach (string series in SeriesData.Keys)
			{
				counter++;
				double value = 0;
				switch (counter)
				{
					case 1:
						value = GetHeapGen0Value(process);
						break;

					case 2:
						value = GetHeapGen1Value(process);
						break;

					case 3:
						value = GetHeapGen2Value(process);
						break;

					case 4:
                        value = GetHeapLOHValue(process);
						break;
				}
		
				// CurrentIndex must be below every series list's length, or the List indexer
				// throws ArgumentOutOfRangeException.
				SeriesData[series][CurrentIndex] = value;

                // Any nonzero heap size sets isYAxisLimitDisabled, and nothing in this method
                // clears it again.
                if (value != 0)
                    isYAxisLimitDisabled = true;
                
            }

			// The timestamp shares CurrentIndex with the values; the index then advances for the
			// next sample.
			TimeStamps[CurrentIndex] = m_currentTime;
			++CurrentIndex;
		}

		// function gets Memory Gen 0 size from perfomance counters
		private double GetHeapGen0Value(Process process)
		{
			try
			{
				// retrieve instance name
			    string performanceCategoryInstance = ".NET CLR Memory";
				string newInstanceName = GetInstanceName(performanceCategoryInstance, process.Id);

				// Opens a counter when none exists or the instance name differs from the last one
				// recorded. The other three are disposed first, so their fields are null and their
				// readers open new ones on their next call.
				if (m_privilegedTimePerformanceCounter == null || newInstanceName != m_activeInstanceName)
				{
					m_privilegedTimePerformanceCounter2?.Dispose();
					m_privilegedTimePerformanceCounter2 = null;
					m_privilegedTimePerformanceCounter3?.Dispose();
					m_privilegedTimePerformanceCounter3 = null;
					m_privilegedTimePerformanceCounter4?.Dispose();
					m_privilegedTimePerformanceCounter4 = null;
					m_privilegedTimePerformanceCounter?.Dispose();
					m_privilegedTimePerformanceCounter = null;
					
					// create counter
	                m_privilegedTimePerformanceCounter = new PerformanceCounter(performanceCategoryInstance, HEAP_SIZE_GEN_0, newInstanceName, true);
					m_activeInstanceName = newInstanceName;

					// read initial value
	                m_privilegedTimePerformanceCounter.NextValue();
					Thread.Sleep(UiHelper.UISleepCheckRate);
				}

				// Divides the byte count by 1024 twice to get megabytes; for example, 52,428,800
				// becomes 50.
				float result = m_privilegedTimePerformanceCounter.NextValue()/1024/1024;
				AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###", newInstanceName, result));
				return result;
			}
			catch (Exception ex)
			{
				// Failures are logged and plotted as 0, which leaves isYAxisLimitDisabled
				// untouched because the value is zero.
				AdminChecker.WriteMessage(null, ex.ToString());
				return 0;
			}
		}

		// function gets Memory Gen 1 size from perfomance counters
		private double GetHeapGen1Value(Process process)
		{
			// Same scheme as the Gen0 reader, using the second counter field and the Gen 1 counter
			// name.
			try
			{
				// retrieve instance name
			    string performanceCategoryInstance = ".NET CLR Memory";
				string newInstanceName = GetInstanceName(performanceCategoryInstance, process.Id);

				if (m_privilegedTimePerformanceCounter2 == null || newInstanceName != m_activeInstanceName)
				{
					m_privilegedTimePerformanceCounter?.Dispose();
					m_privilegedTimePerformanceCounter = null;
					m_privilegedTimePerformanceCounter3?.Dispose();
					m_privilegedTimePerformanceCounter3 = null;
					m_privilegedTimePerformanceCounter4?.Dispose();
					m_privilegedTimePerformanceCounter4 = null;
					m_privilegedTimePerformanceCounter2?.Dispose();
					m_privilegedTimePerformanceCounter2 = null;

					// create counter
	                m_privilegedTimePerformanceCounter2 = new PerformanceCounter(performanceCategoryInstance, HEAP_SIZE_GEN_1, newInstanceName, true);
					m_activeInstanceName = newInstanceName;

					// read initial value
	                m_privilegedTimePerformanceCounter2.NextValue();
					Thread.Sleep(UiHelper.UISleepCheckRate);
				}

				// The result is in megabytes, like the Gen0 reading, so all series share the Usage
				// (MB) axis.
				float result = m_privilegedTimePerformanceCounter2.NextValue()/1024/1024;
				AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###", newInstanceName, result));
				return result;
			}
			catch (Exception ex)
			{
				AdminChecker.WriteMessage(null, ex.ToString());
				return 0;
			}
		}

		// function gets Memory Gen 2 size from perfomance counters
		private double GetHeapGen2Value(Process process)
		{
			// Same scheme again, using the third counter field and the Gen 2 counter name.
			try
			{
				// retrieve instance name
			    string performanceCategoryInstance = ".NET CLR Memory";
				string newInstanceName = GetInstanceName(performanceCategoryInstance, process.Id);

				if (m_privilegedTimePerformanceCounter3 == null || newInstanceName != m_activeInstanceName)
				{
					m_privilegedTimePerformanceCounter?.Dispose();
					m_privilegedTimePerformanceCounter = null;
					m_privilegedTimePerformanceCounter2?.Dispose();
					m_privilegedTimePerformanceCounter2 = null;
					m_privilegedTimePerformanceCounter4?.Dispose();
					m_privilegedTimePerformanceCounter4 = null;
					m_privilegedTimePerformanceCounter3?.Dispose();
					m_privilegedTimePerformanceCounter3 = null;

					// create counter
	                m_privilegedTimePerformanceCounter3 = new PerformanceCounter(performanceCategoryInstance, HEAP_SIZE_GEN_2, newInstanceName, true);

					// read initial value
	                m_privilegedTimePerformanceCounter3.NextValue();
					Thread.Sleep(UiHelper.UISleepCheckRate);
				}

				float result = m_privilegedTimePerformanceCounter3.NextValue()/1024/1024;
				AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###", newInstanceName, result));
				return result;
			}
			catch (Exception ex)
			{
				AdminChecker.WriteMessage(null, ex.ToString());
				return 0;
			}
		}

        	// function gets Large Object heap size from perfomance counters
		private double GetHeapLOHValue(Process process)
		{
			// Same scheme, using the fourth counter field and the large object heap counter name.
			try
			{
				// retrieve instance name
				var performanceCategoryInstance = ".NET CLR Memory";
				var newInstanceName = GetInstanceName(performanceCategoryInstance, process.Id);

				if (m_privilegedTimePerformanceCounter4 == null || newInstanceName != m_activeInstanceName)
				{
					m_privilegedTimePerformanceCounter2?.Dispose();
					m_privilegedTimePerformanceCounter2 = null;
					m_privilegedTimePerformanceCounter3?.Dispose();
					m_privilegedTimePerformanceCounter3 = null;
					m_privilegedTimePerformanceCounter?.Dispose();
					m_privilegedTimePerformanceCounter = null;
					m_privilegedTimePerformanceCounter4?.Dispose();
					m_privilegedTimePerformanceCounter4 = null;

					// create counter
					m_privilegedTimePerformanceCounter4 = new PerformanceCounter(performanceCategoryInstance, LARGE_OBJECT_HEAP_SIZE, newInstanceName, true);
					m_activeInstanceName = newInstanceName;

					// read initial value
					m_privilegedTimePerformanceCounter4.NextValue();
					Thread.Sleep(UiHelper.UISleepCheckRate);
				}

				// var makes result a float here too; it widens to double on return.
				var result = m_privilegedTimePerformanceCounter4.NextValue() / 1024 / 1024;
				AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###", newInstanceName, result));
				return result;
			}
			catch (Exception ex)
			{
				AdminChecker.WriteMessage(null, ex.ToString());
				return 0;
			}
		}
		#endregion

		#region Designer generated code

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

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CpuTimelineControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CpuTimelineControl";
			this.Size = new System.Drawing.Size(752, 569);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
