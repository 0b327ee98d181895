/*
 * Shows a dialog that lets the user load .NET assemblies, browse them as a tree of modules,
 * namespaces, classes and member functions, and pick one node; the node's trigger text becomes
 * Selection. Each loaded file is wrapped in an AssemblyTypeResolver kept in myAssemblyResolver.
 * CreateRoot turns each resolver into a root ITypeNode stored in myRoot, keyed by file location.
 * The virtual tree pulls its rows lazily through VirtualTree_GetChildren and
 * VirtualTree_GetCellData. A text filter, held lowercased in the filter field unless Match case is
 * on, decides through the recursive DoesContain which nodes are listed, and rows that do not match
 * themselves are drawn in the weak-visible style. Every loading path (AssemblyString, the browse
 * dialog, the referenced-assembly walk and the chosen-references dialog) refills these collections
 * and then refreshes the rows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Engine;
using App;

namespace Pelreza.SpeedTrace.TraceAgent.UserInterfacePro
{
    /// <summary>
    /// reflexion for the Triggerwindow
    /// </summary>
    [Serializable]
    public partial class ReflectionTreeForm : System.Windows.Forms.Form
    {
		#region fields
		public MessageHandler InvokeTriggerMethodByReflection;
        /// <summary>
        /// Trigger text of the current node, written by virtualTree1_SelectionChanged and
        /// virtualTree1_DoubleClick and read through Selection.
        /// </summary>
        private string mySelection;
        private bool m_FromTrigger;
        private bool m_FromFilter;

        /// <summary>
        /// One resolver per loaded assembly file; CreateRoot reads this list to build myRoot, and
        /// unloading removes entries from both.
        /// </summary>
        private List<AssemblyTypeResolver> myAssemblyResolver = new List<AssemblyTypeResolver>();
        /// <summary>
        /// Root nodes keyed by AssemblyTypeResolver.Location. VirtualTree_GetChildren builds the
        /// top-level rows from these values whatever the tree's DataSource is set to.
        /// </summary>
        private Dictionary<string, ITypeNode> myRoot = new Dictionary<string, ITypeNode>();

        /// <summary>
        /// extra dll to load type reference
        /// </summary>
        private string m_AssemblyString = "";
        /// <summary>
        /// Paths of files already loaded in the current load operation, checked before each load so
        /// the same file is not wrapped twice.
        /// </summary>
        private ArrayList m_Modules = new ArrayList();
        public TypeNodeComparer myTypeNodeComparer = new TypeNodeComparer();
        private FilterableTree virtualTree1;
        private MainMenu mainMenu1;
        private MenuItem menuItemAssemly;
        private MenuItem menuItemLoadReferencedAssemblies;
        private MenuItem menuItemLoadAssemblyPlus;
        private MenuItem menuItemAsTrigger;
        private MenuItem menuItemProperties1;
        private System.Windows.Forms.ToolStrip toolStripFilterBar;
        private System.Windows.Forms.ToolStripTextBox toolStripFilter;
        /// <summary>
        /// Time of the last filter apply, used by OpenFilter_TextChanged and OnUpdateTimer to
        /// throttle refreshes to one per 250 ms.
        /// </summary>
        private DateTime myLastUpdate = DateTime.Now;
        private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingWeakVisible;
        private System.Windows.Forms.ToolStripButton filterApply;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private MenuItem menuItemLoadSelectedAssemblies;
        /// <summary>
        /// Current filter text as used for matching: trimmed, and lowercased unless Match case is
        /// checked. The empty string means no filter.
        /// </summary>
        private string filter = "";
        private System.ComponentModel.IContainer components;
        private Infralution.Controls.VirtualTree.CellEditor cellEditor1;
        private CheckBox checkBox1;
        private Infralution.Controls.VirtualTree.Column columnFunction;
        private TextBox textBoxSelectedFunction;
        private Label label1;
        private Button buttonOK;
        private Button buttonCancel;
        private System.Windows.Forms.ToolStrip toolStripAssemblyBar;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoadAssembly;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private CheckBox checkBoxMatchCase;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
        private System.Windows.Forms.ToolStripMenuItem expandAllChildrenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllChildrenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem unloadModuleToolStripMenuItem;
        private CheckBox checkBoxReleaseAssemblies;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonShowArguments;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonIncludePrivateAndProtectedMethods;
		#endregion fields
        private Infralution.Controls.VirtualTree.Column columnPrefix;
        private Panel panel1;
        /// <summary>
        /// Shared by every load method and by GetAssemby, which writes its message while the walk
        /// runs, so it must be created before GetAssemby is called.
        /// </summary>
        private static Infralution.Controls.ProgressForm progressPanel;
        private static Bitmap imageNamespace;
        private static Bitmap imageClass;
        private static Bitmap imageMethodPublic;
        private static Bitmap imageMethodPrivate;
        private static Bitmap imageFieldPublic;
        private static Bitmap imageFieldPrivate;

        #region .ctor static
        /// <summary>
        /// Loads the node icons once from the resources of the FilterableTree assembly. If any
        /// resource is missing, the exception is swallowed, so that icon and the ones after it stay
        /// null and those rows draw without an image.
        /// </summary>
        static ReflectionTreeForm()
        {
            try
            {
                Assembly myAssembly = typeof(FilterableTree).Assembly;
                imageNamespace = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_Namespace.png"));
                imageClass = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_ClassType.png"));
                imageMethodPublic = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_MethodPublic.png"));
                imageMethodPrivate = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_MethodPrivate.png"));
                imageFieldPublic = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_FieldPublic.png"));
                imageFieldPrivate = new Bitmap(myAssembly.GetManifestResourceStream("global::Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Tree.node_FieldPrivate.png"));
            }
            catch
            {
            }
        }
        #endregion

        public ReflectionTreeForm()
        {
            InitializeComponent();
            // The tree is created by InitializeComponent but placed inside panel1 here and docked
            // to fill it, so it resizes with the panel.
            panel1.Controls.Add(this.virtualTree1);
            virtualTree1.Dock = DockStyle.Fill;

            // wire up event handlers
            toolStripFilter.TextChanged += new EventHandler(OpenFilter_TextChanged);
            virtualTree1.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(VirtualTree_GetChildren);
            virtualTree1.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(VirtualTree_GetCellData);
            toolStripFilter.KeyDown += new KeyEventHandler(filterBoxKeyDown);
            // initialize the tree
            virtualTree1.ShowRootRow = false;
            this.Load += new EventHandler(FormReflex_VirtualTree_Intern_Load);
        }

        /// <summary>
        /// selection of the callback
        /// </summary>
        public string Selection
        {
            get
            {
                // Appending an empty string turns a null field into "", so callers get an empty
                // string, not null, before anything has been picked.
                mySelection += "";
                return mySelection;
            }
        }


        /// <summary>
        /// is the window loaded by the filter clicked
        /// </summary>
        public bool FromFilter
        {
            get
            {
                return m_FromFilter;
            }

            set
            {
                m_FromFilter = value;
            }
        }

        /// <summary>
        /// is the window loaded bien triggerwindow
        /// </summary>
        public bool FromTrigger
        {
            get
            {
                return m_FromTrigger;
            }

            set
            {
                m_FromTrigger = value;
            }
        }

        public string AssemblyString
        {
            get
            {
                return m_AssemblyString;
            }

            set
            {
                if (value != m_AssemblyString)
                {
                    // The working directory is switched to the assembly's folder only while it
                    // loads and is restored in the finally block, even when loading throws.
                    string current = Directory.GetCurrentDirectory();
                    Directory.SetCurrentDirectory(PathHelper.GetDirectoryName(value));

                    try
                    {
                        LoadAssemblyFile(value);
                    }
                    finally
                    {
                        Directory.SetCurrentDirectory(current);
                    }

                    // Reached only after a load that did not throw, so a failed load keeps the old
                    // value and a later set with the same path tries again.
                    m_AssemblyString = value;
                }
            }
        }

        private void LoadAssemblyFile(string fileName)
        {
            bool exists = false;

            foreach (var current in myAssemblyResolver)
            {
                // This compares against fileName, not against m_AssemblyString, because the
                // AssemblyString setter updates the field only after this method returns.
                if (current.Location == fileName)
                {
                    exists = true;
                    break;
                }
            }

            // Loading a new file replaces the whole current set instead of adding to it:
            // resolvers, roots and the module list are all emptied before the single new resolver
            // is added.
            if (exists == false)
            {
                myAssemblyResolver.Clear();
                myRoot.Clear();
                m_Modules.Clear();

                myAssemblyResolver.Add(new AssemblyTypeResolver(fileName));
                CreateRoot();
                virtualTree1.DataSource = myRoot;
                virtualTree1.UpdateRows();
            }
        }

        /// <summary>
        /// contains the filster word
        /// </summary>
        void OpenFilter_TextChanged(object sender, EventArgs e)
        {
            // The trimmed text goes to HighlightText unchanged, while the filter field gets the
            // lowercased copy used for matching.
            string filter = this.toolStripFilter.Text.Trim();
            virtualTree1.HighlightText = filter;

            this.filter = "";

            if (!this.checkBoxMatchCase.Checked)
            {
                this.filter += filter.ToLower() + "";
            }
            else
            {
                this.filter += filter + "";
            }

            // Throttling: if more than 250 ms have passed since the last apply, the filter is
            // applied at once. Otherwise a timer applies it later. For example, keystrokes at 0 ms
            // and 100 ms after an apply give one immediate apply for the first (if the previous
            // was older than 250 ms) and a timer for the second.
            if ((DateTime.Now - myLastUpdate).TotalMilliseconds > 250)
            {
                this.filter_Apply(null, null);
                myLastUpdate = DateTime.Now;
            }
            else
            {
                // Each fast keystroke starts its own timer. Each timer reads the filter field only
                // when it fires, so it applies the latest text.
                System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer();
                aTimer.Interval = 250;
                aTimer.Tick += new EventHandler(OnUpdateTimer);
                aTimer.Start();
            }
        }


        private void OnUpdateTimer(object sender, EventArgs e)
        {
            // The cursor is the wait cursor while filter_Apply runs. A tick during that time does
            // nothing and the timer stays running until a later tick finds the arrow cursor.
            if (this.Cursor == Cursors.Arrow)
            {
                this.filter_Apply(null, null);
                myLastUpdate = DateTime.Now;

                Timer aTimer = sender as Timer;
                if (aTimer != null)
                {
                    aTimer.Stop();
                }
            }
        }


        private void filterBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.filter_Apply(null, null);
            }
        }

        /// <summary>
        /// to look up image
        /// </summary>
        private void VirtualTree_GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
        {
            // The prefix column shows only an icon. Module nodes get the namespace image,
            // namespace nodes the class image, class nodes a method image and member functions a
            // field image, with the public or private variant chosen by IsPublic.
            if (e.Column == this.columnPrefix)
            {
                e.CellData.DrawPreviewBorder = false;
                e.CellData.ShowPreview = true;
                e.CellData.ShowText = false;
                ITypeNode node = e.Row.Item as ITypeNode;

                try
                {
                    if (node is ModuleNode)
                    {
                        e.CellData.Value = imageNamespace;
                    }
                    else if (node is NamespaceNode)
                    {
                        e.CellData.Value = imageClass;
                    }
                    else if (node is ClassNode)
                    {
                        if (node.IsPublic)
                        {
                            e.CellData.Value = imageMethodPublic;
                        }
                        else
                        {
                            e.CellData.Value = imageMethodPrivate;
                        }
                    }
                    else if (node is MemberFunctionNode)
                    {
                        if (node.IsPublic)
                        {
                            e.CellData.Value = imageFieldPublic;
                        }
                        else
                        {
                            e.CellData.Value = imageFieldPrivate;
                        }
                    }
                }
                catch
                {

                }


            }
            else if (e.Column == this.columnFunction)
            {
                ITypeNode typeNode = e.Row.Item as ITypeNode;

                if (typeNode == null)
                {
                    return;
                }

                string filterText = typeNode.FilterText;
                if (!this.checkBoxMatchCase.Checked)
                {
                    if (filter != null)
                    {
                        // Lowercasing here is a no-op for a filter already lowercased by
                        // OpenFilter_TextChanged. It lines the stored filter up with the
                        // lowercased FilterText when Match case is off.
                        filter = filter.ToLower();
                    }
                    filterText = filterText.ToLower();
                }

                // An empty filter is stored back as null, so no row is dimmed. This writes the
                // shared field that DoesContain also reads.
                if (filter != null && filter.Length == 0)
                {
                    filter = null;
                }

                if (filter != null)
                {
                    // A row that is listed but whose own text does not match the filter is there
                    // only because a descendant matched, so it gets the gray weak-visible style.
                    if (!PathHelper.CompareStrings(filter, filterText))
                    {
                        e.CellData.OddStyle = this.objectRowBindingWeakVisible.OddStyle;
                        e.CellData.EvenStyle = this.objectRowBindingWeakVisible.EvenStyle;
                    }
                }

                // Module nodes carry a full path in DisplayText, so only the file name is shown
                // for them.
                if (typeNode is ModuleNode)
                {
                    e.CellData.Value = Path.GetFileName(typeNode.DisplayText);
                }
                else
                {
                    e.CellData.Value = typeNode.DisplayText;
                }
            }
        }

        private void VirtualTree_GetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
        {
            // An empty path means the request is for the top-level rows, which come from myRoot
            // and are filtered by DoesContain.
            if (e.Row.Path.Count == 0)
            {
                ArrayList enumerable = new ArrayList();

                foreach (ITypeNode tmpTypeNode in myRoot.Values)
                {
                    if (this.DoesContain(filter, tmpTypeNode) == true)
                    {
                        enumerable.Add(tmpTypeNode);
                    }
                }

                // Only the direct children of the tree's root row are sorted with
                // myTypeNodeComparer. Deeper children keep the order of the node's Children list.
                if (e.Row.ParentRow == this.virtualTree1.RootRow)
                {
                    enumerable.Sort(myTypeNodeComparer);
                }

                e.Children = enumerable;
            }
            else
            {
                ArrayList al = new ArrayList();
                // Item must be a ITypeNode here; any other row item makes typeNode null and
                // throws on Children.
                ITypeNode typeNode = e.Row.Item as ITypeNode;

                for (int i = 0; i < typeNode.Children.Count; i++)
                {
                    ITypeNode child = typeNode.Children[i] as ITypeNode;

                    if (this.DoesContain(filter, child) == true)
                    {
                        al.Add(child);
                    }
                }

                e.Children = al;
            }
        }

        /// <summary>
        /// set as filter linking text
        /// </summary>
        private bool DoesContain(string filter, ITypeNode child)
        {
            string filterText = child.FilterText;

            if (!this.checkBoxMatchCase.Checked)
            {
                filterText = filterText.ToLower();
            }

            // A node is kept when its own text matches and it is public, or it is non-public and
            // the include-private button is checked.
            if (PathHelper.CompareStrings(filter, filterText) == true)
            {
                if (child.IsPublic == true)
                {
                    return true;
                }
                else
                {
                    if (this.toolStripButtonIncludePrivateAndProtectedMethods.Checked == true)
                    {
                        return true;
                    }
                }
            }

            // Otherwise the node is still kept if any descendant passes, so the path down to a
            // match stays visible. For example, with filter "foo" a class "Bar" is listed when it
            // holds a public method "Foo", even though "Bar" itself does not match.
            foreach (ITypeNode nextType in child.Children)
            {
                if (DoesContain(filter, nextType) == true)
                {
                    return true;
                }
            }
            return false;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReflectionTreeForm));
            this.menuItemAsTrigger = new System.Windows.Forms.MenuItem();
            this.menuItemProperties1 = new System.Windows.Forms.MenuItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItemAssemly = new System.Windows.Forms.MenuItem();
            this.menuItemLoadAssemblyPlus = new System.Windows.Forms.MenuItem();
            this.menuItemLoadReferencedAssemblies = new System.Windows.Forms.MenuItem();
            this.menuItemLoadSelectedAssemblies = new System.Windows.Forms.MenuItem();
            this.toolStripFilterBar = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripFilter = new System.Windows.Forms.ToolStripTextBox();
            this.filterApply = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonIncludePrivateAndProtectedMethods = new System.Windows.Forms.ToolStripButton();
            this.virtualTree1 = new FilterableTree();
            this.columnPrefix = new Infralution.Controls.VirtualTree.Column();
            this.columnFunction = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandAllChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.unloadModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellEditor1 = new Infralution.Controls.VirtualTree.CellEditor();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.objectRowBindingWeakVisible = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.textBoxSelectedFunction = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolStripAssemblyBar = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLoadAssembly = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowArguments = new System.Windows.Forms.ToolStripButton();
            this.checkBoxMatchCase = new System.Windows.Forms.CheckBox();
            this.checkBoxReleaseAssemblies = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStripFilterBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
            this.contextMenuStripTree.SuspendLayout();
            this.toolStripAssemblyBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuItemAsTrigger
            // 
            this.menuItemAsTrigger.Index = -1;
            this.menuItemAsTrigger.Text = "";
            // 
            // menuItemProperties1
            // 
            this.menuItemProperties1.Index = -1;
            this.menuItemProperties1.Text = "";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(
                        new System.Windows.Forms.MenuItem[] {
            this.menuItemAssemly});
            // 
            // menuItemAssemly
            // 
            this.menuItemAssemly.Index = 0;
            this.menuItemAssemly.MenuItems.AddRange(
                        new System.Windows.Forms.MenuItem[] {
            this.menuItemLoadAssemblyPlus,
            this.menuItemLoadReferencedAssemblies,
            this.menuItemLoadSelectedAssemblies});
            this.menuItemAssemly.Text = "&Assemblies";
            // 
            // menuItemLoadAssemblyPlus
            // 
            this.menuItemLoadAssemblyPlus.Index = 0;
            this.menuItemLoadAssemblyPlus.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuItemLoadAssemblyPlus.Text = "&Browse for Assembly...";
            this.menuItemLoadAssemblyPlus.Click += new System.EventHandler(this.menuItemLoadAssemly_Click);
            // 
            // menuItemLoadReferencedAssemblies
            // 
            this.menuItemLoadReferencedAssemblies.Index = 1;
            this.menuItemLoadReferencedAssemblies.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            this.menuItemLoadReferencedAssemblies.Text = "Load &all referenced Assemblies in Directory";
            this.menuItemLoadReferencedAssemblies.Click += new System.EventHandler(this.menuItemLoadReferencedAssemblies_Click);
            // 
            // menuItemLoadSelectedAssemblies
            // 
            this.menuItemLoadSelectedAssemblies.Index = 2;
            this.menuItemLoadSelectedAssemblies.Text = "&Load selected Assemblies";
            this.menuItemLoadSelectedAssemblies.Click += new System.EventHandler(this.menuItemLoadSelectedAsssemblies_Click);
            // 
            // toolStripFilterBar
            // 
            this.toolStripFilterBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripFilter,
            this.filterApply,
            this.toolStripSeparator3,
            this.toolStripButtonIncludePrivateAndProtectedMethods});
            this.toolStripFilterBar.Location = new System.Drawing.Point(0, 25);
            this.toolStripFilterBar.Name = "toolStripFilterBar";
            this.toolStripFilterBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripFilterBar.Size = new System.Drawing.Size(722, 25);
            this.toolStripFilterBar.TabIndex = 1;
            this.toolStripFilterBar.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel1.Text = "Filter:";
            // 
            // toolStripFilter
            // 
            this.toolStripFilter.Name = "toolStripFilter";
            this.toolStripFilter.Size = new System.Drawing.Size(400, 25);
            this.toolStripFilter.ToolTipText = "Set filter to limit the displayed items";
            this.toolStripFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripFilter_KeyDown);
            // 
            // filterApply
            // 
            this.filterApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterApply.Image = ((System.Drawing.Image)(resources.GetObject("filterApply.Image")));
            this.filterApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterApply.Name = "filterApply";
            this.filterApply.Size = new System.Drawing.Size(23, 22);
            this.filterApply.Text = "Apply now";
            this.filterApply.Click += new System.EventHandler(this.filter_Apply);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonIncludePrivateAndProtectedMethods
            // 
            this.toolStripButtonIncludePrivateAndProtectedMethods.Checked = true;
            this.toolStripButtonIncludePrivateAndProtectedMethods.CheckOnClick = true;
            this.toolStripButtonIncludePrivateAndProtectedMethods.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonIncludePrivateAndProtectedMethods.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonIncludePrivateAndProtectedMethods.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonIncludePrivateAndProtectedMethods.Image")));
            this.toolStripButtonIncludePrivateAndProtectedMethods.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonIncludePrivateAndProtectedMethods.Name = "toolStripButtonIncludePrivateAndProtectedMethods";
            this.toolStripButtonIncludePrivateAndProtectedMethods.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonIncludePrivateAndProtectedMethods.Text = "Include Private and Protected Methods";
            this.toolStripButtonIncludePrivateAndProtectedMethods.Click += new System.EventHandler(this.toolStripButtonIncludePrivateAndProtectedMethods_Click);
            // 
            // virtualTree1
            // 
            this.virtualTree1.AllowAutoScrollMainColumn = false;
            this.virtualTree1.AllowMultiSelect = false;
            this.virtualTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.virtualTree1.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTree1.Columns.Add(this.columnPrefix);
            this.virtualTree1.Columns.Add(this.columnFunction);
            this.virtualTree1.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTree1.ContextMenuStrip = this.contextMenuStripTree;
            this.virtualTree1.Editors.Add(this.cellEditor1);
            this.virtualTree1.EnableIndentIndication = true;
            this.virtualTree1.HighlightText = null;
            this.virtualTree1.Location = new System.Drawing.Point(0, 74);
            this.virtualTree1.MainColumn = this.columnFunction;
            this.virtualTree1.MinimumDragDistance = 0;
            this.virtualTree1.Name = "virtualTree1";
            this.virtualTree1.PrefixColumn = this.columnPrefix;
            this.virtualTree1.RowBindings.Add(this.objectRowBindingWeakVisible);
            this.virtualTree1.RowEvenStyleBackup = null;
            this.virtualTree1.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.virtualTree1.RowOddStyleBackup = null;
            this.virtualTree1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.virtualTree1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.virtualTree1.ShowRootRowAll = false;
            this.virtualTree1.Size = new System.Drawing.Size(275, 47);
            this.virtualTree1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.DefaultLite;
            this.virtualTree1.TabIndex = 0;
            this.virtualTree1.UseHierachicSelection = false;
            this.virtualTree1.SelectionChanged += new System.EventHandler(this.virtualTree1_SelectionChanged);
            this.virtualTree1.CellDoubleClick += new System.EventHandler(this.virtualTree1_CellDoubleClick);
            this.virtualTree1.DoubleClick += new System.EventHandler(this.virtualTree1_DoubleClick);
            // 
            // columnPrefix
            // 
            this.columnPrefix.Caption = null;
            this.columnPrefix.MinWidth = 18;
            this.columnPrefix.Name = "columnPrefix";
            this.columnPrefix.Width = 18;
            // 
            // columnFunction
            // 
            this.columnFunction.Caption = "Function";
            this.columnFunction.Name = "columnFunction";
            this.columnFunction.Sortable = false;
            this.columnFunction.Width = 600;
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllChildrenToolStripMenuItem,
            this.collapseAllChildrenToolStripMenuItem,
            this.toolStripMenuItem1,
            this.unloadModuleToolStripMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Size = new System.Drawing.Size(183, 76);
            this.contextMenuStripTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTree_Opening);
            // 
            // expandAllChildrenToolStripMenuItem
            // 
            this.expandAllChildrenToolStripMenuItem.Name = "expandAllChildrenToolStripMenuItem";
            this.expandAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.expandAllChildrenToolStripMenuItem.Text = "Expand all children";
            this.expandAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.expandAllChildrenToolStripMenuItem_Click);
            // 
            // collapseAllChildrenToolStripMenuItem
            // 
            this.collapseAllChildrenToolStripMenuItem.Name = "collapseAllChildrenToolStripMenuItem";
            this.collapseAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.collapseAllChildrenToolStripMenuItem.Text = "Collapse all children";
            this.collapseAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.collapseAllChildrenToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(179, 6);
            // 
            // unloadModuleToolStripMenuItem
            // 
            this.unloadModuleToolStripMenuItem.Name = "unloadModuleToolStripMenuItem";
            this.unloadModuleToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.unloadModuleToolStripMenuItem.Text = "Unload module";
            this.unloadModuleToolStripMenuItem.Click += new System.EventHandler(this.unloadModuleToolStripMenuItem_Click);
            // 
            // cellEditor1
            // 
            this.cellEditor1.Control = this.checkBox1;
            this.cellEditor1.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
            this.cellEditor1.UseCellHeight = false;
            this.cellEditor1.UseCellWidth = false;
            this.cellEditor1.UsesLeftRightKeys = false;
            this.cellEditor1.UsesUpDownKeys = false;
            // 
            // checkBox1
            // 
            this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(13, 13);
            this.checkBox1.TabIndex = 0;
            // 
            // objectRowBindingWeakVisible
            // 
            this.objectRowBindingWeakVisible.Name = "objectRowBindingWeakVisible";
            this.objectRowBindingWeakVisible.Style.ForeColor = System.Drawing.Color.Gray;
            // 
            // textBoxSelectedFunction
            // 
            this.textBoxSelectedFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelectedFunction.Location = new System.Drawing.Point(72, 409);
            this.textBoxSelectedFunction.Name = "textBoxSelectedFunction";
            this.textBoxSelectedFunction.ReadOnly = true;
            this.textBoxSelectedFunction.Size = new System.Drawing.Size(638, 20);
            this.textBoxSelectedFunction.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 412);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Filter Text";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(517, 445);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 19;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(635, 445);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 20;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // toolStripAssemblyBar
            // 
            this.toolStripAssemblyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoadAssembly,
            this.toolStripButton2,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButtonShowArguments});
            this.toolStripAssemblyBar.Location = new System.Drawing.Point(0, 0);
            this.toolStripAssemblyBar.Name = "toolStripAssemblyBar";
            this.toolStripAssemblyBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripAssemblyBar.Size = new System.Drawing.Size(722, 25);
            this.toolStripAssemblyBar.TabIndex = 21;
            this.toolStripAssemblyBar.Text = "toolStrip2";
            // 
            // toolStripButtonLoadAssembly
            // 
            this.toolStripButtonLoadAssembly.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadAssembly.Image")));
            this.toolStripButtonLoadAssembly.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLoadAssembly.Name = "toolStripButtonLoadAssembly";
            this.toolStripButtonLoadAssembly.Size = new System.Drawing.Size(107, 22);
            this.toolStripButtonLoadAssembly.Text = "Browse for assembly";
            this.toolStripButtonLoadAssembly.Click += new System.EventHandler(this.menuItemLoadAssemly_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(126, 22);
            this.toolStripButton2.Text = "Load all referenced...";
            this.toolStripButton2.Click += new System.EventHandler(this.menuItemLoadReferencedAssemblies_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(156, 22);
            this.toolStripButton1.Text = "Load selected Assemblies";
            this.toolStripButton1.Click += new System.EventHandler(this.menuItemLoadSelectedAsssemblies_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowArguments
            // 
            this.toolStripButtonShowArguments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowArguments.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowArguments.Image")));
            this.toolStripButtonShowArguments.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowArguments.Name = "toolStripButtonShowArguments";
            this.toolStripButtonShowArguments.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonShowArguments.Text = "Show arguments";
            this.toolStripButtonShowArguments.Click += new System.EventHandler(this.toolStripButtonShowArguments_Click);
            // 
            // checkBoxMatchCase
            // 
            this.checkBoxMatchCase.AutoSize = true;
            this.checkBoxMatchCase.Location = new System.Drawing.Point(9, 53);
            this.checkBoxMatchCase.Name = "checkBoxMatchCase";
            this.checkBoxMatchCase.Size = new System.Drawing.Size(94, 17);
            this.checkBoxMatchCase.TabIndex = 22;
            this.checkBoxMatchCase.Text = "Match case";
            this.checkBoxMatchCase.UseVisualStyleBackColor = true;
            // 
            // checkBoxReleaseAssemblies
            // 
            this.checkBoxReleaseAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxReleaseAssemblies.AutoSize = true;
            this.checkBoxReleaseAssemblies.Location = new System.Drawing.Point(317, 449);
            this.checkBoxReleaseAssemblies.Name = "checkBoxReleaseAssemblies";
            this.checkBoxReleaseAssemblies.Size = new System.Drawing.Size(166, 17);
            this.checkBoxReleaseAssemblies.TabIndex = 23;
            this.checkBoxReleaseAssemblies.Text = "&Release all assemblies";
            this.checkBoxReleaseAssemblies.UseVisualStyleBackColor = true;
            this.checkBoxReleaseAssemblies.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(9, 76);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(701, 317);
            this.panel1.TabIndex = 25;
            // 
            // ReflectionTreeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(722, 480);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBoxMatchCase);
            this.Controls.Add(this.checkBoxReleaseAssemblies);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxSelectedFunction);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStripFilterBar);
            this.Controls.Add(this.toolStripAssemblyBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReflectionTreeForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SpeedTrace.NET Trigger Assistant";
            this.Load += new System.EventHandler(this.FormReflex_VirtualTree_Intern_Load);
            this.toolStripFilterBar.ResumeLayout(false);
            this.toolStripFilterBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
            this.contextMenuStripTree.ResumeLayout(false);
            this.toolStripAssemblyBar.ResumeLayout(false);
            this.toolStripAssemblyBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void FormReflex_VirtualTree_Intern_Load(object sender, EventArgs e)
        {
            // Adds the Function column to the tree's highlight columns, so HighlightText is marked
            // in that column.
            virtualTree1.HighlightColumns.Add(columnFunction.ToString());
        }

        /// <summary>
        /// Adds or replaces one myRoot entry per resolver and never removes entries. Callers that
        /// want a fresh tree clear myRoot first, as LoadAssemblyFile and menuItemLoadAssemly_Click
        /// do.
        /// </summary>
        private void CreateRoot()
        {
            foreach (AssemblyTypeResolver att in myAssemblyResolver)
            {
                // The cast assumes the resolver's root is a ITypeNode; the root is keyed by
                // resolver Name, which unloadModuleToolStripMenuItem_Click later compares against
                // an assembly node's FilterDisplayText.
                myRoot[att.Location] = (ITypeNode)att.GetInfoTree(null);
            }
        }

        /// <summary>
        /// Replaces the loaded set with the single given file. m_AssemblyString is written
        /// directly, bypassing the AssemblyString setter and its working-directory switch.
        /// </summary>
        private void LoadModule(string fileName)
        {
            try
            {
                m_Modules.Clear();
                myAssemblyResolver.Clear();
                if (m_Modules.Contains(fileName))
                {
                    return;
                }
                else
                {
					// Set before the resolver is built, so the failure message below names the
					// file that could not be loaded.
					m_AssemblyString = fileName;
                }

                AssemblyTypeResolver tempRoot = new AssemblyTypeResolver(fileName);

                m_Modules.Add(fileName);
                myAssemblyResolver.Add(tempRoot);

                this.CreateRoot();
                // Here the DataSource is the resolver list, while the top-level rows are still
                // produced from myRoot by VirtualTree_GetChildren.
                virtualTree1.DataSource = myAssemblyResolver;
                virtualTree1.UpdateRows();
                virtualTree1.RootRow.CollapseChildren(true);
            }
            catch (System.Exception)
            {
                // Any exception from building the resolver is reported as missing prerequisites.
                // The tree keeps whatever rows it had, though the resolver and module lists have
                // already been emptied.
                DiagnosticLog.Show(
                    "The Module " + this.m_AssemblyString.ToString() +
                    " could not be loaded, because of missing prerequisites.", 
                    "Information");
                return;
            }

            virtualTree1.RootRow.CollapseChildren(true);
        }

        private void virtualTree1_CellDoubleClick(object sender, System.EventArgs e)
        {
        }

        private void virtualTree1_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                ITypeNode typeNode = virtualTree1.SelectedItem as ITypeNode;

                // The selected item is checked for null before typeNode is used; an item that is
                // not a ITypeNode still leaves typeNode null and lands in the catch.
                if (virtualTree1.SelectedItem == null)
                {
                    return;
                }

                string newSelection = NameFormatter.CleanUndefinedIdChars(typeNode.TriggerText);

                // With Show arguments off, the short trigger text is used. Unlike
                // virtualTree1_SelectionChanged, no " (method invocation)" suffix is added here.
                if (this.toolStripButtonShowArguments.Checked == false)
                {
                    newSelection = NameFormatter.CleanUndefinedIdChars(typeNode.ShortTriggerText);
                }

                this.mySelection = newSelection;

                // The dialog result is set and the form hidden, not closed, so its loaded
                // assemblies stay for the next time it is shown.
                this.DialogResult = DialogResult.OK;
                this.Hide();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Loads the assembly named by m_AssemblyString together with its references, found
        /// recursively through GetAssemby, and rebuilds the tree. If m_AssemblyString does not name
        /// a loadable file, LoadFrom throws and the outer catch handles it.
        /// </summary>
        private void menuItemLoadReferencedAssemblies_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Modules.Clear();  //clear this incase they choose something else to load in within the same session!
                Assembly av = Assembly.LoadFrom(this.m_AssemblyString);
                this.Cursor = Cursors.WaitCursor;

                AssemblyName[] an = av.GetReferencedAssemblies();

                progressPanel = new Infralution.Controls.ProgressForm();
                progressPanel.Minimum = 0;
                // One step per direct reference plus three for the final update phases. For
                // example, 5 direct references give Maximum 8. References reached deeper inside
                // GetAssemby do not advance Value.
                progressPanel.Maximum = 3 + an.GetLength(0);
                progressPanel.Value = 0;
                progressPanel.Step = 1;
                progressPanel.Message = "Loading Assemblies...";
                progressPanel.Show();
                progressPanel.BringToFront();

                
                //try loading in the main file
                if (!m_Modules.Contains(av.Location))
                {
                    myAssemblyResolver.Clear();  //clear this incase they choose something else to load in!

                    string temp = Path.GetFileName(av.Location);
                    progressPanel.Message = "Loading assembly: " + temp;
                    m_Modules.Add(av.Location);
                    myAssemblyResolver.Add(new AssemblyTypeResolver(av.Location));

                    // Each direct reference is resolved by full name. A reference that fails to
                    // load is reported and skipped without ending the loop.
                    foreach (AssemblyName assemblyName in av.GetReferencedAssemblies())
                    {
                        try
                        {
                            progressPanel.Value++;
                            temp = Path.GetFileName(assemblyName.Name);
                            progressPanel.Message = "Loading assembly: " + temp; 
                            progressPanel.Update();
                            Assembly z = Assembly.Load(assemblyName.FullName);
                            if (!m_Modules.Contains(z.Location))
                            {
                                // Cancel is checked only before a new file is walked, and stops
                                // further loading. Files already added stay, but the tree is not
                                // rebuilt, because the finishing block below is skipped.
                                if (progressPanel.Cancelled)
                                {
                                    //break out and just load what we have already
                                    break;
                                }

                                GetAssemby(z, ref m_Modules);
                            }
                        }
                        catch (Exception exp)
                        {
                            MainForm.ReportError(exp);
                        }
                    }
                }

                if (!progressPanel.Cancelled)
                {
                    //finish it off here:
                    CreateRoot();

                    try
                    {
                        progressPanel.Message = "Updating...";
                        progressPanel.Value++;
                        progressPanel.Update();

                        //force the tree to erase itself!
                        virtualTree1.UpdateRows();

                        progressPanel.Message = "Updating display...";
                        progressPanel.Value++;
                        progressPanel.Update();

                        virtualTree1.DataSource = myAssemblyResolver;
                        progressPanel.Message = "Done...";
                        progressPanel.Value++;

                        progressPanel.Update();
                    
                        //collapse all children when you are done:
                        virtualTree1.RootRow.CollapseChildren(true);
                        progressPanel.Update();
                    }
                    catch (Exception)
                    {
                    }
                }
                progressPanel.Close();
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception)
            {
                
                // The progress window is closed here only if it still exists and is not already
                // being disposed, so a failure after Close does not close it twice.
                if (progressPanel != null && !progressPanel.IsDisposed)
                {
                    if (!progressPanel.Disposing)
                    {
                        progressPanel.Close();
                    }
                }
            }
        }


        /// <param name="alreadyLoadedFiles">all module files already found</param>
        private void GetAssemby(Assembly av, ref ArrayList alreadyLoadedFiles)
        {
            // Files are marked as loaded before their references are walked, so cycles end. For
            // example, if A references B and B references A, the walk adds A, then B, and then
            // stops at A because it is already in the list.
            if (alreadyLoadedFiles.Contains(av.Location))
            {
                return;
            }

            string temp = Path.GetFileName(av.Location);
            progressPanel.Message = "Loading assembly: " + temp;
            progressPanel.Update();
            alreadyLoadedFiles.Add(av.Location);
            myAssemblyResolver.Add(new AssemblyTypeResolver(av.Location));

            foreach (AssemblyName assemblyName in av.GetReferencedAssemblies())
            {
                temp = Path.GetFileName(assemblyName.Name);
                progressPanel.Message = "Loading assembly: " + temp;
                progressPanel.Update();
                Assembly z = null;

                try
                {
                    // Resolved by full name, as the direct references are. The failure is logged
                    // and the reference skipped, so one bad reference doesn't end the walk.
                    z = Assembly.Load(assemblyName.FullName);
                }
                catch (BadImageFormatException exp)
                {
                    /* It is no valid assembly */
                    DiagnosticLog.Show("The assembly '" + assemblyName.FullName + "' could not be loaded. The referenced assembly might be a non .NET assembly.",
                        "Information");
                    MainForm.ReportError(exp);
                    continue;
                }
                catch (Exception exp)
                {
                    MainForm.ReportError(exp);
                    continue;
                }

                if (!alreadyLoadedFiles.Contains(z.Location))
                {

                    // Cancel breaks only this level's loop. Callers check Cancelled again in their
                    // own loops.
                    if (progressPanel.Cancelled)
                    {
                        //break out and just load what we have already
                        break;
                    }
                    GetAssemby(z, ref alreadyLoadedFiles);
                }
            }
        }

        /// <summary>
        /// Browse: all collections are emptied before the file dialog opens, so even cancelling the
        /// dialog leaves nothing loaded.
        /// </summary>
        private void menuItemLoadAssemly_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Modules.Clear();
                myAssemblyResolver.Clear();
                myRoot.Clear();

                OpenFileDialog mm = new OpenFileDialog();
                mm.RestoreDirectory = true;
                mm.Filter = "Assemblies (*.exe, *.dll)|*.exe; *.dll|All files (*.*)|*.*";
                mm.FileName = "";
                mm.CheckFileExists = true;
                mm.CheckPathExists = true;
                if (mm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // LoadModule catches its own exceptions, so CreateRoot below still runs after a
                // failed load.
                LoadModule(mm.FileName);
                
                CreateRoot();
                virtualTree1.RootRow.CollapseChildren(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A null sender means the call came from typing, Enter or the private-methods toggle. In
        /// that case every row is expanded after the refresh so matches deep in the tree show. The
        /// Apply button passes itself as sender and only refreshes.
        /// </summary>
        private void filter_Apply(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.virtualTree1.UpdateRows();

                if (sender == null)
                {
                    virtualTree1.RootRow.ExpandChildren(true);
                }
                this.Cursor = Cursors.Arrow;
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        private void menuItemLoadSelectedAsssemblies_Click(object sender, System.EventArgs e)
        {
            this.LoadSelectedAssemblies();
        }

        /// <summary>
        /// Adds references of the selected module, chosen by the user, to the current set without
        /// clearing it. A module node's DisplayText is used as the file path for LoadFrom.
        /// </summary>
        private void LoadSelectedAssemblies()
        {
            ModuleNode de = this.virtualTree1.SelectedItem as ModuleNode;

            if (de == null)
            {
                MessageBox.Show(this, "No Assembly seleceted. Please select a Assembly in the Assemblytree");

                return;
            }

            try
            {
                Assembly av = Assembly.LoadFrom(((ITypeNode)de).DisplayText);
                AssemblyDependencyDialog chooseAssembliesForm = new AssemblyDependencyDialog();

                foreach (AssemblyName assemblyName in av.GetReferencedAssemblies())
                {
                    chooseAssembliesForm.AddAssemblyName(assemblyName.Name);
                }

                if (chooseAssembliesForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                progressPanel = new Infralution.Controls.ProgressForm();
                progressPanel.Minimum = 0;
                // Three extra steps again cover the update phases after one step per checked
                // assembly.
                progressPanel.Maximum = 3 + chooseAssembliesForm.checkedListAssemblies.CheckedItems.Count;
                progressPanel.Value = 0;
                progressPanel.Step = 1;
                progressPanel.Message = "Loading Assemblies...";
                progressPanel.Show();
                progressPanel.BringToFront();

                string temp = Path.GetFileName(av.Location);
                progressPanel.Message = "Loading assembly: " + temp;
                //try loading in the main file
                foreach (object selectedAssemblyName in chooseAssembliesForm.checkedListAssemblies.CheckedItems)
                {
                    AssemblyName assemblyName = null;
                    // The chosen names came from this same reference list, so each should be
                    // found. If one isn't, the exception stops the loop and the outer catch
                    // closes the progress window and reports it.
                    foreach (AssemblyName curAssemblyName in av.GetReferencedAssemblies())
                    {
                        if (curAssemblyName.Name == selectedAssemblyName.ToString())
                        {
                            assemblyName = curAssemblyName;
                            break;
                        }
                    }

                    if (assemblyName == null)
                    {
                        throw new Exception("Unknown Assembly name.");
                    }

                    progressPanel.Value++;
                    temp = Path.GetFileName(assemblyName.Name);
                    progressPanel.Message = "Loading assembly: " + temp;
                    progressPanel.Update();
                    Assembly z = Assembly.Load(assemblyName.FullName);
                    // A reference whose file is already in m_Modules is skipped, so it gets no
                    // second resolver.
                    if (!m_Modules.Contains(z.Location))
                    {
                        if (progressPanel.Cancelled)
                        {
                            //break out and just load what we have already
                            break;
                        }
                        m_Modules.Add(z.Location);
                        this.myAssemblyResolver.Add(new AssemblyTypeResolver(z.Location));
                    }
                }

                if (!progressPanel.Cancelled)
                {
                    progressPanel.Message = "Updating...";
                    progressPanel.Value++;
                    progressPanel.Update();

                    this.CreateRoot();

                    //force the tree to erase itself!
                    virtualTree1.UpdateRows();
                    progressPanel.Message = "Updating display...";
                    progressPanel.Value++;
                    progressPanel.Update();

                    virtualTree1.DataSource = myAssemblyResolver;
                    progressPanel.Message = "Done...";
                    progressPanel.Value++;
                    progressPanel.Update();

                    //collapse all children when you are done:
                    virtualTree1.RootRow.CollapseChildren(true);
                    progressPanel.Message = "Finishing...";
                    progressPanel.Update();
                }
                progressPanel.Close();
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception exp)
            {
                if (progressPanel != null && !progressPanel.IsDisposed && !progressPanel.Disposing)
                    progressPanel.Close();
                MainForm.ReportError(exp);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Builds the text shown under the tree for the selected node and stores it as the
        /// selection. With Show arguments on, the full trigger text is used.
        /// </summary>
        private void virtualTree1_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                ITypeNode typeNode = virtualTree1.SelectedItem as ITypeNode;
                this.mySelection = typeNode.TriggerText;

                // With Show arguments off, the short text is used, and member functions get "
                // (method invocation)" appended to it.
                if (this.toolStripButtonShowArguments.Checked == false)
                {
                    this.mySelection = typeNode.ShortTriggerText;

                    if (typeNode is MemberFunctionNode)
                    {
                        this.mySelection += " (method invocation)";
                    }
                }

                // A selection that is a single space is replaced by "global::System.Object" before
                // cleaning.
                if (this.mySelection == " ")
                {
                    this.mySelection = "global::System.Object";
                }

                this.mySelection = NameFormatter.CleanUndefinedIdChars(this.mySelection);
                textBoxSelectedFunction.Text = mySelection + "";

                buttonOK.Enabled = typeNode != null;
            }
            catch (Exception)
            {
            }
        }

        private void expandAllChildrenToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each selected row has all of its descendants expanded and is itself opened.
                foreach (Infralution.Controls.VirtualTree.Row selectedRow in this.virtualTree1.SelectedRows)
                {
                    selectedRow.ExpandChildren(true);
                    selectedRow.Expanded = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void collapseAllChildrenToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                foreach (Infralution.Controls.VirtualTree.Row selectedRow in this.virtualTree1.SelectedRows)
                {
                    selectedRow.CollapseChildren(true);
                    selectedRow.Expanded = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When the release box is unchecked, the form is only hidden and keeps its resolvers. When
        /// it is checked, the resolver and module lists are emptied before the form closes.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            if (this.checkBoxReleaseAssemblies.Checked == false)
            {
                this.Hide();
                return;
            }

            this.m_Modules.Clear();
            this.myAssemblyResolver.Clear();
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;

            if (this.checkBoxReleaseAssemblies.Checked == false)
            {
                this.Hide();
                return;
            }

            this.m_Modules.Clear();
            this.myAssemblyResolver.Clear();
            this.Close();
        }


        /// <summary>
        /// Lets the owner empty the resolver and module lists and close the form after a run that
        /// ended with the form only hidden.
        /// </summary>
        public void ReleaseAssemblies()
        {
            this.m_Modules.Clear();
            this.myAssemblyResolver.Clear();
            this.Close();
        }


        /// <summary>
        /// Removes every resolver whose Location equals a selected module node's FilterDisplayText,
        /// together with its myRoot entry, then rebinds the tree to myRoot.
        /// </summary>
        private void unloadModuleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ArrayList typeNodesToUnload = new ArrayList();

            foreach (object selectedRowItem in this.virtualTree1.SelectedItems)
            {
                ModuleNode typeNode = selectedRowItem as ModuleNode;

                if (typeNode != null)
                {
                    foreach (AssemblyTypeResolver atr in this.myAssemblyResolver)
                    {
                        if (atr.Location == typeNode.FilterDisplayText)
                        {
                            typeNodesToUnload.Add(atr);
                        }
                    }
                }
            }

            // Removal happens in a second pass because removing from myAssemblyResolver while the
            // loop above enumerates it would throw InvalidOperationException.
            for (int i = 0; i < typeNodesToUnload.Count; i++)
            {
                AssemblyTypeResolver tempRoot = typeNodesToUnload[i] as AssemblyTypeResolver;

                this.myRoot.Remove(tempRoot.Location);
                this.myAssemblyResolver.Remove(tempRoot);
            }

            this.virtualTree1.DataSource = this.myRoot;
            this.virtualTree1.UpdateRows();
        }

        /// <summary>
        /// Unload is enabled only when at least one selected item is a module node.
        /// </summary>
        private void contextMenuStripTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.unloadModuleToolStripMenuItem.Enabled = false;

            foreach (object selectedItem in this.virtualTree1.SelectedItems)
            {
                if (selectedItem is ModuleNode)
                {
                    unloadModuleToolStripMenuItem.Enabled = true;
                    break;
                }
            }
        }

        private void toolStripButtonShowArguments_Click(object sender, System.EventArgs e)
        {
            // This button is not set to check on click, so the state is flipped here, and the
            // selection text is rebuilt at once in the new form.
            this.toolStripButtonShowArguments.Checked = !this.toolStripButtonShowArguments.Checked;
            this.virtualTree1_SelectionChanged(sender, e);
        }

        private void toolStripButtonIncludePrivateAndProtectedMethods_Click(object sender, System.EventArgs e)
        {
            // The button checks itself on click before Click is raised, so DoesContain already
            // sees the new state when the filter is applied again.
            this.filter_Apply(null, null);
        }

		/// <summary>
		/// Enter in the filter box applies the filter at once, without waiting for the 250 ms
		/// throttle.
		/// </summary>
		private void toolStripFilter_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.filter_Apply(null, null);
			}
		}
    }
}
