namespace Analysis
{
    // Types 021's files name but hold no member of: LockEvent's Mutex/Semaphore/Event properties (nothing fills or
    // reads them) and the unused memory region classes' ClrHeap. They stand as the named kernel objects and address
    // ranges those properties are typed as.

    /// <summary>The mutex a lock event waited on.</summary>
    internal sealed class NamedObjectRecord
    {
    }

    /// <summary>The semaphore a lock event waited on.</summary>
    internal sealed class SemaphoreObjectInfo
    {
    }

    /// <summary>The event object a lock event waited on.</summary>
    internal sealed class NamedObjectEntry
    {
    }

    /// <summary>An address range of a module or heap (a memory region's CLR heap).</summary>
    internal sealed class ModuleRange
    {
    }

    internal sealed partial class PerformanceCallTreeControl2
    {
        /// <summary>
        /// Loads nothing from the session's files: the call tree comes from the threads' instrumented roots
        /// (host.ThreadList), as ContributorsControl's data comes through its DataSource.
        /// </summary>
        public void SetSiteFilter(string fileName, int[] siteIds)
        {
        }
    }
}
