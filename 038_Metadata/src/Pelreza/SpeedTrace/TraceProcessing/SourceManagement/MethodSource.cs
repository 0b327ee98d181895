/*
 * Holds a method's source text, read from a file on first use or set directly, together with the
 * line numbers that belong to the method, and joins those lines on request.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    [Serializable]
    public class MethodSource
    {
        /// <summary>
        /// Boxed int entries, each used by SourcePart as an index into the source split on '\n'.
        /// </summary>
        public ArrayList AllLines = new ArrayList();
        public List<int> AllOffsets = new List<int>();
        public string ModulePath;
        private string _source;

        public MethodSource()
        {

        }
        public virtual string SourceFileName { get; set; }
        public virtual string SourcePart
        {
            get
            {
                string source = Source;
                if (source == null)
                    return null;
                string[] lines = source.Split('\n');
                // Starts as null, so an empty AllLines makes SourcePart return null rather than an
                // empty string.
                string res = null;

                for (int i=0; i < AllLines.Count; i++)
                {
                    int l = (int)AllLines[i];
                    res += lines[l] + Environment.NewLine;
                }
                return res;
            }
            set
            {

            }
        }

        public string Source
        {
            get
            {
                if (this._source != null)
                    return this._source;
                // A failed read is traced and leaves the cache null, so callers get null and the
                // next get tries the file again.
                try
                {
                   
                    using (System.IO.StreamReader par = new System.IO.StreamReader(this.SourceFileName))
                        this._source = par.ReadToEnd();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                return this._source;
            }
            set
            {
                this._source = value;
            }
        }
    }
}
