using System;
using System.Collections.Generic;

namespace Analysis
{
    /// <summary>The session windows about to close; a listener sets Cancel to keep them open.</summary>
    internal class BeforeCloseEventArgs : EventArgs
    {
        public List<RtaSessionContent> ContentsToClose { get; } = new List<RtaSessionContent>();

        public bool Cancel { get; set; }
    }
}
