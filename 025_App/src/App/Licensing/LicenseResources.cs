/*
 * Exposes the assembly's embedded binary resources as byte arrays through one lazily created
 * ResourceManager. The manager's base name and every resource key come from StringPool.ReadString
 * at fixed byte offsets, so the pool must load before any member here runs. Each byte-array
 * property calls GetObject with the shared culture value on every access and casts the result.
 */
using App.Licensing;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace App.Licensing;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="This class is a resource accessor; some methods may only be accessed from certain " +
        "cultures.")]
internal sealed class LicenseResources {
    
    /// <summary>
    /// Set on the first read of ResourceManager and reused by every property after that.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Null until assigned; a null culture makes GetObject use the current thread's
    /// CurrentUICulture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal LicenseResources() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Builds the manager only while the cache is empty, so later reads return the same
            // instance. The base name is read from the pool at offset 154 and resolved against
            // this class's assembly.
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringPool.ReadString(154), typeof(LicenseResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            return resourceCulture;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        set {
            // Takes effect for every lookup made after the assignment, since each property passes
            // this field on each call.
            resourceCulture = value;
        }
    }
    
    internal static byte[] psprolib {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // The key is read from the pool at offset 225; the numbers in these properties are
            // byte offsets where a length-prefixed entry starts, not sequence indexes.
            object obj = ResourceManager.GetObject(StringPool.ReadString(225), resourceCulture);
            // When GetObject finds no resource it returns null, and the cast passes that null
            // through; a resource of a non-array type throws InvalidCastException here.
            return ((byte[])(obj));
        }
    }
    
    internal static byte[] psprolib64 {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Same lookup as above, with its key at pool offset 242.
            object obj = ResourceManager.GetObject(StringPool.ReadString(242), resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    internal static byte[] RlmLicense {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Key read from pool offset 263, fetched fresh from the manager on each access.
            object obj = ResourceManager.GetObject(StringPool.ReadString(263), resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    internal static byte[] rlmhostid {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Key read from pool offset 270; this class keeps no copy of the returned array.
            object obj = ResourceManager.GetObject(StringPool.ReadString(270), resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    internal static byte[] Trial {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Key read from pool offset 289, using the same culture rule as the other properties.
            object obj = ResourceManager.GetObject(StringPool.ReadString(289), resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    internal static byte[] Trial64 {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        get {
            // Key read from pool offset 300, the highest offset this class reads.
            object obj = ResourceManager.GetObject(StringPool.ReadString(300), resourceCulture);
            return ((byte[])(obj));
        }
    }
}
