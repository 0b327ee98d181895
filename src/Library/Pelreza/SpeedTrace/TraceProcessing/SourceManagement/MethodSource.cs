/*
 * Holds a managed method's source location: module path, source file name, one-based line numbers
 * in AllLines, and source text read from SourceFileName on first use. SourcePart picks out the
 * listed lines.
 */
using System;
using System.Collections;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    //A common datastore class for Managed code .
    [Serializable]
    public class MethodSource
    {
        private string _source;
        public string ModulePath;
        public ArrayList AllLines = new ArrayList();

        public System.Collections.Generic.List<int> AllOffsets = new System.Collections.Generic.List<int>();

        public virtual string SourceFileName { get; set; }

        public virtual string SourcePart
        {
            get
            {
                string source = this.Source;
                if (source == null)
                    return null;
                string[] lines = source.Split('\n');
                string decompileContent = null;

                for (int i = 0; i < this.AllLines.Count; i++)
                {
                    // AllLines must hold boxed int values, because each element is unboxed with an
                    // int cast.
                    int x = (int)this.AllLines[i];
                    if (x > 0 && x <= lines.Length)
                        decompileContent += (lines[x - 1] + Environment.NewLine);
                }

                return decompileContent;
            }

            set
            {

            }
        }
      
        public string Source
        {
            get
            {
                // A successful read is kept; a failed read is traced and returns null, and the
                // next access tries the file again.
                if (_source != null)
                {
                    return _source;
                }

                try
                {
                    using (StreamReader sr = new StreamReader(SourceFileName))
                    {
                        _source = sr.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }

                return _source;
            }
            set
            {
                _source = value;
            }
        }
    }
}
