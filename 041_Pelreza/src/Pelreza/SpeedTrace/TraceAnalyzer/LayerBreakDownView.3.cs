/*
 * Handles the toolbar and menu commands of a docked chart view that shows layer entries as chart
 * points. Edit, remove and clear commands change the entries under the mouse or in the whole list.
 * Each of them then redraws the visible data and relays the scaled viewport to the other views
 * through MainForm. The events keep their handler lists in backing delegate fields that are
 * swapped with compare-and-exchange. Another command renders the current chart to a file the user
 * picks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using ChartDirector;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
	{
		/// <summary>
		/// Builds the combined delegate from a snapshot of dataProvider and stores it only if the
		/// field still holds that snapshot; if another thread changed the field meanwhile,
		/// CompareExchange returns the newer value and the loop retries, so no concurrent add or
		/// remove is lost.
		/// </summary>
		public event LoadProgressHandler LoadProgress
		{
			add
			{
				LoadProgressHandler current = dataProvider;
				LoadProgressHandler previous;
				do
				{
					previous = current;
					current = Interlocked.CompareExchange(ref dataProvider, (LoadProgressHandler)Delegate.Combine(previous, value), previous);
				} while (current != previous);
			}
			remove
			{
				LoadProgressHandler current = dataProvider;
				LoadProgressHandler previous;
				do
				{
					previous = current;
					current = Interlocked.CompareExchange(ref dataProvider, (LoadProgressHandler)Delegate.Remove(previous, value), previous);
				} while (current != previous);
			}
		}

		/// <summary>
		/// Uses the same compare-and-exchange retry loop as LoadProgress, here on the traceProvider
		/// field.
		/// </summary>
		public event WasCanceledHandler WasCanceled
		{
			add
			{
				WasCanceledHandler current = traceProvider;
				WasCanceledHandler previous;
				do
				{
					previous = current;
					current = Interlocked.CompareExchange(ref traceProvider, (WasCanceledHandler)Delegate.Combine(previous, value), previous);
				} while (current != previous);
			}
			remove
			{
				WasCanceledHandler current = traceProvider;
				WasCanceledHandler previous;
				do
				{
					previous = current;
					current = Interlocked.CompareExchange(ref traceProvider, (WasCanceledHandler)Delegate.Remove(previous, value), previous);
				} while (current != previous);
			}
		}

		/// <summary>
		/// Passing drawChart false only stores the list, so a caller can set data now and redraw
		/// later.
		/// </summary>
		internal void SetData(List<double> markList, bool drawChart = true)
		{
			DataPoints = markList;
			if (drawChart)
			{
				RefreshVisibleData(chartViewer);
			}
		}

		/// <summary>
		/// Falls back to a string-table title while no text has been set.
		/// </summary>
		public override string Text
		{
			get
			{
				return string.IsNullOrEmpty(base.Text) ? StringTable.ReadString(53967) : base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		protected virtual string DisplayTitle
		{
			get
			{
				return StringTable.ReadString(53998);
			}
		}

		protected virtual string DisplayKey
		{
			get
			{
				return StringTable.ReadString(54051);
			}
		}

		/// <summary>
		/// Clears the other toolbar modes before ApplyMouseUsage, then records the current viewport
		/// position and width as the range.
		/// </summary>
		private void OnScrollModeClick(object sender, EventArgs e)
		{
			zoomInButton.Checked = false;
			zoomOutButton.Checked = false;
			resetButton.Checked = false;
			autoScaleButton.Checked = true;
			ApplyMouseUsage();
			if (autoScaleButton.Checked)
			{
				rangeStart = chartViewer.ViewPortLeft;
				rangeEnd = chartViewer.ViewPortWidth;
				chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
			}
		}

		/// <summary>
		/// A viewport of 0 to 1 on both axes shows the whole chart; select mode is restored first.
		/// </summary>
		private void OnResetViewClick(object sender, EventArgs e)
		{
			OnSelectModeClicked(null, null);
			chartViewer.ViewPortTop = 0;
			chartViewer.ViewPortHeight = 1;
			chartViewer.ViewPortLeft = 0;
			chartViewer.ViewPortWidth = 1;
			chartViewer.updateViewPort(true, true);
		}

		/// <summary>
		/// Stops at the first dialog that is not confirmed, but edits already accepted stay. The
		/// chart redraws and other views are notified only if at least one edit was confirmed.
		/// </summary>
		private void OnEditEntriesClick(object sender, EventArgs e)
		{
			bool needsDrawUpdate = false;
			List<ChartPoint> timeMarks = GetItemsUnderMouse();
			foreach (ChartPoint mark in timeMarks)
			{
				DialogResult result = ShowEditDialog(mark);
				if (result == DialogResult.OK)
				{
					needsDrawUpdate = true;
				}
				else
				{
					break;
				}
			}

			if (needsDrawUpdate)
			{
				RefreshVisibleData(chartViewer);
				NotifyViewChanged(true);
			}
		}

		/// <summary>
		/// The mark's fields are written back only on OK, so a cancelled dialog leaves the mark
		/// unchanged.
		/// </summary>
		private DialogResult ShowEditDialog(ChartPoint mark)
		{
			var newMarkForm = new ItemEditDialog()
			{
				cMarkLabel = mark.cMarkLabel,
				cCustomerAssigned = mark.cCustomerAssigned,
				cDescription = mark.cDescription,
				StartPosition = FormStartPosition.Manual,
				Location = new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY),
				cAssignmentCategoryGroups = mark.cAssignmentCategoryGroups,
				cCategoryGroupDictionary = mark.cCategoryGroupDictionary
			};
			DialogResult dlgRes = newMarkForm.ShowDialog();
			if (dlgRes == DialogResult.OK)
			{
				mark.cMarkLabel = newMarkForm.cMarkLabel;
				mark.cCustomerAssigned = newMarkForm.cCustomerAssigned;
				mark.cDescription = newMarkForm.cDescription;
				mark.cAssignmentCategoryGroups = newMarkForm.cAssignmentCategoryGroups;
				mark.cCategoryGroupDictionary = newMarkForm.cCategoryGroupDictionary;
			}

			return dlgRes;
		}

		private void OnRemoveEntriesClick(object sender, EventArgs e)
		{
			List<ChartPoint> timeMarks = GetItemsUnderMouse();
			foreach (ChartPoint mark in timeMarks)
			{
				bool success = LayerEntries.Remove(mark);
			}

			RefreshVisibleData(chartViewer);
			NotifyViewChanged(true);
		}

		private void OnClearEntriesClick(object sender, EventArgs e)
		{
			LayerEntries.Clear();
			RefreshVisibleData(chartViewer);
			NotifyViewChanged(true);
		}

		/// <summary>
		/// Viewport values are fractions from 0 to 1, so they are scaled into chart units, e.g.
		/// left 0.25 with chartScale 400 becomes 100.
		/// </summary>
		private void NotifyViewChanged(bool ApplyToGlobalRuntimeRanges)
		{
			double vpLeft = chartViewer.ViewPortLeft * chartScale;
			double vpWidth = chartViewer.ViewPortWidth * chartScale;
			MainForm.Instance.RelayToOtherViews(this, LayerName, vpLeft, vpWidth, ApplyToGlobalRuntimeRanges);
		}

		/// <summary>
		/// Edit and copy are enabled only when the mouse is over at least one entry.
		/// </summary>
		private void UpdateMenuState(object sender, EventArgs e)
		{
			var marks = GetItemsUnderMouse();
			this.editMenuItem.Enabled = marks.Count > 0;
			this.copyMenuItem.Enabled = marks.Count > 0;
		}

		private void OnSaveChartClick(object sender, EventArgs e)
		{

			SaveFileDialog dlg = new SaveFileDialog() 
			{ 
			   Filter = StringTable.ReadString(1336), 
			   Title = StringTable.ReadString(1443), 
			   FileName = StringTable.ReadString(1474) + Path.GetFileNameWithoutExtension(LayerName)
			};
			// Nothing is written if the dialog is cancelled or no chart has been built yet.
			if (dlg.ShowDialog() != DialogResult.OK) return;
			BaseChart chart = chartViewer.Chart;
			if (chart != null)
			{
				chart.makeChart(dlg.FileName);
			}
		}
	}
}
