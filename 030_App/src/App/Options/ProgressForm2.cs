/*
 * Progress dialog with a bar, a status label and a cancel button. Its status text, stepping and
 * closing can be driven from another thread through BeginInvoke. The Cancelled event reports that
 * the user wants to stop, raised either by the button or by the user closing the window. The
 * cancelNotifiedOrClosedByCaller flag is set by the button and by CloseForm. It keeps the later
 * Closed event from raising Cancelled again, or for a close the caller requested.
 */
namespace App.Options
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ProgressForm2 : Form
    {
        private StringEventHandler cancelledHandler;
        /// <summary>
        /// Once true, ProgressForm_Closed no longer raises Cancelled; nothing resets it.
        /// </summary>
        private bool cancelNotifiedOrClosedByCaller;
        private Button cancelButton;
        private Label countLabel;
        private ProgressBar progressBar;
        private IContainer components;

        public event StringEventHandler Cancelled
        {
            // Lock-free add: combines the new handler with a snapshot and retries until
            // CompareExchange confirms no other thread changed the field in between. For example,
            // if another thread stores B after the snapshot read null, the exchange returns B, and
            // the loop combines with B and tries again.
            add
            {
                StringEventHandler original;
                StringEventHandler current = this.cancelledHandler;
                do
                {
                    original = current;
                    StringEventHandler combined = (StringEventHandler)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<StringEventHandler>(ref this.cancelledHandler, combined, original);
                } while (current != original);
            }
            // Same retry loop as add, but with Delegate.Remove; removing a handler that was never
            // added leaves the list as it was.
            remove
            {
                StringEventHandler original;
                StringEventHandler current = this.cancelledHandler;
                do
                {
                    original = current;
                    StringEventHandler combined = (StringEventHandler)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<StringEventHandler>(ref this.cancelledHandler, combined, original);
                } while (current != original);
            }
        }
        public ProgressForm2()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.countLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // _CancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(137, 101);
            this.cancelButton.Name = StringTable.GetString(0x419E);
            this.cancelButton.Size = new System.Drawing.Size(86, 25);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = StringTable.GetString(0x41B5);
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _CountLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.Font = new System.Drawing.Font(StringTable.GetString(0x41C0), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.countLabel.Location = new System.Drawing.Point(73, 13);
            this.countLabel.Name = StringTable.GetString(0x18EF);
            this.countLabel.Size = new System.Drawing.Size(178, 18);
            this.countLabel.TabIndex = 2;
            this.countLabel.Text = StringTable.GetString(0x41CB);
            // 
            // _ProgressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(24, 64);
            this.progressBar.Name = StringTable.GetString(0x4208);
            this.progressBar.Size = new System.Drawing.Size(296, 24);
            this.progressBar.TabIndex = 4;
            // 
            // Progress Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(340, 138);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = StringTable.GetString(0x4221);
            this.Text = StringTable.GetString(0x4240);
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.Closed += new System.EventHandler(this.ProgressForm_Closed);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Accessor for ProgressBar's Maximum
        /// </summary>
        public int MaxProgress
        {
            get
            {
                return this.progressBar.Maximum;
            }
            set
            {
                // Set directly rather than through BeginInvoke, so this must run on the form's UI
                // thread.
                this.progressBar.Maximum = value;
            }
        }
        /// <summary>
        /// Text on form shown
        /// </summary>
        public string StatusText
        {
            get
            {
                return this.countLabel.Text;
            }
            set
            {
                // BeginInvoke queues the update on the form's UI thread and returns at once, so
                // worker threads can set the text. It throws if the window handle has not been
                // created yet.
                IAsyncResult asyncResult = this.BeginInvoke(new SetLabelTextDelegate(this.SetLabelText), new object[] { this.countLabel, value });
            }
        }
        /// <summary>
        /// Delegate method anonymously calling control.Text in a safe thread
        /// </summary>
        private void SetLabelText(Label label, object value)
        {
            label.Text = value.ToString();
        }
        public int StepSize
        {
            get
            {
                return this.progressBar.Step;
            }
            set
            {
                this.progressBar.Step = value;
            }
        }
        public int CurrentProgress
        {
            get
            {
                return this.progressBar.Value;
            }
            set
            {
                // Unlike StatusText, this runs on the calling thread, and ProgressBar rejects
                // values outside Minimum..Maximum with ArgumentOutOfRangeException.
                this.progressBar.Value = value;
            }
        }

        /// <summary>
        /// Invorke step performer
        /// Thread safe
        /// </summary>
        public void StepProgress()
        {
            // On the UI thread, PerformStep adds StepSize to the bar's value and stops at Maximum.
            IAsyncResult asyncResult = this.BeginInvoke(new EventHandler(this.PerformStepOnInvoke), new object[] { null, null });
        }
        /// <summary>
        /// Step performer 
        /// Thread safe
        /// </summary>
        private void PerformStepOnInvoke(object sender, EventArgs e)
        {
            progressBar.PerformStep();
        }
        /// <summary>
        /// The caption is not stored: get always returns an empty string and set does nothing.
        /// </summary>
        public string Caption
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        /// <summary>
        /// Close this form safe thread
        /// </summary>
        public void CloseForm()
        {
            // The close is queued on the UI thread, where CloseOnInvoke marks it as requested by
            // the caller before closing.
            IAsyncResult asyncResult = this.BeginInvoke(new EventHandler(this.CloseOnInvoke), new object[] { null, null });
        }

        /// <summary>
        /// Callback for closing
        /// Thread safe
        /// </summary>
        public void CloseOnInvoke(object sender, EventArgs e)
        {
            // Set before Close so the Closed handler sees it and does not report a cancel.
            this.cancelNotifiedOrClosedByCaller = true;
            this.Close();
        }
        /// <summary>
        /// Hook into load event
        /// </summary>
        private void ProgressForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Hook into cancel button click
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The button only notifies. The form stays open until the caller closes it, and this
            // flag stops that later close from notifying again.
            this.cancelNotifiedOrClosedByCaller = true;
            if (this.cancelledHandler != null)
            {
                // The sender is the form, and the argument is the same table string used as the
                // button's text.
                this.cancelledHandler(this, StringTable.GetString(0x41B5));
            }
        }
        /// <summary>
        /// Hook into close event
        /// </summary>
        private void ProgressForm_Closed(object sender, EventArgs e)
        {
            // Raises Cancelled only when the window was closed some other way, such as the
            // title-bar close box, so each close reports at most one cancel.
            if (!this.cancelNotifiedOrClosedByCaller && this.cancelledHandler != null)
            {
                this.cancelledHandler(this, StringTable.GetString(0x41B5));
            }
        }

        private delegate void SetLabelTextDelegate(System.Windows.Forms.Label control, object value);
    }
}
