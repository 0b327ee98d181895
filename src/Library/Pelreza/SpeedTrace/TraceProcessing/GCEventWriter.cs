using System;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Writes garbage-collection events to a binary file.
    /// </summary>
    public class GCEventWriter
    {
        private BinaryWriter _myWriter;
        private bool _myIsActive;
        string _myPath = "gcs.txt";
        uint _myFileBufferSize = 1048576u;

        /// <summary>
        /// Creates the file; the writer stays inactive if the file already exists.
        /// </summary>
        /// <param name="fullPath"></param>
        public GCEventWriter(string fullPath)
        {
            // An existing file is left untouched; the writer then stays inactive and every write
            // and close does nothing.
            if (File.Exists(fullPath))
            {
                IsActive = false;
                return;
            }
            IsActive = true;
            _myPath = fullPath;
            _myWriter = new BinaryWriter(new FileStream(_myPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576));
        }
        /// <summary>
        /// Writes a GC event, if the writer is active.
        /// </summary>
        /// <param name="evt"></param>
        public void WriteGCEvent(GCEntry evt)
        {
            if (!IsActive) return;

            // The type field of the entry is not written; the int literal 1 takes its four bytes,
            // so readers always see type 1.
            _myWriter.Write(1);
            // Field order must stay in step with GCEventReader.ReadGCEvent, which reads type,
            // start, end, thread id, member id.
            _myWriter.Write(evt.StartTime);
            _myWriter.Write(evt.EndTime);
            _myWriter.Write(evt.tid);
            _myWriter.Write(evt.mid);
        }

        /// <summary>
        /// Closes the writer, if it is active.
        /// </summary>
        public void Close()
        {
            if (IsActive)
                _myWriter.Close();
        }
        /// <summary>
        /// True, if events are written.
        /// </summary>
        public bool IsActive
        {
            get => _myIsActive;
            set => _myIsActive = value;
        }

        /// <summary>
        /// Marks the writer inactive first so later writes are ignored, then removes the partly
        /// written file. Failures while closing or deleting are swallowed.
        /// </summary>
        internal void CloseAndDelete()
        {
            if (IsActive)
            {
                IsActive = false;
                try
                {
                    _myWriter.Close();
                }
                catch
                {

                }
                try
                {
                    File.Delete(_myPath);
                }
                catch
                {

                }
            }

        }
    }


    /// <summary>
    /// A garbage-collection event.
    /// </summary>
    public class GCEntry
    {
        /// <summary>
        /// not in use
        /// </summary>
        public uint type;

        /// <summary>
        /// the thread Id
        /// </summary>
        public uint tid;
        /// <summary>
        /// the start time
        /// </summary>
        public long StartTime;
        /// <summary>
        /// the end time;
        /// </summary>
        public long EndTime;

        /// <summary>
        /// the meber id of the GC "function"
        /// </summary>
        public uint mid;
    }
}
