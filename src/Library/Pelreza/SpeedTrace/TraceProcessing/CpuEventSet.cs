using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// CPU-time events, grouped by trace file name.
    /// </summary>
    public class CpuEventSet
    {
        private List<CPUTimeEvent> _myValues;
        private readonly Dictionary<string, List<CPUTimeEvent>> _myValueDictionary = new Dictionary<string, List<CPUTimeEvent>>();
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
        /// Stores the events under the lower-cased path, or as pending events if the path is null.
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="evts"></param>
        public void AddItem(string fullPath, List<CPUTimeEvent> evts)
        {
            if (fullPath != null)
            {
                // Keys are lower-cased, so lookups through RemoveItem match regardless of case,
                // but GetItem compares the key as given.
                fullPath = fullPath.ToLower();
                _myValueDictionary[fullPath] = evts;
            }
            else
            {
                _myValues = evts;
            }
        }
        /// <summary>
        /// Removes the events stored under the given path.
        /// </summary>
        /// <param name="fullPath"></param>
        public void RemoveItem(string fullPath)
        {
            // A null path is ignored rather than clearing the pending events.
            if (fullPath == null) return;

            fullPath = fullPath.ToLower();
            if (_myValueDictionary.ContainsKey(fullPath))
                _myValueDictionary.Remove(fullPath);
        }
        /// <summary>
        /// Takes over all events of the given set.
        /// </summary>
        /// <param name="set"></param>
        public void Merge(CpuEventSet set)
        {
            // Keys from the other set are already lower-cased, so they are taken over unchanged;
            // lists are shared, not copied.
            foreach (string key in set._myValueDictionary.Keys)
                _myValueDictionary[key] = set._myValueDictionary[key];
        }
        /// <summary>
        /// Gets the events stored under the given key, or null.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public List<CPUTimeEvent> GetItem(string s)
        {
            List<CPUTimeEvent> data = null;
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
        /// <summary>
        /// Removes all events.
        /// </summary>
        public void Clear()
        {
            _myValueDictionary.Clear();
            _myValues = null;
        }
    }
}
