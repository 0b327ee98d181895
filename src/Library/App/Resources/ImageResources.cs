/*
 * Supplies the program's embedded images and icons as typed static properties over one shared
 * ResourceManager. The manager is created the first time any property is read and kept in a static
 * field from then on. Every image property runs the same steps: it gets a lookup key from
 * StringTable by a numeric index, fetches the object through the manager with the culture stored
 * in the Culture property, and casts it to Bitmap or Icon. Setting Culture before reading an image
 * changes which localized resource set the lookups use.
 */
namespace App.Resources {
    /// <summary>
    /// The class holds only static state and static accessors, so creating an instance through the
    /// internal constructor gives no access to any images.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ImageResources {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, then holds the one manager that
        /// every image property uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is set, and then passed to every GetObject call. With null, the
        /// ResourceManager falls back to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Nothing is initialised here, because all state lives in the static fields.
        /// </summary>
        internal ImageResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The reference check means a manager is only built when none is stored yet. There
                // is no lock, so two threads reading at the same moment can each build one, and
                // the later assignment is the one that stays.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name comes from StringTable by index, and the calling assembly is
                    // the one searched for embedded resource sets. If the base name doesn't match
                    // a set in that assembly, the failure only shows up later, when a lookup runs.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.GetString(4658), typeof(ImageResources).Assembly);
                    // The instance is built in a local and stored afterwards, so the field changes
                    // only after construction has succeeded.
                    resourceMan = temp;
                }
                // Every later read returns the same stored instance.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Changing this affects all image properties from then on, because they all read the same
        /// static field. It changes nothing about the manager itself.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Setting null brings back the default lookup that follows the thread's UI
                // culture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The name passed to GetObject comes from StringTable index 4729. The numeric index picks
        /// the key, so changing the number makes this property load a different resource.
        /// </summary>
        internal static System.Drawing.Bitmap annotation {
            get {
                // If the key is missing from the resource set, GetObject returns null, and the
                // cast on the next line then passes the null through.
                object obj = ResourceManager.GetObject(StringTable.GetString(4729), resourceCulture);
                // This direct cast throws InvalidCastException when the stored object is not a
                // Bitmap. It is not a safe conversion like "as" that would give null instead.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrow_down {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4750), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Has the same pattern as arrow_down but a separate index, 4771, so these two properties
        /// look up different keys.
        /// </summary>
        internal static System.Drawing.Bitmap arrow_down1 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4771), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrow_up {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4794), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrow_up1 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4811), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrowdown {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4830), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap arrowup {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4849), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BloodHorizontal {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4864), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BloodVertical {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4895), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Unlike its neighbours, this property returns an Icon. The resource stored under its key
        /// must therefore be an Icon, or the cast throws.
        /// </summary>
        internal static System.Drawing.Icon clock {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4922), resourceCulture);
                // The cast here is to Icon, not Bitmap. Copying a Bitmap property as a template
                // for a new entry without changing this cast breaks at runtime.
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Collapse {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4933), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CollapseAll4 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4950), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ComboArrow {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4975), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap comment {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(4996), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap comment1 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5011), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap comment2 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5028), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like clock, this property is cast to Icon, and it uses index 5045.
        /// </summary>
        internal static System.Drawing.Icon cpu {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5045), resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteIcon {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5052), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Expand {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5073), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ExpandAll {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5086), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Fetched with index 5105. The lookup key comes from StringTable and not from the property
        /// name.
        /// </summary>
        internal static System.Drawing.Bitmap image_978780 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5105), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IndentImageLeft {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5130), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IndentImageRight {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5161), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap OverflowArrowHorizontal {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5194), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap OverflowArrowVertical {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5241), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap perf_addrow {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5284), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pointer {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5307), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Index 5322 gives the key, and it is fetched through the same manager and culture as the
        /// others.
        /// </summary>
        internal static System.Drawing.Bitmap RTA_4_6_Zoomin {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5322), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RTA_4_6_Zoomout {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5351), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SaveToDisk {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetString(5382), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key index here is 2705, which is outside the ascending run of indices that its
        /// neighbours use. A change to that StringTable entry affects this property too.
        /// </summary>
        internal static System.Drawing.Bitmap Search {
            get {
                // This lookup goes through the shared manager and the same culture field, like
                // every other property here.
                object obj = ResourceManager.GetObject(StringTable.GetString(2705), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The last image property, using index 5403. To add an entry, copy this pattern with a new
        /// StringTable index and the right cast type.
        /// </summary>
        internal static System.Drawing.Bitmap zoomInIcon {
            get {
                // The returned object is cast to Bitmap on the next line, so the resource under
                // this key must be a Bitmap.
                object obj = ResourceManager.GetObject(StringTable.GetString(5403), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
