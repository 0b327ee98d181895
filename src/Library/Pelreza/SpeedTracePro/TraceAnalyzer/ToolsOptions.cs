/*
 * A modal options dialog for SpeedTraceConfiguration settings. Load copies each setting into a
 * control, and OnClosing writes them all back only when DialogResult is OK. Pie-chart colors live
 * in a static array that the editable virtual tree binds to, and they are stored as one HTML color
 * per line. The test button writes the recording-filter settings into the configuration for the
 * duration of a TestFilters call, shows a summary, and then restores the earlier values. Filter
 * combo boxes are read back by matching their text against pool strings and written by index, so
 * item order and those mappings must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Infralution.Controls.VirtualTree;
using Localization;

namespace Pelreza.SpeedTracePro.TraceAnalyzer
{
	/// <summary>
	/// Summary description for ToolsOptions.
	/// </summary>
	public class ToolsOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// Raised only from button1_Click, and only when a handler is attached; the handler's
		/// result supplies the tick, frequency and call counts for the summary message.
		/// </summary>
		public event OptimizedRecordingFilterDelegate TestFilters;

		/// <summary>
		/// Static, so every dialog instance and the PieChartColors property share one array; tree
		/// edits change its elements in place.
		/// </summary>
		private static PieChartColor[] pieChartColors;

		/// <summary>
		/// Container for designer components such as the tooltip; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.CheckBox cbShowByThread;
		private System.Windows.Forms.GroupBox gbBehavior;
		private System.Windows.Forms.CheckBox cbShowFunctionSignatures;
		private System.Windows.Forms.CheckBox cbShowNamespaces;
		private System.Windows.Forms.CheckBox cbGroupTraceItems;
		private System.Windows.Forms.GroupBox gbTraceSorting;
		private System.Windows.Forms.CheckBox cbTraceEnableAutoFSLShift;
		private System.Windows.Forms.CheckBox cbTraceAllowDataSorting;
		private System.Windows.Forms.GroupBox gbTraceDisplay;
		private System.Windows.Forms.CheckBox cbShowFunctionArgumentsReturnValues;
		private System.Windows.Forms.GroupBox gbProfileSorting;
		private System.Windows.Forms.CheckBox cbProfileEnableAutoFSLShift;
		private System.Windows.Forms.CheckBox cbFixDataSortDirection;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.GroupBox gbHotspots;
		private System.Windows.Forms.GroupBox gbFilters;
		private System.Windows.Forms.CheckBox cbActivateHotspotFilter;
		private System.Windows.Forms.CheckBox cbShowFilteredAncestors;
		private System.Windows.Forms.GroupBox gbDisplay;
		private System.Windows.Forms.ComboBox cbDefaultDurationUnit;
		private System.Windows.Forms.Label lDefaultDurationUnit;
		private System.Windows.Forms.CheckBox cbMarkDirectChildren;
		private System.Windows.Forms.CheckBox cbApplyFiltersOnLoad;
		private System.Windows.Forms.CheckBox cbShowFullModulePaths;
		private System.Windows.Forms.NumericUpDown hotspotThresholdNumbericUpDown;
		private System.Windows.Forms.Label lHotspotPercentage;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.GroupBox gbRecordingFilter;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Label lTscDriftThreshold;
		private System.Windows.Forms.NumericUpDown tscDriftThresholdUpDown;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.GroupBox gbCallerCallee;
		private System.Windows.Forms.CheckBox cbCallChildrenFlat;
		private System.Windows.Forms.CheckBox cbCalleeeChildrenFlat;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox gbGraphics;
		private System.Windows.Forms.Label lShowGraphics;
		private System.Windows.Forms.ComboBox cbShowGraphicsSelection;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.Label lCallStackHistoryThreshold;
		private System.Windows.Forms.NumericUpDown callHistoryThresholdBox;
		private System.Windows.Forms.ComboBox cbDefaultClockWallTime;
		private System.Windows.Forms.Label lDefaultClockWallTime;
		private System.Windows.Forms.CheckBox cbProfilingOverheadCompensation;
		private System.Windows.Forms.NumericUpDown CpuFreqNoisePerDrift;
		private System.Windows.Forms.Label lCpuCiv;
		private System.Windows.Forms.CheckBox cbShowCallHistoryChartByThread;
		private System.Windows.Forms.CheckBox cbUseRichTextFormat;
		private System.Windows.Forms.CheckBox cbUseFullRowSelection;
		private System.Windows.Forms.GroupBox gbPieChartColors;
		/// <summary>
		/// Not added to any container in InitializeComponent; the constructor puts it into
		/// gbPieChartColors and docks it.
		/// </summary>
		private VirtualTreeEx virtualTreeEx1;
		private Column nameColumn;
		private Column valueColumn;
		private NumericUpDown numericUpDown1;
		private Label lClockTimeNoiseFilter;
		private ComboBox cbClockTimeType;
		private Label lClockTimeType;
		private NumericUpDown CIVUpDown;
		private Label lClockTimeEventCiv;
		private GroupBox gbFilterGeneration;
		private ComboBox cbInclusionExlusionTypes;
		private Label lInclusionExclusion;
		private Label lRecordingFilterMaxTicks;
		/// <summary>
		/// Shows the time threshold in microseconds; Load and OnClosing convert it to and from
		/// seconds.
		/// </summary>
		private NumericUpDown cbRecordingFilterWaitTime;
		private Button button1;
		private ComboBox cbRecordingGenerationFilterType;
		private Label lFilterGenerationType;
		private Label lRecordingFilterMaxEntries;
		/// <summary>
		/// Designer maximum is 49999, which Load falls back to when the stored count cannot be
		/// assigned.
		/// </summary>
		private NumericUpDown cbRecordingFilterMethods;
		private Label lTimeDivRuntimeThreshold;
		/// <summary>
		/// Starts hidden and is shown only for the average-based generation types.
		/// </summary>
		private NumericUpDown cbTimeDivRuntimeThreshold;
		private CheckBox cbRecordingFilterActive;
		private Label lHintThreshold;
		private NumericUpDown hintThresholdUpDown;

		/// <summary>
		/// Builds the controls, then attaches the color tree and its data callbacks; the settings
		/// are filled in later by the Load handler.
		/// </summary>
		public ToolsOptions()
		{
			// Must run first, because every control field is null until InitializeComponent
			// creates it.
			InitializeComponent();
			this.Load += new EventHandler(ToolsOptions_Load);
			this.gbPieChartColors.Controls.Add(this.virtualTreeEx1);
			this.virtualTreeEx1.Dock = DockStyle.Fill;
			// Scales the 18-pixel row height by screen DPI over 96; at 144 DPI the row is 18 * 1.5
			// = 27 pixels.
			double dpi = 0;
			using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
			     dpi = g.DpiY;
			this.virtualTreeEx1.RowHeight =(int)(18*(dpi/96.0));
		    // These three handlers supply rows and cells and take back edits, so the tree reads
		    // the static color array directly.
		    this.virtualTreeEx1.GetChildren += OnVirtualTreeGetChildren;
			this.virtualTreeEx1.GetCellData += OnGetCellData;
			this.virtualTreeEx1.SetCellValue += OnSetCellValue;

            this.nameColumn.Sortable = false;
			this.valueColumn.Sortable = false;
			valueColumn.Width = 300;
			nameColumn.Width = 80;
			// The root row stays hidden, so the colors returned as the root's children look like a
			// flat list.
			virtualTreeEx1.ShowRootRow = false;
		}

		/// <summary>
		/// Fills the controls from SpeedTraceConfiguration each time the dialog opens.
		/// </summary>
		private void ToolsOptions_Load(object sender, EventArgs e)
		{
			// The duration items are inserted before SelectedItem is assigned, because selection
			// works by matching the stored string against these items.
			this.cbDefaultDurationUnit.Items.Insert(0, StringPool.GetString(8974));
			this.cbDefaultDurationUnit.Items.Insert(1, StringPool.GetString(8983));
			this.cbDefaultDurationUnit.Items.Insert(2, StringPool.GetString(8986));
			this.cbDefaultDurationUnit.Items.Insert(3, StringPool.GetString(8991));
			this.cbDefaultDurationUnit.Items.Insert(4, StringPool.GetString(8996));
			this.cbDefaultDurationUnit.Items.Insert(5, StringPool.GetString(9001));
			this.cbDefaultDurationUnit.Items.Insert(6, StringPool.GetString(9014));
			this.cbDefaultDurationUnit.SelectedItem = SpeedTraceConfiguration.DefaultDurationUnit;
			this.cbDefaultClockWallTime.SelectedItem = SpeedTraceConfiguration.DefaultClockWallTime;
			this.cbShowByThread.Checked = SpeedTraceConfiguration.ShowByThread;
			this.cbShowCallHistoryChartByThread.Checked = SpeedTraceConfiguration.ShowCallHistoryChartByThread;
			this.cbApplyFiltersOnLoad.Checked = SpeedTraceConfiguration.ApplyFiltersOnLoad;
			this.cbShowNamespaces.Checked = SpeedTraceConfiguration.ShowNamespaces;
			this.cbUseRichTextFormat.Checked = SpeedTraceConfiguration.UseRichTextFormat;
			this.cbUseFullRowSelection.Checked = SpeedTraceConfiguration.UseFullRowSelection;
			this.cbShowFunctionSignatures.Checked = SpeedTraceConfiguration.ShowFunctionSignatures;
			this.cbShowFullModulePaths.Checked = SpeedTraceConfiguration.ShowFullModulePaths;
			this.cbMarkDirectChildren.Checked = SpeedTraceConfiguration.MarkDirectChildrenOnSelect;
			// The stored threshold is scaled by 1000 for display, so 0.005 shows as 5.00;
			// OnClosing divides by 1000. NumericUpDown throws if a value falls outside its range.
			this.hotspotThresholdNumbericUpDown.Value = (decimal)SpeedTraceConfiguration.HotspotDefaultThreshold * 1000;
			this.cbActivateHotspotFilter.Checked = SpeedTraceConfiguration.ProfileActivateHotspotFilter;
			this.cbShowFilteredAncestors.Checked = SpeedTraceConfiguration.ProfileShowFilteredAncestors;
			this.cbFixDataSortDirection.Checked = SpeedTraceConfiguration.ProfileFixDataSortDirection;
			this.cbProfileEnableAutoFSLShift.Checked = SpeedTraceConfiguration.ProfileEnableAutoFSLShift;
			this.cbGroupTraceItems.Checked = SpeedTraceConfiguration.TraceGroupTraceItems;
			this.cbShowFunctionArgumentsReturnValues.Checked = SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues;
			this.cbTraceAllowDataSorting.Checked = SpeedTraceConfiguration.TraceAllowDataSorting;
			this.cbTraceEnableAutoFSLShift.Checked = SpeedTraceConfiguration.TraceEnableAutoFSLShift;
			this.cbTimeDivRuntimeThreshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold);
			// Seconds become microseconds for display, so 0.0025 s shows as 2500.00; OnClosing
			// divides by 1,000,000.
			this.cbRecordingFilterWaitTime.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds*1000000.0);
			// If the stored count cannot be assigned, for example because it exceeds 49999, the
			// control falls back to its Maximum.
			try { this.cbRecordingFilterMethods.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries);}
			catch { this.cbRecordingFilterMethods.Value = this.cbRecordingFilterMethods.Maximum; }
			this.tscDriftThresholdUpDown.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingTSCDriftThreshold);
			this.CpuFreqNoisePerDrift.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingCPUCIV);
			this.CIVUpDown.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV);
			this.numericUpDown1.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold);
			this.cbClockTimeType.Text = SpeedTraceConfiguration.TraceProcessionClockTimeType;
			this.cbProfilingOverheadCompensation.Checked = Convert.ToBoolean(SpeedTraceConfiguration.TraceProcessionEnableProfilerOverheadValidation);
			this.callHistoryThresholdBox.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold);
			this.cbCallChildrenFlat.Checked = SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat;
			this.cbCalleeeChildrenFlat.Checked = SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;
			// Setting SelectedIndex on the generation combo raises its SelectedIndexChanged
			// handler, which shows and hides the threshold controls that fit the chosen type.
			this.FilterComboTypeSet(SpeedTraceConfiguration.RecordingFilterGenerationType);
			this.FilterExclusionTypeSet(SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);
			// The stored value is used directly as an index into the three graphics items.
			this.cbShowGraphicsSelection.SelectedIndex = SpeedTraceConfiguration.ProfileShowGraphics;
			cbRecordingFilterActive.Checked = SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint;
			hintThresholdUpDown.Value = SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHintThreshold;

			// A null setting keeps whatever array the static field already holds, or the defaults
			// when it holds none. The tree is then bound to that same array.
			pieChartColors = GetPieChartColorsFromString(SpeedTraceConfiguration.PieChartColors) ?? MakeRainbow();
			virtualTreeEx1.DataSource = pieChartColors;
		}

		/// <summary>
		/// Calls the base first, then saves only when the dialog was closed with OK; Cancel or the
		/// window's close box leave the configuration unchanged.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if (DialogResult == DialogResult.OK)
			{
				SpeedTraceConfiguration.ShowByThread						= this.cbShowByThread.Checked;
				SpeedTraceConfiguration.ShowCallHistoryChartByThread		= this.cbShowCallHistoryChartByThread.Checked;
				SpeedTraceConfiguration.ApplyFiltersOnLoad					= this.cbApplyFiltersOnLoad.Checked;
				SpeedTraceConfiguration.ShowNamespaces						= this.cbShowNamespaces.Checked;
				SpeedTraceConfiguration.UseRichTextFormat					= this.cbUseRichTextFormat.Checked;
				SpeedTraceConfiguration.UseFullRowSelection					= this.cbUseFullRowSelection.Checked;
				SpeedTraceConfiguration.ShowFunctionSignatures				= this.cbShowFunctionSignatures.Checked;
				SpeedTraceConfiguration.ShowFullModulePaths					= this.cbShowFullModulePaths.Checked;
				SpeedTraceConfiguration.MarkDirectChildrenOnSelect			= this.cbMarkDirectChildren.Checked;
				// Reverses the factor of 1000 applied in Load.
				SpeedTraceConfiguration.HotspotDefaultThreshold				= Convert.ToDouble(this.hotspotThresholdNumbericUpDown.Value)/1000.0;
				SpeedTraceConfiguration.ProfileActivateHotspotFilter		= this.cbActivateHotspotFilter.Checked;
				SpeedTraceConfiguration.ProfileShowFilteredAncestors		= this.cbShowFilteredAncestors.Checked;
				SpeedTraceConfiguration.ProfileFixDataSortDirection			= this.cbFixDataSortDirection.Checked;
				SpeedTraceConfiguration.ProfileEnableAutoFSLShift			= this.cbProfileEnableAutoFSLShift.Checked;
				SpeedTraceConfiguration.TraceGroupTraceItems				= this.cbGroupTraceItems.Checked;
				SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues= this.cbShowFunctionArgumentsReturnValues.Checked;
				SpeedTraceConfiguration.TraceAllowDataSorting				= this.cbTraceAllowDataSorting.Checked;
				SpeedTraceConfiguration.TraceEnableAutoFSLShift				= this.cbTraceEnableAutoFSLShift.Checked;
				// A DropDownList combo can have no selection, and the stored unit is left as it
				// was in that case.
				if (this.cbDefaultDurationUnit.SelectedItem != null)
					SpeedTraceConfiguration.DefaultDurationUnit				= this.cbDefaultDurationUnit.SelectedItem.ToString();
				// The exception thrown by a null SelectedItem is swallowed, which keeps the
				// previous wall-time setting.
				try { SpeedTraceConfiguration.DefaultClockWallTime			= this.cbDefaultClockWallTime.SelectedItem.ToString();} catch {}

				SpeedTraceConfiguration.TraceProcessingTSCDriftThreshold	= (double)tscDriftThresholdUpDown.Value;
				SpeedTraceConfiguration.TraceProcessionEnableProfilerOverheadValidation=cbProfilingOverheadCompensation.Checked;
				SpeedTraceConfiguration.TraceProcessingCPUCIV				= (double)this.CpuFreqNoisePerDrift.Value;
				SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold=(int)numericUpDown1.Value;
				SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV	= (int)this.CIVUpDown.Value;
				SpeedTraceConfiguration.TraceProcessionClockTimeType=this.cbClockTimeType.Text;
				SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold = (double)this.callHistoryThresholdBox.Value;
				SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat = this.cbCalleeeChildrenFlat.Checked;
				SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat = this.cbCallChildrenFlat.Checked;
				// Both filter types are read from combo text through the mapping helpers rather
				// than from SelectedIndex.
				SpeedTraceConfiguration.RecordingFilterGenerationType		= (int) TreatTypedSelection();
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType=(int) TreatTypedSelectionInclusionExclusion();
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = (double) cbTimeDivRuntimeThreshold.Value;
				// Converts microseconds back to seconds, so 2500.00 becomes 0.0025.
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = (double) cbRecordingFilterWaitTime.Value/1000000;
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries	= (int) cbRecordingFilterMethods.Value;
				SpeedTraceConfiguration.ProfileShowGraphics				= cbShowGraphicsSelection.SelectedIndex;
				SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint	= cbRecordingFilterActive.Checked;
				SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHintThreshold = hintThresholdUpDown.Value;
				// Serializes the shared array, including any edits made in the tree while the
				// dialog was open.
				SpeedTraceConfiguration.PieChartColors = GetPieChartColorsAsString();
			}
		}

		/// <summary>
		/// Writes one line per color through ColorTranslator.ToHtml; for example Color.FromArgb(60,
		/// 100, 148) becomes #3C6494. AppendLine leaves a line break after every entry, including
		/// the last.
		/// </summary>
		private static string GetPieChartColorsAsString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(var cr in pieChartColors)
			{
				sb.AppendLine(ColorTranslator.ToHtml(cr.Color));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Parses the format written by GetPieChartColorsAsString. A null input returns the current
		/// static array, which may itself be null.
		/// </summary>
		private static PieChartColor[] GetPieChartColorsFromString(string colors)
		{
			if(colors==null)
				return pieChartColors;
			//Split in lines
			var parts = colors.Split(new char[] { '\n' });
			//Add each partline as a color
			List<PieChartColor> colorList = new List<PieChartColor>();
			foreach (var part in parts)
			{
				// Removes the '\r' that AppendLine leaves before each '\n', so both CRLF and LF
				// text parse.
				var cpart = part.Trim(new char[] { '\r' });
				// Skips blank lines, including the empty piece after the final line break. Text
				// with no colors therefore yields an empty array, not null, and callers' rainbow
				// fallback does not apply to it.
				if (string.IsNullOrEmpty(cpart)) continue;
				var color = new PieChartColor(ColorTranslator.FromHtml(cpart));
				colorList.Add(color);
			}

			return colorList.ToArray();
		}

		/// <summary>
		/// DialogResult is set before Close so that OnClosing sees OK and saves.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Previews the effect of the recording filter. While TestFilters runs,
		/// SpeedTraceConfiguration holds the form's unsaved filter values, and finally restores the
		/// five saved values even if the handler throws.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			var recFilter = SpeedTraceConfiguration.RecordingFilterGenerationType;
			var idEx = SpeedTraceConfiguration.RecordingFilterInclusionExclusionType;
			var fremt = SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold;
			var frwt = SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds;
			var frm = SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries;
			try
			{
				SpeedTraceConfiguration.RecordingFilterGenerationType = (int)TreatTypedSelection();
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType = (int)TreatTypedSelectionInclusionExclusion();
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = (double)cbTimeDivRuntimeThreshold.Value;
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = (double)cbRecordingFilterWaitTime.Value / 1000000;
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = (int)cbRecordingFilterMethods.Value;
				if(TestFilters!=null)
				{
					var fr = TestFilters(TreatTypedSelection(), TreatTypedSelectionInclusionExclusion());
					// Converts lost ticks to milliseconds by dividing by CpuFrequency and
					// multiplying by 1000; 6,000,000 ticks at 3,000,000,000 gives 2.
					var timeSaved = ((double)fr.LostTimeCoverage/(double) fr.CpuFrequency)* 1000;
					var overheadSaved = ((double)fr.ReducedOverhead/(double) fr.CpuFrequency)*1000;
					// Expresses lost time as a percentage of the total time without the filter.
					// Double division by zero yields Infinity or NaN rather than an exception.
					var tcHighSaved = 100 * (double)fr.LostTimeCoverage / (double)fr.SumTimeWithoutFilter;
					// The percentage of calls removed; 200 calls with the filter against 1000
					// without gives 100 * (1 - 0.2) = 80.
					var percSmaller = 100*(1-(double)fr.CallsWithFilter/(double)fr.CallsWithoutFilter);

					var recResult = string.Format(StringPool.GetString(9017), fr.ReducedCalls.ToString(StringPool.GetString(7889)), percSmaller.ToString(StringPool.GetString(7858)), overheadSaved.ToString(StringPool.GetString(7858)), timeSaved.ToString(StringPool.GetString(7858)), tcHighSaved.ToString(StringPool.GetString(7858)));
					MessageBox.Show(this, recResult, StringPool.GetString(9197),MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			finally
			{
				SpeedTraceConfiguration.RecordingFilterGenerationType = recFilter;
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType = idEx;
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = fremt;
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = frm;
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = frwt;
			}
		}

		/// <summary>
		/// Maps the combo text to an enum by comparing it with the same pool strings that fill the
		/// combo's items.
		/// </summary>
		private FilterInclusionExclusionType TreatTypedSelectionInclusionExclusion()
		{
			// Empty text falls back to string 9232, and any text matching none of the three items
			// ends at the final Exclusion return.
			var text = StringPool.GetString(9232);
			if(!string.IsNullOrEmpty(cbInclusionExlusionTypes.Text))
				text = cbInclusionExlusionTypes.Text;
			if (text == StringPool.GetString(9251))
				return FilterInclusionExclusionType.Inclusion;
			if (text == StringPool.GetString(9280))
				return FilterInclusionExclusionType.Exclusion;
			if (text == StringPool.GetString(8974))
				return FilterInclusionExclusionType.Auto;
			return FilterInclusionExclusionType.Exclusion;
		}

		/// <summary>
		/// Empty text falls back to string 9309, the first item, so both an empty selection and
		/// unknown text give AvgTotalTime.
		/// </summary>
		private FilterGenerationType TreatTypedSelection()
		{
			var text = StringPool.GetString(9309);
			if(!string.IsNullOrEmpty(cbRecordingGenerationFilterType.Text))
				text = cbRecordingGenerationFilterType.Text;
			if (text == StringPool.GetString(9309))
				return FilterGenerationType.AvgTotalTime;
			if (text == StringPool.GetString(9338))
				return FilterGenerationType.AvgOwnTime;
			if (text == StringPool.GetString(9363))
				return FilterGenerationType.SumTotalTime;
			if (text == StringPool.GetString(9392))
				return FilterGenerationType.SumOwnTime;
			return FilterGenerationType.AvgTotalTime;
		}

		/// <summary>
		/// Turns a stored enum value into a combo index; unknown values select index 0. Indexes 0
		/// to 3 must follow the item order 9309, 9338, 9363, 9392 set in InitializeComponent.
		/// </summary>
		private void FilterComboTypeSet(int t)
		{
			int idx = 0;
			switch((FilterGenerationType)t)
			{
				case FilterGenerationType.AvgTotalTime:
					idx = 0;break;
				case FilterGenerationType.AvgOwnTime:
					idx = 1;break;
				case FilterGenerationType.SumTotalTime:
					idx = 2;break;
				case FilterGenerationType.SumOwnTime:
					idx = 3;break;
				default:
					idx = 0;break;
			}
			cbRecordingGenerationFilterType.SelectedIndex = idx;
		}

		/// <summary>
		/// Same as FilterComboTypeSet for inclusion and exclusion; indexes 0 to 2 follow the items
		/// 9251, 9280, 8974, and unknown values select 0.
		/// </summary>
		private void FilterExclusionTypeSet(int t)
		{
			int idx =0;
			switch((FilterInclusionExclusionType)t)
			{
				case FilterInclusionExclusionType.Inclusion:
					idx = 0;break;
				case FilterInclusionExclusionType.Exclusion:
					idx = 1;break;
				case FilterInclusionExclusionType.Auto:
					idx = 2;break;
				default:
					idx =0 ;break;
			}
			cbInclusionExlusionTypes.SelectedIndex = idx;
		}

		/// <summary>
		/// The average types hide the wait-time pair and show the ratio pair; the sum types do the
		/// reverse.
		/// </summary>
		private void cbRecordingGenerationFilterType_SelectedIndexChanged(object sender, EventArgs e)
		{
			var typ = TreatTypedSelection();
			switch(typ)
			{
				case FilterGenerationType.AvgOwnTime:
				case FilterGenerationType.AvgTotalTime:
					lRecordingFilterMaxTicks.Visible = false;
					cbRecordingFilterWaitTime.Visible = false;
					// The ratio label and box take over the wait-time controls' position. They are
					// not moved back, which does not matter because they are hidden in the sum
					// case.
					lTimeDivRuntimeThreshold.Location = lRecordingFilterMaxTicks.Location;
					cbTimeDivRuntimeThreshold.Location = cbRecordingFilterWaitTime.Location;
					lTimeDivRuntimeThreshold.Visible = true;
					cbTimeDivRuntimeThreshold.Visible = true;
					break;
				case FilterGenerationType.SumOwnTime:
				case FilterGenerationType.SumTotalTime:
					lRecordingFilterMaxTicks.Visible = true;
					cbRecordingFilterWaitTime.Visible = true;
					lTimeDivRuntimeThreshold.Visible = false;
					cbTimeDivRuntimeThreshold.Visible = false;
					break;
			}

		}

		/// <summary>
		/// Lazily builds the shared array from the stored string, or from MakeRainbow when that
		/// yields null. The setter replaces the array, and the next Load of the dialog replaces it
		/// again.
		/// </summary>
		internal static PieChartColor[] PieChartColors
		{
			get
			{
				if (pieChartColors == null)
				{
					pieChartColors = GetPieChartColorsFromString(SpeedTraceConfiguration.PieChartColors);
					if(pieChartColors==null) pieChartColors = MakeRainbow();
				}
				return pieChartColors;
			}
			set
			{
				pieChartColors = value;
			}
		}

		/// <summary>
		/// Returns a new array of 21 default colors on each call, so callers never share an
		/// instance.
		/// </summary>
		private static PieChartColor[] MakeRainbow()
		{
			return new PieChartColor[]
			{
				new PieChartColor(Color.FromArgb(60, 100, 148)),
				new PieChartColor(Color.FromArgb(150, 61, 59)),
				new PieChartColor(Color.FromArgb(121, 146, 68)),
				new PieChartColor(Color.FromArgb(99, 77, 126)),
				new PieChartColor(Color.FromArgb(57, 134, 155)),
				new PieChartColor(Color.FromArgb(194, 117, 53)),
				new PieChartColor(Color.FromArgb(73, 120, 177)),
				new PieChartColor(Color.FromArgb(179, 74, 71)),
				new PieChartColor(Color.FromArgb(119, 93, 151)),
				new PieChartColor(Color.FromArgb(145, 175, 83)),
				new PieChartColor(Color.FromArgb(70, 161, 185)),
				new PieChartColor(Color.FromArgb(231, 140, 65)),
				new PieChartColor(Color.FromArgb(126, 155, 200)),
				new PieChartColor(Color.FromArgb(202, 126, 125)),
				new PieChartColor(Color.FromArgb(174, 198, 131)),
				new PieChartColor(Color.FromArgb(155, 137, 179)),
				new PieChartColor(Color.FromArgb(124, 187, 207)),
				new PieChartColor(Color.FromArgb(248, 170, 121)),
				new PieChartColor(Color.FromArgb(182, 195, 220)),
				new PieChartColor(Color.FromArgb(221, 182, 181)),
				new PieChartColor(Color.FromArgb(192, 192, 192)),
			};
		}

		/// <summary>
		/// Only the hidden level-0 root gets children, the color array itself, so color rows have
		/// no children and the list stays one level deep.
		/// </summary>
		private void OnVirtualTreeGetChildren(object sender, GetChildrenEventArgs e)
		{
			if (e.Row.Level == 0)
			{
				e.Children = pieChartColors;
			}
		}

		/// <summary>
		/// A null edit is ignored. Otherwise the new color is written into the PieChartColor object
		/// held by the static array.
		/// </summary>
		private void OnSetCellValue(object sender, SetCellValueEventArgs e)
		{
			if (e.NewValue == null) return;
			PieChartColor color = e.Row.Item as PieChartColor;
			color.Color = (Color) e.NewValue;
		}

		/// <summary>
		/// Chooses a cell by column Name. Strings 9417 and 9434 are the names that
		/// InitializeComponent gives nameColumn and valueColumn.
		/// </summary>
		private void OnGetCellData(object sender, GetCellDataEventArgs e)
		{
			PieChartColor color = e.Row.Item as PieChartColor;
			string columnName = e.Column.Name;
			if (columnName == StringPool.GetString(9417))
			{
				// The name column shows the row's index instead of a stored label.
				e.CellData.Value = e.Row.RowIndex;
			}
			else if (columnName == StringPool.GetString(9434))
			{
				// The value column shows the color with a preview and edits it through a
				// UniversalEditBox; the edited value comes back through OnSetCellValue.
				e.CellData.Value = color.Color;
				e.CellData.ShowPreview = true;
				e.Column.CellEditor = new CellEditor(new Infralution.Controls.UniversalEditBox());
			}
		}

		private void cbShowByThread_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void lHotspotPercentage_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void hotspotThresholdNumbericUpDown_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbActivateHotspotFilter_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbShowFilteredAncestors_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbFixDataSortDirection_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbProfileEnableAutoFSLShift_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbGroupTraceItems_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbShowFunctionArgumentsReturnValues_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbTraceAllowDataSorting_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbTraceEnableAutoFSLShift_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbApplyFiltersOnLoad_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbShowNamespaces_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbShowFunctionSignatures_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbShowFullModulePaths_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbMarkDirectChildren_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

		}

		private void cbCallChildrenFlat_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Disposes the designer container, and with it the tooltip, before the base form releases
		/// its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out every control. The pie-chart color group box is left empty here,
		/// the ratio controls and the clock-event CIV controls start hidden, and all names and
		/// captions come from StringPool.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.gbDisplay = new System.Windows.Forms.GroupBox();
			this.cbUseFullRowSelection = new System.Windows.Forms.CheckBox();
			this.cbUseRichTextFormat = new System.Windows.Forms.CheckBox();
			this.cbDefaultClockWallTime = new System.Windows.Forms.ComboBox();
			this.lDefaultClockWallTime = new System.Windows.Forms.Label();
			this.cbShowFullModulePaths = new System.Windows.Forms.CheckBox();
			this.cbShowFunctionSignatures = new System.Windows.Forms.CheckBox();
			this.cbShowNamespaces = new System.Windows.Forms.CheckBox();
			this.cbDefaultDurationUnit = new System.Windows.Forms.ComboBox();
			this.lDefaultDurationUnit = new System.Windows.Forms.Label();
			this.cbMarkDirectChildren = new System.Windows.Forms.CheckBox();
			this.gbFilters = new System.Windows.Forms.GroupBox();
			this.cbApplyFiltersOnLoad = new System.Windows.Forms.CheckBox();
			this.gbBehavior = new System.Windows.Forms.GroupBox();
			this.cbShowByThread = new System.Windows.Forms.CheckBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.gbGraphics = new System.Windows.Forms.GroupBox();
			this.lShowGraphics = new System.Windows.Forms.Label();
			this.cbShowGraphicsSelection = new System.Windows.Forms.ComboBox();
			this.gbHotspots = new System.Windows.Forms.GroupBox();
			this.hotspotThresholdNumbericUpDown = new System.Windows.Forms.NumericUpDown();
			this.lHotspotPercentage = new System.Windows.Forms.Label();
			this.cbShowFilteredAncestors = new System.Windows.Forms.CheckBox();
			this.cbActivateHotspotFilter = new System.Windows.Forms.CheckBox();
			this.gbProfileSorting = new System.Windows.Forms.GroupBox();
			this.cbProfileEnableAutoFSLShift = new System.Windows.Forms.CheckBox();
			this.cbFixDataSortDirection = new System.Windows.Forms.CheckBox();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.gbPieChartColors = new System.Windows.Forms.GroupBox();
			this.gbCallerCallee = new System.Windows.Forms.GroupBox();
			this.cbCallChildrenFlat = new System.Windows.Forms.CheckBox();
			this.cbCalleeeChildrenFlat = new System.Windows.Forms.CheckBox();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.cbShowCallHistoryChartByThread = new System.Windows.Forms.CheckBox();
			this.lCallStackHistoryThreshold = new System.Windows.Forms.Label();
			this.callHistoryThresholdBox = new System.Windows.Forms.NumericUpDown();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.gbTraceSorting = new System.Windows.Forms.GroupBox();
			this.cbTraceEnableAutoFSLShift = new System.Windows.Forms.CheckBox();
			this.cbTraceAllowDataSorting = new System.Windows.Forms.CheckBox();
			this.gbTraceDisplay = new System.Windows.Forms.GroupBox();
			this.cbGroupTraceItems = new System.Windows.Forms.CheckBox();
			this.cbShowFunctionArgumentsReturnValues = new System.Windows.Forms.CheckBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.gbRecordingFilter = new System.Windows.Forms.GroupBox();
			this.lHintThreshold = new System.Windows.Forms.Label();
			this.hintThresholdUpDown = new System.Windows.Forms.NumericUpDown();
			this.gbFilterGeneration = new System.Windows.Forms.GroupBox();
			this.cbInclusionExlusionTypes = new System.Windows.Forms.ComboBox();
			this.lInclusionExclusion = new System.Windows.Forms.Label();
			this.lRecordingFilterMaxTicks = new System.Windows.Forms.Label();
			this.cbRecordingFilterWaitTime = new System.Windows.Forms.NumericUpDown();
			this.button1 = new System.Windows.Forms.Button();
			this.cbRecordingGenerationFilterType = new System.Windows.Forms.ComboBox();
			this.lFilterGenerationType = new System.Windows.Forms.Label();
			this.lRecordingFilterMaxEntries = new System.Windows.Forms.Label();
			this.cbRecordingFilterMethods = new System.Windows.Forms.NumericUpDown();
			this.lTimeDivRuntimeThreshold = new System.Windows.Forms.Label();
			this.cbTimeDivRuntimeThreshold = new System.Windows.Forms.NumericUpDown();
			this.cbRecordingFilterActive = new System.Windows.Forms.CheckBox();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.CIVUpDown = new System.Windows.Forms.NumericUpDown();
			this.lClockTimeEventCiv = new System.Windows.Forms.Label();
			this.cbClockTimeType = new System.Windows.Forms.ComboBox();
			this.lClockTimeType = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.lClockTimeNoiseFilter = new System.Windows.Forms.Label();
			this.cbProfilingOverheadCompensation = new System.Windows.Forms.CheckBox();
			this.CpuFreqNoisePerDrift = new System.Windows.Forms.NumericUpDown();
			this.lCpuCiv = new System.Windows.Forms.Label();
			this.lTscDriftThreshold = new System.Windows.Forms.Label();
			this.tscDriftThresholdUpDown = new System.Windows.Forms.NumericUpDown();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.virtualTreeEx1 = new VirtualTreeEx();
			this.nameColumn = new Column();
			this.valueColumn = new Column();
			this.tabMain.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.gbDisplay.SuspendLayout();
			this.gbFilters.SuspendLayout();
			this.gbBehavior.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.gbGraphics.SuspendLayout();
			this.gbHotspots.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.hotspotThresholdNumbericUpDown)).BeginInit();
			this.gbProfileSorting.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.gbCallerCallee.SuspendLayout();
			this.tabPage7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.callHistoryThresholdBox)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.gbTraceSorting.SuspendLayout();
			this.gbTraceDisplay.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.gbRecordingFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.hintThresholdUpDown)).BeginInit();
			this.gbFilterGeneration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbRecordingFilterWaitTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbRecordingFilterMethods)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbTimeDivRuntimeThreshold)).BeginInit();
			this.tabPage5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CIVUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CpuFreqNoisePerDrift)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tscDriftThresholdUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).BeginInit();
			this.SuspendLayout();
			// 
			// OK
			// 
			this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OK.Location = new System.Drawing.Point(343, 536);
			this.OK.Name = StringPool.GetString(9457);
			this.OK.Size = new System.Drawing.Size(75, 29);
			this.OK.TabIndex = 1;
			this.OK.Text = StringPool.GetString(9474);
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.okButton_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(424, 536);
			this.Cancel.Name = StringPool.GetString(8424);
			this.Cancel.Size = new System.Drawing.Size(75, 29);
			this.Cancel.TabIndex = 2;
			this.Cancel.Text = StringPool.GetString(8449);
			this.Cancel.UseVisualStyleBackColor = true;
			// 
			// tabMain
			// 
			this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabMain.Controls.Add(this.tabPage1);
			this.tabMain.Controls.Add(this.tabPage3);
			this.tabMain.Controls.Add(this.tabPage6);
			this.tabMain.Controls.Add(this.tabPage7);
			this.tabMain.Controls.Add(this.tabPage2);
			this.tabMain.Controls.Add(this.tabPage4);
			this.tabMain.Controls.Add(this.tabPage5);
			this.tabMain.Location = new System.Drawing.Point(1, -1);
			this.tabMain.Name = StringPool.GetString(9479);
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(498, 535);
			this.tabMain.TabIndex = 3;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.gbDisplay);
			this.tabPage1.Controls.Add(this.gbFilters);
			this.tabPage1.Controls.Add(this.gbBehavior);
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = StringPool.GetString(9504);
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(464, 506);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = StringPool.GetString(9533);
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// gbDisplay
			// 
			this.gbDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbDisplay.Controls.Add(this.cbUseFullRowSelection);
			this.gbDisplay.Controls.Add(this.cbUseRichTextFormat);
			this.gbDisplay.Controls.Add(this.cbDefaultClockWallTime);
			this.gbDisplay.Controls.Add(this.lDefaultClockWallTime);
			this.gbDisplay.Controls.Add(this.cbShowFullModulePaths);
			this.gbDisplay.Controls.Add(this.cbShowFunctionSignatures);
			this.gbDisplay.Controls.Add(this.cbShowNamespaces);
			this.gbDisplay.Controls.Add(this.cbDefaultDurationUnit);
			this.gbDisplay.Controls.Add(this.lDefaultDurationUnit);
			this.gbDisplay.Controls.Add(this.cbMarkDirectChildren);
			this.gbDisplay.Location = new System.Drawing.Point(6, 167);
			this.gbDisplay.Name = StringPool.GetString(9548);
			this.gbDisplay.Size = new System.Drawing.Size(451, 314);
			this.gbDisplay.TabIndex = 10;
			this.gbDisplay.TabStop = false;
			this.gbDisplay.Text = StringPool.GetString(9567);
			// 
			// cbUseFullRowSelection
			// 
			this.cbUseFullRowSelection.AutoSize = true;
			this.cbUseFullRowSelection.Location = new System.Drawing.Point(17, 281);
			this.cbUseFullRowSelection.Name = StringPool.GetString(9592);
			this.cbUseFullRowSelection.Size = new System.Drawing.Size(167, 20);
			this.cbUseFullRowSelection.TabIndex = 14;
			this.cbUseFullRowSelection.Text = StringPool.GetString(9647);
			this.cbUseFullRowSelection.UseVisualStyleBackColor = true;
			// 
			// cbUseRichTextFormat
			// 
			this.cbUseRichTextFormat.AutoSize = true;
			this.cbUseRichTextFormat.Location = new System.Drawing.Point(17, 251);
			this.cbUseRichTextFormat.Name = StringPool.GetString(9692);
			this.cbUseRichTextFormat.Size = new System.Drawing.Size(158, 20);
			this.cbUseRichTextFormat.TabIndex = 13;
			this.cbUseRichTextFormat.Text = StringPool.GetString(9743);
			this.cbUseRichTextFormat.UseVisualStyleBackColor = true;
			// 
			// cbDefaultClockWallTime
			// 
			this.cbDefaultClockWallTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDefaultClockWallTime.FormattingEnabled = true;
			this.cbDefaultClockWallTime.Items.AddRange(new object[] {
			StringPool.GetString(9784),
			StringPool.GetString(9805)});
			this.cbDefaultClockWallTime.Location = new System.Drawing.Point(179, 37);
			this.cbDefaultClockWallTime.Name = StringPool.GetString(9822);
			this.cbDefaultClockWallTime.Size = new System.Drawing.Size(202, 24);
			this.cbDefaultClockWallTime.TabIndex = 12;
			// 
			// lDefaultClockWallTime
			// 
			this.lDefaultClockWallTime.AutoSize = true;
			this.lDefaultClockWallTime.Location = new System.Drawing.Point(13, 41);
			this.lDefaultClockWallTime.Name = StringPool.GetString(9863);
			this.lDefaultClockWallTime.Size = new System.Drawing.Size(110, 16);
			this.lDefaultClockWallTime.TabIndex = 11;
			this.lDefaultClockWallTime.Text = StringPool.GetString(9898);
			// 
			// cbShowFullModulePaths
			// 
			this.cbShowFullModulePaths.AutoSize = true;
			this.cbShowFullModulePaths.Location = new System.Drawing.Point(17, 191);
			this.cbShowFullModulePaths.Name = StringPool.GetString(9929);
			this.cbShowFullModulePaths.Size = new System.Drawing.Size(171, 20);
			this.cbShowFullModulePaths.TabIndex = 10;
			this.cbShowFullModulePaths.Text = StringPool.GetString(9976);
			this.cbShowFullModulePaths.UseVisualStyleBackColor = true;
			this.cbShowFullModulePaths.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowFullModulePaths_HelpRequested);
			// 
			// cbShowFunctionSignatures
			// 
			this.cbShowFunctionSignatures.AutoSize = true;
			this.cbShowFunctionSignatures.Location = new System.Drawing.Point(17, 161);
			this.cbShowFunctionSignatures.Name = StringPool.GetString(10021);
			this.cbShowFunctionSignatures.Size = new System.Drawing.Size(182, 20);
			this.cbShowFunctionSignatures.TabIndex = 1;
			this.cbShowFunctionSignatures.Text = StringPool.GetString(10066);
			this.cbShowFunctionSignatures.UseVisualStyleBackColor = true;
			this.cbShowFunctionSignatures.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowFunctionSignatures_HelpRequested);
			// 
			// cbShowNamespaces
			// 
			this.cbShowNamespaces.AutoSize = true;
			this.cbShowNamespaces.Location = new System.Drawing.Point(17, 131);
			this.cbShowNamespaces.Name = StringPool.GetString(10115);
			this.cbShowNamespaces.Size = new System.Drawing.Size(147, 20);
			this.cbShowNamespaces.TabIndex = 0;
			this.cbShowNamespaces.Text = StringPool.GetString(10160);
			this.cbShowNamespaces.UseVisualStyleBackColor = true;
			this.cbShowNamespaces.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowNamespaces_HelpRequested);
			// 
			// cbDefaultDurationUnit
			// 
			this.cbDefaultDurationUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDefaultDurationUnit.FormattingEnabled = true;
			this.cbDefaultDurationUnit.Location = new System.Drawing.Point(179, 80);
			this.cbDefaultDurationUnit.Name = StringPool.GetString(10191);
			this.cbDefaultDurationUnit.Size = new System.Drawing.Size(202, 24);
			this.cbDefaultDurationUnit.TabIndex = 9;
			// 
			// lDefaultDurationUnit
			// 
			this.lDefaultDurationUnit.AutoSize = true;
			this.lDefaultDurationUnit.Location = new System.Drawing.Point(14, 83);
			this.lDefaultDurationUnit.Name = StringPool.GetString(10244);
			this.lDefaultDurationUnit.Size = new System.Drawing.Size(131, 16);
			this.lDefaultDurationUnit.TabIndex = 8;
			this.lDefaultDurationUnit.Text = StringPool.GetString(10283);
			// 
			// cbMarkDirectChildren
			// 
			this.cbMarkDirectChildren.AutoSize = true;
			this.cbMarkDirectChildren.Location = new System.Drawing.Point(17, 221);
			this.cbMarkDirectChildren.Name = StringPool.GetString(10328);
			this.cbMarkDirectChildren.Size = new System.Drawing.Size(210, 20);
			this.cbMarkDirectChildren.TabIndex = 0;
			this.cbMarkDirectChildren.Text = StringPool.GetString(10397);
			this.cbMarkDirectChildren.UseVisualStyleBackColor = true;
			this.cbMarkDirectChildren.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbMarkDirectChildren_HelpRequested);
			// 
			// gbFilters
			// 
			this.gbFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbFilters.Controls.Add(this.cbApplyFiltersOnLoad);
			this.gbFilters.Location = new System.Drawing.Point(6, 86);
			this.gbFilters.Name = StringPool.GetString(10458);
			this.gbFilters.Size = new System.Drawing.Size(451, 67);
			this.gbFilters.TabIndex = 9;
			this.gbFilters.TabStop = false;
			this.gbFilters.Text = StringPool.GetString(10477);
			// 
			// cbApplyFiltersOnLoad
			// 
			this.cbApplyFiltersOnLoad.AutoSize = true;
			this.cbApplyFiltersOnLoad.Location = new System.Drawing.Point(16, 30);
			this.cbApplyFiltersOnLoad.Name = StringPool.GetString(10490);
			this.cbApplyFiltersOnLoad.Size = new System.Drawing.Size(157, 20);
			this.cbApplyFiltersOnLoad.TabIndex = 10;
			this.cbApplyFiltersOnLoad.Text = StringPool.GetString(10543);
			this.cbApplyFiltersOnLoad.UseVisualStyleBackColor = true;
			this.cbApplyFiltersOnLoad.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbApplyFiltersOnLoad_HelpRequested);
			// 
			// gbBehavior
			// 
			this.gbBehavior.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbBehavior.Controls.Add(this.cbShowByThread);
			this.gbBehavior.Location = new System.Drawing.Point(7, 8);
			this.gbBehavior.Name = StringPool.GetString(10586);
			this.gbBehavior.Size = new System.Drawing.Size(451, 63);
			this.gbBehavior.TabIndex = 4;
			this.gbBehavior.TabStop = false;
			this.gbBehavior.Text = StringPool.GetString(10605);
			// 
			// cbShowByThread
			// 
			this.cbShowByThread.AutoSize = true;
			this.cbShowByThread.Location = new System.Drawing.Point(16, 31);
			this.cbShowByThread.Name = StringPool.GetString(10628);
			this.cbShowByThread.Size = new System.Drawing.Size(128, 20);
			this.cbShowByThread.TabIndex = 3;
			this.cbShowByThread.Text = StringPool.GetString(10669);
			this.cbShowByThread.UseMnemonic = false;
			this.cbShowByThread.UseVisualStyleBackColor = true;
			this.cbShowByThread.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowByThread_HelpRequested);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.gbGraphics);
			this.tabPage3.Controls.Add(this.gbHotspots);
			this.tabPage3.Controls.Add(this.gbProfileSorting);
			this.tabPage3.Location = new System.Drawing.Point(4, 25);
			this.tabPage3.Name = StringPool.GetString(10698);
			this.tabPage3.Size = new System.Drawing.Size(464, 506);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = StringPool.GetString(10729);
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// gbGraphics
			// 
			this.gbGraphics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbGraphics.Controls.Add(this.lShowGraphics);
			this.gbGraphics.Controls.Add(this.cbShowGraphicsSelection);
			this.gbGraphics.Location = new System.Drawing.Point(7, 281);
			this.gbGraphics.Name = StringPool.GetString(10756);
			this.gbGraphics.Size = new System.Drawing.Size(452, 78);
			this.gbGraphics.TabIndex = 5;
			this.gbGraphics.TabStop = false;
			this.gbGraphics.Text = StringPool.GetString(10777);
			// 
			// lShowGraphics
			// 
			this.lShowGraphics.AutoSize = true;
			this.lShowGraphics.Location = new System.Drawing.Point(21, 32);
			this.lShowGraphics.Name = StringPool.GetString(10798);
			this.lShowGraphics.Size = new System.Drawing.Size(128, 16);
			this.lShowGraphics.TabIndex = 2;
			this.lShowGraphics.Text = StringPool.GetString(10811);
			// 
			// cbShowGraphicsSelection
			// 
			this.cbShowGraphicsSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbShowGraphicsSelection.FormattingEnabled = true;
			this.cbShowGraphicsSelection.Items.AddRange(new object[] {
			StringPool.GetString(10850),
			StringPool.GetString(10873),
			StringPool.GetString(10886)});
			this.cbShowGraphicsSelection.Location = new System.Drawing.Point(161, 29);
			this.cbShowGraphicsSelection.Name = StringPool.GetString(10897);
			this.cbShowGraphicsSelection.Size = new System.Drawing.Size(139, 24);
			this.cbShowGraphicsSelection.TabIndex = 1;
			// 
			// gbHotspots
			// 
			this.gbHotspots.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbHotspots.Controls.Add(this.hotspotThresholdNumbericUpDown);
			this.gbHotspots.Controls.Add(this.lHotspotPercentage);
			this.gbHotspots.Controls.Add(this.cbShowFilteredAncestors);
			this.gbHotspots.Controls.Add(this.cbActivateHotspotFilter);
			this.gbHotspots.Location = new System.Drawing.Point(9, 21);
			this.gbHotspots.Name = StringPool.GetString(10938);
			this.gbHotspots.Size = new System.Drawing.Size(452, 118);
			this.gbHotspots.TabIndex = 5;
			this.gbHotspots.TabStop = false;
			this.gbHotspots.Text = StringPool.GetString(10477);
			// 
			// hotspotThresholdNumbericUpDown
			// 
			this.hotspotThresholdNumbericUpDown.DecimalPlaces = 2;
			this.hotspotThresholdNumbericUpDown.Location = new System.Drawing.Point(229, 24);
			this.hotspotThresholdNumbericUpDown.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.hotspotThresholdNumbericUpDown.Name = StringPool.GetString(10957);
			this.hotspotThresholdNumbericUpDown.Size = new System.Drawing.Size(70, 22);
			this.hotspotThresholdNumbericUpDown.TabIndex = 11;
			this.hotspotThresholdNumbericUpDown.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.hotspotThresholdNumbericUpDown_HelpRequested);
			// 
			// lHotspotPercentage
			// 
			this.lHotspotPercentage.AutoSize = true;
			this.lHotspotPercentage.Location = new System.Drawing.Point(21, 26);
			this.lHotspotPercentage.Name = StringPool.GetString(231);
			this.lHotspotPercentage.Size = new System.Drawing.Size(195, 16);
			this.lHotspotPercentage.TabIndex = 10;
			this.lHotspotPercentage.Text = StringPool.GetString(11030);
			this.toolTip.SetToolTip(this.lHotspotPercentage, StringPool.GetString(11093));
			this.lHotspotPercentage.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.lHotspotPercentage_HelpRequested);
			// 
			// cbShowFilteredAncestors
			// 
			this.cbShowFilteredAncestors.AutoSize = true;
			this.cbShowFilteredAncestors.Location = new System.Drawing.Point(24, 86);
			this.cbShowFilteredAncestors.Name = StringPool.GetString(11391);
			this.cbShowFilteredAncestors.Size = new System.Drawing.Size(173, 20);
			this.cbShowFilteredAncestors.TabIndex = 1;
			this.cbShowFilteredAncestors.Text = StringPool.GetString(11450);
			this.cbShowFilteredAncestors.UseVisualStyleBackColor = true;
			this.cbShowFilteredAncestors.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowFilteredAncestors_HelpRequested);
			// 
			// cbActivateHotspotFilter
			// 
			this.cbActivateHotspotFilter.AutoSize = true;
			this.cbActivateHotspotFilter.Location = new System.Drawing.Point(24, 56);
			this.cbActivateHotspotFilter.Name = StringPool.GetString(11497);
			this.cbActivateHotspotFilter.Size = new System.Drawing.Size(159, 20);
			this.cbActivateHotspotFilter.TabIndex = 0;
			this.cbActivateHotspotFilter.Text = StringPool.GetString(11556);
			this.cbActivateHotspotFilter.UseVisualStyleBackColor = true;
			this.cbActivateHotspotFilter.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbActivateHotspotFilter_HelpRequested);
			// 
			// gbProfileSorting
			// 
			this.gbProfileSorting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbProfileSorting.Controls.Add(this.cbProfileEnableAutoFSLShift);
			this.gbProfileSorting.Controls.Add(this.cbFixDataSortDirection);
			this.gbProfileSorting.Location = new System.Drawing.Point(9, 161);
			this.gbProfileSorting.Name = StringPool.GetString(11603);
			this.gbProfileSorting.Size = new System.Drawing.Size(452, 96);
			this.gbProfileSorting.TabIndex = 4;
			this.gbProfileSorting.TabStop = false;
			this.gbProfileSorting.Text = StringPool.GetString(11622);
			// 
			// cbProfileEnableAutoFSLShift
			// 
			this.cbProfileEnableAutoFSLShift.AutoSize = true;
			this.cbProfileEnableAutoFSLShift.Location = new System.Drawing.Point(24, 59);
			this.cbProfileEnableAutoFSLShift.Name = StringPool.GetString(11639);
			this.cbProfileEnableAutoFSLShift.Size = new System.Drawing.Size(158, 20);
			this.cbProfileEnableAutoFSLShift.TabIndex = 1;
			this.cbProfileEnableAutoFSLShift.Text = StringPool.GetString(11692);
			this.cbProfileEnableAutoFSLShift.UseVisualStyleBackColor = true;
			this.cbProfileEnableAutoFSLShift.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbProfileEnableAutoFSLShift_HelpRequested);
			// 
			// cbFixDataSortDirection
			// 
			this.cbFixDataSortDirection.AutoSize = true;
			this.cbFixDataSortDirection.Location = new System.Drawing.Point(24, 29);
			this.cbFixDataSortDirection.Name = StringPool.GetString(11735);
			this.cbFixDataSortDirection.Size = new System.Drawing.Size(161, 20);
			this.cbFixDataSortDirection.TabIndex = 0;
			this.cbFixDataSortDirection.Text = StringPool.GetString(11792);
			this.cbFixDataSortDirection.UseVisualStyleBackColor = true;
			this.cbFixDataSortDirection.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbFixDataSortDirection_HelpRequested);
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.gbPieChartColors);
			this.tabPage6.Controls.Add(this.gbCallerCallee);
			this.tabPage6.Location = new System.Drawing.Point(4, 25);
			this.tabPage6.Name = StringPool.GetString(11839);
			this.tabPage6.Size = new System.Drawing.Size(490, 506);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = StringPool.GetString(11878);
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// gbPieChartColors
			// 
			this.gbPieChartColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbPieChartColors.Location = new System.Drawing.Point(7, 148);
			this.gbPieChartColors.Name = StringPool.GetString(11905);
			this.gbPieChartColors.Size = new System.Drawing.Size(480, 321);
			this.gbPieChartColors.TabIndex = 7;
			this.gbPieChartColors.TabStop = false;
			this.gbPieChartColors.Text = StringPool.GetString(11938);
			// 
			// gbCallerCallee
			// 
			this.gbCallerCallee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbCallerCallee.Controls.Add(this.cbCallChildrenFlat);
			this.gbCallerCallee.Controls.Add(this.cbCalleeeChildrenFlat);
			this.gbCallerCallee.Location = new System.Drawing.Point(7, 16);
			this.gbCallerCallee.Name = StringPool.GetString(11971);
			this.gbCallerCallee.Size = new System.Drawing.Size(480, 101);
			this.gbCallerCallee.TabIndex = 6;
			this.gbCallerCallee.TabStop = false;
			this.gbCallerCallee.Text = StringPool.GetString(11990);
			// 
			// cbCallChildrenFlat
			// 
			this.cbCallChildrenFlat.AutoSize = true;
			this.cbCallChildrenFlat.Location = new System.Drawing.Point(24, 64);
			this.cbCallChildrenFlat.Name = StringPool.GetString(12029);
			this.cbCallChildrenFlat.Size = new System.Drawing.Size(265, 20);
			this.cbCallChildrenFlat.TabIndex = 1;
			this.cbCallChildrenFlat.Text = StringPool.GetString(12126);
			this.cbCallChildrenFlat.UseVisualStyleBackColor = true;
			this.cbCallChildrenFlat.CheckedChanged += new System.EventHandler(this.cbCallChildrenFlat_CheckedChanged);
			// 
			// cbCalleeeChildrenFlat
			// 
			this.cbCalleeeChildrenFlat.AutoSize = true;
			this.cbCalleeeChildrenFlat.Location = new System.Drawing.Point(24, 30);
			this.cbCalleeeChildrenFlat.Name = StringPool.GetString(12207);
			this.cbCalleeeChildrenFlat.Size = new System.Drawing.Size(152, 20);
			this.cbCalleeeChildrenFlat.TabIndex = 0;
			this.cbCalleeeChildrenFlat.Text = StringPool.GetString(12276);
			this.cbCalleeeChildrenFlat.UseVisualStyleBackColor = true;
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.cbShowCallHistoryChartByThread);
			this.tabPage7.Controls.Add(this.lCallStackHistoryThreshold);
			this.tabPage7.Controls.Add(this.callHistoryThresholdBox);
			this.tabPage7.Location = new System.Drawing.Point(4, 25);
			this.tabPage7.Name = StringPool.GetString(12319);
			this.tabPage7.Size = new System.Drawing.Size(490, 506);
			this.tabPage7.TabIndex = 6;
			this.tabPage7.Text = StringPool.GetString(12356);
			this.tabPage7.UseVisualStyleBackColor = true;
			// 
			// cbShowCallHistoryChartByThread
			// 
			this.cbShowCallHistoryChartByThread.AutoSize = true;
			this.cbShowCallHistoryChartByThread.Location = new System.Drawing.Point(23, 69);
			this.cbShowCallHistoryChartByThread.Name = StringPool.GetString(12381);
			this.cbShowCallHistoryChartByThread.Size = new System.Drawing.Size(230, 20);
			this.cbShowCallHistoryChartByThread.TabIndex = 14;
			this.cbShowCallHistoryChartByThread.Text = StringPool.GetString(12454);
			this.cbShowCallHistoryChartByThread.UseVisualStyleBackColor = true;
			// 
			// lCallStackHistoryThreshold
			// 
			this.lCallStackHistoryThreshold.AutoSize = true;
			this.lCallStackHistoryThreshold.Location = new System.Drawing.Point(20, 27);
			this.lCallStackHistoryThreshold.Name = StringPool.GetString(12519);
			this.lCallStackHistoryThreshold.Size = new System.Drawing.Size(177, 16);
			this.lCallStackHistoryThreshold.TabIndex = 13;
			this.lCallStackHistoryThreshold.Text = StringPool.GetString(12532);
			this.toolTip.SetToolTip(this.lCallStackHistoryThreshold, StringPool.GetString(12593));
			// 
			// callHistoryThresholdBox
			// 
			this.callHistoryThresholdBox.DecimalPlaces = 2;
			this.callHistoryThresholdBox.Location = new System.Drawing.Point(225, 25);
			this.callHistoryThresholdBox.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.callHistoryThresholdBox.Name = StringPool.GetString(12777);
			this.callHistoryThresholdBox.Size = new System.Drawing.Size(120, 22);
			this.callHistoryThresholdBox.TabIndex = 12;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.gbTraceSorting);
			this.tabPage2.Controls.Add(this.gbTraceDisplay);
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = StringPool.GetString(12844);
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(490, 506);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = StringPool.GetString(12869);
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// gbTraceSorting
			// 
			this.gbTraceSorting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbTraceSorting.Controls.Add(this.cbTraceEnableAutoFSLShift);
			this.gbTraceSorting.Controls.Add(this.cbTraceAllowDataSorting);
			this.gbTraceSorting.Location = new System.Drawing.Point(8, 138);
			this.gbTraceSorting.Name = StringPool.GetString(12890);
			this.gbTraceSorting.Size = new System.Drawing.Size(476, 99);
			this.gbTraceSorting.TabIndex = 3;
			this.gbTraceSorting.TabStop = false;
			this.gbTraceSorting.Text = StringPool.GetString(11622);
			// 
			// cbTraceEnableAutoFSLShift
			// 
			this.cbTraceEnableAutoFSLShift.AutoSize = true;
			this.cbTraceEnableAutoFSLShift.Location = new System.Drawing.Point(24, 58);
			this.cbTraceEnableAutoFSLShift.Name = StringPool.GetString(12909);
			this.cbTraceEnableAutoFSLShift.Size = new System.Drawing.Size(158, 20);
			this.cbTraceEnableAutoFSLShift.TabIndex = 1;
			this.cbTraceEnableAutoFSLShift.Text = StringPool.GetString(11692);
			this.cbTraceEnableAutoFSLShift.UseVisualStyleBackColor = true;
			this.cbTraceEnableAutoFSLShift.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbTraceEnableAutoFSLShift_HelpRequested);
			// 
			// cbTraceAllowDataSorting
			// 
			this.cbTraceAllowDataSorting.AutoSize = true;
			this.cbTraceAllowDataSorting.Location = new System.Drawing.Point(24, 29);
			this.cbTraceAllowDataSorting.Name = StringPool.GetString(12972);
			this.cbTraceAllowDataSorting.Size = new System.Drawing.Size(138, 20);
			this.cbTraceAllowDataSorting.TabIndex = 0;
			this.cbTraceAllowDataSorting.Text = StringPool.GetString(13031);
			this.cbTraceAllowDataSorting.UseVisualStyleBackColor = true;
			this.cbTraceAllowDataSorting.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbTraceAllowDataSorting_HelpRequested);
			// 
			// gbTraceDisplay
			// 
			this.gbTraceDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbTraceDisplay.Controls.Add(this.cbGroupTraceItems);
			this.gbTraceDisplay.Controls.Add(this.cbShowFunctionArgumentsReturnValues);
			this.gbTraceDisplay.Location = new System.Drawing.Point(7, 21);
			this.gbTraceDisplay.Name = StringPool.GetString(13068);
			this.gbTraceDisplay.Size = new System.Drawing.Size(477, 97);
			this.gbTraceDisplay.TabIndex = 2;
			this.gbTraceDisplay.TabStop = false;
			this.gbTraceDisplay.Text = StringPool.GetString(9567);
			// 
			// cbGroupTraceItems
			// 
			this.cbGroupTraceItems.AutoSize = true;
			this.cbGroupTraceItems.Location = new System.Drawing.Point(25, 29);
			this.cbGroupTraceItems.Name = StringPool.GetString(13087);
			this.cbGroupTraceItems.Size = new System.Drawing.Size(183, 20);
			this.cbGroupTraceItems.TabIndex = 0;
			this.cbGroupTraceItems.Text = StringPool.GetString(13124);
			this.cbGroupTraceItems.UseVisualStyleBackColor = true;
			this.cbGroupTraceItems.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbGroupTraceItems_HelpRequested);
			// 
			// cbShowFunctionArgumentsReturnValues
			// 
			this.cbShowFunctionArgumentsReturnValues.AutoSize = true;
			this.cbShowFunctionArgumentsReturnValues.Location = new System.Drawing.Point(25, 57);
			this.cbShowFunctionArgumentsReturnValues.Name = StringPool.GetString(13175);
			this.cbShowFunctionArgumentsReturnValues.Size = new System.Drawing.Size(270, 20);
			this.cbShowFunctionArgumentsReturnValues.TabIndex = 1;
			this.cbShowFunctionArgumentsReturnValues.Text = StringPool.GetString(13258);
			this.cbShowFunctionArgumentsReturnValues.UseVisualStyleBackColor = true;
			this.cbShowFunctionArgumentsReturnValues.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.cbShowFunctionArgumentsReturnValues_HelpRequested);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.gbRecordingFilter);
			this.tabPage4.Location = new System.Drawing.Point(4, 25);
			this.tabPage4.Name = StringPool.GetString(13333);
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(490, 506);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = StringPool.GetString(13350);
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// gbRecordingFilter
			// 
			this.gbRecordingFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbRecordingFilter.Controls.Add(this.lHintThreshold);
			this.gbRecordingFilter.Controls.Add(this.hintThresholdUpDown);
			this.gbRecordingFilter.Controls.Add(this.gbFilterGeneration);
			this.gbRecordingFilter.Controls.Add(this.cbRecordingFilterActive);
			this.gbRecordingFilter.Location = new System.Drawing.Point(7, 18);
			this.gbRecordingFilter.Name = StringPool.GetString(13361);
			this.gbRecordingFilter.Size = new System.Drawing.Size(477, 352);
			this.gbRecordingFilter.TabIndex = 0;
			this.gbRecordingFilter.TabStop = false;
			this.gbRecordingFilter.Text = StringPool.GetString(13380);
			// 
			// lHintThreshold
			// 
			this.lHintThreshold.AutoSize = true;
			this.lHintThreshold.Location = new System.Drawing.Point(400, 312);
			this.lHintThreshold.Name = StringPool.GetString(13431);
			this.lHintThreshold.Size = new System.Drawing.Size(55, 16);
			this.lHintThreshold.TabIndex = 24;
			this.lHintThreshold.Text = StringPool.GetString(13446);
			// 
			// hintThresholdUpDown
			// 
			this.hintThresholdUpDown.Location = new System.Drawing.Point(341, 310);
			this.hintThresholdUpDown.Name = StringPool.GetString(13463);
			this.hintThresholdUpDown.Size = new System.Drawing.Size(52, 22);
			this.hintThresholdUpDown.TabIndex = 23;
			this.hintThresholdUpDown.Value = new decimal(new int[] {
			50,
			0,
			0,
			0});
			// 
			// gbFilterGeneration
			// 
			this.gbFilterGeneration.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbFilterGeneration.Controls.Add(this.cbInclusionExlusionTypes);
			this.gbFilterGeneration.Controls.Add(this.lInclusionExclusion);
			this.gbFilterGeneration.Controls.Add(this.lRecordingFilterMaxTicks);
			this.gbFilterGeneration.Controls.Add(this.cbRecordingFilterWaitTime);
			this.gbFilterGeneration.Controls.Add(this.button1);
			this.gbFilterGeneration.Controls.Add(this.cbRecordingGenerationFilterType);
			this.gbFilterGeneration.Controls.Add(this.lFilterGenerationType);
			this.gbFilterGeneration.Controls.Add(this.lRecordingFilterMaxEntries);
			this.gbFilterGeneration.Controls.Add(this.cbRecordingFilterMethods);
			this.gbFilterGeneration.Controls.Add(this.lTimeDivRuntimeThreshold);
			this.gbFilterGeneration.Controls.Add(this.cbTimeDivRuntimeThreshold);
			this.gbFilterGeneration.Location = new System.Drawing.Point(19, 28);
			this.gbFilterGeneration.Name = StringPool.GetString(13584);
			this.gbFilterGeneration.Size = new System.Drawing.Size(452, 261);
			this.gbFilterGeneration.TabIndex = 22;
			this.gbFilterGeneration.TabStop = false;
			this.gbFilterGeneration.Text = StringPool.GetString(13605);
			// 
			// cbInclusionExlusionTypes
			// 
			this.cbInclusionExlusionTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInclusionExlusionTypes.FormattingEnabled = true;
			this.cbInclusionExlusionTypes.Items.AddRange(new object[] {
			StringPool.GetString(9251),
			StringPool.GetString(9280),
			StringPool.GetString(8974)});
			this.cbInclusionExlusionTypes.Location = new System.Drawing.Point(260, 146);
			this.cbInclusionExlusionTypes.Name = StringPool.GetString(13644);
			this.cbInclusionExlusionTypes.Size = new System.Drawing.Size(160, 24);
			this.cbInclusionExlusionTypes.TabIndex = 31;
			this.toolTip.SetToolTip(this.cbInclusionExlusionTypes, StringPool.GetString(13705));
			// 
			// lInclusionExclusion
			// 
			this.lInclusionExclusion.AutoSize = true;
			this.lInclusionExclusion.Location = new System.Drawing.Point(26, 149);
			this.lInclusionExclusion.Name = StringPool.GetString(14043);
			this.lInclusionExclusion.Size = new System.Drawing.Size(158, 16);
			this.lInclusionExclusion.TabIndex = 30;
			this.lInclusionExclusion.Text = StringPool.GetString(14058);
			// 
			// lRecordingFilterMaxTicks
			// 
			this.lRecordingFilterMaxTicks.AutoSize = true;
			this.lRecordingFilterMaxTicks.Location = new System.Drawing.Point(26, 70);
			this.lRecordingFilterMaxTicks.Name = StringPool.GetString(14109);
			this.lRecordingFilterMaxTicks.Size = new System.Drawing.Size(175, 16);
			this.lRecordingFilterMaxTicks.TabIndex = 23;
			this.lRecordingFilterMaxTicks.Text = StringPool.GetString(14166);
			this.toolTip.SetToolTip(this.lRecordingFilterMaxTicks, StringPool.GetString(14219));
			// 
			// cbRecordingFilterWaitTime
			// 
			this.cbRecordingFilterWaitTime.DecimalPlaces = 2;
			this.cbRecordingFilterWaitTime.Location = new System.Drawing.Point(260, 69);
			this.cbRecordingFilterWaitTime.Maximum = new decimal(new int[] {
			-1,
			-1,
			-1,
			0});
			this.cbRecordingFilterWaitTime.Name = StringPool.GetString(14513);
			this.cbRecordingFilterWaitTime.Size = new System.Drawing.Size(70, 22);
			this.cbRecordingFilterWaitTime.TabIndex = 25;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(207, 228);
			this.button1.Name = StringPool.GetString(14608);
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 29;
			this.button1.Text = StringPool.GetString(14629);
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// cbRecordingGenerationFilterType
			// 
			this.cbRecordingGenerationFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRecordingGenerationFilterType.FormattingEnabled = true;
			this.cbRecordingGenerationFilterType.Items.AddRange(new object[] {
			StringPool.GetString(9309),
			StringPool.GetString(9338),
			StringPool.GetString(9363),
			StringPool.GetString(9392)});
			this.cbRecordingGenerationFilterType.Location = new System.Drawing.Point(260, 27);
			this.cbRecordingGenerationFilterType.Name = StringPool.GetString(14638);
			this.cbRecordingGenerationFilterType.Size = new System.Drawing.Size(160, 24);
			this.cbRecordingGenerationFilterType.TabIndex = 22;
			this.toolTip.SetToolTip(this.cbRecordingGenerationFilterType, ResourceStrings.GetString(StringPool.GetString(14683)));
			this.cbRecordingGenerationFilterType.SelectedIndexChanged += new System.EventHandler(this.cbRecordingGenerationFilterType_SelectedIndexChanged);
			// 
			// lFilterGenerationType
			// 
			this.lFilterGenerationType.AutoSize = true;
			this.lFilterGenerationType.Location = new System.Drawing.Point(26, 30);
			this.lFilterGenerationType.Name = StringPool.GetString(409);
			this.lFilterGenerationType.Size = new System.Drawing.Size(111, 16);
			this.lFilterGenerationType.TabIndex = 21;
			this.lFilterGenerationType.Text = StringPool.GetString(14744);
			this.toolTip.SetToolTip(this.lFilterGenerationType, StringPool.GetString(14777));
			// 
			// lRecordingFilterMaxEntries
			// 
			this.lRecordingFilterMaxEntries.AutoSize = true;
			this.lRecordingFilterMaxEntries.Location = new System.Drawing.Point(26, 109);
			this.lRecordingFilterMaxEntries.Name = StringPool.GetString(14943);
			this.lRecordingFilterMaxEntries.Size = new System.Drawing.Size(181, 16);
			this.lRecordingFilterMaxEntries.TabIndex = 27;
			this.lRecordingFilterMaxEntries.Text = StringPool.GetString(14956);
			// 
			// cbRecordingFilterMethods
			// 
			this.cbRecordingFilterMethods.Location = new System.Drawing.Point(260, 109);
			this.cbRecordingFilterMethods.Maximum = new decimal(new int[] {
			49999,
			0,
			0,
			0});
			this.cbRecordingFilterMethods.Name = StringPool.GetString(15017);
			this.cbRecordingFilterMethods.Size = new System.Drawing.Size(70, 22);
			this.cbRecordingFilterMethods.TabIndex = 28;
			// 
			// lTimeDivRuntimeThreshold
			// 
			this.lTimeDivRuntimeThreshold.AutoSize = true;
			this.lTimeDivRuntimeThreshold.Location = new System.Drawing.Point(26, 189);
			this.lTimeDivRuntimeThreshold.Name = StringPool.GetString(15110);
			this.lTimeDivRuntimeThreshold.Size = new System.Drawing.Size(226, 16);
			this.lTimeDivRuntimeThreshold.TabIndex = 24;
			this.lTimeDivRuntimeThreshold.Text = StringPool.GetString(15187);
			this.toolTip.SetToolTip(this.lTimeDivRuntimeThreshold, StringPool.GetString(14219));
			this.lTimeDivRuntimeThreshold.Visible = false;
			// 
			// cbTimeDivRuntimeThreshold
			// 
			this.cbTimeDivRuntimeThreshold.DecimalPlaces = 2;
			this.cbTimeDivRuntimeThreshold.Location = new System.Drawing.Point(260, 187);
			this.cbTimeDivRuntimeThreshold.Name = StringPool.GetString(15254);
			this.cbTimeDivRuntimeThreshold.Size = new System.Drawing.Size(70, 22);
			this.cbTimeDivRuntimeThreshold.TabIndex = 26;
			this.cbTimeDivRuntimeThreshold.Visible = false;
			// 
			// cbRecordingFilterActive
			// 
			this.cbRecordingFilterActive.AutoSize = true;
			this.cbRecordingFilterActive.Location = new System.Drawing.Point(19, 311);
			this.cbRecordingFilterActive.Name = StringPool.GetString(15345);
			this.cbRecordingFilterActive.Size = new System.Drawing.Size(303, 20);
			this.cbRecordingFilterActive.TabIndex = 21;
			this.cbRecordingFilterActive.Text = StringPool.GetString(15438);
			this.cbRecordingFilterActive.UseVisualStyleBackColor = true;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.CIVUpDown);
			this.tabPage5.Controls.Add(this.lClockTimeEventCiv);
			this.tabPage5.Controls.Add(this.cbClockTimeType);
			this.tabPage5.Controls.Add(this.lClockTimeType);
			this.tabPage5.Controls.Add(this.numericUpDown1);
			this.tabPage5.Controls.Add(this.lClockTimeNoiseFilter);
			this.tabPage5.Controls.Add(this.cbProfilingOverheadCompensation);
			this.tabPage5.Controls.Add(this.CpuFreqNoisePerDrift);
			this.tabPage5.Controls.Add(this.lCpuCiv);
			this.tabPage5.Controls.Add(this.lTscDriftThreshold);
			this.tabPage5.Controls.Add(this.tscDriftThresholdUpDown);
			this.tabPage5.Location = new System.Drawing.Point(4, 25);
			this.tabPage5.Name = StringPool.GetString(15537);
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(490, 506);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = StringPool.GetString(15568);
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// CIVUpDown
			// 
			this.CIVUpDown.Increment = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.CIVUpDown.Location = new System.Drawing.Point(281, 215);
			this.CIVUpDown.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.CIVUpDown.Name = StringPool.GetString(15585);
			this.CIVUpDown.Size = new System.Drawing.Size(120, 22);
			this.CIVUpDown.TabIndex = 21;
			this.CIVUpDown.Visible = false;
			// 
			// lClockTimeEventCiv
			// 
			this.lClockTimeEventCiv.AutoSize = true;
			this.lClockTimeEventCiv.Location = new System.Drawing.Point(16, 217);
			this.lClockTimeEventCiv.Name = StringPool.GetString(15636);
			this.lClockTimeEventCiv.Size = new System.Drawing.Size(231, 16);
			this.lClockTimeEventCiv.TabIndex = 20;
			this.lClockTimeEventCiv.Text = StringPool.GetString(15651);
			this.lClockTimeEventCiv.Visible = false;
			// 
			// cbClockTimeType
			// 
			this.cbClockTimeType.FormattingEnabled = true;
			this.cbClockTimeType.Items.AddRange(new object[] {
			StringPool.GetString(15724),
			StringPool.GetString(15741),
			StringPool.GetString(15778)});
			this.cbClockTimeType.Location = new System.Drawing.Point(280, 134);
			this.cbClockTimeType.Name = StringPool.GetString(15813);
			this.cbClockTimeType.Size = new System.Drawing.Size(168, 24);
			this.cbClockTimeType.TabIndex = 19;
			this.cbClockTimeType.Text = StringPool.GetString(15778);
			// 
			// lClockTimeType
			// 
			this.lClockTimeType.AutoSize = true;
			this.lClockTimeType.Location = new System.Drawing.Point(16, 137);
			this.lClockTimeType.Name = StringPool.GetString(15864);
			this.lClockTimeType.Size = new System.Drawing.Size(132, 16);
			this.lClockTimeType.TabIndex = 18;
			this.lClockTimeType.Text = StringPool.GetString(15879);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Increment = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.numericUpDown1.Location = new System.Drawing.Point(281, 95);
			this.numericUpDown1.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.numericUpDown1.Name = StringPool.GetString(15922);
			this.numericUpDown1.Size = new System.Drawing.Size(167, 22);
			this.numericUpDown1.TabIndex = 17;
			// 
			// lClockTimeNoiseFilter
			// 
			this.lClockTimeNoiseFilter.AutoSize = true;
			this.lClockTimeNoiseFilter.Location = new System.Drawing.Point(16, 97);
			this.lClockTimeNoiseFilter.Name = StringPool.GetString(189);
			this.lClockTimeNoiseFilter.Size = new System.Drawing.Size(240, 16);
			this.lClockTimeNoiseFilter.TabIndex = 16;
			this.lClockTimeNoiseFilter.Text = StringPool.GetString(16007);
			// 
			// cbProfilingOverheadCompensation
			// 
			this.cbProfilingOverheadCompensation.AutoSize = true;
			this.cbProfilingOverheadCompensation.Location = new System.Drawing.Point(19, 177);
			this.cbProfilingOverheadCompensation.Name = StringPool.GetString(16084);
			this.cbProfilingOverheadCompensation.Size = new System.Drawing.Size(300, 20);
			this.cbProfilingOverheadCompensation.TabIndex = 15;
			this.cbProfilingOverheadCompensation.Text = StringPool.GetString(16165);
			this.cbProfilingOverheadCompensation.UseVisualStyleBackColor = true;
			// 
			// CpuFreqNoisePerDrift
			// 
			this.CpuFreqNoisePerDrift.Increment = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.CpuFreqNoisePerDrift.Location = new System.Drawing.Point(282, 55);
			this.CpuFreqNoisePerDrift.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.CpuFreqNoisePerDrift.Name = StringPool.GetString(16256);
			this.CpuFreqNoisePerDrift.Size = new System.Drawing.Size(166, 22);
			this.CpuFreqNoisePerDrift.TabIndex = 14;
			// 
			// lCpuCiv
			// 
			this.lCpuCiv.AutoSize = true;
			this.lCpuCiv.Location = new System.Drawing.Point(16, 57);
			this.lCpuCiv.Name = StringPool.GetString(16295);
			this.lCpuCiv.Size = new System.Drawing.Size(194, 16);
			this.lCpuCiv.TabIndex = 13;
			this.lCpuCiv.Text = StringPool.GetString(16308);
			// 
			// lTscDriftThreshold
			// 
			this.lTscDriftThreshold.AutoSize = true;
			this.lTscDriftThreshold.Location = new System.Drawing.Point(16, 17);
			this.lTscDriftThreshold.Name = StringPool.GetString(16369);
			this.lTscDriftThreshold.Size = new System.Drawing.Size(180, 16);
			this.lTscDriftThreshold.TabIndex = 11;
			this.lTscDriftThreshold.Text = StringPool.GetString(16382);
			// 
			// tscDriftThresholdUpDown
			// 
			this.tscDriftThresholdUpDown.DecimalPlaces = 2;
			this.tscDriftThresholdUpDown.Location = new System.Drawing.Point(282, 13);
			this.tscDriftThresholdUpDown.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.tscDriftThresholdUpDown.Name = StringPool.GetString(16441);
			this.tscDriftThresholdUpDown.Size = new System.Drawing.Size(166, 22);
			this.tscDriftThresholdUpDown.TabIndex = 0;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(24, 52);
			this.checkBox1.Name = StringPool.GetString(16484);
			this.checkBox1.Size = new System.Drawing.Size(130, 17);
			this.checkBox1.TabIndex = 1;
			this.checkBox1.Text = StringPool.GetString(11692);
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// checkBox2
			// 
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new System.Drawing.Point(24, 29);
			this.checkBox2.Name = StringPool.GetString(16503);
			this.checkBox2.Size = new System.Drawing.Size(113, 17);
			this.checkBox2.TabIndex = 0;
			this.checkBox2.Text = StringPool.GetString(13031);
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// checkBox3
			// 
			this.checkBox3.AutoSize = true;
			this.checkBox3.Location = new System.Drawing.Point(16, 31);
			this.checkBox3.Name = StringPool.GetString(16522);
			this.checkBox3.Size = new System.Drawing.Size(105, 17);
			this.checkBox3.TabIndex = 3;
			this.checkBox3.Text = StringPool.GetString(10669);
			this.checkBox3.UseMnemonic = false;
			this.checkBox3.UseVisualStyleBackColor = true;
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.DecimalPlaces = 2;
			this.numericUpDown2.Location = new System.Drawing.Point(200, 24);
			this.numericUpDown2.Name = StringPool.GetString(16541);
			this.numericUpDown2.Size = new System.Drawing.Size(70, 22);
			this.numericUpDown2.TabIndex = 11;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 26);
			this.label1.Name = StringPool.GetString(333);
			this.label1.Size = new System.Drawing.Size(151, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = StringPool.GetString(16570);
			// 
			// checkBox4
			// 
			this.checkBox4.AutoSize = true;
			this.checkBox4.Location = new System.Drawing.Point(24, 75);
			this.checkBox4.Name = StringPool.GetString(16631);
			this.checkBox4.Size = new System.Drawing.Size(140, 17);
			this.checkBox4.TabIndex = 1;
			this.checkBox4.Text = StringPool.GetString(11450);
			this.checkBox4.UseVisualStyleBackColor = true;
			// 
			// checkBox5
			// 
			this.checkBox5.AutoSize = true;
			this.checkBox5.Location = new System.Drawing.Point(24, 52);
			this.checkBox5.Name = StringPool.GetString(16650);
			this.checkBox5.Size = new System.Drawing.Size(130, 17);
			this.checkBox5.TabIndex = 0;
			this.checkBox5.Text = StringPool.GetString(11556);
			this.checkBox5.UseVisualStyleBackColor = true;
			// 
			// virtualTreeEx1
			// 
			this.virtualTreeEx1.AllowAutoScrollMainColumn = false;
			this.virtualTreeEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.virtualTreeEx1.CellDataHandler = null;
			this.virtualTreeEx1.ColumnCustomizeFormTitle = StringPool.GetString(16669);
			this.virtualTreeEx1.Columns.Add(this.nameColumn);
			this.virtualTreeEx1.Columns.Add(this.valueColumn);
			this.virtualTreeEx1.ContextMenuResetToDefaultsEnabled = true;
			this.virtualTreeEx1.DefaultRowStyle = null;
			this.virtualTreeEx1.EnableIndentIndication = true;
			this.virtualTreeEx1.ExpandOnDoubleClick = false;
			this.virtualTreeEx1.HighlightText = null;
			this.virtualTreeEx1.IsHighlightingActive = true;
			this.virtualTreeEx1.KeepSelection = true;
			this.virtualTreeEx1.Location = new System.Drawing.Point(0, 0);
			this.virtualTreeEx1.MinLevel = 0;
			this.virtualTreeEx1.Name = StringPool.GetString(16704);
			this.virtualTreeEx1.RowEvenStyleBackup = null;
			this.virtualTreeEx1.RowOddStyleBackup = null;
			this.virtualTreeEx1.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.virtualTreeEx1.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.virtualTreeEx1.RowStyle.BackColor = System.Drawing.Color.White;
			this.virtualTreeEx1.ShowIndentIndication = false;
			this.virtualTreeEx1.StyleTemplate = (StyleTemplate)3;
			this.virtualTreeEx1.TabIndex = 0;
			this.virtualTreeEx1.TurnOffIndentationIndication = false;
			this.virtualTreeEx1.UseHierachicSelection = false;
			// 
			// nameColumn
			// 
			this.nameColumn.Caption = StringPool.GetString(16733);
			this.nameColumn.Name = StringPool.GetString(9417);
			// 
			// valueColumn
			// 
			this.valueColumn.Caption = StringPool.GetString(16738);
			this.valueColumn.Name = StringPool.GetString(9434);
			this.valueColumn.Sortable = false;
			// 
			// ToolsOptions
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(511, 570);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(16749);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = StringPool.GetString(16774);
			this.tabMain.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.gbDisplay.ResumeLayout(false);
			this.gbDisplay.PerformLayout();
			this.gbFilters.ResumeLayout(false);
			this.gbFilters.PerformLayout();
			this.gbBehavior.ResumeLayout(false);
			this.gbBehavior.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.gbGraphics.ResumeLayout(false);
			this.gbGraphics.PerformLayout();
			this.gbHotspots.ResumeLayout(false);
			this.gbHotspots.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.hotspotThresholdNumbericUpDown)).EndInit();
			this.gbProfileSorting.ResumeLayout(false);
			this.gbProfileSorting.PerformLayout();
			this.tabPage6.ResumeLayout(false);
			this.gbCallerCallee.ResumeLayout(false);
			this.gbCallerCallee.PerformLayout();
			this.tabPage7.ResumeLayout(false);
			this.tabPage7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.callHistoryThresholdBox)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.gbTraceSorting.ResumeLayout(false);
			this.gbTraceSorting.PerformLayout();
			this.gbTraceDisplay.ResumeLayout(false);
			this.gbTraceDisplay.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.gbRecordingFilter.ResumeLayout(false);
			this.gbRecordingFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.hintThresholdUpDown)).EndInit();
			this.gbFilterGeneration.ResumeLayout(false);
			this.gbFilterGeneration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbRecordingFilterWaitTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbRecordingFilterMethods)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbTimeDivRuntimeThreshold)).EndInit();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CIVUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CpuFreqNoisePerDrift)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tscDriftThresholdUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeEx1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
