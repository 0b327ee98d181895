/*
 * Plain data holder for one recorded event: its time as a double and as a DateTime, its thread and
 * site ids, and the SiteInfo for its stack site.
 */
using System;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public class EventInfo
    {
        public EventInfo()
        {
        }

        private double m_Time;

        /// <summary>
        /// Time and AbsoluteTime are set separately, and nothing here keeps them consistent.
        /// </summary>
        public double Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        private DateTime m_AbsoluteTime;

        public DateTime AbsoluteTime
        {
            get { return m_AbsoluteTime; }
            set { m_AbsoluteTime = value; }
        }

        private long m_ThreadId;

        public long ThreadId
        {
            get { return m_ThreadId; }
            set { m_ThreadId = value; }
        }

        private long m_SiteId;

        public long SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }

        /// <summary>
        /// StackSite is a separate object from SiteId, and the setters do not tie one to the other.
        /// </summary>
        private SiteInfo m_StackSite;

        public SiteInfo StackSite
        {
            get { return m_StackSite; }
            set { m_StackSite = value; }
        }
    }
}
