using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer.Search;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Localization
{
    /// <summary>
    /// The search window of a view: the text to look for (offered from the trace's function names)
    /// and the search options, handed to the view (ISearchCaller) to find all, mark all, or mark the
    /// first, next or previous match. The view keeps one and shows or hides it.
    /// </summary>
    public class SearchWindow : Form
    {
        private readonly ISearchCaller caller;
        private readonly ArrayList recentSettings = new ArrayList();
        private readonly TextBox searchBox = new TextBox { Name = "searchBox", Dock = DockStyle.Top };
        private readonly CheckBox caseSensitiveBox = new CheckBox { Name = "caseSensitiveBox", AutoSize = true };
        private readonly CheckBox wholeWordBox = new CheckBox { Name = "wholeWordBox", AutoSize = true };
        private readonly Button findAllButton = new Button { Name = "findAllButton" };
        private readonly Button markAllButton = new Button { Name = "markAllButton" };
        private readonly Button previousButton = new Button { Name = "previousButton" };
        private readonly Button nextButton = new Button { Name = "nextButton" };
        private bool useCurrentSelection;
        private bool filter = true;
        private bool linking = true;
        private bool exclusiveTime = true;
        private bool individualCharts = true;
        private bool searched;

        public SearchWindow(ISearchCaller caller, FunctionList functions, string title)
        {
            this.caller = caller;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 96);

            AutoCompleteStringCollection names = new AutoCompleteStringCollection();
            if (functions != null)
                foreach (CallTreeNode function in functions.Children)
                    if (function.Name != null)
                        names.Add(function.Name);
            searchBox.AutoCompleteCustomSource = names;
            searchBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            searchBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            searchBox.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    PerformSearch();
            };

            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28 };
            options.Controls.AddRange(new Control[] { caseSensitiveBox, wholeWordBox });
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { nextButton, previousButton, markAllButton, findAllButton });
            findAllButton.Click += (sender, e) => Run(caller.FindAll);
            markAllButton.Click += (sender, e) => Run(caller.MarkAll);
            previousButton.Click += (sender, e) => Run(caller.MarkPrevious);
            nextButton.Click += (sender, e) => PerformSearch();
            Controls.Add(buttons);
            Controls.Add(options);
            Controls.Add(searchBox);
        }

        /// <summary>Whether a search on a worker may be cancelled; the searches of this window run on the view's thread.</summary>
        public bool WorkerSupportsCancellation { get; set; }

        /// <summary>The text in the search box.</summary>
        public string SearchString
        {
            get { return searchBox.Text; }
            set { searchBox.Text = value; }
        }

        public string SearchDialogText
        {
            get { return SearchString; }
            set { SearchString = value; }
        }

        public string TextToSearchFor
        {
            get { return SearchString; }
            set { SearchString = value; }
        }

        /// <summary>The filter that the view applies to the results of the search.</summary>
        public string SearchFilterString { get; set; }

        public bool FocusedToTextBox
        {
            get { return searchBox.Focused; }
            set
            {
                if (value)
                    ActiveControl = searchBox;
            }
        }

        public void SetTextToSearch(string text)
        {
            SearchString = text;
            searchBox.SelectAll();
        }

        public void SetTitle(string title)
        {
            Text = title;
        }

        public void SetFindAllEnabled(bool enabled)
        {
            findAllButton.Enabled = enabled;
        }

        public void SetMarkAllEnabled(bool enabled)
        {
            markAllButton.Enabled = enabled;
        }

        /// <summary>Whether the search starts from the selected row rather than from the top.</summary>
        public void UseCurrentSelection(bool value)
        {
            useCurrentSelection = value;
        }

        public void SetFilter(bool value)
        {
            filter = value;
        }

        public void ActivateLinking(bool value)
        {
            linking = value;
        }

        public void SetExclusiveTime(bool value)
        {
            exclusiveTime = value;
        }

        public void SetIndividualCharts(bool value)
        {
            individualCharts = value;
        }

        /// <summary>Looks for the text: the first match the first time, the next one after that.</summary>
        public void Search(string text)
        {
            SearchString = text;
            searched = false;
            PerformSearch();
        }

        public void PerformSearch(string text)
        {
            Search(text);
        }

        public void PerformSearch()
        {
            if (searched || useCurrentSelection)
                Run(caller.MarkNext);
            else
                Run(caller.MarkFirst);
            searched = true;
        }

        private void Run(Func<SearchEventArgs, bool> search)
        {
            if (string.IsNullOrEmpty(SearchString))
                return;
            SearchEventArgs e = new SearchEventArgs
            {
                _searchstring = SearchString,
                _caseSensitive = caseSensitiveBox.Checked,
                _matchWholeWorldSearch = wholeWordBox.Checked,
            };
            if (!recentSettings.Contains(SearchString))
                recentSettings.Insert(0, SearchString);
            caller.StoreRecentSettings(recentSettings);
            search(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
