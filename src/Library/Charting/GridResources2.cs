/*
 * Exposes a fixed set of icons and text strings from one embedded resource set through static
 * read-only properties. Every property goes through the lazily built ResourceManager and passes
 * the shared resourceCulture, so one Culture setting governs all lookups. Both the resource base
 * name and each resource key come from StringTable.GetMessage with a numeric id, so this class
 * holds no literal names. Icon properties fetch with GetObject and cast, and text properties fetch
 * with GetString. No call order is required, because the first property read builds the manager on
 * demand.
 */
namespace Charting
{

    /// <summary>
    /// The class has only static state, so its instances carry no data and every member is used
    /// through the type itself.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GridResources2
    {
        /// <summary>
        /// Holds the manager once it is built; it stays null until ResourceManager is first read
        /// and is then reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Shared by every property getter as the culture argument; while it is null,
        /// ResourceManager falls back to the thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The constructor does nothing, since all access goes through the static members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GridResources2()
        {
        }

        /// <summary>
        /// Every icon and string property below reaches the resources through this getter, so the
        /// first property read of any kind triggers creation here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // A reference comparison keeps this null check from depending on any equality
                // override.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name comes from StringTable id 16778, and the resources are
                    // searched in the assembly that defines this class.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.GetMessage(16778), typeof(GridResources2).Assembly);
                    // The new manager is stored only after it is fully constructed, so later reads
                    // never see a partly built instance.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture for every later lookup in the class, and assigning null
        /// goes back to the current UI culture.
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
                // The value is only stored, with no check, and results fetched earlier are not
                // affected.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each icon getter fetches the named object again on every read; none of them caches the
        /// result in this class.
        /// </summary>
        internal static global::System.Drawing.Icon AutoFitMenuIcon
        {
            get
            {
                // GetObject returns null when no resource with this key exists in the culture's
                // fallback chain.
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16849), resourceCulture);
                // A null result casts to a null Icon, but an object of another type would throw
                // InvalidCastException here.
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// Each text getter looks the string up again on every read, so a Culture change affects
        /// the very next access.
        /// </summary>
        internal static string AutoFitMenuText
        {
            get
            {
                // GetString yields null when the key is missing, so callers that show this text
                // receive null rather than an exception.
                return ResourceManager.GetString(StringTable.GetMessage(14786), resourceCulture);
            }
        }

        /// <summary>
        /// Follows the AutoFit pattern: the icon and its text use separate StringTable ids, 16880
        /// and 14856.
        /// </summary>
        internal static global::System.Drawing.Icon BestFitAllMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16880), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string BestFitAllMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(14856), resourceCulture);
            }
        }

        /// <summary>
        /// Uses the same pattern as BestFitAll, but with its own pair of ids, 16917 and 14926.
        /// </summary>
        internal static global::System.Drawing.Icon BestFitMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16917), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string BestFitMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(14926), resourceCulture);
            }
        }

        /// <summary>
        /// Unlike the menu entries, the expand and collapse icons have no matching text property.
        /// </summary>
        internal static global::System.Drawing.Icon CollapseIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16948), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// This is a second collapse icon with its own key, read the same way as CollapseIcon.
        /// </summary>
        internal static global::System.Drawing.Icon CollapseVistaIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16973), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// The CustomizeColumns icon and text use ids 17008 and 15276.
        /// </summary>
        internal static global::System.Drawing.Icon CustomizeColumnsMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17008), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string CustomizeColumnsMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(15276), resourceCulture);
            }
        }

        /// <summary>
        /// The four Drop icons (Above, Below, None and On) are each read independently with a
        /// distinct key and have no shared state.
        /// </summary>
        internal static global::System.Drawing.Icon DropAboveIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17057), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon DropBelowIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17084), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon DropNoneIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17111), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon DropOnIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17136), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// Uses the same GetObject-then-cast pattern as the other icons, so a missing key gives
        /// null.
        /// </summary>
        internal static global::System.Drawing.Icon ErrorIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17157), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// This message and EvaluationInvalidMsg are plain localized strings, and nothing here
        /// applies formatting or arguments to them.
        /// </summary>
        internal static string EvaluationExpiredMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(3806), resourceCulture);
            }
        }

        internal static string EvaluationInvalidMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(3847), resourceCulture);
            }
        }

        /// <summary>
        /// ExpandIcon and ExpandVistaIcon pair with the two collapse icons above, each under its
        /// own key.
        /// </summary>
        internal static global::System.Drawing.Icon ExpandIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17176), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon ExpandVistaIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17197), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon FocusIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17228), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// The five Invalid…Msg properties, from here through InvalidSortFieldMsg, each return the
        /// raw resource string for their own id.
        /// </summary>
        internal static string InvalidChildRelationMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(15843), resourceCulture);
            }
        }

        internal static string InvalidGetFieldMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(15890), resourceCulture);
            }
        }

        internal static string InvalidLookupFieldMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(15927), resourceCulture);
            }
        }

        internal static string InvalidParentRelationMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(15970), resourceCulture);
            }
        }

        internal static string InvalidSortFieldMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16019), resourceCulture);
            }
        }

        /// <summary>
        /// This is read through the same GetString path as the other messages, with resourceCulture
        /// applied.
        /// </summary>
        internal static string NoDataRowViewMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16075), resourceCulture);
            }
        }

        internal static string NoLookupRelationMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16108), resourceCulture);
            }
        }

        internal static string ParentingErrorMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16147), resourceCulture);
            }
        }

        /// <summary>
        /// PinIcon and PinnedMenuIcon are separate resources, at ids 17247 and 17262.
        /// </summary>
        internal static global::System.Drawing.Icon PinIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17247), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon PinnedMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17262), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// This is the text that goes with PinnedMenuIcon, looked up under id 16253.
        /// </summary>
        internal static string PinnedMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16253), resourceCulture);
            }
        }

        /// <summary>
        /// The license message and its title are separate strings, so a caller reads both to build
        /// one notice.
        /// </summary>
        internal static string RestrictedLicenseMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(10151), resourceCulture);
            }
        }

        internal static string RestrictedLicenseTitle
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(10192), resourceCulture);
            }
        }

        /// <summary>
        /// This message string is returned as stored, and any placeholders in it are left for the
        /// caller to fill.
        /// </summary>
        internal static string SetValueErrorMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16282), resourceCulture);
            }
        }

        internal static string ShowColumnsText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16315), resourceCulture);
            }
        }

        /// <summary>
        /// Each sort direction has both a plain icon and a menu icon, and they are looked up under
        /// different keys.
        /// </summary>
        internal static global::System.Drawing.Icon SortAscendingIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17291), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon SortAscendingMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17326), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// This is the text for SortAscendingMenuIcon, looked up under id 16514.
        /// </summary>
        internal static string SortAscendingMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16514), resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon SortDescendingIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17369), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon SortDescendingMenuIcon
        {
            get
            {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(17406), resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// This is the text for SortDescendingMenuIcon, looked up under id 16733.
        /// </summary>
        internal static string SortDescendingMenuText
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(16733), resourceCulture);
            }
        }

        /// <summary>
        /// The runtime message and title follow the same pairing as RestrictedLicenseMsg and
        /// RestrictedLicenseTitle, at ids 10237 and 10278.
        /// </summary>
        internal static string UnlicensedRuntimeMsg
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(10237), resourceCulture);
            }
        }

        internal static string UnlicensedRuntimeTitle
        {
            get
            {
                return ResourceManager.GetString(StringTable.GetMessage(10278), resourceCulture);
            }
        }
    }
}
