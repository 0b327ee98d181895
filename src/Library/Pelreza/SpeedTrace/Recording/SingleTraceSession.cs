using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Pelreza.SpeedTrace.Recording
{
	/// <summary>
	/// Represents a single <see cref="Trace"/> session.<br/>
	/// To obtain a <see cref="SingleTraceSession"/> object, call <see cref="Trace.Start()"/> or use <see cref="Trace.AttachTo(Int32, Pelreza.SpeedTrace.Analysis.CLRInterpretation)"/>  
	/// </summary>
	public class SingleTraceSession
	{
		private long _objectCode;

		/// <summary>
		/// The process ID of the process being monitored
		/// </summary>
		public long ProcessID;

		private Process _process;

		/// <summary>
		/// The process name of the process being monitored
		/// </summary>
		public string ProcessName;


		/// <summary>
		/// The Command line arguments of the process.
		/// </summary>
		public string ProcessArguments;
		
		/// <summary>
		/// The trace file name - available only after the trace file was saved to disk
		/// </summary>
		public string TraceFileName;

		/// <summary>
		/// The trace session state. When state is "Recording – the file is being recorded
		/// </summary>
		public TraceStates TraceState;

		#region Private

		///<exclude/>

		internal SingleTraceSession( long objectCode)
		{
			_objectCode = objectCode;
		}

		internal Process Process
		{
			get
			{
				try
				{
					// Once a process is resolved it is cached and returned even if
					// TraceSession.MachineName changes later. A null result is not cached, so
					// lookup is retried on every access.
					if(_process != null)
					{
						return _process;
					}

					// A missing TraceSession or a failed lookup lands in the catch below, so this
					// property yields null instead of throwing.
					string targetComputer = TraceSession.MachineName;
					if(!string.IsNullOrEmpty( targetComputer ))
					{
						targetComputer = targetComputer.ToLower();
						// The name is lowercased before comparing with the resource string and
						// "localhost". A match means the local machine, signalled by a null
						// target.
						if( targetComputer == Metadata.ResourceStrings.ReadString(1) || targetComputer == "localhost")
						{ 
							targetComputer = null;
						}
						else
						{
							// Any other name is checked as given, not lowercased. A null target
							// means local.
							if(Metadata.MachineHelper.IsLocalMachine(TraceSession.MachineName))
							{
								targetComputer = null;
							}
						}
					}

					_process = getProcessByID( targetComputer);
					return _process;
				}
				catch
				{
					return null;
				}
			}
		}

		private Process getProcessByID( string targetComputer)
		{
			// Only local processes are resolved. Any remote target gives null.
			if( targetComputer != null)
			{
				return null;
			}

			// ProcessID is narrowed to int. GetProcessById throws when no process has that ID, and
			// the getter catches it.
			return Process.GetProcessById( (int) ProcessID );
		}	

		/// <summary>
		/// Returns the CPU time ( in mSec ) used by the process.
		/// </summary>
		public double CpuTime
		{
			get
			{
				// Refresh discards cached process data, so TotalProcessorTime reflects current
				// usage rather than the first read.
				Process process = Process;
				if( process == null)
				{
					return 0;
				}
				try
				{
					process.Refresh();
					return process.TotalProcessorTime.TotalMilliseconds;
				}
				catch (InvalidOperationException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// The trace session associated with this trace
		/// </summary>
		public TraceSession TraceSession {get;set;} 

		/// <summary>
		/// Get the Computers that the data was collected from  
		/// </summary>
		public string TargetMachine { get; set; }

		#endregion

		/// <summary>
		/// An enum with all possible trace session state
		/// </summary>
		public enum TraceStates
		{
			/// <summary>
			/// Tracing is not started.
			/// </summary>
			NotStarted,

			/// <summary>
			/// Tracing in progress
			/// </summary>
			Attached,

			/// <summary>
			/// Waiting for enter method
			/// </summary>
			Waiting,

			/// <summary>
			/// Tracing stopped - data is being recorded
			/// </summary>
			Recording,

			/// <summary>
			/// Tracing stopped but not saved to disk
			/// </summary>
			Stopped,

			/// <summary>
			/// Tracing detach, data is recorded but no process is attached
			/// </summary>
			Detached,

			/// <summary>
			/// Error occurred – tracing stopped
			/// </summary>
			Error,

			/// <summary>
			/// Trace file is being saved to disk
			/// </summary>
			SaveToDiskState,

			/// <summary>
			/// Trace file was saved to disk
			/// </summary>
			TraceFileSaved
		}
	}	
}
