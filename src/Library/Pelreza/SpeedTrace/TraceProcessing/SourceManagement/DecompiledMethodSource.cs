/*
 * Holds source text given in memory as a MethodSource that counts every line as part of the
 * method, so SourcePart returns the whole text and Source never reads a file.
 */
using System.Collections;
using System.Linq.Expressions;
namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /**
     * Wrapper class for decompiled file
     * */

    public class DecompiledMethodSource : MethodSource
    {
        private string _decompiledFile;

        public DecompiledMethodSource(string content)
        {
            this.Source = content;
            this.SourceFileName = null;
            // content must not be null. Text with two newline characters gives three entries,
            // numbered 1 to 3 to match the one-based numbers SourcePart expects.
            string[] lines = this.Source.Split('\n');
            this.AllLines = new ArrayList();

            for (int i = 0; i < lines.Length; i++)
            {
                this.AllLines.Add(1 + i);
            }
        }

        public override string SourceFileName
        {
            get
            {
                return this._decompiledFile;
            }
            set
            {
                this._decompiledFile = value;
            }
        }
    }
}
