using System.IO;
using Pelreza.SpeedTrace.Analysis;


namespace Pelreza.SpeedTrace.Recording
{
	/// <summary>
	/// Represents one trace result, returned by <see cref="Trace.StopAndSaveToDisk()"/> in the recording module.
	/// <br/>
	/// To load a trace or a profile file into this object use <see cref="TraceResult"/> object from the analysis library.
	/// </summary>
	public class TraceOutput
	{
		/// <summary>
		/// The file name is the only state. OpenTrace, OpenProfile and CompareToProfile read it at
		/// call time, so setting FileName redirects every later call.
		/// </summary>
		private string _fileName;
		internal TraceOutput( string fileName)
		{
			_fileName = fileName; 
		}

		/// <summary>
		/// Returns the name of the trace file saved to disk.
		/// </summary>
		public string FileName 
		{
			get{ return _fileName;}
			set{ _fileName = value;}
		}

		/// <summary>
		/// Returns a <see cref="Trace"/> object loaded for the given <see cref="FileName"/>.
		/// </summary>
		public Trace OpenTrace()
		{
			return TraceResult.OpenTrace( _fileName);
		}

		/// <summary>
		/// Returns an <see cref="Profile"/> object loaded for the given <see cref="FileName"/>.
		/// </summary>
		public Profile OpenProfile()
		{
			return TraceResult.OpenProfile( _fileName);
		}

		/// <summary>
		/// Compare this result with another profile file.
		/// </summary>
		/// <param name="referenceTraceFileName">File name of the profile to compare with. <br/> 
		/// Note that the profile objects should have the same length for a meaningful comparison of certain parameters such as network traffic.</param>
		/// <returns>The profile result is the difference between this result and the referenced profile.</returns>
		public Profile CompareToProfile( string referenceTraceFileName)
		{
			// This result's file goes first and the reference second. The returned profile is this
			// result minus the reference, so swapping them inverts the difference.
			return TraceResult.CompareProfiles( _fileName, referenceTraceFileName );
		}

		/// <summary>
		/// Returns the session object associated with this result
		/// </summary>
		public SingleTraceSession SingleTraceSession { get; set; }
	}
}
