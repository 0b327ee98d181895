/*
 * Keeps two overhead measurements, for x86 and x64, as text and caches them tab-separated in
 * overheads.txt under the base directory. Load uses the cached file when it exists and can be
 * read. Otherwise it measures both platforms in parallel by running the instrument tool, then
 * rewrites the file. Parse and ToString share the same tab-separated format.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis
{
    internal sealed class SelectionState
    {
        private static readonly object syncRoot;

        private static readonly string overheadsFile;

        private static SelectionState current;

        private string overheadX86;

        private string overheadX64;

        static SelectionState()
        {
            SelectionState.syncRoot = new object();
            // Current starts as an empty instance; its overheads stay null until Load runs on it.
            SelectionState.current = new SelectionState();
            SelectionState.overheadsFile = Path.Combine(PathUtils.BaseDir, "overheads.txt");
        }

        public static SelectionState Current
        {
            get
            {
                return SelectionState.current;
            }
            set
            {
                SelectionState.current = value;
            }
        }

        public string OverheadX86
        {
            get
            {
                return this.overheadX86;
            }
            private set
            {
                this.overheadX86 = value;
            }
        }

        public string OverheadX64
        {
            get
            {
                return this.overheadX64;
            }
            private set
            {
                this.overheadX64 = value;
            }
        }

        public void Load(bool forceMeasure)
        {
            // Forced measurement or a missing file skips the cache; an exception while reading or
            // parsing below also falls back to measuring.
            if (forceMeasure || !File.Exists(SelectionState.overheadsFile))
            {
                this.Measure();
                return;
            }
            try
            {
                SelectionState stored = SelectionState.Parse(File.ReadAllText(SelectionState.overheadsFile));
                this.OverheadX86 = stored.OverheadX86;
                this.OverheadX64 = stored.OverheadX64;
            }
            catch
            {
                this.Measure();
            }
        }

        private void Measure()
        {
            Task<string> x86Task = this.MeasureX86Async();
            Task<string> x64Task = this.MeasureX64Async();
            // Both measurements run at once, and both must finish before either result is stored;
            // an exception thrown inside a measurement surfaces here wrapped in an
            // AggregateException.
            Task.WaitAll(new Task[]
            {
                x86Task,
                x64Task
            });
            this.OverheadX86 = x86Task.Result;
            this.OverheadX64 = x64Task.Result;
            File.WriteAllText(SelectionState.overheadsFile, this.OverheadX86 + "\t" + this.OverheadX64);
        }

        private Task<string> MeasureX86Async()
        {
            Task<string> result;
            try
            {
                // The fallback only covers a failure to start the task, not one raised by
                // MeasureOverhead while it runs.
                result = Task.Factory.StartNew<string>(() => this.MeasureOverhead(false));
            }
            catch (Exception)
            {
                result = Task.Factory.StartNew<string>(delegate()
                {
                    return "95,60";
                });
            }
            return result;
        }

        private Task<string> MeasureX64Async()
        {
            Task<string> result;
            try
            {
                result = Task.Factory.StartNew<string>(() => this.MeasureOverhead(true));
            }
            catch (Exception)
            {
                result = Task.Factory.StartNew<string>(delegate()
                {
                    return "80,50";
                });
            }
            return result;
        }

        private string MeasureOverhead(bool x64)
        {
            // The tool receives the temp file's name in the form CommonTools.TrueName returns and
            // writes its result there; the file is read as the result and then deleted.
            string fileName = Path.GetTempFileName();
            string formattedPath = CommonTools.TrueName(fileName);
            RtaConnector.RunInstrumentTool("getoverhead " + formattedPath, x64, null, null, null);
            string result = File.ReadAllText(fileName);
            File.Delete(fileName);
            return result;
        }

        public override string ToString()
        {
            return this.OverheadX86 + "\t" + this.OverheadX64;
        }

        internal static SelectionState Parse(string text)
        {
            // A text without a tab gives one field, used for both platforms: "95,60" yields 95,60
            // for each. A blank first field becomes 2000, so "\t80" yields 2000 and 80.
            string[] fields = text.Split(new char[]
            {
                '\t'
            });
            string overheadX86 = fields[0];
            if (string.IsNullOrWhiteSpace(overheadX86))
            {
                overheadX86 = "2000";
            }
            string overheadX64 = overheadX86;
            if (fields.Length > 1)
            {
                overheadX64 = fields[1];
            }
            return new SelectionState
            {
                OverheadX86 = overheadX86,
                OverheadX64 = overheadX64
            };
        }
    }
}
