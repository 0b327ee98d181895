/*
 * Modal property-grid editor that picks a performance counter name in a PerformanceCounterBrowser.
 * A single browser is created on first use and shared by every instance of the editor. Each edit
 * preselects the current string and returns the new selection only on OK.
 */
using System;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Drawing.Design;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Performance counter property editor
    /// </summary>
    public class PerformanceCounterTypeEditor : UITypeEditor
    {
        private FunctionList functionList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">Function</param>
        public PerformanceCounterTypeEditor(FunctionList list)
            : base()
        {
            functionList = list;
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Lazy creation means the dialog and its state persist across edits and across editor
            // instances.
            if (browser == null)
            {
                browser = new PerformanceCounterBrowser();
            }
            // Reset on each edit from the value. A non-string value gives a null selection.
            browser.Selection = value as String;
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                value = browser.Selection;
            }
            return value;
        }

        /// <summary>
        /// Static, so the same dialog instance serves all editors.
        /// </summary>
        private static PerformanceCounterBrowser browser = null;
    }
}
