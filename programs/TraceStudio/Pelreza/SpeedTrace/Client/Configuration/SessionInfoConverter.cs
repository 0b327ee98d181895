/*
 * Turns a text table into session records. The first line is the header, and each later line is a
 * row parsed against it. A static cache keyed by machine name plus PID makes repeated calls update
 * and return the same object for a process, and every record is attached to the given session.
 * Rows that fail to parse are traced and skipped.
 */
namespace Pelreza.SpeedTrace.Client.Configuration
{
    public static class SessionInfoConverter
    {
        private static readonly System.Collections.Generic.Dictionary<string, SingleSessionInfo> _pid2SingleSessionInfo = new System.Collections.Generic.Dictionary<string, SingleSessionInfo>();

        public static System.Collections.Generic.List<SingleSessionInfo> GetSessionInfoList(string text, Pelreza.SpeedTrace.Recording.TraceSession session)
        {
            // Trailing line breaks are trimmed so that the split does not yield an empty final
            // row.
            var normalized = text.TrimEnd('\r', '\n');
            var lines = normalized.Split('\n');
            var result = new System.Collections.Generic.List<SingleSessionInfo>();
            for (var i = 1; i < lines.Length; i++)
            {
                try
                {
                    var item = new SingleSessionInfo(lines[0], lines[i]);
                    // For example, machine "HOST" and PID 42 give the key "HOST42".
                    var key = session.MachineName + item.PID;

                    if (_pid2SingleSessionInfo.ContainsKey(key))
                    {
                        var existing = _pid2SingleSessionInfo[key];
                        existing.SetContent(item);
                        item = existing;
                    }
                    else
                    {
                        _pid2SingleSessionInfo[key] = item;
                    }


                    item.TraceSession = session;
                    result.Add(item);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }
            return result;
        }
    }
}
