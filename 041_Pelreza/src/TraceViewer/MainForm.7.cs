/*
 * Carries the main form's saved settings into menu checks, toolbar buttons and shared display
 * settings, and routes recording-filter actions to whichever docked view is active. Trace data
 * gets its call trees and function lists built before the form displays it, with an optional
 * comparison trace handled alongside the main one. Filter entries always come from the summary
 * view's recording filter, built from the two filter-type values in the configuration, and are
 * then appended, merged or set on the active document, or written to a custom-filter XML file. A
 * group of overloads turns trace, call and function nodes into a function descriptor and renders
 * it as RTF for a tree cell. Helper methods show and activate docked tool windows, most of them
 * only while the trace session is available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using TAControlLibrary.FilterControls;

namespace TraceViewer
{
	public partial class MainForm : Form
	{
		private void LoadMenuSettings()
		{
			// The handlers below are called directly with null sender and arguments, so they must
			// not read those parameters. The clock-time choice wins when its configured string
			// equals "true" ignoring case; otherwise CPU time is selected only if the first target
			// process asks for it.
			SelectUnitFromString(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.DefaultDurationUnit);

			ApplyShowByThread(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowByThread);

			if (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.DefaultClockWallTime.ToLower() == "true")
			{
				rdColectClocktime_Click(null, null);
			}
			else
			{
				TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvanced advanced = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].Advanced;

				// Enabled counts only when EnabledSpecified is also set, which is the
				// XmlSerializer convention for an optional value that was actually present. A
				// missing RecordCPUTimes element leaves the current mode unchanged.
				if (advanced.RecordCPUTimes != null && (advanced.RecordCPUTimes.EnabledSpecified && advanced.RecordCPUTimes.Enabled))
				{
					rdColectCPUTime_Click(null, null);
				}
			}

			// Each display option is written to its menu item, its toolbar button where one
			// exists, and FunctionDescriptor.Settings. All three are set so the controls match
			// what FormatCellData renders.
			menuEntry44.Checked = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowNamespaces;
			namespaceButton.Checked = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowNamespaces;
			FunctionDescriptor.Settings.ShowNamespaces = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowNamespaces;

			layoutMenuItem.Checked = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowFunctionSignatures;
			signaturesButton.Checked = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowFunctionSignatures;
			FunctionDescriptor.Settings.ShowSignatures = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowFunctionSignatures;

			ReadOnlyItemHotList.Threshold = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.HotspotDefaultThreshold;
			menuEntry46.Checked = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowFullModulePaths;
			FunctionDescriptor.Settings.ShowFullModulePaths = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ShowFullModulePaths;

			TraceTree.MarkDirectChildren = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.MarkDirectChildrenOnSelect;
			ProfileFilterTree.ShowFilteredAncestors = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.ProfileShowFilteredAncestors;
		}

		internal static void ApplyProfileFilter(List<ProfileFilterEntry> filterEntries, TraceData data)
		{
		}

		internal static void ApplyTraceResult(TraceData data)
		{
			int count = 0;
			// The same count variable is passed by reference to both builds, so the comparison
			// build continues from the value the main build left. Only the comparison build passes
			// true.
			CallTreeModel2 callTree = data.MainTrace.BuildCallTree(ref count, false);
			CallTreeModel2 compareCallTree = null;
			FunctionCollection compareFunctions = null;

			if (data.CompareTrace != null)
			{
				compareCallTree = data.CompareTrace.BuildCallTree(ref count, true);
			}

			// The function lists are taken from the finished call trees. compareFunctions stays
			// null whenever there is no comparison trace.
			FunctionCollection functions = callTree.GetFunctions();

			if (compareCallTree != null)
			{
				compareFunctions = compareCallTree.GetFunctions();
			}

			data.CallTree = callTree;
			data.CompareCallTree = compareCallTree;
			data.Functions = functions;
			data.CompareFunctions = compareFunctions;

			// All four results are stored on data first, because DisplayTraceData receives only
			// data.
			Instance.DisplayTraceData(data, false, false, false);
		}

		private void OnSortModeClick(object sender, EventArgs e)
		{
			menuEntry43.Checked = false;
			menuEntry37.Checked = false;
			menuEntry39.Checked = false;
			menuEntry40.Checked = false;
			menuEntry41.Checked = false;
			menuEntry42.Checked = false;
			cyclesMenuItem.Checked = true;
			menuEntry42.Checked = false;

			ApplyUnitToViews();
		}

		private void OnApplyFilterClick(object sender, EventArgs e)
		{
			// Entries are read from the summary view's recording filter, whichever view is active.
			// The is-checks test the active document in order and act only on the first match; any
			// other document type gets nothing.
			List<ProfileFilterEntry> profileFilterEntry = GetRecordingFilterEntries((LicenseMode)SpeedTraceConfiguration.RecordingFilterGenerationType,
				(InclusionExclusionType)SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);

			if (dockPanel.ActiveDocument is TraceView)
			{
				traceView.AppendFilterEntries(profileFilterEntry);
			}
			else if (dockPanel.ActiveDocument is CallTreeView)
			{
				callTreeView.AppendFilterEntries(profileFilterEntry);
			}
			else if (dockPanel.ActiveDocument is CallerCalleeView)
			{
				callerCalleeView.ApplyProfileFilters(profileFilterEntry);
			}
			else if (dockPanel.ActiveDocument is FunctionView)
			{
				functionView.MergeProfileFilters(profileFilterEntry);
			}
			else if (dockPanel.ActiveDocument is SummaryView)
			{
				summaryView.ApplyFilterEntries(profileFilterEntry);
			}
		}

		private void OnClearFilterClick(object sender, EventArgs e)
		{
			// Unlike the apply handler, which appends or merges, this one hands the same entry
			// list to each view's set method. The call-tree view is the only one that passes true.
			List<ProfileFilterEntry> profileFilterEntry = GetRecordingFilterEntries((LicenseMode)SpeedTraceConfiguration.RecordingFilterGenerationType,
				(InclusionExclusionType)SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);

			if (dockPanel.ActiveDocument is TraceView)
			{
				traceView.SetFilter(profileFilterEntry, false);
			}
			else if (dockPanel.ActiveDocument is CallTreeView)
			{
				callTreeView.SetFilterEntries(profileFilterEntry, true);
			}
			else if (dockPanel.ActiveDocument is CallerCalleeView)
			{
				callerCalleeView.ApplyFilter(profileFilterEntry, false);
			}
			else if (dockPanel.ActiveDocument is FunctionView)
			{
				functionView.SetProfileFilters(profileFilterEntry, false);
			}
			else if (dockPanel.ActiveDocument is SummaryView)
			{
				summaryView.SetFilter(profileFilterEntry, false);
			}
		}

		private void OnExportFilterClick(object sender, EventArgs e)
		{
			ExportProfileFilter((LicenseMode)SpeedTraceConfiguration.RecordingFilterGenerationType,
				(InclusionExclusionType)SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);
		}

		private void OnExportFilterToolClick(object sender, EventArgs e)
		{
			ExportProfileFilter((LicenseMode)SpeedTraceConfiguration.RecordingFilterGenerationType,
				(InclusionExclusionType)SpeedTraceConfiguration.RecordingFilterInclusionExclusionType);
		}

		/// <summary>
		/// Writes the recording-filter entries as a ProfileFilterV1_3 file. Cancelling the dialog
		/// returns before anything is built, and any exception in the try block becomes a single
		/// error message.
		/// </summary>
		private void ExportProfileFilter( LicenseMode filterGenerationType, InclusionExclusionType inclusionExclusionType )
		{
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.Filter = "User Configuration Files (*.custom-filter.xml)|*.custom-filter.xml";
			saveDialog.CheckPathExists = true;

			if (saveDialog.ShowDialog() != DialogResult.OK)
				return;

			try
			{
				ProfileFilterV1_3.ProfileFilter filterFile = ProfileFilterConverter.CreateDefaultProfileFilter();

				TraceOutputV1_3.ListEntry[] filterListEntries = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].Filter.List.ListEntry;

				List<ProfileFilterEntry> filterListEntryProfileFilterEntry = GetRecordingFilterEntries(filterGenerationType, inclusionExclusionType);

				// The array is sized for the process filter list plus the recording entries. The
				// loop fills only the first Count slots.
				filterFile.ProfileFilterEntry = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry[filterListEntries.Length + filterListEntryProfileFilterEntry.Count];

				for (int index = 0; index < filterListEntryProfileFilterEntry.Count; index++)
				{
					// Entries are copied in reverse order. With three entries, slot 0 gets entry
					// 2, slot 1 gets entry 1 and slot 2 gets entry 0.
					ProfileFilterEntry profileFilterEntry = filterListEntryProfileFilterEntry[filterListEntryProfileFilterEntry.Count - 1 - index];
					ProfileFilterV1_3.ProfileFilterProfileFilterEntry profileFilterV1_3Entry = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry();

					profileFilterV1_3Entry.FunctionPattern = profileFilterEntry.FunctionPattern;
					if (profileFilterV1_3Entry.FunctionPattern != null)
					{
						// A pattern that contains ">>" but no "<<" gets "<<TopLevel>>" appended.
						// For example, "A>>B" is written as "A>>B<<TopLevel>>", while a pattern
						// that already contains "<<" is kept as it is.
						if (!profileFilterV1_3Entry.FunctionPattern.Contains("<<")
							&& profileFilterV1_3Entry.FunctionPattern.Contains(">>"))
						{
							//Append any <<TopLevel Marker when it is exported.
							profileFilterV1_3Entry.FunctionPattern = profileFilterEntry.FunctionPattern + "<<TopLevel>>";
						}
					}

					profileFilterV1_3Entry.Included = profileFilterEntry.Included;
					profileFilterV1_3Entry.Excluded = profileFilterEntry.Excluded;

					filterFile.ProfileFilterEntry[index] = profileFilterV1_3Entry;
				}

				XmlSerializer serializer = new XmlSerializer( filterFile.GetType() );

				StreamWriter sw = new StreamWriter( saveDialog.FileName );
				// The serializer writes through the writer's underlying stream. Closing the writer
				// afterwards closes the file.
				serializer.Serialize( sw.BaseStream, filterFile );
				sw.Close();
			}
			catch
			{
				DialogResult result = MessageService.ShowError("Error while exporting profile filter to the file.", "File Error" );
			}
		}

		private List<ProfileFilterEntry> GetRecordingFilterEntries( LicenseMode filterGenerationType, InclusionExclusionType inclusionExclusionType )
		{
			List<ProfileFilterEntry> filters = summaryView.GetRecordingFilter(filterGenerationType, inclusionExclusionType).Entries;

			return filters;
		}

		/// <summary>
		/// ActiveCount differing from Count means some entries are not active. Only then is the
		/// user asked, and Yes returns true after bringing the main form forward. A filter whose
		/// entries are all active passes without a prompt.
		/// </summary>
		internal static bool ConfirmUnsavedFilter<T>(FilterList<T> filter) where T : IFilterEntry
		{
			if (filter.ActiveCount != filter.Count)
			{
				if (MessageBox.Show( Instance,
					"The Profile Filter contains one or more example names that are invalid. This will prevent the microprofiling engine from starting. " + System.Environment.NewLine + "" + System.Environment.NewLine + "Are "+
					"you sure you want to continue?", "SpeedTrace Options",
					MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
					DialogResult.Yes)
				{
					Instance.BringToFront();

					return true;
				}
				else
					return false;
			}
			else
				return true;
		}

		private void OnPlaceholderClick(object sender, EventArgs e)
		{
		}

		private void OnAboutClick(object sender, EventArgs e)
		{
			// The text is built from string-table entries with the input file and compare file
			// paths placed between them.
			string message = StringTable.ReadString(103813) + Program.InputFile + StringTable.ReadString(103842) + Program.CompareFile;

			DialogResult result = MessageBox.Show(this, message, StringTable.ReadString(103903), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			this.BringToFront();
		}

		private void OnMenuOpening(object sender, EventArgs e)
		{
			// The entry is enabled only when a compare file was given.
			if (Program.CompareFile == null)
			{
				menuEntry07.Enabled = false;
			}
			else
			{
				menuEntry07.Enabled = true;
			}

			// Debug.log is looked for in the folder that holds the input file. menuEntry29 is
			// enabled only when merge file names exist, at least one is listed, and that log file
			// is present.
			string projectFolder  = Path.GetDirectoryName(Program.InputFile);
			string debugLog = Path.Combine(projectFolder, "Debug.log");

			ToolStripMenuItem item = menuEntry29;

			item.Enabled = Program.MergeFileNames != null && Program.MergeFileNames.Length != 0 && File.Exists(debugLog);
		}

		private void OnOptionsClick(object sender, EventArgs e)
		{
			// The flag is set before the modal dialog opens, so the dialog already sees it when it
			// is built.
			LicenseGuard.IsTraceEnabled = true;

			DetailDialog dialog = new DetailDialog(TraceSession, DetailDialog.DialogMode.Default);

			dialog.ShowDialog();
		}

		internal void ShowResultsWindow(ArrayList items, string title)
		{
			// Like the secondary, info, status and refresh helpers, this does nothing while the
			// session reports it is unavailable. ShowLogWindow is the only show helper without
			// this check.
			if (!TraceSession.IsAvailable(false))
				return;

			// Results are handed over before Show and Activate, so the view is filled by the time
			// it appears.
			histogramView.SetResults(items, title);
			histogramView.Show(dockPanel);
			histogramView.Activate();
		}

		internal void ShowSecondaryWindow()
		{
			if (!TraceSession.IsAvailable(false))
				return;

			ioEventsView.Show(dockPanel);
			ioEventsView.Activate();
		}

		internal void ShowInfoWindow()
		{
			if (!TraceSession.IsAvailable(false))
				return;

			asyncTasksView.Show(dockPanel);
			asyncTasksView.Activate();
		}

		internal void ShowStatusWindow()
		{
			if (!TraceSession.IsAvailable(false))
				return;

			networkEventsView.Show(dockPanel);
			networkEventsView.Activate();
		}

		internal void ShowLogWindow()
		{
			callHistoryView.Show(dockPanel);
			callHistoryView.Activate();
		}

		internal void RefreshResultsWindow()
		{
			if (!TraceSession.IsAvailable(false))
				return;

			histogramView.RefreshResults();
		}

		private void OnBlankClick(object sender, EventArgs e)
		{
		}

		public static void FormatCellData(GetCellDataEventArgs e, CallNode2 item)
		{
			// Every public and internal overload reduces its node or entry to a FunctionDescriptor
			// and delegates to the private overload. The two internal ones look the descriptor up
			// in the process's function table by id.
			FormatCellData(e, item.Descriptor);
		}

		public static void FormatCellData(GetCellDataEventArgs e, TraceNode item)
		{
			FormatCellData(e, item.Descriptor);
		}

		internal static void FormatCellData(GetCellDataEventArgs e, FunctionEntry entry, TraceProcessInfo processInfo)
		{
			FunctionDescriptor descriptor = processInfo.Functions.GetDescriptor(entry.FunctionId);

			FormatCellData(e, descriptor);
		}

		internal static void FormatCellData(GetCellDataEventArgs e, FunctionNode node, TraceProcessInfo processInfo)
		{
			FunctionDescriptor descriptor = processInfo.Functions.GetDescriptor(node.FunctionId);

			FormatCellData(e, descriptor);
		}

		private static void FormatCellData(GetCellDataEventArgs e, FunctionDescriptor descriptor)
		{
			// Rich-text rendering happens only while isFirstRun is true. Otherwise the method
			// returns and the cell keeps whatever it already holds.
			bool useDebugSettings = isFirstRun;

			if (!useDebugSettings)
			{
				return;
			}

			// Cells whose Error field names a loop control item are left as plain data. So are
			// null descriptors and group nodes.
			if (e.CellData.Error == "SplitLoopControlItem" || e.CellData.Error == "SummaryLoopGroupControlItem")
			{
				return;
			}

			if (descriptor == null)
				return;

			if (descriptor.IsGroupNode)
				useDebugSettings = false;

			if (!useDebugSettings)
				return;

			e.CellData.IsRichTextFormat = true;

			// In the RTF color table, \cf1 is black and \cf2 is red. \fs17 sets the size in
			// half-points, which gives 8.5 points.
			string fontSetting = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Microsoft Sans Serif;}}" +
					@"{\colortbl ;\red0\green0\blue0;\red255\green0\blue0;}" +
					@"\viewkind4\uc1\pard\b0\f0\fs17\cf1 ";

			if (FunctionDescriptor.Settings.ShowNamespaces && !descriptor.IsGenericAggregateFunctionSummary)
			{
				// The namespace is written in normal black text. Aggregate summaries never show
				// it, whatever the setting says.
				fontSetting = fontSetting + descriptor.NamespaceName + @"\cf1\b0 ";
			}

			if (!descriptor.IsGenericAggregateFunctionSummary)
			{
				// Class and function names are bold red, separated by " :: " in black, for example
				// "Ns Class :: Run". An aggregate summary shows only its bold red function name.
				fontSetting = fontSetting + @"\b" + @"\cf2 " + descriptor.ClassName + @"\cf1\b0  :: " + @"\b" + @"\cf2 " + descriptor.FunctionName + @"\cf1\b0 " ;
			}
			else
			{
				fontSetting = fontSetting + @"\b" + @"\cf2 " + descriptor.FunctionName + @"\cf1\b0 " ;
			}

			if (FunctionDescriptor.Settings.ShowSignatures && !descriptor.IsGenericAggregateFunctionSummary)
			{
				// Arguments are appended only for ordinary functions. Whether namespaces appear
				// inside the signature follows the same ShowNamespaces setting.
				fontSetting += descriptor.GetFunctionArguments(FunctionDescriptor.Settings.ShowNamespaces);
			}

			// The closing brace ends the group opened at the start of the RTF string. The whole
			// string is then stored in Format, which is used because IsRichTextFormat was set
			// above.
			fontSetting += @"}";

			e.CellData.Format = fontSetting;
		}

		internal static void SetCellValue(GetCellDataEventArgs e, object value)
		{
			e.CellData.Value = value;
		}
	}
}
