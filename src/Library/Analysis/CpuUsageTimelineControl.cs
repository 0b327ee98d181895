/*
 * Samples a process's CPU use into two chart series whose values are numbers of cores in use. Each
 * CollectSample call first shifts the fixed-size buffer when it is full. It then handles each
 * series key by its position: it reads a cumulative CPU-time counter for the attached process,
 * turns the change since the previous sample into cores over the UpdateRate interval, and writes
 * the result at CurrentIndex beside a timestamp. The previous readings stay in fields between
 * calls. SetLegendVisible zeroes them and disposes the counters, so the next sample starts from a
 * new baseline.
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
	internal sealed class CpuUsageTimelineControl : RealTimeChartControl
	{
		private IContainer components = null;

		#region Private members
		DateTime m_currentTime;
		/// <summary>
		/// Previous cumulative readings kept between samples: the two m_processor fields hold the
		/// last Context readings, and m_privilegedTime and m_userTime hold the last counter
		/// readings in seconds. A zero in either of the last two means there is no baseline yet.
		/// </summary>
		private double m_processorUsage = 0, m_processorUserUsage = 0, m_privilegedTime = 0, m_userTime = 0;
		private PerformanceCounter m_userPerformanceCounter = null, m_privilegedTimePerformanceCounter = null;
		/// <summary>
		/// The instance name the current counters were opened for. When GetInstanceName returns a
		/// different name, the next read opens a new counter.
		/// </summary>
		private string m_activeInstanceName;
		private readonly string PRIVILEGED_TIME, USER_TIME;
		#endregion

		#region Constructors
		public CpuUsageTimelineControl()
		{
            // Drops the sub-second part, so 12:00:05.730 becomes 12:00:05.000. CollectSample later
            // overwrites this with the exact time.
            m_currentTime = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
			InitializeComponent();

			System.Collections.Specialized.NameValueCollection appSettings = System.Configuration.ConfigurationManager.AppSettings;
            // Missing settings fall back to 100 and 2000. A value that is not an integer makes
            // int.Parse throw, so the control cannot be constructed.
            string updateRate = appSettings["InstanceNameUpdateRate"] ?? "100";
            InstanceNameUpdateRate = int.Parse(updateRate);
            UpdateRate = int.Parse(appSettings["CounterUpdateRate"] ?? "2000");

			// Initialize custom palettes
			SeriesData["User Time"] = new System.Collections.Generic.List<double>();
			SeriesData["Kernel Time"] = new List<double>();
			// Alpha 0 makes both series colors fully transparent.
			Series2Color["User Time"] = Color.FromArgb(0, Color.LightBlue);
			Series2Color["Kernel Time"] = Color.FromArgb(0, Color.NavajoWhite);

			RefreshSeriesRows();

			YAxisTitle = "# of used cores";
			this.Dock = DockStyle.Fill;

			SetLegendVisible(false);
            // The axis top equals the core count, which is the same cap CollectSample applies to
            // every value.
            YAxisMaximum = Environment.ProcessorCount;

            PRIVILEGED_TIME = AdminChecker.Translate("% Privileged Time");
            USER_TIME = AdminChecker.Translate("% User Time");
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion
	
		#region Public members/implementation

		public override void SetLegendVisible(bool visible)
		{
			// Zeroing the baselines makes the first sample after this call plot 0, because a rate
			// needs an earlier reading to subtract.
			m_processorUsage = 0;
			m_processorUserUsage = 0;
			m_userTime = 0;
			m_privilegedTime = 0;
			YAxisMaximum = Environment.ProcessorCount;

            // run the base implementation on the ui thread
            var callback = new Action(() => base.SetLegendVisible(visible));
			UiHelper.InvokeSynchronously(this, callback);
			
            // Disposing and nulling the counters forces the next read to open new ones.
            m_userPerformanceCounter?.Dispose();
            m_userPerformanceCounter = null;

            m_privilegedTimePerformanceCounter?.Dispose();
            m_privilegedTimePerformanceCounter = null;

			m_processorUsage = 0;
			m_processorUserUsage = 0;
		}

		protected override void CollectSample()
		{
			// Returns during batch updates or after the process exits, so nothing is written and
			// CurrentIndex does not move.
			if (isBatchUpdating || AttachedProcess.HasExited)
				return;

            Process process = AttachedProcess;

            // check count
			m_currentTime = DateTime.Now;
			// When the buffer is full, the newest part is shifted to the front and writing resumes
			// near 95% of LENGTH. For example, LENGTH 100 gives CurrentIndex 94, and
			// entries 6..99 move to 0..93.
			if (CurrentIndex >= TimeStamps.Count)
			{
                // The shift reads up to index LENGTH - 1, so TimeStamps and every series list must
                // hold at least LENGTH entries.
                CurrentIndex = LENGTH * 95 / 100 - 1;
                // set data for start from beginning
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

			// The key's position in the enumeration, not its name, picks the reading: the first
			// key gets case 1, the second gets case 2, and any further key gets 0.
			foreach (string series in SeriesData.Keys)
			{
				counter++;
				double value = 0;
				double currentProcessorUsage = 0;
				double currentCpuPriviledgeTime = 0;

				switch (counter)
				{
					case 1:
						currentCpuPriviledgeTime = Context.ProcessorTime();
						// The change in the Context reading since the last sample, divided by
						// UpdateRate and clamped at 0 below. This amount is subtracted from the
						// counter-based rate.
						currentProcessorUsage = (currentCpuPriviledgeTime - m_processorUsage)/UpdateRate;

                        if (currentProcessorUsage < 0)
                            currentProcessorUsage = 0;

						double currentPriviledge = GetProcessorValue(process);
						// Counter seconds gained divided by interval seconds gives cores in use.
						// For example, a gain of 3 s with UpdateRate 2000 gives 3 / 2 = 1.5 cores.
						double actualPriviledge = (currentPriviledge - m_privilegedTime)/((double) UpdateRate/1000);

						// The first reading only records a baseline. Math.Max keeps the result
						// from going negative.
						if (m_privilegedTime > 0)
							value = Math.Max(0, actualPriviledge - currentProcessorUsage);

						m_privilegedTime = currentPriviledge;
						m_processorUsage = currentCpuPriviledgeTime;
						break;

					case 2:
						currentCpuPriviledgeTime = Context.ProcessorUserTime();
						currentProcessorUsage = (currentCpuPriviledgeTime - m_processorUserUsage)/UpdateRate;

                        if (currentProcessorUsage < 0)
                            currentProcessorUsage = 0;

						double currentUser = GetProcessorUserValue(process);
						double actualUser = (currentUser - m_userTime)/((double) UpdateRate/1000);

						// Same baseline rule as case 1: a zero m_userTime means this reading only
						// sets the baseline.
						if (m_userTime > 0)
							value = Math.Max(0, actualUser - currentProcessorUsage);
							
						m_userTime = currentUser;

						m_processorUserUsage = currentCpuPriviledgeTime;
						break;
				}

                // Capped at the core count, so 11.2 on an 8-core machine plots as 8.
                value = Math.Min(Environment.ProcessorCount, value);
                if (value != 0)
                    isYAxisLimitDisabled = true;
				List<double> values = SeriesData[series];
				lock (values)
				{
					// The bound check and lock keep the write inside the list and stop it from
					// overlapping other code that locks the same list.
					if (CurrentIndex < values.Count)
						values[CurrentIndex] = value;
				}
			}

			lock (TimeStamps)
			{
				TimeStamps[CurrentIndex] = m_currentTime;
			}
			// Advances only after the loop over the series and the timestamp write, so all lists
			// share one index per sample.
			++CurrentIndex;
		}

		// function gets CPU time used from perfomance counters
		private double GetProcessorValue(Process process)
		{
			try
			{
				// retrieve instance name
				string performanceCategory = "Process";
				string newInstanceName = GetInstanceName(performanceCategory, process.Id);

				// An existing counter is reused only when the instance name is unchanged;
				// otherwise a new counter is opened below.
				if (m_privilegedTimePerformanceCounter != null && newInstanceName == m_activeInstanceName)
				{
					// The raw value is taken as 100-nanosecond ticks, so dividing by 10,000,000
					// gives seconds; for example, 25,000,000 becomes 2.5 s.
					double processusage = m_privilegedTimePerformanceCounter.RawValue/10000000.0;
					AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###",
					                                                                     newInstanceName,
					                                                                     processusage));
					return processusage;
				}

				m_privilegedTimePerformanceCounter = null;
				m_userPerformanceCounter = null;

				// get CPU time
				m_privilegedTimePerformanceCounter = new PerformanceCounter(performanceCategory, TranslatedUserTime, newInstanceName, true);
				m_activeInstanceName = newInstanceName;

				// read initial value
				m_privilegedTimePerformanceCounter.NextValue(); // this value is 0
				Thread.Sleep(UiHelper.UISleepCheckRate);

				return m_privilegedTimePerformanceCounter.RawValue/10000000.0;
			}
			catch (Exception ex)
			{
				// A failure returns 0. Stored as the baseline, that 0 also makes the next sample
				// plot 0.
				AdminChecker.WriteMessage(null, ex.ToString());
				return 0;
			}
		}

		public string TranslatedPrivilegedTime
		{
			get { return PRIVILEGED_TIME; }
		}

		public string TranslatedUserTime
		{
			get { return USER_TIME; }
		}

		// function gets CPU time used from perfomance counters
		private double GetProcessorUserValue(Process process)
		{
			// Follows the same reuse-or-open scheme as GetProcessorValue and shares
			// m_activeInstanceName with it.
			try
			{
				// retrieve instance name
				string performanceCategory = "Process";
				string newInstanceName = GetInstanceName(performanceCategory, process.Id);

				if (m_userPerformanceCounter != null && newInstanceName == m_activeInstanceName)
				{
					double processusage = m_userPerformanceCounter.RawValue/10000000.0;
					AdminChecker.WriteMessage(Process.GetCurrentProcess(), String.Format("#### PC: {0} {1} ###",
					                                                                     newInstanceName,
					                                                                     processusage));
					return processusage;
				}

			
				// get CPU time
			    m_privilegedTimePerformanceCounter = null;
                m_userPerformanceCounter = null;

				m_userPerformanceCounter = new PerformanceCounter(performanceCategory, TranslatedPrivilegedTime, newInstanceName, true);
				m_activeInstanceName = newInstanceName;

				// read initial value
				m_userPerformanceCounter.NextValue(); // this value is 0
				// The calling thread blocks here as well, so opening a counter delays
				// CollectSample.
				Thread.Sleep(UiHelper.UISleepCheckRate);

				return m_userPerformanceCounter.RawValue/10000000.0;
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
