using System.Collections.Generic;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
    /// <summary>
    /// Reads the sync points SyncPointWriter wrote beside a raw trace: their byte offsets in the trace
    /// (the ".sync" file, 8 bytes each) and, in the extended form, the call stacks of all threads at
    /// each of them (the ".sync.sem" file, raw trace entries), so reading can start at a sync point
    /// instead of the start of the trace.
    /// </summary>
    public class SyncPointManager
    {
        private readonly long[] _offsets = new long[0];
        private readonly List<TraceItem> _syncPoints = new List<TraceItem>();
        private int _current;

        public SyncPointManager(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                _offsets = new long[reader.BaseStream.Length / 8];
                for (int i = 0; i < _offsets.Length; i++)
                    _offsets[i] = reader.ReadInt64();
            }
            string stackFileName = fileName + ".sem";
            if (!File.Exists(stackFileName) || new FileInfo(stackFileName).Length == 0)
                return;
            VirtualTraceEntryList stacks = new VirtualTraceEntryList(stackFileName, 0L, 0u, 0L);
            try
            {
                stacks.SetFormatOfTrace(VirtualTraceEntryList.TraceFormat.CommonFormat2, false);
                while (stacks.MoveNext())
                {
                    TraceItem item = stacks.Current;
                    if (item.SyncPoint != null)
                        _syncPoints.Add(item);
                }
            }
            finally
            {
                stacks.Dispose(true);
            }
        }

        /// <summary>
        /// True when the call stacks at the sync points are known.
        /// </summary>
        public bool IsExtendedType
        {
            get { return _syncPoints.Count > 0; }
        }

        public void MoveFirst()
        {
            _current = 0;
        }

        /// <summary>
        /// The sync point MoveTo moved to, with the stacks of its threads.
        /// </summary>
        public TraceItem CurrentSyncPoint
        {
            get { return _current < _syncPoints.Count ? _syncPoints[_current] : null; }
        }

        /// <summary>
        /// The offset of the last sync point at or before the byte offset; 0 when there is none.
        /// </summary>
        public long Left(long offset)
        {
            int index = IndexAtOrBefore(offset);
            return index < 0 ? 0L : _offsets[index];
        }

        /// <summary>
        /// Moves to the last sync point at or before the byte offset and sets the offset to it; false
        /// when there is no such sync point with known stacks.
        /// </summary>
        public bool MoveTo(ref long offset)
        {
            int index = IndexAtOrBefore(offset);
            if (index < 0 || index >= _syncPoints.Count)
                return false;
            _current = index;
            offset = _offsets[index];
            return true;
        }

        private int IndexAtOrBefore(long offset)
        {
            int low = 0;
            int high = _offsets.Length - 1;
            int found = -1;
            while (low <= high)
            {
                int middle = (low + high) / 2;
                if (_offsets[middle] <= offset)
                {
                    found = middle;
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return found;
        }
    }
}
