using System;
using System.IO;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Reads garbage-collection events from a binary file.
    /// </summary>
    public class GCEventReader
    {
        private BinaryReader _myReader;
        string _myPath = "gcs.txt";

        /// <summary>
        /// Opens the given file for reading.
        /// </summary>
        /// <param name="fullPath"></param>
        public GCEventReader(string fullPath)
        {
            _myPath = fullPath;
            // FileMode.Open throws if the file does not exist, so construction fails instead of
            // yielding an empty reader.
            _myReader = new BinaryReader(new FileStream(_myPath, FileMode.Open, FileAccess.Read, FileShare.Read, 1048576));
        }

        uint _myFileBufferSize = 1048576u;

        /// <summary>
        /// Reads a GC event from the file. (May  be null)
        /// </summary>
        /// <returns></returns>
        public GCEntry ReadGCEvent()
        {
            // Each record is 28 bytes: a uint, two longs and two uints in this order, matching
            // WriteGCEvent.
            try
            {
                var entry = new GCEntry();
                entry.type = _myReader.ReadUInt32();
                entry.StartTime = _myReader.ReadInt64();
                entry.EndTime = _myReader.ReadInt64();
                entry.tid = _myReader.ReadUInt32();
                entry.mid = _myReader.ReadUInt32();
                return entry;
            }
            catch
            {
                // Any read failure, including the normal end of file or a truncated last record,
                // ends reading by returning null.
                return null;
            }
        }

        /// <summary>
        /// Reads the events from the file.
        /// </summary>
        public List<GCEntry> ReadEvents()
        {
            // Stops at the first null record; a partial record at the end is dropped.
            var result = new List<GCEntry>();
            while (true)
            {
                var item = ReadGCEvent();
                if (item == null) return result;
                result.Add(item);
            }

        }
        /// <summary>
        /// Closes the reader.
        /// </summary>
        public void Close()
        {
            _myReader.Close();
        }
    }
}
