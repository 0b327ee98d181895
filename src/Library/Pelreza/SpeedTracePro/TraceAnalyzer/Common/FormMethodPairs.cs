/*
 * Keeps a grid of start/stop method pairs, each row holding a start method, its thread, a stop
 * method and its thread. Rows are filled by callbacks from a ShowFunctionThreadID child form,
 * which is opened in start or stop mode depending on which column is selected. The Add button
 * raises eventFindMethodPairs with a fully filled row, and closing this form also closes the child
 * and raises eventClosingMethodPairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    public partial class FormMethodPairs : Form
    {
        /// <summary>
        /// Created on first use and reused after that; set back to null when the child reports it
        /// is closing, so the next open builds a new one.
        /// </summary>
        ShowFunctionThreadID myShowFunctionThreadID = null;
        /// <summary>
        /// Handed to the child form each time it is opened, so the child always lists the current
        /// functions.
        /// </summary>
        public FunctionList myFunctionList = null;
      
   
        public FormMethodPairs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the Add button with the four cells of the selected row, in column order.
        /// </summary>
        public delegate void FindMethodPairs(string MethodStart, string StartThread, string MethodStop, string StopThread);
        public event FindMethodPairs eventFindMethodPairs = null;

        public delegate void ClosingMethodPairs();
        public event ClosingMethodPairs eventClosingMethodPairs = null;


        #region GUI Events
        // This will remove all rows from the grid
        private void buttonClearScreen_Click(object sender, EventArgs e)
        {
            dataGridViewMethodPair.Rows.Clear();
            
        }

        // This will open the ShowFunctions form
        private void buttonShowFunctionThreadIDStart_Click(object sender, EventArgs e)
        {
            // Walking backwards leaves colIndex as the column of SelectedCells[0]; with no
            // selection it stays -1 and no form opens.
            int numRows = dataGridViewMethodPair.SelectedCells.Count;
            int colIndex=-1;
            for (int i = numRows-1; i >= 0; i--)
            {
                colIndex = dataGridViewMethodPair.SelectedCells[i].ColumnIndex;
            }
            // Columns 0 and 1 hold the start pair, columns 2 and 3 the stop pair.
            if ((colIndex == 0) || (colIndex == 1))
            {
                openShowFunctionThreadIDForm(true);
            }
            else if ((colIndex == 2) || (colIndex == 3))
            {
                openShowFunctionThreadIDForm(false);
            }
        }
   
        private void buttonRemoveSelectedRow_Click(object sender, EventArgs e)
        {
            // Going backwards means that removing an item does not skip the one after it in
            // SelectedRows.
            for (int i = dataGridViewMethodPair.SelectedRows.Count - 1; i >= 0; i--)
            {
                // The last row is never removed; with default grid settings it is the uncommitted
                // new row, and removing that throws.
                if (dataGridViewMethodPair.SelectedRows[i].Index < dataGridViewMethodPair.Rows.Count - 1)
                {
                    dataGridViewMethodPair.Rows.Remove(dataGridViewMethodPair.SelectedRows[i]);
                }
            }
        }

        // Open the Showfunctions form 
        private void openShowFunctionThreadIDForm(bool Start)
        {           
            // The handlers are attached only when the child is created, so reopening it does not
            // subscribe them twice.
            if (myShowFunctionThreadID == null)
            {
                myShowFunctionThreadID = new ShowFunctionThreadID();
                myShowFunctionThreadID.eventAddStartMethod += new ShowFunctionThreadID.AddStartMethod(AddMethodStart);
                myShowFunctionThreadID.eventAddStopMethod += new ShowFunctionThreadID.AddStopMethod(AddMethodStop);
                myShowFunctionThreadID.eventInsertStartMethod += new ShowFunctionThreadID.InsertStartMethod(InsertMethodStart);
                myShowFunctionThreadID.eventInsertStopMethod += new ShowFunctionThreadID.InsertStopMethod(InsertStopMethod);
                myShowFunctionThreadID.eventClosingShowFunctionThreadID += new ShowFunctionThreadID.ClosingShowFunctionThreadID(ClosingShowFunctionThreadID);
            }

            // List refresh and mode are applied on every open, including when the child already
            // exists.
            myShowFunctionThreadID.myFunctionList = this.myFunctionList;
            myShowFunctionThreadID.UpdateFunctionList();
            myShowFunctionThreadID.SetStartMethod(Start);
            myShowFunctionThreadID.Show();
            myShowFunctionThreadID.BringToFront();
        }
        #endregion

        #region Show receptors
        
        // This function add a new row with Method and Thread
        void AddMethodStart(string Method, string Thread)
        {
         
            // Rows.Add inserts before the new-row placeholder; empty stop cells let AddMethodStop
            // fill this row later.
            int index = dataGridViewMethodPair.Rows.Add(new object[] { Method, Thread, "", "" });
        }

        // This function add a new method and thread to a existing row
        void AddMethodStop(string Method, string Thread)
        {
            
            // Count - 2 is the last committed row, ahead of the placeholder; with Count 3 that is
            // row 1. A count of 1 means there is only the placeholder, so nothing is set.
            if (1 < dataGridViewMethodPair.Rows.Count)
            {
                dataGridViewMethodPair.Rows[dataGridViewMethodPair.Rows.Count - 2].Cells[2].Value = Method;
                dataGridViewMethodPair.Rows[dataGridViewMethodPair.Rows.Count - 2].Cells[3].Value = Thread;
            }
        }
        
        // This function will update threadname and methodname between the rows.
        void InsertStopMethod(string Method, string Thread)
        {
            bool update = false;
            int numRows = dataGridViewMethodPair.SelectedCells.Count;
            int colIndex = -1;
            int rowIndex = -1;
            // rowIndex ends as the row of the earliest selected cell in a stop column; update
            // stays false if no such cell is selected.
            for (int i = numRows - 1; i >= 0; i--)
            {
                colIndex = dataGridViewMethodPair.SelectedCells[i].ColumnIndex;
                if ((colIndex == 2) || (colIndex == 3))
                {
                    update = true;
                    rowIndex = dataGridViewMethodPair.SelectedCells[i].RowIndex;
                }
            }

            if (update)
            {
                // If the selection is on the placeholder row, an empty row is added first; it
                // takes the same index (e.g. RowCount 3, rowIndex 2 becomes a committed row 2), so
                // the writes below land on a real row.
                if ((dataGridViewMethodPair.RowCount - 1) == rowIndex)
                {
                    int index = dataGridViewMethodPair.Rows.Add(new object[] { "", "", "", "" });
                }

                dataGridViewMethodPair.Rows[rowIndex].Cells[2].Value = Method;
                dataGridViewMethodPair.Rows[rowIndex].Cells[3].Value = Thread;
            }
        }

        // This function will update threadname and methodname between the rows.
        void InsertMethodStart(string Method, string Thread)
        {
            // Same steps as InsertStopMethod, but for the start columns 0 and 1.
            bool update = false;
            int numRows = dataGridViewMethodPair.SelectedCells.Count;
            int colIndex = -1;
            int rowIndex = -1;
            for (int i = numRows - 1; i >= 0; i--)
            {
                colIndex = dataGridViewMethodPair.SelectedCells[i].ColumnIndex;
                if ((colIndex == 0) || (colIndex == 1))
                {
                    update = true;
                    rowIndex = dataGridViewMethodPair.SelectedCells[i].RowIndex;
                }
            }

            if (update)
            {
                if ((dataGridViewMethodPair.RowCount - 1) == rowIndex)
                {
                    dataGridViewMethodPair.Rows.Add(new object[] { "", "", "", "" });
                }

                dataGridViewMethodPair.Rows[rowIndex].Cells[0].Value = Method;
                dataGridViewMethodPair.Rows[rowIndex].Cells[1].Value = Thread;
            }
        }

        // This function is called from the Showfunctionsform to know if it was closed.
        void ClosingShowFunctionThreadID()
        {
            // Lets openShowFunctionThreadIDForm know it must create a new child.
            this.myShowFunctionThreadID = null;
        }

        #endregion

        #region Close
        private void FormMethodPairs_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the child here keeps it from outliving this form.
            if (this.myShowFunctionThreadID != null)
            {
                this.myShowFunctionThreadID.Close();
                this.myShowFunctionThreadID = null;
            }
            if (eventClosingMethodPairs != null)
                eventClosingMethodPairs();
        }
        #endregion

        private void buttonAddMethodPair_Click(object sender, EventArgs e)
        {
            String MethodStart = "";
            String ThreadStart = "";
            string MethodStop = "";
            string ThreadStop = "";
            bool update = false;
            int numRows = dataGridViewMethodPair.SelectedCells.Count;
            int colIndex = -1;
            int rowIndex = -1;
            for (int i = numRows - 1; i >= 0; i--)
            {
                colIndex = dataGridViewMethodPair.SelectedCells[i].ColumnIndex;
                // Any of the four columns counts, so the row of any selected cell can be sent.
                if ((0 <= colIndex) && (3 >= colIndex))
                {
                    update = true;
                    rowIndex = dataGridViewMethodPair.SelectedCells[i].RowIndex;
                }
            }

            // rowEmpty stays true only when all four cells are non-null; empty strings pass. The
            // update check in the loop condition keeps Rows[-1] from being read when nothing is
            // selected.
            bool rowEmpty = true;
            for (int i = 0; update && i < 4; i++)
                if (dataGridViewMethodPair.Rows[rowIndex].Cells[i].Value == null)
                   rowEmpty=false;

            if (update && rowEmpty)
            {
                // The locals are named differently from the cells they get, but they are passed on
                // in cell order 0, 1, 2, 3, which matches the delegate's parameter order.
                MethodStart = dataGridViewMethodPair.Rows[rowIndex].Cells[0].Value.ToString();
                ThreadStop = dataGridViewMethodPair.Rows[rowIndex].Cells[1].Value.ToString();
                ThreadStart = dataGridViewMethodPair.Rows[rowIndex].Cells[2].Value.ToString();
                MethodStop = dataGridViewMethodPair.Rows[rowIndex].Cells[3].Value.ToString();
               
                if (eventFindMethodPairs != null)
                    eventFindMethodPairs(MethodStart, ThreadStop, ThreadStart, MethodStop);
       
            }
        }
     
        private void buttonCancelFindMethodPair_Click(object sender, EventArgs e)
        {
            // Closing runs FormMethodPairs_FormClosing, which shuts the child form and notifies
            // listeners.
            Close();
        }

        private void dataGridViewMethodPair_SelectionChanged(object sender, EventArgs e)
        {
            int numRows = dataGridViewMethodPair.SelectedCells.Count;
            int colIndex = -1;
         
            // As in the Show button handler, the column of SelectedCells[0] decides the mode.
            for (int i = numRows - 1; i >= 0; i--)
            {
                colIndex = dataGridViewMethodPair.SelectedCells[i].ColumnIndex;               
            }
            // With no selection or an unknown column, start mode is the default.
            bool Start = true;
            if ((colIndex == 0) || (colIndex == 1))
            {
                Start = true;
            }
            else if ((colIndex == 2) || (colIndex == 3))
            {
                Start = false;
            }

            // Keeps an open child's mode in step with the selected column; if there is no child,
            // nothing is done.
            if (this.myShowFunctionThreadID != null)
            {
                this.myShowFunctionThreadID.SetStartMethod(Start);
            }
        }
    }
}
