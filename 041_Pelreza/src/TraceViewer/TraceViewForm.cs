/*
 * Shows the functions of a FunctionCollection in a two-column list of method name and thread ID,
 * filters that list by a search string, sorts it by column, and passes the chosen name and thread
 * ID to subscribers through events. The caller assigns dataSource and calls Populate to fill the
 * list, after which SearchMethods rebuilds it from the same source. The two radio buttons pick
 * which events fire: Goto Code or a double-click raises the selection events and then flips the
 * radio choice, while Close App raises the show events and leaves the choice alone.
 */
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TraceViewer
{
    public class TraceViewForm : Form
    {
        private ListView methodListView;

        private ColumnHeader methodColumnHeader;

        private ColumnHeader tidColumnHeader;

        private Button cancelButton;

        private Button gotoCodeButton;

        private Button closeAppButton;

        private RadioButton primaryRadioButton;

        private RadioButton secondaryRadioButton;

        private Button searchButton;

        private TextBox searchTextBox;

        private CheckBox caseSensitiveCheckBox;

        private CheckBox fullNameCheckBox;

        /// <summary>
        /// Read by Populate and SearchMethods, each of which walks its Functions sequence; it must
        /// be assigned before either is used, or the list stays unchanged (Populate) or ends up
        /// empty (SearchMethods).
        /// </summary>
        public FunctionCollection dataSource = null;

        private IContainer components = null;

        /// <summary>
        /// Every handler gets the selected row's method name and its thread ID as displayed text,
        /// not as a number.
        /// </summary>
        public delegate void ShowMethodHandler(string methodName, string ThreadID);

        public delegate void SecondaryShowMethodHandler(string methodName, string ThreadID);

        public delegate void PrimarySelectionHandler(string methodName, string ThreadID);

        public delegate void SecondarySelectionHandler(string methodName, string ThreadID);

        public delegate void CloseHandler();

        #region Public Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public TraceViewForm()
        {
            // Creates the controls and attaches every event handler, so all list, button and
            // search behaviour depends on this call.
            InitializeComponent();
        }
        #endregion Public Constructor

        #region Public Events
        /// <summary>
        /// Raised by Close App when the primary radio button is checked; SecondaryShowRequested is
        /// its counterpart for the secondary one.
        /// </summary>
        public event ShowMethodHandler ShowRequested;

        public event SecondaryShowMethodHandler SecondaryShowRequested;

        /// <summary>
        /// Raised by Goto Code or a double-click in primary mode; the form then switches to
        /// secondary mode.
        /// </summary>
        public event PrimarySelectionHandler PrimarySelected;

        public event SecondarySelectionHandler SecondarySelected;

        /// <summary>
        /// Event to inform user that the dialog closed.
        /// </summary>
        public event CloseHandler CloseRequested;
        #endregion Public Events

        #region Public Methods
        /// <summary>
        /// Method to set list of methods in dialog.
        /// </summary>
        public void Populate()
        {
            // When dataSource or its Root is null the method returns without clearing, so the rows
            // already shown stay in place.
            if (null != dataSource && null != dataSource.Root)
            {
                methodListView.Items.Clear();
                using (IEnumerator<CallNode2> enumerator = dataSource.Functions.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        CallNode2 current = enumerator.Current;
                        ListViewItem listViewItem = new ListViewItem(current.MethodName);
                        ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem();
                        listViewSubItem.Text = current.ThreadInfo.ThreadId.ToString();
                        // SubItems[0] is the item's own text, so inserting at index 1 puts the
                        // thread ID under the TID column.
                        listViewItem.SubItems.Insert(1, listViewSubItem);
                        ListViewItem value = methodListView.Items.Add(listViewItem);
                    }
                }
            }
        }
        /// <summary>
        /// Method to set the list type to sync/async.
        /// </summary>
        /// <param name="primary">Boolean value to set sync type.</param>

        public void SetPrimaryMode(bool primary)
        {
            // Both radio buttons sit on the same form, so checking one clears the other.
            if (primary)
            {
                this.primaryRadioButton.Checked = true;
            }
            else
            {
                this.secondaryRadioButton.Checked = true;
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Closes the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void GotoCodeButton_Click(object sender, EventArgs e)
        {
            SelectCurrentMethod();
        }

        private void SelectCurrentMethod()
        {
            // When no row is selected, the events below still fire, with empty strings for both
            // values.
            string text = "";
            string text2 = "";
            if (0 < methodListView.SelectedItems.Count)
            {
                text = methodListView.SelectedItems[0].Text;

                // Guards against a row that has no TID sub-item, in which case the thread ID stays
                // empty.
                if (1 < methodListView.SelectedItems[0].SubItems.Count)
                {
                    text2 = methodListView.SelectedItems[0].SubItems[1].Text;
                }
            }
            if (primaryRadioButton.Checked)
            {
                if (null != PrimarySelected)
                {
                    PrimarySelected(text, text2);
                    // The mode flips only when a subscriber exists, so a run of picks alternates
                    // primary, secondary, primary as long as both events are handled.
                    this.secondaryRadioButton.Checked = true;
                }
            }
            else if (secondaryRadioButton.Checked)
            {
                if (null != SecondarySelected)
                {
                    SecondarySelected(text, text2);
                    this.primaryRadioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// Runs on every close, including the one started by the Cancel button, so CloseRequested
        /// fires whichever way the dialog is closed.
        /// </summary>
        private void TraceViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (null != CloseRequested)
            {
                CloseRequested();
            }
        }

        /// <summary>
        /// Reads the selection in the same way as SelectCurrentMethod but raises the show events
        /// and keeps the current radio choice.
        /// </summary>
        private void CloseAppButton_Click(object sender, EventArgs e)
        {
            string text = "";
            string text2 = "";
            if (0 < methodListView.SelectedItems.Count)
            {
                text = methodListView.SelectedItems[0].Text;

                if (1 < methodListView.SelectedItems[0].SubItems.Count)
                {
                    text2 = methodListView.SelectedItems[0].SubItems[1].Text;
                }
            }
            if (primaryRadioButton.Checked)
            {
                if (null != ShowRequested)
                {
                    ShowRequested(text, text2);
                }
            }
            else if (secondaryRadioButton.Checked)
            {
                if (null != SecondaryShowRequested)
                {
                    SecondaryShowRequested(text, text2);
                }
            }
        }

        private void MethodListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SelectCurrentMethod();
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            SearchMethods();
        }

        private void SearchMethods()
        {
            ArrayList arrayList = new ArrayList();
            bool @checked = this.caseSensitiveCheckBox.Checked;
            string text = searchTextBox.Text;

            // When Full Method Name is unchecked, the search text is passed through
            // TraceView.WrapWithSeparator before matching.
            if (!fullNameCheckBox.Checked)
            {
                text = TraceView.WrapWithSeparator(text);
            }
            // The wrapping happens before lowercasing, so in case-insensitive mode anything it
            // adds is lowercased too; each method name is lowercased the same way below, so both
            // sides of TextMatcher.IsMatch compare in one case.
            if (!@checked)
            {
                text = text.ToLower();
            }
            // Unlike Populate, this does not check Root; a null dataSource simply yields no
            // matches.
            if (null != dataSource)
            {
                using (IEnumerator<CallNode2> enumerator = dataSource.Functions.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        CallNode2 current = enumerator.Current;
                        string text2 = current.MethodName;
                        if (!@checked)
                        {
                            text2 = current.MethodName.ToLower();
                        }
                        bool flag = TextMatcher.IsMatch(text, text2);
                        if (flag)
                        {
                            int value = arrayList.Add(current);
                        }
                    }
                }
            }
            // The list is always rebuilt from the matches, so a search with no hits or an empty
            // source leaves it empty.
            if (null != arrayList)
            {
                for (int i = 0; i < methodListView.Items.Count; i++)
                {
                    methodListView.Items[i].SubItems.Clear();
                }
                methodListView.Items.Clear();
                for (int j = 0; j < arrayList.Count; j++)
                {
                    CallNode2 node = null;
                    node = (CallNode2)arrayList[j];

                    ListViewItem listViewItem = new ListViewItem(node.MethodName);
                    ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem();
                    listViewSubItem.Text = node.ThreadInfo.ThreadId.ToString();
                    listViewItem.SubItems.Insert(1, listViewSubItem);
                    ListViewItem value = methodListView.Items.Add(listViewItem);
                }
            }
            // Rows are added in the order of dataSource.Functions; the ListView's current Sorting
            // setting decides how they are shown.
            this.methodListView.Update();
        }

        private void MethodListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListViewItemComparer comparer = new ListViewItemComparer();

            // The direction toggles on every click whatever column is clicked; since the designer
            // starts the list Ascending, the first click sorts Descending and the next, even on
            // the other column, sorts Ascending.
            if (SortOrder.Ascending == methodListView.Sorting)
            {
                methodListView.Sorting = SortOrder.Descending;
                comparer.SortDirection = -1;
            }
            else
            {
                methodListView.Sorting = SortOrder.Ascending;
                comparer.SortDirection = 1;
            }

            // The column index is the sort key: 0 for Method and 1 for TID.
            comparer.SortKey = e.Column;

            // Assigning the comparer makes the ListView order its rows with it, and Sort then
            // applies it right away.
            methodListView.ListViewItemSorter = comparer;

            methodListView.Sort();

            methodListView.Update();
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // A key value of 13 is Enter, so pressing it runs the same search as the Search
            // button.
            if (13 == e.KeyValue)
            {
                SearchMethods();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The components container is only disposed on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && null != components)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            methodListView = new ListView();
            methodColumnHeader = new ColumnHeader();
            tidColumnHeader = new ColumnHeader();
            cancelButton = new Button();
            gotoCodeButton = new Button();
            closeAppButton = new Button();
            primaryRadioButton = new RadioButton();
            secondaryRadioButton = new RadioButton();
            searchButton = new Button();
            searchTextBox = new TextBox();
            caseSensitiveCheckBox = new CheckBox();
            fullNameCheckBox = new CheckBox();
            SuspendLayout();
            methodListView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            methodListView.Columns.AddRange(new ColumnHeader[]
            {
                methodColumnHeader, tidColumnHeader
            });
            methodListView.FullRowSelect = true;
            methodListView.GridLines = true;
            methodListView.Location = new Point(0, 54);
            methodListView.Name = "listView1";
            methodListView.Size = new Size(519, 237);
            methodListView.Sorting = SortOrder.Ascending;
            methodListView.TabIndex = 0;
            methodListView.UseCompatibleStateImageBehavior = false;
            methodListView.View = System.Windows.Forms.View.Details;
            methodListView.MouseDoubleClick += MethodListView_MouseDoubleClick;
            methodListView.ColumnClick += MethodListView_ColumnClick;
            methodColumnHeader.Text = "Method";
            methodColumnHeader.Width = 450;
            tidColumnHeader.Text = "TID";
            cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            cancelButton.Location = new Point(432, 301);
            cancelButton.Name = "button1";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;
            gotoCodeButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            gotoCodeButton.Location = new Point(34, 297);
            gotoCodeButton.Name = "button3";
            gotoCodeButton.Size = new Size(75, 23);
            gotoCodeButton.TabIndex = 3;
            gotoCodeButton.Text = "Goto Code";
            gotoCodeButton.UseVisualStyleBackColor = true;
            gotoCodeButton.Click += GotoCodeButton_Click;
            closeAppButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            closeAppButton.Location = new Point(207, 301);
            closeAppButton.Name = "button4";
            closeAppButton.Size = new Size(75, 23);
            closeAppButton.TabIndex = 4;
            closeAppButton.Text = "C&lose App";
            closeAppButton.UseVisualStyleBackColor = true;
            closeAppButton.Click += CloseAppButton_Click;
            primaryRadioButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            primaryRadioButton.AutoSize = true;
            primaryRadioButton.Checked = true;
            primaryRadioButton.Location = new Point(115, 301);
            primaryRadioButton.Name = "radioButton1";
            primaryRadioButton.Size = new Size(86, 17);
            primaryRadioButton.TabIndex = 5;
            primaryRadioButton.TabStop = true;
            primaryRadioButton.Text = "Synchronous";
            primaryRadioButton.UseVisualStyleBackColor = true;
            secondaryRadioButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            secondaryRadioButton.AutoSize = true;
            secondaryRadioButton.Location = new Point(115, 328);
            secondaryRadioButton.Name = "radioButton2";
            secondaryRadioButton.Size = new Size(86, 17);
            secondaryRadioButton.TabIndex = 6;
            secondaryRadioButton.TabStop = true;
            secondaryRadioButton.Text = "Asynchronous";
            secondaryRadioButton.UseVisualStyleBackColor = true;
            searchButton.Location = new Point(281, 8);
            searchButton.Name = "button5";
            searchButton.Size = new Size(75, 23);
            searchButton.TabIndex = 7;
            searchButton.Text = "Search";
            searchButton.UseVisualStyleBackColor = true;
            searchButton.Click += SearchButton_Click;
            searchTextBox.Location = new Point(7, 8);
            searchTextBox.Name = "textBox1";
            searchTextBox.Size = new Size(268, 20);
            searchTextBox.TabIndex = 8;
            searchTextBox.KeyDown += SearchTextBox_KeyDown;
            caseSensitiveCheckBox.AutoSize = true;
            caseSensitiveCheckBox.Location = new Point(390, 8);
            caseSensitiveCheckBox.Name = "checkBox1";
            caseSensitiveCheckBox.Size = new Size(96, 17);
            caseSensitiveCheckBox.TabIndex = 9;
            caseSensitiveCheckBox.Text = "Case Sensitive";
            caseSensitiveCheckBox.UseVisualStyleBackColor = true;
            fullNameCheckBox.AutoSize = true;
            fullNameCheckBox.Location = new Point(390, 31);
            fullNameCheckBox.Name = "checkBox2";
            fullNameCheckBox.Size = new Size(119, 17);
            fullNameCheckBox.TabIndex = 10;
            fullNameCheckBox.Text = "Full Method Name";
            fullNameCheckBox.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(519, 351);
            Controls.Add(fullNameCheckBox);
            Controls.Add(caseSensitiveCheckBox);
            Controls.Add(searchTextBox);
            Controls.Add(searchButton);
            Controls.Add(secondaryRadioButton);
            Controls.Add(primaryRadioButton);
            Controls.Add(closeAppButton);
            Controls.Add(gotoCodeButton);
            Controls.Add(cancelButton);
            Controls.Add(methodListView);
            Name = "MethodSearchDialog";
            Text = "Method Search";
            FormClosing += TraceViewForm_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Private Methods
    }
}
