/*
 * Hosts a ThemedProgressBar as a ToolStrip item and exposes its settings as pass-through
 * properties; unlike the other hosts it forwards no events, so the host only pushes values into
 * the bar.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace FilterEditor {
    [ToolboxBitmap(typeof(ProgressBarHost))]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ProgressBarHost : ToolStripControlHost, ISwitchable {

        public ProgressBarHost() : base(new ThemedProgressBar()) { }

        #region Public Properties
        public bool IsActive {
            get { return InnerProgressBar.IsActive; }
            set { InnerProgressBar.IsActive = value; }
        }
        /// <summary>
        /// Maps to the inner control's BarOrientation rather than a property of the same name.
        /// </summary>
        public Orientation Orientation {
            get { return InnerProgressBar.BarOrientation; }
            set { InnerProgressBar.BarOrientation = value; }
        }
        /// <summary>
        /// Value is stored only on the inner bar, so reads and writes follow whatever range Minimum
        /// and Maximum set there.
        /// </summary>
        public int Value {
            get { return InnerProgressBar.Value; }
            set { InnerProgressBar.Value = value; }
        }
        public ProgressBarStyle Style {
            get { return InnerProgressBar.Style; }
            set { InnerProgressBar.Style = value; }
        }
        public int Step {
            get { return InnerProgressBar.Step; }
            set { InnerProgressBar.Step = value; }
        }

        public int Minimum {
            get { return InnerProgressBar.Minimum; }
            set { InnerProgressBar.Minimum = value; }
        }
        
        public int Maximum {
            get { return InnerProgressBar.Maximum; }
            set { InnerProgressBar.Maximum = value; }
        }

        public int MarqueeAnimationSpeed {
            get { return InnerProgressBar.MarqueeAnimationSpeed; }
            set { InnerProgressBar.MarqueeAnimationSpeed = value; }
        }

        public ThemedProgressBar InnerProgressBar {
            // The cast holds because the constructor passed a ThemedProgressBar to the base.
            get { return (ThemedProgressBar)Control; }
        }
        #endregion //PUBLIC PROPERTIES
    }
}
