using System;
using System.Collections;
using System.Windows.Forms;

namespace Pelreza.Controls.TreeListEditor
{
    public enum FilterEntryKind
    {
        Standard,
        Blackbox
    }

    /// <summary>One entry of a recording filter: a pattern (or path) that is included or excluded.</summary>
    public class FilterEntry
    {
        public FilterEntry(FilterEntryKind kind)
        {
            Kind = kind;
            IsEnabled = true;
        }

        public FilterEntryKind Kind { get; private set; }

        /// <summary>The number of a built-in entry.</summary>
        public int Id { get; set; }

        /// <summary>The place of the entry among the built-in ones.</summary>
        public int Order { get; set; }

        /// <summary>The pattern; Value and Path name the same text.</summary>
        public string Pattern { get; set; }

        public string Value
        {
            get { return Pattern; }
            set { Pattern = value; }
        }

        public string Path
        {
            get { return Pattern; }
            set { Pattern = value; }
        }

        public bool IsIncluded { get; set; }
        public bool IsExcluded { get; set; }
        public bool IsEnabled { get; set; }
        public int Group { get; set; }

        public bool Included
        {
            get { return IsIncluded; }
            set { IsIncluded = value; }
        }

        public bool Excluded
        {
            get { return IsExcluded; }
            set { IsExcluded = value; }
        }
    }

    /// <summary>
    /// Asked by a filter editor for a value to put into an entry (a browse): the owner returns it
    /// and sets hasSelection, or leaves the current value.
    /// </summary>
    public delegate object FilterChangedHandler(string currentValue, ref bool hasSelection);

    /// <summary>
    /// A list of filter entries that the user edits: one row an entry (pattern, include,
    /// exclude). The document reads the edited entries back from Entries.
    /// </summary>
    public class FilterEditor : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = true };
        private readonly BindingSource source = new BindingSource();
        private bool filterEnabled = true;

        public FilterEditor()
        {
            source.DataSource = typeof(FilterEntry);
            source.AddingNew += (s, e) => e.NewObject = new FilterEntry(FilterEntryKind.Standard) { Pattern = "" };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Pattern", HeaderText = "Pattern", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsIncluded", HeaderText = "Include", Width = 60 });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsExcluded", HeaderText = "Exclude", Width = 60 });
            grid.DataSource = source;
            Button browse = new Button { Text = "Browse...", Dock = DockStyle.Bottom };
            browse.Click += (s, e) => Browse();
            Controls.Add(grid);
            Controls.Add(browse);
        }

        public event FilterChangedHandler FilterChanged;

        /// <summary>The entries as the user left them.</summary>
        public ICollection Entries
        {
            get
            {
                grid.EndEdit();
                ArrayList entries = new ArrayList();
                foreach (object item in source.List)
                {
                    if (item is FilterEntry)
                        entries.Add(item);
                }
                return entries;
            }
        }

        /// <summary>False greys the list out (the filter is switched off).</summary>
        public bool FilterEnabled
        {
            get { return filterEnabled; }
            set { filterEnabled = value; grid.Enabled = value; }
        }

        public void SetEntries(ICollection entries)
        {
            source.Clear();
            foreach (object entry in entries)
                source.Add(entry);
        }

        /// <summary>The owner picks a value for the selected entry (a new entry when none is selected).</summary>
        private void Browse()
        {
            FilterChangedHandler handler = FilterChanged;
            if (handler == null || !filterEnabled)
                return;
            FilterEntry entry = source.Current as FilterEntry;
            bool hasSelection = false;
            object value = handler(entry == null ? "" : entry.Pattern, ref hasSelection);
            if (!hasSelection || value == null)
                return;
            if (entry == null)
                source.Add(new FilterEntry(FilterEntryKind.Standard) { Pattern = value.ToString(), IsIncluded = true });
            else
                entry.Pattern = value.ToString();
            source.ResetBindings(false);
        }
    }
}

namespace App
{
    using Pelreza.Controls.TreeListEditor;

    /// <summary>A filter editor of a recording option that may be switched on and off.</summary>
    public class TraceOptions : FilterEditor
    {
        /// <summary>The option is switched on.</summary>
        public bool IsEnabled
        {
            get { return FilterEnabled; }
            set { FilterEnabled = value; }
        }

        /// <summary>The option takes part in recording.</summary>
        public bool IsActive
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>The stacks limit of the option applies.</summary>
        public bool MaxStacksEnabled { get; set; }
    }

    /// <summary>The filter of a resource kind (memory, GDI, handles; methods, types).</summary>
    public class ResourcePanel : TraceOptions
    {
    }

    /// <summary>The filter of the timeline's entries.</summary>
    public class FontSetting : TraceOptions
    {
    }

    /// <summary>The filter of the overview's entries.</summary>
    public class OverviewPanel : TraceOptions
    {
    }
}
