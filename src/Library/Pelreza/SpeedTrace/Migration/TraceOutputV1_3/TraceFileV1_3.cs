namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_3 {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class TraceOutputSynchroTime {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class TraceOutputSynchroTimeTime {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class TraceOutputSynchroTimeTicks {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class TraceOutputSynchroTimeFrequency {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class TraceOutputProfilerOverhead {
        
        private int timeWithoutChildren0Field;
        
        private bool timeWithoutChildren0FieldSpecified;
        
        private int timeWithChildrenField;
        
        private bool timeWithChildrenFieldSpecified;
        
        private int timeWithoutChildrenField;
        
        private int timeBlackBoxedField;
        
        private bool timeBlackBoxedFieldSpecified;
        
        private int getCPUTimeField;
        
        private bool getCPUTimeFieldSpecified;
        
        private int fastLocksField;
        
        private bool fastLocksFieldSpecified;
        
        private int safeLocksField;
        
        private bool safeLocksFieldSpecified;
        
        private int cPUCallOverheadField;
        
        private bool cPUCallOverheadFieldSpecified;
        
        /// <remarks/>
        public int TimeWithoutChildren0 {
            get {
                return this.timeWithoutChildren0Field;
            }
            set {
                this.timeWithoutChildren0Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeWithoutChildren0Specified {
            get {
                return this.timeWithoutChildren0FieldSpecified;
            }
            set {
                this.timeWithoutChildren0FieldSpecified = value;
            }
        }
        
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeWithChildrenSpecified {
            get {
                return this.timeWithChildrenFieldSpecified;
            }
            set {
                this.timeWithChildrenFieldSpecified = value;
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
        
        /// <remarks/>
        public int TimeBlackBoxed {
            get {
                return this.timeBlackBoxedField;
            }
            set {
                this.timeBlackBoxedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeBlackBoxedSpecified {
            get {
                return this.timeBlackBoxedFieldSpecified;
            }
            set {
                this.timeBlackBoxedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int GetCPUTime {
            get {
                return this.getCPUTimeField;
            }
            set {
                this.getCPUTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetCPUTimeSpecified {
            get {
                return this.getCPUTimeFieldSpecified;
            }
            set {
                this.getCPUTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int FastLocks {
            get {
                return this.fastLocksField;
            }
            set {
                this.fastLocksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FastLocksSpecified {
            get {
                return this.fastLocksFieldSpecified;
            }
            set {
                this.fastLocksFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int SafeLocks {
            get {
                return this.safeLocksField;
            }
            set {
                this.safeLocksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SafeLocksSpecified {
            get {
                return this.safeLocksFieldSpecified;
            }
            set {
                this.safeLocksFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int CPUCallOverhead {
            get {
                return this.cPUCallOverheadField;
            }
            set {
                this.cPUCallOverheadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CPUCallOverheadSpecified {
            get {
                return this.cPUCallOverheadFieldSpecified;
            }
            set {
                this.cPUCallOverheadFieldSpecified = value;
            }
        }
    }
}
