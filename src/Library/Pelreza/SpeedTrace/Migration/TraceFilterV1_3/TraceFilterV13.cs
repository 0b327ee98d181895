#pragma warning disable 1591

namespace Pelreza.SpeedTrace.Migration.TraceFilterV1_3 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceFilter {
        
        private TraceFilterTraceFilterEntry[] traceFilterEntryField;
        
        private string productVersionField;
        
        private string schemaVersionField;

        public TraceFilter()
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TraceFilterEntry")]
        public TraceFilterTraceFilterEntry[] TraceFilterEntry {
            get {
                return this.traceFilterEntryField;
            }
            set {
                this.traceFilterEntryField = value;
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntry {
        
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

        public TraceFilterTraceFilterEntry()
        {
        }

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

        /// <remarks/>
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

        /// <remarks/>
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
        
        /// <remarks/>
        public TraceFilterTraceFilterEntryRangeTotalTime RangeTotalTime {
            get {
                return this.rangeTotalTimeField;
            }
            set {
                this.rangeTotalTimeField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColorDisplay {
            get {
                return this.colorDisplayField;
            }
            set {
                this.colorDisplayField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackgroundColorDisplay {
            get {
                return this.backgroundColorDisplayField;
            }
            set {
                this.backgroundColorDisplayField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeCallNumber {

      private long minimumField;

      private long maximumField;

      public TraceFilterTraceFilterEntryRangeCallNumber()
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeAbsoluteTime {
        
        private System.DateTime minimumField;
        
        private System.DateTime maximumField;
        
        public TraceFilterTraceFilterEntryRangeAbsoluteTime()
        {
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Minimum {
            get {
                return this.minimumField;
            }
            set {
                this.minimumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Maximum {
            get {
                return this.maximumField;
            }
            set {
                this.maximumField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceFilterTraceFilterEntryRangeTotalTime {
        
        private double minimumField;
        
        private double maximumField;
        
        public TraceFilterTraceFilterEntryRangeTotalTime()
        {
        }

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
}
#pragma warning restore 1591
