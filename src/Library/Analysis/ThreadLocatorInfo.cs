namespace Analysis
{
    /// <summary>
    /// The key of a call tree's child when calls are merged per code location (sampling): a thread and
    /// a locator (or whatever key the tree used before, compared by its own Equals).
    /// </summary>
    internal sealed class ThreadLocatorInfo
    {
        public ThreadLocatorInfo(long threadId, object locator)
        {
            ThreadId = threadId;
            Locator = locator;
        }

        public long ThreadId { get; }

        public object Locator { get; }

        public override bool Equals(object obj)
        {
            ThreadLocatorInfo other = obj as ThreadLocatorInfo;
            return other != null && other.ThreadId == ThreadId && Equals(other.Locator, Locator);
        }

        public override int GetHashCode()
        {
            return ThreadId.GetHashCode() * 31 + (Locator?.GetHashCode() ?? 0);
        }
    }
}
