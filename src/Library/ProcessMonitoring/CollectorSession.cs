/*
 * Manages tracing for one target process. The constructor takes a unique session id from a static
 * counter. Attach then binds a collector, opens the process and records its version and owner. It
 * can also check that the owner may write to the run folder, and it takes start and current
 * performance snapshots. StartSession reads the Collector and Process that Attach assigns: it
 * picks an attacher, writes file settings and the serialized configuration into shared memory, and
 * for a launched process sends the memory name, session id and platform id over a pipe. The start
 * snapshot object doubles as the lock between Attach and CurrentPerformance.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace ProcessMonitoring
{
	public partial class CollectorSession : ISessionStateHandler, ICollectorHost
	{
		private const int MaxPendingEvents = 200;
		private const int PollIntervalMs = 5000;
		const string RemotingServerName = "STP_DataProviderRemotingServer";
		#region static properties
		/// <summary>
		/// Created lazily by SharedTracer and shared by every session in the process.
		/// </summary>
		private static Pelreza.SystemBase.Tracer sharedTracer = null;
		/// <summary>
		/// Holds the last value returned by ReadTimestamp.
		/// </summary>
		private static long lastRdtscTicks = 0;
		#endregion

		#region private memebers
		private readonly TraceConnector.TargetInfo target;
		private readonly TraceConnector.OutputSettings outputSettings;

		private readonly Thread traceThread;

		private string cachedInstanceName;
		private int attemptCount;
		private Pelreza.Common.DataProvider.IDataProviderService dataProviderService;
		private bool isAttached;
		private string processVersion;

		private Dictionary<string, string> sessionEnvironment = null;

		private SpeedTraceDataWrapper.SharedMemoryAccessEx sharedMemory = null;

		private string processOwner;
		private Pelreza.SpeedTrace.Tracing.UserMarks userMarks = null;
		private bool isActivated;
		private long lastSampleTicks;

		private List<CollectorSession> friends;
		private TraceConnector connector;

		private NotifyIcon trayIcon = null;
		private Process process = null;
		private PerformanceSnapshot performanceInfoStart = null;
		private PerformanceSnapshot performanceInfoCurrent = null;

		/// <summary>
		/// Static backing delegates for the TraceStarted and TraceStopped events, so a subscriber
		/// is registered for all sessions at once, not per instance.
		/// </summary>
		private static TraceStartedHandler startedHandlers = null;
		private static TraceStoppedHandler sharedState = null;

		private double cpuUsageStart;
		private double cpuUsageEnd;
		private long sessionTicks;
		private Pelreza.SpeedTrace.TraceAgent.Collector collector;
		private ChannelDefinitions.MessageChannel sessionState;
		private readonly long sequenceId;
		private DateTime lastAccess;
		private Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT configuration;
		private int pollCount;
		private string outputFileTemplate;
		private const int ModeNone = 0;
		private const int ModeTrace = 2;
		private bool isDisposed;
		private EventHandler sessionChanged;
		private int activeCount;
		private string baseFileName;
		private static long lastCollectTicks;
		private TraceStatus traceStatus;
		private TraceStatus pendingStatus;
		private TraceHooks hooks;
		private PerformanceMonitor attacher;
		private int retryTimeout;
		private bool isLogging;

		Action<ContextMenuStrip> contextMenuBuilder;
		#endregion

		[DllImport("advapi32.dll", SetLastError = true)]
		public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern bool CloseHandle(IntPtr handle);

		[DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public extern static bool DuplicateToken(IntPtr ExistingTokenHandle, int ImpersonationLevel, ref IntPtr DuplicateTokenHandle);

		[DllImport("ntdll.dll", SetLastError = false)]
		private static extern IntPtr NtResumeProcess(IntPtr processHandle);

		private readonly List<Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider> dataProviders = new List<Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider>();
		private readonly object syncObject = new object();

		private readonly Dictionary<string,PerformanceCounter> counterCache = new Dictionary<string,PerformanceCounter>();
		private DateTime creationTime = DateTime.Now;
		private TraceStatistics statistics = new TraceStatistics();
		private DateTime lastCheckTime = DateTime.Now;
		private DateTime attachStart = DateTime.MinValue;
		private DateTime stopTime = DateTime.MinValue;
		private DateTime detachTime = DateTime.MinValue;
		private string defaultSessionName = "Application is using more";
		private readonly Dictionary<int,double> cpuHistory = new Dictionary<int,double>();

		/// <summary>
		/// An empty start snapshot is created here so CurrentPerformance and Attach always have a
		/// non-null object to lock on, even before Attach runs.
		/// </summary>
		public CollectorSession(TraceConnector.TargetInfo target, TraceConnector.OutputSettings outputSettings)
		{
			this.target = target;
			this.outputSettings = outputSettings;
			ActivateTime = DateTime.Now;

			PerformanceInfoStart = new PerformanceSnapshot();

			// Interlocked keeps ids unique when sessions are built on several threads; because the
			// counter starts at 1, the first session gets id 2.
			SessionId = Interlocked.Increment(ref sessionIdCounter);
			sequenceId = SessionId;
		}

		#region static functions
		private static long sessionIdCounter = 1;
		private static SyncRoot syncLock = new SyncRoot();
		/// <summary>
		/// Masking the sign bit keeps the hash non-negative, e.g. an id whose low 32 bits are
		/// 0x80000005 gives 5, and hashing by SessionId matches Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)SessionId&0x7FFFFFFF;
		}

		public override bool Equals(object obj)
		{
			var other = obj as CollectorSession;
			return other != null && this.SessionId == other.SessionId;
		}

		public List<CollectorSession> Friends
		{
			get { return friends; }
			set { friends = value; }
		}

		public TraceConnector Connector
		{
			get
			{
				return connector;
			}
			set
			{
				connector = value;
			}
		}
		#endregion

		public ContextMenuStrip ContextMenu
		{
			// Getter yields null when no tray icon is set, while the setter needs TrayIcon
			// assigned first or it throws.
			get { return TrayIcon?.ContextMenuStrip; }
			set { TrayIcon.ContextMenuStrip = value; }
		}

		public NotifyIcon TrayIcon
		{
			get { return trayIcon; }
			set { trayIcon = value; }
		}

		public Process Process
		{
			get { return process; }
			set { process = value; }
		}

		/// <summary>
		/// Gets or sets the performance snapshot taken when the session attached
		/// </summary>
		public PerformanceSnapshot PerformanceInfoStart
		{
			get { return performanceInfoStart; }
			set { performanceInfoStart = value; }
		}

		/// <summary>
		/// Gets or sets the latest performance snapshot of the process
		/// </summary>
		public PerformanceSnapshot PerformanceInfo
		{
			get { return performanceInfoCurrent; }
			set { performanceInfoCurrent = value; }
		}

		public string TestSessionName
		{
			get
			{
				// Reads only the first target computer and its first process; returns null when no
				// test automation settings exist.
				var testAutomation = Project.TargetComputer[0].TargetProcess[0].Advanced.TestAutomation;
				return testAutomation?.SessionName;
			}
		}

		/// <summary>
		/// Gets the platform ID.
		/// </summary>
		/// <value>The platform ID.</value>
		public string PlatformId { 
			get
			{
				return (Collector.PlatformID).ToString();
			}
		}

		/// <summary>
		/// Gets the current performance relative to the start snapshot
		/// </summary>
		public PerformanceSnapshot CurrentPerformance
		{
			get
			{
				// Before any snapshot of the process exists, callers get a fresh empty snapshot,
				// not null.
				if (PerformanceInfo == null)
					return new PerformanceSnapshot(); 
				
				// The stored current snapshot is converted to MB and has the start values
				// subtracted in place, so the returned object is the same instance held in
				// PerformanceInfo, not a copy.
				PerformanceInfo.UpdateValuesInMB();
				lock(PerformanceInfoStart)
					PerformanceInfo.SubtractFrom(PerformanceInfoStart);
				
				return PerformanceInfo;
			}
		}

		#region public static properties

		public static Pelreza.SystemBase.Tracer SharedTracer
		{
			get
			{
				// The field is read once into a local; the tracer is built on first access with
				// its root set to the TraceFiles folder under the data root.
				var tracer = sharedTracer;
				if(tracer == null)
				{
					tracer = new Pelreza.SystemBase.Tracer(ResourceStrings.GetString(2402));
					tracer.Root = Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.DataRoot,@"TraceFiles");
					sharedTracer = tracer;
				}
				return tracer;
			}
		}
		#endregion

		#region public events
		public static event TraceStartedHandler TraceStarted
		{
			add { startedHandlers += value; }
			remove { startedHandlers -= value; }
		}
		public static event TraceStoppedHandler TraceStopped
		{
			add { sharedState += value; }
			remove { sharedState -= value; }
		}
		#endregion

		#region public static functions
		public static long ReadTimestamp()
		{
			ulong tick = SpeedTraceDataWrapper.Utilities.RDTSC();
			// Keeps the low 60 bits so the value always fits a positive long and Convert.ToInt64
			// cannot overflow; for example 0xF000000000000001 becomes 1.
			tick = (tick & 0xfffffffffffffff); // removing the higher bits

			long timestamp = System.Convert.ToInt64(tick);
			lastRdtscTicks = timestamp;
			return timestamp;
		}
		#endregion

		internal bool Attach(Pelreza.SpeedTrace.TraceAgent.Collector collector)
		{
			Collector = collector;
			AttachTime = DateTime.Now;
			try
			{
				// Any exception in this block is swallowed, so Attach goes on with whatever was
				// set before the failure; only a failed permission check makes it return false.
				Process = Process.GetProcessById((int)Collector.ProcessId);

				processVersion = Process.MainModule.FileVersionInfo.ProductVersion;

				processOwner = GetProcessOwner(Process);
				var runFolder = TraceConnector.GetTestSessionName(Project);
				// The write-access check runs as the process owner against the test session folder
				// unless the target process configuration sets SkipInitialPermissionCheck.
				if (Project.TargetComputer[0].TargetProcess[0].SkipInitialPermissionCheck == false)
				{
					var systemSecurityIsSufficient = CheckPermissions(Process, runFolder);
					if (systemSecurityIsSufficient == false) { return false; }
				}
				sessionEnvironment = SessionHelper.GetSessionEnvironment(Process.SessionId);
			}
			catch
			{
				
			}

			// Locks the existing start snapshot while replacing it, so CurrentPerformance never
			// subtracts from a half-built one; if building fails, the previous snapshot stays.
			lock (PerformanceInfoStart)
			{
				try
				{
					PerformanceInfoStart = new PerformanceSnapshot(Process);
					PerformanceInfoStart.UpdateValuesInMB();
				}
				catch (Exception)
				{
				}
			}
			try
			{
				PerformanceInfo = new PerformanceSnapshot(Process);
				PerformanceInfo.UpdateValuesInMB();
			}
			catch (Exception)
			{
			}

			// Reached even when opening the process or taking snapshots failed.
			return true;
		}

		/// <summary>
		/// Gets the security context.
		/// </summary>
		/// <param name="process">The process.</param>
		/// <returns></returns>
		public static WindowsIdentity GetProcessIdentity(Process process)
		{
			var processHandle = new IntPtr(0);

			// Falls back to the caller's own identity whenever no other token can be obtained.
			var result = WindowsIdentity.GetCurrent();

			string userName = Environment.GetEnvironmentVariable("_sto_username_");
			string domainName = Environment.GetEnvironmentVariable("_sto_domainname_");
			string userPassword = Environment.GetEnvironmentVariable("_sto_userpassword_");
			string logonType = Environment.GetEnvironmentVariable("_sto_logontype_");
			// The ToLower comparison accepts "local" in any letter case.
			if (logonType != null && (logonType == "LOCAL" || logonType.ToLower() == "local"))
			{
				if (processHandle == IntPtr.Zero)
				{
					// Logon type 2 is an interactive logon and provider 0 is the default provider;
					// the credentials come from the environment variables read above.
					bool returnValue = LogonUser(domainName, userName, userPassword, 2, 0, ref processHandle);

					if (returnValue == false)
					{
						// If the logon fails, the target process's own token is used instead.
						var thisprocesshandle = TokenHelper.OpenProcessToken2(process);

						if (thisprocesshandle == IntPtr.Zero)
						{
							return result;
						}
						else
							result = new WindowsIdentity(thisprocesshandle);
					}
				}

				if (processHandle != IntPtr.Zero)
				{
					result = new WindowsIdentity(processHandle);
				}
			}
			else
			{
				// Without a LOCAL logon type, the identity always comes from the target process
				// token, or stays the caller's if that token cannot be opened.
				var thisprocesshandle = TokenHelper.OpenProcessToken2(process);
				if (thisprocesshandle == IntPtr.Zero)
				{
					return result;
				}
				else
					result = new WindowsIdentity(thisprocesshandle);
			}
			return result;
		}
		#region private   functions
		private bool CheckPermissions(Process process, string path)
		{
			// Captured before impersonating so the caller's identity can be restored in the
			// finally block.
			var identity = WindowsIdentity.GetCurrent();
			var processIdentity = GetProcessIdentity(process);

			try
			{
				// The test write runs under the target process identity, so the result reflects
				// that account's access to the folder, not the caller's.
				processIdentity.Impersonate();
				try
				{
					VerifyWriteAccess(path);
				}
				catch (UnauthorizedAccessException ex)
				{
					var msg = $"{processIdentity.Name} does not have permission to write to folder: \"{path}\".\r\nDetails: {ex.Message}";

					LogError(msg);
					return false;
				}
				catch (System.Security.SecurityException)
				{
					var msg = $"{processIdentity.Name} does not have permission to write to folder: \"{path}";

					LogError(msg);
					return false;
				}
				return true;
			}
			catch
			{
				// Any failure other than an access denial, including a failed impersonation, is
				// treated as sufficient permission so attaching proceeds.
				return true;

			}
			finally
			{
				try
				{
					// Impersonating the saved identity switches the thread back to the caller
					// after the check.
					if (identity != null)
					{
						var context = identity.Impersonate();
					}
				}
				catch
				{
				}
			}
		}
		#endregion

		public static void VerifyWriteAccess(string path)
		{
			// The current tick count makes the probe file name unlikely to collide with an
			// existing file; the file is created, closed and deleted, and lack of access surfaces
			// as UnauthorizedAccessException.
			string fileName = Path.Combine(path, DateTime.Now.Ticks.ToString());
			StreamWriter sw = File.CreateText(fileName);
			sw.Close();
			File.Delete(fileName);
		}

		/// <summary>
		/// Gets the user name of the process owner.
		/// </summary>
		/// <param name="process">The process.</param>
		/// <returns></returns>
		public static string GetProcessOwner(System.Diagnostics.Process process)
		{
			try
			{
				string query = $"SELECT * FROM Win32_Process WHERE ProcessID = {process.Id}";
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
				ManagementObjectCollection mos = searcher.Get();
				foreach (ManagementBaseObject result in mos)
				{
					ManagementObject mo = result as ManagementObject;
					if (mo != null)
					{
						var ownerArgs = new string[] { string.Empty };
						// WMI's GetOwner fills the first array element with the user name and
						// returns 0 on success; a nonzero result moves on to the next match, and
						// no match or any error yields null.
						var returnVal = Convert.ToInt32(mo.InvokeMethod("GetOwner", ownerArgs));
						if (returnVal == 0)
							return ownerArgs[0];
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public bool StartSession(bool launchProcess, ref Snapshot snapshot)
		{
			traceStatus = CreateStatus();
			uint processSessionId;
			string platformId;
			// Prepares shared memory from the snapshot and returns the process session id and
			// platform id used in the pipe message below.
			PrepareSharedMemory(snapshot, out processSessionId, out platformId);

			var targetProcess = Configuration.Project.TargetComputer[0].TargetProcess[0];
			// When the target is neither native nor managed, the attacher field keeps its previous
			// value.
			if (IsNativeTarget(targetProcess))
			{
				attacher = new NativeTraceAttacher(Process) { Context = this };
			}
			else if (IsManagedTarget(targetProcess))
			{
				attacher = new ProcessMemoryMonitor(Process) { Context = this };
			}

			// The startup worker runs on its own thread with a 64 KB stack and is started before
			// the configuration is written.
			int stackSize = 65536;
			Thread startUpThread = null;
			if (launchProcess)
			{
				startUpThread = new Thread(new ThreadStart(TraceWorker), stackSize) { Name = "Startup" };
				startUpThread.Start();
				Trace.WriteLine(string.Format(ResourceStrings.GetString(2841), Collector.ProcessName, Collector.ProcessId));
			}

			sharedMemory.SetSaveToDiskFileNamePattern(SaveToDiskFileNamePattern);
			var ok = sharedMemory.SetBaseFileName(BaseFileName);
			var configString = Configuration.SerializeConfiguration();
			if (!sharedMemory.WriteTraceConfig(configString))
			{
				Trace.WriteLine("Unable to write trace config");
				// A failed configuration write stops the startup worker before throwing.
				startUpThread?.Abort();
				throw new Exception("Unable to write trace config into the shared memory, rebooting might be needed to resolve this issue (usually this issue happens after the user forcefully killthe a SpeedTrace process)");
			}

			// For example, memory name M, session 1 and platform X give "&M&1&X&".
			var memoryMessage = string.Format("&{0}&{1}&{2}&", Collector.SharedMemoryName, processSessionId, platformId);
			// When attaching to a running process, the method ends once shared memory is
			// configured, without opening the pipe.
			if (!launchProcess)
			{
				return true;
			}

			var processConfiguration = Project.TargetComputer[0].TargetProcess[0];
			try
			{
				// Target configuration failures are only logged and do not stop the session.
				ConfigureTarget(processConfiguration);
			}
			catch (Exception)
			{
				Trace.WriteLine(ResourceStrings.GetString(3043));
			}

			try
			{
				// Any pipe failure is rethrown as a general exception that asks for the service to
				// be running.
				Collector.ClientConnection = new PipeClientConnection(Collector.PipeName);
				Collector.ClientConnection.Open();
				Collector.ClientConnection.SendStr(memoryMessage);
			}
			catch
			{
				Trace.WriteLine("Unable to connect with service");
				throw new Exception("This issue happens when SpeedTrace Service is not able to run on this Windows session, please make sure the service is installed and running and retry this configuration again");
			}

			// Returns false when the connector is disabled, even though the message has already
			// been sent.
			if (TraceConnector.IsDisabled)
			{
				return false;
			}
			return true;
		}
	}
}
