using System;
using System.Diagnostics;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Common.Collector;

namespace Pelreza.SpeedTrace.TraceAgent.RemoteObject
{
	/// <summary>
	/// Summary description for Msg.
	/// </summary>
	public class Msg
	{
		/// <summary>
		/// No state of its own; every member that is used is static.
		/// </summary>
		public Msg()
		{
		}

		/// <summary>
		/// Writes a client side exception text to the trace output.
		/// </summary>
		public static void SaveClientException(string exc)
		{
			// All exception writes share the static locker, so concurrent callers never interleave
			// their text in the trace output.
			lock (locker)
			{
				// Goes to whatever trace listeners the process has configured. With no listener
				// attached, the text is dropped.
				Trace.WriteLine(exc);
			}
		}

		/// <summary>
		/// Takes a server side exception text; nothing is written.
		/// </summary>
		public static void SaveServerException(string exc)
		{
			// Takes the same lock as the client path, so both methods share one critical section.
			lock (locker)
			{
			}
		}

		/// <summary>
		/// Message
		/// </summary>
		public static string s_TraceCodes_sent = "TraceCodes sent";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_RemoteCall = "RemoteCall";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_MethodTable_sent = "MethodTable sent";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_RemoteServerMethod_is_called = "RemoteServerMethod is called: ";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_UnregisterClient = "UnregisterClient";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_ProcessID = "ProcessID";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_SrvDown = "SrvDown";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_TraceLength = "TraceLength";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_CLRTraceLog = "CLRTraceLog";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_ResetProgressBar = "ResetProgressBar";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_PerformDebugProgress = "PerformDebugProgress";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_DebugTransfered = "DebugTransfered";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_Duration = "Duration";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_SendTraceBlockSize = "SendTraceBlockSize";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_Callback = "Callback";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_TotalLines = "TotalLines";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_ConfigArrivedAcknowledged = "ConfigArrivedAcknowledged";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_YouThere = "You there?";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_YeahImHere = "Server : Yeah! I'm here";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_HelloFromTheClient = "Hello from the client";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_HelloToTheClient = "Hello to the client";


		/// <summary>
		/// Message
		/// </summary>
		public static string s_CountOfTraceBlocks = "CountOfTraceBlocks";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_LastTraceIndex = "LastTraceIndex";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_TraceEndIndex = "TraceEndIndex";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Callback_is_registered = "Callback is registered!";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_GetComputerName = "GetComputerName";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_AbortTransfer = "AbortTransfer";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_GetInfos = "GetInfos";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_GetIPAdresses = "GetIPAdresses";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Alive = "alive";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Yes = "yes";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_CollectorTraceStateStopped = "Collector.TraceState.Stopped";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_CollectorTraceStateClosed = "Collector.TraceState.Closed";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_FetchAmountOfLines = "FetchAmountOfLines";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_FetchDebug = "FetchDebug";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_FetchMethodInfo = "FetchMethodInfo";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_FetchTraceData = "FetchTraceData";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_MemoryFull = "memoryFull";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_UsedMemory = "usedMemory";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_MemoryInfo = "MemoryInfo";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_ConfigRequest = "ConfigRequest";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_ConnectorFreeMemory = "ConnectorFreeMemory";

		/// <summary>
		/// Message
		/// </summary>
		public static string s_ConfigOK = "configOK";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_ConfigNotOK = "configNotOK";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_GetPerfTime = "GetPerfTime";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Configname = "Configname";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Start = "Start";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_Stop = "Stop";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_RequestConfigname = "RequestConfigname";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_RequestState = "RequestState";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_ClearConfig = "ClearConfig";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_SelfTermination = "SelfTermination";
		/// <summary>
		/// Message
		/// </summary>
		public static string s_RecycleAppPool = "RecycleAppPool";

		/// <summary>
		/// Lock object for writing exceptions.
		/// </summary>
		public static object locker = new object();



