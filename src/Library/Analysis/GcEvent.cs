/*
 * Holds the data of one recorded garbage collection in plain settable fields, and derives two
 * values from them: Duration from the two relative times, and GenerationsText from the Generations
 * bit mask.
 */
using System;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis {
	internal sealed class GcEvent {
		private long relativeTime;
		private long relativeEndTime;
		private long operation;
		private long generations;
		private SiteInfo stackSite;
		private long threadId;
		private long isInduced;
		private DateTime absoluteTime;

		public GcEvent ()
		{
		}

		public long RelativeTime {
			get {
				return relativeTime;
			}
			set {
				relativeTime = value;
			}
		}

		public long RelativeEndTime {
			get {
				return relativeEndTime;
			}
			set {
				relativeEndTime = value;
			}
		}

		/// <summary>
		/// Read-only alias that returns the same value as IsInduced.
		/// </summary>
		public long Induced {
			get {
				return IsInduced;
			}
		}

		/// <summary>
		/// Computed on each read, so it follows later changes to either time; RelativeTime 100 and
		/// RelativeEndTime 250 give 150.
		/// </summary>
		public long Duration {
			get {
				return RelativeEndTime - RelativeTime;
			}
		}

		public long Operation {
			get {
				return operation;
			}
			set {
				operation = value;
			}
		}

		public long Generations {
			get {
				return generations;
			}
			set {
				generations = value;
			}
		}

		/// <summary>
		/// Each of the low four bits adds one label, and every label after Gen0 gets a comma before
		/// it; Generations 0x5 gives "Gen0, Gen2", and 0 gives an empty string.
		/// </summary>
		public string GenerationsText {
			get {
				string result = "";
				if ((Generations & 0x1) == 1)
					result += "Gen0";
				if ((Generations & 0x2) == 2)
					result += ", Gen1";
				if ((Generations & 0x4) == 4)
					result += ", Gen2";
				if ((Generations & 0x8) == 8)
					result += ", Gen3";
				return result;
			}
		}

		public SiteInfo StackSite {
			get {
				return stackSite;
			}
			set {
				stackSite = value;
			}
		}

		public long ThreadId {
			get {
				return threadId;
			}
			set {
				threadId = value;
			}
		}

		public long IsInduced {
			get {
				return isInduced;
			}
			set {
				isInduced = value;
			}
		}

		public DateTime AbsoluteTime {
			get {
				return absoluteTime;
			}
			internal set {
				absoluteTime = value;
			}
		}
	}
}
