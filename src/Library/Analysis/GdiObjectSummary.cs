using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Analysis
{
    /// <summary>The GDI objects of one kind still alive in a GDI summary (.drtgs): the kind's name, how many, which.</summary>
    internal sealed class GdiObjectTypeSummary
    {
        public string TypeName { get; set; }

        public int Count => Instances.Count;

        /// <summary>The creating calls of the objects (ApiCallRecord), oldest first.</summary>
        public List<ApiEventBase> Instances { get; } = new List<ApiEventBase>();

        public override string ToString()
        {
            return TypeName + " (" + Count + ")";
        }
    }

    /// <summary>
    /// Reads a GDI summary file (.drtgs: GdiObjectsPage loads it for a session): GDI calls as ApiCallRecord.FromBinary
    /// reads them, one after the other to the end of the file. A creating call makes an object alive under its handle, a
    /// deleting one (DeleteObject, DeleteDC…: operation codes from 0x100) ends it; what is still alive is summed per kind
    /// (the creating function's group: DC, region, bitmap…).
    /// </summary>
    internal sealed class GdiDescribeSummaryReader
    {
        private static readonly Dictionary<int, string> KindNames = new Dictionary<int, string>
        {
            { 0x01, "DC" },
            { 0x04, "Region" },
            { 0x05, "Bitmap" },
            { 0x08, "Palette / Color Space" },
            { 0x0a, "Font" },
            { 0x10, "Brush" },
            { 0x1f, "OPM Protected Output" },
            { 0x30, "Pen" },
            { 0x50, "Metafile" },
            { 0x60, "Information Context" },
        };

        private readonly BinaryReader reader;
        private readonly IAnalysisContext host;

        public GdiDescribeSummaryReader(BinaryReader reader, IAnalysisContext host)
        {
            this.reader = reader;
            this.host = host;
        }

        public List<GdiObjectTypeSummary> SummaryTypes { get; private set; } = new List<GdiObjectTypeSummary>();

        public void Read()
        {
            var alive = new Dictionary<ulong, ApiCallRecord>();
            var order = new List<ulong>();
            Stream stream = reader.BaseStream;

            while (stream.Position < stream.Length)
            {
                ApiCallRecord record = ApiCallRecord.FromBinary(reader);
                if (record == null)
                {
                    break;
                }

                if (record.OperationType >= 0x100)
                {
                    alive.Remove(record.Handle);
                    continue;
                }

                if (!alive.ContainsKey(record.Handle))
                {
                    order.Add(record.Handle);
                }
                alive[record.Handle] = record;
            }

            var kinds = new Dictionary<string, GdiObjectTypeSummary>();
            foreach (ulong handle in order)
            {
                ApiCallRecord record;
                if (!alive.TryGetValue(handle, out record))
                {
                    continue;
                }

                string name;
                if (!KindNames.TryGetValue(record.OperationGroup, out name))
                {
                    name = "0x" + record.OperationGroup.ToString("X2");
                }

                GdiObjectTypeSummary kind;
                if (!kinds.TryGetValue(name, out kind))
                {
                    kinds[name] = kind = new GdiObjectTypeSummary { TypeName = name };
                }
                if (!kind.Instances.Contains(record))
                {
                    kind.Instances.Add(record);
                }
            }

            SummaryTypes = kinds.Values.OrderByDescending(k => k.Count).ToList();
        }
    }

    internal sealed partial class GdiObjectsCoreControlPage
    {
        /// <summary>Ends the page's wait indicator (loading done or given up).</summary>
        internal void ProgressDone()
        {
            host?.ProgressIndicator?.EndWait(this);
        }

        /// <summary>Forgets any wait still counted for the page (it goes away).</summary>
        internal void UnfreezeUserInterface()
        {
            host?.ProgressIndicator?.Remove(this);
        }
    }
}
