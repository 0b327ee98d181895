// Schema classes of the trace-output file, version 1.2 (XmlSerializer, xsd style): the root and the
// pieces that 035 and 037 do not hold. Read by OutputConverter and ProjectConverter to upgrade old files.
namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_2 {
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
}
