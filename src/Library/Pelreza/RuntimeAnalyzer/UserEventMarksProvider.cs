using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// The session's history of marks ("Attach", "Snapshot", the user's own): when each was set, as the
    /// system tick count (milliseconds) that the profiled allocations are stamped with, and as time of
    /// day. Tick counts of allocations are read against the last attach and the last snapshot.
    /// </summary>
    public class UserEventMarksProvider
    {
        private readonly List<UserMarkInfo> marks = new List<UserMarkInfo>();

        public void ClearHistory()
        {
            lock (marks)
            {
                marks.Clear();
            }
        }

        public UserMarkInfo AddEvent(string eventType)
        {
            UserMarkInfo mark = new UserMarkInfo(eventType, Environment.TickCount, DateTime.Now);
            lock (marks)
            {
                marks.Add(mark);
            }
            return mark;
        }

        public UserMarkInfo GetLastByType(string eventType)
        {
            lock (marks)
            {
                return marks.LastOrDefault(m => m.EventType == eventType);
            }
        }

        public List<UserMarkInfo> GetEventsAsDataTable()
        {
            lock (marks)
            {
                return marks.ToList();
            }
        }

        /// <summary>The time of day of a tick count (read against the last mark; now without marks).</summary>
        public DateTime GetTimeStampByTickCount(int tickCount)
        {
            UserMarkInfo reference;
            lock (marks)
            {
                reference = marks.LastOrDefault();
            }
            if (reference == null)
            {
                return DateTime.Now.AddMilliseconds(tickCount - Environment.TickCount);
            }
            return reference.TimeStamp.AddMilliseconds(tickCount - reference.TickCount);
        }

        /// <summary>Milliseconds from the last snapshot back to the tick count (an object's age).</summary>
        public int GetRelativeTimeToLastSnapshot(int tickCount)
        {
            UserMarkInfo snapshot = GetLastByType("Snapshot");
            return (snapshot?.TickCount ?? Environment.TickCount) - tickCount;
        }

        /// <summary>Milliseconds from the last attach to the tick count.</summary>
        public int GetRelativeTimeToAttachTime(int tickCount)
        {
            UserMarkInfo attach = GetLastByType("Attach");
            return attach == null ? tickCount : tickCount - attach.TickCount;
        }
    }

    /// <summary>One mark of UserEventMarksProvider.</summary>
    public class UserMarkInfo
    {
        public UserMarkInfo(string eventType, int tickCount, DateTime time)
        {
            EventType = eventType;
            TickCount = tickCount;
            TimeStamp = time;
        }

        public string EventType { get; }

        public int TickCount { get; }

        public DateTime TimeStamp { get; }

        /// <summary>The mark as the lists show it.</summary>
        public string EventText => TimeStamp.ToString("HH:mm:ss") + " " + EventType;

        public override string ToString() => EventText;
    }
}
