/*
 * Modal dialog for editing a timeline mark's start time, duration, comment and back and fore
 * colors. Each property reads or writes a designer control directly, converting between double and
 * the controls' decimal values. OK sets DialogResult.OK and closes the dialog; Cancel works
 * through the designer's DialogResult and CancelButton settings.
 */
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Timelines
{
    /// <summary>
    /// Zeit-Line-Kommentar Dialog
    /// </summary>
    public partial class TimeLineMarkDialog : Form
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public TimeLineMarkDialog()
        {
            InitializeComponent();

            // we must always provide a color value on return
            this.universalEditBoxBackColor.Value = System.Drawing.Color.Red;
            this.universalEditBoxForeColor.Value = System.Drawing.Color.White;
        }

        /// <summary>
        /// Startzeit [ms] (relative)
        /// </summary>
        public double StartTime
        {
            get { return (double)this.numericUpDownStartTime.Value; }
            // NumericUpDown rejects values outside its Minimum and Maximum with
            // ArgumentOutOfRangeException, and the decimal cast throws OverflowException for NaN
            // or infinity.
            set { this.numericUpDownStartTime.Value = (decimal)value; }
        }

        /// <summary>
        /// Dauer [ms]
        /// </summary>
        public double Duration
        {
            get { return (double)this.numericUpDownDuration.Value; }
            // The same limits apply; the designer caps duration at 999999999.
            set { this.numericUpDownDuration.Value = (decimal)value; }
        }

        /// <summary>
        /// Benutzer-Kommentar
        /// </summary>
        public string Comment
        {
            get { return this.textBoxComment.Text; }
            set { this.textBoxComment.Text = value; }
        }

        /// <summary>
        /// The new modifier hides Form.BackColor only for references typed as TimeLineMarkDialog;
        /// through a Form reference, the dialog's own background color is used.
        /// </summary>
        new public System.Drawing.Color BackColor
        {
            // A direct cast, which succeeds because the constructor stores a Color; a non-Color
            // value would throw InvalidCastException.
            get { return (System.Drawing.Color)this.universalEditBoxBackColor.Value; }
            set { this.universalEditBoxBackColor.Value = value; }
        }

        new public System.Drawing.Color ForeColor
        {
            get { return (System.Drawing.Color)this.universalEditBoxForeColor.Value; }
            set { this.universalEditBoxForeColor.Value = value; }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
