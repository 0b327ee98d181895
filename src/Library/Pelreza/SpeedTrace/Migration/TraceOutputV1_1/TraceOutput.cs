// Schema classes of the trace-output and project file, version 1.1 (XmlSerializer, xsd style), beside
// the enums in 035. Read by OutputConverter and ProjectConverter to upgrade old files.
namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_1 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class TraceOutput {
        private TraceOutputProfilerOverhead profilerOverheadField;
        
        private TraceOutputSynchroTime synchroTimeField;
        
        private TraceOutputTraceItems traceItemsField;
        
        private TraceOutputMethod[] methodsField;
        
        private Project projectField;
        
        private string infosField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        private string gUIDField;
        
        /// <remarks/>
        public TraceOutputProfilerOverhead ProfilerOverhead {
            get {
                return this.profilerOverheadField;
            }
            set {
                this.profilerOverheadField = value;
            }
        }
        
        /// <remarks/>
        public TraceOutputSynchroTime SynchroTime {
            get {
                return this.synchroTimeField;
            }
            set {
                this.synchroTimeField = value;
            }
        }
        
        /// <remarks/>
        public TraceOutputTraceItems TraceItems {
            get {
                return this.traceItemsField;
            }
            set {
                this.traceItemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Method", IsNullable=false)]
        public TraceOutputMethod[] Methods {
            get {
                return this.methodsField;
            }
            set {
                this.methodsField = value;
            }
        }
        
        /// <remarks/>
        public Project Project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
            }
        }
        
        /// <remarks/>
        public string Infos {
            get {
                return this.infosField;
            }
            set {
                this.infosField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion {
            get {
                return this.productVersionField;
            }
            set {
                this.productVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SchemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputProfilerOverhead {
        private int timeWithChildrenField;
        
        private int timeWithoutChildrenField;
        
        /// <remarks/>
        public int TimeWithChildren {
            get {
                return this.timeWithChildrenField;
            }
            set {
                this.timeWithChildrenField = value;
            }
        }
        
        /// <remarks/>
        public int TimeWithoutChildren {
            get {
                return this.timeWithoutChildrenField;
            }
            set {
                this.timeWithoutChildrenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputSynchroTime {
        private TraceOutputSynchroTimeTime timeField;
        
        private TraceOutputSynchroTimeTicks ticksField;
        
        private TraceOutputSynchroTimeFrequency frequencyField;
        
        /// <remarks/>
        public TraceOutputSynchroTimeTime Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
        
        /// <remarks/>
        public TraceOutputSynchroTimeTicks Ticks {
            get {
                return this.ticksField;
            }
            set {
                this.ticksField = value;
            }
        }
        
        /// <remarks/>
        public TraceOutputSynchroTimeFrequency Frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputSynchroTimeTime {
        private System.DateTime valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputSynchroTimeTicks {
        private long countField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputSynchroTimeFrequency {
        private long valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputTraceItems {
        private long clockSpeedField;
        
        private long startHighTimeField;
        
        private uint startThreadIDField;
        
        private long lastTraceIndexField;
        
        
        private bool lastTraceIndexFieldSpecified;
        
        private long traceEndIndexField;
        
        
        private bool traceEndIndexFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ClockSpeed {
            get {
                return this.clockSpeedField;
            }
            set {
                this.clockSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long StartHighTime {
            get {
                return this.startHighTimeField;
            }
            set {
                this.startHighTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint StartThreadID {
            get {
                return this.startThreadIDField;
            }
            set {
                this.startThreadIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastTraceIndex {
            get {
                return this.lastTraceIndexField;
            }
            set {
                this.lastTraceIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastTraceIndexSpecified {
            get {
                return this.lastTraceIndexFieldSpecified;
            }
            set {
                this.lastTraceIndexFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TraceEndIndex {
            get {
                return this.traceEndIndexField;
            }
            set {
                this.traceEndIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraceEndIndexSpecified {
            get {
                return this.traceEndIndexFieldSpecified;
            }
            set {
                this.traceEndIndexFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TraceOutputMethod {
        private long iDField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcess {
        private ProjectTargetComputerTargetProcessStartCommand startCommandField;
        
        private ProjectTargetComputerTargetProcessTraceBuffer traceBufferField;
        
        private ProjectTargetComputerTargetProcessThreadTracing threadTracingField;
        
        private ProjectTargetComputerTargetProcessFilter filterField;
        
        private ProjectTargetComputerTargetProcessTrigger triggerField;
        
        private string nameField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessStartCommand StartCommand {
            get {
                return this.startCommandField;
            }
            set {
                this.startCommandField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTraceBuffer TraceBuffer {
            get {
                return this.traceBufferField;
            }
            set {
                this.traceBufferField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessThreadTracing ThreadTracing {
            get {
                return this.threadTracingField;
            }
            set {
                this.threadTracingField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessFilter Filter {
            get {
                return this.filterField;
            }
            set {
                this.filterField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTrigger Trigger {
            get {
                return this.triggerField;
            }
            set {
                this.triggerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStop {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ListEntry {
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class Callstack {
        private CallstackParentMethod parentMethodField;
        
        private CallstackMethod methodField;
        
        /// <remarks/>
        public CallstackParentMethod ParentMethod {
            get {
                return this.parentMethodField;
            }
            set {
                this.parentMethodField = value;
            }
        }
        
        /// <remarks/>
        public CallstackMethod Method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class CallstackParentMethod {
        private string nameField;
        
        private bool enabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class CallstackMethod {
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Project {
        private ProjectTargetComputer[] targetComputerField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        private string gUIDField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TargetComputer")]
        public ProjectTargetComputer[] TargetComputer {
            get {
                return this.targetComputerField;
            }
            set {
                this.targetComputerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion {
            get {
                return this.productVersionField;
            }
            set {
                this.productVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SchemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputer {
        private ProjectTargetComputerTargetProcess[] targetProcessField;
        
        private string nameField;
        
        private string iPAddressField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TargetProcess")]
        public ProjectTargetComputerTargetProcess[] TargetProcess {
            get {
                return this.targetProcessField;
            }
            set {
                this.targetProcessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IPAddress {
            get {
                return this.iPAddressField;
            }
            set {
                this.iPAddressField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessStartCommand {
        private string locationField;
        
        private string argumentToolTipField;
        
        private string argumentsField;
        
        private string workingDirectoryField;
        
        private bool startFromDesktopField;
        
        
        private bool startFromDesktopFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArgumentToolTip {
            get {
                return this.argumentToolTipField;
            }
            set {
                this.argumentToolTipField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Arguments {
            get {
                return this.argumentsField;
            }
            set {
                this.argumentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WorkingDirectory {
            get {
                return this.workingDirectoryField;
            }
            set {
                this.workingDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool StartFromDesktop {
            get {
                return this.startFromDesktopField;
            }
            set {
                this.startFromDesktopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartFromDesktopSpecified {
            get {
                return this.startFromDesktopFieldSpecified;
            }
            set {
                this.startFromDesktopFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTraceBuffer {
        private long limitField;
        
        private ProjectTargetComputerTargetProcessTraceBufferKind kindField;
        
        private bool autoSaveToDiskField;
        
        
        private bool autoSaveToDiskFieldSpecified;
        
        private long autoSaveCacheSizeField;
        
        
        private bool autoSaveCacheSizeFieldSpecified;
        
        private string autoSaveFileNameField;
        
        private long autoSaveMaxSizeField;
        
        
        private bool autoSaveMaxSizeFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Limit {
            get {
                return this.limitField;
            }
            set {
                this.limitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTraceBufferKind Kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AutoSaveToDisk {
            get {
                return this.autoSaveToDiskField;
            }
            set {
                this.autoSaveToDiskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveToDiskSpecified {
            get {
                return this.autoSaveToDiskFieldSpecified;
            }
            set {
                this.autoSaveToDiskFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AutoSaveCacheSize {
            get {
                return this.autoSaveCacheSizeField;
            }
            set {
                this.autoSaveCacheSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveCacheSizeSpecified {
            get {
                return this.autoSaveCacheSizeFieldSpecified;
            }
            set {
                this.autoSaveCacheSizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutoSaveFileName {
            get {
                return this.autoSaveFileNameField;
            }
            set {
                this.autoSaveFileNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AutoSaveMaxSize {
            get {
                return this.autoSaveMaxSizeField;
            }
            set {
                this.autoSaveMaxSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveMaxSizeSpecified {
            get {
                return this.autoSaveMaxSizeFieldSpecified;
            }
            set {
                this.autoSaveMaxSizeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessThreadTracing {
        private ProjectTargetComputerTargetProcessThreadTracingKind kindField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessThreadTracingKind Kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessFilter {
        private ProjectTargetComputerTargetProcessFilterInclusionList inclusionListField;
        
        private ProjectTargetComputerTargetProcessFilterExclusionList exclusionListField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessFilterInclusionList InclusionList {
            get {
                return this.inclusionListField;
            }
            set {
                this.inclusionListField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessFilterExclusionList ExclusionList {
            get {
                return this.exclusionListField;
            }
            set {
                this.exclusionListField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessFilterInclusionList {
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ListEntry")]
        public ListEntry[] ListEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessFilterExclusionList {
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ListEntry")]
        public ListEntry[] ListEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTrigger {
        private ProjectTargetComputerTargetProcessTriggerStart startField;
        
        private ProjectTargetComputerTargetProcessTriggerStop stopField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStart Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStop Stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStart {
        private ProjectTargetComputerTargetProcessTriggerStartArming armingField;
        
        private ProjectTargetComputerTargetProcessTriggerStartWakeupTime wakeupTimeField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStartArming Arming {
            get {
                return this.armingField;
            }
            set {
                this.armingField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStartWakeupTime WakeupTime {
            get {
                return this.wakeupTimeField;
            }
            set {
                this.wakeupTimeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStartArming {
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased methodBasedField;
        
        private bool immediateField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased MethodBased {
            get {
                return this.methodBasedField;
            }
            set {
                this.methodBasedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Immediate {
            get {
                return this.immediateField;
            }
            set {
                this.immediateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased {
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent callstackStartEventField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent CallstackStartEvent {
            get {
                return this.callstackStartEventField;
            }
            set {
                this.callstackStartEventField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent {
        private Callstack callstackField;
        
        private long numberOfCallsField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay recordingStartDelayField;
        
        /// <remarks/>
        public Callstack Callstack {
            get {
                return this.callstackField;
            }
            set {
                this.callstackField = value;
            }
        }
        
        /// <remarks/>
        public long NumberOfCalls {
            get {
                return this.numberOfCallsField;
            }
            set {
                this.numberOfCallsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay RecordingStartDelay {
            get {
                return this.recordingStartDelayField;
            }
            set {
                this.recordingStartDelayField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay {
        private double valueField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unitField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStartWakeupTime {
        private double valueField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unitField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
    }
}
