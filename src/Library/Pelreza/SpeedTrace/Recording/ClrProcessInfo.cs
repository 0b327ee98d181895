namespace Pelreza.SpeedTrace.Recording
{
    /// <summary>
    /// One process of the agent's machine that runs the CLR, as one tab-separated row of the
    /// agent's process list: machine, process id, platform, runtime version, process name, start
    /// time and executable.
    /// </summary>
    public class ClrProcessInfo
    {
        public ClrProcessInfo()
        {
        }

        /// <summary>
        /// Reads a row written by ToString; a row with fewer than seven fields throws.
        /// </summary>
        public ClrProcessInfo(string line)
        {
            string[] fields = line.TrimEnd('\r').Split('\t');
            Machine = fields[0];
            ProcessId = int.Parse(fields[1]);
            Platform = fields[2];
            Runtime = fields[3];
            Name = fields[4];
            StartTime = fields[5];
            Exe = fields[6];
        }

        public string Machine { get; set; }

        public int ProcessId { get; set; }

        public string Platform { get; set; }

        public string Runtime { get; set; }

        public string Name { get; set; }

        public string StartTime { get; set; }

        public string Exe { get; set; }

        public static string GetHeaderInfo()
        {
            return "Machine\tPID\tPlatform\tRuntime\tName\tStartTime\tExe";
        }

        public override string ToString()
        {
            return Machine + "\t" + ProcessId + "\t" + Platform + "\t" + Runtime + "\t" + Name + "\t" + StartTime + "\t" + Exe;
        }
    }
}
