/*
 * Plain data holder that groups a thread's name and id, a module's file name, size and path, and a
 * time range; each part is a nested class whose public fields stay null or default until assigned.
 */
using System;

namespace Shared
{
    public class TraceSummary
    {
        public TraceSummary()
        {
        }

        public class ThreadDescriptor
        {
            public ThreadDescriptor()
            {
            }

            public string Name;

            public long Id;
        }

        public class ModuleDescriptor
        {
            public ModuleDescriptor()
            {
            }

            public string FileName;

            public long Size;

            public string Path;
        }

        public class TimeRange
        {
            public TimeRange()
            {
            }

            public DateTime StartTime;

            /// <summary>
            /// Computed on every read from the two fields, so it reflects later changes to either
            /// and is negative when EndTime precedes StartTime; e.g. a start 2 seconds and an end 5
            /// seconds past the same instant give 3 seconds.
            /// </summary>
            public TimeSpan Duration
            {
                get
                {
                    return EndTime - StartTime;
                }
            }

            public DateTime EndTime;
        }


        public ThreadDescriptor Thread;

        public ModuleDescriptor Module;

        public TimeRange Period;
    }
}
