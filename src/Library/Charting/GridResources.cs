/*
 * Exposes the grid's localized bitmaps and text as static read-only properties, each backed by one
 * shared, lazily created ResourceManager. Every property getter reads ResourceManager, which
 * builds the manager on first use. The getter then passes a key obtained from
 * StringTable.GetMessage to GetObject (for images, then cast to Bitmap) or to GetString (for
 * text), together with the culture stored through Culture. The manager and the culture are the
 * only state, and both are static, so setting Culture changes the result of every later read from
 * any caller.
 */
namespace Charting {
    /// <summary>
    /// Marks all members as non-user code, so a debugger using Just My Code steps over these
    /// getters instead of stopping inside them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class GridResources {
        /// <summary>
        /// Caches the single manager behind every lookup; it stays null until ResourceManager is
        /// first read and is never cleared afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Stays null unless Culture is set; with a null culture the ResourceManager lookups
        /// resolve against the calling thread's current UI culture at the moment of each read.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Creating an instance has no effect, since no member depends on an instance.
        /// </summary>
        public GridResources() {
        }

        /// <summary>
        /// Hides the property from IntelliSense under default editor settings, though it can still
        /// be called normally.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager only on the first read, so no resource lookup setup happens
                // until some property is actually used.
                if ((resourceMan == null)) {
                    // The base name comes from the string table and the assembly is the one
                    // defining GridResources2, so resources are searched there and in its
                    // culture-specific satellite assemblies. A base name that matches nothing does
                    // not fail here; the failure appears as a MissingManifestResourceException on
                    // the first GetObject or GetString call.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.GetMessage(14659), typeof(GridResources2).Assembly);
                    // The field is assigned only after the constructor has returned, so a read
                    // never sees a half-built manager through this field.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Every Bitmap property follows this shape: fetch the key, call GetObject, cast. A key
        /// with no entry yields null, which the cast passes through as a null Bitmap, while an
        /// entry of any other type makes the cast throw InvalidCastException.
        /// </summary>
        internal static global::System.Drawing.Bitmap ArrowCursor {
            get {
                // The key and the lookup are both repeated on every read; this class keeps no
                // per-property cache.
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14730), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AutoFitMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14753), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Every string property returns GetString directly. A missing entry gives null, so callers
        /// that concatenate or format the result should expect that, and an entry that is not a
        /// string makes GetString throw InvalidOperationException.
        /// </summary>
        internal static string AutoFitMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(14786), resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap BestFitAllMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14817), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string BestFitAllMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(14856), resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap BestFitMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14893), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string BestFitMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(14926), resourceCulture);
            }
        }

        /// <summary>
        /// The plain, 125 and 150 forms are three unrelated lookups with their own keys; a missing
        /// scaled entry returns null and never falls back to the plain image, and choosing a form
        /// is left to the caller.
        /// </summary>
        internal static global::System.Drawing.Bitmap CollapseImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14957), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Same pattern as CollapseImage, under its own key.
        /// </summary>
        internal static global::System.Drawing.Bitmap CollapseImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(14984), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CollapseImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15017), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CollapseRowText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15050), resourceCulture);
            }
        }

        /// <summary>
        /// These form a second set alongside the plain collapse images, again as three independent
        /// lookups.
        /// </summary>
        internal static global::System.Drawing.Bitmap CollapseVistaImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15081), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CollapseVistaImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15118), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CollapseVistaImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15161), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The resource is returned as a Bitmap, not as a Cursor, so any conversion into a cursor
        /// happens in the calling code.
        /// </summary>
        internal static global::System.Drawing.Bitmap CopyCursor {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15204), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap CustomizeColumnsMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15225), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CustomizeColumnsMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15276), resourceCulture);
            }
        }

        /// <summary>
        /// The four drop images are separate resources; deciding which one applies to a drop
        /// position is not done in this class.
        /// </summary>
        internal static global::System.Drawing.Bitmap DropAboveImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15325), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DropBelowImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15354), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DropNoneImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15383), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap DropOnImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15410), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The scaled error images below follow the same three-lookup scheme as the collapse and
        /// expand sets.
        /// </summary>
        internal static global::System.Drawing.Bitmap ErrorImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15433), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ErrorImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15454), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ErrorImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15481), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Message text is returned exactly as stored; any placeholder substitution or display is
        /// the caller's job.
        /// </summary>
        internal static string EvaluationExpiredMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(3806), resourceCulture);
            }
        }

        internal static string EvaluationInvalidMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(3847), resourceCulture);
            }
        }

        /// <summary>
        /// Mirrors the collapse set: plain, 125 and 150 forms, each with its own key.
        /// </summary>
        internal static global::System.Drawing.Bitmap ExpandImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15508), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ExpandImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15531), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ExpandImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15560), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ExpandRowText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15589), resourceCulture);
            }
        }

        /// <summary>
        /// Mirrors the collapse images in their second set.
        /// </summary>
        internal static global::System.Drawing.Bitmap ExpandVistaImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15616), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ExpandVistaImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15649), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ExpandVistaImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15688), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Same three-form pattern; each form is an independent lookup.
        /// </summary>
        internal static global::System.Drawing.Bitmap FocusImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15727), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap FocusImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15748), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap FocusImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(15775), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Resolved through Culture like the rest, so an accessible name read before and after a
        /// culture change can differ.
        /// </summary>
        internal static string HeaderAccessibleName {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15802), resourceCulture);
            }
        }

        /// <summary>
        /// The message properties from here on are plain GetString lookups with the null-on-missing
        /// behavior described above.
        /// </summary>
        internal static string InvalidChildRelationMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15843), resourceCulture);
            }
        }

        internal static string InvalidGetFieldMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15890), resourceCulture);
            }
        }

        internal static string InvalidLookupFieldMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15927), resourceCulture);
            }
        }

        internal static string InvalidParentRelationMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(15970), resourceCulture);
            }
        }

        internal static string InvalidSortFieldMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16019), resourceCulture);
            }
        }

        /// <summary>
        /// Like CopyCursor, this comes back as a Bitmap rather than a Cursor.
        /// </summary>
        internal static global::System.Drawing.Bitmap NoCursor {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16058), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string NoDataRowViewMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16075), resourceCulture);
            }
        }

        internal static string NoLookupRelationMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16108), resourceCulture);
            }
        }

        internal static string ParentingErrorMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16147), resourceCulture);
            }
        }

        /// <summary>
        /// This set exposes only a plain and a 150 form; no 125 form is defined here, so a caller
        /// wanting one has nothing to read.
        /// </summary>
        internal static global::System.Drawing.Bitmap PinImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16182), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PinImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16199), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The menu image and its text are separate entries and are fetched separately.
        /// </summary>
        internal static global::System.Drawing.Bitmap PinnedMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16222), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PinnedMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16253), resourceCulture);
            }
        }

        /// <summary>
        /// Message and title are two lookups, so if Culture changes between reading them, they can
        /// come from different cultures.
        /// </summary>
        internal static string RestrictedLicenseMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(10151), resourceCulture);
            }
        }

        internal static string RestrictedLicenseTitle {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(10192), resourceCulture);
            }
        }

        internal static string SetValueErrorMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16282), resourceCulture);
            }
        }

        internal static string ShowColumnsText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16315), resourceCulture);
            }
        }

        /// <summary>
        /// Sort indicator images come in three forms per direction, each under its own key.
        /// </summary>
        internal static global::System.Drawing.Bitmap SortAscendingImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16346), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SortAscendingImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16383), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SortAscendingImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16426), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Menu images are distinct resources from the column indicator images above.
        /// </summary>
        internal static global::System.Drawing.Bitmap SortAscendingMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16469), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string SortAscendingMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16514), resourceCulture);
            }
        }

        /// <summary>
        /// Mirrors the ascending set: three forms plus a separate menu image and text.
        /// </summary>
        internal static global::System.Drawing.Bitmap SortDescendingImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16557), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SortDescendingImage125 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16596), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SortDescendingImage150 {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16641), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap SortDescendingMenuImage {
            get {
                object obj = ResourceManager.GetObject(StringTable.GetMessage(16686), resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Paired with SortDescendingMenuImage but fetched independently.
        /// </summary>
        internal static string SortDescendingMenuText {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(16733), resourceCulture);
            }
        }

        /// <summary>
        /// Like the other message and title pairs, read as two independent lookups.
        /// </summary>
        internal static string UnlicensedRuntimeMsg {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(10237), resourceCulture);
            }
        }

        /// <summary>
        /// Resolved through the same shared manager and culture as every other property.
        /// </summary>
        internal static string UnlicensedRuntimeTitle {
            get {
                return ResourceManager.GetString(StringTable.GetMessage(10278), resourceCulture);
            }
        }
    }
}
