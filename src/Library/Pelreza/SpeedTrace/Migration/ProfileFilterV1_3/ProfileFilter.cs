// Schema classes of the profile filter file, version 1.3 (XmlSerializer, xsd style).
namespace Pelreza.SpeedTrace.Migration.ProfileFilterV1_3 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilter {
        private ProfileFilterProfileFilterEntry[] profileFilterEntryField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProfileFilterEntry")]
        public ProfileFilterProfileFilterEntry[] ProfileFilterEntry {
            get {
                return this.profileFilterEntryField;
            }
            set {
                this.profileFilterEntryField = value;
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntry {
        private string modulePathField;
        
        private string functionPatternField;
        
        private ProfileFilterProfileFilterEntryRangeNumberOfCalls rangeNumberOfCallsField;
        
        private ProfileFilterProfileFilterEntryRangeSUMTotalTime rangeSUMTotalTimeField;
        
        private ProfileFilterProfileFilterEntryRangeSUMOwnTime rangeSUMOwnTimeField;
        
        private ProfileFilterProfileFilterEntryRangeOwnTimeDivTotalTime rangeOwnTimeDivTotalTimeField;
        
        private ProfileFilterProfileFilterEntryRangeOwnTimeDivRuntime rangeOwnTimeDivRuntimeField;
        
        private ProfileFilterProfileFilterEntryRangeTotalTimeDivRuntime rangeTotalTimeDivRuntimeField;
        
        private ProfileFilterProfileFilterEntryRangeOwnCPUTimeDivOwnTime rangeOwnCPUTimeDivOwnTimeField;
        
        private ProfileFilterProfileFilterEntryRangeSUMOwnCPUTime rangeSUMOwnCPUTimeField;
        
        private ProfileFilterProfileFilterEntryRangeSUMTotalCPUTime rangeSUMTotalCPUTimeField;
        
        private ProfileFilterProfileFilterEntryRangeSUMOwnWaitingTime rangeSUMOwnWaitingTimeField;
        
        private ulong threadField;
        
        private bool excludedField;
        
        private bool includedField;
        
        private bool expandAnchestorsField;
        
        private string colorDisplayField;
        
        private string backgroundDisplayField;
        
        private long groupField;
        
        
        private bool groupFieldSpecified;
        
        private string layerField;
        
        private double factorField;
        
        
        private bool factorFieldSpecified;
        
        private string optimizationTypeField;
        
        private bool eliminateField;
        
        
        private bool eliminateFieldSpecified;
        
        private string isPublicFunctionField;
        
        private string isRecursiveFunctionField;
        
        private string startTextField;
        
        /// <remarks/>
        public string ModulePath {
            get {
                return this.modulePathField;
            }
            set {
                this.modulePathField = value;
            }
        }
        
        /// <remarks/>
        public string FunctionPattern {
            get {
                return this.functionPatternField;
            }
            set {
                this.functionPatternField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeNumberOfCalls RangeNumberOfCalls {
            get {
                return this.rangeNumberOfCallsField;
            }
            set {
                this.rangeNumberOfCallsField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeSUMTotalTime RangeSUMTotalTime {
            get {
                return this.rangeSUMTotalTimeField;
            }
            set {
                this.rangeSUMTotalTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeSUMOwnTime RangeSUMOwnTime {
            get {
                return this.rangeSUMOwnTimeField;
            }
            set {
                this.rangeSUMOwnTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeOwnTimeDivTotalTime RangeOwnTimeDivTotalTime {
            get {
                return this.rangeOwnTimeDivTotalTimeField;
            }
            set {
                this.rangeOwnTimeDivTotalTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeOwnTimeDivRuntime RangeOwnTimeDivRuntime {
            get {
                return this.rangeOwnTimeDivRuntimeField;
            }
            set {
                this.rangeOwnTimeDivRuntimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeTotalTimeDivRuntime RangeTotalTimeDivRuntime {
            get {
                return this.rangeTotalTimeDivRuntimeField;
            }
            set {
                this.rangeTotalTimeDivRuntimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeOwnCPUTimeDivOwnTime RangeOwnCPUTimeDivOwnTime {
            get {
                return this.rangeOwnCPUTimeDivOwnTimeField;
            }
            set {
                this.rangeOwnCPUTimeDivOwnTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeSUMOwnCPUTime RangeSUMOwnCPUTime {
            get {
                return this.rangeSUMOwnCPUTimeField;
            }
            set {
                this.rangeSUMOwnCPUTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeSUMTotalCPUTime RangeSUMTotalCPUTime {
            get {
                return this.rangeSUMTotalCPUTimeField;
            }
            set {
                this.rangeSUMTotalCPUTimeField = value;
            }
        }
        
        /// <remarks/>
        public ProfileFilterProfileFilterEntryRangeSUMOwnWaitingTime RangeSUMOwnWaitingTime {
            get {
                return this.rangeSUMOwnWaitingTimeField;
            }
            set {
                this.rangeSUMOwnWaitingTimeField = value;
            }
        }
        
        /// <remarks/>
        public ulong Thread {
            get {
                return this.threadField;
            }
            set {
                this.threadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Excluded {
            get {
                return this.excludedField;
            }
            set {
                this.excludedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Included {
            get {
                return this.includedField;
            }
            set {
                this.includedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ExpandAnchestors {
            get {
                return this.expandAnchestorsField;
            }
            set {
                this.expandAnchestorsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColorDisplay {
            get {
                return this.colorDisplayField;
            }
            set {
                this.colorDisplayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackgroundDisplay {
            get {
                return this.backgroundDisplayField;
            }
            set {
                this.backgroundDisplayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroupSpecified {
            get {
                return this.groupFieldSpecified;
            }
            set {
                this.groupFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Layer {
            get {
                return this.layerField;
            }
            set {
                this.layerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Factor {
            get {
                return this.factorField;
            }
            set {
                this.factorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FactorSpecified {
            get {
                return this.factorFieldSpecified;
            }
            set {
                this.factorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OptimizationType {
            get {
                return this.optimizationTypeField;
            }
            set {
                this.optimizationTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Eliminate {
            get {
                return this.eliminateField;
            }
            set {
                this.eliminateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EliminateSpecified {
            get {
                return this.eliminateFieldSpecified;
            }
            set {
                this.eliminateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsPublicFunction {
            get {
                return this.isPublicFunctionField;
            }
            set {
                this.isPublicFunctionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsRecursiveFunction {
            get {
                return this.isRecursiveFunctionField;
            }
            set {
                this.isRecursiveFunctionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartText {
            get {
                return this.startTextField;
            }
            set {
                this.startTextField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeNumberOfCalls {
        private long minimumField;
        
        private long maximumField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeSUMTotalTime {
        private double minimumField;
        
        private double maximumField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeSUMOwnTime {
        private double minimumField;
        
        private double maximumField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeOwnTimeDivTotalTime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeOwnTimeDivRuntime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeTotalTimeDivRuntime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeOwnCPUTimeDivOwnTime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeSUMOwnCPUTime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeSUMTotalCPUTime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ProfileFilterProfileFilterEntryRangeSUMOwnWaitingTime {
        private double minimumField;
        
        
        private bool minimumFieldSpecified;
        
        private double maximumField;
        
        
        private bool maximumFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumSpecified {
            get {
                return this.minimumFieldSpecified;
            }
            set {
                this.minimumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumSpecified {
            get {
                return this.maximumFieldSpecified;
            }
            set {
                this.maximumFieldSpecified = value;
            }
        }
    }
}
