using System.IO;
using System.Collections;
using System.Collections.Generic;

using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Clock-time events, grouped by trace file name.
    /// </summary>
    public class ClockTimeEventSet
    {
        private List<BlockInfoClockInfoEntry> _myValues;
        private readonly Dictionary<string, List<BlockInfoClockInfoEntry>> _myValueDictionary = new Dictionary<string, List<BlockInfoClockInfoEntry>>();
        
        /// <summary>
        /// The sorted file names of the stored events.
        /// </summary>
        public ArrayList FileNames
        {
            get
            {
                var arrItems = new ArrayList(_myValueDictionary.Keys);
                arrItems.Sort();
                return arrItems;
            }
        }
        /// <summary>
        /// A null path keeps the events as pending until UpdateLastItem stores them under a file
        /// name.
        /// </summary>
        public void AddItem(string fullPath, List<BlockInfoClockInfoEntry> evts)
        {
            if (fullPath != null)
            {
                // Only the file name part is the key, so paths in different folders with the same
                // file name overwrite each other.
                string sFileName = Path.GetFileName(fullPath);
                _myValueDictionary[sFileName] = evts;
            }
            else
            {
                _myValues = evts;
            }
        }
        /// <summary>
        /// Takes over all events of the given set.
        /// </summary>
        /// <param name="set"></param>
        public void Merge(ClockTimeEventSet set)
        {
            // Entries of the given set replace ones with the same key here; the lists are shared,
            // not copied.
            foreach (string key in set._myValueDictionary.Keys)
                _myValueDictionary[key] = set._myValueDictionary[key];
        }
        /// <summary>
        /// Gets the events stored for the given file name, or null.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public List<BlockInfoClockInfoEntry> GetItem(string s)
        {
            List<BlockInfoClockInfoEntry> data;
            // Keys are file names only, so a full path will not match.
            if (_myValueDictionary.TryGetValue(s, out data))
                return data;

            return null;
        }
        /// <summary>
        /// Stores the pending events under the file name of the given path.
        /// </summary>
        /// <param name="fullPath"></param>
        public void UpdateLastItem(string fullPath)
        {
            string filename = Path.GetFileName(fullPath);
            AddItem(filename, _myValues);
            _myValues = null;
        }
    }
}
