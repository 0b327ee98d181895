/*
 * Fills in the cells of the caller tree in the caller/callee view and handles what the user types
 * into its function cell. OnCallerTreeGetCellData reads the shared selectedEntry and fills each
 * column from that entry's node. Depending on the column, that is the thread, trace info, the
 * formatted name, method-table names, call counts, or tick values turned into text with ClockSpeed
 * and percentThreshold. After that, ApplyCompareFormatting can replace the value, format and
 * colour with differences from a reference run, and ApplyReferenceColors then marks methods that
 * exist on only one side. OnSetCellValue treats an edited name as a navigation request: it either
 * jumps to a matching entry in callerCalleeList or goes through ShowCallersByName, which finds
 * call-tree nodes, resolves or creates a method id, then calls PopulateCallerCallee.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using Infralution.Controls.VirtualTree;

using WeifenLuo.WinFormsUI.Docking;

using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.Engine;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Collections;
using System.Threading;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Localization;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
	{			
		#region Column Events

		/// <summary>
		/// Runs once per cell. It copies selectedEntry into a local so the whole cell is built from
		/// one entry, and it leaves the cell empty when nothing is selected. Each column gets at
		/// most one branch, and the formatting helpers at the end run for every column.
		/// </summary>
		private void OnCallerTreeGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			try
			{
				CallerCalleeEntry callerCalleeEntry = selectedEntry;
				if (callerCalleeEntry == null)
				{
					return;
				}

				if (e.Column == this.durationColumn2)
				{
					// ThreadID is reset on the clone, not on callerCalleeEntry.Node itself, so the
					// all-threads display change does not touch the entry's stored data.
					CallTreeNode node = callerCalleeEntry.Node.Clone(false);

					// if all threads selected reset thread id for display
					if (currentThreadId == 0)
					{
						node.RawData.ThreadID = 0;
					}

					e.CellData.Value = node.Thread;
					if (analyzedData.Threads != null)
					{
						// The lookup editor is attached only when a Threads table is loaded, and
						// it lists that table's Name column.
						e.CellData.TypeEditor = new DataLookupEditor(analyzedData.Threads.Columns[Resource.Strings.C_Name], false);
					}
				}
				else if (e.Column == this.weightDeltaColumn)
				{
					string traceInfo = FormMain.GetTraceInfo(callerCalleeEntry.Node.RawData.ThreadID);

					e.CellData.Value = traceInfo;

					FormMain.SetTraceInfoStyle(e);
				}
				else if (e.Column == this.editorColumn)
				{
					FormMain.SetRichFormatText(e, callerCalleeEntry.Node);

					// For group nodes the value is set to the node's Name after SetRichFormatText
					// has run, so the plain name is what the cell finally holds.
					if (callerCalleeEntry.Node.FunctionInfo.IsGroupNode == true)
					{
						e.CellData.Value = callerCalleeEntry.Node.Name;
					}
					e.CellData.TypeConverter = new CceTypeConverter();
					e.CellData.TypeEditor = new Pelreza.SpeedTracePro.TraceAnalyzer.Common.FunctionCallstackTypeEditor(functionList);
				}
				else if (e.Column == this.tagColumn)
				{
					// While the method table is null, the namespace and class columns stay empty
					// instead of throwing.
					if (TraceProfilersInfo.InfoMain.MethodTable != null)
					{
						e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(callerCalleeEntry.Node.RawData.MethodId).Namespace;
					}
				}
				else if (e.Column == this.kindColumn)
				{
					if (TraceProfilersInfo.InfoMain.MethodTable != null)
					{
						e.CellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(callerCalleeEntry.Node.RawData.MethodId).ClassName;
					}
				}
				else if (e.Column == this.categoryColumn)
				{
					e.CellData.Value = callerCalleeEntry.Node.RawData.Calls;
					e.CellData.Format = Resource.Strings.C_FormatNumbers;
				}
				else if (e.Column == this.gcColumn2)
				{
					// Each time column converts a raw tick count to display text with the same
					// ClockSpeed and percentThreshold.
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.MethodTime_Value, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.exceptionColumn2)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.EliminationTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.pathColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.SuspensionTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.idleColumn)
				{
					// GetTotalNetto reports through EstimateUsed whether an estimate was involved,
					// but this cell does not use that flag.
					bool EstimateUsed = false;
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.GetTotalNetto(ref EstimateUsed), ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.assemblyColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.OwnTime_Value, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.namespaceColumn)
				{
					// Average own time per call. For example, 1001 ticks over 4 calls gives
					// 250.25, which the long cast truncates to 250. With zero calls the value
					// stays 0 rather than dividing by zero.
					double time = 0;
					if (callerCalleeEntry.Node.RawData.Calls != 0)
					{
						time = ((double)callerCalleeEntry.Node.RawData.OwnTime_Value) / callerCalleeEntry.Node.RawData.Calls;
					}
					string txt = FormMain.GetTimeSpanValueByTicks((long)time, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.asyncColumn)
				{
					// Same per-call average as the own-time column, but using MethodTime_Value.
					double time = 0;
					if (callerCalleeEntry.Node.RawData.Calls != 0)
					{
						time = ((double)callerCalleeEntry.Node.RawData.MethodTime_Value) / callerCalleeEntry.Node.RawData.Calls;
					}
					string txt = FormMain.GetTimeSpanValueByTicks((long)time, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.levelColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.MethodTime_MinValue, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.averageCallsColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.MethodTime_MaxValue, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.attributesColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.OwnTime_MinValue, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.contextColumn2)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.RawData.OwnTime_MaxValue, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.calleeCountColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.OwnCPUTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.calleeTotalColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.TotalCPUTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.contextColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.OwnWaitingTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}
				else if (e.Column == this.cpuCallerColumn)
				{
					string txt = FormMain.GetTimeSpanValueByTicks(callerCalleeEntry.Node.TotalWaitingTime, ClockSpeed, percentThreshold);
					e.CellData.Value = txt;
				}

				// Compare formatting runs first and reference colours second. ApplyReferenceColors
				// copies whatever style is current, so its red or green for one-sided methods
				// overrides the compare colours.
				ApplyCompareFormatting(e, callerCalleeEntry.Node.RawData);
				
				ApplyReferenceColors(e, callerCalleeEntry.Node.RawData);
			}
			catch (Exception ex)
			{
				// Errors are passed to FormMain.HandleException and not rethrown, so one bad cell
				// does not stop the tree from drawing.
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Does nothing unless a comparison reference is active and the profile carries reference
		/// data. A method with zero reference calls turns red, and one with zero current calls
		/// turns green. If both counts are zero, red wins because it is checked first.
		/// </summary>
		private static void ApplyReferenceColors(GetCellDataEventArgs e, MethodProfile methodProfile)
		{
			if (MainClass.CompareToReference == null)
			{
				return;
			}

			if (methodProfile.RawDataReference == null)
			{
				return;
			}

			// Each new Style starts from the cell's current even or odd style, so only the fore
			// colour changes and the other style settings stay.
			if (methodProfile.RawDataReference.Calls == 0)
			{
				// missing functions in reference
				Infralution.Controls.Style redForeColorEven = new Infralution.Controls.Style(e.CellData.EvenStyle);
				Infralution.Controls.Style redForeColorOdd = new Infralution.Controls.Style(e.CellData.OddStyle);

				redForeColorEven.ForeColor = Color.Red;
				redForeColorOdd.ForeColor = Color.Red;

				e.CellData.EvenStyle = redForeColorEven;
				e.CellData.OddStyle = redForeColorOdd;

				return;
			}

			if (methodProfile.Calls == 0)
			{
				// additional functions in comparison
				Infralution.Controls.Style greenForeColorEven = new Infralution.Controls.Style(e.CellData.EvenStyle);
				Infralution.Controls.Style greenForeColorOdd = new Infralution.Controls.Style(e.CellData.OddStyle);

				greenForeColorEven.ForeColor = Color.Green;
				greenForeColorOdd.ForeColor = Color.Green;

				e.CellData.EvenStyle = greenForeColorEven;
				e.CellData.OddStyle = greenForeColorOdd;

				return;
			}
		}


		/// <summary>
		/// The red and green styles are built up front from the cell's current styles. Compare
		/// columns are handled only when both RawDataReference and CompareToReference are set, and
		/// that path returns early. Otherwise the cell goes to FormatEliminationCell.
		/// </summary>
		private void ApplyCompareFormatting(GetCellDataEventArgs e, MethodProfile methodProfile)
		{
			Infralution.Controls.Style redForeColorEven = new Infralution.Controls.Style(e.CellData.EvenStyle);
			Infralution.Controls.Style redForeColorOdd = new Infralution.Controls.Style(e.CellData.OddStyle);
			Infralution.Controls.Style greenForeColorEven = new Infralution.Controls.Style(e.CellData.EvenStyle);
			Infralution.Controls.Style greenForeColorOdd = new Infralution.Controls.Style(e.CellData.OddStyle);

			redForeColorEven.ForeColor = Color.Red;
			redForeColorOdd.ForeColor = Color.Red;
			greenForeColorEven.ForeColor = Color.Green;
			greenForeColorOdd.ForeColor = Color.Green;

			if (methodProfile.RawDataReference != null)
			{
				if (MainClass.CompareToReference != null)
				{
					if (e.Column == this.byteCountColumn || 
						e.Column == this.exclusiveTimeColumn ||
						e.Column == this.callerNameColumn)
					{
						// Both counts are widened to long before subtracting so that a drop in
						// calls can go negative. For example, 7 calls against 5 gives +2 and red,
						// while 3 against 5 gives -2 and green.
						long diffCalls = (long)methodProfile.Calls - (long)methodProfile.RawDataReference.Calls;
						e.CellData.Value = diffCalls;
						if (diffCalls > 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatPlusNumbers;
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffCalls == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = Resource.Strings.C_FormatNumbers;
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}
					}
					else if (e.Column == this.ioColumn ||
						e.Column == this.selfCountColumn ||
						e.Column == this.lockColumn)
					{
						uint calls = methodProfile.Calls;
						uint refCalls = methodProfile.RawDataReference.Calls;

						// Same signed difference of calls. Here the cell shows it as a percentage
						// of the reference count, not as an absolute number.
						long diffCalls = (long)calls - refCalls;

						if (diffCalls > 0)
						{
							e.CellData.Format = StringPool.GetString(80925);
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffCalls == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = StringPool.GetString(77770);
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}

						// Percentage change against the reference. For example, 7 calls against 5
						// gives (2 / 5) * 100 = 40. With zero reference calls the value is
						// PositiveInfinity instead of a division by zero.
						if (methodProfile.RawDataReference.Calls != 0)
						{
							e.CellData.Value = ((double)diffCalls / methodProfile.RawDataReference.Calls) * 100;
						}
						else
						{
							e.CellData.Value = Double.PositiveInfinity;
						}
					}
					else if (e.Column == this.lineNumberColumn || 
						e.Column == this.callerIdColumn ||
						e.Column == this.exceptionColumn3)
					{
						// Own-time difference in ticks against the reference OwnTime, shown as
						// time text. For example, 150 current against 200 reference gives -50,
						// formatted and coloured green.
						long ownTime = methodProfile.OwnTime_Value;
						long diffTime = ownTime - methodProfile.RawDataReference.OwnTime;

						if (diffTime > 0)
						{
							e.CellData.Format = StringPool.GetString(80925);
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffTime == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = StringPool.GetString(77770);
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}

						e.CellData.Value = FormMain.GetTimeSpanValueByTicks(diffTime, ClockSpeed, percentThreshold);
					}
					else if (e.Column == this.gcColumn ||
						e.Column == this.childCountColumn ||
						e.Column == this.firstCallColumn)
					{
						// Own-time difference again, this time shown as a percentage of the
						// reference own time.
						long ownTime = methodProfile.OwnTime_Value;
						long diffTime = ownTime - methodProfile.RawDataReference.OwnTime;

						if (diffTime > 0)
						{
							e.CellData.Format = StringPool.GetString(80925);
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffTime == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = StringPool.GetString(77770);
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}

						// For example, 150 against 200 gives (-50 / 200) * 100 = -25. With zero
						// reference own time the value is PositiveInfinity.
						if (methodProfile.RawDataReference.OwnTime != 0)
						{
							e.CellData.Value = ((double)diffTime / methodProfile.RawDataReference.OwnTime) * 100;
						}
						else
						{
							e.CellData.Value = Double.PositiveInfinity;
						}
					}
					else if (e.Column == this.calleeIdColumn ||
						e.Column == this.callCountColumn ||
						e.Column == this.callerColumn)
					{
						// Method-time difference in ticks, using MethodTime_Value against the
						// reference MethodTime, shown as time text.
						long methodTime = methodProfile.MethodTime_Value;
						long diffTime = methodTime - methodProfile.RawDataReference.MethodTime;

						if (diffTime > 0)
						{
							e.CellData.Format = StringPool.GetString(80925);
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffTime == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = StringPool.GetString(77770);
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}

						e.CellData.Value = FormMain.GetTimeSpanValueByTicks(diffTime, ClockSpeed, percentThreshold);
					}
					else if (e.Column == this.instanceColumn ||
						e.Column == this.cpuColumn ||
						e.Column == this.durationColumn)
					{
						// Method-time difference shown as a percentage of the reference method
						// time.
						long methodTime = methodProfile.MethodTime_Value;
						long diffTime = methodTime - methodProfile.RawDataReference.MethodTime;

						if (diffTime > 0)
						{
							e.CellData.Format = StringPool.GetString(80925);
							e.CellData.EvenStyle = redForeColorEven;
							e.CellData.OddStyle = redForeColorOdd;
						}
						else if (diffTime == 0)
						{
							e.CellData.Format = Resource.Strings.C_FormatZeroNumbers;
						}
						else
						{
							e.CellData.Format = StringPool.GetString(77770);
							e.CellData.EvenStyle = greenForeColorEven;
							e.CellData.OddStyle = greenForeColorOdd;
						}
						if (methodProfile.RawDataReference.MethodTime != 0)
						{
							e.CellData.Value = ((double)diffTime / methodProfile.RawDataReference.MethodTime) * 100;
						}
						else
						{
							e.CellData.Value = Double.PositiveInfinity;
						}
					}
				
					// While comparing, this return skips FormatEliminationCell for every column,
					// including columns not named above.
					return;
				}
			}

			// Reached only when there is no reference data or no comparison is active.
			FormatEliminationCell(e, methodProfile, ClockSpeed, percentThreshold);
		}

		/// <summary>
		/// Handles edits to tree cells. Only the column whose name reduces to RAWDATA_FUNCTION
		/// through TrimMethodSignature is acted on, and all other columns are ignored.
		/// </summary>
		private void OnSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			try
			{
				string columnIdentifier = TrimMethodSignature(e.Column.Name);

				switch (columnIdentifier)
				{
					case RAWDATA_FUNCTION:
						{
							// A name ending in the group marker is first tried as a caller search.
							// If that succeeds the method returns. If it fails, the edit is marked
							// cancelled and the name search below still runs.
							if (e.NewValue.ToString().EndsWith(FormMain.C_FUNCTION_GROUP) == true)
							{
								// typed with group notation, make exact node or group
								bool result = ShowCallersByName(currentThreadId, e.NewValue.ToString());
								if (result == false)
								{
									e.Cancel = true;
								}
								else
								{
									return;
								}
							}

							// Collects the entries for the current thread, or every entry when
							// currentThreadId is 0.
							ArrayList frameList = new ArrayList();

							foreach (KeyValuePair<ThreadMethod, CallerCalleeEntry> kvp in callerCalleeList)
							{
								ThreadMethod key = kvp.Key;
								CallerCalleeEntry cce = kvp.Value;

								if (cce.Node.RawData.ThreadID == currentThreadId ||
									currentThreadId == 0)
								{
									frameList.Add(cce);
								}
							}

							// look for exact functionname
							bool functionFound = false;
							// The first entry whose Name matches under Utility.IsMatch is shown
							// and the loop stops, so the order of callerCalleeList decides which
							// match is used.
							foreach (CallerCalleeEntry frameData in frameList)
							{
								// exact or partial name is ok
								if (Utility.IsMatch(e.NewValue.ToString(), frameData.Name) == true)
								{
									functionFound = true;
									ShowMethod(currentThreadId, frameData.Node.RawData.MethodId);
									break;
								}
							}

							// If no listed entry matches, the call tree is searched by name. The
							// edit is cancelled only if that search also finds nothing.
							if (functionFound == false)
							{
								bool result = ShowCallersByName(currentThreadId, e.NewValue.ToString());
								if (result == false)
								{
									e.Cancel = true;
								}
							}
							break;
						}
					default:
						{
							break;
						}
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Returns false when neither an exact nor a group-notation search finds any call-tree
		/// nodes. Otherwise it resolves a method id, fills the view from the found nodes, and
		/// returns true.
		/// </summary>
		private bool ShowCallersByName(uint threadID, string functionInfo)
		{
			List<CallTreeNode> childNodeList = FindCallTreeNodes(threadID, functionInfo);

			if (childNodeList.Count == 0)
			{
				// look for callers with group notation
				childNodeList = FindMatchingCallTreeNodes(threadID, functionInfo);
			}

			if (childNodeList.Count == 0)
			{
				return false;
			}

			// A method id of 0 means the name is not in the method table.
			uint methodID = GetMethodIdByName(functionInfo);
			if (methodID == 0)
			{
				// check if empty methodname and groupnotation is set
				if (functionInfo.EndsWith(StringPool.GetString(31499)) == true)
				{
					// remove notation and search with callers
					functionInfo = functionInfo.Replace(StringPool.GetString(31499), "");
					// The group marker is stripped and the rest is wrapped in the caller start and
					// end indicators, then the lookup is tried again with that form.
					functionInfo = Resource.Strings.C_IndicatorCallerStart + functionInfo + Resource.Strings.C_IndicatorCallerEnd;
					methodID = GetMethodIdByName(functionInfo);
				}

				if (methodID == 0)
				{
					// If the name still has no id, a new entry is registered in the method table
					// and flagged as a group node. The new id is then used for
					// PopulateCallerCallee.
					MemberFunctionInfo fi = new MemberFunctionInfo(functionInfo, false, 0, 0, 0);
					methodID = TraceProfilersInfo.InfoMain.MethodTable.Create(fi);
					fi.IsGroupNode = true;
				}
			}

			PopulateCallerCallee(childNodeList, threadID, methodID);

			return true;
		}

		/// <summary>
		/// Find Method by functioninfo
		/// </summary>
		/// <param name="functionInfo"></param>
		/// <returns></returns>
		private uint GetMethodIdByName(string functionInfo)
		{
			// Tries the name as given first, then the GetIDByName(name, false, false) form. It
			// returns 0 only when both lookups give 0.
			uint idByLongName = TraceProfilersInfo.InfoMain.MethodTable.GetIDByName(functionInfo);
			if (idByLongName != 0)
			{
				return idByLongName;
			}

			uint idByShortName = TraceProfilersInfo.InfoMain.MethodTable.GetIDByName(functionInfo, false, false);
			if (idByShortName != 0)
			{
				return idByShortName;
			}

			return 0;
		}

		/// <summary>
		/// Read from TraceProfilersInfo.InfoMain on each access. This is the clock speed used to
		/// turn tick counts into displayed times in every time column and compare cell.
		/// </summary>
		private static long ClockSpeed
		{
			get
			{
				return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
			}
		}

		#endregion
	}
}
