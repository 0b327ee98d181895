/*
 * Holds one recorded lock or synchronization operation: its start and end relative times, thread
 * IDs, stack sites, handle, and the mutex, semaphore or event object it concerns. Most members are
 * plain fields. Duration, StackSite and OperationName pick or derive values from those fields. The
 * static DescribeOperation maps numeric operation codes to display names, and other code can call
 * it as well.
 */
using System;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis {
	internal sealed class LockEvent {
		private uint operation;
		private long lockStartRelativeTime;
		private long lockStartDuration;
		private uint lockStartThreadId;
		private long lockEndRelativeTime;
		private uint lockEndThreadId;
		private long lockHandle;
		private SiteInfo lockStartStackSite;
		private SiteInfo lockEndStackSite;
		private NamedObjectRecord mutex;
		private SemaphoreObjectInfo semaphore;
		private NamedObjectEntry eventObject;
		private bool stillActive;
		private string lockName;
		private DateTime lockStartAbsoluteTime;

		public LockEvent ()
		{
		}

		/// <summary>
		/// Uses the measured span only when both the start and end times are nonzero, and otherwise
		/// falls back to the stored LockStartDuration; a start of 100 and an end of 250 give 150,
		/// while an end of 0 returns LockStartDuration as is.
		/// </summary>
		public long Duration {
			get {
				if (LockStartRelativeTime != 0 && LockEndRelativeTime != 0)
					return LockEndRelativeTime - LockStartRelativeTime;
				return LockStartDuration;
			}
		}

		/// <summary>
		/// Prefers the start stack site and falls back to the end one, so the result is null only
		/// when both are null.
		/// </summary>
		public SiteInfo StackSite {
			get {
				if (LockStartStackSite != null)
					return LockStartStackSite;
				return LockEndStackSite;
			}
		}

		public uint Operation {
			get {
				return operation;
			}
			set {
				operation = value;
			}
		}

		public long LockStartRelativeTime {
			get {
				return lockStartRelativeTime;
			}
			set {
				lockStartRelativeTime = value;
			}
		}

		public long LockStartDuration {
			get {
				return lockStartDuration;
			}
			set {
				lockStartDuration = value;
			}
		}

		public uint LockStartThreadId {
			get {
				return lockStartThreadId;
			}
			set {
				lockStartThreadId = value;
			}
		}

		public long LockEndRelativeTime {
			get {
				return lockEndRelativeTime;
			}
			set {
				lockEndRelativeTime = value;
			}
		}

		public uint LockEndThreadId {
			get {
				return lockEndThreadId;
			}
			set {
				lockEndThreadId = value;
			}
		}

		public long LockHandle {
			get {
				return lockHandle;
			}
			set {
				lockHandle = value;
			}
		}

		public SiteInfo LockStartStackSite {
			get {
				return lockStartStackSite;
			}
			set {
				lockStartStackSite = value;
			}
		}

		public SiteInfo LockEndStackSite {
			get {
				return lockEndStackSite;
			}
			set {
				lockEndStackSite = value;
			}
		}

		/// <summary>
		/// Operation is cast to int, so codes above int.MaxValue become negative and reach the
		/// default label.
		/// </summary>
		public string OperationName {
			get {
				return DescribeOperation((int) Operation);
			}
		}

		/// <summary>
		/// Only the eight listed codes have names; any other value, including 0, returns "n/a".
		/// </summary>
		internal static string DescribeOperation (int operation)
		{
			switch (operation) {
			case 1:
				return "CreateEventEx";
			case 2:
				return "CreateSemaphoreEx";
			case 3:
				return "CreateMutexEx";
			case 8:
				return "CriticalSection Enter/Leave";
			case 9:
				return "CriticalSection TryEnter/Leave";
			case 32:
				return "Mutex Acquire/Release";
			case 48:
				return "Semaphore Acquire/Release";
			case 50:
				return "Event Acquire/Release";
			default:
				return "n/a";
			}
		}

		public NamedObjectRecord Mutex {
			get {
				return mutex;
			}
			set {
				mutex = value;
			}
		}

		public SemaphoreObjectInfo Semaphore {
			get {
				return semaphore;
			}
			set {
				semaphore = value;
			}
		}

		public NamedObjectEntry Event {
			get {
				return eventObject;
			}
			set {
				eventObject = value;
			}
		}

		public bool StillActive {
			get {
				return stillActive;
			}
			set {
				stillActive = value;
			}
		}

		public string LockName {
			get {
				return lockName;
			}
			set {
				lockName = value;
			}
		}

		/// <summary>
		/// The setter is internal, while the other setters in this class are public.
		/// </summary>
		public DateTime LockStartAbsoluteTime {
			get {
				return lockStartAbsoluteTime;
			}
			internal set {
				lockStartAbsoluteTime = value;
			}
		}
	}
}
