using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_1
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessThreadTracingKind {
        
        Single,
        
        Multi,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessTraceBufferKind {
        
        Limited,
        
        WrapAround,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit {
        
        MicroSeconds,
        
        MilliSeconds,
        
        Seconds,
        
        Minutes,
    }
}
