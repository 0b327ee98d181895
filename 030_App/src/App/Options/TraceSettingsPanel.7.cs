/*
 * Copies the state of the panel's controls into the first target computer and first target process
 * of a trace agent configuration object. ApplyToProject walks that process node one section at a
 * time: computer credentials, trace buffer, thread tracing, five pattern filter lists, system
 * events, performance counters, user marks, start and stop triggers, the start command, the
 * callback API and the advanced options. Most sections first create any missing child node and
 * then write the values from the controls. The list sections are rebuilt from the panel on every
 * call. Any exception, including the explicit size-limit check, is logged and reported through
 * ReportError instead of being thrown, and values written before the failure stay in the
 * configuration.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.CallbackAPI.PreliminaryTestCS;
using System.Collections.Generic;
using System.Text;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Writes the sub-configuration.
		/// 
		/// Invariant: configuration is non-null and in a safe state (Project.TargetComputer[0].TargetProcess[0] must exist and be non-null).
		/// </summary>
		/// <param name="configuration">The configuration to which we will write.</param>
		private void ApplyToProject(Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT configuration)
		{
			// A single outer try covers the whole write. A missing TargetComputer[0] or
			// TargetProcess[0], a failed numeric conversion or the limit check below all end in
			// the catch at the bottom, and nothing reaches the caller.
			try
			{
				// With no Project node there is nothing to index into, so the method returns and
				// leaves the configuration unchanged, without logging or reporting anything.
				if (configuration.Project == null)
				{
					return;
				}
				configuration.Project.TargetComputer[0].Name = this.computerNameTextBox.Text;
				configuration.Project.TargetComputer[0].Password = this.targetTextBox.Text;
				configuration.Project.TargetComputer[0].PasswordEnabled = this.enableTargetCheckBox.Checked;
				// Each ...Specified flag in this method is set to true next to its value, so the
				// panel marks those values as present every time it writes, whatever their state
				// was before.
				configuration.Project.TargetComputer[0].PasswordEnabledSpecified = true;
				ProjectTargetComputerTargetProcess targetProcess = 
					configuration.Project.TargetComputer[0].TargetProcess[0];
				targetProcess.Name = this.serviceFilterTextBox.Text;
				targetProcess.Enabled = this.serviceCheckBox.Checked;
				targetProcess.StartArgumentsEnabled = this.outputFileCheckBox.Checked;
				// Child nodes are created only when absent. An existing TraceBuffer object is
				// kept, and only the properties assigned below are overwritten; any other
				// properties on it keep their earlier values.
				if (targetProcess.TraceBuffer == null)
				{
					targetProcess.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
				}
				ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = targetProcess.TraceBuffer;
				// An unchecked memory box selects Disk. The enum has no third choice here.
				traceBuffer.Kind = this.memoryBufferCheckBox.Checked ? 
						ProjectTargetComputerTargetProcessTraceBufferKind.Memory : 
						ProjectTargetComputerTargetProcessTraceBufferKind.Disk;
				traceBuffer.AutoSaveToDiskSpecified = true;
				traceBuffer.AutoSaveToDisk = this.autoSaveToDiskCheckBox.Checked;
				traceBuffer.AutoSaveMaxSizeSpecified = true;
				// The control holds megabytes and the configuration stores bytes. The
				// decimal-to-long cast drops any fraction before the multiplication, so 10 becomes
				// 10 × 1024 × 1024 = 10,485,760 and 10.9 becomes the same.
				traceBuffer.AutoSaveMaxSize = ((long)this.minInput.Value) * 1024L * 
						1024L;
				traceBuffer.AutoSaveCacheSizeSpecified = true;
				// Same megabyte-to-byte conversion as the maximum size above, for example 64 →
				// 67,108,864 bytes.
				traceBuffer.AutoSaveCacheSize = ((long)this.cacheSizeNumeric.Value) * 
						1024L * 1024L;
				traceBuffer.OutputStorageDirectoryEnabled = this.outputDirCheckBox.Checked;
				traceBuffer.OutputStorageDirectory = this.outputDirBox.Text;
				traceBuffer.OutputStorageDirectoryEnabledSpecified = true;
				traceBuffer.AutoSaveMaxNumberOfFilesSpecified = true;
				// The decimal is cast straight to long, so any fractional part of the control
				// value is truncated.
				traceBuffer.AutoSaveMaxNumberOfFiles = (long)this.storageMultiplierNumeric.Value;
				// Convert.ToInt64 rounds a decimal to the nearest whole number and sends halves to
				// the even neighbour. The raw value, not the clamped one, is kept in lim for the
				// range check further down.
				long lim = System.Convert.ToInt64(this.limitInput.Value);
				long mb = (long)MemoryUsage.ClampMegabytes(
					lim);
				// Limit is stored in bytes. If ClampMegabytes returns 512, Limit becomes 512 ×
				// 1024 × 1024 = 536,870,912.
				traceBuffer.Limit = mb * 1024L * 1024L;
				// This runs after Limit and AutoSaveToDisk have been set, so when crashed-process
				// capture is on it overrides both. The limit becomes the cache size in bytes, and
				// auto-save is forced on whatever its checkbox says.
				if (this.getCrashedProcessesCheckBox.Checked)
				{
					traceBuffer.Limit = traceBuffer.AutoSaveCacheSize;
					traceBuffer.AutoSaveToDisk = true;
				}
				// The bound is checked against the unclamped input lim. The message gets max /
				// 1024 = 1024 as its argument. Because the throw comes after the buffer fields are
				// assigned, those values remain in the configuration when the outer catch reports
				// the error.
				long max = 1048576L;
				if (lim > max)
				{
					throw new Exception(string.Format(StringTable.GetString(20585), max / 1024L));
				}
				if (targetProcess.ThreadTracing == null)
				{
					targetProcess.ThreadTracing = new ProjectTargetComputerTargetProcessThreadTracing();
				}
				ProjectTargetComputerTargetProcessThreadTracing threadTracing = targetProcess.ThreadTracing;
				// The process-and-unknown radio button takes precedence. Otherwise AllThreads is
				// chosen when its button is checked, and ProcessOnly in every other case,
				// including when no button is checked.
				if (this.processAndUnknownThreadsRadioButton.Checked)
				{
					threadTracing.Kind = ProjectTargetComputerTargetProcessThreadTracingKind.ProcessAndUnknownThread;
				}
				else
				{
					threadTracing.Kind = this.allThreadsRadioButton.Checked ? 
							ProjectTargetComputerTargetProcessThreadTracingKind.AllThreads : 
							ProjectTargetComputerTargetProcessThreadTracingKind.ProcessOnly;
				}
				if (targetProcess.Filter == null)
				{
					targetProcess.Filter = new ProjectTargetComputerTargetProcessFilter();
				}
				ProjectTargetComputerTargetProcessFilter filter = targetProcess.Filter;
				if (filter.List == null)
				{
					filter.List = new ProjectTargetComputerTargetProcessFilterList();
				}
				// The same checkbox-and-pattern-list scheme repeats for the method, data, CPU,
				// thread and blackbox filters, each fed from a different panel.
				filter.List.Enabled = this.methodFilterEnabledCheckBox.Checked;
				filter.List.IncludeExceptions = this.methodFilterExceptionsCheckBox.Checked;
				filter.List.IncludeExceptionsSpecified = true;
				// The stored flag is the inverse of the checkbox. It is read back further down to
				// enable the blackbox filter, so this assignment must stay ahead of that block.
				filter.TraceSystemInternals = !this.autoSaveCheckBox.Checked;
				filter.TraceSystemInternalsSpecified = true;
				// The panel's entries are copied into an ArrayList first so they can be indexed.
				// The cast to ICollection throws if Entries is not a collection, and the outer
				// catch handles that.
				System.Collections.ArrayList filterEntries = new System.Collections.ArrayList();
				filterEntries.AddRange((System.Collections.ICollection)((IFilterListControl)this.tracePanel).Entries);
				// The array is replaced outright, so entries already in the configuration are
				// dropped and the list ends up with exactly as many items as the panel shows. An
				// empty panel produces an empty array, not null.
				filter.List.ListEntry = new ListEntry[filterEntries.Count];
				for (int i = 0; i < filterEntries.Count; i++)
				{
					// The as-cast yields null for any element that is not a FilterEntry. Reading
					// Pattern on that null then throws, and the outer catch handles it.
					FilterEntry item = 
						filterEntries[i] as FilterEntry;
					ListEntry listEntry = new ListEntry
					{
						Value = item.Pattern,
						Included = item.IsIncluded,
						Excluded = item.IsExcluded
					};
					filter.List.ListEntry[i] = listEntry;
					// Debug.Assert is compiled only into debug builds, so this check has no effect
					// in release builds.
					System.Diagnostics.Debug.Assert(
						item.Pattern != StringTable.GetString(20652));
				}
				if (targetProcess.DataTraceFilter == null)
				{
					targetProcess.DataTraceFilter = 
						new ProjectTargetComputerTargetProcessDataTraceFilter();
				}
				ProjectTargetComputerTargetProcessDataTraceFilter dataFilter = 
					targetProcess.DataTraceFilter;
				if (dataFilter.List == null)
				{
					dataFilter.List = new ProjectTargetComputerTargetProcessDataTraceFilterList();
				}
				// The same dataFilterEnabledCheckBox also drives the callback API's
				// AccessArguments flag further down, so changing this control changes both
				// settings.
				dataFilter.List.Enabled = this.dataFilterEnabledCheckBox.Checked;
				dataFilter.List.IncludeExceptionsSpecified = true;
				dataFilter.List.IncludeExceptions = this.dataFilterExceptionsCheckBox.Checked;
				filterEntries = new System.Collections.ArrayList();
				filterEntries.AddRange((System.Collections.ICollection)((IFilterListControl)this.statsPanel).Entries);
				dataFilter.List.ListEntry = new ListEntry[filterEntries.Count];
				for (int i = 0; i < filterEntries.Count; i++)
				{
					FilterEntry item = 
						filterEntries[i] as FilterEntry;
					ListEntry listEntry = new ListEntry
					{
						Value = item.Pattern,
						Included = item.IsIncluded,
						Excluded = item.IsExcluded
					};
					dataFilter.List.ListEntry[i] = listEntry;
					System.Diagnostics.Debug.Assert(
						item.Pattern != StringTable.GetString(20652));
				}
				if (targetProcess.CPUTraceFilter == null)
				{
					targetProcess.CPUTraceFilter = new ProjectTargetComputerTargetProcessCPUTraceFilter();
				}
				ProjectTargetComputerTargetProcessCPUTraceFilter cpuFilter = 
					targetProcess.CPUTraceFilter;
				if (cpuFilter.List == null)
				{
					cpuFilter.List = new ProjectTargetComputerTargetProcessCPUTraceFilterList();
				}
				// recordCpuTimesCheckBox also sets RecordCPUTimes.Enabled in the advanced section,
				// so the CPU filter list and CPU-time recording are switched on and off together.
				cpuFilter.List.Enabled = this.recordCpuTimesCheckBox.Checked;
				filterEntries = new System.Collections.ArrayList();
				filterEntries.AddRange((System.Collections.ICollection)((IFilterListControl)this.logPanel).Entries);
				cpuFilter.List.ListEntry = new ListEntry[filterEntries.Count];
				for (int i = 0; i < filterEntries.Count; i++)
				{
					FilterEntry item = 
						filterEntries[i] as FilterEntry;
					ListEntry listEntry = new ListEntry
					{
						Value = item.Pattern,
						Included = item.IsIncluded,
						Excluded = item.IsExcluded
					};
					cpuFilter.List.ListEntry[i] = listEntry;
					System.Diagnostics.Debug.Assert(
						item.Pattern != StringTable.GetString(20652));
				}
				// The Advanced node is created here for the system-event settings. The advanced
				// options written near the end use the same object.
				if (targetProcess.Advanced == null)
				{
					targetProcess.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
				}
				if (targetProcess.Advanced.SystemEvents == null)
				{
					targetProcess.Advanced.SystemEvents = 
						new ProjectTargetComputerTargetProcessAdvancedSystemEvents();
				}
				// Each event kind gets a record flag, a capture-with-data flag and a byte limit.
				// The limits are cast from decimal to int, so fractions are truncated.
				targetProcess.Advanced.SystemEvents.RecordFileIOSpecified = true;
				targetProcess.Advanced.SystemEvents.RecordFileIO = 
						this.recordFileIOCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.RecordNetworkSpecified = true;
				targetProcess.Advanced.SystemEvents.RecordNetwork = 
						this.recordNetworkCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.RecordRegistrySpecified = true;
				targetProcess.Advanced.SystemEvents.RecordRegistry = 
						this.recordRegistryCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.RecordDebugOutputSpecified = true;
				targetProcess.Advanced.SystemEvents.RecordDebugOutput = 
						this.recordDebugOutputCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.CaptureFileIOWithDataSpecified = true;
				targetProcess.Advanced.SystemEvents.CaptureNetworkWithDataSpecified = true;
				targetProcess.Advanced.SystemEvents.CaptureRegistryWithDataSpecified = true;
				targetProcess.Advanced.SystemEvents.CaptureFileIOWithData = 
						this.captureFileIODataCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.CaptureNetworkWithData = 
						this.captureNetworkDataCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.CaptureRegistryWithData = 
						this.captureRegistryDataCheckBox.Checked;
				targetProcess.Advanced.SystemEvents.FileIODataLimit = 
						(int)this.fileIODataLimitNumeric.Value;
				targetProcess.Advanced.SystemEvents.NetworkDataLimit = 
						(int)this.networkDataLimitNumeric.Value;
				targetProcess.Advanced.SystemEvents.RegistryDataLimit = 
						(int)this.registryDataLimitNumeric.Value;
				targetProcess.Advanced.SystemEvents.FileIODataLimitSpecified = true;
				targetProcess.Advanced.SystemEvents.RegistryDataLimitSpecified = true;
				targetProcess.Advanced.SystemEvents.NetworkDataLimitSpecified = true;
				if (targetProcess.ThreadFilter == null)
				{
					targetProcess.ThreadFilter = new ProjectTargetComputerTargetProcessThreadFilter();
				}
				ProjectTargetComputerTargetProcessThreadFilter threadListFilter = 
					targetProcess.ThreadFilter;
				if (threadListFilter.List == null)
				{
					threadListFilter.List = new ProjectTargetComputerTargetProcessThreadFilterList();
				}
				threadListFilter.List.Enabled = this.threadFilterEnabledCheckBox.Checked;
				filterEntries = new System.Collections.ArrayList();
				// Thread filter patterns come from summaryPanel and are rebuilt from scratch like
				// the other lists.
				filterEntries.AddRange((System.Collections.ICollection)((IFilterListControl)this.summaryPanel).Entries);
				threadListFilter.List.ListEntry = new ListEntry[filterEntries.Count];
				for (int i = 0; i < filterEntries.Count; i++)
				{
					FilterEntry item = 
						filterEntries[i] as FilterEntry;
					ListEntry listEntry = new ListEntry
					{
						Value = item.Pattern,
						Included = item.IsIncluded,
						Excluded = item.IsExcluded
					};
					threadListFilter.List.ListEntry[i] = listEntry;
					System.Diagnostics.Debug.Assert(
						item.Pattern != StringTable.GetString(20652));
				}
				filterEntries = new System.Collections.ArrayList();
				filterEntries.AddRange((System.Collections.ICollection)((IFilterListControl)this.settingsHolder).Entries);
				// Unlike the other filters, the blackbox filter and its list are always created
				// new, so nothing from an earlier BlackboxFilter survives this call. The ListEntry
				// array is sized before the enable flags are written.
				targetProcess.BlackboxFilter = new ProjectTargetComputerTargetProcessBlackboxFilter();
				targetProcess.BlackboxFilter.List = new ProjectTargetComputerTargetProcessBlackboxFilterList
				{
					ListEntry = new ListEntry[filterEntries.Count]
				};
				// Enabled mirrors the inverted TraceSystemInternals flag, so it ends up equal to
				// autoSaveCheckBox.Checked. Any exception in these three assignments is swallowed
				// and the loop below still runs.
				try
				{
					targetProcess.BlackboxFilter.List.Enabled = !targetProcess.Filter.
							TraceSystemInternals;
					targetProcess.BlackboxFilter.List.IncludeExceptions = 
							this.cacheSizeCheckBox.Checked;
					targetProcess.BlackboxFilter.List.IncludeExceptionsSpecified = true;
				}
				catch
				{
				}
				for (int i = 0; i < filterEntries.Count; i++)
				{
					FilterEntry item = 
						filterEntries[i] as FilterEntry;
					// Blackbox entries also carry the entry's Group as an int, with GroupSpecified
					// set. This is the only list in the method that records a group.
					ListEntry listEntry = new ListEntry
					{
						Value = item.Pattern,
						Included = item.IsIncluded,
						Excluded = item.IsExcluded,
						Group = (int)item.Group,
						GroupSpecified = true
					};
					targetProcess.BlackboxFilter.List.ListEntry[i] = listEntry;
					System.Diagnostics.Debug.Assert(
						item.Pattern != StringTable.GetString(20652));
				}
				if (targetProcess.PerformanceCounter == null)
				{
					targetProcess.PerformanceCounter = 
						new ProjectTargetComputerTargetProcessPerformanceCounter();
				}
				ProjectTargetComputerTargetProcessPerformanceCounter performanceCounter = 
					targetProcess.PerformanceCounter;
				// The counter list is replaced and sized from progressPanel.Counters.Count. The
				// loop relies on that count matching the number of items the enumeration yields;
				// more items would overrun the array.
				performanceCounter.List = new ProjectTargetComputerTargetProcessPerformanceCounterList
				{
					PerformanceCounterEntry = new 
						Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry
						[this.progressPanel.Counters.Count]
				};
				int j = 0;
				foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry item in this.progressPanel.Counters)
				{
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry initialPCE = item;
					// New entry objects are built, so the configuration does not hold references
					// to the panel's own entries. Only IsEnabled and Path are carried across.
					Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry newPCE = 
						new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry();
					performanceCounter.List.PerformanceCounterEntry[j++] = newPCE;
					newPCE.IsEnabled = initialPCE.IsEnabled;
					newPCE.Path = initialPCE.Path;
				}
				// The counter list is always marked enabled, and the refresh rate is converted
				// from the control's decimal to double.
				performanceCounter.List.Enabled = true;
				performanceCounter.List.RefreshRate = (double)this.refreshRateNumeric.Value;
				if (targetProcess.UserMarksDataProvider == null)
				{
					targetProcess.UserMarksDataProvider = 
						new ProjectTargetComputerTargetProcessUserMarksDataProvider();
				}
				ProjectTargetComputerTargetProcessUserMarksDataProvider provider = 
					targetProcess.UserMarksDataProvider;
				// The empty entry array set here is replaced two statements later by the cloned
				// entries. Only the Enabled flag from this initializer has a lasting effect.
				provider.List = new ProjectTargetComputerTargetProcessUserMarksDataProviderList
				{
					UserMarksDataProviderEntry = new
						Pelreza.SpeedTrace.Migration.TraceOutputV1_3.UserMarksDataProviderEntry[0],
					Enabled = this.autoSaveCheck.Checked
				};
				// The entries come from a Clone of the actionButton's UserMarksProviders list, not
				// from that list directly.
				provider.List.UserMarksDataProviderEntry = ProjectCloner.
						Clone<ProjectTargetComputerTargetProcessUserMarksDataProviderList>(this.actionButton.
						UserMarksProviders).UserMarksDataProviderEntry;
				// The start trigger is filled in depth order: Arming, then MethodBased, then
				// CallstackStartEvent, then Callstack, then Method and ParentMethod. Each level is
				// created if missing before its children are touched, because every assignment
				// dereferences the whole chain.
				if (targetProcess.Trigger == null)
				{
					targetProcess.Trigger = new ProjectTargetComputerTargetProcessTrigger();
				}
				ProjectTargetComputerTargetProcessTrigger projectTargetComputerTargetProcessTrigger = 
					targetProcess.Trigger;
				if (projectTargetComputerTargetProcessTrigger.Start == null)
				{
					projectTargetComputerTargetProcessTrigger.Start = 
						new ProjectTargetComputerTargetProcessTriggerStart();
				}

				if (projectTargetComputerTargetProcessTrigger.Start.Arming == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming = 
						new ProjectTargetComputerTargetProcessTriggerStartArming();
				}
				projectTargetComputerTargetProcessTrigger.Start.Arming.Immediate = 
					this.immediateStartCheckBox.Checked;
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased = 
						new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased();
				}
				projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.Enabled = 
					this.confirmCheck.Checked;
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent =
						new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent
						();
				}
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.Callstack == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
							CallstackStartEvent.Callstack = new Callstack();
				}
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.Callstack.Method == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
							CallstackStartEvent.Callstack.Method = new CallstackMethod();
				}
				projectTargetComputerTargetProcessTrigger.Start.Arming.
						MethodBased.CallstackStartEvent.Callstack.Method.Name = 
						this.startMethodTextBox.Text;
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.Callstack.ParentMethod == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.
							MethodBased.CallstackStartEvent.Callstack.ParentMethod = 
							new CallstackParentMethod();
				}
				projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Name = 
					this.startParentMethodTextBox.Text;
				projectTargetComputerTargetProcessTrigger.Start.Arming.
						MethodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled = 
						this.startParentMethodCheckBox.Checked;
				if (projectTargetComputerTargetProcessTrigger.Start.WakeupTime == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.WakeupTime = 
						new ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
				}
				// The wakeup delay value is converted to double. Its unit text is parsed by the
				// same ParseRecordingStartDelayUnit helper that is used for the start-delay and
				// stop-delay units.
				projectTargetComputerTargetProcessTrigger.Start.WakeupTime.Value = 
						System.Convert.ToDouble(this.wakeupTimeNumeric.Value);
				projectTargetComputerTargetProcessTrigger.Start.WakeupTime.Unit = 
						this.ParseRecordingStartDelayUnit(this.wakeupTimeUnitComboBox.Text);
				projectTargetComputerTargetProcessTrigger.Start.WakeupTime.CPUThresholdSpecified = true;
				// The wakeup CPU threshold is read from limitNumeric, which is a different control
				// from the trace buffer's limitInput.
				projectTargetComputerTargetProcessTrigger.Start.WakeupTime.CPUThreshold = System.Convert.ToDouble(
						this.limitNumeric.Value);
				if (projectTargetComputerTargetProcessTrigger.Start.Arming.
						MethodBased.CallstackStartEvent.RecordingStartDelay == null)
				{
					projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
							CallstackStartEvent.RecordingStartDelay = new 
							ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay();
				}
				projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.RecordingStartDelay.Value = System.Convert.ToDouble(
						this.startDelayNumeric.Value);
				projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.RecordingStartDelay.Unit = this.ParseRecordingStartDelayUnit(
						this.startDelayUnitComboBox.Text);
				// Convert.ToInt32 rounds the decimal to the nearest integer. A value outside the
				// int range throws OverflowException, which the outer catch reports.
				projectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.
						CallstackStartEvent.NumberOfCalls = System.Convert.ToInt32(
						this.numberOfCallsNumeric.Value);
				// The stop trigger mirrors the start side: a Disarming node with a method-based
				// callstack event, plus a RecordingStopDelay with its own value, unit, enable flag
				// and CPU threshold.
				if (projectTargetComputerTargetProcessTrigger.Stop == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop = 
						new ProjectTargetComputerTargetProcessTriggerStop();
				}
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming = 
						new ProjectTargetComputerTargetProcessTriggerStopDisarming();
				}
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.Enabled = 
						this.stopTriggerCheckBox.Checked;
				if (projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay =
						new ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay();
				}
				projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Value = System.Convert.ToDouble(
						this.stopDelayNumeric.Value);
				projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Unit = 
						this.ParseRecordingStartDelayUnit(this.stopDelayUnitComboBox.Text);
				projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Enabled = 
						this.stopDelayCheckBox.Checked;
				projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.CPUThresholdSpecified = true;
				// The stop-delay CPU threshold comes from cacheLimitNumeric.
				projectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.CPUThreshold = System.Convert.ToDouble(
						this.cacheLimitNumeric.Value);
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased = 
						new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased();
				}
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.
						MethodBased.CallstackStopEvent == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.
							CallstackStopEvent = new 
							ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent
							();
				}
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack = new Callstack();
				}
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method = new CallstackMethod();
				}
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method.Name = this.stopMethodTextBox.Text;
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod = new CallstackParentMethod();
				}
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Name = 
					this.stopParentMethodTextBox.Text;
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Enabled = 
					this.stopParentMethodCheckBox.Checked;
				// NumberOfReturns is rounded with Convert.ToInt32, the same way as NumberOfCalls
				// on the start side.
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.
						NumberOfReturns = System.Convert.ToInt32(this.numberOfReturnsNumeric.Value);
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation = new 
							ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation(
							);
				}
				if (projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger == null)
				{
					projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger = new 
							ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger(
							);
				}
				// IsCyclic sits under the stop event's post-stop operation, and five nested levels
				// are created above it if missing.
				projectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger.IsCyclic = this.cyclicTriggerCheckBox.Checked;
				// ExtraLines is created if missing, but this method writes nothing into it.
				if (targetProcess.ExtraLines == null)
				{
					targetProcess.ExtraLines = new ProjectTargetComputerTargetProcessExtraLines();
				}
				if (targetProcess.StartCommand == null)
				{
					targetProcess.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
				}
				ProjectTargetComputerTargetProcessStartCommand jobs = targetProcess.StartCommand;
				// Location comes from the CurrentServiceName property, not from a text box.
				// WorkingDirectory and Arguments come from the path and service-name boxes.
				jobs.Location = this.CurrentServiceName;
				jobs.WorkingDirectory = this.pathTextBox.Text;
				jobs.Arguments = this.serviceNameTextBox.Text;
				targetProcess.StartArguments = this.fileNameTextBox.Text;
				targetProcess.ApplicationPoolFilter = this.nameBox.Text;
				// The invariant culture fixes the number format regardless of the user's locale,
				// so 3 becomes "3" and 2.5 becomes "2.5", never "2,5".
				targetProcess.Count = this.stepInput.Value.ToString(
						System.Globalization.CultureInfo.InvariantCulture);
				jobs.StartFromDesktopSpecified = true;
				// StartFromDesktop is true only while useFileRadioButton is selected.
				jobs.StartFromDesktop = this.useFileRadioButton.Checked;
				if (targetProcess.CallbackAPI == null)
				{
					targetProcess.CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI();
				}
				// The callback API section follows one pattern throughout: create the node chain,
				// then write an Enabled flag and a function name taken from a checkbox and a text
				// box pair.
				ProjectTargetComputerTargetProcessCallbackAPI api = targetProcess.CallbackAPI;
				if (api.DllToBeCalled == null)
				{
					api.DllToBeCalled = new ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled();
				}
				api.DllToBeCalled.DllName = this.callbackDllTextBox.Text;

				if (api.TriggerFunctionCallbacks == null)
				{
					api.TriggerFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks();
				}
				if (api.TriggerFunctionCallbacks.StartTriggerCallback == null)
				{
					api.TriggerFunctionCallbacks.StartTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback();
				}
				api.TriggerFunctionCallbacks.StartTriggerCallback.Enabled = 
						this.startTriggerCallbackCheckBox.Checked;
				if (api.TriggerFunctionCallbacks.StartTriggerCallback.Function == null)
				{
					api.TriggerFunctionCallbacks.StartTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction();
				}
				api.TriggerFunctionCallbacks.StartTriggerCallback.Function.Name = 
						this.startTriggerCallbackTextBox.Text;
				if (api.TriggerFunctionCallbacks.StopTriggerCallback == null)
				{
					api.TriggerFunctionCallbacks.StopTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback();
				}
				api.TriggerFunctionCallbacks.StopTriggerCallback.Enabled = 
						this.stopTriggerCallbackCheckBox.Checked;
				if (api.TriggerFunctionCallbacks.StopTriggerCallback.Function == null)
				{
					api.TriggerFunctionCallbacks.StopTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction();
				}
				api.TriggerFunctionCallbacks.StopTriggerCallback.Function.Name = 
						this.stopTriggerCallbackTextBox.Text;
				if (api.EnterLeaveCallbacks == null)
				{
					api.EnterLeaveCallbacks = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks();
				}
				if (api.EnterLeaveCallbacks.MethodEnterCallback == null)
				{
					api.EnterLeaveCallbacks.MethodEnterCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback();
				}
				api.EnterLeaveCallbacks.MethodEnterCallback.Enabled = 
						this.methodEnterCallbackCheckBox.Checked;
				if (api.EnterLeaveCallbacks.MethodEnterCallback.Function == null)
				{
					api.EnterLeaveCallbacks.MethodEnterCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction();
				}
				api.EnterLeaveCallbacks.MethodEnterCallback.Function.Name = 
						this.methodEnterCallbackTextBox.Text;
				if (api.EnterLeaveCallbacks.MethodLeaveCallback == null)
				{
					api.EnterLeaveCallbacks.MethodLeaveCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback();
				}
				api.EnterLeaveCallbacks.MethodLeaveCallback.Enabled = 
						this.methodLeaveCallbackCheckBox.Checked;
				if (api.EnterLeaveCallbacks.MethodLeaveCallback.Function == null)
				{
					api.EnterLeaveCallbacks.MethodLeaveCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction();
				}
				api.EnterLeaveCallbacks.MethodLeaveCallback.Function.Name = 
						this.methodLeaveCallbackTextBox.Text;
				if (api.TraceFunctionCallbacks == null)
				{
					api.TraceFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks();
				}
				if (api.TraceFunctionCallbacks.StartTraceCallback == null)
				{
					api.TraceFunctionCallbacks.StartTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback();
				}
				api.TraceFunctionCallbacks.StartTraceCallback.Enabled = 
						this.startTraceCallbackCheckBox.Checked;
				if (api.TraceFunctionCallbacks.StartTraceCallback.Function == null)
				{
					api.TraceFunctionCallbacks.StartTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction();
				}
				api.TraceFunctionCallbacks.StartTraceCallback.Function.Name = 
						this.startTraceCallbackTextBox.Text;
				if (api.TraceFunctionCallbacks.StopTraceCallback == null)
				{
					api.TraceFunctionCallbacks.StopTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback();
				}
				api.TraceFunctionCallbacks.StopTraceCallback.Enabled = 
						this.stopTraceCallbackCheckBox.Checked;
				if (api.TraceFunctionCallbacks.StopTraceCallback.Function == null)
				{
					api.TraceFunctionCallbacks.StopTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction();
				}
				api.TraceFunctionCallbacks.StopTraceCallback.Function.Name = 
						this.stopTraceCallbackTextBox.Text;
				if (api.CallbackAPIParameters == null)
				{
					api.CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters();
				}
				if (api.CallbackAPIParameters.AccessArguments == null)
				{
					api.CallbackAPIParameters.AccessArguments = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments();
				}
				// dataFilterEnabledCheckBox is the same control that enables the data trace filter
				// list above.
				api.CallbackAPIParameters.AccessArguments.Enabled = 
						this.dataFilterEnabledCheckBox.Checked;
				if (api.CallbackAPIParameters.AccessReturnValue == null)
				{
					api.CallbackAPIParameters.AccessReturnValue = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue();
				}
				api.CallbackAPIParameters.AccessReturnValue.Enabled = 
						this.accessReturnValueCheckBox.Checked;
				if (api.CallbackAPIParameters.MaxTraceStringLength == null)
				{
					api.CallbackAPIParameters.MaxTraceStringLength = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength();
				}
				long maxString;
				// Empty, non-numeric or out-of-range text fails TryParse and falls back to 256.
				// For example, "abc" stores 256 and "1024" stores 1024. No range check beyond the
				// long type is applied.
				if (!long.TryParse(
						this.maxTraceStringLengthTextBox.Text, out maxString))
				{
					maxString = 256;
				}
				api.CallbackAPIParameters.MaxTraceStringLength.Value = maxString;
				if (targetProcess.Advanced == null)
				{
					targetProcess.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
				}
				if (targetProcess.Advanced.FilterPermanent == null)
				{
					targetProcess.Advanced.FilterPermanent = 
						new ProjectTargetComputerTargetProcessAdvancedFilterPermanent();
				}
				targetProcess.Advanced.FilterPermanent.IncludeTinyMethodsSpecified = true;
				targetProcess.Advanced.FilterPermanent.IncludeTinyMethods = 
						this.includeTinyMethodsCheckBox.Checked;
				if (targetProcess.Advanced.AccessSnapshots == null)
				{
					targetProcess.Advanced.AccessSnapshots = new 
							ProjectTargetComputerTargetProcessAdvancedAccessSnapshots();
				}
				if (targetProcess.Advanced.EnableJITCompilation == null)
				{
					targetProcess.Advanced.EnableJITCompilation = new 
							ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation();
				}
				if (targetProcess.Advanced.TraceUnmanagedCode == null)
				{
					targetProcess.Advanced.TraceUnmanagedCode = new 
							ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode();
				}
				if (targetProcess.Advanced.DisableInlining == null)
				{
					targetProcess.Advanced.DisableInlining = new 
							ProjectTargetComputerTargetProcessAdvancedDisableInlining();
				}
				if (targetProcess.Advanced.RestrictToOneCpu == null)
				{
					targetProcess.Advanced.RestrictToOneCpu = new 
							ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu();
				}
				if (targetProcess.Advanced.DisableThreadMonitoring == null)
				{
					targetProcess.Advanced.DisableThreadMonitoring = new 
							ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring();
				}
				if (targetProcess.Advanced.ThreadSuspendMonitoring == null)
				{
					targetProcess.Advanced.ThreadSuspendMonitoring = new 
							ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring();
				}
				// EnabledSpecified is set before Enabled itself is written further down. Both
				// assignments go to the same object, so the order does not matter.
				targetProcess.Advanced.ThreadSuspendMonitoring.EnabledSpecified = true;
				if (targetProcess.Advanced.UseCallbackReturnValue == null)
				{
					targetProcess.Advanced.UseCallbackReturnValue = new 
							ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue();
				}
				if (targetProcess.Advanced.ShowInternalInformation == null)
				{
					targetProcess.Advanced.ShowInternalInformation = new 
							ProjectTargetComputerTargetProcessAdvancedShowInternalInformation();
				}
				targetProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverheadSpecified = true;
				targetProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverhead = 
						this.showMapperOverheadCheckBox.Checked;
				// write value
				targetProcess.Advanced.FilterPermanent.Enabled = this.filterPermanentCheckBox.
						Checked;
				targetProcess.Advanced.AccessSnapshots.Enabled = this.accessSnapshotsCheckBox.
						Checked;
				// JIT compilation is enabled from confirmCheckBox. Note that confirmCheck, without
				// the suffix, is a separate control that drives the method-based start arming.
				targetProcess.Advanced.EnableJITCompilation.Enabled = 
						this.confirmCheckBox.Checked;
				targetProcess.Advanced.TraceUnmanagedCode.Enabled = 
						this.traceUnmanagedCodeCheckBox.Checked;
				targetProcess.Advanced.DisableInlining.Enabled = 
						this.disableInliningCheckBox.Checked;
				if (targetProcess.Advanced.UsePreInstrumentedAssemblies == null)
				{
					targetProcess.Advanced.UsePreInstrumentedAssemblies = new
							ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies();
				}
				if (targetProcess.Advanced.GeneratePreInstrumentedAssemblies == null)
				{
					targetProcess.Advanced.GeneratePreInstrumentedAssemblies =
							new ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies();
				}
				targetProcess.Advanced.UsePreInstrumentedAssemblies.Enabled = 
						this.usePreInstrumentedCheckBox.Checked;
				targetProcess.Advanced.GeneratePreInstrumentedAssemblies.Enabled = 
						this.generatePreInstrumentedCheckBox.Checked;
				targetProcess.Advanced.RestrictToOneCpu.Enabled = 
						this.restrictToOneCpuCheckBox.Checked;
				// The affinity is a mask with one bit set at the chosen CPU index: index 0 gives 1
				// and index 3 gives 2³ = 8. Math.Pow returns a double, which is cast to int.
				targetProcess.Advanced.RestrictToOneCpu.Affinity = (int)Math.Pow(2, 
						(double)this.cpuIndexNumeric.Value);
				// When all CPUs are selected, the single-CPU mask is replaced by 0. This runs
				// after the mask is computed, so the checkbox always wins.
				if (this.allCpusCheckBox.Checked)
				{
					targetProcess.Advanced.RestrictToOneCpu.Affinity = 0;
				}
				targetProcess.Advanced.ThreadSuspendMonitoring.Enabled = 
						this.threadSuspendMonitoringCheckBox.Checked;
				if (targetProcess.Advanced.TraceGCDetails == null)
				{
					targetProcess.Advanced.TraceGCDetails = new 
							ProjectTargetComputerTargetProcessAdvancedTraceGCDetails();
				}
				targetProcess.Advanced.TraceGCDetails.Enabled = 
						this.traceGCDetailsCheckBox.Checked;
				targetProcess.Advanced.DisableThreadMonitoring.Enabled = 
						this.disableThreadMonitoringCheckBox.Checked;
				targetProcess.Advanced.UseCallbackReturnValue.Enabled = 
						this.useCallbackReturnValueCheckBox.Checked;
				// The megabyte value is multiplied as a decimal by BytesPerMegabyte and then
				// rounded to a long by Convert.ToInt64.
				targetProcess.Advanced.GlobalMemorySize = 
						System.Convert.ToInt64((this.globalMemorySizeNumeric.Value * new decimal(BytesPerMegabyte)));
				// These four Advanced children are always replaced with new objects, unlike the
				// lazily created nodes above, so only the properties set in their initializers
				// remain.
				targetProcess.Advanced.GetCrashedProcesses = 
						new ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses
						{
							Enabled = this.getCrashedProcessesCheckBox.Checked,
							EnabledSpecified = true
						};
				targetProcess.Advanced.UserTrace = 
						new ProjectTargetComputerTargetProcessAdvancedUserTrace
						{
							Enabled = this.userTraceCheckBox.Checked,
							EnabledSpecified = true
						};
				targetProcess.Advanced.WriteSyncPoints = 
						new ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints
						{
							Enabled = this.advancedCheck.Checked,
							EnabledSpecified = true
						};
				targetProcess.Advanced.RecordCPUTimes =
						new ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes
						{
							Enabled = this.recordCpuTimesCheckBox.Checked,
							TypeSpecified = true,
							Type = this.processAndThreadCpuTimesRadioButton.Checked ? 
									(int)ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.ProcessAndThread : 
									(int)ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.Process,
							EnabledSpecified = true,
							Threshold = (double)(long)this.cpuThresholdNumeric.Value,
							ThresholdSpecified = true,
						};
				// The Specified flag is set even when the interval below is not copied. In that
				// case the value on the freshly created WriteSyncPoints object is the one marked
				// present.
				targetProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytesSpecified = true;
				// The interval is copied from the panel's TargetProject when it exists. Any null
				// node or missing index along that path throws inside this try and is swallowed,
				// leaving the interval unset.
				try
				{
					if (this.TargetProject != null)
					{
						targetProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytes = 
								this.TargetProject.TargetComputer[0].
										TargetProcess[0].Advanced.WriteSyncPoints.SyncPointIntervalInBytes;
					}
				}
				catch
				{
				}
				// In read-only mode the start arguments are normalised and wrapped. Leading and
				// trailing spaces are removed, then every leading and trailing double quote, then
				// spaces again, and the result is placed between StringTable strings 2748 and
				// 2751. For example, ` "a b" ` becomes `a b` before it is wrapped.
				if (this.IsReadOnly)
				{
					jobs.Arguments = jobs.Arguments.Trim(' ');
					jobs.Arguments = jobs.Arguments.Trim('\"');
					jobs.Arguments = jobs.Arguments.Trim(' ');
					jobs.Arguments = StringTable.GetString(2748) + 
					jobs.Arguments + StringTable.GetString(2751);
				}
			}
			catch (Exception ex)
			{
				// The exception is not rethrown. The caller cannot tell that writing failed, and
				// the configuration keeps whatever was written before the failing statement.
				MainForm.LogException(ex);
				this.ReportError(StringTable.GetString(3809), new object[0]);
			}
		}
	}
}
