/*
 * Wraps a source string held in memory as a MethodSource with no file name, and marks every line
 * of that string as belonging to the method.
 */
using System;
using System.Collections;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

namespace Metadata
{
    public class InMemoryMethodSource : MethodSource
    {
        private string _sourceFileName;

        public InMemoryMethodSource(string source)
        {
            Source = source;
            SourceFileName = null;
            string[] lines = Source.Split('\n');
            AllLines = new ArrayList();
            for (int i = 0; i < lines.Length; i++)
            {
                // Line numbers are stored from one, so a two-line string "a\nb" gives 1 and 2.
                AllLines.Add(1 + i);
            }
        }

        public override string SourceFileName
        {
            get
            {
                return this._sourceFileName;
            }
            set
            {
                this._sourceFileName = value;
            }
        }
    }
}
