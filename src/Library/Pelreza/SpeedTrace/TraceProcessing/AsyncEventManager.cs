/*
 * Collects asynchronous task entries in memory and, unless ReadOnly is set, appends each one to an
 * event file that is opened on the first Add. ReadItems reads such a stream back and reduces the
 * entries so that, for each thread start and start stamp, the latest record replaces the earlier
 * one. Dispose flushes and closes the file stream if one was opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Collects asynchronous task entries and optionally stores them in an event file.
    /// </summary>
    public class AsyncEventManager : IDisposable
    {
        private FileStream _myStoreStream;
        private string _myEventFileName;
        private bool _myReadOnly;
        private List<AsyncTaskEntry> _myValues = new List<AsyncTaskEntry>();

       
        public string EventFileName
        {
            get => _myEventFileName;
            internal set => _myEventFileName = value;
        }
        public bool ReadOnly
        {
            get => _myReadOnly;
            internal set => _myReadOnly = value;
        }

        

        internal void Add(AsyncTaskEntry a)
        {
            if (!ReadOnly)
            {
                // The file is created only once, on the first non-read-only Add; with no
                // EventFileName set, that first Add throws instead.
                if (_myStoreStream == null)
                {
                    if (EventFileName == null) throw new InvalidOperationException("Read-only");
                    _myStoreStream = new FileStream(EventFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
                }
                a.WriteTo(_myStoreStream);
            }
            _myValues.Add(a);
        }
        /// <summary>
        /// Reads entries until ReadItem returns null, then filters them. An entry with end stamp 0
        /// is added as open; a later entry with the same key and a nonzero end stamp removes the
        /// one last recorded for that key. Example: open A, then closed B with the same key, yields
        /// only B. The result follows HashSet order, not file order.
        /// </summary>
        public static List<AsyncTaskEntry> ReadItems(StreamReader s)
        {
            // select the the last value of a thread
            // those wont close 
            HashSet<AsyncTaskEntry> hashValues = new HashSet<AsyncTaskEntry>();
            Dictionary<TaskStartKey, AsyncTaskEntry> originalEvents = new Dictionary<TaskStartKey, AsyncTaskEntry>();
            List<AsyncTaskEntry> values = new List<AsyncTaskEntry>();
            while (true)
            {
                var item = AsyncTaskEntry.ReadItem(s);
                if (item == null) break;
                values.Add(item);
            }

            foreach (var item in values)
            {
                var itemKey = new TaskStartKey {ThreadStart = item.ThreadStart, StartStamp = item.TraceNode.RawData.RelativeStartTimeStamp};

                if (item.TraceNode.RawData.RelativeEndTimeStamp == 0)
                {
                    hashValues.Add(item);
                    originalEvents[itemKey] = item;
                }
                else
                {
                    AsyncTaskEntry original;
                    if (originalEvents.TryGetValue(itemKey, out original))
                    {
                        bool didRemove = hashValues.Remove(original);
                        Debug.Assert(didRemove);
                    }
                    bool added = hashValues.Add(item);
                    Debug.Assert(added);
                    originalEvents[itemKey] = item;
                }
            }
            return hashValues.ToList();
        }
        /// <summary>
        /// Value equality on both fields lets the dictionary match a closing entry to its opening
        /// entry by content rather than by reference.
        /// </summary>
        private class TaskStartKey
        {
            public uint ThreadStart;
            public long StartStamp;
            public override int GetHashCode()
            {
                return StartStamp.GetHashCode() ^ ThreadStart.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var k = obj as TaskStartKey;
                return k != null && (this.StartStamp == k.StartStamp) && (this.ThreadStart == k.ThreadStart);
            }
        }

            /// <summary>
            /// The null-conditional calls cover the case where nothing was ever written and no
            /// stream exists.
            /// </summary>
            public void Dispose()
        {
            _myStoreStream?.Flush();
            _myStoreStream?.Dispose();
        }
    }
}
