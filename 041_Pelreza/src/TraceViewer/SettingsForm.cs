/*
 * Shows the options dialog, which copies SpeedTraceConfiguration values into the controls when it
 * loads and writes them back only when it closes with DialogResult.OK. The pie-chart colours live
 * in the static _colors array. That array is shared by this dialog, the ColorsVirtualTree
 * callbacks and the PieChartColors property, and the tree edits its ThemeColor objects in place.
 * Two combo boxes map to enums through their item text: the Select… methods turn a stored int into
 * a list index, and the Get… methods turn the current text back into an enum. The Test button
 * briefly writes the unsaved recording-filter values into the configuration, raises
 * StatisticsRequested, shows the figures it returns, and then puts the old values back.
 */
using System;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;

namespace TraceViewer
{
	public partial class SettingsForm : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Raised only by the Test button, with the generation type and inclusion type currently
		/// chosen in the form. The handler returns the statistics object whose durations and entry
		/// counts are turned into the message box text.
		/// </summary>
		public event InclusionFilterDelegate StatisticsRequested;
		
		public SettingsForm()
		{
			InitializeComponent();
			Load += new EventHandler(SettingsForm_Load);
			// InitializeComponent never adds ColorsVirtualTree to any container, so it is placed
			// in grpColors here and docked to fill it.
			grpColors.Controls.Add(ColorsVirtualTree);
			ColorsVirtualTree.Dock = DockStyle.Fill;
			double dpi = 0d;
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
			{
				dpi = graphics.DpiY;
			}
			// Scales an 18-pixel row height by the screen's vertical DPI relative to 96. For
			// example, at 144 DPI the height is 18 × 1.5 = 27 pixels.
			ColorsVirtualTree.RowHeight = (int)(18d * (dpi / 96d));
			ColorsVirtualTree.GetChildren += new GetChildrenHandler(ColorsVirtualTree_GetChildren);
			ColorsVirtualTree.GetCellData += new GetCellDataHandler(ColorsVirtualTree_GetCellData);
			ColorsVirtualTree.SetCellValue += new SetCellValueHandler(ColorsVirtualTree_SetCellValue);
			ItemColumn.Sortable = false;
			ColorColumn.Sortable = false;
			ColorColumn.Width = 300;
			ItemColumn.Width = 80;
			// Hiding the root row makes the colours appear as one flat list, because GetChildren
			// supplies children only for the root.
			ColorsVirtualTree.ShowRootRow = false;
		}
		
