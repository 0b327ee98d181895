/*
 * Turns tab-separated text into per-process session records. The first line gives the column keys
 * and each later line gives one process's values. Records are cached by machine name plus PID. A
 * later call for the same process refreshes the cached object and returns that same instance, so a
 * caller holding it from an earlier call sees the new values. Each returned record is also tied to
 * the TraceSession it came from.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Recording;
using System.Diagnostics;
namespace Pelreza.SpeedTrace.Client.Configuration
{
    public class SingleSessionInfo
    {
        string _text = null;
        private Dictionary<string, string> _keyValuePairs = new Dictionary<string, string>();
        
        public SingleSessionInfo(string keys, string values)
        {
            _text = values;
            // Keys and values pair up by position, so both lines must split into the same number
            // of fields or an ArgumentException is thrown.
            string[] keyParts = keys.Split('\t');
            string[] valueParts = values.Split('\t');
            if (keyParts.Length != valueParts.Length)
            {
                throw new ArgumentException(
                    "Not able to split up to key value pairs" + values.ToString());
            }
            for(int i=0;i<keyParts.Length ;i++)
            {
                // Strips a trailing carriage return left by the caller's split on '\n' only. For
                // example, keys "PID\tPlatform" and values "42\tx64\r" give PID = "42" and
                // Platform = "x64". If a key repeats, the later value wins.
                string key = keyParts[i].TrimEnd('\r').TrimEnd('\n');
                string value = valueParts[i].TrimEnd('\r').TrimEnd('\n');
                _keyValuePairs[key] = value;
            }

        }
        internal Dictionary<string, string> KeyValuePairs
        {
            get { return _keyValuePairs; }
            set { _keyValuePairs = value; }
        }

        public string ProcessName
        {
            // These getters index the dictionary directly, so a key missing from the header line
            // throws KeyNotFoundException.
            get { return _keyValuePairs["ProcessName"]; }
        }
        public string PID
        {
            get { return _keyValuePairs["PID"]; }
        }
        public string Platform
        {
            get { return _keyValuePairs["Platform"]; }
        }
        public string ProcessStartArguments
        {
            get { return _keyValuePairs["ProcessStartArguments"]; }
        }
        public string TraceState
        {
            get { return _keyValuePairs["TraceState"]; }
        }
        public string DeltaCPUTime
        {
            get { return _keyValuePairs["DeltaCPUTime"]; }
        }
        public string PrivPrivateBytes
        {
            get { return _keyValuePairs["PrivateBytes"]; }
        }
        public string CurrentTraceFileName
        {
            get { return _keyValuePairs["CurrentTraceFileName"]; }
        }
        public TraceSession TraceSession { get; set; }

        /// <summary>
        /// new info may only contain a subset of _keyValuePairs :(
        /// </summary>
        /// <param name="newInfo"></param>
        internal void SetContent(SingleSessionInfo newInfo)
        {
            // Clears before copying, so keys missing from newInfo are removed and their getters
            // throw from then on.
            _keyValuePairs.Clear();
            foreach(string key in newInfo.KeyValuePairs.Keys)
            {
                _keyValuePairs[key] = newInfo.KeyValuePairs[key];
            }
            _text = newInfo._text;

        }
    }
    public static class SessionInfoConverter
    {
        /// <summary>
        /// We only gain keep reference in cache because we need the same 
        /// object path that was passed in the process explorer tree
        /// </summary>
        static Dictionary<string, SingleSessionInfo> _pid2SingleSessionInfo = new Dictionary<string, SingleSessionInfo>();
        /// <summary>
        /// should be capable to handle multiple inline keys
        /// </summary>
        public static List<SingleSessionInfo> GetSessionInfoList(string text, TraceSession session)
        {
            // Trims trailing line ends before splitting, so a final newline does not produce an
            // empty data line. If the text holds no newline, only the header remains and the list
            // comes back empty.
            text = text.TrimEnd('\r', '\n');
            string[] lines = text.Split('\n');
            List<SingleSessionInfo> sessionInfoList = new List<SingleSessionInfo>();
            for (int i = 1; i < lines.Length; i++)
            {
                try
                {
                    SingleSessionInfo ssinfo = new SingleSessionInfo(lines[0], lines[i]);
                    // Machine name and PID are joined with no separator to form the cache key.
                    string key = session.MachineName + ssinfo.PID;
                    if (_pid2SingleSessionInfo.ContainsKey(key))
                    {
                        SingleSessionInfo ssinfoInCache = _pid2SingleSessionInfo[key];
                        ssinfoInCache.SetContent(ssinfo);
                        ssinfo = ssinfoInCache;
                    }
                    else
                    {
                        _pid2SingleSessionInfo[key] = ssinfo;
                    }
                    // Set on every returned record, including a cached one, replacing any earlier
                    // session.
                    ssinfo.TraceSession = session;
                    sessionInfoList.Add(ssinfo);

                }
                catch (Exception ex)
                {
                    // Any failure on one line is logged and that line is skipped, and the
                    // remaining lines are still processed. This covers a field-count mismatch, a
                    // missing PID key and a null session.
                    Trace.WriteLine(ex.ToString());
                }

            }
            return sessionInfoList;
        }
    }
}
