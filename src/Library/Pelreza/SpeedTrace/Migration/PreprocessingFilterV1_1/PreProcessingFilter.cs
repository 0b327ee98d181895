// Schema classes of the preprocessing filter file, version 1.1 (XmlSerializer, xsd style).
namespace Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class PreProcessingFilter {
        private PreProcessingFilterFilterEntry[] methodFilterField;
        
        private PreProcessingFilterRangeFilter rangeFilterField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FilterEntry", IsNullable=false)]
        public PreProcessingFilterFilterEntry[] MethodFilter {
            get {
                return this.methodFilterField;
            }
            set {
                this.methodFilterField = value;
            }
        }
        
        /// <remarks/>
        public PreProcessingFilterRangeFilter RangeFilter {
            get {
                return this.rangeFilterField;
            }
            set {
                this.rangeFilterField = value;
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
    public class PreProcessingFilterFilterEntry {
        private string functionPatternField;
        
        private bool includedField;
        
        private bool excludedField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FunctionPattern {
            get {
                return this.functionPatternField;
            }
            set {
                this.functionPatternField = value;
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
        public bool Excluded {
            get {
                return this.excludedField;
            }
            set {
                this.excludedField = value;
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
    public class PreProcessingFilterRangeFilter {
        private double startPositionField;
        
        private double endPositionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartPosition {
            get {
                return this.startPositionField;
            }
            set {
                this.startPositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPosition {
            get {
                return this.endPositionField;
            }
            set {
                this.endPositionField = value;
            }
        }
    }
}
