using System;
using System.IO;

namespace App
{
    /// <summary>The studio's log: one line a message, in a file named after the tracer in its Root folder.</summary>
    public class Tracer
    {
        private readonly object sync = new object();
        private readonly string name;

        public Tracer(string name)
        {
            this.name = string.IsNullOrEmpty(name) ? "TraceStudio" : name;
        }

        /// <summary>The folder of the log file; the temporary folder until set.</summary>
        public string Root { get; set; }

        public void Log(string message)
        {
            Write("INFO", message);
        }

        public void LogMessage(string message)
        {
            Write("INFO", message);
        }

        public void WriteError(string message)
        {
            Write("ERROR", message);
        }

        private void Write(string level, string message)
        {
            try
            {
                string folder = string.IsNullOrEmpty(Root) ? Path.GetTempPath() : Root;
                lock (sync)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, name + ".log"), DateTime.Now.ToString("s") + " " + level + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
