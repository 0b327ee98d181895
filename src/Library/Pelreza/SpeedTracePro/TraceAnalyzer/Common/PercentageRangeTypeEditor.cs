/*
 * Modal property-grid editors that open browser dialogs for numeric, duration, date-time and
 * function values. Each range editor keeps the bounding range passed to its constructor and seeds
 * the dialog's absolute limits from it. The current bounds come from the edited value: either it
 * is already a range object, or a string or null is parsed into one. A missing minimum or maximum
 * falls back to the absolute limit where the editor checks for it. On OK the dialog's limits are
 * written back into the range. Percentage, call-number and time editors return the range object,
 * the duration editor returns a formatted string, and the function editors return the dialog's
 * selection string. Cancel returns the value unchanged everywhere.
 */
using System;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Drawing.Design;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common.Browser;
using RangeOwnDivTotal = Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeOwnDivTotal;
using RangeTotalTime = Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeTotalTime;
using RangeCallNumber = Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeCallNumber;
using RangeAbsoluteTime = Pelreza.SpeedTrace.TraceProcessing.FilterEntry.RangeAbsoluteTime;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    // TYPE EDITORS

    #region Percentage Time Range Editor

    /// <summary>
    /// Percentage time range property editor
    /// </summary>
    public class PercentageRangeTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Outer bounds for the dialog, fixed at construction.
        /// </summary>
        private RangeOwnDivTotal range;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="range">Range</param>
        public PercentageRangeTypeEditor(RangeOwnDivTotal range)
            : base()
        {
            this.range = range;
        }

        /// <summary>
        /// The property grid shows no painted thumbnail for the value.
        /// </summary>
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Modal makes the grid offer a button that opens a dialog instead of a drop-down.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Create browser
            MinMaxBrowserForPercentage browser = new MinMaxBrowserForPercentage();

            // Initialize
            browser.AbsoluteMinimum = range.Minimum;
            // Absolute limits come from the constructor's range, not from the edited value.
            browser.AbsoluteMaximum = range.Maximum;

            // A value that is already a range is edited in place and returned as the same object.
            RangeOwnDivTotal editedRange = value as RangeOwnDivTotal;
            if (editedRange == null)
            {
                if (value is String || value == null)
                {
                    // A string value, or no value as an empty string, is parsed into a range
                    // with a 0.01 factor.
                    editedRange = RangeOwnDivTotal.Parse(value as String ?? "", 0.01);
                }
            }
            // If the value is neither a range, a string nor null, the dialog opens without initial
            // bounds.
            if (editedRange != null)
            {
                // A missing bound starts the dialog at the absolute limit, so an empty string
                // opens at the full span.
                if (!editedRange.HasMinimum)
                {
                    browser.Minimum = browser.AbsoluteMinimum;
                }
                else
                {
                    browser.Minimum = editedRange.Minimum;
                }
                if (!editedRange.HasMaximum)
                {
                    // Converted to double, because the maximum is set as a double.
                    browser.Maximum = Convert.ToDouble(browser.AbsoluteMaximum);
                }
                else
                {
                    browser.Maximum = editedRange.Maximum;
                }
            }

            // Execute browser
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK && editedRange != null)
            {
                // Written back only when a range, a parsable string or no value was given.
                editedRange.Minimum = Convert.ToDouble(browser.Minimum);
                // Both bounds are set explicitly, so a range that had no minimum or maximum now
                // has both.
                editedRange.Maximum = Convert.ToDouble(browser.Maximum);
                value = editedRange;
            }
            // Cancel, or OK without a usable range, returns the original value.
            return value;
        }
    }
    #endregion

    #region Duration Editor
    /// <summary>
    /// Duration property editor
    /// </summary>
    public class DurationTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Outer bounds for the dialog.
        /// </summary>
        private RangeTotalTime range;
        /// <summary>
        /// Divisor between stored durations and dialog units. It is also the factor passed to
        /// Parse.
        /// </summary>
        private double defaultViewUnit;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="range">Range</param>
        /// <param name="viewUnit">View unit</param>
        public DurationTypeEditor(RangeTotalTime range, double viewUnit)
        {
            this.range = range;
            this.defaultViewUnit = viewUnit;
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
            // Create browser
            MinMaxBrowserForDurations browser = new MinMaxBrowserForDurations(defaultViewUnit);

            // Initialize
            browser.AbsoluteMinimum = range.Minimum;
            browser.AbsoluteMaximum = range.Maximum;

            RangeTotalTime editedRange = value as RangeTotalTime;
            if (editedRange == null)
            {
                if (value is String || value == null)
                {
                    editedRange = RangeTotalTime.Parse(value as String ?? "", defaultViewUnit);
                }
            }
            if (editedRange != null)
            {
                if (!editedRange.HasMinimum)
                {
                    // A missing bound falls back to the absolute limit, cast to double.
                    browser.Minimum = (double)(browser.AbsoluteMinimum);
                }
                else
                {
                    // Stored values are divided for display. Example: with a unit of 1000, a
                    // minimum of 5000 shows as 5.
                    browser.Minimum = (editedRange.Minimum / defaultViewUnit);
                }
                if (!editedRange.HasMaximum)
                {
                    browser.Maximum = (double)(browser.AbsoluteMaximum);
                }
                else
                {
                    browser.Maximum = (editedRange.Maximum / defaultViewUnit);
                }
            }

            // Execute browser
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's values are stored into the range as they come back, without
                // multiplying by defaultViewUnit.
                editedRange.Minimum = Convert.ToDouble(browser.Minimum);
                editedRange.Maximum = Convert.ToDouble(browser.Maximum);
                // Returns a string formatted with a factor of 1.0 rather than the range object.
                value = editedRange.ToString(1.0);
            }
            return value;
        }
    }
    #endregion

    #region Function Callstack Type Editor
    /// <summary>
    /// Function callstack editor
    /// </summary>
    public class FunctionCallstackTypeEditor : UITypeEditor
    {
        private FunctionList functionList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">Function</param>
        public FunctionCallstackTypeEditor(FunctionList list)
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
            // Each edit builds a new browser over the function list given at construction.
            FunctionCallstackBrowser browser = new FunctionCallstackBrowser(functionList);
            // A non-string value gives a null preselection.
            browser.Selection = value as String;
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only OK replaces the value with the chosen string.
                value = browser.Selection;
            }
            return value;
        }
    }
    #endregion

    #region Function Type Editor
    /// <summary>
    /// Function editor
    /// </summary>
    public class FunctionTypeEditor : UITypeEditor
    {
        private FunctionList functionList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">Function</param>
        public FunctionTypeEditor(FunctionList list)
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
            // The browser is not given the current value, so it opens without a preselection.
            FunctionBrowser browser = new FunctionBrowser(functionList);
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                value = browser.Selection;
            }
            return value;
        }
    }
    #endregion

    #region Range Editor
    /// <summary>
    /// Long property editor
    /// </summary>
    public class LongRangeTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Outer bounds for the call-number dialog.
        /// </summary>
        private RangeCallNumber range;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="range">Range</param>
        public LongRangeTypeEditor(RangeCallNumber range)
            : base()
        {
            this.range = range;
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
            // Create browser
            MinMaxBrowserForInteger browser = new MinMaxBrowserForInteger();

            // Initialize
            browser.AbsoluteMinimum = range.Minimum;
            // These feed the fallbacks used when the edited range lacks a bound.
            browser.AbsoluteMaximum = range.Maximum;

            RangeCallNumber editedRange = value as RangeCallNumber;
            if (editedRange == null)
            {
                if (value is String || value == null)
                {
                    // Parse takes no scaling factor here, unlike the percentage and duration
                    // editors.
                    editedRange = RangeCallNumber.Parse(value as String ?? "");
                }
            }
            if (editedRange != null)
            {
                if (!editedRange.HasMinimum)
                {
                    browser.Minimum = browser.AbsoluteMinimum;
                }
                else
                {
                    browser.Minimum = editedRange.Minimum;
                }
                if (!editedRange.HasMaximum)
                {
                    // Unboxes the absolute maximum as a long. This requires the stored object to
                    // actually be a long.
                    browser.Maximum = (long)(browser.AbsoluteMaximum);
                }
                else
                {
                    browser.Maximum = editedRange.Maximum;
                }
            }

            // Execute browser
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Dereferences editedRange, so OK after a value that was neither a range, a
                // string nor null throws.
                editedRange.Minimum = Convert.ToInt64(browser.Minimum);
                editedRange.Maximum = Convert.ToInt64(browser.Maximum);
                value = editedRange;
            }
            return value;
        }
    }
    #endregion

    #region Time Range Editor

    /// <summary>
    /// Time range property editor
    /// </summary>
    public class TimeRangeTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Bounds are untyped. This editor's constructor range must hold boxed DateTime values,
        /// because Parse receives them cast to DateTime.
        /// </summary>
        private Range range;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="range">Range</param>
        public TimeRangeTypeEditor(Range range)
            : base()
        {
            this.range = range;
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
            // Create browser
            MinMaxBrowserForDateTime browser = new MinMaxBrowserForDateTime();

            // Initialize
            browser.AbsoluteMinimum = range.Minimum;
            browser.AbsoluteMaximum = range.Maximum;

            RangeAbsoluteTime editedRange = value as RangeAbsoluteTime;
            if (editedRange == null)
            {
                if (value is String || value == null)
                {
                    // The casts throw if the constructor range does not hold DateTime objects.
                    editedRange = RangeAbsoluteTime.Parse(value as String ?? "", (DateTime)range.Minimum, (DateTime)range.Maximum);
                }
            }
            if (editedRange != null)
            {
                // No HasMinimum/HasMaximum fallback here: the range's bounds are copied as they
                // are.
                browser.Minimum = editedRange.Minimum;
                browser.Maximum = editedRange.Maximum;
            }

            // Execute browser
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's bounds must unbox as DateTime.
                editedRange.Minimum = (DateTime)browser.Minimum;
                editedRange.Maximum = (DateTime)browser.Maximum;
                value = editedRange;
            }
            return value;
        }
    }
    #endregion

    /// <summary>
    /// Range
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Untyped, so one class can carry DateTime, double or long bounds. Nothing orders minimum
        /// against maximum.
        /// </summary>
        private Object minimum;
        private Object maximum;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Minimum">Minimum</param>
        /// <param name="Maximum">Maximum</param>
        public Range(Object Minimum, Object Maximum)
        {
            this.minimum = Minimum;
            this.maximum = Maximum;
        }

        /// <summary>
        /// Minimum
        /// </summary>
        public Object Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
            }
        }

        /// <summary>
        /// Maximum
        /// </summary>
        public Object Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
            }
        }
    }
}