		private void SettingsForm_Load(object sender, EventArgs e)
		{
			// The duration-unit items are inserted here, not in the designer, so they exist before
			// SelectedItem is matched against the stored string on the next lines. If the stored
			// string matches no item, nothing is selected, and OnClosing then leaves
			// DefaultDurationUnit unchanged.
			cboDefaultDurationUnit.Items.Insert(0, StringTable.ReadString(8037));
			cboDefaultDurationUnit.Items.Insert(1, StringTable.ReadString(8046));
			cboDefaultDurationUnit.Items.Insert(2, StringTable.ReadString(8049));
			cboDefaultDurationUnit.Items.Insert(3, StringTable.ReadString(8054));
			cboDefaultDurationUnit.Items.Insert(4, StringTable.ReadString(8059));
			cboDefaultDurationUnit.Items.Insert(5, StringTable.ReadString(8064));
			cboDefaultDurationUnit.Items.Insert(6, StringTable.ReadString(8077));
			cboDefaultDurationUnit.SelectedItem = SpeedTraceConfiguration.DefaultDurationUnit;
			cboDefaultClockTime.SelectedItem = SpeedTraceConfiguration.DefaultClockWallTime;
			chkShowSummaryByThread.Checked = SpeedTraceConfiguration.ShowByThread;
			chkCCHByThread.Checked = SpeedTraceConfiguration.ShowCallHistoryChartByThread;
			chkApplyFiltersOnLoad.Checked = SpeedTraceConfiguration.ApplyFiltersOnLoad;
			chkShowNamespaces.Checked = SpeedTraceConfiguration.ShowNamespaces;
			chkUseRichTextFormat.Checked = SpeedTraceConfiguration.UseRichTextFormat;
			chkUseFullRowSelection.Checked = SpeedTraceConfiguration.UseFullRowSelection;
			chkShowFunctionSignatures.Checked = SpeedTraceConfiguration.ShowFunctionSignatures;
			chkShowFullModulePath.Checked = SpeedTraceConfiguration.ShowFullModulePaths;
			chkMarkDirectChildrenOnSelect.Checked = SpeedTraceConfiguration.MarkDirectChildrenOnSelect;
			// The configuration holds this threshold in units 1000 times larger than the control
			// shows, and OnClosing divides by 1000 again. For example, 0.25 appears as 250.00,
			// which lies inside the control's 0 to 1000000 range.
			numHotspotThreshold.Value = (decimal)SpeedTraceConfiguration.HotspotDefaultThreshold * 1000;
			chkProfileFirstOpen_EnableHotspotFilter.Checked = SpeedTraceConfiguration.ProfileActivateHotspotFilter;
			chkProfileFirstOpen_ShowFilteredAncestors.Checked = SpeedTraceConfiguration.ProfileShowFilteredAncestors;
			chkProfileFirstOpen_FixDataSort.Checked = SpeedTraceConfiguration.ProfileFixDataSortDirection;
			chkProfile_AutoFSLShift.Checked = SpeedTraceConfiguration.ProfileEnableAutoFSLShift;
			chkTraceFirstOpen_GroupItems.Checked = SpeedTraceConfiguration.TraceGroupTraceItems;
			chkTraceFirstOpen_ShowArgumentsReturnValues.Checked = SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues;
			chkTraceFirstOpen_AllowDataSorting.Checked = SpeedTraceConfiguration.TraceAllowDataSorting;
			chkTrace_AutoFSLShift.Checked = SpeedTraceConfiguration.TraceEnableAutoFSLShift;
			// This control and its label are hidden, but the value is still loaded here and
			// written back on OK, so it passes through unchanged.
			numRecordingFilterTimeTreshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold);
			// Stored seconds are shown as microseconds, so 0.0002 appears as 200.00. OnClosing and
			// the Test button divide by 1000000 to turn the value back into seconds.
			numRecordingFilterExplicitTimeTreshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds * 1000000);
			try
			{
				// Setting NumericUpDown.Value outside its range throws, and the designer sets the
				// maximum to 49999. A stored count of 60000 therefore lands in the catch block and
				// is shown as 49999.
				numRecordingFilterMaxCount.Value = Convert.ToDecimal(SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries);
			}
			catch
			{
				numRecordingFilterMaxCount.Value = numRecordingFilterMaxCount.Maximum;
			}

			NumUDProccessingTSCThreshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingTSCDriftThreshold);
			NumUDProcessingCPUCIV.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingCPUCIV);
			numUDProcessingClockThreshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold);
			numUDProcessingClockEventCalls.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV);
			// The combo box is not a DropDownList, so any stored text is accepted and saved back
			// as it stands.
			txtProcessingClockTimeType.Text = SpeedTraceConfiguration.TraceProcessionClockTimeType;
			chkTraceProcessingQPCOverhead.Checked = Convert.ToBoolean(SpeedTraceConfiguration.TraceProcessionEnableProfilerOverheadValidation);
			numCallHistory_Treshold.Value = Convert.ToDecimal(SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold);
			checkedRecursiveCallerCallee.Checked = SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat;
			checkedCallerCallee.Checked = SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat;

			// These two calls select by index, and the index order matches the order of the items
			// added in the designer. The Get… methods can then map the selected text back to the
			// same enum value.
			SelectRecordingFilterGenerationType(SpeedTraceConfiguration.RecordingFilterGenerationType);
			SelectInclusionExclusionType(SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);
			// The list has three items, so the stored value must be between -1 and 2. Any other
			// value makes the SelectedIndex setter throw.
			cboGraphicsUsage.SelectedIndex = SpeedTraceConfiguration.ProfileShowGraphics;
			chkDisplayRecordingFilterOptimizationHint.Checked = SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint;
			// No maximum is set for this control, so the NumericUpDown default of 100 applies. A
			// stored value above 100 makes this setter throw.
			numDisplayRecordingFilterOptimizationHintThreashold.Value = SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHintThreshold;
			
			// GetPieChartColors returns the current _colors when no colour string is stored. The
			// fallback to the default palette applies only when that result is also null.
			_colors = GetPieChartColors(SpeedTraceConfiguration.PieChartColors) ?? GetDefaultPieChartColors();
			// The tree binds to the same array object that GetColorString later serializes, so
			// colours edited in the tree are the ones saved.
			ColorsVirtualTree.DataSource = _colors;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The base call runs first, and the configuration is written only when DialogResult is
			// OK. btnCancel, Escape or the window's close box leave every setting untouched.
			base.OnClosing(e);
			if (DialogResult == DialogResult.OK)
			{
				SpeedTraceConfiguration.ShowByThread = chkShowSummaryByThread.Checked;
				SpeedTraceConfiguration.ShowCallHistoryChartByThread = chkCCHByThread.Checked;
				SpeedTraceConfiguration.ApplyFiltersOnLoad = chkApplyFiltersOnLoad.Checked;
				SpeedTraceConfiguration.ShowNamespaces = chkShowNamespaces.Checked;
				SpeedTraceConfiguration.UseRichTextFormat = chkUseRichTextFormat.Checked;
				SpeedTraceConfiguration.UseFullRowSelection = chkUseFullRowSelection.Checked;
				SpeedTraceConfiguration.ShowFunctionSignatures = chkShowFunctionSignatures.Checked;
				SpeedTraceConfiguration.ShowFullModulePaths = chkShowFullModulePath.Checked;
				SpeedTraceConfiguration.MarkDirectChildrenOnSelect = chkMarkDirectChildrenOnSelect.Checked;
				SpeedTraceConfiguration.HotspotDefaultThreshold = Convert.ToDouble(numHotspotThreshold.Value) / 1000;
				SpeedTraceConfiguration.ProfileActivateHotspotFilter = chkProfileFirstOpen_EnableHotspotFilter.Checked;
				SpeedTraceConfiguration.ProfileShowFilteredAncestors = chkProfileFirstOpen_ShowFilteredAncestors.Checked;
				SpeedTraceConfiguration.ProfileFixDataSortDirection = chkProfileFirstOpen_FixDataSort.Checked;
				SpeedTraceConfiguration.ProfileEnableAutoFSLShift = chkProfile_AutoFSLShift.Checked;
				SpeedTraceConfiguration.TraceGroupTraceItems = chkTraceFirstOpen_GroupItems.Checked;
				SpeedTraceConfiguration.TraceShowFunctionArgumentsReturnValues = chkTraceFirstOpen_ShowArgumentsReturnValues.Checked;
				SpeedTraceConfiguration.TraceAllowDataSorting = chkTraceFirstOpen_AllowDataSorting.Checked;
				SpeedTraceConfiguration.TraceEnableAutoFSLShift = chkTrace_AutoFSLShift.Checked;
				// A null selection (no matching unit found on load) keeps the existing
				// configuration value instead of saving an empty one.
				if (cboDefaultDurationUnit.SelectedItem != null)
				{
					SpeedTraceConfiguration.DefaultDurationUnit = cboDefaultDurationUnit.SelectedItem.ToString();
				}
				try
				{
					// If no clock-time item is selected, SelectedItem is null and ToString throws.
					// The empty catch then keeps the previously stored value.
					SpeedTraceConfiguration.DefaultClockWallTime = cboDefaultClockTime.SelectedItem.ToString();
				}
				catch
				{
				}
				SpeedTraceConfiguration.TraceProcessingTSCDriftThreshold = (double)NumUDProccessingTSCThreshold.Value;
				SpeedTraceConfiguration.TraceProcessionEnableProfilerOverheadValidation = chkTraceProcessingQPCOverhead.Checked;
				SpeedTraceConfiguration.TraceProcessingCPUCIV = (double)NumUDProcessingCPUCIV.Value;
				// The cast to int truncates any fraction, but this control has no decimal places,
				// so its value is already whole.
				SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold = (int)numUDProcessingClockThreshold.Value;
				SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV = (int)numUDProcessingClockEventCalls.Value;
				SpeedTraceConfiguration.TraceProcessionClockTimeType = txtProcessingClockTimeType.Text;
				SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold = (double)numCallHistory_Treshold.Value;
				SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenFlat = checkedCallerCallee.Checked;
				SpeedTraceConfiguration.TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat = checkedRecursiveCallerCallee.Checked;
				SpeedTraceConfiguration.RecordingFilterGenerationType = (int)GetRecordingFilterGenerationType();
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType = (int)GetInclusionExclusionType();
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = (double)numRecordingFilterTimeTreshold.Value;
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = (double)numRecordingFilterExplicitTimeTreshold.Value / 1000000;
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = (int)numRecordingFilterMaxCount.Value;
				SpeedTraceConfiguration.ProfileShowGraphics = cboGraphicsUsage.SelectedIndex;
				SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint = chkDisplayRecordingFilterOptimizationHint.Checked;
				SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHintThreshold = numDisplayRecordingFilterOptimizationHintThreashold.Value;
				// Saves the colours in the shared array, including edits made in the tree, one per
				// line.
				SpeedTraceConfiguration.PieChartColors = GetColorString();
			}
		}
		/// <summary>
		/// Writes each colour as an HTML colour string followed by a line break. GetPieChartColors
		/// reads this format back by splitting on '\n' and trimming '\r'.
		/// </summary>
		private static string GetColorString()
		{
			var sb = new System.Text.StringBuilder();
			foreach (var c in _colors)
			{
				sb.AppendLine(System.Drawing.ColorTranslator.ToHtml(c.AccentColor));
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Static, so every SettingsForm instance and every caller of PieChartColors share one
		/// array. Each dialog Load replaces it with a fresh parse of the stored configuration
		/// string.
		/// </summary>
		private static ThemeColor[] _colors;
		/// <summary>
		/// Parses one colour per line into new ThemeColor objects. Blank lines, including the one
		/// after the final line break that GetColorString writes, are skipped. A source with no
		/// non-empty lines yields an empty array rather than null, so the default palette is not
		/// substituted. A null source returns _colors unchanged, which may itself be null.
		/// </summary>
		private static ThemeColor[] GetPieChartColors(string source)
		{
			
			if (source == null)
			{
				return _colors;
			}
			var splitcolors = source.Split('\n');
			var output = new List<ThemeColor>();
			foreach (string splitcolor in splitcolors)
			{
				string str = splitcolor.Trim('\r');
				if (string.IsNullOrEmpty(str))
				{
					continue;
				}
				// ColorTranslator.FromHtml throws on text it cannot parse, and nothing here
				// catches that.
				var col = System.Drawing.ColorTranslator.FromHtml(str);
				var color = new ThemeColor(col);
				output.Add(color);
			}
			return output.ToArray();
		}
		
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult before Close is what lets OnClosing save the settings. btnOK
			// has no DialogResult of its own in the designer.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnTestRecordingFilters_Click(object sender, EventArgs e)
		{
			// Keeps the five stored recording-filter values so the finally block can restore them
			// after the test.
			var i_GenerationType = SpeedTraceConfiguration.RecordingFilterGenerationType;
			var i_dbl_DurationThreshold = SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold;
			var i_dbl_ExplicitTimeThreshold = SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds;
			var i_MaxNumberOfEntries = SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries;
			var i_type = SpeedTraceConfiguration.RecordingFilterInclusionExclusionType;
			try
			{
				//  Set Configuration data to form values
				SpeedTraceConfiguration.RecordingFilterGenerationType = (int)GetRecordingFilterGenerationType();  
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType = (int)GetInclusionExclusionType();
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = (double)numRecordingFilterTimeTreshold.Value;  
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = (double)numRecordingFilterExplicitTimeTreshold.Value / 1000000; 
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = (int)numRecordingFilterMaxCount.Value; 
				// With no subscriber nothing is shown, but the finally block still restores the
				// saved values.
				if (StatisticsRequested != null)
				{
					var result = StatisticsRequested(GetRecordingFilterGenerationType(), GetInclusionExclusionType()); 
					// Durations are divided by TickCount and multiplied by 1000. For example, a
					// MinDuration of 5000 with a TickCount of 1000000 gives 5.
					var min = (double)result.MinDuration / result.TickCount * 1000;
					var max = (double)result.MaxDuration / result.TickCount * 1000;
					// Shows MinDuration as a percentage of TotalThreadDuration. For example, 5000
					// out of 100000 gives 5.
					double perc = 100d * result.MinDuration / result.TotalThreadDuration;
					// Shows the share of all entries left out by the entry limit. For example, a
					// MaxNumberOfEntries of 1000 with a NumberOfEntriesTotal of 4000 gives 100 ×
					// (1 − 0.25) = 75.
					double perc_numEntries = 100 * (1.0 - ((double)result.MaxNumberOfEntries / result.NumberOfEntriesTotal));
					var msg = StringTable.ReadString(8080);
					msg = string.Format(msg, result.NumberOfEntries.ToString(StringTable.ReadString(6952)), perc_numEntries.ToString(StringTable.ReadString(6921)), max.ToString(StringTable.ReadString(6921)), min.ToString(StringTable.ReadString(6921)), perc.ToString(StringTable.ReadString(6921)));
					MessageBox.Show(this, msg, "Optimization", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			finally
			{
				// Runs even when the handler or the message formatting throws, so the test never
				// leaves unsaved values in the configuration.
				SpeedTraceConfiguration.RecordingFilterGenerationType = i_GenerationType;
				SpeedTraceConfiguration.RecordingFilterInclusionExclusionType = i_type;
				SpeedTraceConfiguration.RecordingFilterTimeDivRuntimeThreshold = i_dbl_DurationThreshold;
				SpeedTraceConfiguration.RecordingFilterMaxNumberOfEntries = i_MaxNumberOfEntries;
				SpeedTraceConfiguration.RecordingFilterTimeThresholdSeconds = i_dbl_ExplicitTimeThreshold;
			}
		}

		/// <summary>
		/// Compares the combo text with the same table strings used as its items, in the order
		/// Included, Excluded, Inherited. Empty text is replaced by a separate table string first.
		/// Any text that matches none of the three items returns Excluded.
		/// </summary>
		private InclusionExclusionType GetInclusionExclusionType()
		{
			string str2;
			str2 = StringTable.ReadString(8295);
			if (!string.IsNullOrEmpty(cboInclusionExclusionType.Text))
			{
				str2 = cboInclusionExclusionType.Text;
			}
			if (str2 == StringTable.ReadString(8314))
			{
				return InclusionExclusionType.Included;
			}
			if (str2 == StringTable.ReadString(8343))
			{
				return InclusionExclusionType.Excluded;
			}
			if (str2 == StringTable.ReadString(8037))
			{
				return InclusionExclusionType.Inherited;
			}
			return InclusionExclusionType.Excluded;
		}

		/// <summary>
		/// Works like GetInclusionExclusionType, with four items mapped to Trial, Full, Demo and
		/// Limited in item order. Empty or unmatched text returns Trial, the value of the first
		/// item.
		/// </summary>
		private LicenseMode GetRecordingFilterGenerationType()
		{
			string str2;
			str2 = StringTable.ReadString(8372);
			if (!string.IsNullOrEmpty(cboRecordingFilterGenerationType.Text))
			{
				str2 = cboRecordingFilterGenerationType.Text;
			}
			if (str2 == StringTable.ReadString(8372))
			{
				return LicenseMode.Trial;
			}
			if (str2 == StringTable.ReadString(8401))
			{
				return LicenseMode.Full;
			}
			if (str2 == StringTable.ReadString(8426))
			{
				return LicenseMode.Demo;
			}
			if (str2 == StringTable.ReadString(8455))
			{
				return LicenseMode.Limited;
			}
			return LicenseMode.Trial;
		}

		/// <summary>
		/// Converts a stored int into the combo index that matches the item order used by
		/// GetRecordingFilterGenerationType. Values outside the four known cases select index 0.
		/// </summary>
		private void SelectRecordingFilterGenerationType(int value)
		{
			int index = 0;
			switch ((LicenseMode)value)
			{
				case LicenseMode.Trial:
					index = 0;
					break;
				case LicenseMode.Full:
					index = 1;
					break;
				case LicenseMode.Demo:
					index = 2;
					break;
				case LicenseMode.Limited:
					index = 3;
					break;
				default:
					index = 0;
					break;
			}
			cboRecordingFilterGenerationType.SelectedIndex = index;
		}

		/// <summary>
		/// The reverse of GetInclusionExclusionType's item order. Unknown stored values select
		/// index 0, which is Included.
		/// </summary>
		private void SelectInclusionExclusionType(int value)
		{
			int index = 0;
			switch ((InclusionExclusionType)value)
			{
				case InclusionExclusionType.Included:
					index = 0;
					break;
				case InclusionExclusionType.Excluded:
					index = 1;
					break;
				case InclusionExclusionType.Inherited:
					index = 2;
					break;
				default:
					index = 0;
					break;
			}
			cboInclusionExclusionType.SelectedIndex = index;
		}

		/// <summary>
		/// Loads the colours on first access: first from the stored string, then from the default
		/// palette if that parse gives null. The setter replaces the shared array that this dialog
		/// also binds and saves.
		/// </summary>
		internal static ThemeColor[] PieChartColors
		{
			get
			{
				if (_colors == null)
				{
					_colors = GetPieChartColors(SpeedTraceConfiguration.PieChartColors);
					if (_colors == null)
					{
						_colors = GetDefaultPieChartColors();
					}
				}
				return _colors;
			}
			set
			{
				_colors = value;
			}
		}

		/// <summary>
		/// Builds a new 21-entry array on each call, so callers never share the default ThemeColor
		/// objects.
		/// </summary>
		private static ThemeColor[] GetDefaultPieChartColors()
		{
			var colors = new ThemeColor[21];
			colors[0] = new ThemeColor(System.Drawing.Color.FromArgb(60, 100, 148));
			colors[1] = new ThemeColor(System.Drawing.Color.FromArgb(150, 61, 59));
			colors[2] = new ThemeColor(System.Drawing.Color.FromArgb(121, 146, 68));
			colors[3] = new ThemeColor(System.Drawing.Color.FromArgb(99, 77, 126));
			colors[4] = new ThemeColor(System.Drawing.Color.FromArgb(57, 134, 155));
			colors[5] = new ThemeColor(System.Drawing.Color.FromArgb(194, 117, 53));
			colors[6] = new ThemeColor(System.Drawing.Color.FromArgb(73, 120, 177));
			colors[7] = new ThemeColor(System.Drawing.Color.FromArgb(179, 74, 71));
			colors[8] = new ThemeColor(System.Drawing.Color.FromArgb(119, 93, 151));
			colors[9] = new ThemeColor(System.Drawing.Color.FromArgb(145, 175, 83));
			colors[10] = new ThemeColor(System.Drawing.Color.FromArgb(70, 161, 185));
			colors[11] = new ThemeColor(System.Drawing.Color.FromArgb(231, 140, 65));
			colors[12] = new ThemeColor(System.Drawing.Color.FromArgb(126, 155, 200));
			colors[13] = new ThemeColor(System.Drawing.Color.FromArgb(202, 126, 125));
			colors[14] = new ThemeColor(System.Drawing.Color.FromArgb(174, 198, 131));
			colors[15] = new ThemeColor(System.Drawing.Color.FromArgb(155, 137, 179));
			colors[16] = new ThemeColor(System.Drawing.Color.FromArgb(124, 187, 207));
			colors[17] = new ThemeColor(System.Drawing.Color.FromArgb(248, 170, 121));
			colors[18] = new ThemeColor(System.Drawing.Color.FromArgb(182, 195, 220));
			colors[19] = new ThemeColor(System.Drawing.Color.FromArgb(221, 182, 181));
			colors[20] = new ThemeColor(System.Drawing.Color.FromArgb(192, 192, 192));
			return colors;
		}

		private void ColorsVirtualTree_GetChildren(object sender, GetChildrenEventArgs e)
		{
			// Only the root (level 0) receives children, and it gets the whole colour array.
			// Colour rows get none, so the tree stays one level deep.
			if (e.Row.Level == 0)
			{
				e.Children = _colors;
			}
		}

		private void ColorsVirtualTree_SetCellValue(object sender, SetCellValueEventArgs e)
		{
			// A null edit result is ignored, so the existing colour stays as it was.
			if (e.NewValue == null)
			{
				return;
			}
			var color = e.Row.Item as ThemeColor;
			// Changes the shared ThemeColor in place, which alters _colors immediately. The change
			// is persisted only when the dialog closes with OK.
			color.AccentColor = (System.Drawing.Color)e.NewValue;
		}

		private void ColorsVirtualTree_GetCellData(object sender, GetCellDataEventArgs e)
		{
			var color = e.Row.Item as ThemeColor;
			switch (e.Column.Name)
			{
				case "ItemColumn":
					// The Item column shows the row's index, so the first colour is labelled 0.
					e.CellData.Value = e.Row.RowIndex;
					break;
				case "ColorColumn":
					e.CellData.Value = color.AccentColor;
					e.CellData.ShowPreview = true;
					// A new cell editor is assigned to the column every time a colour cell's data
					// is requested.
					e.Column.CellEditor = new CellEditor(new Infralution.Controls.UniversalEditBox());
					break;
			}
		}

		private void chkShowSummaryByThread_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void lblHotspotThreshold_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void numHotspotThreshold_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkProfileFirstOpen_EnableHotspotFilter_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkProfileFirstOpen_ShowFilteredAncestors_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkProfileFirstOpen_FixDataSort_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkProfile_AutoFSLShift_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkTraceFirstOpen_GroupItems_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkTraceFirstOpen_ShowArgumentsReturnValues_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkTraceFirstOpen_AllowDataSorting_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkTrace_AutoFSLShift_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkApplyFiltersOnLoad_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkShowNamespaces_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkShowFunctionSignatures_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkShowFullModulePath_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void chkMarkDirectChildrenOnSelect_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
		}

		private void checkedRecursiveCallerCallee_CheckedChanged(object sender, EventArgs e)
		{
		}
		
	}
}
