/*
 * Holds one annotated span of trace time with a text label and default colors; TraceProfileInfo
 * keeps a list of these in CommentRanges.
 */
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;

using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTrace.Common;


namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
	public class CommentRange
	{
		public double StartTime;
		public double Duration;
		public Color BackColor = Color.FromArgb(255, 204, 102);
		public Color ForeColor = Color.FromArgb(153, 85, 0);
		public string Comment;
	}
}
