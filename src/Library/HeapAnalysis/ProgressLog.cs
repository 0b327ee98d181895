/*
 * Writes progress lines to a file named after the current process id, in the directory of the
 * given path, and echoes each line to Trace. The constructor replaces any existing file, and
 * Dispose flushes and closes it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace HeapAnalysis
{
	internal sealed class ProgressLog : IDisposable
	{
		private StreamWriter writer;

		private DateTime lastReportTime = DateTime.MinValue;

		public ProgressLog(string path)
		{
			string directoryName = Path.GetDirectoryName(path);
			string fileName = $"{Process.GetCurrentProcess().Id}.rtahp";
			string text = Path.Combine(directoryName, fileName);
			if (File.Exists(text))
			{
				try
				{
					File.Delete(text);
				}
				catch
				{
				}
			}
			// A failed delete is ignored; OpenOrCreate then reuses the old file and writes over it
			// from the start.
			FileStream stream = new FileStream(text, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			writer = new StreamWriter(stream);
		}

		public void Dispose()
		{
			writer.Flush();
			writer.Close();
		}

		public void ReportProgress(string step, double progress)
		{
			// Lines are written at most once per 200 ms, and infinite values are skipped. Values
			// that do not round to 1.00 are capped at 0.98: 0.994 writes 0.98, while 0.996 is
			// written as is.
			if ((DateTime.Now - lastReportTime).TotalMilliseconds >= 200.0 && !double.IsInfinity(progress))
			{
				if (Math.Round(progress, 2) != 1.0)
				{
					progress = Math.Min(progress, 0.98);
				}
				lastReportTime = DateTime.Now;
				writer.WriteLine(step + "\t" + progress.ToString(CultureInfo.InvariantCulture));
				writer.Flush();
				Trace.WriteLine(string.Format("#RTA Progress: {0}\t{1:N2}", step, progress * 100.0));
			}
		}
	}
}