		/// <summary>
		/// A enumeration of states, the remote server can occur to.
		/// </summary>
		public enum EnumState
		{
			/// <summary>
			/// The numeric values, not the declaration order, are what cross the wire. Stopping
			/// (12) and FetchingHeap (13) sit between Stopped and Detached in the list but hold the
			/// highest numbers. Keep every value unchanged so that agent and client agree.
			/// </summary>
			NotStarted = 0,
			Attached = 1,
			Waiting = 2,
			Recording = 3,
			Stopped = 4,
			Stopping = 12,
			FetchingHeap = 13,
			Detached = 5,
			Error = 6,
			SaveToDiskState = 7,
			TraceFileSaved = 8,
			Info = 10,
			Instrumentation = 11,
			// The same values under the names the recording API and the agent use.
			INIT = NotStarted,
			SERVER_STATE_ATTACHED = Attached,
			SERVER_STATE_WAITING = Waiting,
			SERVER_STATE_RECORDING = Recording,
			SERVER_STATE_STOPPED = Stopped,
			SERVER_STATE_STOPPING = Stopping,
			SERVER_STATE_DETACHED = Detached,
			SERVER_STATE_ERROR_LICENSE = Error,
			STATE_TRACE_SAVE_START = SaveToDiskState,
			STATE_TRACE_SAVED = TraceFileSaved,
			STATE_UNKNOWN = 9,
			SERVER_STATE_INFORM = Info,
			SERVER_STATE_INFORM_INSTRUMENTATION = Instrumentation,
			TransitionFetching = FetchingHeap,
			SERVER_STATE_STOPPING_WITH_SAVE = 14,
		}

		/// <summary>
		/// A enumeration of states the Server's configuration can occur to.
		/// </summary>
		public enum EnumConfigActivity
		{
			/// <summary>
			/// Error is 0, so a freshly created UDP_RSState reports Error here until ConfigActivity
			/// is set.
			/// </summary>
			Error = 0,
			Ready = 1,
			Active = 2,
		}
	}

	/// <summary>
	/// This object is used for transmitting exceptions over IP connection. System.Exception
	/// object has the problem, that it can't be serialized into an IP stream. Therefore
	/// the message is passed as an ordinary string. Knows all the exceptions.
	/// </summary>
	[Serializable]
	public class StringClass
	{
		/// <summary>Your string message.</summary>
		public string content;

		/// <summary>
		/// Constructor.
		/// </summary>
		public StringClass()
		{
		}
	}

	/// <summary>
	/// Marker packet with no fields; the receiver tells it apart by its type alone.
	/// </summary>
	[Serializable]		
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_Ack
	{

	}

	/// <summary>
	/// Marker packet with no fields, distinguished only by its type.
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_Nak
	{

	}

	/// <summary>
	/// Marker packet with no fields, distinguished only by its type.
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_FileNotFound
	{

	}

	/// <summary>An object, encapsulating the current state and some additional messages, the remote server sends to the listening client.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_RSState 
	{

		/// <summary>
		/// These private fields are what the runtime serializer writes. Renaming or retyping them
		/// breaks exchange with a peer built from the other layout.
		/// </summary>
		private Msg.EnumState m_RemoteServerState;
		private uint m_ProcessID;
		/// <summary>
		/// Starts as an empty string rather than null, so receivers can read it without a null
		/// check.
		/// </summary>
		private string m_ProcessName = "";

		private Msg.EnumConfigActivity m_ConfigActivity;
		/// <summary>
		/// The RemoteServer's process' parameter line.
		/// </summary>
		public string CommandLineArgs;
		/// <summary>
		/// The trace file name.
		/// </summary>
		public string TraceFile;
		/// <summary>
		/// The wish-filename the user hoped to open.
		/// </summary>
		public string WishTraceFileName;
		public string ProjectGUID;

		/// <summary>
		/// Length of trace data read so far from file.
		/// </summary>
		public long TraceLength;

		/// <summary>
		/// Amount of attached clients.
		/// </summary>
		public long AttachedFriendsCount;

		/// <summary>
		/// The TraceFile Object's content.
		/// </summary>
		public long ObjectCode;
		private string myMessage;


		/// <summary>
		/// Returns the current server message string.
		/// </summary>
		public string Message 
		{
			get
			{
				return myMessage;
			}
			set
			{
				myMessage = value;
			}
		}

		/// <summary>
		/// Returns the current state of the remote server as a Msg.EnumState.
		/// </summary>
		public Msg.EnumState RemoteServerState 
		{
			get 
			{
				return m_RemoteServerState;
			}
			set
			{
				m_RemoteServerState = value;
			}
		}

		/// <summary>
		/// Returns the ProcessID of the remote server's process
		/// </summary>
		public uint ProcessID 
		{
			get 
			{
				return m_ProcessID;
			}
			set
			{
				m_ProcessID = value;
			}
		}

		public string ProcessName
		{
			get
			{
				return m_ProcessName;
			}
			set
			{
				m_ProcessName = value;
			}
		}

		/// <summary>
		/// Returns the activity state of the server's instrumentation.
		/// </summary>
		public Msg.EnumConfigActivity ConfigActivity 
		{
			get 
			{
				return m_ConfigActivity;
			}
			set
			{
				m_ConfigActivity = value;
			}
		}


		/// <summary>
		/// UDP_RSState constructor.
		/// </summary>
		public UDP_RSState(long qObjectCode, long qAttachedFriends) 
		{
			// The constructor sets only these values and the state. ProcessID starts at 0,
			// ConfigActivity at Error, and the string fields at null except ProcessName.
			ObjectCode = qObjectCode;
			AttachedFriendsCount = qAttachedFriends;
			// Written explicitly, although NotStarted is already 0, the default value.
			m_RemoteServerState = Msg.EnumState.NotStarted;
		}
	}

