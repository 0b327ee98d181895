using System.Collections.Generic;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>
    /// Shows that a view is busy: the wait cursor on a control from the first BeginWait to the last EndWait
    /// (the calls nest per control), and a busy text while a longer job cycles.
    /// </summary>
    public class ProgressIndicatorSupport
    {
        private readonly Dictionary<Control, int> waiting = new Dictionary<Control, int>();

        /// <summary>The text of the job that is cycling now; empty when none is.</summary>
        public string CycleText { get; private set; } = string.Empty;

        public void BeginWait(Control control)
        {
            if (control == null) return;
            lock (waiting)
            {
                waiting.TryGetValue(control, out int depth);
                waiting[control] = depth + 1;
                if (depth == 0) SetCursor(control, Cursors.WaitCursor);
            }
        }

        public void EndWait(Control control)
        {
            if (control == null) return;
            lock (waiting)
            {
                if (!waiting.TryGetValue(control, out int depth)) return;
                if (depth > 1)
                {
                    waiting[control] = depth - 1;
                    return;
                }
                waiting.Remove(control);
                SetCursor(control, Cursors.Default);
                if (waiting.Count == 0) CycleText = string.Empty;
            }
        }

        /// <summary>Forgets a control that goes away, whatever its count.</summary>
        public void Remove(Control control)
        {
            if (control == null) return;
            lock (waiting)
                waiting.Remove(control);
        }

        public void StartCycle(string text)
        {
            CycleText = text ?? string.Empty;
        }

        public void StopCycle()
        {
            CycleText = string.Empty;
        }

        private static void SetCursor(Control control, Cursor cursor)
        {
            if (control.InvokeRequired) UiHelper.InvokeAsync(control, () => control.Cursor = cursor);
            else if (!control.IsDisposed) control.Cursor = cursor;
        }
    }
}
