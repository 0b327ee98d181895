/*
 * A plain pair of source and destination folder paths.
 */
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
namespace TraceViewer
{
	public class FolderMapping
	{
		public string SourcePath;
		public string DestinationPath;
	}
}
