using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace App.Resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal sealed class ResourceStrings
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        internal ResourceStrings() { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            [DebuggerNonUserCode]
            [DebuggerStepThrough]
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager(StringResources.GetString(1), typeof(ResourceStrings).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            [DebuggerNonUserCode]
            [DebuggerStepThrough]
            get { return ResourceStrings.resourceCulture; }
            [DebuggerNonUserCode]
            [DebuggerStepThrough]
            set { ResourceStrings.resourceCulture = value; }
        }

        internal static byte[] splash
        {
            [DebuggerNonUserCode]
            [DebuggerStepThrough]
            get { return (byte[])ResourceStrings.ResourceManager.GetObject(StringResources.GetString(72), ResourceStrings.resourceCulture); }
        }
    }
}
