// Schema classes of the trace-output and project file, version 1.3 (XmlSerializer, xsd style):
// the parts of TraceOutputV1_3 that 035 and 037 do not hold.
namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_3 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class TraceOutput {
        private TraceOutputProfilerOverhead profilerOverheadField;
        
        private TraceOutputSynchroTime synchroTimeField;
        
        private TraceOutputTraceItems traceItemsField;
        
        private TraceOutputMethod[] methodsField;
        
        private TraceOutputMethod1[] emptyMethodsField;
        
        private TraceOutputThread[] threadsField;
        
        private Project projectField;
        
        private TraceOutput[] mergedOutputsField;
        
        private string infosField;
        
        private string productVersionField;
        
        private string schemaVersionField;
        
        private string gUIDField;
        
        private string generationProjectGUIDField;
        
        private string pathField;
        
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
        [System.Xml.Serialization.XmlArrayItemAttribute("Method", IsNullable=false)]
        public TraceOutputMethod1[] EmptyMethods {
            get {
                return this.emptyMethodsField;
            }
            set {
                this.emptyMethodsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Thread", IsNullable=false)]
        public TraceOutputThread[] Threads {
            get {
                return this.threadsField;
            }
            set {
                this.threadsField = value;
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
        [System.Xml.Serialization.XmlArrayItemAttribute("TraceOutput", IsNullable=false)]
        public TraceOutput[] MergedOutputs {
            get {
                return this.mergedOutputsField;
            }
            set {
                this.mergedOutputsField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GenerationProjectGUID {
            get {
                return this.generationProjectGUIDField;
            }
            set {
                this.generationProjectGUIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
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
    public class TraceOutputTraceItems {
        private string pIDField;
        
        private long clockSpeedField;
        
        private long startHighTimeField;
        
        private uint startThreadIDField;
        
        private long lastTraceIndexField;
        
        
        private bool lastTraceIndexFieldSpecified;
        
        private long traceEndIndexField;
        
        
        private bool traceEndIndexFieldSpecified;
        
        private long ringBufferEndPositionField;
        
        
        private bool ringBufferEndPositionFieldSpecified;
        
        private long ringBufferStopPositionField;
        
        
        private bool ringBufferStopPositionFieldSpecified;
        
        private System.DateTime traceStartTimeField;
        
        
        private bool traceStartTimeFieldSpecified;
        
        private int processorCountField;
        
        
        private bool processorCountFieldSpecified;
        
        private string currentUserNameField;
        
        private string userDomainField;
        
        private string operatingSystemField;
        
        private string productVersionOfProcessField;
        
        private string targetProcessRunningAsField;
        
        private string rDP_ClientIPAddressField;
        
        private string rDP_UserNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PID {
            get {
                return this.pIDField;
            }
            set {
                this.pIDField = value;
            }
        }
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long RingBufferEndPosition {
            get {
                return this.ringBufferEndPositionField;
            }
            set {
                this.ringBufferEndPositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RingBufferEndPositionSpecified {
            get {
                return this.ringBufferEndPositionFieldSpecified;
            }
            set {
                this.ringBufferEndPositionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long RingBufferStopPosition {
            get {
                return this.ringBufferStopPositionField;
            }
            set {
                this.ringBufferStopPositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RingBufferStopPositionSpecified {
            get {
                return this.ringBufferStopPositionFieldSpecified;
            }
            set {
                this.ringBufferStopPositionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime TraceStartTime {
            get {
                return this.traceStartTimeField;
            }
            set {
                this.traceStartTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraceStartTimeSpecified {
            get {
                return this.traceStartTimeFieldSpecified;
            }
            set {
                this.traceStartTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ProcessorCount {
            get {
                return this.processorCountField;
            }
            set {
                this.processorCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessorCountSpecified {
            get {
                return this.processorCountFieldSpecified;
            }
            set {
                this.processorCountFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CurrentUserName {
            get {
                return this.currentUserNameField;
            }
            set {
                this.currentUserNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserDomain {
            get {
                return this.userDomainField;
            }
            set {
                this.userDomainField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OperatingSystem {
            get {
                return this.operatingSystemField;
            }
            set {
                this.operatingSystemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersionOfProcess {
            get {
                return this.productVersionOfProcessField;
            }
            set {
                this.productVersionOfProcessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetProcessRunningAs {
            get {
                return this.targetProcessRunningAsField;
            }
            set {
                this.targetProcessRunningAsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RDP_ClientIPAddress {
            get {
                return this.rDP_ClientIPAddressField;
            }
            set {
                this.rDP_ClientIPAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RDP_UserName {
            get {
                return this.rDP_UserNameField;
            }
            set {
                this.rDP_UserNameField = value;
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
    public class TraceOutputMethod {
        private long iDField;
        
        private string nameField;
        
        private long lengthOfDataTraceField;
        
        private long numberOfCallsField;
        
        private int iLSizeField;
        
        
        private bool iLSizeFieldSpecified;
        
        private bool isFunctionPublicField;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LengthOfDataTrace {
            get {
                return this.lengthOfDataTraceField;
            }
            set {
                this.lengthOfDataTraceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NumberOfCalls {
            get {
                return this.numberOfCallsField;
            }
            set {
                this.numberOfCallsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ILSize {
            get {
                return this.iLSizeField;
            }
            set {
                this.iLSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ILSizeSpecified {
            get {
                return this.iLSizeFieldSpecified;
            }
            set {
                this.iLSizeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsFunctionPublic {
            get {
                return this.isFunctionPublicField;
            }
            set {
                this.isFunctionPublicField = value;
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
    public class TraceOutputMethod1 {
        private long iDField;
        
        private string nameField;
        
        private long lengthOfDataTraceField;
        
        private long numberOfCallsField;
        
        private int iLSizeField;
        
        
        private bool iLSizeFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LengthOfDataTrace {
            get {
                return this.lengthOfDataTraceField;
            }
            set {
                this.lengthOfDataTraceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NumberOfCalls {
            get {
                return this.numberOfCallsField;
            }
            set {
                this.numberOfCallsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ILSize {
            get {
                return this.iLSizeField;
            }
            set {
                this.iLSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ILSizeSpecified {
            get {
                return this.iLSizeFieldSpecified;
            }
            set {
                this.iLSizeFieldSpecified = value;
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
    public class TraceOutputThread {
        private long iDField;
        
        private string nameField;
        
        private long startTimeField;
        
        
        private bool startTimeFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartTimeSpecified {
            get {
                return this.startTimeFieldSpecified;
            }
            set {
                this.startTimeFieldSpecified = value;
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
        
        private string passwordField;
        
        private bool passwordEnabledField;
        
        
        private bool passwordEnabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PasswordEnabled {
            get {
                return this.passwordEnabledField;
            }
            set {
                this.passwordEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PasswordEnabledSpecified {
            get {
                return this.passwordEnabledFieldSpecified;
            }
            set {
                this.passwordEnabledFieldSpecified = value;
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
        
        private ProjectTargetComputerTargetProcessBlackboxFilter blackboxFilterField;
        
        private ProjectTargetComputerTargetProcessDataTraceFilter dataTraceFilterField;
        
        private ProjectTargetComputerTargetProcessCPUTraceFilter cPUTraceFilterField;
        
        private ProjectTargetComputerTargetProcessThreadFilter threadFilterField;
        
        private ProjectTargetComputerTargetProcessTrigger triggerField;
        
        private ProjectTargetComputerTargetProcessCallbackAPI callbackAPIField;
        
        private ProjectTargetComputerTargetProcessAdvanced advancedField;
        
        private ProjectTargetComputerTargetProcessMemory memoryField;
        
        private ProjectTargetComputerTargetProcessPerformance performanceField;
        
        private ProjectTargetComputerTargetProcessPerformanceCounter performanceCounterField;
        
        private ProjectTargetComputerTargetProcessUserMarksDataProvider userMarksDataProviderField;
        
        private ProjectTargetComputerTargetProcessExtraLines extraLinesField;
        
        private string nameField;
        
        private bool enabledField;
        
        private string countField;
        
        private string startArgumentsField;
        
        private bool startArgumentsEnabledField;
        
        private string applicationPoolFilterField;
        
        private bool skipInitialPermissionCheckField;
        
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
        public ProjectTargetComputerTargetProcessBlackboxFilter BlackboxFilter {
            get {
                return this.blackboxFilterField;
            }
            set {
                this.blackboxFilterField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessDataTraceFilter DataTraceFilter {
            get {
                return this.dataTraceFilterField;
            }
            set {
                this.dataTraceFilterField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCPUTraceFilter CPUTraceFilter {
            get {
                return this.cPUTraceFilterField;
            }
            set {
                this.cPUTraceFilterField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessThreadFilter ThreadFilter {
            get {
                return this.threadFilterField;
            }
            set {
                this.threadFilterField = value;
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
        public ProjectTargetComputerTargetProcessCallbackAPI CallbackAPI {
            get {
                return this.callbackAPIField;
            }
            set {
                this.callbackAPIField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvanced Advanced {
            get {
                return this.advancedField;
            }
            set {
                this.advancedField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessMemory Memory {
            get {
                return this.memoryField;
            }
            set {
                this.memoryField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessPerformance Performance {
            get {
                return this.performanceField;
            }
            set {
                this.performanceField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessPerformanceCounter PerformanceCounter {
            get {
                return this.performanceCounterField;
            }
            set {
                this.performanceCounterField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessUserMarksDataProvider UserMarksDataProvider {
            get {
                return this.userMarksDataProviderField;
            }
            set {
                this.userMarksDataProviderField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessExtraLines ExtraLines {
            get {
                return this.extraLinesField;
            }
            set {
                this.extraLinesField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartArguments {
            get {
                return this.startArgumentsField;
            }
            set {
                this.startArgumentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool StartArgumentsEnabled {
            get {
                return this.startArgumentsEnabledField;
            }
            set {
                this.startArgumentsEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ApplicationPoolFilter {
            get {
                return this.applicationPoolFilterField;
            }
            set {
                this.applicationPoolFilterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SkipInitialPermissionCheck {
            get {
                return this.skipInitialPermissionCheckField;
            }
            set {
                this.skipInitialPermissionCheckField = value;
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
        
        private string launchUrlField;
        
        private string environmentField;
        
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
        public string LaunchUrl {
            get {
                return this.launchUrlField;
            }
            set {
                this.launchUrlField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Environment {
            get {
                return this.environmentField;
            }
            set {
                this.environmentField = value;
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
        
        private long autoSaveMaxNumberOfFilesField;
        
        
        private bool autoSaveMaxNumberOfFilesFieldSpecified;
        
        private string outputStorageDirectoryField;
        
        private bool outputStorageDirectoryEnabledField;
        
        
        private bool outputStorageDirectoryEnabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AutoSaveMaxNumberOfFiles {
            get {
                return this.autoSaveMaxNumberOfFilesField;
            }
            set {
                this.autoSaveMaxNumberOfFilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveMaxNumberOfFilesSpecified {
            get {
                return this.autoSaveMaxNumberOfFilesFieldSpecified;
            }
            set {
                this.autoSaveMaxNumberOfFilesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutputStorageDirectory {
            get {
                return this.outputStorageDirectoryField;
            }
            set {
                this.outputStorageDirectoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OutputStorageDirectoryEnabled {
            get {
                return this.outputStorageDirectoryEnabledField;
            }
            set {
                this.outputStorageDirectoryEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutputStorageDirectoryEnabledSpecified {
            get {
                return this.outputStorageDirectoryEnabledFieldSpecified;
            }
            set {
                this.outputStorageDirectoryEnabledFieldSpecified = value;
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
        private ProjectTargetComputerTargetProcessFilterList listField;
        
        private bool traceSystemInternalsField;
        
        
        private bool traceSystemInternalsFieldSpecified;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessFilterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool TraceSystemInternals {
            get {
                return this.traceSystemInternalsField;
            }
            set {
                this.traceSystemInternalsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TraceSystemInternalsSpecified {
            get {
                return this.traceSystemInternalsFieldSpecified;
            }
            set {
                this.traceSystemInternalsFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessFilterList {
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        private bool includeExceptionsField;
        
        
        private bool includeExceptionsFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeExceptions {
            get {
                return this.includeExceptionsField;
            }
            set {
                this.includeExceptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeExceptionsSpecified {
            get {
                return this.includeExceptionsFieldSpecified;
            }
            set {
                this.includeExceptionsFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessBlackboxFilter {
        private ProjectTargetComputerTargetProcessBlackboxFilterList listField;
        
        private string focusMyCodeField;
        
        private bool focusMyCodeEnabledField;
        
        
        private bool focusMyCodeEnabledFieldSpecified;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessBlackboxFilterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FocusMyCode {
            get {
                return this.focusMyCodeField;
            }
            set {
                this.focusMyCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FocusMyCodeEnabled {
            get {
                return this.focusMyCodeEnabledField;
            }
            set {
                this.focusMyCodeEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FocusMyCodeEnabledSpecified {
            get {
                return this.focusMyCodeEnabledFieldSpecified;
            }
            set {
                this.focusMyCodeEnabledFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessBlackboxFilterList {
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        private bool includeExceptionsField;
        
        
        private bool includeExceptionsFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeExceptions {
            get {
                return this.includeExceptionsField;
            }
            set {
                this.includeExceptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeExceptionsSpecified {
            get {
                return this.includeExceptionsFieldSpecified;
            }
            set {
                this.includeExceptionsFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessDataTraceFilter {
        private ProjectTargetComputerTargetProcessDataTraceFilterList listField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessDataTraceFilterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessDataTraceFilterList {
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        private bool includeExceptionsField;
        
        
        private bool includeExceptionsFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeExceptions {
            get {
                return this.includeExceptionsField;
            }
            set {
                this.includeExceptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeExceptionsSpecified {
            get {
                return this.includeExceptionsFieldSpecified;
            }
            set {
                this.includeExceptionsFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCPUTraceFilter {
        private ProjectTargetComputerTargetProcessCPUTraceFilterList listField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCPUTraceFilterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCPUTraceFilterList {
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
    public class ProjectTargetComputerTargetProcessThreadFilter {
        private ProjectTargetComputerTargetProcessThreadFilterList listField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessThreadFilterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessThreadFilterList {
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
    public class ListEntry {
        private string valueField;
        
        private bool includedField;
        
        private bool excludedField;
        
        private bool activeField;
        
        private int groupField;
        
        
        private bool groupFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Group {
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
        
        private double cPUThresholdField;
        
        
        private bool cPUThresholdFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CPUThreshold {
            get {
                return this.cPUThresholdField;
            }
            set {
                this.cPUThresholdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CPUThresholdSpecified {
            get {
                return this.cPUThresholdFieldSpecified;
            }
            set {
                this.cPUThresholdFieldSpecified = value;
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
        private ProjectTargetComputerTargetProcessTriggerStopDisarming disarmingField;
        
        private ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay recordingStopDelayField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopDisarming Disarming {
            get {
                return this.disarmingField;
            }
            set {
                this.disarmingField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay RecordingStopDelay {
            get {
                return this.recordingStopDelayField;
            }
            set {
                this.recordingStopDelayField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStopDisarming {
        private ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased methodBasedField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased MethodBased {
            get {
                return this.methodBasedField;
            }
            set {
                this.methodBasedField = value;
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
    public class ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased {
        private ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent callstackStopEventField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent CallstackStopEvent {
            get {
                return this.callstackStopEventField;
            }
            set {
                this.callstackStopEventField = value;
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
    public class ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent {
        private Callstack callstackField;
        
        private long numberOfReturnsField;
        
        private ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation postRecordingStopOperationField;
        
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
        public long NumberOfReturns {
            get {
                return this.numberOfReturnsField;
            }
            set {
                this.numberOfReturnsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation PostRecordingStopOperation {
            get {
                return this.postRecordingStopOperationField;
            }
            set {
                this.postRecordingStopOperationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation {
        private ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger reactivateStartTriggerField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger ReactivateStartTrigger {
            get {
                return this.reactivateStartTriggerField;
            }
            set {
                this.reactivateStartTriggerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger {
        private bool isCyclicField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCyclic {
            get {
                return this.isCyclicField;
            }
            set {
                this.isCyclicField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay {
        private double valueField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unitField;
        
        private double cPUThresholdField;
        
        
        private bool cPUThresholdFieldSpecified;
        
        private bool enabledField;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CPUThreshold {
            get {
                return this.cPUThresholdField;
            }
            set {
                this.cPUThresholdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CPUThresholdSpecified {
            get {
                return this.cPUThresholdFieldSpecified;
            }
            set {
                this.cPUThresholdFieldSpecified = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPI {
        private ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled dllToBeCalledField;
        
        private ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks triggerFunctionCallbacksField;
        
        private ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks enterLeaveCallbacksField;
        
        private ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks traceFunctionCallbacksField;
        
        private ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters callbackAPIParametersField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled DllToBeCalled {
            get {
                return this.dllToBeCalledField;
            }
            set {
                this.dllToBeCalledField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks TriggerFunctionCallbacks {
            get {
                return this.triggerFunctionCallbacksField;
            }
            set {
                this.triggerFunctionCallbacksField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks EnterLeaveCallbacks {
            get {
                return this.enterLeaveCallbacksField;
            }
            set {
                this.enterLeaveCallbacksField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks TraceFunctionCallbacks {
            get {
                return this.traceFunctionCallbacksField;
            }
            set {
                this.traceFunctionCallbacksField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters CallbackAPIParameters {
            get {
                return this.callbackAPIParametersField;
            }
            set {
                this.callbackAPIParametersField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled {
        private string dllNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DllName {
            get {
                return this.dllNameField;
            }
            set {
                this.dllNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks {
        private ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback startTriggerCallbackField;
        
        private ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback stopTriggerCallbackField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback StartTriggerCallback {
            get {
                return this.startTriggerCallbackField;
            }
            set {
                this.startTriggerCallbackField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback StopTriggerCallback {
            get {
                return this.stopTriggerCallbackField;
            }
            set {
                this.stopTriggerCallbackField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback {
        private ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback {
        private ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks {
        private ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback methodEnterCallbackField;
        
        private ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback methodLeaveCallbackField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback MethodEnterCallback {
            get {
                return this.methodEnterCallbackField;
            }
            set {
                this.methodEnterCallbackField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback MethodLeaveCallback {
            get {
                return this.methodLeaveCallbackField;
            }
            set {
                this.methodLeaveCallbackField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback {
        private ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback {
        private ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks {
        private ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback startTraceCallbackField;
        
        private ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback stopTraceCallbackField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback StartTraceCallback {
            get {
                return this.startTraceCallbackField;
            }
            set {
                this.startTraceCallbackField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback StopTraceCallback {
            get {
                return this.stopTraceCallbackField;
            }
            set {
                this.stopTraceCallbackField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback {
        private ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback {
        private ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction functionField;
        
        private bool enabledField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction Function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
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
    public class ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction {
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
    public class ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters {
        private ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments accessArgumentsField;
        
        private ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue accessReturnValueField;
        
        private ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength maxTraceStringLengthField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments AccessArguments {
            get {
                return this.accessArgumentsField;
            }
            set {
                this.accessArgumentsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue AccessReturnValue {
            get {
                return this.accessReturnValueField;
            }
            set {
                this.accessReturnValueField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength MaxTraceStringLength {
            get {
                return this.maxTraceStringLengthField;
            }
            set {
                this.maxTraceStringLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength {
        private long valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Value {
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
    public class ProjectTargetComputerTargetProcessAdvanced {
        private ProjectTargetComputerTargetProcessAdvancedFilterPermanent filterPermanentField;
        
        private ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode traceUnmanagedCodeField;
        
        private ProjectTargetComputerTargetProcessAdvancedDisableInlining disableInliningField;
        
        private ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue useCallbackReturnValueField;
        
        private ProjectTargetComputerTargetProcessAdvancedAccessSnapshots accessSnapshotsField;
        
        private ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation enableJITCompilationField;
        
        private ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes recordCPUTimesField;
        
        private ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies usePreInstrumentedAssembliesField;
        
        private ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies generatePreInstrumentedAssembliesField;
        
        private ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring disableThreadMonitoringField;
        
        private ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring threadSuspendMonitoringField;
        
        private ProjectTargetComputerTargetProcessAdvancedTraceGCDetails traceGCDetailsField;
        
        private ProjectTargetComputerTargetProcessAdvancedShowInternalInformation showInternalInformationField;
        
        private ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints writeSyncPointsField;
        
        private ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu restrictToOneCpuField;
        
        private ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses getCrashedProcessesField;
        
        private ProjectTargetComputerTargetProcessAdvancedMemoryAllocationStrategy memoryAllocationStrategyField;
        
        private ProjectTargetComputerTargetProcessAdvancedUserTrace userTraceField;
        
        private ProjectTargetComputerTargetProcessAdvancedSystemEvents systemEventsField;
        
        private ProjectTargetComputerTargetProcessAdvancedTestAutomation testAutomationField;
        
        private ProjectTargetComputerTargetProcessAdvancedTraceAnalysis traceAnalysisField;
        
        private long globalMemorySizeField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedFilterPermanent FilterPermanent {
            get {
                return this.filterPermanentField;
            }
            set {
                this.filterPermanentField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode TraceUnmanagedCode {
            get {
                return this.traceUnmanagedCodeField;
            }
            set {
                this.traceUnmanagedCodeField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedDisableInlining DisableInlining {
            get {
                return this.disableInliningField;
            }
            set {
                this.disableInliningField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue UseCallbackReturnValue {
            get {
                return this.useCallbackReturnValueField;
            }
            set {
                this.useCallbackReturnValueField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedAccessSnapshots AccessSnapshots {
            get {
                return this.accessSnapshotsField;
            }
            set {
                this.accessSnapshotsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation EnableJITCompilation {
            get {
                return this.enableJITCompilationField;
            }
            set {
                this.enableJITCompilationField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes RecordCPUTimes {
            get {
                return this.recordCPUTimesField;
            }
            set {
                this.recordCPUTimesField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies UsePreInstrumentedAssemblies {
            get {
                return this.usePreInstrumentedAssembliesField;
            }
            set {
                this.usePreInstrumentedAssembliesField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies GeneratePreInstrumentedAssemblies {
            get {
                return this.generatePreInstrumentedAssembliesField;
            }
            set {
                this.generatePreInstrumentedAssembliesField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring DisableThreadMonitoring {
            get {
                return this.disableThreadMonitoringField;
            }
            set {
                this.disableThreadMonitoringField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring ThreadSuspendMonitoring {
            get {
                return this.threadSuspendMonitoringField;
            }
            set {
                this.threadSuspendMonitoringField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedTraceGCDetails TraceGCDetails {
            get {
                return this.traceGCDetailsField;
            }
            set {
                this.traceGCDetailsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedShowInternalInformation ShowInternalInformation {
            get {
                return this.showInternalInformationField;
            }
            set {
                this.showInternalInformationField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints WriteSyncPoints {
            get {
                return this.writeSyncPointsField;
            }
            set {
                this.writeSyncPointsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu RestrictToOneCpu {
            get {
                return this.restrictToOneCpuField;
            }
            set {
                this.restrictToOneCpuField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses GetCrashedProcesses {
            get {
                return this.getCrashedProcessesField;
            }
            set {
                this.getCrashedProcessesField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedMemoryAllocationStrategy MemoryAllocationStrategy {
            get {
                return this.memoryAllocationStrategyField;
            }
            set {
                this.memoryAllocationStrategyField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedUserTrace UserTrace {
            get {
                return this.userTraceField;
            }
            set {
                this.userTraceField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedSystemEvents SystemEvents {
            get {
                return this.systemEventsField;
            }
            set {
                this.systemEventsField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedTestAutomation TestAutomation {
            get {
                return this.testAutomationField;
            }
            set {
                this.testAutomationField = value;
            }
        }
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessAdvancedTraceAnalysis TraceAnalysis {
            get {
                return this.traceAnalysisField;
            }
            set {
                this.traceAnalysisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long GlobalMemorySize {
            get {
                return this.globalMemorySizeField;
            }
            set {
                this.globalMemorySizeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedFilterPermanent {
        private bool enabledField;
        
        private bool includeTinyMethodsField;
        
        
        private bool includeTinyMethodsFieldSpecified;
        
        private int tinyMethodsSizeLimitField;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludeTinyMethods {
            get {
                return this.includeTinyMethodsField;
            }
            set {
                this.includeTinyMethodsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeTinyMethodsSpecified {
            get {
                return this.includeTinyMethodsFieldSpecified;
            }
            set {
                this.includeTinyMethodsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TinyMethodsSizeLimit {
            get {
                return this.tinyMethodsSizeLimitField;
            }
            set {
                this.tinyMethodsSizeLimitField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedDisableInlining {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedAccessSnapshots {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
        private int typeField;
        
        
        private bool typeFieldSpecified;
        
        private double thresholdField;
        
        
        private bool thresholdFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Threshold {
            get {
                return this.thresholdField;
            }
            set {
                this.thresholdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ThresholdSpecified {
            get {
                return this.thresholdFieldSpecified;
            }
            set {
                this.thresholdFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring {
        private bool enabledField;
        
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
    public class ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedTraceGCDetails {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedShowInternalInformation {
        private bool showFunctionMapperOverheadField;
        
        
        private bool showFunctionMapperOverheadFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ShowFunctionMapperOverhead {
            get {
                return this.showFunctionMapperOverheadField;
            }
            set {
                this.showFunctionMapperOverheadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowFunctionMapperOverheadSpecified {
            get {
                return this.showFunctionMapperOverheadFieldSpecified;
            }
            set {
                this.showFunctionMapperOverheadFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
        private long syncPointIntervalInBytesField;
        
        
        private bool syncPointIntervalInBytesFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long SyncPointIntervalInBytes {
            get {
                return this.syncPointIntervalInBytesField;
            }
            set {
                this.syncPointIntervalInBytesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SyncPointIntervalInBytesSpecified {
            get {
                return this.syncPointIntervalInBytesFieldSpecified;
            }
            set {
                this.syncPointIntervalInBytesFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu {
        private bool enabledField;
        
        private int affinityField;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Affinity {
            get {
                return this.affinityField;
            }
            set {
                this.affinityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedMemoryAllocationStrategy {
        private bool allocateAtRecordStartField;
        
        
        private bool allocateAtRecordStartFieldSpecified;
        
        private bool freeAtRecordStopField;
        
        
        private bool freeAtRecordStopFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AllocateAtRecordStart {
            get {
                return this.allocateAtRecordStartField;
            }
            set {
                this.allocateAtRecordStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllocateAtRecordStartSpecified {
            get {
                return this.allocateAtRecordStartFieldSpecified;
            }
            set {
                this.allocateAtRecordStartFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FreeAtRecordStop {
            get {
                return this.freeAtRecordStopField;
            }
            set {
                this.freeAtRecordStopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAtRecordStopSpecified {
            get {
                return this.freeAtRecordStopFieldSpecified;
            }
            set {
                this.freeAtRecordStopFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedUserTrace {
        private bool enabledField;
        
        
        private bool enabledFieldSpecified;
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnabledSpecified {
            get {
                return this.enabledFieldSpecified;
            }
            set {
                this.enabledFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedTestAutomation {
        private string outputFileNameField;
        
        private string sessionNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutputFileName {
            get {
                return this.outputFileNameField;
            }
            set {
                this.outputFileNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SessionName {
            get {
                return this.sessionNameField;
            }
            set {
                this.sessionNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessAdvancedTraceAnalysis {
        private string layerDefinitionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LayerDefinition {
            get {
                return this.layerDefinitionField;
            }
            set {
                this.layerDefinitionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessPerformanceCounter {
        private ProjectTargetComputerTargetProcessPerformanceCounterList listField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessPerformanceCounterList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessPerformanceCounterList {
        private PerformanceCounterEntry[] performanceCounterEntryField;
        
        private bool enabledField;
        
        private double refreshRateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PerformanceCounterEntry")]
        public PerformanceCounterEntry[] PerformanceCounterEntry {
            get {
                return this.performanceCounterEntryField;
            }
            set {
                this.performanceCounterEntryField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RefreshRate {
            get {
                return this.refreshRateField;
            }
            set {
                this.refreshRateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class PerformanceCounterEntry {
        private string pathField;
        
        private bool isEnabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsEnabled {
            get {
                return this.isEnabledField;
            }
            set {
                this.isEnabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessUserMarksDataProvider {
        private ProjectTargetComputerTargetProcessUserMarksDataProviderList listField;
        
        /// <remarks/>
        public ProjectTargetComputerTargetProcessUserMarksDataProviderList List {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessUserMarksDataProviderList {
        private UserMarksDataProviderEntry[] userMarksDataProviderEntryField;
        
        private bool enabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UserMarksDataProviderEntry")]
        public UserMarksDataProviderEntry[] UserMarksDataProviderEntry {
            get {
                return this.userMarksDataProviderEntryField;
            }
            set {
                this.userMarksDataProviderEntryField = value;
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
    public class UserMarksDataProviderEntry {
        private string providerTypeField;
        
        private string providerConfigurationField;
        
        private bool isEnabledField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProviderType {
            get {
                return this.providerTypeField;
            }
            set {
                this.providerTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ProviderConfiguration {
            get {
                return this.providerConfigurationField;
            }
            set {
                this.providerConfigurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsEnabled {
            get {
                return this.isEnabledField;
            }
            set {
                this.isEnabledField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ProjectTargetComputerTargetProcessExtraLines {
        private string linesField;
        
        /// <remarks/>
        public string lines {
            get {
                return this.linesField;
            }
            set {
                this.linesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessTraceBufferKind {
        
        /// <remarks/>
        Limited,
        
        /// <remarks/>
        WrapAround,
        
        /// <remarks/>
        Buffer,
        
        /// <remarks/>
        Ring,
        
        /// <remarks/>
        RingBuffer,
        
        /// <remarks/>
        Memory,
        
        /// <remarks/>
        Disk,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessThreadTracingKind {
        
        /// <remarks/>
        All,
        
        /// <remarks/>
        CurrentCallStack,
        
        /// <remarks/>
        CurrentThread,
        
        /// <remarks/>
        AllThreads,
        
        /// <remarks/>
        ProcessOnly,
        
        /// <remarks/>
        ProcessAndUnknownThread,
        
        /// <remarks/>
        inclusive,
        
        /// <remarks/>
        exclusive,
        
        /// <remarks/>
        complete,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit {
        
        /// <remarks/>
        microseconds,
        
        /// <remarks/>
        milliseconds,
        
        /// <remarks/>
        seconds,
        
        /// <remarks/>
        minutes,
        
        /// <remarks/>
        hours,
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Milliseconds,
        
        /// <remarks/>
        Seconds,
        
        /// <remarks/>
        Minutes,
        
        /// <remarks/>
        ms,
        
        /// <remarks/>
        s,
        
        /// <remarks/>
        min,
        
        /// <remarks/>
        Ms,
        
        /// <remarks/>
        S,
        
        /// <remarks/>
        M,
        
        /// <remarks/>
        Hr,
        
        /// <remarks/>
        Callstack,
        
        /// <remarks/>
        Method,
        
        /// <remarks/>
        Hardcoded,
        
        /// <remarks/>
        PhysicalAddress,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType {
        
        /// <remarks/>
        method,
        
        /// <remarks/>
        Process,
        
        /// <remarks/>
        ProcessAndThread,
        
        /// <remarks/>
        @class,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessAdvancedSystemEventsIORecordingMode {
        
        /// <remarks/>
        asyncWithDispatch,
        
        /// <remarks/>
        all,
    }
}
