using System;
using System.IO;
using System.Windows.Forms;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// Displays the system events.
	/// </summary>
	public partial class SystemEventsView : DockContent, ITraceView, IClearable
	{
		#region Load notifications

		/// <summary>
		/// Notifies if the load process portion has been successfully preformed.
		/// </summary>
		public event LoadProgressHandler LoadProgress
		{
			add { this.loadProgressHandler += value; }
			remove { this.loadProgressHandler -= value; }
		}

		/// <summary>
		/// Notifies if the trace load has been canceled.
		/// </summary>
		public event WasCanceledHandler WasCanceled
		{
			add { this.traceIndex += value; }
			remove { this.traceIndex -= value; }
		}

		#endregion
		
		/// <summary>
		/// Gets the content title.
		/// </summary>
		/// <value>The value that represents the content title.</value>
		public override string Text
		{
			get
			{
				// A null or empty title falls back to the default title from the string table.
				if (base.Text == null || base.Text.Length == 0)
				{
					return StringTable.ReadString(55069);
				}

				return base.Text;
			}

			set { base.Text = value; }
		}

		protected virtual string DefaultText
		{
			get
			{
				return StringTable.ReadString(55069);
			}
		}

		protected virtual string DefaultDescription
		{
			get
			{
				return StringTable.ReadString(55118);
			}
		}

		/// <summary>
		/// Initializes the chart.
		/// </summary>
		private void InitChart()
		{
			this.SuspendLayout();
			this.viewPortControl.SuspendLayout();
			this.chartViewer.SuspendLayout();

			// Clearing the cached samples and series makes the loads below rebuild them instead of
			// reusing data from the previous chart.
			this.cachedSamples = null;
			this.cachedSeriesByName = null;

			double oldLeft = this.chartViewer.ViewPortLeft;
			double oldWidth = this.chartViewer.ViewPortWidth;

			// A viewport narrower than 1.0 means the chart is zoomed. The overview is drawn at
			// full width, and then the zoomed position is put back.
			if (oldWidth < 1.0)
			{
				// Unhooked so that the temporary full-width viewport does not go through
				// OnViewPortChanged. It is hooked again only after the old position is restored.
				this.chartViewer.ViewPortChanged -= OnViewPortChanged;
				this.chartViewer.ViewPortLeft = 0.0;
				this.chartViewer.ViewPortWidth = 1.0;
				// The overview chart is drawn from the data loaded at full width, so the viewport
				// has to be refreshed before loading.
				this.chartViewer.updateViewPort(true, true);

				double wasNotDescending; // the out param that is ignored
				double oldWidthInPixels = this.GetViewRange(out wasNotDescending);
				this.LoadDataWorker(null);

				this.DrawOverviewChart(this.viewPortControl);

				// The zoomed viewport saved before the rebuild is restored, and the data is then
				// loaded again for that range.
				this.chartViewer.ViewPortLeft = oldLeft;
				this.chartViewer.ViewPortWidth = oldWidth;
				this.chartViewer.updateViewPort(true, true);

				double newWidthInPixels = this.GetViewRange(out wasNotDescending);
				this.LoadDataWorker(null);
				this.chartViewer.ViewPortChanged += OnViewPortChanged;
				this.ApplyChartZoom(null, null);

				this.UpdateVisibleRange(this.chartViewer);
			}
			else
			{
				this.DrawOverviewChart(this.viewPortControl);
				this.UpdateVisibleRange(this.chartViewer);
			}

			this.viewPortControl.ResumeLayout();
			this.chartViewer.ResumeLayout();
			this.ResumeLayout();
		}

		/// <summary>
		/// Applies the range input and reloads the chart, keeping the saved view port position.
		/// </summary>
		/// <param name="sender">The object on which the command has been performed.</param>
		/// <param name="e">The calling event.</param>
		private void ComboBoxStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.ApplyRangeInput(null, null);
			// LoadDataWorker may change SavedViewPortLeft, so it is saved first and written back
			// after the reload to keep the scroll position.
			double oldViewPortLeft = this.SavedViewPortLeft;
			this.LoadDataWorker(null);
			this.SavedViewPortLeft = oldViewPortLeft;
			UpdateVisibleRange(this.chartViewer);
		}
		
		/// <summary>
		/// Computes the elapsed seconds from the CPU clock.
		/// </summary>
		private void FillSystemEventsModel()
		{
			// Dividing by 1000 turns the clock from hertz into kilohertz, so 2,400,000,000 Hz
			// becomes 2,400,000 kHz.
			double clockKilohertz = this.CpuClockHz / 1000.0;
			this.elapsedSeconds = ComputeTickPositions(clockKilohertz);
		}

		private void Chart_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// This click event handler handles the tool tip menu option.
		/// <para>Note: In this delegate we must perform a down cast from a generic object to a given type. If the down cast fails, we obtain null (<see langword="null" />)
		/// and we cannot throw an exception because the calling mechanism won't understand it.</para>
		/// </summary>
		/// <param name="sender">The calling delegate object.</param>
		/// <param name="e">The calling event of this handler.</param>
		private void EnableToolTip_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = sender as ToolStripMenuItem;
			ToggleToolTipFeature(menu);
			// The tooltip feature is always enabled after the menu state is toggled. It is not
			// switched off here.
			EnableToolTipFeature(true);
			ResetViewPort(null, null);
			MainForm.Instance.HideViewsExcept(this);
		}

		/// <summary>
		/// This click event handler handles the Export To Image Menu option.
		/// <para>Note: In this delegate we must perform a down cast from a generic object to a given type. If the down cast fails, we obtain null (<see langword="null" />)
		/// and we cannot throw an exception because the calling mechanism won't understand it.</para>
		/// </summary>
		/// <param name="sender">The calling delegate object.</param>
		/// <param name="e">The calling event of this handler.</param>
		private void ExportToImage_Click(object sender, EventArgs e)
		{
			SaveFileDialog exportFileDialog = new SaveFileDialog {
				Filter = StringTable.ReadString(1336),
				Title = StringTable.ReadString(1443),
				FileName = StringTable.ReadString(1474) + Path.GetFileNameWithoutExtension(this.SourceName)
			};
			if (exportFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The chart may not have been built yet, and then nothing is exported.
				this.chartViewer.Chart?.makeChart(exportFileDialog.FileName);
			}
		}

		/// <summary>
		/// This click event handler handles the Reveal in SpeedTrace menu option.
		/// <para>Note: In this delegate we must perform a down cast from a generic object to a given type. If the down cast fails, we obtain null (<see langword="null" />)
		/// and we cannot throw an exception because the calling mechanism won't understand it.</para>
		/// </summary>
		/// <param name="sender">The calling delegate object.</param>
		/// <param name="e">The calling event of this handler.</param>
		private void RevealSpeedTrace_Click(object sender, EventArgs e)
		{
			// Viewport fractions are scaled to display units, and DataOffset shifts the left edge.
			// For example, a left of 0.25 with a dataScale of 400 and an offset of 10 gives 110.
			double viewPortDisplayWidth = this.chartViewer.ViewPortWidth * this.dataScale;
			double viewPortDisplayLeft = this.chartViewer.ViewPortLeft * this.dataScale + this.DataOffset;
			// The ticks start at the opposite extremes so that the query can narrow them to the
			// visible range.
			long viewLeftTicks = long.MaxValue;
			long viewRightTicks = long.MinValue;
			TextMatcher.SetLoadingCursor(this);

			bool timeRangeExists = TryQueryTimeRange(viewPortDisplayLeft, viewPortDisplayLeft + viewPortDisplayWidth, ref viewLeftTicks, ref viewRightTicks);

			// The loading cursor is removed on both paths. When no time range is found, nothing is
			// handed to the main view.
			if (!timeRangeExists)
			{
				TextMatcher.RemoveLoadingCursor(this);
				return;
			}

			TextMatcher.RemoveLoadingCursor(this);

			MainForm.RevealInSpeedTrace(viewLeftTicks, viewRightTicks, null, this.SourceName);
		}
	}
}
