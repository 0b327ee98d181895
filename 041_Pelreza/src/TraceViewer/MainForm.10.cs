/*
 * Sets up licensing and the progress displays for the trace viewer, then routes progress events
 * either to a popup progress window or to the main window's status strip. There are two progress
 * windows, one for load and one for save. Each has its own ProgressEventArgs record (traceStatsA
 * or traceStatsB) that stores the last shown progress, the message time and the update time.
 * ShowProgressForm moves each update onto the right UI thread. UpdateInlineProgress and
 * UpdateProgressForm then throttle the update, step the bar in 1% increments and close the display
 * once progress reaches 1. CloseProgressForm hides a window by setting Opacity to 0, and the
 * update path later checks for that value to show it again.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

//
// GAC DLL referenzen
//
using Infralution.Controls;
using Pelreza.SpeedTrace.Migration;

namespace TraceViewer
{
    public partial class MainForm : Form
    {
        #region Initialization
        private void StartApplication()
        {
            try
            {
                // The XCopy flag is set before the LicenseGuard is constructed, so the guard is
                // built with that mode already in effect.
                LicenseGuard.IsXCopyVersion = !SpeedTraceConfiguration.IsInstalledVersion;
                workspaceState = new LicenseGuard(this, StringTable.ReadString(104639), VersionInfo.VersionWithoutBuild, PlatformTag);

                if (Program.AviPlus)
                {
                    workspaceState.License.AllowSave = true;
                }

                // The form starts fully transparent (Opacity 0). CloseProgressForm then resets its
                // state and hides it, so Application.Run begins a message loop for a form that
                // stays invisible until the first real progress update.
                loadProgressForm = CreateProgressForm(); // Splashscreen erzeugen
                traceStatsA.Progress = 0;

                CloseProgressForm(loadProgressForm);

                Application.EnableVisualStyles();
                // Application.Run blocks until loadProgressForm closes, so whichever thread calls
                // this method is given over to that form's message loop.
                Application.Run(loadProgressForm);
            }
            catch (Exception e)
            {
              
            }
        }

        /// <summary>
        /// Does the same as StartApplication for the save progress window and its record
        /// traceStatsB, but without any licensing setup.
        /// </summary>
        private void RunSecondaryProgress()
        {
            try
            {
                saveProgressForm = CreateProgressForm();
                traceStatsB.Progress = 0;

                CloseProgressForm(saveProgressForm);

                Application.EnableVisualStyles();
                Application.Run(saveProgressForm);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a hidden progress window with a 0–100 range in steps of 1. It then adds bit 128
        /// to the window's extended style, which is read and written through Win32 index -20.
        /// </summary>
        private ProgressForm CreateProgressForm()
        {
            ProgressForm Spalshscreen = new ProgressForm
            {
                Opacity = 0,
                Minimum = 0,
                Maximum = 100,
                Value = 0,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                Step = 1,
                Text = StringTable.ReadString(104662),
                Owner = null,
                Width = 500,
                MinimizeBox = true,
                SizeGripStyle = SizeGripStyle.Show
            };

            // Reading the handle creates the native window here, on the calling thread. That
            // thread then owns the window, which is why later updates check InvokeRequired.
            int wndProcAddress = (int)GetWindowLong(Spalshscreen.Handle, -20);

            wndProcAddress |= 128;

            IntPtr wndProcResult = SetWindowLongPtr(Spalshscreen.Handle, -20, new IntPtr(wndProcAddress));

            return Spalshscreen;
        }

        /// <summary>
        /// Picks the 32-bit or 64-bit Win32 setter by pointer size and raises Win32Exception only
        /// when the call returns zero and the last error is also nonzero.
        /// </summary>
        private static IntPtr SetWindowLongPtr(IntPtr hWnd, int _nIndex, IntPtr dwNewLong)
        {
            // The last error is cleared first because zero is a valid previous value. Without this
            // reset, an old error code could turn a successful call that returns zero into an
            // exception.
            SetLastError(0);
            IntPtr result;
            int error;
            if (IntPtr.Size == 4)
            {
                int tmp = SetWindowLong(hWnd, _nIndex, IntPtrToInt32(dwNewLong));
                // The error is read right after the native call, before any other call can
                // overwrite it.
                error = Marshal.GetLastWin32Error();
                result = new IntPtr(tmp);
            }
            else
            {
                result = SetWindowLongPtr2(hWnd, _nIndex, dwNewLong);
                error = Marshal.GetLastWin32Error();
            }
            if (result == IntPtr.Zero && error != 0)
            {
                throw new Win32Exception(error);
            }
            return result;
        }

        /// <summary>
        /// Used only on the 32-bit path, where the pointer value fits in 32 bits.
        /// </summary>
        private static int IntPtrToInt32(IntPtr value)
        {
            return (int)value.ToInt64();
        }

        #endregion Initialization

        #region Callbacks

        private void OnMainProgressChanged(object sender, ProgressEventArgs args)
        {
            ShowProgressForm(loadProgressForm, args);
        }

        private void OnSecondaryProgressChanged(object sender, ProgressEventArgs args)
        {
            ShowProgressForm(saveProgressForm, args);
        }

        /// <summary>
        /// Dispatches one progress update. In inline mode it invokes onto the main window's thread.
        /// Otherwise it waits for the progress window to exist and invokes onto that window's
        /// thread. If any step fails, the window is hidden and the exception is logged.
        /// </summary>
        private void ShowProgressForm(object sender, ProgressEventArgs args)
        {
            if (UseInlineProgress)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new ItemClickedHandler(UpdateInlineProgress), new object[] { sender, args, new Point(0, 0) });
                }
                else
                {
                    UpdateInlineProgress(sender, args, new Point(0, 0));
                }
            }
            else
            {
                ProgressForm progressForm = sender as ProgressForm;
                try
                {
                    if (progressForm == null)
                        return;

                    // This location centers the popup over the main window, converted to screen
                    // coordinates.
                    int x = this.Width / 2 - progressForm.Width / 2;
                    int y = this.Height / 2 - progressForm.Height / 2;
                    Point location = this.PointToScreen(new Point(x, y));

                    // Polls every 10 ms for at most 101 rounds, about one second, until the form's
                    // handle exists. After that it carries on even if the form was never created.
                    int count = 0;
                    while (!progressForm.Created)
                    {
                        Thread.Sleep(10);
                        count++;
                        if (count > 100)
                        {
                            break;
                        }
                    }

                    if (TextMatcher.IsInvokeRequired(progressForm))
                    {
                        progressForm.Invoke(new ItemClickedHandler(UpdateProgressForm), new object[] { sender, args, location });
                    }
                    else
                    {
                        UpdateProgressForm(sender, args, location);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the form is hidden on its own thread. A second failure during
                    // that hide is ignored, so logging still happens.
                    if (TextMatcher.IsInvokeRequired(progressForm))
                    {
                        try
                        {
                            if (progressForm != null)
                                progressForm.Invoke(new EventHandler(HideProgressForm), new object[] { sender, null });
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        HideProgressForm(sender, null);
                    }
                    LogException(ex);
                }
            }
        }

        private static void HideProgressForm(object sender, EventArgs e)
        {
            try
            {
                ProgressForm progressForm = sender as ProgressForm;
                if (progressForm != null)
                    progressForm.Hide();
            }
            catch
            {
            }
        }

        #endregion Callbacks

        #region private Tools / Methoden

        /// <summary>
        /// Shows progress in the status strip. Values above 1 are clamped to 0.99, so only a value
        /// of exactly 1 counts as finished. For example, 1.5 becomes 0.99 and the strip stays
        /// visible.
        /// </summary>
        private void UpdateInlineProgress(object sender, ProgressEventArgs args, Point location)
        {
            // Works on a copy so that the clamping below does not change the caller's args object.
            ProgressEventArgs current = new ProgressEventArgs
            {
                IsThrottled = args.IsThrottled,
                LastUpdate = args.LastUpdate,
                Progress = args.Progress,
                MessageTime = args.MessageTime,
                Message = args.Message
            };
            // Inline mode uses the single record traceStatsA for both load and save progress.
            ProgressEventArgs state = traceStatsA;
            string text = toolbarLabel02.Text;
            ToolStripProgressBar bar = progressBar;

            try
            {
                if (current.Progress > 1)
                {
                    current.Progress = 0.99;
                }

                // When both the stored progress and the new progress are finished, there is
                // nothing to show, so the strip is hidden.
                if (state.Progress >= 1 && current.Progress >= 1)
                {
                    ResetStatusProgress(bar);
                    return;
                }

                if (current.Message == ProgressEventArgs.Completed.Message)
                {
                    ResetStatusProgress(bar);
                    return;
                }

                // A stored value of 1 or more means the last run finished, so the bar and record
                // restart from 0 for the new run.
                if (state.Progress >= 1)
                {
                    bar.Visible = true;
                    bar.Value = 0;
                    state.Progress = 0;
                }

                DateTime now = DateTime.Now;
                // A throttled update is dropped if it arrives within 500 ms of the last message
                // change.
                if (current.IsThrottled && now.Subtract(state.MessageTime).TotalMilliseconds < 500)
                {
                    return;
                }

                TimeSpan elapsed = DateTime.Now - state.LastUpdate;
                // A new message resets the bar and the message time. Text of 50 or more characters
                // is cut to its first 50 and given a table suffix. For example, 80 characters
                // become the first 50 plus the suffix.
                if (text != current.Message)
                {
                    state.MessageTime = DateTime.Now;
                    bar.Text = current.Message;
                    text = current.Message;
                    bar.Value = 0;
                    int length = Math.Min(text.Length, 50);
                    if (length == 50)
                    {
                        text = text.Substring(0, length) + StringTable.ReadString(48810);
                    }
                    toolbarLabel02.Text = text;
                }
                else
                {
                    // If the message is unchanged and less than 100 ms has passed since
                    // state.LastUpdate, the update is skipped.
                    if (elapsed.TotalMilliseconds < 100)
                        return;
                }

                if (elapsed.TotalMilliseconds > 500)
                {
                    Application.DoEvents();
                }

                if (!mainToolStrip2.Visible)
                {
                    mainToolStrip2.Show();
                    Application.DoEvents();
                }

                // Progress that moves backwards is ignored, so the bar never shrinks within a run.
                int direction = current.Progress > state.Progress ? 1 : -1;
                if (direction < 0)
                    return;

                // Steps the stored value up by 0.01 until it is no longer below the target,
                // setting the bar each time. For example, going from 0.20 to 0.25 shows the values
                // 21 to 25. The loop stops early if it reaches the bar's maximum.
                while (Math.Sign(state.Progress - current.Progress) == -direction)
                {
                    state.Progress += 0.01 * direction;
                    int value = Convert.ToInt32(state.Progress * 100);
                    if (!(value < bar.Maximum))
                    {
                        bar.Value = bar.Maximum;
                        break;
                    }
                    bar.Value = value <= bar.Minimum ? bar.Minimum : Convert.ToInt32(state.Progress * 100);
                }

                // After stepping, the stored value is set to the exact target, which removes
                // rounding drift from the repeated 0.01 additions.
                state.Progress = current.Progress;
                state.Tag = current.Tag;

                if (current.Progress >= 1)
                {
                    ResetStatusProgress(bar);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides the status strip and clears its label. Setting isDirty to false also clears the
        /// inline cancel request that IsCancelRequested reports.
        /// </summary>
        private void ResetStatusProgress(ToolStripProgressBar bar)
        {
            bar.Value = 1;
            // DoEvents lets the value of 1 paint before the strip is hidden.
            Application.DoEvents();
            mainToolStrip2.Visible = false;
            bar.Value = 0;
            toolbarLabel02.Text = "";
            mainToolStrip2.Visible = false;
            isDirty = false;
        }

        /// <summary>
        /// Popup counterpart of UpdateInlineProgress. The record is chosen by which form sent the
        /// update, and args itself is clamped to 0.99 when above 1.
        /// </summary>
        private void UpdateProgressForm(object sender, ProgressEventArgs args, Point location)
        {
            try
            {
                ProgressForm progressForm = sender as ProgressForm;
                ProgressEventArgs state = traceStatsA;
                if (progressForm == saveProgressForm)
                {
                    state = traceStatsB;
                }

                try
                {
                    if (args.Progress > 1)
                    {
                        args.Progress = 0.99;
                    }

                    if (state.Progress >= 1 && args.Progress >= 1)
                    {
                        CloseProgressForm(progressForm);
                        return;
                    }

                    // This check compares by reference, so only the shared Completed instance
                    // closes the window here.
                    if (args == ProgressEventArgs.Completed)
                    {
                        CloseProgressForm(progressForm);
                        return;
                    }

                    // Restarting after a finished run clears the form's Cancelled flag, makes the
                    // form visible, switches the tray icon to busy and resets the record.
                    if (state.Progress >= 1)
                    {
                        if (progressForm != null)
                        {
                            progressForm.Cancelled = false;
                            progressForm.Value = 0;
                            progressForm.Visible = true;
                            // The popup appears in the taskbar only while the main window is
                            // visible.
                            progressForm.ShowInTaskbar = this.Visible;
                        }
                        notifyIcon.Icon = busyIcon;
                        state.Progress = 0;
                        Application.DoEvents();
                    }

                    DateTime now = DateTime.Now;
                    if (args.IsThrottled && now.Subtract(state.MessageTime).TotalMilliseconds < 500)
                    {
                        return;
                    }

                    TimeSpan elapsed = DateTime.Now - state.LastUpdate;
                    // A new message updates the caption and resets the bar. Text is cut using an
                    // estimate of 8 pixels per character. For example, on a 500-pixel form the
                    // limit is (500-20)/8 = 60 characters, so a 70-character message becomes 60
                    // characters plus the suffix.
                    if (progressForm != null && progressForm.Message != args.Message)
                    {
                        state.MessageTime = DateTime.Now;
                        progressForm.Text = StringTable.ReadString(104683) + args.Message;
                        progressForm.Message = args.Message;
                        progressForm.Value = 0;
                        if (progressForm.Message.Length * 8 > progressForm.Width - 20)
                        {
                            progressForm.Message = progressForm.Message.Substring(0, (progressForm.Width - 20) / 8) + StringTable.ReadString(48810);
                        }
                        state.Progress = 0;
                    }
                    else
                    {
                        if (elapsed.TotalMilliseconds < 100)
                            return;
                    }

                    // At most about every 500 ms, the tray tooltip is refreshed with a
                    // whole-number percentage. For example, a progress of 0.427 shows as 42.
                    if (elapsed.TotalMilliseconds > 500)
                    {
                        Application.DoEvents();
                        state.LastUpdate = DateTime.Now;
                        notifyIcon.BalloonTipText = string.Format(StringTable.ReadString(104716), StringTable.ReadString(104771), (int)(args.Progress * 100));
                        notifyIcon.Text = notifyIcon.BalloonTipText;
                    }

                    // Opacity 0 marks a form that was created or closed while hidden. The first
                    // update makes it opaque and shows it again with its owner.
                    if (progressForm.Opacity == 0)
                    {
                        notifyIcon.Icon = busyIcon;
                        progressForm.Opacity = 1;
                        progressForm.Hide();
                        progressForm.Show(progressForm.Owner);
                        progressForm.Visible = true;
                        progressForm.ShowInTaskbar = this.Visible;
                    }

                    int direction = args.Progress > state.Progress ? 1 : -1;
                    if (direction < 0)
                        return;

                    // Uses the same 1% stepping as the inline version, but clamps to the form's
                    // Minimum and Maximum.
                    while (Math.Sign(state.Progress - args.Progress) == -direction)
                    {
                        state.Progress += 0.01 * direction;
                        int value = Convert.ToInt32(state.Progress * 100);
                        if (!(value < progressForm.Maximum))
                        {
                            progressForm.Value = progressForm.Maximum;
                            break;
                        }
                        if (!(value > progressForm.Minimum))
                        {
                            progressForm.Value = progressForm.Minimum;
                        }
                        else
                        {
                            progressForm.Value = Convert.ToInt32(state.Progress * 100);
                        }
                    }

                    state.Progress = args.Progress;

                    if (args.Progress >= 1)
                    {
                        CloseProgressForm(progressForm);
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Backed by the isRestoring field. When true, progress goes to the status strip instead of
        /// a popup window, and cancellation is read from isDirty.
        /// </summary>
        private bool UseInlineProgress
        {
            get { return isRestoring; }
            set { isRestoring = value; }
        }

        /// <summary>
        /// Resets the record that belongs to the form, points the tray icon at the input file name,
        /// and hides the form by setting Opacity to 0, which UpdateProgressForm later checks for.
        /// The form passed in must not be null.
        /// </summary>
        private void CloseProgressForm(ProgressForm progressForm)
        {
            if (UseInlineProgress)
            {
                ResetStatusProgress(progressBar);
            }

            ProgressEventArgs state = traceStatsA;
            if (progressForm == saveProgressForm)
            {
                state = traceStatsB;
            }

            if (notifyIcon != null)
            {
                notifyIcon.Text = TruncateTitle(StringTable.ReadString(104683) + Path.GetFileName(Program.InputFile));
                notifyIcon.Icon = alertIcon;
            }

            state.Progress = 0;
            progressForm.Opacity = 0;
            progressForm.Value = 0;
            progressForm.Hide();
            Application.DoEvents();
            progressForm.ShowInTaskbar = this.Visible;
        }

        /// <summary>
        /// Titles longer than 31 characters are cut to 28 characters plus the table suffix. For
        /// example, a 40-character title becomes 28 characters plus the suffix. A null title
        /// returns null.
        /// </summary>
        private string TruncateTitle(string title)
        {
            try
            {
                if (title == null)
                    return null;

                if (title.Length > 31)
                {
                    title = title.Substring(0, 28) + StringTable.ReadString(48810);
                }
                return title;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// In popup mode only loadProgressForm is checked. A flag that is set is cleared as it is
        /// read, so each cancel request is reported once. A missing or disposing form reports
        /// false.
        /// </summary>
        private bool IsCancelRequested(object sender)
        {
            if (UseInlineProgress)
            {
                return isDirty;
            }

            bool unavailable;
            if (loadProgressForm != null && !loadProgressForm.IsDisposed)
                unavailable = loadProgressForm.Disposing;
            else
                unavailable = true;

            if (unavailable)
                return false;

            bool cancelled = loadProgressForm.Cancelled;
            if (cancelled)
            {
                loadProgressForm.Cancelled = false;
            }
            return cancelled;
        }

        /// <summary>
        /// A scale of 0 falls back to the duration formatter. Otherwise, the ToNanoseconds result
        /// is multiplied by 1e-09 and divided by scale. For example, 2,000,000 from it with a scale
        /// of 0.001 gives 2.
        /// </summary>
        public static string FormatTimeRatio(long ticks, long frequency, double scale)
        {
            double factor = scale;
            if (factor == 0)
            {
                return TimeFormatter.FormatDuration(ticks, frequency);
            }

            double value = TimeFormatter.ToNanoseconds(ticks, frequency) * (1e-09 / factor);
            return value.ToString(StringTable.ReadString(6921));
        }

        public static string FormatSecondsRatio(double seconds, double scale)
        {
            double factor = scale;
            if (factor == 0)
            {
                // The fallback encodes seconds as ticks at a frequency of 1e10, so the ratio
                // equals the input again. For example, 0.5 seconds becomes 5,000,000,000 ticks.
                // Inputs beyond about 9.2e8 seconds exceed the range of the long cast.
                return TimeFormatter.FormatDuration((long)(seconds * 1e+10), 10000000000L);
            }

            double value = seconds / factor;
            return value.ToString(StringTable.ReadString(6921));
        }

        #endregion private Tools / Methoden

        #region Zugriff auf MenuItems

        /// <summary>
        /// Each view handler unchecks all seven unit items and then checks one, so exactly one
        /// stays checked before ApplyUnitToViews runs.
        /// </summary>
        private void SelectCompactView(object sender, EventArgs e)
        {
            menuEntry43.Checked = false;
            menuEntry37.Checked = false;
            menuEntry39.Checked = false;
            menuEntry40.Checked = false;
            menuEntry41.Checked = false;
            menuEntry42.Checked = false;
            cyclesMenuItem.Checked = false;
            menuEntry37.Checked = true;
            ApplyUnitToViews();
        }

        private void SelectDetailView(object sender, EventArgs e)
        {
            menuEntry43.Checked = false;
            menuEntry37.Checked = false;
            menuEntry39.Checked = false;
            menuEntry40.Checked = false;
            menuEntry41.Checked = false;
            menuEntry42.Checked = false;
            cyclesMenuItem.Checked = false;
            menuEntry39.Checked = true;
            ApplyUnitToViews();
        }

        private void SelectSummaryView(object sender, EventArgs e)
        {
            menuEntry43.Checked = false;
            menuEntry37.Checked = false;
            menuEntry39.Checked = false;
            menuEntry40.Checked = false;
            menuEntry41.Checked = false;
            menuEntry42.Checked = false;
            cyclesMenuItem.Checked = false;
            menuEntry40.Checked = true;
            ApplyUnitToViews();
        }

        private void SelectListView(object sender, EventArgs e)
        {
            menuEntry43.Checked = false;
            menuEntry37.Checked = false;
            menuEntry39.Checked = false;
            menuEntry40.Checked = false;
            menuEntry41.Checked = false;
            menuEntry42.Checked = false;
            // Here the chosen item is checked before cyclesMenuItem is cleared. The order does not
            // matter because they are different items.
            menuEntry41.Checked = true;
            cyclesMenuItem.Checked = false;
            ApplyUnitToViews();
        }

        #endregion
    }
}
