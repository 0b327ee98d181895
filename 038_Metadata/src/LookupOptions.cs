/*
 * Combinable bit flags for exact, partial or recursive lookup, with None as zero.
 */
namespace Metadata {
    using System;

    [Flags]
    public enum LookupOptions {
        None = 0,
        Exact = 1,
        Partial = 2,
        Recursive = 4
    }
}
