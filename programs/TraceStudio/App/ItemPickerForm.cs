/*
 * A dialog for editing one text string, either by typing or by appending header names picked from
 * a fixed list. The caller sets EnteredText before showing the form, and OnLoad copies it into the
 * text box. Every edit in the box is copied back into the same field, so EnteredText holds the
 * current text however the form is closed. Add and a double-click on a row both append the
 * selected row's header, and OK closes the form with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace App
{
    // #############################################################
    // ## class ItemPickerForm : Form
    // #############################################################

    /// <summary>
    /// The form for editing a text with predefined protocol headers.
    /// </summary>
    public class ItemPickerForm : Form
    {
        /// <summary>
        /// Backing store shared by EnteredText and the text box. The box reads it only in OnLoad,
        /// so setting EnteredText after the form has loaded does not change the displayed text.
        /// </summary>
        string _context;

        IContainer components;
        private TextBox _inputBox;
        private ListView _listView;
        private ColumnHeader _headerColumn;
        private ColumnHeader _descriptionColumn;
        private Button _buttonAdd;
        private Button buttonOK;
        private Button _buttonCancel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemPickerForm()
        {
            // This must run first, because the controls that the following lines wire up and
            // configure are created inside it.
            InitializeComponent();

            _inputBox.TextChanged += new EventHandler( _oninputBoxTextChanged );
            // With MultiSelect off, at most one row is selected, so Add appends at most one header
            // per click.
            _listView.MultiSelect = false;
            _listView.ShowGroups = false;
            _listView.ShowItemToolTips = false;
            // Details view is what makes the Header and Description columns visible.
            _listView.View = View.Details;
        }

        // ##############################################
        /// <summary>
        /// Gets or sets the entered text.
        /// </summary>
        public string EnteredText
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
            }
        }

        // ##############################################
        /// <summary>
        /// Handles the OnLoad event.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnLoad( EventArgs e )
        {
            _inputBox.Text = _context;

            base.OnLoad( e );
        }

        // ##############################################
        /// <summary>
        /// Handles the TextChanged event of the _inputBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs.</param>
        private void _oninputBoxTextChanged( object sender, EventArgs e )
        {
            // Keeps _context in step with typing, and also with text that Add appends, since both
            // raise this event.
            _context = _inputBox.Text;
        }

        // ##############################################
        /// <summary>
        /// Handles the Click event of the _buttonAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs.</param>
        private void _onbuttonAddClick( object sender, EventArgs e )
        {
            if( _listView.SelectedItems.Count > 0 )
            {
                foreach( ListViewItem i in _listView.SelectedItems )
                {
                    // Only the row's first-column text is appended, with no separator. For
                    // example, the text "A" plus the selected row "HTTP" becomes "AHTTP".
                    _inputBox.Text += i.Text;
                }
            }
        }

        // ##############################################
        /// <summary>
        /// Handles the Click event of the _buttonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">EventArgs.</param>
        private void _onbuttonOkClick( object sender, EventArgs e )
        {
            // Setting DialogResult is what lets ShowDialog callers tell OK apart from Cancel,
            // which gets its result from the button's DialogResult property.
            DialogResult = DialogResult.OK;
            Close();
        }

        // ##############################################
        /// <summary>
        /// Handles the MouseDoubleClick event of the _listView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void _onListViewMouseDoubleClick( object sender, MouseEventArgs e )
        {
            // Reuses the Add logic. The MouseEventArgs value is passed where an EventArgs is
            // expected.
            _onbuttonAddClick( sender, e );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region ## Designer
        private void InitializeComponent()
        {
            ListViewItem listViewItem1 = new ListViewItem( new string[] {
            "UDP",
            "TCP... UDP  protocol"}, -1 );
            ListViewItem listViewItem2 = new ListViewItem( new string[] {
            "COM",
            "device COM... Parameter  ADO  <COM1:57600, N, 8, 1>"}, -1 );
            ListViewItem listViewItem3 = new ListViewItem( new string[] {
            "UDPP",
            "TCP protocol Ignite  UDP"}, -1 );
            ListViewItem listViewItem4 = new ListViewItem( new string[] {
            "HTTP",
            "TCP... UDP  protocol"}, -1 );
            ListViewItem listViewItem5 = new ListViewItem( new string[] {
            "HTTPS",
            "SSL  TCP  protocol"}, -1 );
            ListViewItem listViewItem6 = new ListViewItem( new string[] {
            "TCPA",
            "Asyncronous Socket TCP Protocol"}, -1 );
            ListViewItem listViewItem7 = new ListViewItem( new string[] {
            "UDPA",
            "ASyncronous Socket UDP  protocol"}, -1 );
            ListViewItem listViewItem8 = new ListViewItem( new string[] {
            "SSL",
            "Asyncronous Secure Socket Layer protocol"}, -1 );
            ListViewItem listViewItem9 = new ListViewItem( new string[] {
            "UDPC",
            "TCP protocol Caching UDP"}, -1 );
            _inputBox = new System.Windows.Forms.TextBox();
            _listView = new System.Windows.Forms.ListView();
            _headerColumn = new System.Windows.Forms.ColumnHeader();
            _descriptionColumn = new System.Windows.Forms.ColumnHeader();
            _buttonAdd = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            _buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // _inputBox
            // 
            _inputBox.Location = new System.Drawing.Point( 12, 12 );
            _inputBox.Multiline = true;
            _inputBox.Name = "_inputBox";
            _inputBox.Size = new System.Drawing.Size( 550, 83 );
            _inputBox.TabIndex = 0;
            // 
            // _listView
            // 
            _listView.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            _headerColumn,
            _descriptionColumn} );
            _listView.FullRowSelect = true;
            _listView.GridLines = true;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            listViewItem8.StateImageIndex = 0;
            _listView.Items.AddRange( new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9} );
            _listView.Location = new System.Drawing.Point( 12, 113 );
            _listView.Name = "_listView";
            _listView.Size = new System.Drawing.Size( 550, 97 );
            _listView.TabIndex = 2;
            _listView.UseCompatibleStateImageBehavior = false;
            _listView.View = System.Windows.Forms.View.Details;
            _listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( _onListViewMouseDoubleClick );
            // 
            // _headerColumn
            // 
            _headerColumn.Text = "Header";
            _headerColumn.Width = 150;
            // 
            // _descriptionColumn
            // 
            _descriptionColumn.Text = "Description";
            _descriptionColumn.Width = 345;
            // 
            // _buttonAdd
            // 
            _buttonAdd.Location = new System.Drawing.Point( 12, 216 );
            _buttonAdd.Name = "_buttonAdd";
            _buttonAdd.Size = new System.Drawing.Size( 75, 23 );
            _buttonAdd.TabIndex = 3;
            _buttonAdd.Text = "Add Up";
            _buttonAdd.UseVisualStyleBackColor = true;
            _buttonAdd.Click += new System.EventHandler( _onbuttonAddClick );
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point( 403, 275 );
            buttonOK.Name = "_buttonOk";
            buttonOK.Size = new System.Drawing.Size( 75, 23 );
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler( _onbuttonOkClick );
            // 
            // _buttonCancel
            // 
            _buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _buttonCancel.Location = new System.Drawing.Point( 485, 275 );
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            _buttonCancel.TabIndex = 5;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ItemPickerForm
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _buttonCancel;
            ClientSize = new System.Drawing.Size( 580, 310 );
            Controls.Add( _buttonCancel );
            Controls.Add( buttonOK );
            Controls.Add( _buttonAdd );
            Controls.Add( _listView );
            Controls.Add( _inputBox );
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "ContextBufferEditForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Performance Context Editor";
            ResumeLayout( false );
            PerformLayout();

        }
        #endregion
    }
}
