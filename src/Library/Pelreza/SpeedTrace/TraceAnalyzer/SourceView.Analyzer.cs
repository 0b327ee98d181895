using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Search;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The source view's members of the analysis view and search contracts its file leaves out (written from the
    /// contracts and the view's own state): clean-up, units, settings and search-all.
    /// </summary>
    public partial class SourceView
    {
        /// <summary>Forgets the shown method and file; with <paramref name="all"/> the text goes too.</summary>
        public void CleanUp(bool all)
        {
            currentMethodSource = null;
            lastMethodSourceContext = null;
            lastMFI = null;
            if (all)
            {
                currentFileName = null;
                workarea.Source = null;
                workarea.Text = "";
            }
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>The source view shows no times.</summary>
        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        /// <summary>The view keeps no settings of its own.</summary>
        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        /// <summary>The source view has no grid columns.</summary>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        /// <summary>Marks the first occurrence (a text has no "all" marking).</summary>
        public bool MarkAll(SearchEventArgs e)
        {
            return MarkFirst(e);
        }

        public bool FindAll(SearchEventArgs e)
        {
            return MarkFirst(e);
        }
    }

    /// <summary>What the source view last showed: the method's source lines, the function and the IL offset.</summary>
    public class MethodSourceContext
    {
        public MethodSourceContext(MethodSource methodSource, FunctionInfo functionInfo, long ilOffset)
        {
            MethodSource = methodSource;
            FunctionInfo = functionInfo;
            IlOffset = (uint)ilOffset;
        }

        public MethodSource MethodSource { get; }
        public FunctionInfo FunctionInfo { get; }
        public uint IlOffset { get; }
    }

    /// <summary>
    /// Places a text position against a range of the editor (X column, Y line): 0 inside, -1 before, 1 after.
    /// The source view finds the syntax node under the mouse with it.
    /// </summary>
    public class RangeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            Point p = (Point)x;
            VelneNo.Common.IRange range = (VelneNo.Common.IRange)y;
            if (Before(p, range.StartPoint))
                return -1;
            if (Before(range.EndPoint, p))
                return 1;
            return 0;
        }

        private static bool Before(Point a, Point b)
        {
            return a.Y < b.Y || (a.Y == b.Y && a.X < b.X);
        }
    }

    /// <summary>Orders text positions or line numbers by line, then column.</summary>
    public class RowComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is Point a && y is Point b)
                return a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X);
            return Convert.ToInt64(x).CompareTo(Convert.ToInt64(y));
        }
    }

    /// <summary>
    /// Asks for a path the source view could not find (written from its calls: a name in the constructor,
    /// ModuleName after OK). The captions are the product's hidden texts and stay blank.
    /// </summary>
    public class SourceLinkageResolveForm : Form
    {
        private readonly TextBox path = new TextBox();
        private readonly bool folder;

        protected SourceLinkageResolveForm(string name, bool folder, string filter)
        {
            this.folder = folder;
            Text = name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 72);
            path.SetBounds(8, 10, 380, 20);
            path.Text = name;
            Button browse = new Button { Text = "...", Bounds = new Rectangle(396, 8, 76, 23) };
            Button ok = new Button { DialogResult = DialogResult.OK, Bounds = new Rectangle(316, 40, 75, 23) };
            Button cancel = new Button { DialogResult = DialogResult.Cancel, Bounds = new Rectangle(397, 40, 75, 23) };
            browse.Click += (s, e) => Browse(filter);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { path, browse, ok, cancel });
        }

        /// <summary>The chosen path (a file, or for symbols a file in the folder to search).</summary>
        public string ModuleName
        {
            get { return path.Text; }
            set { path.Text = value; }
        }

        private void Browse(string filter)
        {
            if (folder)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        path.Text = System.IO.Path.Combine(dialog.SelectedPath, System.IO.Path.GetFileName(Text));
                }
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, FileName = path.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    path.Text = dialog.FileName;
            }
        }
    }

    /// <summary>Where the module's symbols (PDB) are.</summary>
    public class SourceLinkageDebugInfoResolveForm : SourceLinkageResolveForm
    {
        public SourceLinkageDebugInfoResolveForm(string moduleName) : base(moduleName, true, null) { }
    }

    /// <summary>Where the module is.</summary>
    public class SourceLinkageModuleResolveForm : SourceLinkageResolveForm
    {
        public SourceLinkageModuleResolveForm(string moduleFullPath) : base(moduleFullPath, false, "Modules (*.dll;*.exe)|*.dll;*.exe|*.*|*.*") { }
    }

    /// <summary>Where the source file is.</summary>
    public class SourceLinkageSourceCodeResolveForm : SourceLinkageResolveForm
    {
        public SourceLinkageSourceCodeResolveForm(string fileName) : base(fileName, false, "*.*|*.*") { }
    }
}
