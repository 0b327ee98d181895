/*
 * Samples performance data for one process into fixed-size in-memory buffers on a background
 * thread, and saves or loads those buffers as text snapshots. Setting TargetProcess resets the
 * buffers and starts a high-priority thread running MonitorLoop, which calls the overridable
 * OnUpdate every UpdateRate milliseconds. Series maps names to sample lists kept parallel to
 * TimeStamps, and CurrentIndex counts the filled slots in both. Reset refills every list with
 * BufferSamples zero entries. GetInstanceName caches the performance counter instance name per
 * category so that OnUpdate overrides need not search for it on every sample.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Text;
namespace ProcessMonitoring
{
	public class PerformanceMonitor : IDisposable
	{
        
        /// <summary>
        /// Reset fills TimeStamps and every series to this many entries, so index slots already
        /// exist before samples are written.
        /// </summary>
        private const int BufferSamples = 350000;

        /// <summary>
        /// Reset clears this; the shown base code never sets it to true.
        /// </summary>
        protected bool Initialized;

		private bool disposed;

		private Thread thread;

		private Process process;

        /// <summary>
        /// Pause sets this and Resume clears it; MonitorLoop does not read it.
        /// </summary>
        protected bool Suspended;

		/// <summary>
		/// Number of filled slots; HasSamples and SaveSnapshot use it as the count of valid
		/// entries.
		/// </summary>
		private int index;

		private List<DateTime> dates;

		private ISessionStateHandler context;

		/// <summary>
		/// One entry per category name, so a lookup for a different pid in the same category
		/// replaces the cached entry.
		/// </summary>
		private readonly Dictionary<string, CachedInstanceName> instanceNames = new Dictionary<string, CachedInstanceName>();

		private Dictionary<string, List<double>> series = new Dictionary<string, List<double>>();

		private readonly Dictionary<string, bool> seriesActive = new Dictionary<string, bool>();

		/// <summary>
		/// Milliseconds MonitorLoop sleeps after each OnUpdate call.
		/// </summary>
		private int updateRate = 100;

		/// <summary>
		/// Milliseconds a cached instance name stays valid in GetInstanceName.
		/// </summary>
		private int instanceNameUpdateRate = 2000;
        
        public PerformanceMonitor(){
            // The list must exist before Reset, because Reset locks it and pads it to BufferSize.
            this.TimeStamps = new List<DateTime>(350000);
            this.Reset();

        }
		private Dictionary<string, bool> Series2Active{
			get{
				return this.seriesActive;
			}
		}
        protected int BufferSize
        {
            get
            {
                return BufferSamples;
            }
        }
        public int CurrentIndex{
			get{
				return this.index;
			}
			set{
				this.index = value;
			}
		}
		public Dictionary<string, List<double>> Series{
			get{
				return this.series;
			}
			set{
				this.series = value;
				// Every key of the new dictionary is marked active; its lists are kept as given
				// and are not padded to BufferSize.
				this.ActivateAllSeries();
			}
		}
		public List<DateTime> TimeStamps {
			get {
				return this.dates;
			}
			set {
				this.dates = value;
			}
		}
		protected void ActivateAllSeries(){
			foreach (string current in this.Series.Keys){
				this.Series2Active[current] = true;
			}
		}
		public bool HasSamples{
			get{
				return this.CurrentIndex > 0;
			}
		}
		public int UpdateRate{
			get{
				return this.updateRate;
			}
			set{
				this.updateRate = value;
			}
		}

		public int InstanceNameUpdateRate{
			get{
				return this.instanceNameUpdateRate;
			}
			set{
				this.instanceNameUpdateRate = value;
			}
		}



		public Process TargetProcess {
			get{
				return this.process;
			}
			set{
				// Assigning the current process again changes nothing, so the running thread and
				// the collected samples are kept.
				if (value == this.process){
					return;
				}
				if (this.process != null){
					this.Reset();
				}
				if (this.thread != null){
					// The field is cleared before the old thread is aborted, and the new process
					// is stored afterwards.
					this.process = null;
					this.thread.Abort();
				}
				this.process = value;
				this.Resume();
				this.thread = new Thread(new ParameterizedThreadStart(this.MonitorLoop)){
					Priority = ThreadPriority.Highest
				};
				// The new thread gets the process as its start argument and uses that reference
				// for its exit check.
				this.thread.Start(this.TargetProcess);
			}
		}
		/// <summary>
		/// Runs on the monitoring thread once per cycle; the base does nothing. MonitorLoop logs
		/// any exception and keeps looping.
		/// </summary>
		protected virtual	void	OnUpdate()

		{}
		public void SaveSnapshot(string filename){
			// Any extension is replaced, so "run.txt" becomes "run.rta".
			filename = Path.ChangeExtension(filename, this.SnapshotExtension);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Time=");
			// The TimeStamps lock is held while each series is locked in turn.
			lock (this.TimeStamps){
				// Only the first CurrentIndex entries are written, so with two samples the first
				// line is "Time=t0 t1 " and the zero padding is left out.
				for (int i = 0; i < this.CurrentIndex; i++){
					DateTime dateTime = this.TimeStamps[i];
					stringBuilder.Append(string.Format(
                        "{0} ", 
                        dateTime.Ticks));
				}
				stringBuilder.AppendLine();
				foreach (string seriesName in this.Series.Keys){
					stringBuilder.Append(seriesName + "=");
					List<double> samples = this.Series[seriesName];
					lock (samples){
						for (int j = 0; j < this.CurrentIndex; j++) {
                            double sample = samples[j];
                            // Invariant culture writes '.' as the decimal separator, which matches
                            // the double.Parse call in LoadSnapshot.
                            stringBuilder.Append(string.Format(
                                CultureInfo.InvariantCulture, 
                                "{0} ", 
                                sample));
						}
					}
                    stringBuilder.AppendLine();
				}
			}
            stringBuilder.Append("CurrentIndex=");
            stringBuilder.AppendLine();
            stringBuilder.Append("END");
            stringBuilder.AppendLine();
			File.WriteAllText(filename, stringBuilder.ToString());
		}
		public bool IsAvailable {
			get {
                return true;
			}
		}
		/// <summary>
		/// Reads the format SaveSnapshot writes and stops at the first empty line. The CurrentIndex
		/// and END lines are skipped. A read or parse error, or a line with no '=', is written to
		/// debug output and ends loading, and the entries read so far stay in place.
		/// </summary>
		public void LoadSnapshot(string filename){
			filename = Path.ChangeExtension(filename, this.SnapshotExtension);
			this.Pause();
			this.CurrentIndex = 0;
			try {
				using (StreamReader streamReader = new StreamReader(filename)) {
				string line;
				while ((line = streamReader.ReadLine()) != null) { 
					if (string.IsNullOrEmpty(line)) {
						break;
					}
					string[] parts = line.Split(new char[]{'='});
					string name = parts[0];
					string valueText = parts[1];
					string[] valueTexts = valueText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (name == "Time") {
						lock (this.TimeStamps) {
							this.TimeStamps.Clear();
							string[] tickTexts = valueTexts;
							for (int i = 0; i < tickTexts.Length; i++){
								string s = tickTexts[i];
								long ticks = long.Parse(s);
								DateTime item = new DateTime(ticks);
								this.TimeStamps.Add(item);
								// Zero ticks are the padding Reset writes, so they are not
								// counted. For example, "Time=5 7 0" adds three time stamps and
								// sets CurrentIndex to 2.
								if (ticks != 0L) {
									this.CurrentIndex++;
								}
							}
						}
					} else if (!(name == "CurrentIndex")) {
						if (!(name == "END")) {
							// Each series line replaces its dictionary entry with a new list that
							// is only as long as the file's values and is not padded to
							// BufferSize.
							List<double> seriesValues = this.Series[name] = new List<double>();
						    seriesValues.Clear();
                            for (int i = 0; i < valueTexts.Length; i++) { 
                                string sampleText = valueTexts[i];
								double sample = double.Parse(sampleText, CultureInfo.InvariantCulture);
								seriesValues.Add(sample);
							}
						}
					}
				}
				}
			}
			catch(Exception e) {
				Debug.WriteLine( e.ToString());
				}
			this.Pause();
		}





		private string SnapshotExtension{
			get{
				return "rta";
			}
		}

		public ISessionStateHandler Context{
			get{
				return this.context;
			}
			set{
				this.context = value;
			}
		}
		/// <summary>
		/// Clears the instance-name cache, pads TimeStamps and every series to BufferSize zeros,
		/// and sets CurrentIndex to 0. Errors are only logged, and the monitor always ends up
		/// resumed, even if it was paused before.
		/// </summary>
		public virtual void Reset(){
			this.Initialized = false;
			this.instanceNames.Clear();
			this.Pause();
			try {
				lock (TimeStamps) {
					this.TimeStamps.Clear();
					for (int i = 0; i < this.BufferSize; i++) {
						this.TimeStamps.Add(new DateTime(0L));
					}
				}

				foreach (string seriesName in this.Series.Keys){
					List<double> samples = this.Series[seriesName];
					lock (samples){
						samples.Clear();
						for (int j = 0; j < this.BufferSize; j++){
							samples.Add(0.0);
						}
					}
				}
			}
			catch (Exception e){
                Debug.WriteLine( e.ToString());
			}
			try{
				this.CurrentIndex = 0;
			}
            catch{
            }
			this.Resume();
		}
		public void Pause(){
			this.Suspended = true;
		}

		public void Resume(){
			this.Suspended = false;
		}

		/// <summary>
		/// The cached name is returned only for the same pid while it is younger than
		/// InstanceNameUpdateRate. With 2000 ms, a lookup at t=0 serves a call at t=1500, but a
		/// call at t=2500 searches again. If FindInstanceName throws, the exception propagates and
		/// nothing is cached.
		/// </summary>
		protected string GetInstanceName(string categoryName, int pid ) {
			CachedInstanceName cachedInstanceName = null;
			if (this.instanceNames.TryGetValue(categoryName, out cachedInstanceName)){
                if (cachedInstanceName.ProcessId == pid)
				{
					if ((DateTime.Now - cachedInstanceName.LastUpdated).TotalMilliseconds < this.InstanceNameUpdateRate) {
						return cachedInstanceName.InstanceName;
					}
				}
			}
            cachedInstanceName = new CachedInstanceName();
            string text = FindInstanceName(categoryName, pid);
            cachedInstanceName.ProcessId = pid;
            cachedInstanceName.InstanceName = text;
            cachedInstanceName.LastUpdated = DateTime.Now;
            this.instanceNames[categoryName] = cachedInstanceName;
            return text;
		}

		/// <summary>
		/// Takes each instance whose lowercased name starts with the lowercased process name, for
		/// example "app" and "app#1", and reads its process-id counter. It returns the first
		/// instance whose counter equals pid, so several running copies of the same executable are
		/// told apart. If no instance matches, it throws ArgumentException.
		/// </summary>
		public static string FindInstanceName(string categoryname, int pid) {
			string category = categoryname;
			Process processById = Process.GetProcessById(pid);
			string processName = processById.ProcessName.ToLower();
			PerformanceCounterCategory performanceCounterCategory = new PerformanceCounterCategory(category);
			foreach (string instanceName in performanceCounterCategory.GetInstanceNames()){
				string lowerInstanceName = instanceName.ToLower();
				if (!lowerInstanceName.StartsWith(processName) && !processName.Equals(lowerInstanceName)){
					continue;
				}
				try{
					string idCounterName = "Id Process";
					// The process category uses the counter name "Id Process"; every other
					// category uses "ID Process".
					if (category.ToLower() != "process"){
						idCounterName = "ID Process";
					}
					using (PerformanceCounter performanceCounter = new PerformanceCounter(performanceCounterCategory.CategoryName, idCounterName, instanceName)){
						if ((int)performanceCounter.RawValue == pid){
							return instanceName;
						}
					}
				}
				catch (InvalidOperationException){
					continue;
				}
			}
			throw new ArgumentException(string.Format("Could not find instance name for process with pid {0}", pid), "pid");
		}
		/// <summary>
		/// Only sets the flag; MonitorLoop checks it before each cycle, so the thread can finish
		/// its current sleep first.
		/// </summary>
		public void Dispose(){
			this.disposed = true;
		}
		/// <summary>
		/// Loops while the process it was started with is non-null and has not exited and the
		/// monitor is not disposed. A ThreadAbortException ends the loop; other exceptions are
		/// logged and the loop goes on.
		/// </summary>
		private void MonitorLoop( object o) {
			Process d = o as Process;
			while ( d != null && !d.HasExited && !this.disposed) {
				try{
					OnUpdate();
					System.Threading.Thread.Sleep(this.UpdateRate);
				}
				catch(System.Threading.ThreadAbortException){
					return;
				}
				catch(Exception e) {
					Debug.WriteLine( e.ToString());
				}
			}

		}
        private class CachedInstanceName { 
            public DateTime LastUpdated;
            public int ProcessId;
            public string InstanceName;
        }
    }
}
