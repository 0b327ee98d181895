/*
 * Fills each cell of a virtual tree of call-tree records on demand. The tree control supplies a
 * row and a column, and the handler picks that column's value from the record's raw timings,
 * function info or user comment. Styling is applied in layers: filter-rule colours on
 * callCountColumn2, then bookmark styles, then per-column formatting, and finally ApplyRowStyle.
 * Columns the chain does not match go to ApplyCompareStyles, which shows red or green differences
 * against a reference record when MainClass.CompareToReference and the record's reference data are
 * both set, and otherwise hands off to FormatEliminationCell. Tick counts become display text
 * through FormMain.GetTimeSpanValueByTicks using ourClockSpeed and scale.
 */
#region Using
using System;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Localization;
using Pelreza.RuntimeAnalyzer.Search;
#endregion

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	#region FunctionView
	public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
	{
		/// <summary>
		/// Called by the virtual tree for every visible cell, so it recomputes the value and style
		/// from the record each time rather than caching them. Any exception inside is reported
		/// through FormMain.HandleException and is not rethrown to the control.
		/// </summary>
		private void OnGetCellData(object sender, GetCellDataEventArgs args)
		{
			try
			{
				// The hard cast throws for a row item that is not a CallTreeNode, which lands in
				// the catch below. collectiveRecord is null for any other node type, and many
				// branches use it either to blank summary rows or to route values through
				// reference-comparison colouring.
				CallTreeNode rec = (CallTreeNode) args.Row.Item;
				SummaryCallTreeNode collectiveRecord = args.Row.Item as SummaryCallTreeNode;

				if (args.Column == callCountColumn2)
				{
					// With no filter items, the record's rule index is reset to 0, so the rule
					// check below also takes its no-rule path.
					if (callstackFilter.ItemList.Count == 0)
					{
						rec.Rule = 0;
						FormMain.SetRichFormatText(args, rec);
					}
					// Rule is one-based: 0 means no rule, and a value n reads active filter item
					// n-1 from the current function list, so Rule 3 looks up GetActiveItem(2).
					if (rec.Rule != 0)
					{
						ProfileFilterEntry ft = ((CallTreeNode) GetCurrentFunctionList()).Filter.
							GetActiveItem(rec.Rule - 1);
						if (ft != null)
						{
							Color c = ColorTranslator.FromHtml(ft.ColorDisplay);
							Color b = ColorTranslator.FromHtml(ft.BackgroundColorDisplay);

							// The odd and even styles are replaced by new Style objects built from
							// the current ones before the colours change, so the foreground colour
							// is set on these new objects rather than on the style instances the
							// cell was handed.
							args.CellData.OddStyle = new Style(args.CellData.OddStyle);
							args.CellData.EvenStyle = new Style(args.CellData.EvenStyle);
							args.CellData.OddStyle.ForeColor = c;
							args.CellData.EvenStyle.ForeColor = c;
							// The filter's background is applied only when fully opaque (alpha
							// 255); any translucent or transparent background colour leaves the
							// existing back colour in place.
							if (b.A == 255)
							{
								args.CellData.OddStyle.BackColor = b;
								args.CellData.EvenStyle.BackColor = b;
							}
						}
						else
							FormMain.SetRichFormatText(args, rec);
					}
					else
						FormMain.SetRichFormatText(args, rec);
				}
				if (rec.IsBookMarked)
				{
					// For bookmarked rows, a column without its own cell binding borrows a copy of
					// the descendantsColumn binding style, and the comment column keeps its own
					// horizontal alignment. Odd and even rows then share one style instance.
					if (functionRowBinding.CellBindings[args.Column] == null)
					{
						args.CellData.EvenStyle = new Style(functionRowBinding.CellBindings[descendantsColumn].Style);
						if (args.Column == commentColumn)
						{
							args.CellData.EvenStyle.HorzAlignment = commentColumn.CellStyle.HorzAlignment;
						}
						args.CellData.OddStyle = args.CellData.EvenStyle;
					}
					else
					{
						// With a binding present, the binding's own Style object is assigned
						// directly and shared by odd and even rows.
						args.CellData.EvenStyle = functionRowBinding.CellBindings[args.Column].Style;
						args.CellData.OddStyle = args.CellData.EvenStyle;
					}
				}

				if (args.Column == commentColumn)
				{
					args.CellData.Value = rec.UserComment;
					// A new TextBox-based editor is assigned to the comment column every time a
					// comment cell is fetched.
					commentColumn.CellEditor = new CellEditor(new TextBox());
				}
				else if (args.Column == averageColumn2)
				{
					args.CellData.Value = rec.Layer;
				}
				else if (args.Column == sampleColumn)
				{
					string traceInfo = FormMain.GetTraceInfo(rec.RawData.ThreadID);
					args.CellData.Value = traceInfo;
					FormMain.SetTraceInfoStyle(args);
				}
				else if (args.Column == prefixColumn)
				{
					// Matching is by exact runtime type, so a subclass of any of these summary
					// node types would not match here and would fall through to the method branch.
					Type type = rec.GetType();
					if (type == typeof(RootSummaryNode))
					{
						args.CellData.Value = null;
						args.CellData.ShowPreview = false;
					}
					else if (type == typeof (ThreadSummaryNode))
					{
						// A thread node whose thread ID equals analyzedData.StartThread gets the
						// TriggerThread image; every other thread node gets the plain Thread
						// image.
						args.CellData.Value = (rec.RawData.ThreadID ==
							 analyzedData.StartThread)
							? Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.TriggerThread
							: Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Thread;
					}
					else if (type == typeof(NamespaceSummaryNode))
					{
						args.CellData.Value = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Namespace2;
					}
					else if (type == typeof(ClassSummaryNode))
					{
						args.CellData.Value = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Class;
					}
					else
					{
						// Records that are none of the summary node types get a method image
						// chosen by FunctionInfo.IsPublic.
						args.CellData.Value = (rec.FunctionInfo.IsPublic)
							? Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.Method
							: Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ProtectedMethod;
					}

					// The prefix cell shows only its image: text is hidden and the preview is
					// drawn without a border.
					args.CellData.ShowText = false;
					args.CellData.ShowPreview = true;
					args.CellData.DrawPreviewBorder = false;
				}
				else if (args.Column == callCountColumn2)
				{
					MemberFunctionInfo mi = null;

					// The method table lookup is optional. Only summary nodes with a found entry
					// show mi.FunctionName; all other cases show rec.Name.
					if (rec.TraceProfilerInfo.MethodTable != null)
					{
						mi = rec.TraceProfilerInfo.MethodTable.GetInfo(rec.RawData.MethodId);
					}
					if (rec is SummaryCallTreeNode && mi != null)
					{
						args.CellData.Value = mi.FunctionName;
					}
					else
					{
						args.CellData.Value = rec.Name;
					}
				}
				else if (args.Column == idColumn)
				{
					args.CellData.Value = rec.FunctionInfo.Namespace;
				}
				else if (args.Column == typeColumn)
				{
					args.CellData.Value = rec.FunctionInfo.ClassName;
				}
				else if (args.Column == nameColumn)
				{
					// This column shows icons instead of text. A bookmark shows the bookmark
					// image, and a non-empty user comment then replaces it with the comment image
					// and a tooltip, because the comment check runs second.
					args.CellData.ShowText = false;
					if (rec.IsBookMarked)
					{
						CellBinding cb = functionRowBinding.CellBindings[args.Column];
						Style style = (cb == null)
										  ? functionRowBinding.Style
										  : cb.Style;
						args.CellData.EvenStyle = style;
						args.CellData.OddStyle = style;
						args.CellData.DrawPreviewBorder = false;
						args.CellData.ShowPreview = true;
						args.CellData.Value = TraceView.ourBookMarkerImage;
					}
					else
					{
						args.CellData.ShowPreview = false;
						args.CellData.Value = null;
					}
					if (!String.IsNullOrEmpty(rec.UserComment))
					{
						args.CellData.ShowPreview = true;
						args.CellData.DrawPreviewBorder = false;
						args.CellData.Value = TraceView.ourCommentImage;
						args.CellData.ToolTip = rec.UserComment;
					}
				}
				else if (args.Column == ruleColumn)
				{
					// For the all-threads list, the record is replaced by a Clone(false) whose
					// thread ID is set to 0 before Thread is read. Summary rows are blanked
					// afterwards whatever Thread returned.
					if (GetCurrentFunctionList() == analyzedData.FunctionsAllThreads)
					{
						rec = (CallTreeNode) rec.Clone(false);
						rec.RawData.ThreadID = 0;
					}
					args.CellData.Value = rec.Thread;
					if (args.Row.Item is SummaryCallTreeNode)
					{
						args.CellData.Value = null;
					}
				}
				else if (args.Column == threadNameColumn)
				{
					// The format comes from StringPool by numeric id. Summary rows pass the value
					// to SetReferenceComparisonForeColor instead of assigning it directly;
					// processColumn and depthColumn below follow the same pattern.
					args.CellData.Format = StringPool.GetString(38991);
					object val = rec.RawData.Calls;
					if (collectiveRecord != null)
					{
						FormMain.SetReferenceComparisonForeColor(args, val);
					}
					else
					{
						args.CellData.Value = val;
					}
				}
				else if (args.Column == processColumn)
				{
					args.CellData.Format = StringPool.GetString(38991);
					object val = rec.FunctionInfo.IlSize;
					if (collectiveRecord != null)
					{
						FormMain.SetReferenceComparisonForeColor(args, val);
					}
					else
					{
						args.CellData.Value = val;
					}
				}
				else if (args.Column == depthColumn)
				{
					args.CellData.Format = StringPool.GetString(38991);
					object val = rec.RawData.RecursiveCalls;
					if (collectiveRecord != null)
					{
						FormMain.SetReferenceComparisonForeColor(args, val);
					}
					else
					{
						args.CellData.Value = val;
					}
				}
				else if (args.Column == cpuCallsColumn && collectiveRecord == null)
				{
					bool isInrecursion = false;
					// The recursion flag filled in by GetTotalNetto is not used afterwards.
					long netto = rec.GetTotalNetto(ref isInrecursion);
					long summary = TraceProfilersInfo.InfoMain.TotalRuntime;
					// Share of total runtime as a whole percent. The multiplication by 100 is done
					// in long arithmetic before the double division, so netto 250 with
					// TotalRuntime 1000 gives 25. ShowText is false, so the number is not drawn as
					// text.
					double res = Math.Round(100*netto/(double) summary, 0);
					args.CellData.Value = (int) res;
					args.CellData.ShowText = false;
				}
				else if (args.Column == exclusiveColumn && collectiveRecord == null)
				{
					// Same percentage formula as above, applied to TotalCPUTime; the two branches
					// below apply it to GetOwn and OwnCPUTime, which also cover summary rows.
					long netto = rec.TotalCPUTime;
					long summary = TraceProfilersInfo.InfoMain.TotalRuntime;
					double res = Math.Round(100*netto/(double) summary, 0);
					args.CellData.Value = (int) res;
					args.CellData.ShowText = false;
				}
				else if (args.Column == callCountColumn)
				{
					bool isInRecursion = false;
					long own = rec.GetOwn(ref isInRecursion);
					long summary = TraceProfilersInfo.InfoMain.TotalRuntime;
					double res = Math.Round(100*own/(double) summary, 0);
					args.CellData.Value = (int) res;
					args.CellData.ShowText = false;
				}
				else if (args.Column == calleesColumn)
				{
					long own = rec.OwnCPUTime;
					long summary = TraceProfilersInfo.InfoMain.TotalRuntime;
					double res = Math.Round(100 * own/(double)summary, 0);
					args.CellData.Value = (int) res;
					args.CellData.ShowText = false;
				}
				else if (args.Column == descendantsColumn && collectiveRecord == null)
				{
					bool dummy = false;
					// GetTotal's recursion flag is ignored; only the returned tick count is
					// formatted.
					string time = FormMain.GetTimeSpanValueByTicks(rec.GetTotal(ref dummy), ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == startTimeColumn)
				{
					string time = FormMain.GetTimeSpanValueByTicks(rec.RawData.EliminationTime, ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == endTimeColumn && collectiveRecord == null)
				{
					bool dummy = false;
					string time = FormMain.GetTimeSpanValueByTicks(rec.GetTotalNetto(ref dummy),
						ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == threadIdColumn && collectiveRecord == null)
				{
					bool dummy = false;
					// Suspension time is capped at the total time, so a total of 800 ticks with
					// 1200 suspended ticks displays 800.
					string time = FormMain.GetTimeSpanValueByTicks
						(Math.Min(rec.GetTotal(ref dummy), rec.RawData.SuspensionTime),
						 ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == callTimeColumn)
				{
					bool dummy = false;
					string time = FormMain.GetTimeSpanValueByTicks(rec.GetOwn(ref dummy), ourClockSpeed,
						scale);
					// This column always goes through SetReferenceComparisonForeColor, for summary
					// and non-summary rows alike.
					FormMain.SetReferenceComparisonForeColor(args, time);
				}
				else if (args.Column == cpuExtraColumn && collectiveRecord == null)
				{
					long ctime = rec.TotalCPUTime;
					// A CPU time of zero or less leaves the cell empty rather than showing a zero
					// duration; the waiting-time and own-time branches below behave the same way.
					if (ctime > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(ctime, ourClockSpeed,
							scale);
						args.CellData.Value = time;
					}
				}
				else if (args.Column == cpuPercentColumn && collectiveRecord == null)
				{
					long wtime = rec.TotalWaitingTime;
					if (wtime > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(wtime, ourClockSpeed,
							scale);
						args.CellData.Value = time;
					}
				}
				else if (args.Column == moduleColumn)
				{
					long ctime = rec.OwnCPUTime;
					if (ctime > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(ctime, ourClockSpeed,
							scale);
						// Own CPU time is shown on summary rows too, but there it goes through
						// reference-comparison colouring.
						if (collectiveRecord != null)
						{
							FormMain.SetReferenceComparisonForeColor(args, time);
						}
						else
						{
							args.CellData.Value = time;
						}
					}
				}
				else if (args.Column == cpuTimeColumn)
				{
					long wtime = rec.OwnWaitingTime;
					if (wtime > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(wtime, ourClockSpeed,
							scale);
						if (collectiveRecord != null)
						{
							FormMain.SetReferenceComparisonForeColor(args, time);
						}
						else
						{
							args.CellData.Value = time;
						}
					}
				}
				else if (args.Column == maxTimeColumn && collectiveRecord == null)
				{
					// maxTimeColumn shows MethodTime_MinValue and cpuColumn shows
					// MethodTime_MaxValue; both are blank on summary rows.
					string time = FormMain.GetTimeSpanValueByTicks(rec.RawData.MethodTime_MinValue,
						ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == cpuColumn && collectiveRecord == null)
				{
					string time = FormMain.GetTimeSpanValueByTicks(rec.RawData.MethodTime_MaxValue,
						ourClockSpeed, scale);
					args.CellData.Value = time;
				}
				else if (args.Column == averageColumn && collectiveRecord == null)
				{
					bool dummy = false;
					// This is integer division, so the average is truncated. For example, 1,000
					// ticks over 3 calls gives 333. A record with no calls leaves the cell empty.
					if (rec.RawData.Calls > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(rec.GetTotal(ref dummy)/rec.RawData.Calls,
							ourClockSpeed, scale);
						args.CellData.Value = time;
					}
				}
				else if (args.Column == stdDevColumn)
				{
					// Minimum and maximum own time are shown on every row, with summary rows
					// coloured for reference comparison.
					string time = FormMain.GetTimeSpanValueByTicks(rec.RawData.OwnTime_MinValue, ourClockSpeed, scale);
					if (collectiveRecord != null)
					{
						FormMain.SetReferenceComparisonForeColor(args, time);
					}
					else
					{
						args.CellData.Value = time;
					}
				}
				else if (args.Column == inclusiveColumn)
				{
					string time = FormMain.GetTimeSpanValueByTicks(rec.RawData.OwnTime_MaxValue, ourClockSpeed, scale);
					if (collectiveRecord != null)
					{
						FormMain.SetReferenceComparisonForeColor(args, time);
					}
					else
					{
						args.CellData.Value = time;
					}
				}
				else if (args.Column == exceptionColumn)
				{
					bool dummy = false;
					// Average own time per call, also truncated by integer division; no calls leave
					// the cell empty.
					if (rec.RawData.Calls > 0)
					{
						string time = FormMain.GetTimeSpanValueByTicks(rec.GetOwn(ref dummy) / rec.RawData.Calls, ourClockSpeed, scale);
						if (collectiveRecord != null)
						{
							FormMain.SetReferenceComparisonForeColor(args, time);
						}
						else
						{
							args.CellData.Value = time;
						}
					}
				}
				else if (args.Column == functionNameColumn)
				{
					// Shows the module from the record's function info.
					args.CellData.Value = rec.FunctionInfo.Module;
				}
				else
				{
					// Any column not matched above, including the summary-excluded columns when
					// the row is a summary node, is handled by the comparison formatter.
					ApplyCompareStyles(args, rec);
				}
				// The row style is applied last, on top of whatever value and style the column
				// branch produced.
				ApplyRowStyle(args);
			}
			catch (Exception ex)
			{
				// On failure, only level-1 rows still get the row style before the exception is
				// reported.
				if (args.Row.Level == 1)
				{
					ApplyRowStyle(args);
				}
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Formats the comparison columns against the record's reference data. Four style copies
		/// are made from the cell's current styles: red ones for increases and green ones for
		/// decreases, so all other style attributes are kept.
		/// </summary>
		private void ApplyCompareStyles(GetCellDataEventArgs args, CallTreeNode rec)
		{
			CellData cd = args.CellData;
			Style so = cd.EvenStyle;
			Style s = new Style(so);
			cd = args.CellData;
			Style sso = cd.OddStyle;
			Style ss = new Style(sso);
			s.ForeColor = Color.Red;
			ss.ForeColor = Color.Red;

			Style eo = new Style(args.CellData.EvenStyle);
			cd = args.CellData;
			Style oo = new Style(cd.OddStyle);
			eo.ForeColor = Color.Green;
			oo.ForeColor = Color.Green;

			// Comparison needs both a global reference and reference data on this record;
			// otherwise the cell is handed to FormatEliminationCell.
			if (MainClass.CompareToReference != null && rec.RawData.RawDataReference != null)
			{
				#region Compare to reference
				if (args.Column == countColumn)
				{
					// Casting to long before subtracting keeps decreases negative, so 3 calls
					// against 5 in the reference gives -2. Positive differences are red, zero
					// keeps the current style, and negative differences are green, each with its
					// own StringPool format.
					long dif = (long) rec.RawData.Calls - rec.RawData.RawDataReference.Calls;
					CellData cdd = args.CellData;
					cdd.Value = dif;
					if (dif > 0)
					{
						cdd = args.CellData;
						cdd.Format = StringPool.GetString(97673);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						cdd = args.CellData;
						cdd.Format = StringPool.GetString(38991);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						cdd = args.CellData;
						cdd.OddStyle = oo;
					}
				}
				else if (args.Column == percentTotalColumn)
				{
					uint calls = rec.RawData.Calls;
					long dif = (long) calls - rec.RawData.RawDataReference.Calls;
					if (dif > 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80925);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(77770);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						args.CellData.OddStyle = oo;
					}
					CellData cellData = args.CellData;
					// The percentage change is relative to the reference call count: 15 calls
					// against 10 gives 5/10*100 = 50. Because the division is floating point, a
					// reference of 0 yields infinity or NaN instead of throwing.
					cellData.Value = dif/(double) rec.RawData.RawDataReference.Calls*100;
				}
				else if (args.Column == compareColumn)
				{
					// compareColumn shows the own-time difference as a formatted time span, while
					// totalTimeColumn shows the same difference as a percentage of the reference
					// own time.
					long dif = rec.RawData.OwnTime_Value - rec.RawData.RawDataReference.OwnTime;
					if (dif > 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80925);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(77770);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						cdd = args.CellData;
						cdd.OddStyle = oo;
					}
					CellData cellData = args.CellData;
					cellData.Value = FormMain.GetTimeSpanValueByTicks(dif,
																 ourClockSpeed,
																 scale);
				}
				else if (args.Column == totalTimeColumn)
				{
					long dif = rec.RawData.OwnTime_Value - rec.RawData.RawDataReference.OwnTime;
					if (dif > 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80925);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(77770);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						cdd = args.CellData;
						cdd.OddStyle = oo;
					}
					CellData cellData = args.CellData;
					// For example, own time 1200 ticks against a reference of 1000 gives
					// 200/1000*100 = 20.
					cellData.Value = dif/(double) rec.RawData.RawDataReference.OwnTime*100;
				}
				else if (args.Column == minTimeColumn)
				{
					// minTimeColumn and maxTimeColumn2 compare method time the same way: one shows
					// the difference as a time span, the other as a percent of the reference
					// method time.
					long dif = rec.RawData.MethodTime_Value - rec.RawData.RawDataReference.MethodTime;
					if (dif > 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80925);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(77770);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						cdd = args.CellData;
						cdd.OddStyle = oo;
					}
					CellData cellData = args.CellData;
					cellData.Value = FormMain.GetTimeSpanValueByTicks(dif, ourClockSpeed,
						scale);
				}
				else if (args.Column == maxTimeColumn2)
				{
					long dif = rec.RawData.MethodTime_Value - rec.RawData.RawDataReference.MethodTime;
					if (dif > 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80925);
						args.CellData.EvenStyle = s;
						cdd = args.CellData;
						cdd.OddStyle = ss;
					}
					else if (dif == 0)
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(80940);
					}
					else
					{
						CellData cdd = args.CellData;
						cdd.Format = StringPool.GetString(77770);
						cdd = args.CellData;
						cdd.EvenStyle = eo;
						cdd = args.CellData;
						cdd.OddStyle = oo;
					}
					CellData cellData = args.CellData;
					cellData.Value = dif/(double) rec.RawData.RawDataReference.MethodTime*100;
				}
				#endregion
			}
			else
			{
				// Without a reference, the cell is filled from the record's raw data using the
				// same clock speed and scale as the other time columns.
				FormatEliminationCell(args, rec.RawData, ourClockSpeed, scale);
			}
			if (MainClass.CompareToReference != null && rec.RawData.RawDataReference != null)
			{
				// These overrides apply to every column that reaches this method. A reference with
				// zero calls forces red and returns at once, so when both counts are zero the cell
				// stays red. Otherwise a record with zero calls of its own is forced green.
				if (rec.RawData.RawDataReference.Calls == 0)
				{
					args.CellData.EvenStyle = s;
					args.CellData.OddStyle = ss;
					return;
				}
				if (rec.RawData.Calls == 0)
				{
					CellData cellData = args.CellData;
					cellData.EvenStyle = eo;
					cellData = args.CellData;
					cellData.OddStyle = oo;
				}
			}
		}
	}
	#endregion
}
