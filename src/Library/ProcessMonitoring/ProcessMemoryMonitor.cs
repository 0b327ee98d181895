/*
 * Samples the memory and handle usage of one process into the rolling series kept by
 * PerformanceMonitor, using Windows performance counters. The constructor looks up the counter
 * names, reads two update rates from app settings and registers four series. Each OnUpdate then
 * calls one getter per series key, stores the value at CurrentIndex and records the time for that
 * slot. The four getters share the four counter fields and the cached instance name: a getter
 * whose own counter is missing, or whose instance name has changed, releases all four counters
 * before building its own.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;

namespace ProcessMonitoring
{
    public class ProcessMemoryMonitor : PerformanceMonitor, IDisposable
    {
        /// <summary>
        /// Time of the latest sample. It is written into TimeStamps for each slot.
        /// </summary>
        private DateTime lastResourceSample;
        private PerformanceCounter privateBytesCountier;
        private PerformanceCounter pagedMemoryCounter;
        private PerformanceCounter workingSetCounter;
        private PerformanceCounter handleCounter;
        /// <summary>
        /// Instance name used when a counter was last created. Each getter compares the newly
        /// resolved name against it to decide whether to rebuild its counter.
        /// </summary>
        private string _lastCounterInstanceName;
        /// <summary>
        /// Counter names looked up once in the constructor and passed to the PerformanceCounter
        /// constructors in the getters.
        /// </summary>
        private readonly string _handleCounter;
        private readonly string _pageBytesCounter;
        private readonly string _bytesCounter;
        private readonly string _workingSetCounter;

        public ProcessMemoryMonitor(Process process)
        {
            DateTime CurrentSample = DateTime.Now;
            // Truncates to whole seconds, since a second is 10,000,000 ticks: 12:00:03.75 becomes
            // 12:00:03.000. OnUpdate overwrites this with the unrounded time.
            lastResourceSample = new DateTime(CurrentSample.Ticks / 10000000 * 10000000);
            _handleCounter = StringLookup.GetString(9893);
            _pageBytesCounter = StringLookup.GetString(9938);
            _bytesCounter = StringLookup.GetString(9969);
            _workingSetCounter = StringLookup.GetString(10000);

            // Runs before any counter exists, so it only clears the null fields and calls
            // base.Reset.
            Reset();

            // Missing settings fall back to looked-up defaults. A present but non-numeric value
            // makes int.Parse throw, and the constructor fails.
            var instanceNameUpdateRate = ConfigurationManager.AppSettings.Get(StringLookup.GetString(9666));
            if (instanceNameUpdateRate == null)
                instanceNameUpdateRate = StringLookup.GetString(9711);
            InstanceNameUpdateRate = int.Parse(instanceNameUpdateRate);
            var updateRate = ConfigurationManager.AppSettings.Get(StringLookup.GetString(9720));
            UpdateRate = int.Parse(updateRate == null ? StringLookup.GetString(9755) : updateRate);
            this.TargetProcess = process;
            // These four keys feed the positional switch in OnUpdate.
            this.Series[StringLookup.GetString(10031)] = new List<double>();
            this.Series[StringLookup.GetString(10040)] = new List<double>();
            this.Series[StringLookup.GetString(10049)] = new List<double>();
            this.Series[StringLookup.GetString(10058)] = new List<double>();

            ActivateAllSeries();
        }

        /// <summary>
        /// Disposes and clears each counter, then lets the base class reset its own state.
        /// _lastCounterInstanceName is left as it is.
        /// </summary>
        public override void Reset()
        {
            if (privateBytesCountier != null)
                privateBytesCountier.Dispose();

            privateBytesCountier = null;
            if (workingSetCounter != null)
                workingSetCounter.Dispose();

            workingSetCounter = null;
            if (pagedMemoryCounter != null)
                pagedMemoryCounter.Dispose();

            pagedMemoryCounter = null;
            if (handleCounter != null)
                handleCounter.Dispose();

            handleCounter = null;

            base.Reset();
        }

        /// <summary>
        /// Same disposal as Reset but without base.Reset. The getters use it to drop all counters
        /// before creating a new one.
        /// </summary>
        private void ReleaseCounters()
        {
            if (privateBytesCountier != null)
                privateBytesCountier.Dispose();
            if (pagedMemoryCounter != null)
                pagedMemoryCounter.Dispose();
            if (workingSetCounter != null)
                workingSetCounter.Dispose();
            if (handleCounter != null)
                handleCounter.Dispose();

            privateBytesCountier = null;
            pagedMemoryCounter = null;
            workingSetCounter = null;
            handleCounter = null;
        }

        // ReSharper disable once CyclomaticComplexity
        protected override void OnUpdate()
        {
            // A suspended monitor or an exited process records nothing, and CurrentIndex does not
            // advance.
            if (Suspended || TargetProcess.HasExited) return;

            var process = TargetProcess;

            var currentSample = DateTime.Now;

            lastResourceSample = currentSample;

            if (CurrentIndex >= TimeStamps.Count)
            {
                // When the buffer is full, it keeps the newest samples and resumes near the end.
                // For BufferSize 100, CurrentIndex becomes 94. Slots 0..93 receive slots 6..99,
                // and the next write goes to slot 94.
                CurrentIndex = BufferSize * 95 / 100 - 1;
                for (var i = 0; i < CurrentIndex; i++)
                {
                    var j = i + BufferSize - CurrentIndex;
                    TimeStamps[i] = TimeStamps[j];

                    foreach (var key in this.Series.Keys)
                    {
                        var samples = this.Series[key];
                        samples[i] = samples[j];
                    }
                }
            }
            // The metric is chosen by the key's position in the enumeration of Series, not by the
            // key's name. Any key beyond the fourth gets 0.
            var temp = 0;
            foreach (var key in this.Series.Keys)
            {
                temp++;
                var samples = this.Series[key];
                double value = 0;
                switch (temp)
                {
                    case 1:
                        value = GetPrivateBytesMetric(process);
                        break;
                    case 2:
                        value = GetPagedMemorySetMetric(process);
                        break;
                    case 3:
                        value = GetWorkingSet(process);
                        break;
                    case 4:
                        value = GetHandleCount(process);
                        break;

                }

                // Initialized stays true once any metric is nonzero. A failed read and a genuine
                // zero both give 0 and do not set it.
                if (value != 0)
                    Initialized = true;

                lock (samples)
                {
                    // Skips the write when a series list is shorter than the index, rather than
                    // throwing.
                    if (CurrentIndex < samples.Count)
                        samples[CurrentIndex] = value;
                }
            }

            lock (TimeStamps)
            {
                // The timestamp is written after all series, so each slot holds one time for all
                // four values.
                TimeStamps[CurrentIndex] = this.lastResourceSample;
            }

            CurrentIndex++;
        }

        private double GetWorkingSet(Process process)
        {
            try
            {
                string instanceName = StringLookup.GetString(9862);
                // Resolved again on every call so that a change in the counter instance for the
                // process id forces a new counter.
                var currentCounterInstanceName = GetInstanceName(instanceName, process.Id);

                // Unlike the other getters, this branch does not store currentCounterInstanceName
                // in _lastCounterInstanceName.
                if (workingSetCounter == null || currentCounterInstanceName != _lastCounterInstanceName)
                {
                    // The counters are disposed and set to null before the new one is created.
                    ReleaseCounters();
                    workingSetCounter = new PerformanceCounter(instanceName, _workingSetCounter, currentCounterInstanceName, true);
                    var fistValue = workingSetCounter.NextValue(); //asks the class to generate the next raw value and just by this we should get the first value
                    // Gives the new counter 20 ms between the initial NextValue and the RawValue
                    // read. This blocks the update thread.
                    Thread.Sleep(20);
                    // Long division truncates. 157,286,400 bytes gives 150, and anything under
                    // 1,048,576 bytes gives 0.
                    var value = workingSetCounter.RawValue / 1024 / 1024; //we calculate the megabytes from the second raw value
                    return value;
                }
                else
                {
                    long value = workingSetCounter.RawValue / 1024 / 1024;//this would return to us the megabytes of the usage
                    return value;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing counter or instance, yields 0 and is
                // indistinguishable from a real reading of zero.
                return 0;
            }
        }

        private double GetPrivateBytesMetric(Process process)
        {
            try
            {
                string instanceName = StringLookup.GetString(9862);
                var currentCounterInstanceName = GetInstanceName(instanceName, process.Id);

                // Reuses the counter only if it exists and the instance name is unchanged.
                // Otherwise all four counters are disposed first.
                if (privateBytesCountier != null && currentCounterInstanceName == _lastCounterInstanceName)
                {
                    var value = privateBytesCountier.RawValue / 1024 / 1024; //this would return to us the megabytes of the usage
                    return value;
                }
                else
                {
                    ReleaseCounters();
                    // Opened read-only (last argument true) with the counter name held in
                    // _pageBytesCounter.
                    privateBytesCountier = new PerformanceCounter(instanceName, _pageBytesCounter, currentCounterInstanceName, true);
                    // Storing the name here lets later getters in the same pass compare against
                    // it.
                    _lastCounterInstanceName = currentCounterInstanceName;
                    privateBytesCountier.NextValue(); //asks the class to generate the next raw value and just by this we should get the first value

                    Thread.Sleep(20);
                    var value = privateBytesCountier.RawValue / 1024 / 1024; //we calculate the megabytes from the second raw value

                    return value;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private double GetPagedMemorySetMetric(Process process)
        {
            try
            {
                string instanceName = StringLookup.GetString(9862);
                var currentCounterInstanceName = GetInstanceName(instanceName, process.Id);

                // A null pagedMemoryCounter sends control to ReleaseCounters, which also disposes
                // a counter that an earlier getter just created.
                if (pagedMemoryCounter != null && currentCounterInstanceName == _lastCounterInstanceName)
                {
                    var value = pagedMemoryCounter.RawValue / 1024 / 1024; //we calculate the megabytes from the second raw value

                    return value;

                }
                else
                {
                    ReleaseCounters();
                    // Created with the counter name held in _bytesCounter, then read as megabytes
                    // like the other memory metrics.
                    pagedMemoryCounter = new PerformanceCounter(instanceName, _bytesCounter, currentCounterInstanceName, true);
                    _lastCounterInstanceName = currentCounterInstanceName;
                    pagedMemoryCounter.NextValue(); //asks the class to generate the next raw value and just by this we should get the first value
                    Thread.Sleep(20);
                    var value = pagedMemoryCounter.RawValue / 1024 / 1024; //we calculate the megabytes from the second raw value

                    return value;
                }
            }
            catch (Exception)
            {
                // A failure here returns 0 for this series only. The other series are still read
                // on the same update.
                return 0;
            }
        }

        private double GetHandleCount(Process process)
        {
            try
            {
                string instanceName = StringLookup.GetString(9862);
                var currentCounterInstanceName = GetInstanceName(instanceName, process.Id);

                // If the instance name changed since the last rebuild, this discards the other
                // counters too.
                if (handleCounter != null && currentCounterInstanceName == _lastCounterInstanceName)
                {
                    // The raw handle count is stored as is, without the byte-to-megabyte division.
                    var value = handleCounter.RawValue; //this would return to us the handle count
                    return value;
                }
                else
                {
                    ReleaseCounters();
                    handleCounter = new PerformanceCounter(instanceName, _handleCounter, currentCounterInstanceName, true);
                    _lastCounterInstanceName = currentCounterInstanceName;
                    var fistValue = handleCounter.NextValue(); //asks the class to generate the next raw value and just by this we should get the first value
                    Thread.Sleep(20);
                    // The handle count is returned as a count, not in megabytes.
                    var value = handleCounter.RawValue; //we take the handle count from the second raw value

                    return value;
                }
            }
            catch (Exception)
            {
                // A failed read leaves a 0 handle count in the series for this slot.
                return 0;
            }
        }
    }
}
