/*
 * Exposes the call tree view's cancel and popup events, its sort column, filter state, selected
 * node and a zoom-scaled bold font, and skips disposal when the view is set to hide on close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infralution.Common;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallTreeView : DockContent, IAnalysisView, ISearchCaller
	{
		public event WasCanceledDelegate WasCanceled
		{
			// Subscriptions live in the wasCanceledHandler delegate field through Delegate.Combine
			// and Delegate.Remove; removing a handler that was never added leaves the field
			// unchanged.
			add { wasCanceledHandler = (WasCanceledDelegate)Delegate.Combine(wasCanceledHandler, value); }
			remove { wasCanceledHandler = (WasCanceledDelegate)Delegate.Remove(wasCanceledHandler, value); }
		}

		public event EventHandler ViewPopup
		{
			add { selectionChangedHandler = (EventHandler)Delegate.Combine(selectionChangedHandler, value); }
			remove { selectionChangedHandler = (EventHandler)Delegate.Remove(selectionChangedHandler, value); }
		}

		public Column SortColumnOfDataTree => callstackTree.SortColumn;

		private Font CallTreeFont
		{
			get
			{
				float zoom = (float)FormMain.Instance.PercentageZoom;
				// The font is rebuilt only when none is cached or the zoom has changed since it
				// was built; a zoom factor of 1.25 gives 9 × 1.25 = 11.25 points.
				if (boldFont != null && cachedZoom == zoom)
				{
					return boldFont;
				}
				boldFont = new Font(StringPool.GetString(148), 9f * zoom, FontStyle.Bold);
				cachedZoom = zoom;
				return boldFont;
			}
		}

		private static long ourClockSpeed => TraceProfilersInfo.InfoMain.ourClockSpeedLong;

		public bool HasFilterEliminateItemsChanged => callstackFilter.HaveElminateItemsChanged;

		private CallTreeNode SelectedTreeItem => callstackTree.SelectedItem as CallTreeNode;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// When disposing with HideOnClose set, base.Dispose is never called, so the window
				// and its controls are not released.
				if (HideOnClose)
				{
					return;
				}
			}
			base.Dispose(disposing);
		}
	}
}
