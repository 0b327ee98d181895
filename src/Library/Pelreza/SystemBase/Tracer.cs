using System.Diagnostics;

namespace Pelreza.SystemBase
{
    /// <summary>
    /// A named trace of the agent's steps, written to the process's trace listeners; Root is the
    /// folder its trace files belong in.
    /// </summary>
    public class Tracer
    {
        private readonly string name;

        public Tracer(string name)
        {
            this.name = name;
        }

        public string Root { get; set; }

        /// <summary>
        /// When set, Exit also names the method that called the traced one.
        /// </summary>
        public bool WithCaller { get; set; }

        /// <summary>Writes a line (such as an exception's text) to the trace.</summary>
        public void Add(string text)
        {
            Trace.WriteLine(name + ": " + text);
        }

        public void Exit(string method)
        {
            string caller = WithCaller ? " (from " + new StackTrace().GetFrame(2)?.GetMethod()?.Name + ")" : "";
            Trace.WriteLine(name + ": exit " + method + caller);
        }
    }
}
