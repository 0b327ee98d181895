using System;

namespace Localization
{
    /// <summary>The state bits that a user mark record carries (TraceRecord.TraceState).</summary>
    [Flags]
    public enum TraceStates : uint
    {
        None = 0,
        Error = 1,
        ScopeEnd = 2,
    }

    /// <summary>The state of a user mark: whether it ends a scope and whether it reports an error.</summary>
    public class TraceState
    {
        private readonly TraceStates states;

        public TraceState(TraceStates states)
        {
            this.states = states;
        }

        public bool IsError
        {
            get { return (states & TraceStates.Error) != 0; }
        }

        public bool IsScopeEnd
        {
            get { return (states & TraceStates.ScopeEnd) != 0; }
        }

        public string StateText
        {
            get { return states.ToString(); }
        }
    }
}
