/*
 * Groups machine, process and trace timing details into nested data classes, each reached through
 * a public field.
 */
using System;

namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;

public class GeneralInfo
{
	public class MachineData
	{
		public string MachineName;

		public long CPUFrequency;
	}

	public class ProcessData
	{
		public string ProcessName;

		public long PID;

		public string StartArguments;
	}

	public class TraceInfo
	{
		public DateTime StartTime;

		public DateTime EndTime;

		/// <summary>
		/// Recomputed on every read, so it turns negative if EndTime is earlier than StartTime.
		/// </summary>
		public TimeSpan Duration => EndTime - StartTime;
	}

	public MachineData TheMachineData;

	public ProcessData TheProcessData;

	public TraceInfo TheTraceInfo;
}
