/*
 * Holds one display row of a trace: time as a double, thread id and message as text, plus
 * duration, operation code, relative time and raw data. Data has an internal setter, so only code
 * in this assembly can assign the byte array.
 */
namespace TraceViewer
{
	internal class TraceSample
	{
		private double time;
		private string threadId;
		private string message;
		private long duration;
		private long operation;
		private long relativeTime;
		private byte[] data;

		public TraceSample()
		{}

		public double Time
		{
			get{ return time; }
			set{ time = value; }
		}

		public string ThreadID
		{
			get{ return threadId; }
			set{ threadId = value; }
		}

		public string Message
		{
			get{ return message; }
			set{ message = value; }
		}

		public long Duration
		{
			get{ return duration; }
			set{ duration = value; }
		}

		public long Operation
		{
			get{ return operation; }
			set{ operation = value; }
		}

		public long RelativeTime
		{
			get{ return relativeTime; }
			set{ relativeTime = value; }
		}

		public byte[] Data
		{
			get{ return data; }
			internal set{ data = value; }
		}
	}
}
