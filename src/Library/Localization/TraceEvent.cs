/*
 * A plain holder for one trace event: time as a double, thread id as text, message, duration,
 * operation code, relative time and raw data bytes.
 */
namespace Localization
{
	internal sealed class TraceEvent
	{
		private double time;
		private string threadId;
		private string message;
		private long duration;
		private long operation;
		private long relativeTime;
		private byte[] data;

		public TraceEvent()
		{
		}

		public double Time
		{
			get{ return this.time; }
			set{ this.time = value; }
		}


		public string ThreadID
		{
			get{ return this.threadId; }
			set{ this.threadId = value; }
		}


		public string Message
		{
			get{ return this.message; }
			set{ this.message = value; }
		}


		public long Duration
		{
			get{ return this.duration; }
			set{ this.duration = value; }
		}


		public long Operation
		{
			get{ return this.operation; }
			set{ this.operation = value; }
		}


		public long RelativeTime
		{
			get{ return this.relativeTime; }
			set{ this.relativeTime = value; }
		}

        public byte[] Data
		{
			get{ return this.data; }
			// Only code in this assembly can set Data. The getter returns the same array, so
			// callers share it.
			internal set{ this.data = value; }
		}
	}
}
