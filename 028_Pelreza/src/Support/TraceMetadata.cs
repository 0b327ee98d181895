/*
 * Groups a trace's name entry, symbol entry and time range as nested plain records; only TimeRange
 * computes anything.
 */
using System;

namespace Support
{
    public class TraceMetadata
    {
        public NameEntry Names;
        public SymbolEntry Symbols;
        public TimeRange Times;

        public class NameEntry
        {
            public string Text;
            public long Offset;
        }

        public class SymbolEntry
        {
            public string Namespace;
            public long Size;
            public string Signature;
        }

        public class TimeRange
        {
            public DateTime Start;
            public DateTime End;

            public TimeSpan Duration
            {
                // End minus Start, which is negative when End precedes Start and zero when both
                // are left at their defaults.
                get { return End - Start; }
            }
        }
    }
}
