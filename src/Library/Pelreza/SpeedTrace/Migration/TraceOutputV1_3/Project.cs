namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_3
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Project {
        
        private ProjectTargetComputer[] targetComputerField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        private string gUIDField;
        
        private string nameField;
        
        private bool attachToProcessField;

        public Project() {
            this.attachToProcessField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TargetComputer")]
        public ProjectTargetComputer[] TargetComputer {
            get {
                return this.targetComputerField;
            }
            set {
                this.targetComputerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion {
            get {
                return this.productVersionField;
            }
            set {
                this.productVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SchemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AttachToProcess {
            get {
                return this.attachToProcessField;
            }
            set {
                this.attachToProcessField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessMemory {
        
        private bool allocationStacksIncludeFrameworkMethodsField;
        
        private bool allocationStacksEnableFocusField;
        
        private string allocationStacksFocusField;
        
        private bool captureMemoryOverviewField;
        
        private bool captureMemoryHeapDetailsField;
        
        private bool enableGCRootTrackingField;
        
        private bool recordManagedAllocStacksField;
        
        private bool enableGDIResourceTrackingField;
        
        private bool enableDisposeTrackingField;
        
        private bool enableGCEventsField;
        
        private bool enableFileIoEventsField;
        
        private bool enableNetworkEventsField;
        
        private bool includeFileIoEventsDataField;
        
        private bool includeNetworkEventsDataField;
        
        private long fileIoEventsDataLimitField;
        
        private long networkEventsDataLimitField;
        
        private bool enableDebugEventsField;

        public ProjectTargetComputerTargetProcessMemory() {
            this.allocationStacksIncludeFrameworkMethodsField = false;
            this.allocationStacksEnableFocusField = false;
            this.allocationStacksFocusField = "";
            this.enableDisposeTrackingField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AllocationStacksIncludeFrameworkMethods {
            get {
                return this.allocationStacksIncludeFrameworkMethodsField;
            }
            set {
                this.allocationStacksIncludeFrameworkMethodsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AllocationStacksEnableFocus {
            get {
                return this.allocationStacksEnableFocusField;
            }
            set {
                this.allocationStacksEnableFocusField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute("")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllocationStacksFocus {
            get {
                return this.allocationStacksFocusField;
            }
            set {
                this.allocationStacksFocusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CaptureMemoryOverview {
            get {
                return this.captureMemoryOverviewField;
            }
            set {
                this.captureMemoryOverviewField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CaptureMemoryHeapDetails {
            get {
                return this.captureMemoryHeapDetailsField;
            }
            set {
                this.captureMemoryHeapDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableGCRootTracking {
            get {
                return this.enableGCRootTrackingField;
            }
            set {
                this.enableGCRootTrackingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RecordManagedAllocStacks {
            get {
                return this.recordManagedAllocStacksField;
            }
            set {
                this.recordManagedAllocStacksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableGDIResourceTracking {
            get {
                return this.enableGDIResourceTrackingField;
            }
            set {
                this.enableGDIResourceTrackingField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableDisposeTracking {
            get {
                return this.enableDisposeTrackingField;
            }
            set {
                this.enableDisposeTrackingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableGCEvents {
            get {
                return this.enableGCEventsField;
            }
            set {
                this.enableGCEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableFileIoEvents {
            get {
                return this.enableFileIoEventsField;
            }
            set {
                this.enableFileIoEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableNetworkEvents {
            get {
                return this.enableNetworkEventsField;
            }
            set {
                this.enableNetworkEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeFileIoEventsData {
            get {
                return this.includeFileIoEventsDataField;
            }
            set {
                this.includeFileIoEventsDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeNetworkEventsData {
            get {
                return this.includeNetworkEventsDataField;
            }
            set {
                this.includeNetworkEventsDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FileIoEventsDataLimit {
            get {
                return this.fileIoEventsDataLimitField;
            }
            set {
                this.fileIoEventsDataLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NetworkEventsDataLimit {
            get {
                return this.networkEventsDataLimitField;
            }
            set {
                this.networkEventsDataLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableDebugEvents {
            get {
                return this.enableDebugEventsField;
            }
            set {
                this.enableDebugEventsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProjectTargetComputerTargetProcessPerformance {
        
        private double profilerSamplingRateMsField;
        
        private bool enablePerformanceTimelineField;
        
        private long performanceTimelineSnapshotRateField;
        
        private int includeAsyncOperationsField;
        
        private bool includeAsyncOperationsFieldSpecified;
        
        private bool enableGCEventsField;
        
        private bool enableJITEventsField;
        
        private bool enableFileIoEventsField;
        
        private bool enableNetworkEventsField;
        
        private bool includeFileIoEventsDataField;
        
        private bool includeNetworkEventsDataField;
        
        private long fileIoEventsDataLimitField;
        
        private long networkEventsDataLimitField;
        
        private bool enableDebugEventsField;
        
        private bool enableExceptionStacksField;
        
        private string performanceTypeField;
        
        private bool performanceEnableJITInliningField;
        
        private bool performanceInstrumentationMyFocusEnabledField;
        
        private bool performanceInstrumentationEnableSelectiveInstrumentationField;
        
        private string performanceInstrumentationIncludeEntriesField;
        
        private string performanceInstrumentationExcludeEntriesField;
        
        private string performanceInstrumentationMyFocusField;
        
        private int performanceInstrumentationMyFocusTypeField;
        
        private bool performanceInstrumentationMyFocusTypeFieldSpecified;
        
        private string performanceInstrumentationMySimplifyField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ProfilerSamplingRateMs {
            get {
                return this.profilerSamplingRateMsField;
            }
            set {
                this.profilerSamplingRateMsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnablePerformanceTimeline {
            get {
                return this.enablePerformanceTimelineField;
            }
            set {
                this.enablePerformanceTimelineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PerformanceTimelineSnapshotRate {
            get {
                return this.performanceTimelineSnapshotRateField;
            }
            set {
                this.performanceTimelineSnapshotRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IncludeAsyncOperations {
            get {
                return this.includeAsyncOperationsField;
            }
            set {
                this.includeAsyncOperationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeAsyncOperationsSpecified {
            get {
                return this.includeAsyncOperationsFieldSpecified;
            }
            set {
                this.includeAsyncOperationsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableGCEvents {
            get {
                return this.enableGCEventsField;
            }
            set {
                this.enableGCEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableJITEvents {
            get {
                return this.enableJITEventsField;
            }
            set {
                this.enableJITEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableFileIoEvents {
            get {
                return this.enableFileIoEventsField;
            }
            set {
                this.enableFileIoEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableNetworkEvents {
            get {
                return this.enableNetworkEventsField;
            }
            set {
                this.enableNetworkEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeFileIoEventsData {
            get {
                return this.includeFileIoEventsDataField;
            }
            set {
                this.includeFileIoEventsDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeNetworkEventsData {
            get {
                return this.includeNetworkEventsDataField;
            }
            set {
                this.includeNetworkEventsDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FileIoEventsDataLimit {
            get {
                return this.fileIoEventsDataLimitField;
            }
            set {
                this.fileIoEventsDataLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NetworkEventsDataLimit {
            get {
                return this.networkEventsDataLimitField;
            }
            set {
                this.networkEventsDataLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableDebugEvents {
            get {
                return this.enableDebugEventsField;
            }
            set {
                this.enableDebugEventsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableExceptionStacks {
            get {
                return this.enableExceptionStacksField;
            }
            set {
                this.enableExceptionStacksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerformanceType {
            get {
                return this.performanceTypeField;
            }
            set {
                this.performanceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PerformanceEnableJITInlining {
            get {
                return this.performanceEnableJITInliningField;
            }
            set {
                this.performanceEnableJITInliningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PerformanceInstrumentationMyFocusEnabled {
            get {
                return this.performanceInstrumentationMyFocusEnabledField;
            }
            set {
                this.performanceInstrumentationMyFocusEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PerformanceInstrumentationEnableSelectiveInstrumentation {
            get {
                return this.performanceInstrumentationEnableSelectiveInstrumentationField;
            }
            set {
                this.performanceInstrumentationEnableSelectiveInstrumentationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerformanceInstrumentationIncludeEntries {
            get {
                return this.performanceInstrumentationIncludeEntriesField;
            }
            set {
                this.performanceInstrumentationIncludeEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerformanceInstrumentationExcludeEntries {
            get {
                return this.performanceInstrumentationExcludeEntriesField;
            }
            set {
                this.performanceInstrumentationExcludeEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerformanceInstrumentationMyFocus {
            get {
                return this.performanceInstrumentationMyFocusField;
            }
            set {
                this.performanceInstrumentationMyFocusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PerformanceInstrumentationMyFocusType {
            get {
                return this.performanceInstrumentationMyFocusTypeField;
            }
            set {
                this.performanceInstrumentationMyFocusTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PerformanceInstrumentationMyFocusTypeSpecified {
            get {
                return this.performanceInstrumentationMyFocusTypeFieldSpecified;
            }
            set {
                this.performanceInstrumentationMyFocusTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerformanceInstrumentationMySimplify {
            get {
                return this.performanceInstrumentationMySimplifyField;
            }
            set {
                this.performanceInstrumentationMySimplifyField = value;
            }
        }
    }
}
