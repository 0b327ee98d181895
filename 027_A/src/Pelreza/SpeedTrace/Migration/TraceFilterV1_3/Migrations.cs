using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Pelreza.SpeedTrace.Migration.TraceFilterV1_3
{
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [ComVisibleAttribute(true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TraceFilter
    {

        private TraceFilterTraceFilterEntry[] traceFilterEntryField;

        private string productVersionField;

        private string schemaVersionField;

        [XmlElement("TraceFilterEntry")]
        public TraceFilterTraceFilterEntry[] TraceFilterEntry
        {
            get
            {
                return this.traceFilterEntryField;
            }
            set
            {
                this.traceFilterEntryField = value;
            }
        }

        [XmlAttribute()]
        public string ProductVersion
        {
            get
            {
                return this.productVersionField;
            }
            set
            {
                this.productVersionField = value;
            }
        }

        [XmlAttribute()]
        public string SchemaVersion
        {
            get
            {
                return this.schemaVersionField;
            }
            set
            {
                this.schemaVersionField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntry
    {
        private string modulePathField;

        private string functionPatternField;

        private string functionArgumentsField;

        private string functionResultField;

        private TraceFilterTraceFilterEntryRangeCallNumber rangeCallNumberField;

        private TraceFilterTraceFilterEntryRangeAbsoluteTime rangeAbsoluteTimeField;

        private TraceFilterTraceFilterEntryRangeTotalTime rangeTotalTimeField;

        private ulong threadField;

        private bool excludedField;

        private bool includedField;

        private string colorDisplayField;

        private string backgroundColorDisplayField;

        private bool expandAncestoresField;

        private string isPublicFunctionField;

        public string ModulePath
        {
            get
            {
                return this.modulePathField;
            }
            set
            {
                this.modulePathField = value;
            }
        }

        public string FunctionPattern
        {
            get
            {
                return this.functionPatternField;
            }
            set
            {
                this.functionPatternField = value;
            }
        }

        public string FunctionArguments
        {
            get
            {
                return this.functionArgumentsField;
            }
            set
            {
                this.functionArgumentsField = value;
            }
        }

        public string FunctionResult
        {
            get
            {
                return this.functionResultField;
            }
            set
            {
                this.functionResultField = value;
            }
        }

        public TraceFilterTraceFilterEntryRangeCallNumber RangeCallNumber
        {
            get
            {
                return this.rangeCallNumberField;
            }
            set
            {
                this.rangeCallNumberField = value;
            }
        }

        public TraceFilterTraceFilterEntryRangeAbsoluteTime RangeAbsoluteTime
        {
            get
            {
                return this.rangeAbsoluteTimeField;
            }
            set
            {
                this.rangeAbsoluteTimeField = value;
            }
        }

        public TraceFilterTraceFilterEntryRangeTotalTime RangeTotalTime
        {
            get
            {
                return this.rangeTotalTimeField;
            }
            set
            {
                this.rangeTotalTimeField = value;
            }
        }

        public ulong Thread
        {
            get
            {
                return this.threadField;
            }
            set
            {
                this.threadField = value;
            }
        }

        [XmlAttribute()]
        public bool Excluded
        {
            get
            {
                return this.excludedField;
            }
            set
            {
                this.excludedField = value;
            }
        }

        [XmlAttribute()]
        public bool Included
        {
            get
            {
                return this.includedField;
            }
            set
            {
                this.includedField = value;
            }
        }

        [XmlAttribute()]
        public string ColorDisplay
        {
            get
            {
                return this.colorDisplayField;
            }
            set
            {
                this.colorDisplayField = value;
            }
        }

        [XmlAttribute()]
        public string BackgroundColorDisplay
        {
            get
            {
                return this.backgroundColorDisplayField;
            }
            set
            {
                this.backgroundColorDisplayField = value;
            }
        }

        [XmlAttribute()]
        public bool ExpandAncestores
        {
            get
            {
                return this.expandAncestoresField;
            }
            set
            {
                this.expandAncestoresField = value;
            }
        }

        [XmlAttribute()]
        public string IsPublicFunction
        {
            get
            {
                return this.isPublicFunctionField;
            }
            set
            {
                this.isPublicFunctionField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeCallNumber
    {
        private long minimumField;

        private long maximumField;

        [XmlAttribute()]
        public long Minimum
        {
            get
            {
                return this.minimumField;
            }
            set
            {
                this.minimumField = value;
            }
        }

        [XmlAttribute()]
        public long Maximum
        {
            get
            {
                return this.maximumField;
            }
            set
            {
                this.maximumField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeAbsoluteTime
    {
        private System.DateTime minimumField;

        private System.DateTime maximumField;

        [XmlAttribute()]
        public System.DateTime Minimum
        {
            get
            {
                return this.minimumField;
            }
            set
            {
                this.minimumField = value;
            }
        }

        [XmlAttribute()]
        public System.DateTime Maximum
        {
            get
            {
                return this.maximumField;
            }
            set
            {
                this.maximumField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeTotalTime
    {
        private double minimumField;

        private double maximumField;

        [XmlAttribute()]
        public double Minimum
        {
            get
            {
                return this.minimumField;
            }
            set
            {
                this.minimumField = value;
            }
        }

        [XmlAttribute()]
        public double Maximum
        {
            get
            {
                return this.maximumField;
            }
            set
            {
                this.maximumField = value;
            }
        }
    }
}

namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_2
{
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessStartCommand
    {
        private string locationField;

        private string argumentToolTipField;

        private string argumentsField;

        private string workingDirectoryField;

        private bool startFromDesktopField;

        private bool startFromDesktopFieldSpecified;

        [XmlAttribute()]
        public string Location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
            }
        }

        [XmlAttribute()]
        public string ArgumentToolTip
        {
            get
            {
                return this.argumentToolTipField;
            }
            set
            {
                this.argumentToolTipField = value;
            }
        }

        [XmlAttribute()]
        public string Arguments
        {
            get
            {
                return this.argumentsField;
            }
            set
            {
                this.argumentsField = value;
            }
        }

        [XmlAttribute()]
        public string WorkingDirectory
        {
            get
            {
                return this.workingDirectoryField;
            }
            set
            {
                this.workingDirectoryField = value;
            }
        }

        [XmlAttribute()]
        public bool StartFromDesktop
        {
            get
            {
                return this.startFromDesktopField;
            }
            set
            {
                this.startFromDesktopField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool StartFromDesktopSpecified
        {
            get
            {
                return this.startFromDesktopFieldSpecified;
            }
            set
            {
                this.startFromDesktopFieldSpecified = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessTraceBuffer
    {
        private long limitField;

        private ProjectTargetComputerTargetProcessTraceBufferKind kindField;

        private bool autoSaveToDiskField;

        private bool autoSaveToDiskFieldSpecified;

        private long autoSaveCacheSizeField;

        private bool autoSaveCacheSizeFieldSpecified;

        private string autoSaveFileNameField;

        private long autoSaveMaxSizeField;

        private bool autoSaveMaxSizeFieldSpecified;

        [XmlAttribute()]
        public long Limit
        {
            get
            {
                return this.limitField;
            }
            set
            {
                this.limitField = value;
            }
        }

        [XmlAttribute()]
        public ProjectTargetComputerTargetProcessTraceBufferKind Kind
        {
            get
            {
                return this.kindField;
            }
            set
            {
                this.kindField = value;
            }
        }

        [XmlAttribute()]
        public bool AutoSaveToDisk
        {
            get
            {
                return this.autoSaveToDiskField;
            }
            set
            {
                this.autoSaveToDiskField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AutoSaveToDiskSpecified
        {
            get
            {
                return this.autoSaveToDiskFieldSpecified;
            }
            set
            {
                this.autoSaveToDiskFieldSpecified = value;
            }
        }

        [XmlAttribute()]
        public long AutoSaveCacheSize
        {
            get
            {
                return this.autoSaveCacheSizeField;
            }
            set
            {
                this.autoSaveCacheSizeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AutoSaveCacheSizeSpecified
        {
            get
            {
                return this.autoSaveCacheSizeFieldSpecified;
            }
            set
            {
                this.autoSaveCacheSizeFieldSpecified = value;
            }
        }

        [XmlAttribute()]
        public string AutoSaveFileName
        {
            get
            {
                return this.autoSaveFileNameField;
            }
            set
            {
                this.autoSaveFileNameField = value;
            }
        }

        [XmlAttribute()]
        public long AutoSaveMaxSize
        {
            get
            {
                return this.autoSaveMaxSizeField;
            }
            set
            {
                this.autoSaveMaxSizeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AutoSaveMaxSizeSpecified
        {
            get
            {
                return this.autoSaveMaxSizeFieldSpecified;
            }
            set
            {
                this.autoSaveMaxSizeFieldSpecified = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessThreadTracing
    {
        private ProjectTargetComputerTargetProcessThreadTracingKind kindField;

        [XmlAttribute()]
        public ProjectTargetComputerTargetProcessThreadTracingKind Kind
        {
            get
            {
                return this.kindField;
            }
            set
            {
                this.kindField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessFilter
    {
        private ProjectTargetComputerTargetProcessFilterInclusionList inclusionListField;

        private ProjectTargetComputerTargetProcessFilterExclusionList exclusionListField;

        public ProjectTargetComputerTargetProcessFilterInclusionList InclusionList
        {
            get
            {
                return this.inclusionListField;
            }
            set
            {
                this.inclusionListField = value;
            }
        }

        public ProjectTargetComputerTargetProcessFilterExclusionList ExclusionList
        {
            get
            {
                return this.exclusionListField;
            }
            set
            {
                this.exclusionListField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessFilterInclusionList
    {
        private ListEntry[] listEntryField;

        private bool enabledField;

        [XmlElement("ListEntry")]
        public ListEntry[] ListEntry
        {
            get
            {
                return this.listEntryField;
            }
            set
            {
                this.listEntryField = value;
            }
        }

        [XmlAttribute()]
        public bool Enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                this.enabledField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessFilterExclusionList
    {
        private ListEntry[] listEntryField;

        private bool enabledField;

        [XmlElement("ListEntry")]
        public ListEntry[] ListEntry
        {
            get
            {
                return this.listEntryField;
            }
            set
            {
                this.listEntryField = value;
            }
        }

        [XmlAttribute()]
        public bool Enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                this.enabledField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough()]
    [GeneratedCode("xsd", "2.0.50727.42")]
    internal class ProjectTargetComputerTargetProcessTrigger
    {
        private ProjectTargetComputerTargetProcessTriggerStart startField;

        private ProjectTargetComputerTargetProcessTriggerStop stopField;

        public ProjectTargetComputerTargetProcessTriggerStart Start
        {
            get
            {
                return this.startField;
            }
            set
            {
                this.startField = value;
            }
        }

        public ProjectTargetComputerTargetProcessTriggerStop Stop
        {
            get
            {
                return this.stopField;
            }
            set
            {
                this.stopField = value;
            }
        }
    }
}
