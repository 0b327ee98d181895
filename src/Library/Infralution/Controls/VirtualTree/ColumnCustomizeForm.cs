namespace Infralution.Controls.VirtualTree {
    using Charting;
    using Infralution.Localization.Wisej;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Form that can be used to customize the columns that appear in a virtual tree
    /// control. The form contains a <see cref="ColumnCustomizeControl" />. The changes
    /// to the column configuration are made by setting the <see cref="Tree" /> property
    /// and calling Show().
    /// </summary>
    public class ColumnCustomizeForm : Form {
        private ColumnCustomizeControl customizeControl;
        private CultureManager cultureManager;
        private IContainer components;

        /// <summary>
        /// Creates a new instance of a ColumnCustomizeForm
        /// </summary>
        public ColumnCustomizeForm() {
            InitializeComponent();
        }

        /// <summary>
        ///  This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnCustomizeForm));
            this.customizeControl = new Infralution.Controls.VirtualTree.ColumnCustomizeControl();
            this.cultureManager = new Infralution.Localization.Wisej.CultureManager(this.components);
            this.SuspendLayout();
            // 
            // customizeControl
            // 
            this.customizeControl.AllowDrop = true;
            this.customizeControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.customizeControl, "customizeControl");
            this.customizeControl.Name = "customizeControl";
            // 
            // cultureManager
            // 
            this.cultureManager.ManagedControl = this;
            // 
            // ColumnCustomizeForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.customizeControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnCustomizeForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The <see cref="VirtualTree" /> control that the columns are to be customized in
        /// </summary>
        [Description("The Virtual Tree control that is to have its columns customized")]
        [Category("Data")]
        [DefaultValue(null)]
        public VirtualTree Tree {
            get { return customizeControl.Tree; }
            set { customizeControl.Tree = value; }
        }


        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns the culture manager, so it is released here only on explicit
            // disposal.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Overrides OnClosing method of Form to hide this form rather than destroy it when
        /// the user closes it using the keyboard or Close button in title bar of the form
        /// </summary>
        /// <param name="e">Contains event data</param>
        protected override void OnClosing(CancelEventArgs e) {
            // base.OnClosing runs first so Closing handlers still see the event. Cancel is then
            // forced to true whatever they set, so a user close never destroys the form.
            base.OnClosing(e);
            e.Cancel = true;
            // Hiding keeps the instance and its Tree assignment, so a later Show() reuses them.
            Hide();
        }

    }

}
