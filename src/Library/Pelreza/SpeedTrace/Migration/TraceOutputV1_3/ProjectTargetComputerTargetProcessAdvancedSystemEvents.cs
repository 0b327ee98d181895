namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_3 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ProjectTargetComputerTargetProcessAdvancedSystemEvents {
        
        private int recordAsyncOperationsField;
        
        private bool recordAsyncOperationsFieldSpecified;
        
        private bool recordFileIOField;
        
        private bool recordFileIOFieldSpecified;
        
        private bool captureFileIOWithDataField;
        
        private bool captureFileIOWithDataFieldSpecified;
        
        private int fileIODataLimitField;
        
        private bool fileIODataLimitFieldSpecified;
        
        private bool recordNetworkField;
        
        private bool recordNetworkFieldSpecified;
        
        private bool captureNetworkWithDataField;
        
        private bool captureNetworkWithDataFieldSpecified;
        
        private int networkDataLimitField;
        
        private bool networkDataLimitFieldSpecified;
        
        private bool recordRegistryField;
        
        private bool recordRegistryFieldSpecified;
        
        private bool captureRegistryWithDataField;
        
        private bool captureRegistryWithDataFieldSpecified;
        
        private int registryDataLimitField;
        
        private bool registryDataLimitFieldSpecified;
        
        private bool recordDebugOutputField;
        
        private bool recordDebugOutputFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RecordAsyncOperations {
            get {
                return this.recordAsyncOperationsField;
            }
            set {
                this.recordAsyncOperationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecordAsyncOperationsSpecified {
            get {
                return this.recordAsyncOperationsFieldSpecified;
            }
            set {
                this.recordAsyncOperationsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RecordFileIO {
            get {
                return this.recordFileIOField;
            }
            set {
                this.recordFileIOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecordFileIOSpecified {
            get {
                return this.recordFileIOFieldSpecified;
            }
            set {
                this.recordFileIOFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CaptureFileIOWithData {
            get {
                return this.captureFileIOWithDataField;
            }
            set {
                this.captureFileIOWithDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CaptureFileIOWithDataSpecified {
            get {
                return this.captureFileIOWithDataFieldSpecified;
            }
            set {
                this.captureFileIOWithDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FileIODataLimit {
            get {
                return this.fileIODataLimitField;
            }
            set {
                this.fileIODataLimitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FileIODataLimitSpecified {
            get {
                return this.fileIODataLimitFieldSpecified;
            }
            set {
                this.fileIODataLimitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RecordNetwork {
            get {
                return this.recordNetworkField;
            }
            set {
                this.recordNetworkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecordNetworkSpecified {
            get {
                return this.recordNetworkFieldSpecified;
            }
            set {
                this.recordNetworkFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CaptureNetworkWithData {
            get {
                return this.captureNetworkWithDataField;
            }
            set {
                this.captureNetworkWithDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CaptureNetworkWithDataSpecified {
            get {
                return this.captureNetworkWithDataFieldSpecified;
            }
            set {
                this.captureNetworkWithDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NetworkDataLimit {
            get {
                return this.networkDataLimitField;
            }
            set {
                this.networkDataLimitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetworkDataLimitSpecified {
            get {
                return this.networkDataLimitFieldSpecified;
            }
            set {
                this.networkDataLimitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RecordRegistry {
            get {
                return this.recordRegistryField;
            }
            set {
                this.recordRegistryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecordRegistrySpecified {
            get {
                return this.recordRegistryFieldSpecified;
            }
            set {
                this.recordRegistryFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CaptureRegistryWithData {
            get {
                return this.captureRegistryWithDataField;
            }
            set {
                this.captureRegistryWithDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CaptureRegistryWithDataSpecified {
            get {
                return this.captureRegistryWithDataFieldSpecified;
            }
            set {
                this.captureRegistryWithDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RegistryDataLimit {
            get {
                return this.registryDataLimitField;
            }
            set {
                this.registryDataLimitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RegistryDataLimitSpecified {
            get {
                return this.registryDataLimitFieldSpecified;
            }
            set {
                this.registryDataLimitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RecordDebugOutput {
            get {
                return this.recordDebugOutputField;
            }
            set {
                this.recordDebugOutputField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecordDebugOutputSpecified {
            get {
                return this.recordDebugOutputFieldSpecified;
            }
            set {
                this.recordDebugOutputFieldSpecified = value;
            }
        }
    }
}
