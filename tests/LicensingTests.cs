using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Pelreza.LicenseManager64;
using Pelreza.SpeedTrace.Migration;
using PelrezaInc;
using Xunit;

namespace SpeedTrace.Tests
{
    public class LicensingTests
    {
        static LicensingTests()
        {
            ChannelServices.RegisterChannel(new IpcClientChannel("licensing-tests", new BinaryClientFormatterSinkProvider()), false);
        }

        /// <summary>The licence check as TraceSession (001) and TraceProcessorX (007) make it: refused, evaluation over.</summary>
        [Fact]
        public void LicenceCheckRefusesOnThisMachine()
        {
            string licenseFile = SpeedTraceConfiguration.GetBestPath("SpeedTraceEnterprise.xml");
            using (var lm = new LicenseManager(null, licenseFile, "", "", "SpeedTrace", VersionInfo.VersionWithoutBuild, true))
            {
                bool oldExit = false, newExit = false;
                lm.Application_Exit += (sender, allowCancel) => oldExit = !allowCancel;
                lm.ApplicationExit += (sender, allowCancel) => newExit = !allowCancel;

                Assert.False(lm.CheckRegistry(true));
                Assert.False(lm.HasStandardRights(true));
                Assert.False(lm.HasProfessionalRights(true));
                Assert.False(lm.IsRegistered);
                Assert.Equal(0, lm.LicenseExpDays);
                Assert.Contains("No licence server", lm.RlmErrorMessage);

                lm.EnsureEvaluatioIsNotExpired();
                Assert.True(oldExit && newExit, "the evaluation must end the application, without cancel");
            }
        }

        /// <summary>The RLM host, started as 021 starts it, refuses a checkout and takes back only what it issued.</summary>
        [Fact]
        public void RlmHostRefusesCheckout()
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Programs.OutDir, "Pelreza.RLMhost.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Programs.OutDir,
            };
            using (var host = Process.Start(info))
            {
                try
                {
                    var rlm = (IRLM)Activator.GetObject(typeof(IRLM), "ipc://Port=8345/");
                    Programs.WaitUntil(() =>
                    {
                        try { rlm.Test(); return true; }
                        catch (Exception) when (!host.HasExited) { return false; }
                    }, "the RLM host answering on ipc://Port=8345");

                    long handle = rlm.rlm_init("SpeedTraceEnterprise.xml", "", "");
                    Assert.NotEqual(0, rlm.rlm_stat(handle));
                    long license = rlm.rlm_checkout(handle, "SpeedTrace", VersionInfo.VersionWithoutBuild, 1);
                    Assert.NotEqual(0, rlm.rlm_license_stat(license));
                    Assert.Contains("No licence server", rlm.rlm_errstring(handle, license, new byte[1024]));
                    Assert.Null(rlm.rlm_license_product(license));

                    Assert.Throws<ArgumentException>(() => rlm.rlm_stat(handle + 1));
                    Assert.Throws<ArgumentException>(() => rlm.rlm_license_stat(license + 1));
                    rlm.rlm_checkin(license);
                    Assert.Throws<ArgumentException>(() => rlm.rlm_license_stat(license));
                    rlm.rlm_close(handle);
                    Assert.False(host.HasExited);
                }
                finally
                {
                    if (!host.HasExited)
                        host.Kill();
                }
            }
        }
    }
}
