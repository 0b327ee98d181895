using System.Collections.Generic;
using System.IO;
using SpeedTraceDataWrapper;

namespace Pelreza.SpeedTrace.Tracing
{
    /// <summary>
    /// User marks of one traced process: named keys and the values measured for them while
    /// tracing, each with its time-stamp counter reading. With a file name, StopTracing writes
    /// them there as "ticks key value" lines.
    /// </summary>
    public class UserMarks
    {
        private readonly int processId;
        private readonly string fileName;
        private readonly Dictionary<int, string> keys;
        private readonly List<string> measurements = new List<string>();
        private bool tracing;

        public UserMarks(int processId, string fileName, int keyCapacity)
        {
            this.processId = processId;
            this.fileName = fileName;
            keys = new Dictionary<int, string>(keyCapacity);
        }

        public void StartTracing()
        {
            tracing = true;
        }

        public void DefineKeyValue(int id, string name)
        {
            lock (keys)
                keys[id] = name;
        }

        public void AddMeasurement(int id, double value, int threadId)
        {
            lock (keys)
            {
                if (tracing && keys.ContainsKey(id))
                    measurements.Add(Utilities.RDTSC() + " " + keys[id] + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public void StopTracing()
        {
            lock (keys)
            {
                tracing = false;
                if (fileName != null)
                    File.WriteAllLines(fileName, measurements);
            }
        }
    }
}
