using System.IO;
using System.Linq;
using Analysis;
using Xunit;

namespace SpeedTrace.Tests
{
    public class RuntimeAnalyzerTests
    {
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
