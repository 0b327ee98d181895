using System;
using System.IO;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using Xunit;

namespace SpeedTrace.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ASavedProjectLoadsAgainUnchanged()
        {
            var config = new ConfigurationXPT();
            ProjectTargetComputerTargetProcess process = config.Project.TargetComputer[0].TargetProcess[0];
            process.Name = "app";
            process.Enabled = true;
            process.StartCommand.Location = "/opt/app/app.exe";
            process.TraceBuffer.AutoSaveFileName = "app.dal";
            string file = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid() + ".xpt");
            config.SaveAs(file);

            ConfigurationXPT loaded = ConfigurationXPT.Load(file);

            Assert.Equal(config.ToXml(false), loaded.ToXml(false));
            Assert.Equal("/opt/app/app.exe", loaded.Project.TargetComputer[0].TargetProcess[0].StartCommand.Location);
        }

        [Fact]
        public void ACloneKeepsTheCpuFrequencyAndDelayTicks()
        {
            var process = new ConfigProcess { TriggerStartStartDelay = 2, CPUFrequency = 1000 };

            ConfigProcess clone = process.Clone();

            Assert.Equal(1000, clone.CPUFrequency);
            Assert.Equal(2000, clone.TriggerStartStartDelayTicks);
        }
    }
}
