using System;

namespace Analysis
{
    /// <summary>The rest of RtaSessionContent (021 RtaSessionContent.cs): the close its window is about to make, which listeners may veto.</summary>
    internal sealed partial class RtaSessionContent
    {
        public event EventHandler<BeforeCloseEventArgs> BeforeClose;

        private void FireBeforeClose(BeforeCloseEventArgs e)
        {
            BeforeClose?.Invoke(this, e);
        }
    }
}
