/*
 * Serves as the base for result panels that hold a set of timeline views. Each public operation
 * loops over InnerControls, which is empty here and supplied by subclasses, and forwards the call
 * to each view in turn, swallowing any exception so one failing view does not stop the rest. The
 * constructor fills an icon list. Disposal tears down the tree controls from InnerTreeControls
 * before dropping the analysis context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis;

internal class ResultControlBase : UserControl, IDisposable
{
    protected ImageList icons;

    protected IAnalysisContext host;

    protected System.ComponentModel.IContainer components = new System.ComponentModel.Container();

    internal ResultControlBase(IAnalysisContext context)
    {
        host = context;
        new System.ComponentModel.ComponentResourceManager(typeof(TreeResultControl));
        // icons is null here unless a subclass field initializer has set it, since C# runs those
        // initializers before this constructor.
        if (icons == null)
        {
            icons = new ImageList();
            icons.Images.Clear();
            // ImageList images are used by index, so this order matters; the memory image fills
            // indexes 1, 6, 7 and 8.
            icons.Images.Add(ImageResources.performance_woarrow);
            icons.Images.Add(ImageResources.RTA_4_0_Memory);
            icons.Images.Add(ImageResources.RTA_4_0_systems_green);
            icons.Images.Add(ImageResources.Thread1);
            icons.Images.Add(ImageResources.error11);
            icons.Images.Add(ImageResources.Module1);
            icons.Images.Add(ImageResources.RTA_4_0_Memory);
            icons.Images.Add(ImageResources.RTA_4_0_Memory);
            icons.Images.Add(ImageResources.RTA_4_0_Memory);
            icons.Images.Add(ImageResources.gdi_icon);
            icons.Images.Add(ImageResources.ThreadEvents);
            icons.Images.Add(ImageResources.GC);
            icons.Images.Add(ImageResources._lock);
            icons.Images.Add(ImageResources.RTA_4_0_JIT_Compilation);
            icons.Images.Add(ImageResources.RTA_4_0_FileIO);
            icons.Images.Add(ImageResources.RTA_4_0_Sockets);
            icons.Images.Add(ImageResources.RTA_4_0_Registry);
            icons.Images.Add(ImageResources.RTA_4_0_Windows_Events);
            icons.Images.Add(ImageResources.RTA_4_0_Debug_Outputs_Green);
        }
        this.Name = "ResultControlBaseInstance";
    }

    public virtual void OnTimeRangeChanged(TimeRangeEventArgs args)
    {
        foreach (ITimelineView view in InnerControls)
        {
            try
            {
                view.OnTimeRangeChanged(args);
            }
            catch (Exception) {
            }
        }
        // InnerControls is read again here, and the views that are also Controls are removed from
        // the host's progress indicator when host and indicator exist.
        foreach (Control control in InnerControls.OfType<Control>())
        {
            host?.ProgressIndicator?.Remove(control);
        }
    }

    public virtual void SetZoom(double zoom)
    {
        foreach (ITimelineView view in InnerControls)
        {
            try
            {
                // Only SetZoom skips null views; in the other loops a null entry throws inside the
                // try and is swallowed.
                if (view == null)
                {
                    continue;
                }
                view.SetZoom(zoom);
            }
            catch (Exception) {
            }
        }
    }

    public virtual void ClearFilters()
    {
        foreach (ITimelineView view in InnerControls)
        {
            try
            {
                view.ClearFilters();
            }
            catch (Exception) {
            }
        }
    }

    public virtual void ExportData()
    {
        foreach (ITimelineView view in InnerControls)
        {
            try
            {
                view.ExportData();
            }
            catch (Exception) {
            }
        }
    }

    public virtual void RefreshChart()
    {
        foreach (ITimelineView view in InnerControls)
        {
            try
            {
                view.RefreshChart();
            }
            catch (Exception) {
            }
        }
    }

    protected virtual List<ITimelineView> InnerControls => new List<ITimelineView>();

    public virtual List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx>();

    protected override void Dispose(bool disposing)
    {
        // The action first calls the UserControl disposal. Then, for each tree, it removes the
        // tree from the progress indicator, clears its cell data handler, detaches the CommonTools
        // binding handler so the tree holds no delegate to it, and destroys it.
        Action processAction = delegate
        {
            base.Dispose(disposing);
            InnerTreeControls.ForEach(delegate(VirtualTreeEx tree)
            {
                host?.ProgressIndicator?.Remove(tree);
                if (tree != null)
                {
                    tree.CellDataHandler = null;
                    if (host?.CommonTools != null)
                    {
                        tree.GetBinding -= host.CommonTools.OnGetBinding;
                    }
                    tree.Destroy();
                }
            });
        };
        UiHelper.InvokeSynchronously(this, processAction);
        // The action reads host when it runs, so host is cleared only after InvokeSynchronously
        // returns; clearing it first would skip the progress indicator and handler cleanup.
        host = null;
    }

    public void Dispose()
    {
        // Any exception from either disposal call is swallowed.
        try
        {
            Dispose(disposing: true);
            base.Dispose();
        }
        catch
        {
        }
    }
}
