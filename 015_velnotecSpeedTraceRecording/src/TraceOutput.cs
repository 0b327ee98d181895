using velnotec.SpeedTrace.Analysis;

namespace velnotec.SpeedTrace.Recording
{
    /// <summary>
    /// Represents an output file created by a trace session.
    /// </summary>
    public class TraceOutput
    {
        /// <summary>
        /// Set from the trace file name last reported by the agent before the save event, which can
        /// be a path on the agent machine.
        /// </summary>
        string _fileName;
        /// <summary>
        /// Full path and filename of this output.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        internal TraceOutput(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Opens this trace output object and returns a SpeedTrace.NET analysis object ready for querying.
        /// </summary>
        /// <returns></returns>
        public Trace OpenTrace()
        {
            // Opens the file by name each time it is called; nothing is cached here, so repeated
            // calls open the file again.
            return TraceResult.OpenTrace(_fileName);
        }

        /// <summary>
        /// Opens this trace output object and returns a SpeedTrace.NET analysis object ready for querying.
        /// </summary>
        public Profile OpenProfile()
        {
            return TraceResult.OpenProfile(_fileName);
        }


    }
}
