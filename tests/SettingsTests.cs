using System;
using System.IO;
using Microsoft.Win32;
using Pelreza.SpeedTrace.Migration;
using Xunit;

namespace SpeedTrace.Tests
{
    /// <summary>
    /// Settings go through SpeedTraceConfiguration into the current user's registry key of the
    /// product (under Mono, its own registry store); each test removes the values it wrote.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        static readonly string[] Written = { "ShowNamespaces", "RecordingFilterMaxNumberOfEntries", "SimplifyFilter", "OutputDir", "HotspotDefaultThreshold" };

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SpeedTraceConfiguration.RegistryPath, true))
            {
                if (key == null) return;
                foreach (string name in Written) key.DeleteValue(name, false);
            }
        }

        [Fact]
        public void SettingsAreReadBackAsWrittenAndDefaultWhenAbsent()
        {
            Dispose();
            Assert.True(SpeedTraceConfiguration.ShowNamespaces);
            Assert.Equal(9999, SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries);
            Assert.Null(SpeedTraceConfiguration.SimplifyFilter);

            SpeedTraceConfiguration.ShowNamespaces = false;
            SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = 250;
            SpeedTraceConfiguration.SimplifyFilter = "System.*";
            SpeedTraceConfiguration.HotspotDefaultThreshold = 0.25;

            Assert.False(SpeedTraceConfiguration.ShowNamespaces);
            Assert.Equal(250, SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries);
            Assert.Equal("System.*", SpeedTraceConfiguration.SimplifyFilter);
            Assert.Equal(0.25, SpeedTraceConfiguration.HotspotDefaultThreshold);
        }

        [Fact]
        public void AStoredFolderHasTheProductPlaceholderAndVariablesExpandedAndIsCreated()
        {
            string root = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("ST_TEST_ROOT", root);
            SpeedTraceConfiguration.SetRegistryObject("OutputDir", "%ST_TEST_ROOT%/%ApplicationHandlingsNamen%");

            string dir = SpeedTraceConfiguration.OutputDir;

            Assert.StartsWith(Path.Combine(root, VersionInfo.ProductNameAndVersion), dir);
            Assert.True(Directory.Exists(dir.TrimEnd('\\')));
        }
    }
}
