/*
 * Starts, samples and stops data collection for one target process inside a collector session.
 * ConfigureTarget creates the user-mark sink when at least one performance counter is enabled,
 * queues a single pass of counter sampling, and then starts each user-mark data provider in turn.
 * A provider runs either in-process from the TraceHooks cache or through a remoting service hosted
 * by a helper executable. PrepareSharedMemory sizes, allocates and publishes the shared trace
 * buffer, and TryConnectClient checks the collector's pipe. StopTracing shuts these parts down in
 * parallel on the thread pool and waits for them through a shared counter.
 */
namespace ProcessMonitoring
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Threading;
  using System.Windows.Forms;
  using Pelreza.Common.DataProvider;
  using Pelreza.SpeedTrace.Migration;
  using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
  using Pelreza.WinFramework.DataProvider.WMIQueries;

  public partial class CollectorSession : ISessionStateHandler, ICollectorHost
  {
    /// <summary>
    /// Order matters here: userMarks must exist before sampling, because SampleCounter writes its
    /// measurements into it. The method returns early when no user-mark providers are configured,
    /// so counters can run without any providers.
    /// </summary>
    private void ConfigureTarget(ProjectTargetComputerTargetProcess targetProcess)
    {
      int processId = (int)Collector.ProcessId;
      Trace.WriteLine(String.Format("StartTracingUMTracePoints({0} - {1}", Collector.ProcessName, Collector.ProcessId));
      // userMarks is only created inside this branch, so a target with no enabled counter never
      // gets a user-mark sink, even when it has user-mark providers.
      if (HasEnabledPerformanceCounters(targetProcess.PerformanceCounter))
      {
        this.userMarks = new Pelreza.SpeedTrace.Tracing.UserMarks(processId, null, 16);

        // With immediate arming, tracing starts now; otherwise the UserMarks object exists but has
        // not been started.
        if (targetProcess.Trigger.Start.Arming.Immediate)
        {
          this.userMarks.StartTracing();
        }

        Trace.WriteLine(String.Format("Process({0} - {1}): UM start Perf Counter", Collector.ProcessName, Collector.ProcessId));
        this.StartPerformanceCounters(targetProcess.PerformanceCounter);
      }

      Trace.WriteLine(String.Format("StartTracingUMTracePoints({0} - {1}): HasEnabledDataProviderDefined", Collector.ProcessName, Collector.ProcessId));
      if (!this.HasEnabledUserMarks(targetProcess.UserMarksDataProvider))
      {
        return;
      }

      Trace.WriteLine(String.Format("StartTracingUMTracePoints({0} - {1}): StartExternalDataProvider", Collector.ProcessName, Collector.ProcessId));
      this.StartUserMarkProviders(processId, targetProcess);
    }

    /// <summary>
    /// Starts the enabled providers one at a time, in list order, because the wait loop at the end
    /// of each iteration blocks until that entry's queued work has finished. Null, disabled and
    /// untyped entries are skipped without touching the counter.
    /// </summary>
    private void StartUserMarkProviders(int processId, ProjectTargetComputerTargetProcess targetProcess)
    {
      int dataProvidersAreReady = 8345;

      this.hooks = new TraceHooks(null);

      // A one-element array lets the queued lambdas and this loop share a single counter that
      // Interlocked can update by reference.
      int[] numberOfWaitingProviders = new int[1];

      foreach (UserMarksDataProviderEntry entry in targetProcess.UserMarksDataProvider.List.UserMarksDataProviderEntry)
      {
        if (entry == null)
        {
          Trace.WriteLine("ERROR: Need to create RemotableDataProvider!");
          continue;
        }

        if (!entry.IsEnabled)
        {
          Trace.WriteLine("DataProvider of Type " + entry.ProviderType + " is disabled");
          continue;
        }

        if (entry.ProviderType == null)
        {
          Trace.WriteLine("ERROR: Need to create type to activate correct DataProvider!");
          continue;
        }

        if (this.hooks == null)
        {
          Trace.WriteLine("ERROR: Cache is not available!");
          continue;
        }

        // Incremented before any work is queued; every later path (queued work's finally, empty
        // configuration, bad Base64) decrements it exactly once for this entry.
        int numberOfWaitingProvidersNow = Interlocked.Increment(ref numberOfWaitingProviders[0]);

        var provider = this.hooks.GetProvider(entry.ProviderType);

        if (provider == null)
        {
          Trace.WriteLine("No cache entry for DataProvider found.");

          // No cached provider: a remoting host is connected or launched for the target pid, and
          // it replaces any service stored by an earlier entry.
          this.dataProviderService = ConnectOrLaunchProviderHost(processId, dataProvidersAreReady);

          ThreadPool.QueueUserWorkItem(o =>
          {
            try
            {
              RunProvider(entry.ProviderType, entry.ProviderConfiguration);
            }
            finally
            {
              Interlocked.Decrement(ref numberOfWaitingProviders[0]);
            }
          });
        }
        else
        {
          Trace.WriteLine("Got cache entry for DataProvider.");

          if (entry.ProviderConfiguration == null)
          {
            Trace.WriteLine("Cache entry has no configuration data available.");
            int numberOfWaitingProvidersNow2 = Interlocked.Decrement(ref numberOfWaitingProviders[0]);
            continue;
          }

          byte[] configuration = null;

          // A configuration that is not valid Base64 throws a FormatException here; the entry is
          // dropped and its count released, so the wait below is skipped.
          try
          {
            configuration = Convert.FromBase64String(entry.ProviderConfiguration);
          }
          catch
          {
            Trace.WriteLine("Error will trying to convert configuration into byte[].");
            int numberOfWaitingProvidersNow2 = Interlocked.Decrement(ref numberOfWaitingProviders[0]);
            continue;
          }

          ThreadPool.QueueUserWorkItem(o =>
          {
            try
            {
              provider.Run(configuration);
            }
            finally
            {
              Interlocked.Decrement(ref numberOfWaitingProviders[0]);
            }
          });
        }

        // Sleeps in 10 ms steps while pumping Windows messages, so the UI thread stays responsive
        // while it blocks until the queued provider work ends.
        while (numberOfWaitingProviders[0] > 0)
        {
          Thread.Sleep(10);
          Application.DoEvents();
        }
      }
    }

    /// <summary>
    /// Returns false when no service is connected; otherwise it returns the result of Run. The
    /// stopwatch measures the Test, Run and StartRecording calls together.
    /// </summary>
    private bool RunProvider(string providerType, string providerConfiguration)
    {
      bool res = false;
      Stopwatch sw = new Stopwatch();
      sw.Start();
      if (this.dataProviderService != null)
      {
        bool isDataProviderServiceWorking =
            dataProviderService.Test();

        res = dataProviderService.Run(providerType, providerConfiguration);
        dataProviderService.StartRecording();
      }

      Trace.WriteLine(String.Format("Test('{0}'): {1} ms", providerType, sw.ElapsedMilliseconds));
      return res;
    }

    /// <summary>
    /// Activator.GetObject only builds a remoting proxy, so the Test call is what actually reaches
    /// the remote host. Any failure falls through to launching the host executable.
    /// </summary>
    private static IDataProviderService ConnectOrLaunchProviderHost(
        int processId,
        int dataProviderComObjectsAreReady)
    {
      // The pid serves as both the TCP port and the object-name suffix; for pid 4242 the path is
      // IDataProviderService_pid_4242 on port 4242.
      string url = string.Format(
              "tcp://127.0.0.1:{0}/IDataProviderService_pid_{0}?dataProvidersAreReady={1}",
              processId.ToString(),
              dataProviderComObjectsAreReady,
              processId.ToString());

      IDataProviderService CrashesIDataProviderService = null;

      try
      {
        CrashesIDataProviderService = (IDataProviderService)Activator.GetObject(
                typeof(IDataProviderService),
                url);

        bool isCrashesIDataProviderServiceWorking =
            CrashesIDataProviderService.Test();

        return CrashesIDataProviderService;
      }
      catch (Exception) { }

      string workingDirectory = SpeedTraceConfiguration.AppDir;
      string exeName = "SpeedTraceDataProvider";
      // A 4-byte IntPtr means this process is 32-bit, so the host with the "32" suffix is started,
      // for example SpeedTraceDataProvider32.exe.
      if (IntPtr.Size == 4)
        exeName = exeName + "32";

      string fileName = Path.Combine(workingDirectory, exeName) + ".exe";
      string arguments = string.Format(
          "-pid {0} -port {0} -objectsIdle {1}",
          processId,
          processId);

      ProcessStartInfo startInfo = new ProcessStartInfo
      {
        WorkingDirectory = workingDirectory,
        FileName = fileName,
        Arguments = arguments,
        UseShellExecute = false,
        CreateNoWindow = true,
        RedirectStandardOutput = true,
      };

      Process process = System.Diagnostics.Process.Start(startInfo);

      // Polls up to 30 times at 100 ms, which is about 3 seconds in total; the loop stops at the
      // first proxy whose Test call succeeds.
      for (int i = 0; i < 30; i++)
      {
        Thread.Sleep(100);

        try
        {
          CrashesIDataProviderService = (IDataProviderService)Activator.GetObject(
                          typeof(IDataProviderService),
                          url);

          bool isCrashesIDataProviderServiceWorking =
              CrashesIDataProviderService.Test();
        }
        catch
        {
          continue;
        }

        break;
      }

      // If no attempt succeeded, this is the proxy from the last attempt, which was never
      // confirmed by Test.
      return CrashesIDataProviderService;
    }

    /// <summary>
    /// Checks only the list level: the list is present and enabled and has at least one entry.
    /// Whether an individual entry is enabled is decided later in StartUserMarkProviders.
    /// </summary>
    private bool HasEnabledUserMarks(ProjectTargetComputerTargetProcessUserMarksDataProvider dataProvider)
    {
      if (dataProvider == null)
      {
        return false;
      }

      if (dataProvider.List == null)
      {
        return false;
      }

      if (!dataProvider.List.Enabled)
      {
        return false;
      }

      if (dataProvider.List.UserMarksDataProviderEntry == null)
      {
        return false;
      }

      if (dataProvider.List.UserMarksDataProviderEntry.Length == 0)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Queues a single sampling pass on the thread pool and returns at once; the list passed on is
    /// the inner List object, which UpdatePerformanceCounters expects as its state.
    /// </summary>
    private void StartPerformanceCounters(
        ProjectTargetComputerTargetProcessPerformanceCounter performanceCounterList)
    {
      var state = new
      {
        This = this,
        performanceCounterList = performanceCounterList
      };

      if (!HasEnabledPerformanceCounters(performanceCounterList))
      {
        return;
      }

      ThreadPool.QueueUserWorkItem(
          o => this.UpdatePerformanceCounters(
              state.performanceCounterList.List));
    }

    /// <summary>
    /// Unlike HasEnabledUserMarks, this also requires at least one entry with IsEnabled set. For
    /// example, three entries with all of them disabled give false.
    /// </summary>
    private static bool HasEnabledPerformanceCounters(
        ProjectTargetComputerTargetProcessPerformanceCounter performanceCounterList)
    {
      bool hasPerfCounterDefinition =
          performanceCounterList != null &&
          performanceCounterList.List != null &&
          performanceCounterList.List.Enabled &&
          performanceCounterList.List.PerformanceCounterEntry != null &&
          performanceCounterList.List.PerformanceCounterEntry.Length != 0;

      if (!hasPerfCounterDefinition)
      {
        return false;
      }

      int enabledCounterCount = 0;

      for (int i = 0; i < performanceCounterList.List.PerformanceCounterEntry.Length; i++)
      {
        PerformanceCounterEntry entry =
            performanceCounterList.List.PerformanceCounterEntry[i];

        if (entry.IsEnabled)
        {
          enabledCounterCount++;
        }
      }

      return enabledCounterCount > 0;
    }

    /// <summary>
    /// Holds syncObject for the whole pass, so it runs one at a time with any other code that locks
    /// the same object. Both instance-name styles are resolved once here and reused for every
    /// counter in the pass.
    /// </summary>
    private void UpdatePerformanceCounters(object state)
    {
      lock (syncObject)
      {
        ProjectTargetComputerTargetProcessPerformanceCounterList performanceCountersList =
            state as ProjectTargetComputerTargetProcessPerformanceCounterList;

        string targetProcessName = this.GetInstanceName(
            false,
            (int)Collector.ProcessId);

        string perfmonProcessName = this.GetInstanceName(
            true,
            (int)Collector.ProcessId);

        // A state object that is not this list type leaves nothing to sample, but the name lookups
        // above have already run.
        if (performanceCountersList == null) { return; }

        for (int index = 0;
             index < performanceCountersList.PerformanceCounterEntry.Length;
             index++)
        {
          SampleCounter(
              performanceCountersList,
              index,
              targetProcessName,
              perfmonProcessName);
        }
      }
    }

    /// <summary>
    /// Returns null when anything inside throws, for example when the pid no longer exists or no
    /// counter instance is found. A null result then reaches LastIndexOf and is caught by this same
    /// handler.
    /// </summary>
    public string GetInstanceName(bool isPerfMon, int processId)
    {
      try
      {
        if (isPerfMon)
        {
          var process = Process.GetProcessById(processId);

          // Computes a PerfMon-style name from the number of same-named processes and the '#'
          // suffix of the instance found. For example, 4 processes and instance "app#2" give 4-2-1
          // = 1, so "app#1"; a single process with instance "app" gives 0, so "app".
          int count = Process.GetProcessesByName(process.ProcessName).Length;
          var instanceName = FindCounterInstanceName(processId);

          int runningInstances = 0;
          var indexOfHash = instanceName.LastIndexOf('#');
          if (indexOfHash >= 0)
          {
            var value = instanceName.Substring(indexOfHash + 1);
            runningInstances = int.Parse(value);
          }

          var foundInstances = count - runningInstances - 1;
          if (foundInstances == 0)
            return process.ProcessName;

          return process.ProcessName + '#' + foundInstances.ToString();
        }
        else
        {
          return this.FindCounterInstanceName(processId);
        }
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Looks up the "Process" counter instance whose "ID Process" value equals the pid. A hit is
    /// cached for one second, keyed by pid in attemptCount.
    /// </summary>
    private string FindCounterInstanceName(int processId)
    {
      // A repeat lookup for the same pid within 1000 ms returns the cached name without
      // enumerating the instances.
      if ((DateTime.Now - creationTime).TotalMilliseconds < 1* 1000)
      {
        if (processId == this.attemptCount)
        {
          return this.cachedInstanceName;
        }
      }

      string processName = string.Empty;
      {
        // The session's own Process member is preferred; otherwise the name comes from the pid,
        // and a failed lookup leaves processName empty.
        if (Process != null)
        {
          processName = Process.ProcessName.ToLower();
        }
        else
        {
          try
          {
            processName = System.Diagnostics.Process.GetProcessById(processId).ProcessName.ToLower();
          }
          catch
          {
          }
        }
      }

      var pc = new PerformanceCounterCategory("Process");
      var instanceNames = pc.GetInstanceNames();
      // Names are compared in lower case with Contains, so "App#1" matches "app". Several
      // processes can match, and the raw ID value decides between them.
      foreach (var instanceName in instanceNames)
      {
        if (instanceName.ToLower().Contains(processName))
        {
          using (var cc = new PerformanceCounter("Process", "ID Process", instanceName, true))
          {
            var pid = (int)cc.RawValue;
            if (pid == processId)
            {
              this.attemptCount = processId;
              this.cachedInstanceName = instanceName;
              this.creationTime = DateTime.Now;

              return instanceName;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Reads one value from an enabled counter and records it under a per-index id. The
    /// PerformanceCounter is created on the first call for a path and reused through counterCache
    /// after that.
    /// </summary>
    private void SampleCounter(
        ProjectTargetComputerTargetProcessPerformanceCounterList performanceCountersList,
        int index,
        string processName,
        string processNamePerfMon)
    {
      // Ids are offset by the constant plus one: index 0 becomes 1073741825 and index 2 becomes
      // 1073741827.
      int id = 1073741824 + index + 1;

      bool isPrecached = performanceCountersList.PerformanceCounterEntry[index].IsEnabled;
      if (!isPrecached)
      {
        return;
      }

      try
      {
        PerformanceCounter accessPerf;
        string performanceCounterPath = performanceCountersList.PerformanceCounterEntry[index].Path;

        // DefineKeyValue runs only when the counter is first created, so each id is bound to its
        // path once per cache lifetime.
        if (!counterCache.ContainsKey(performanceCounterPath))
        {
          // The path is read as machine\category\instance. Fewer than three parts throws, and the
          // catch below skips the counter; because nothing was cached, the same failure happens
          // again on every later sample.
          var tokens = performanceCounterPath.Split('\\');

          var machine = tokens[0];
          var category = tokens[1];
          var instance = tokens[2];
          // A first token starting with a backslash gets the PerfMon-style instance name; any
          // other gets the plain one found by pid.
          var instanceNameToUse = machine.StartsWith("\\") ? processNamePerfMon : processName;

          if (instance.Contains(PerfCounterProcessIdProvider.ProcessNameFlag))
          {
            instance = instance.Replace(PerfCounterProcessIdProvider.ProcessNameFlag, instanceNameToUse);
          }

          // An empty instance, after the placeholder has been replaced, selects the constructor
          // for a single-instance category.
          accessPerf = !string.IsNullOrEmpty(instance) ? new PerformanceCounter(machine, category, instance, true) : new PerformanceCounter(machine, category, true);

          this.counterCache[performanceCounterPath] = accessPerf;

          userMarks?.DefineKeyValue(id, performanceCounterPath);
        }
        else
        {
          accessPerf = counterCache[performanceCounterPath];
        }

        double perfValue = accessPerf.NextValue();
        userMarks?.AddMeasurement(id, perfValue, 0);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Produces the shared memory size and the backing file path, removes leftover buffer files,
    /// allocates and maps the memory, and publishes it on Collector.ShMemAccess. Only the first
    /// target computer and its first process are used.
    /// </summary>
    private void PrepareSharedMemory(
        Snapshot snapshot,
        out uint sharedMemorySize,
        out string projectFullNamePath)
    {
      ProjectTargetComputerTargetProcess targetProcess = this.Project.TargetComputer[0].TargetProcess[0];

      if (targetProcess.Trigger.Start.Arming.Immediate)
      {
        this.StartRecordTime = this.AttachTime;
      }

      // The buffer size switches to AutoSaveCacheSize only when crash capture is both Enabled and
      // EnabledSpecified; otherwise it stays at the trace buffer limit.
      long bufferSize = targetProcess.TraceBuffer.Limit;
      if (targetProcess.Advanced.GetCrashedProcesses != null)
      {
        if (targetProcess.Advanced.GetCrashedProcesses.Enabled)
        {
          if (targetProcess.Advanced.GetCrashedProcesses.EnabledSpecified)
          {
            bufferSize = targetProcess.TraceBuffer.AutoSaveCacheSize;
          }
        }
      }

      uint shMemStructureSize =
          SpeedTraceDataWrapper.SharedMemoryAccessEx.GetStructureSize();

      // For example, a structure size S and a limit of 8388608 give S + 8388608 plus the internal
      // administration buffer.
      sharedMemorySize =
          (uint)(shMemStructureSize    // admin structure in memory
            + bufferSize               // buffer memory
            + SpeedTraceConfiguration.InternalAdministationBufferSize);// Additional speedtrace buffer for internal data


      // A valid trigger schedule replaces the computed size with the structure size plus 1048576
      // bytes, whatever the buffer settings are.
      if (HasValidTriggerSchedule(targetProcess))
      {
        sharedMemorySize = shMemStructureSize + 1024 * 1024;
      }

      // A configured directory that does not exist falls back to the global output directory.
      string outputStorageDirectory = targetProcess.TraceBuffer.OutputStorageDirectory;
      if (!Directory.Exists(outputStorageDirectory))
      {
        outputStorageDirectory = SpeedTraceConfiguration.OutputDir;
      }

      projectFullNamePath = Path.Combine(
          outputStorageDirectory,
          Collector.SharedMemoryName);

      // Delete all TraceBuffer-Outputs that did somehow left in the outputStorageDirectory.
      try
      {
        // Any error while listing or deleting files is ignored, so cleanup never blocks setup.
        string[] outputStorageFiles =
            Directory.GetFiles(outputStorageDirectory, "*.TraceBuffer");
        foreach (string outputFile in outputStorageFiles)
        {
          try
          {
            File.Delete(outputFile);
          }
          catch
          {
          }
        }
      }
      catch
      {
      }

      // The snapshot records the size, the memory name and the file path that were used for this
      // allocation.
      snapshot.Tick =
          sharedMemorySize;

      snapshot.Label =
          Collector.SharedMemoryName;

      snapshot.Note =
          projectFullNamePath;

      this.sharedMemory = new SpeedTraceDataWrapper.SharedMemoryAccessEx(
          Collector.SharedMemoryName,
          snapshot.Note);

      // On either failure the trace thread is aborted when present, and an exception is thrown
      // before ShMemAccess is set.
      bool succeeded = this.sharedMemory.AllocateSharedMemory(sharedMemorySize);
      if (!succeeded)
      {
        Trace.WriteLine("Error while allocating memory");
        this.traceThread?.Abort();
        throw new OutOfMemoryException("Error while allocating memory");
      }

      succeeded = this.sharedMemory.UseMemory();

      if (!succeeded)
      {
        Trace.WriteLine("Error while getting access to memory");
        this.traceThread?.Abort();
        throw new Exception("Error while getting access to memory");
      }

      Collector.ShMemAccess = this.sharedMemory;

      this.statistics.PostSharedMemoryInfo("Shared memory initialized");
    }

    /// <summary>
    /// Opens the collector pipe, sends "GetInfo", reads a response and closes the pipe; the
    /// response is not checked. Any failure waits 100 ms and then throws. A successful round trip
    /// still returns false when the connection hub is canceled.
    /// </summary>
    public bool TryConnectClient()
    {
      try
      {
        Collector.ClientConnection =
            new PipeClient(Collector.PipeName);

        Collector.ClientConnection.OpenPipe();
        Collector.ClientConnection.Write("GetInfo");
        byte[] response =
            Collector.ClientConnection.Read(1);
        Collector.ClientConnection.Dispose();
      }
      catch
      {
        Thread.Sleep(100);
        throw new Exception("Cannot connect to ");
      }

      Thread.Sleep(10);

      if (ConnectorHub.Canceled)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Stops the user marks, disposes each data provider and disposes the provider service, each on
    /// its own thread-pool item. All of them share one counter, which is raised before each item is
    /// queued and lowered in its finally. Every exception is swallowed.
    /// </summary>
    public void StopTracing()
    {
      try
      {
        // This local is captured by the lambdas below, so the callbacks and the wait loop share
        // the same variable.
        int numberOfWaitingProviders = 0;

        if (this.userMarks != null)
        {
          Interlocked.Increment(ref numberOfWaitingProviders);
          ThreadPool.QueueUserWorkItem(
            (object callbackState) =>
            {
              try
              {
                userMarks.StopTracing();
              }
              catch
              {
              }
              finally
              {
                Interlocked.Decrement(ref numberOfWaitingProviders);
              }
            });
        }

        this.dataProviders.ForEach(dataProvider =>
        {
          // The counter is incremented only for a non-null entry, whose queued callback
          // decrements it.
          if (null != dataProvider)
          {
            Interlocked.Increment(ref numberOfWaitingProviders);
            ThreadPool.QueueUserWorkItem(
                (object callbackState) =>
                {
                  try
                  {
                    dataProvider.Dispose();
                  }
                  catch
                  {
                  }
                  finally
                  {
                    Interlocked.Decrement(ref numberOfWaitingProviders);
                  }
                });
          }
        });

        if (this.dataProviderService != null)
        {
          int count = Interlocked.Increment(ref numberOfWaitingProviders);

          ThreadPool.QueueUserWorkItem(
            (object callbackState) =>
            {
              try
              {
                dataProviderService.Dispose();
              }
              catch
              {
              }
              finally
              {
                Interlocked.Decrement(ref numberOfWaitingProviders);
              }
            });
        }

        // StopRecordTime is set only while it still holds MinValue, so a second call keeps the
        // first stop time.
        isActivated = true;

        if (this.StopRecordTime == DateTime.MinValue)
        {
          this.StopRecordTime = DateTime.Now;
        }

        // When isAttached is set, the method returns here without stopping the UM trace points and
        // without waiting for the queued disposals.
        if (this.isAttached)
        {
          Trace.WriteLine(string.Format("Already stopped, PID: {0}", this.Collector.ProcessId));
          return;
        }

        this.StopTracingUMTracePoints();

        // Blocks in 10 ms steps and pumps messages until every queued stop or dispose has run its
        // finally.
        while (numberOfWaitingProviders > 0)
        {
          Thread.Sleep(10);
          Application.DoEvents();
        }

        this.isAttached = false;
      }
      catch (Exception)
      {
      }
    }
  }
}