	/// <summary>An object, encapsulating debug data, sent from server to client.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_DebugData 
	{

		private string m_SendMessage;
		private bool m_First;
		private uint m_BlockSize;
		private string[] m_DebugLines;
		private bool m_Last;

		/// <summary>
		/// UDP_DebugData constructor.
		/// </summary>
		public UDP_DebugData() 
		{
			// Empty message, no lines, and neither flag set: the packet is neither the first nor
			// the last block until the sender marks it.
			m_SendMessage = "";
			m_First = false;
			m_BlockSize = 0;
			// DebugLines stays null until a sender assigns it, so receivers must handle a null
			// array.
			m_DebugLines = null;
			m_Last = false;

		}
		/// <summary>
		/// Message to give sign to the client, with some explanation about the send packet.
		/// </summary>
		public string SendMessage 
		{
			get 
			{
				return m_SendMessage;
			}
			set
			{
				m_SendMessage = value;
			}
		}

		/// <summary>
		/// Indicates that this is the first block of the transfer.
		/// </summary>
		public bool First 
		{
			get 
			{
				return m_First;
			}
			set
			{
				m_First = value;
			}
		}

		/// <summary>
		/// Indicates that this is the last block of the transfer.
		/// </summary>
		public bool Last
		{
			get 
			{
				return m_Last;
			}
			set
			{
				m_Last = value;
			}
		}

		/// <summary>
		/// Number of debug lines to be understood in this package.
		/// </summary>
		public uint BlockSize
		{
			get 
			{
				return m_BlockSize;
			}
			set
			{
				m_BlockSize = value;
			}
		}

		/// <summary>
		/// An array of debug strings.
		/// </summary>			
		public string[] DebugLines
		{
			get 
			{
				return m_DebugLines;
			}
			set
			{
				m_DebugLines = value;
			}
		}
	}

	/// <summary>An object, encapsulating method data, sent from server to client.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_MethodData 
	{

		/// <summary>
		/// Message to give sign to the client, with some explanation about the send packet.
		/// </summary>
		public string SendMessage;
		private bool m_First;
		private uint m_BlockSize;
		/// <summary>
		/// Each element must itself be serializable, or serializing the whole packet fails.
		/// </summary>
		private Pelreza.SpeedTrace.Common.Collector.MethodData[] m_MethodData;
		private bool m_Last;

		/// <summary>
		/// Indicates that this is the first block of the transfer.
		/// </summary>
		public bool First 
		{
			get 
			{
				return m_First;
			}
			set
			{
				m_First = value;
			}
		}

		/// <summary>
		/// Number of debug lines to be understood in this package.
		/// </summary>
		public uint BlockSize
		{
			get 
			{
				return m_BlockSize;
			}
			set
			{
				m_BlockSize = value;
			}
		}
        

		/// <summary>
		/// An array of method data.
		/// </summary>			
		public Pelreza.SpeedTrace.Common.Collector.MethodData[] MethodData
		{
			get 
			{
				return m_MethodData;
			}
			set
			{
				m_MethodData = value;
			}
		}
        
		/// <summary>
		/// Indicates that this is the last block of the transfer.
		/// </summary>
		public bool Last
		{
			get 
			{
				return m_Last;
			}
			set
			{
				m_Last = value;
			}
		}


		/// <summary>
		/// UDP_MethodData constructor.
		/// </summary>
		public UDP_MethodData() 
		{
			// Starts as a one-element array whose single slot is null, not as an empty array. A
			// receiver that reads MethodData without a reassignment gets Length 1 and a null
			// entry.
			m_MethodData = new Pelreza.SpeedTrace.Common.Collector.MethodData[1];
		}
	}

