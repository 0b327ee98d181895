using System;
using System.Threading;
using System.Windows.Forms;
using ChartDirector;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	
	public partial class SystemEventsView : DockContent, TraceViewer.ITraceView, TraceViewer.IClearable
	{
		
		
		private void OnOverviewLinkClicked(object sender, EventArgs e)
		{
			this.OnLinkLabelClicked(sender, null);
		}
		
		
		private void OnLinkLabelClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}
		
		
		private void OnChartMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.selectModeButton.Checked)
			{
				if (this.pickModeButton.Checked)
				{
					return;
				}
				int num = this.chartViewer.PlotAreaMouseX - this.plotArea.Left;
				if (num < 0)
				{
					return;
				}
				XYChart xYChart = this.chartViewer.Chart as XYChart;
				double num2 = xYChart.xAxis().getMinValue() + (double)num / (double)this.plotArea.Width * (xYChart.xAxis().getMaxValue() - xYChart.xAxis().getMinValue());
				this.ViewerZoom = num2;
				if (this.ViewerOffsets.Count != 0)
				{
					this.ViewerOffsets.Clear();
				}
				try
				{
					this.SelectTimestamp((long)num2);
					TraceViewer.MainForm.Instance.SetScaleFactor(num2);
				}
				catch
				{
				}
			}
		}

		private void SelectTimestamp(long timestamp)
		{
			TraceViewer.MainForm.Instance.ShowDockedView(timestamp, this.ViewModel);
			this.UpdateVisibleRange(this.chartViewer);
		}
		
		
		private void OnResizeRequested(object sender, EventArgs e)
		{
			this.ScheduleResizeTimer(sender, e);
		}
		
		
		private void ScheduleResizeTimer(object sender, EventArgs e)
		{
			if (this.animationTimer != null)
			{
				this.animationTimer.Dispose();
			}
			this.animationTimer = new System.Windows.Forms.Timer();
			this.animationTimer.Interval = 500;
			this.animationTimer.Start();
			this.animationTimer.Tick += new EventHandler(this.OnResizeTimerTick);
		}
		
		
		private void OnResizeTimerTick(object sender, EventArgs e)
		{
			this.animationTimer.Tick -= new EventHandler(this.OnResizeTimerTick);
			this.animationTimer.Stop();
			this.animationTimer.Dispose();
			if (base.Size != this.MinimumSize)
			{
				if (base.Size.Width == 0)
				{
					return;
				}
				this.chartPanel.SuspendLayout();
				bool flag = this.chartPanel.Height > 220;
				this.viewPortControl.Visible = flag;
				int num = (flag ? this.viewPortControl.Height : 0);
				this.viewPortControl.Top = this.chartPanel.Height - 2 - num;
				this.viewPortControl.Left = this.chartPanel.Left;
				this.viewPortControl.Width = this.chartPanel.Width;
				if (this.chartViewer.Width != this.chartPanel.Width)
				{
					this.chartViewer.Width = this.chartPanel.Width;
				}
				int num2 = this.chartPanel.Height - num - 10;
				if (this.chartViewer.Height != num2)
				{
					this.chartViewer.Height = num2;
				}
				this.chartWidth = Math.Max(200, this.chartPanel.Right - 80 - 10);
				this.chartHeight = this.chartViewer.Height - 110;
				if (this.chartHeight > 180)
				{
					this.isTallLayout = true;
				}
				else
				{
					this.isTallLayout = false;
				}
				this.ApplyChartZoom(sender, e);
				this.DrawOverviewChart(this.viewPortControl);
				this.lastWidth = base.Width;
				this.chartPanel.ResumeLayout();
			}
		}
		
		
		private void ResetView(bool scheduleResize)
		{
			this.lastStart = 0.0;
			this.chartViewer.ViewPortLeft = 0.0;
			this.chartViewer.ViewPortWidth = 1.0;
			this.chartViewer.updateViewPort(true, true);
			this.ReloadChartData();
			this.UpdateVisibleRange(this.chartViewer);
			this.DrawOverviewChart(this.viewPortControl);
			if (scheduleResize)
			{
				this.ScheduleResizeTimer(null, null);
			}
			this.chartViewer.ViewPortWidth = 1.0;
		}
		
		
		public long CpuClockHz
		{
			get
			{
				if (this.LoadedTrace != null)
				{
					return this.LoadedTrace.TraceItems.ClockSpeed;
				}
				return 2666000000L;
			}
		}
		
		
		private void UpdateMouseUsage()
		{
			if (this.selectModeButton.Checked)
			{
				this.chartViewer.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
			}
			if (this.zoomModeButton.Checked)
			{
				this.chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
				this.chartViewer.ZoomDirection = WinChartDirection.Horizontal;
				this.chartViewer.ScrollDirection = WinChartDirection.Horizontal;
			}
			if (this.scrollModeButton.Checked)
			{
				this.chartViewer.MouseUsage = WinChartMouseUsage.ZoomOut;
			}
		}
		
		
		
		private void OnSelectModeClicked(object sender, EventArgs e)
		{
			this.selectModeButton.Checked = true;
			this.zoomModeButton.Checked = false;
			this.scrollModeButton.Checked = false;
			this.pickModeButton.Checked = false;
			try
			{
				this.UpdateMouseUsage();
			}
			catch
			{
			}
		}
		
		
		private void OnZoomModeClicked(object sender, EventArgs e)
		{
			this.selectModeButton.Checked = false;
			this.zoomModeButton.Checked = true;
			this.scrollModeButton.Checked = false;
			this.pickModeButton.Checked = false;
			try
			{
				this.UpdateMouseUsage();
			}
			catch
			{
			}
		}
		
		
		
		private void OnScrollModeClicked(object sender, EventArgs e)
		{
			this.selectModeButton.Checked = false;
			this.zoomModeButton.Checked = false;
			this.scrollModeButton.Checked = true;
			this.pickModeButton.Checked = false;
			try
			{
				this.UpdateMouseUsage();
			}
			catch
			{
			}
		}
		
		
		private void OnPickModeClicked(object sender, EventArgs e)
		{
			this.selectModeButton.Checked = false;
			this.zoomModeButton.Checked = false;
			this.scrollModeButton.Checked = false;
			this.pickModeButton.Checked = true;
			this.UpdateMouseUsage();
			this.SaveViewPortAndEnableZoom(sender, e);
		}
		
		
		private void OnResetZoomClicked(object sender, EventArgs e)
		{
			try
			{
				this.UpdateImageMap(this.chartViewer);
			}
			catch
			{
			}
		}
		
		
		private void OnChartHotSpotClick(object sender, WinHotSpotEventArgs e)
		{
		}
		
		
		internal void SetViewRange(double start, double end)
		{
			this.maxTimeRange = end - start;
			this.dataScale = (double)this.traceDuration;
			double num = this.maxTimeRange / this.dataScale;
			double num2 = (start - this.panDragStartY) / this.dataScale;
			if (num < this.chartViewer.ViewPortWidth)
			{
				this.chartViewer.ViewPortWidth = num;
			}
			if (num2 < this.chartViewer.ViewPortLeft)
			{
				this.chartViewer.ViewPortLeft = num2;
			}
			double num3 = this.maxTimeRange * this.GetTimeScale();
			double num4 = start * this.GetTimeScale();
			this.chartViewer.ViewPortWidth = num;
			this.chartViewer.ViewPortLeft = num2;
			this.chartViewer.updateViewPort(true, true);
			this.ApplyChartZoom(null, null);
		}
		
		
		internal void SelectNode(string path, double start, double width, bool pickMode)
		{
			bool flag = false;
			if (this.SourceName != path)
			{
				flag = true;
				this.CleanUp(false);
				TraceViewer.TracePathItem lastClocksInfo = null;
				for (int i = 0; i < this.exportMenuItem.DropDownItems.Count; i++)
				{
					ToolStripItem toolStripItem = this.exportMenuItem.DropDownItems[i];
					TraceViewer.TracePathItem clocksInfo = toolStripItem.Tag as TraceViewer.TracePathItem;
					if (clocksInfo.FullPath == path)
					{
						lastClocksInfo = clocksInfo;
						this.CheckSourceMenuItem(toolStripItem as ToolStripMenuItem);
						break;
					}
				}
				this.exportMenuItem.Tag = lastClocksInfo;
				if (lastClocksInfo == null)
				{
					return;
				}
			}
			this.dataScale = (double)this.traceDuration;
			double num = start / this.dataScale;
			if (num > 1.0)
			{
				num = 0.99;
			}
			double num2 = width / this.dataScale;
			if (num2 > 1.0)
			{
				num2 = 1.0;
			}
			if (flag)
			{
				num = 0.0;
				num2 = 1.0;
			}
			if (this.chartViewer.ViewPortLeft == num && this.chartViewer.ViewPortWidth == num2)
			{
				if (!pickMode)
				{
					return;
				}
			}
			else if (!pickMode)
			{
				this.chartViewer.ViewPortLeft = num;
				this.chartViewer.ViewPortWidth = num2;
			}
			double num3 = 0.0;
			this.GetViewRange(out num3);
			this.RefreshChart(true, true, false, pickMode);
			this.chartViewer.ViewPortChanged -= this.OnViewPortChanged;
			this.chartViewer.updateViewPort(true, true);
			this.chartViewer.ViewPortChanged += this.OnViewPortChanged;
		}
		
		
		private void OnViewPortChanged(object sender, WinViewPortEventArgs e)
		{
			this.RefreshChart(e.NeedUpdateChart, e.NeedUpdateImageMap, true, this.pickModeButton.Checked);
		}
		
		
		
		private void RefreshChart(bool needUpdateChart, bool needUpdateImageMap, bool fromViewPort, bool pickMode)
		{
			this.toolbarButton6.Enabled = (this.chartViewer.ViewPortWidth < 1.0);
			this.fitMenuItem.Enabled = (this.chartViewer.ViewPortWidth < 1.0);
			try
			{
				if (this.isUpdating)
				{
					return;
				}
				this.maxTimeRange = this.chartViewer.ViewPortWidth * this.dataScale;
				double num = this.chartViewer.ViewPortLeft * this.dataScale;
				this.isUpdating = true;
				double num2;
				double value = this.GetViewRange(out num2);
				double rangeEnd = num + this.maxTimeRange;
				if (pickMode)
				{
					if (!fromViewPort)
					{
						if (needUpdateChart)
						{
							this.RefreshChartViewer();
						}
						if (needUpdateImageMap)
						{
							this.ResetChartZoom();
						}
						return;
					}
					double viewPortWidth = this.chartViewer.ViewPortWidth;
					this.chartViewer.ViewPortLeft = this.minimumValue;
					this.chartViewer.ViewPortWidth = this.maximumValue;
					if (Math.Round(2.0 * viewPortWidth) == 1.0)
					{
						return;
					}
					if (Math.Round(viewPortWidth) == 1.0)
					{
						return;
					}
					TraceViewer.ChartPoint item = new TraceViewer.ChartPoint();
					item.Start = value;
					item.Duration = num2;
					this.TraceEvents.Add(item);
					if (this.ShowItemEditDialog(item) == DialogResult.Cancel)
					{
						this.TraceEvents.Remove(item);
						return;
					}
					this.NotifyViewChanged(pickMode);
					this.UpdateVisibleRange(this.chartViewer);
					return;
				}
				if (fromViewPort)
				{
					this.NotifyViewChanged(pickMode);
				}
				if (!this.IsSameRange(num, rangeEnd))
				{
					this.LoadDataWorker(null);
				}
				if (needUpdateChart)
				{
					this.RefreshChartViewer();
				}
				if (needUpdateImageMap)
				{
					this.ResetChartZoom();
				}
			}
			catch
			{
			}
			finally
			{
				this.isUpdating = false;
			}
		}
		
		
		private double GetViewRange(out double width)
		{
			this.dataScale = (double)this.traceDuration;
			double num = this.chartViewer.ViewPortLeft * this.dataScale;
			width = this.chartViewer.ViewPortWidth * this.dataScale;
			double num2 = this.chartViewer.ViewPortLeft * this.dataScale;
			double num3 = num2 * this.GetTimeScale();
			this.maxTimeRange = this.chartViewer.ViewPortWidth * this.dataScale;
			double num4 = this.maxTimeRange * this.GetTimeScale();
			return num;
		}
		
		
		private bool IsSameRange(double start, double end)
		{
			return this.lastEnd == end && this.lastStart == start && this.initialRangeStart == this.SavedViewPortLeft;
		}
		
		
		private void RefreshChartViewer()
		{
			this.UpdateVisibleRange(this.chartViewer);
		}
		
		
		private void ResetChartZoom()
		{
			this.UpdateImageMap(this.chartViewer);
		}
		
		
		private void QueueDataLoad()
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.LoadDataWorker));
		}
		
		
		private void LoadDataWorker(object state)
		{
			try
			{
				if (!this.WaitForHandle())
				{
					return;
				}
				if (base.InvokeRequired)
				{
					base.Invoke(new EventHandler(this.PopulateChart));
				}
				else
				{
					this.PopulateChart(null, null);
				}
			}
			catch (Exception)
			{
			}
		}
		
		
		private bool WaitForHandle()
		{
			if (!base.Visible)
			{
				return true;
			}
			for (int i = 0; i < 10; i++)
			{
				if (base.Created)
				{
					return true;
				}
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return base.Created;
		}
		
		
		private void PopulateChart(object sender, EventArgs e)
		{
			this.ClearChartData(null, null);
			if (this.isInitialized)
			{
				this.cachedSamples = null;
				this.cachedSeriesByName = null;
				double num = this.chartViewer.ViewPortLeft * this.dataScale + this.DataOffset;
				double num2 = this.chartViewer.ViewPortWidth * this.dataScale;
				TraceViewer.MainForm.AnalysisData analysisData = TraceViewer.MainForm.Instance.GetCachedMetrics(this.SourceName, this.ToTraceTicks(num), this.ToTraceTicks(num + num2));
				this.SetEventsData(analysisData.Modules);
				this.SetMessagesData(analysisData.Callstacks);
				this.SetRegistryData(analysisData.Functions);
				this.SetTextData(analysisData.Threads);
			}
		}
		
		
		private long ToTraceTicks(double milliseconds)
		{
			return (long)(milliseconds * (double)this.ViewModel.ClockFrequency) / 1000L;
		}
	}
}
