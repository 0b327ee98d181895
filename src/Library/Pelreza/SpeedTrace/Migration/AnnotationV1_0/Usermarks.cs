using System.Xml.Serialization;

namespace Pelreza.SpeedTrace.Migration.AnnotationV1_0
{
    /// <summary>
    /// The user marks recorded with a trace (AnalyzedData.UserMarks). The analyzer reads and writes
    /// them as a file beside the trace; the trace processing only carries them.
    /// </summary>
    public class Usermarks
    {
        /// <summary>The bookmarks and comments of the function list.</summary>
        [XmlElement("FunctionUsermark")]
        public FunctionUsermark[] FunctionUsermarks;

        /// <summary>The bookmarks and comments of the call tree.</summary>
        [XmlElement("CallstackUsermark")]
        public CallstackUsermark[] CallstackUsermarks;
    }

    /// <summary>
    /// A bookmark or comment on a node: Location is "ID,thread,method" of the node.
    /// </summary>
    public class FunctionUsermark
    {
        [XmlAttribute]
        public string Location;

        public string Comment;

        [XmlAttribute]
        public bool IsBookmark;

        [XmlIgnore]
        public bool IsBookmarkSpecified;
    }

    /// <summary>A bookmark or comment on a call tree node, located like a FunctionUsermark.</summary>
    public class CallstackUsermark : FunctionUsermark
    {
    }
}