	/// <summary>An object, encapsulating trace buffer counter, sent from server to client to give him necessary informaiton, for
	/// a smooth data transfer.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_TraceBufferCounter 
	{

		/// <summary>
		/// Both indices default to 0, because the constructor assigns nothing.
		/// </summary>
		private uint m_LastTraceIndex;
		private uint m_TraceEndIndex;

		/// <summary>
		/// Index of the last counter to read.
		/// </summary>
		public uint LastTraceIndex
		{
			get 
			{
				return m_LastTraceIndex;
			}
			set
			{
				m_LastTraceIndex = value;
			}
		}


		/// <summary>
		/// Index of the last counter to read.
		/// </summary>
		public uint TraceEndIndex
		{
			get 
			{
				return m_TraceEndIndex;
			}
			set
			{
				m_TraceEndIndex = value;
			}
		}
		/// <summary>
		/// UDP_TraceBufferCounter constructor.
		/// </summary>
		public UDP_TraceBufferCounter() 
		{

		}

	}

	/// <summary>An object, encapsulating trace data, sent from server to client.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_TraceData 
	{

		private bool m_First;
		/// <summary>
		/// Message to give sign to the client, with some explanation about the send packet.
		/// </summary>
		public string SendMessage;
		private uint m_BlockSize;
		/// <summary>
		/// Null until assigned; the constructor leaves every field at its default.
		/// </summary>
		private uint[] m_TraceData;
		private bool m_Last;

		/// <summary>
		/// Indicates that this is the first block of the transfer.
		/// </summary>
		public bool First 
		{
			get 
			{
				return m_First;
			}
			set
			{
				m_First = value;
			}
		}

		/// <summary>
		/// Number of debug lines to be understood in this package.
		/// </summary>
		public uint BlockSize
		{
			get 
			{
				return m_BlockSize;
			}
			set
			{
				m_BlockSize = value;
			}
		}


		/// <summary>
		/// An array of trace data.
		/// </summary>			
		public uint[] TraceData
		{
			get 
			{
				return m_TraceData;
			}
			set
			{
				m_TraceData = value;
			}
		}
        
		/// <summary>
		/// Indicates that this is the last block of the transfer.
		/// </summary>
		public bool Last
		{
			get 
			{
				return m_Last;
			}
			set
			{
				m_Last = value;
			}
		}

		/// <summary>
		/// UDP_TraceData constructor.
		/// </summary>
		public UDP_TraceData() 
		{

		}
		
	}

	/// <summary>An object, encapsulating debug data and method data line counts, sent from server to client.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_LinesAndBlockSize 
	{

		private uint m_NDebugLines;
		private uint m_NMethodInfoLines;
		/// <summary>
		/// Held as a long, while the debug and method counts are uint, because trace data can
		/// exceed the uint range.
		/// </summary>
		private long m_NTraceDataLines;

		private uint m_BlockSize;


		/// <summary>
		/// Returns the UDP_LinesAndBlockSize Object encapsulated information as a string.
		/// </summary>
		/// <returns>A string, containing all important informations about the remote server's debug data and method data transfer.</returns>
		public string ToMyString()
		{
			// The text is joined with Environment.NewLine, so the line breaks follow the platform
			// that formats it. Example: block size 10, with 3 debug, 2 method and 5 trace lines,
			// gives TotalLines: 10.
			return "BlockSize: "+ m_BlockSize.ToString() + System.Environment.NewLine +
				"NDebugLines: "+ m_NDebugLines.ToString() + System.Environment.NewLine +
				"NMethodInfoLines: "+m_NMethodInfoLines.ToString() + System.Environment.NewLine +
				"NTraceDataLines: "+m_NTraceDataLines.ToString() + System.Environment.NewLine +
				"TotalLines: "+ (m_NDebugLines + m_NMethodInfoLines + m_NTraceDataLines).ToString();
		}


		/// <summary>
		/// UDP_LinesAndBlockSize constructor.
		/// </summary>
		public UDP_LinesAndBlockSize() 
		{
			m_NDebugLines = 0;
			m_NMethodInfoLines = 0;
			m_NTraceDataLines = 0;
			// The default block size is 10, which is used until a sender overrides it.
			m_BlockSize = 10;
		}

		/// <summary>
		/// Returns or sets the number of remote server's debug lines.
		/// </summary>
		public uint NDebugLines
		{
			get 
			{
				return m_NDebugLines;
			}
			set
			{
				m_NDebugLines = value;
			}
		}

		/// <summary>
		/// Returns or sets the number of remote server's methodInfo lines.
		/// </summary>
		public uint NMethodInfoLines
		{
			get 
			{
				return m_NMethodInfoLines;
			}
			set
			{
				m_NMethodInfoLines = value;
			}
		}

		/// <summary>
		/// Returns or sets the number of remote server's traceData lines.
		/// </summary>
		public long NTraceDataLines
		{
			get 
			{
				return m_NTraceDataLines;
			}
			set
			{
				m_NTraceDataLines = value;
			}
		}

		/// <summary>
		/// Returns or sets the remote server's block size used for transmitting data.
		/// </summary>
		public uint BlockSize
		{
			get 
			{
				return m_BlockSize;
			}
			set
			{
				m_BlockSize = value;
			}
		}
	}

