using System;
using System.IO;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration;
using Xunit;
using V11 = Pelreza.SpeedTrace.Migration.TraceOutputV1_1;
using V12 = Pelreza.SpeedTrace.Migration.TraceOutputV1_2;
using V13 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// Older files, written with the schema classes of their version, are upgraded to the
    /// current schema by the converters the programs call.
    /// </summary>
    public class MigrationTests
    {
        static string Write<T>(T content)
        {
            string file = Path.Combine(Path.GetTempPath(), "migration-" + Guid.NewGuid() + ".xml");
            using (var stream = File.Create(file))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, content);
            }
            return file;
        }

        static V11.TraceOutput OutputV11()
        {
            return new V11.TraceOutput
            {
                SchemaVersion = "1.1", ProductVersion = "1.0.7", GUID = "out-1", Infos = "run 7",
                SynchroTime = new V11.TraceOutputSynchroTime
                {
                    Time = new V11.TraceOutputSynchroTimeTime { value = new DateTime(2011, 5, 4, 3, 2, 1) },
                    Ticks = new V11.TraceOutputSynchroTimeTicks { count = 123456789 },
                },
                TraceItems = new V11.TraceOutputTraceItems { ClockSpeed = 2400000000, StartHighTime = 77, StartThreadID = 4242, TraceEndIndex = 900, TraceEndIndexSpecified = true },
                ProfilerOverhead = new V11.TraceOutputProfilerOverhead { TimeWithChildren = 12, TimeWithoutChildren = 5 },
                Methods = new[] { new V11.TraceOutputMethod { ID = 1, Name = "App.Main" }, new V11.TraceOutputMethod { ID = 2, Name = "App.Run" } },
                Project = new V11.Project
                {
                    SchemaVersion = "1.1", GUID = "proj-1", Name = "demo",
                    TargetComputer = new[]
                    {
                        new V11.ProjectTargetComputer
                        {
                            Name = ".",
                            TargetProcess = new[]
                            {
                                new V11.ProjectTargetComputerTargetProcess
                                {
                                    Name = "app.exe", Enabled = true,
                                    StartCommand = new V11.ProjectTargetComputerTargetProcessStartCommand { Location = @"C:\app\app.exe", Arguments = "-x" },
                                    TraceBuffer = new V11.ProjectTargetComputerTargetProcessTraceBuffer { Limit = 64, Kind = V11.ProjectTargetComputerTargetProcessTraceBufferKind.WrapAround },
                                    ThreadTracing = new V11.ProjectTargetComputerTargetProcessThreadTracing { Kind = V11.ProjectTargetComputerTargetProcessThreadTracingKind.Single },
                                    Filter = new V11.ProjectTargetComputerTargetProcessFilter
                                    {
                                        InclusionList = new V11.ProjectTargetComputerTargetProcessFilterInclusionList { Enabled = true, ListEntry = new[] { new V11.ListEntry { Value = "App.*" } } },
                                        ExclusionList = new V11.ProjectTargetComputerTargetProcessFilterExclusionList { Enabled = false, ListEntry = new[] { new V11.ListEntry { Value = "System.*" } } },
                                    },
                                    Trigger = new V11.ProjectTargetComputerTargetProcessTrigger
                                    {
                                        Start = new V11.ProjectTargetComputerTargetProcessTriggerStart
                                        {
                                            Arming = new V11.ProjectTargetComputerTargetProcessTriggerStartArming
                                            {
                                                MethodBased = new V11.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased
                                                {
                                                    Enabled = true,
                                                    CallstackStartEvent = new V11.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent
                                                    {
                                                        Callstack = new V11.Callstack { Method = new V11.CallstackMethod { Name = "App.Run" } },
                                                        NumberOfCalls = 3,
                                                        RecordingStartDelay = new V11.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay
                                                        { Value = 250, Unit = V11.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.MilliSeconds },
                                                    },
                                                },
                                            },
                                        },
                                    },
                                },
                            },
                        },
                    },
                },
            };
        }

        [Fact]
        public void ATraceOutputOfVersion11IsUpgradedWithItsProject()
        {
            V13.TraceOutput output = OutputConverter.LoadOutput(Write(OutputV11()));

            Assert.Equal(VersionInfo.LatestVersionOfOutput, output.SchemaVersion);
            Assert.Equal("1.0.7", output.ProductVersion);
            Assert.Equal("run 7", output.Infos);
            Assert.Equal(123456789, output.SynchroTime.Ticks.count);
            Assert.Equal(4242u, output.TraceItems.StartThreadID);
            Assert.True(output.TraceItems.TraceEndIndexSpecified);
            Assert.Equal(12, output.ProfilerOverhead.TimeWithChildren);
            Assert.Equal(new[] { "App.Main", "App.Run" }, Array.ConvertAll(output.Methods, m => m.Name));
            Assert.Equal("proj-1", output.GenerationProjectGUID);

            V13.ProjectTargetComputerTargetProcess process = output.Project.TargetComputer[0].TargetProcess[0];
            Assert.Equal(VersionInfo.LatestVersionOfProject, output.Project.SchemaVersion);
            Assert.Equal(@"C:\app\app.exe", process.StartCommand.Location);
            Assert.Equal(V13.ProjectTargetComputerTargetProcessTraceBufferKind.WrapAround, process.TraceBuffer.Kind);
            Assert.Equal(V13.ProjectTargetComputerTargetProcessThreadTracingKind.CurrentThread, process.ThreadTracing.Kind);
            // The two old lists become one list whose entries carry their kind and their list's state.
            Assert.True(process.Filter.List.Enabled);
            Assert.Collection(process.Filter.List.ListEntry,
                e => { Assert.Equal("App.*", e.Value); Assert.True(e.Included); Assert.True(e.Active); },
                e => { Assert.Equal("System.*", e.Value); Assert.True(e.Excluded); Assert.False(e.Active); });
            var startEvent = process.Trigger.Start.Arming.MethodBased.CallstackStartEvent;
            Assert.Equal("App.Run", startEvent.Callstack.Method.Name);
            Assert.Equal(3, startEvent.NumberOfCalls);
            Assert.Equal(V13.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.milliseconds, startEvent.RecordingStartDelay.Unit);
        }

        [Fact]
        public void ATraceOutputOfVersion12IsUpgraded()
        {
            var old = new V12.TraceOutput
            {
                SchemaVersion = "1.2", ProductVersion = "1.1.0",
                SynchroTime = new V12.TraceOutputSynchroTime { Time = new V12.TraceOutputSynchroTimeTime(), Ticks = new V12.TraceOutputSynchroTimeTicks { count = 5 }, Frequency = new V12.TraceOutputSynchroTimeFrequency { value = 1000 } },
                TraceItems = new V12.TraceOutputTraceItems { ClockSpeed = 3000 },
                ProfilerOverhead = new V12.TraceOutputProfilerOverhead(),
                Methods = new[] { new V12.TraceOutputMethod { ID = 9, Name = "Lib.Work" } },
                Project = new V12.Project
                {
                    SchemaVersion = "1.2", GUID = "proj-2",
                    TargetComputer = new[] { new V12.ProjectTargetComputer { Name = "host", TargetProcess = new[] { new V12.ProjectTargetComputerTargetProcess { Name = "svc.exe", Enabled = true } } } },
                },
            };

            V13.TraceOutput output = OutputConverter.LoadOutput(Write(old));

            Assert.Equal(VersionInfo.LatestVersionOfOutput, output.SchemaVersion);
            Assert.Equal(1000, output.SynchroTime.Frequency.value);
            Assert.Equal(3000, output.TraceItems.ClockSpeed);
            Assert.Equal(9, output.Methods[0].ID);
            Assert.Equal("svc.exe", output.Project.TargetComputer[0].TargetProcess[0].Name);
            Assert.Equal("proj-2", output.Project.GUID);
        }

        [Fact]
        public void AMergedTraceOutputKeepsItsMergedOutputsWhenLoaded()
        {
            V13.TraceOutput merged = OutputConverter.CreateDefaultOutput();
            merged.ProductVersion = "2.0.0";
            merged.SynchroTime = new V13.TraceOutputSynchroTime { Time = new V13.TraceOutputSynchroTimeTime(), Ticks = new V13.TraceOutputSynchroTimeTicks() };
            merged.TraceItems = new V13.TraceOutputTraceItems { PID = "12" };
            merged.ProfilerOverhead = new V13.TraceOutputProfilerOverhead();
            merged.Project = ProjectConverter.CreateDefaultProject(Guid.Empty);
            merged.MergedOutputs = new[] { new V13.TraceOutput { Path = "a.dal" }, new V13.TraceOutput { Path = "b.dal" } };

            V13.TraceOutput output = OutputConverter.LoadOutput(Write(merged));

            Assert.Equal(new[] { "a.dal", "b.dal" }, Array.ConvertAll(output.MergedOutputs, o => o.Path));
            Assert.Equal("12", output.TraceItems.PID);
        }

        [Fact]
        public void AFileOfAnUnknownVersionIsRefused()
        {
            var newer = new V13.Project { SchemaVersion = "9.9", GUID = Guid.NewGuid().ToString() };
            Assert.Throws<NotImplementedException>(() => ProjectConverter.LoadProject(Write(newer)));
        }

        [Fact]
        public void ATraceOfThisReleaseWithABuildNumberIsNotTakenForANewerOne()
        {
            var output = new V13.TraceOutput { ProductVersion = VersionInfo.VersionWithoutBuild + ".5" };
            Assert.True(VersionInfo.DoVersionCheck(output) >= 0);
        }

        [Fact]
        public void ProfileFiltersOfVersions11And12AreUpgraded()
        {
            foreach (string version in new[] { "1.1", "1.2" })
            {
                var entry = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilterProfileFilterEntry
                {
                    FunctionPattern = "App.*", ModulePath = "app.exe", Included = true, Thread = 7,
                    RangeNumberOfCalls = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilterProfileFilterEntryRangeNumberOfCalls { Minimum = 2, Maximum = 20 },
                    RangeSUMOwnTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilterProfileFilterEntryRangeSUMOwnTime { Maximum = 1.5 },
                    RangeSUMTotalTime = new Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilterProfileFilterEntryRangeSUMTotalTime { Maximum = 2.5 },
                };
                string file = version == "1.1"
                    ? Write(new Pelreza.SpeedTrace.Migration.ProfileFilterV1_1.ProfileFilter { SchemaVersion = version, ProfileFilterEntry = new[] { entry } })
                    : Write(new Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilter { SchemaVersion = version, ProfileFilterEntry = new[] { entry } });

                var filter = ProfileFilterConverter.LoadOutput(file);

                Assert.Equal(VersionInfo.LatestVersionOfProfileFilter, filter.SchemaVersion);
                var upgraded = Assert.Single(filter.ProfileFilterEntry);
                Assert.Equal("App.*", upgraded.FunctionPattern);
                Assert.True(upgraded.Included);
                Assert.Equal(7ul, upgraded.Thread);
                Assert.Equal(20, upgraded.RangeNumberOfCalls.Maximum);
                Assert.Equal(2.5, upgraded.RangeSUMTotalTime.Maximum);
                Assert.False(upgraded.ExpandAnchestors);
            }
        }

        [Fact]
        public void APreprocessingFilterOfVersion11IsRead()
        {
            var old = new Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter
            {
                SchemaVersion = "1.1",
                RangeFilter = new Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilterRangeFilter { StartPosition = 10, EndPosition = 90 },
                MethodFilter = new[] { new Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilterFilterEntry { FunctionPattern = "App.*", Excluded = true } },
            };

            var filter = PreprocessingFilterConverter.LoadOutput(Write(old));

            Assert.Equal(90, filter.RangeFilter.EndPosition);
            Assert.True(Assert.Single(filter.MethodFilter).Excluded);
        }

        [Fact]
        public void TraceFiltersOfVersion12AreUpgraded()
        {
            var old = new Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilter
            {
                SchemaVersion = "1.2",
                TraceFilterEntry = new[]
                {
                    new Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilterTraceFilterEntry
                    {
                        FunctionPattern = "App.Run", Excluded = true, Thread = 3,
                        RangeCallNumber = new Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilterTraceFilterEntryRangeCallNumber { Maximum = 8 },
                        RangeAbsoluteTime = new Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilterTraceFilterEntryRangeAbsoluteTime(),
                        RangeTotalTime = new Pelreza.SpeedTrace.Migration.TraceFilterV1_2.TraceFilterTraceFilterEntryRangeTotalTime { Minimum = 0.5 },
                    },
                },
            };

            var filter = FilterConverter.LoadOutput(Write(old));

            Assert.Equal(VersionInfo.LatestVersionOfTraceFilter, filter.SchemaVersion);
            var entry = Assert.Single(filter.TraceFilterEntry);
            Assert.Equal("App.Run", entry.FunctionPattern);
            Assert.True(entry.Excluded);
            Assert.Equal(8, entry.RangeCallNumber.Maximum);
            Assert.Equal(0.5, entry.RangeTotalTime.Minimum);
        }

        [Fact]
        public void TheTraceAgentConfigurationGivesThePortAndRules()
        {
            var config = new Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0.TraceAgentConfiguration
            {
                SchemaVersion = "1.0", Port = 33500,
                TraceAgentSecurity = new Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0.TraceAgentConfigurationTraceAgentSecurity
                {
                    Rules = new[] { new Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0.Rule { Priority = 2 }, new Pelreza.SpeedTrace.Migration.TraceAgentSecurityV1_0.Rule { Priority = 1 } },
                },
            };

            var loaded = TraceAgentConfigurationConverter.LoadTraceAgentConfiguration(Write(config));

            Assert.Equal(33500, loaded.Port);
            Assert.Equal(new[] { 2, 1 }, Array.ConvertAll(loaded.TraceAgentSecurity.Rules, r => r.Priority));
        }
    }
}
