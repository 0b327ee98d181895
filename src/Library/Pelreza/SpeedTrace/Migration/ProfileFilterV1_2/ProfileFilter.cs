/*
 * Describes the XML form of a profile filter for XmlSerializer: a root carrying ProductVersion and
 * SchemaVersion attributes and repeated ProfileFilterEntry elements. Each entry holds match
 * criteria, range limits and display attributes. Public fields are serialized directly, and the
 * V1_1 root imports this namespace to reuse these entry types.
 */
using System;
using System.Xml.Serialization;

namespace Pelreza.SpeedTrace.Migration.ProfileFilterV1_2
{
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ProfileFilter {
        [XmlElementAttribute("ProfileFilterEntry")]
        public ProfileFilterProfileFilterEntry[] ProfileFilterEntry;
        [XmlAttributeAttribute()] 
        public string ProductVersion;
        [XmlAttributeAttribute()]
        public string SchemaVersion;
    }

    /// <summary>
    /// Fields without XmlAttribute, such as ModulePath and the three ranges, become child elements,
    /// while the flags and display strings become attributes.
    /// </summary>
    public class ProfileFilterProfileFilterEntry {
        public string ModulePath;
        public string FunctionPattern;
        public ProfileFilterProfileFilterEntryRangeNumberOfCalls RangeNumberOfCalls;
        public ProfileFilterProfileFilterEntryRangeSUMTotalTime RangeSUMTotalTime;
        public ProfileFilterProfileFilterEntryRangeSUMOwnTime RangeSUMOwnTime;
        /// <summary>
        /// Thread is a non-nullable UInt64, so it is always written as an element, even when it is
        /// zero.
        /// </summary>
        public UInt64 Thread;
        [XmlAttributeAttribute()] 
        public bool Excluded;
        [XmlAttributeAttribute()] 
        public bool Included;

        [XmlAttributeAttribute()] 
        public string ColorDisplay;
        [XmlAttributeAttribute()] 
        public string BackgroundDisplay;
    }

    /// <summary>
    /// Call counts use whole-number Int64 bounds, whereas the two time ranges use double bounds.
    /// </summary>
    public class ProfileFilterProfileFilterEntryRangeNumberOfCalls {
        [XmlAttributeAttribute()] 
        public Int64 Minimum;
        [XmlAttributeAttribute()] 
        public Int64 Maximum;
    }

    public class ProfileFilterProfileFilterEntryRangeSUMOwnTime {
        [XmlAttributeAttribute()] 
        public double Minimum;
        [XmlAttributeAttribute()] 
        public double Maximum;
    }

    public class ProfileFilterProfileFilterEntryRangeSUMTotalTime {

        [XmlAttributeAttribute()] 
        public double Minimum;
        [XmlAttributeAttribute()] 
        public double Maximum;
    }
}
