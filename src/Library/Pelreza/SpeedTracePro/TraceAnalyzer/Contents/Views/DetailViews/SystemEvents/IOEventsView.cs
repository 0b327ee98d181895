using System.Collections.Generic;
using System.Windows.Forms;
using Localization;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    /// <summary>
    /// The file I/O events of a range of the trace, beside the registry, network and debug output
    /// views. No part holds the reader of the trace's file I/O records (nothing creates an
    /// IoTraceEvent), so the view holds the events it is given and finds none of its own.
    /// </summary>
    public class IOEventsView : DockContent
    {
        private readonly List<IoTraceEvent> events = new List<IoTraceEvent>();
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public IOEventsView()
        {
            list.Columns.Add("", 120);
            list.Columns.Add("", 80);
            list.Columns.Add("", 400);
            Controls.Add(list);
            HideOnClose = true;
        }

        /// <summary>The events between the two times (trace ticks) of the trace.</summary>
        internal List<IoTraceEvent> GetEventsInRange(string tracePath, long startTime, long endTime)
        {
            return events.FindAll(e => e.Time >= startTime && e.Time <= endTime);
        }
    }
}
