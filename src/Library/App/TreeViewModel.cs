using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
    /// <summary>
    /// The performance counters a project records: one row a counter path, switched on or off.
    /// Counters and PerformanceCounters name the same list.
    /// </summary>
    public class TreeViewModel : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };
        private List<PerformanceCounterEntry> counters = new List<PerformanceCounterEntry>();

        public TreeViewModel()
        {
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsEnabled", HeaderText = "", Width = 30 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Path", HeaderText = "Counter", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            Button refresh = new Button { Text = "Refresh", Dock = DockStyle.Bottom };
            refresh.Click += (s, e) => { EventHandler handler = RefreshRequested; if (handler != null) handler(this, EventArgs.Empty); };
            Controls.Add(grid);
            Controls.Add(refresh);
        }

        /// <summary>The user asks for the list of counters anew.</summary>
        public event EventHandler RefreshRequested;

        public List<PerformanceCounterEntry> Counters
        {
            get { grid.EndEdit(); return counters; }
            set
            {
                counters = value ?? new List<PerformanceCounterEntry>();
                grid.DataSource = null;
                grid.DataSource = counters;
            }
        }

        public List<PerformanceCounterEntry> PerformanceCounters
        {
            get { return Counters; }
            set { Counters = value; }
        }
    }
}
