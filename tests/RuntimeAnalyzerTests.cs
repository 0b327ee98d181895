using System.IO;
using System.Linq;
using Analysis;
using Xunit;

namespace SpeedTrace.Tests
{
    public class RuntimeAnalyzerTests
    {
        /// <summary>
        /// The start's first window, the application chooser, holds the Runtime Analyzer's licence (product "rta",
        /// or the suite's "stpAnalyzer" beside the studio); on this machine the licence is refused. (The start itself
        /// goes on to the options, whose filter list is a VirtualTreeEx, and stops there: see the README.)
        /// </summary>
        [Fact]
        public void TheStartsChooserHoldsTheAnalyzersLicenceWhichIsRefusedHere()
        {
            System.Exception failure = null;
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    using (var chooser = new ApplicationChooserForm())
                    {
                        var licence = chooser.LicenseManager;
                        Assert.Equal(LicenseGuard.IsBundle ? "stpAnalyzer" : "rta", licence.Produkt);
                        Assert.False(licence.IsRegistered);
                    }
                }
                catch (System.Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new System.Exception("chooser failed", failure);
            }
        }

        /// <summary>The recent programs of the "Start Application" job: saved, read back newest first, one entry a path.</summary>
        [Fact]
        public void RecentProgramsSurviveSaveAndLoad()
        {
            string file = Path.Combine(Path.GetTempPath(), "rta-history-" + System.Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                var store = HistoryStore.Load(file);
                store.AddOrUpdate("/usr/bin/old", "-a", "", "old", "", 1, false);
                System.Threading.Thread.Sleep(20);
                store.AddOrUpdate("/usr/bin/new", "-b c", "/tmp", "new", "-x", 2, true);
                store.AddOrUpdate("/usr/bin/old", "-z", "", "old", "", 3, false);
                store.Save();
                File.AppendAllText(file, "not a date\t/broken\n");

                var loaded = HistoryStore.Load(file);
                Assert.Equal(new[] { "/usr/bin/old", "/usr/bin/new" }, loaded.RecentFilePaths.ToArray());
                var item = loaded.FindByPath("/usr/bin/new");
                Assert.Equal("-b c", item.Args);
                Assert.Equal("/tmp", item.WorkingDirectory);
                Assert.Equal(2, item.NumberOfProcesses);
                Assert.True(item.Is32BitTargetProcess);
                var updated = loaded.FindByPath("/usr/bin/old");
                Assert.Equal("-z", updated.Args);
                Assert.Equal("/usr/bin", updated.WorkingDirectory);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
