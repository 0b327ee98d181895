using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The layer breakdown: the own time of the trace's methods (its clock time entries) grouped by
    /// the columns its detail view chooses (layer, module, namespace, class, thread), handed to the
    /// detail view, which it serves as ILBDContext, with the layer definitions the detail view adds to.
    /// </summary>
    public class LayerBreakDownView : DockContent, IAnalysisView, ILBDContext
    {
        private readonly LayerDefinitionEditor layerDefinitions = new LayerDefinitionEditor { Dock = DockStyle.Bottom, Visible = false };
        private readonly Label totalLabel = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
        private readonly ListBox groupList = new ListBox { Dock = DockStyle.Fill };
        private AnalyzedData analyzedData;
        private List<AggregationValue> values = new List<AggregationValue>();

        public LayerBreakDownView()
        {
            Controls.Add(groupList);
            Controls.Add(layerDefinitions);
            Controls.Add(totalLabel);
            HideOnClose = true;
        }

        /// <summary>The detail view that lists the groups; the main window sets it.</summary>
        public LayerBreakDownDetailsView Details { get; set; }

        public event ProgressDelegate LoadProgress;
        public event WasCanceledDelegate WasCanceled;

        public TraceProfileInfo TraceProfilerInfo
        {
            get { return analyzedData?.TraceProfilerInfo; }
        }

        public long ClockSpeed
        {
            get { return TraceProfilerInfo == null ? 0 : TraceProfilerInfo.ourClockSpeedLong; }
        }

        /// <summary>The length of a chart interval in ms; the breakdown draws the whole trace as one.</summary>
        public double Civ
        {
            get { return 0; }
        }

        public LayerDefinitionEditor LayerDefintionControl
        {
            get { return layerDefinitions; }
        }

        public void ShowLayerDefinition()
        {
            layerDefinitions.Visible = true;
        }

        /// <summary>Groups the clock time entries by the detail view's columns and shows the groups.</summary>
        public void UpdateGrouping()
        {
            List<ClockTimeInfoAggregator.ColumnType> grouping = Details?.GetGrouping()
                ?? new List<ClockTimeInfoAggregator.ColumnType> { ClockTimeInfoAggregator.ColumnType.LAYER };
            values = ClockTimeInfoAggregator.Aggregate(Entries(), grouping);
            Details?.UpdateDataSource(values);
            long total = 0;
            groupList.BeginUpdate();
            groupList.Items.Clear();
            foreach (AggregationValue value in values)
            {
                total += value.OwnTime;
                groupList.Items.Add(value.Text ?? value.Layer);
            }
            groupList.EndUpdate();
            totalLabel.Text = FormMain.GetTimeSpanValueByTicks(total, ClockSpeed, 0);
        }

        /// <summary>The clock time entries of every output of the trace.</summary>
        private IEnumerable<BlockInfoClockInfoEntry> Entries()
        {
            ClockTimeEventSet set = analyzedData?.ClockTimeEvents;
            if (set == null)
                yield break;
            foreach (string file in set.FileNames)
            {
                List<BlockInfoClockInfoEntry> entries = set.GetItem(file);
                if (entries != null)
                    foreach (BlockInfoClockInfoEntry entry in entries)
                        yield return entry;
            }
        }

        /// <summary>The range of the trace that the other timelines show; the breakdown sums the whole trace.</summary>
        public void SetVisibleRange(double startMs, double widthMs)
        {
        }

        public void SetOutputData(AnalyzedData data, bool doEverything)
        {
            analyzedData = data;
            LayerDefintion.TraceProfilerInfo = data?.TraceProfilerInfo;
            UpdateGrouping();
        }

        public void CleanUp(bool all)
        {
            analyzedData = null;
            values.Clear();
            groupList.Items.Clear();
            Details?.UpdateDataSource(values);
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
        }

        public bool LoadUiSettings(string appDir)
        {
            return true;
        }

        public void SaveUiSettings(string appDir)
        {
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }
    }

    /// <summary>
    /// The layer definitions of the layer breakdown: the methods (with their module) that the detail
    /// view adds as making up a layer, or leaves out of it.
    /// </summary>
    public class LayerDefinitionEditor : UserControl
    {
        private readonly ListBox entries = new ListBox { Dock = DockStyle.Fill };

        public LayerDefinitionEditor()
        {
            Controls.Add(entries);
            Height = 120;
        }

        public void BeginAdd()
        {
            entries.BeginUpdate();
        }

        public void AddNewFilter(string functionName, string modulePath, bool include)
        {
            entries.Items.Add((include ? "+ " : "- ") + functionName + " (" + modulePath + ")");
        }

        public void EndAdd()
        {
            entries.EndUpdate();
        }
    }
}