	/// <summary>An object, encapsulating states of available memory, the configuration's processID and the present user callback registration.</summary>
	[Serializable]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class UDP_MemoryInfo 
	{

		private bool m_MemoryFull;
		/// <summary>
		/// A signed 32-bit value, so usage beyond int.MaxValue cannot be represented.
		/// </summary>
		private int m_MemoryUsed;
		private uint m_processID;
		private Msg.EnumState m_RemoteServerState;
		private uint m_ClockSpeed;
		private DateTime m_SynchroTime;
		/// <summary>
		/// Together with LpFrequency, this count converts ticks to seconds. For example, 3,000,000
		/// ticks at a frequency of 1,000,000 is 3 seconds.
		/// </summary>
		private ulong m_lpPerformanceCount;
		private long m_lpFrequency;

		/// <summary>
		/// Must be serializable for this packet to serialize.
		/// </summary>
		private ProfilerOverhead m_ProfilerOverhead;

		/// <summary>
		/// Profiling overhead tables.
		/// </summary>
		public ProfilerOverhead ProfilerOverhead
		{
			get 
			{ 
				return m_ProfilerOverhead;
			}
			set
			{
				m_ProfilerOverhead = value;
			}
		}

		/// <summary>
		/// Returns or sets lpFrequency of the remote server's profiling processor.
		/// </summary>
		public long LpFrequency
		{
			get 
			{
				return m_lpFrequency;
			}
			set
			{
				m_lpFrequency = value;
			}
		}

		/// <summary>
		/// Returns or sets lpPerformanceCount of the remote server's profiling processor.
		/// </summary>
		public ulong LpPerformanceCount
		{
			get 
			{
				return m_lpPerformanceCount;
			}
			set
			{
				m_lpPerformanceCount = value;
			}
		}

		/// <summary>
		/// Returns or sets the DateTime specifying the remote server's internal synchronization/startup time.
		/// </summary>
		public DateTime SynchroTime
		{
			get 
			{
				return m_SynchroTime;
			}
			set
			{
				m_SynchroTime = value;
			}
		}


		/// <summary>
		/// Returns or sets the remote server's processor clock speed as an unsigned integer.
		/// </summary>
		public uint ClockSpeed
		{
			get 
			{
				return m_ClockSpeed;
			}
			set
			{
				m_ClockSpeed = value;
			}
		}

			
		/// <summary>
		/// Returns or sets a boolean value indicating, if the serverside's trace memory is full.
		/// </summary>
		public bool MemoryFull 
		{
			get 
			{
				return m_MemoryFull;
			}
			set
			{
				m_MemoryFull = value;
			}
		}

		/// <summary>
		/// Returns or sets the serverside's used memory as a 32bit-integer.
		/// </summary>
		public int MemoryUsed 
		{
			get 
			{
				return m_MemoryUsed;
			}
			set
			{
				m_MemoryUsed = value;
			}
		}

		/// <summary>
		/// Returns or sets the remote server process' process ID
		/// </summary>
		public uint ProcessID 
		{
			get 
			{
				return m_processID;
			}
			set
			{
				m_processID = value;
			}
		}
        
		/// <summary>
		/// Returns or sets the remote server state as a Msg.EnumState value.
		/// </summary>
		public Msg.EnumState RemoteServerState
		{
			get 
			{
				return m_RemoteServerState;
			}
			set
			{
				m_RemoteServerState = value;
			}
		}
        
	}
}
