/*
 * Filter entry given the largest int priority, so priority ordering places it after every
 * lower-priority entry.
 */
using System;
using System.Windows.Forms;
using App.Resources;
using Pelreza.SpeedTrace.TraceProcessing;

namespace TAControlLibrary.FilterControls
{
    public class TraceReadOnlyItem : FilterEntry
    {
        public TraceReadOnlyItem()
        {
            this.Priority = Int32.MaxValue;
        }
    }
}
