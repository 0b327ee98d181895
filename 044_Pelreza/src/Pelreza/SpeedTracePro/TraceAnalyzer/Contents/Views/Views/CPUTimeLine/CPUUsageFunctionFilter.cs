/*
 * A dockable window that floats by default and edits a list of method-name include and exclude
 * entries for CPU usage in a tree-list editor. Callers can clear the list with ResetFilter, seed
 * it with AddIncludeItem or AddExcludeItem, then call ApplyFilter or let the user press Apply;
 * either way ApplyClick is raised and the window hides. Handlers read DataSource to get the list
 * to use, which depends on the enable checkbox.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.Controls.TreeListEditor;
using System.Drawing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.Views.CPUTimeLine
{
    public class CPUUsageFunctionFilter : DockContent
    {
        private System.ComponentModel.IContainer components;
        private NewTreeListEditor functionFilter;
        private CheckBox checkBoxEnableFilter;
        private Button buttonApply;
        private Button buttonCancel;
        private ArrayList _dataSource = new ArrayList();

        public CPUUsageFunctionFilter()
        {
            InitializeComponent();
            functionFilter.SetDataSource(_dataSource);
            functionFilter.Type = ControlType.CPUUsageFilter;
            // Closing only hides the window, so the same instance and its edited list stay
            // available when it is shown again.
            HideOnClose = true;
            ShowHint = DockState.Float;
        }

        public event EventHandler ApplyClick;
        public ArrayList DataSource
        {
            get
            {
                // With filtering disabled, a new one-item list holding a single included entry is
                // built on each read, and the edited list is left untouched.
                if (!checkBoxEnableFilter.Checked)
                {
                    NewInfo defaultItem = new NewInfo(ControlType.CPUUsageFilter);
                    defaultItem.IsIncluded = true;
                    defaultItem.MethodName = "<@FilterMethod>";
                    ArrayList defaultDefaultFilter = new ArrayList();
                    int tempInt4 = defaultDefaultFilter.Add(defaultItem);

                    return defaultDefaultFilter;
                }

                return functionFilter.FilterList;
            }
        }

        void buttonApply_Click(object sender, EventArgs e)
        {
            if (ApplyClick != null)
                ApplyClick(sender, e);

            Hide();
        }

        void checkBoxEnableFilter_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking only disables editing; the list is kept, so checking the box again
            // restores it.
            functionFilter.Enabled = checkBoxEnableFilter.Checked;
        }

        internal void ResetFilter()
        {
            functionFilter.SetDataSource(new ArrayList());
        }

        internal void AddIncludeItem(string itemToInclude)
        {
            NewInfo info = new NewInfo(ControlType.CPUUsageFilter);
            info.MethodName = itemToInclude;
            info.IsIncluded = true;
            info.IsExcluded = false;
            info.Priority = 0;
            ArrayList filterList = functionFilter.FilterList;
            // The editor's last entry is dropped before the new item goes in front with priority
            // 0, so a 3-item list becomes the new item followed by the first two.
            if (filterList.Count > 0)
                 filterList = filterList.GetRange(0, filterList.Count - 1);
            filterList.Insert(0, info);
            functionFilter.SetDataSource(filterList);
        }

        internal void AddExcludeItem(string itemToExclude)
        {
            NewInfo info = new NewInfo(ControlType.CPUUsageFilter);
            info.MethodName = itemToExclude;
            info.IsIncluded = false;
            info.IsExcluded = true;
            info.Priority = 0;
            ArrayList filterList = functionFilter.FilterList;
            if (filterList.Count > 0)
                filterList = filterList.GetRange(0, filterList.Count - 1);
            filterList.Insert(0, info);
            functionFilter.SetDataSource(filterList);
        }

        internal void ApplyFilter()
        {
            // Handlers of ApplyClick receive a null sender and null event args on this path.
            buttonApply_Click(null, null);
        }

        void buttonApply_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both buttons share this handler, so Esc on either one hides the window without
            // raising ApplyClick.
            if (e.KeyChar == (char)27) // Esc
            {
                Hide();
            }
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
            functionFilter = new NewTreeListEditor();
            checkBoxEnableFilter = new CheckBox();
            buttonApply = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // functionFilter
            functionFilter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            functionFilter.BackgroundImageLayout = ImageLayout.None;
            functionFilter.Location = new Point(5, 35);
            functionFilter.Name = Localization.StringPool.GetString(19329);
            functionFilter.Size = new Size(715, 304);
            functionFilter.TabIndex = 0;
            functionFilter.Type = ControlType.CPUUsageFilter;
            // checkBoxEnableFilter
            checkBoxEnableFilter.AutoSize = true;
            checkBoxEnableFilter.Checked = true;
            checkBoxEnableFilter.CheckState = CheckState.Checked;
            checkBoxEnableFilter.Location = new Point(5, 12);
            checkBoxEnableFilter.Name = Localization.StringPool.GetString(19358);
            checkBoxEnableFilter.Size = new Size(84, 17);
            checkBoxEnableFilter.TabIndex = 1;
            checkBoxEnableFilter.Text = Localization.StringPool.GetString(19399);
            checkBoxEnableFilter.UseVisualStyleBackColor = true;
            checkBoxEnableFilter.CheckedChanged += checkBoxEnableFilter_CheckedChanged;
            // buttonApply
            buttonApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonApply.Location = new Point(562, 337);
            buttonApply.Name = Localization.StringPool.GetString(19426);
            buttonApply.Size = new Size(75, 23);
            buttonApply.TabIndex = 2;
            buttonApply.Text = Localization.StringPool.GetString(19449);
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += buttonApply_Click;
            buttonApply.KeyPress += buttonApply_KeyPress;
            // buttonCancel
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(643, 337);
            buttonCancel.Name = Localization.StringPool.GetString(8424);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = Localization.StringPool.GetString(8449);
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            buttonCancel.KeyPress += buttonApply_KeyPress;
            // CPUUsageFunctionFilter
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(722, 365);
            Controls.Add(buttonCancel);
            Controls.Add(buttonApply);
            Controls.Add(checkBoxEnableFilter);
            Controls.Add(functionFilter);
            Name = Localization.StringPool.GetString(19460);
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterScreen;
            TabText = Localization.StringPool.GetString(19505);
            Text = Localization.StringPool.GetString(19505);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
