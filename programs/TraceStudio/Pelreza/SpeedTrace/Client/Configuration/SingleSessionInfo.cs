/*
 * Parses one session record, given as a tab-separated line of keys and a matching tab-separated
 * line of values, into a key/value dictionary while keeping the raw value line. The read-only
 * properties look up fixed keys, each ending in a colon. SetContent overwrites an existing
 * instance's pairs and text with another's.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Recording;


namespace Pelreza.SpeedTrace.Client.Configuration
{
  #region class SingleSessionInfo 
  /// <summary>
  /// Class which contains the info of a single session, typically one line in the session read
  /// from SpeedTraceAdministrator service.
  /// </summary>
  public class SingleSessionInfo
  {
    private string _text;
    private Dictionary<string, string> _keyValuePairs = new Dictionary<string, string>();
    public SingleSessionInfo(string keys, string values)
    {
      _text = values;
      const char TAB = '\t';

      string[] keyTokens = keys.Split(TAB);
      string[] valueTokens = values.Split(TAB);
      // Keys and values pair up by position, so a count mismatch is rejected. For example,
      // "PID:\tPlatform:" against "42" gives 2 versus 1 tokens and throws.
      if (keyTokens.Length != valueTokens.Length)
      {
        string msg = "BUG: unexpected SSA session info: " + values.ToString();
        throw new ArgumentException(msg);
      }
      for (int i = 0; i < keyTokens.Length; i++) 
      {
        string key = keyTokens[i].TrimEnd('\r').TrimEnd('\n');
        string value = valueTokens[i].TrimEnd('\r').TrimEnd('\n');
        // A repeated key keeps its last value.
        _keyValuePairs[key] = value;
      }
    }

    internal Dictionary<string, string> KeyValuePairs
    {
      get { return _keyValuePairs; }
      set { _keyValuePairs = value; }
    }
    /// <summary>
    /// Each getter throws KeyNotFoundException when its key was absent from the parsed header.
    /// </summary>
    public string ProcessName { get { return _keyValuePairs["ProcessName:"]; } }
    public string PID { get { return _keyValuePairs["PID:"]; } }
    public string Platform { get { return _keyValuePairs["Platform:"]; } }
    public string ProcessStartArguments { get { return _keyValuePairs["ProcessStartArguments:"]; } }
    public string TraceState { get { return _keyValuePairs["TraceState:"]; } }
    public string DeltaCPUTime { get { return _keyValuePairs["DeltaCPUTime:"]; } }
    public string PrivPrivateBytes { get { return _keyValuePairs["PrivateBytes:"]; } }
    public string CurrentTraceFileName { get { return _keyValuePairs["LastWrittenTraceFileName:"]; } }
    public TraceSession TraceSession { get; set; } 
    internal void SetContent(SingleSessionInfo newInfo)
    {
      // The dictionary is cleared first so that keys missing from newInfo do not linger.
      // TraceSession is left unchanged.
      _keyValuePairs.Clear();
      foreach (string key in newInfo.KeyValuePairs.Keys)
      {
        _keyValuePairs[key] = newInfo.KeyValuePairs[key];
      }
      _text = newInfo._text;
    }
  }
  #endregion
}
