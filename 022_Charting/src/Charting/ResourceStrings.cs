/*
 * Exposes localized strings for the Charting assembly through static read-only properties. A
 * single ResourceManager is created on first use and then shared by every property. It takes its
 * resource base name from StringTable and searches this assembly. Each property resolves its
 * resource key by passing its own fixed index to StringTable.GetMessage, then asks the shared
 * manager for that key in the culture held by Culture. Setting Culture before reading a property
 * changes which localized text later reads return. Leaving it null lets the manager use the
 * current thread's UI culture.
 */
namespace Charting
{
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these accessors by default instead of
    /// stopping inside them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class ResourceStrings
    {

        /// <summary>
        /// Cached manager, null until the ResourceManager getter first runs. After that, the same
        /// instance serves every lookup made by the properties below.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture passed to every GetString call. It stays null until Culture is set, and with
        /// null the ResourceManager falls back to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Internal constructor with an empty body. Every member is static, so an instance carries
        /// no state of its own.
        /// </summary>
        internal ResourceStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation, so the base name is resolved and the manager built only when a
                // string is first needed.
                if ((resourceMan == null))
                {
                    // The base name is StringTable entry 399, and resources are searched in the
                    // assembly that contains this class. If that name matches no embedded
                    // resource, the failure surfaces later as an exception from GetString rather
                    // than here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.GetMessage(399), typeof(ResourceStrings).Assembly);
                    // The manager is built into a local first, so the field is only ever assigned
                    // a fully constructed manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The field behind this property is static, so a change affects every later read made by
        /// any thread in the process.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Storing null is accepted without checks and restores lookup by the current UI
                // culture.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each string property follows this pattern: resolve the key through StringTable using the
        /// property's own index, then look the key up in the shared manager.
        /// </summary>
        internal static string ConfigurationErrorMessage
        {
            get
            {
                // GetString returns null when neither the chosen culture nor its fallback cultures
                // define the key, so a caller can receive null instead of an exception.
                return ResourceManager.GetString(StringTable.GetMessage(470), resourceCulture);
            }
        }

        internal static string ConfigurationErrorTitle
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(521), resourceCulture);
            }
        }

        /// <summary>
        /// The dialog strings repeat the same lookup, and only the StringTable index differs. No
        /// two properties in this class share an index, so each reads a separate key.
        /// </summary>
        internal static string Dlg0x001_OK
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(568), resourceCulture);
            }
        }

        internal static string Dlg0x001_Open
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(591), resourceCulture);
            }
        }

        internal static string Dlg0x001_Save
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(618), resourceCulture);
            }
        }

        internal static string Dlg0x002_Cancel
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(645), resourceCulture);
            }
        }

        internal static string Dlg0x003_Abort
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(676), resourceCulture);
            }
        }

        internal static string Dlg0x004_Retry
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(705), resourceCulture);
            }
        }

        internal static string Dlg0x005_Ignore
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(734), resourceCulture);
            }
        }

        internal static string Dlg0x006_Yes
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(765), resourceCulture);
            }
        }

        internal static string Dlg0x007_No
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(790), resourceCulture);
            }
        }

        /// <summary>
        /// The index is the only link between this property and its text. Pairing it with the wrong
        /// index would return another entry's string, or null, without raising any error.
        /// </summary>
        internal static string Dlg0x3744_Translate
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(813), resourceCulture);
            }
        }

        internal static string Dlg0x3746_MakeNewFolder
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(852), resourceCulture);
            }
        }

        internal static string Dlg0x3748_Folder
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(899), resourceCulture);
            }
        }

        /// <summary>
        /// Follows the same lookup, using index 932.
        /// </summary>
        internal static string Dlg0x3749_Toviewanysubfoldersc
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(932), resourceCulture);
            }
        }

        internal static string Dlg0x40_Help
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(993), resourceCulture);
            }
        }

        internal static string Dlg0x401_Properties
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1018), resourceCulture);
            }
        }

        internal static string Dlg0x410_Openasreadonly
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1057), resourceCulture);
            }
        }

        /// <summary>
        /// Shares its name prefix with Dlg0x410_Openasreadonly but reads index 1104 rather than
        /// 1057, so the two are separate resource keys.
        /// </summary>
        internal static string Dlg0x410_Printtofile
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1104), resourceCulture);
            }
        }

        internal static string Dlg0x411_Collate
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1145), resourceCulture);
            }
        }

        internal static string Dlg0x420_All
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1178), resourceCulture);
            }
        }

        internal static string Dlg0x421_Selection
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1203), resourceCulture);
            }
        }

        internal static string Dlg0x422_Pages
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1240), resourceCulture);
            }
        }

        internal static string Dlg0x430_Printrange
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1269), resourceCulture);
            }
        }

        internal static string Dlg0x431_Copies
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1308), resourceCulture);
            }
        }

        internal static string Dlg0x433_Printer
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1339), resourceCulture);
            }
        }

        internal static string Dlg0x441_Filesoftype
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1372), resourceCulture);
            }
        }

        /// <summary>
        /// The three Dlg0x441 properties likewise read distinct indices: 1372, 1413 and 1440.
        /// </summary>
        internal static string Dlg0x441_from
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1413), resourceCulture);
            }
        }

        internal static string Dlg0x441_Saveastype
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1440), resourceCulture);
            }
        }

        internal static string Dlg0x442_Filename
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1479), resourceCulture);
            }
        }

        /// <summary>
        /// Follows the same lookup, using index 1514, which differs from Dlg0x442_Filename's 1479.
        /// </summary>
        internal static string Dlg0x442_to
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1514), resourceCulture);
            }
        }

        internal static string Dlg0x443_Lookin
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1537), resourceCulture);
            }
        }

        /// <summary>
        /// Follows the same lookup, using index 1568, which differs from Dlg0x443_Lookin's 1537.
        /// </summary>
        internal static string Dlg0x443_Savein
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1568), resourceCulture);
            }
        }

        internal static string Dlg0x444_Numberofcopies
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1599), resourceCulture);
            }
        }

        internal static string Dlg0x445_Name
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1646), resourceCulture);
            }
        }

        internal static string Dlg0x446_Type
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1673), resourceCulture);
            }
        }

        internal static string Dlg0x447_Status
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1700), resourceCulture);
            }
        }

        internal static string Dlg0x448_Comment
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(1731), resourceCulture);
            }
        }

        internal static string Dlg0x449_Where
        {
            get
            {
                // Like every other property, this one goes through ResourceManager. Whichever of
                // these properties is read first triggers creation of the shared manager, and all
                // later reads reuse it.
                return ResourceManager.GetString(StringTable.GetMessage(1764), resourceCulture);
            }
        }
    }
}
