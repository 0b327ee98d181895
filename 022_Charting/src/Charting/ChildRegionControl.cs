/*
 * Limits a container's shape to the union of its visible children's bounds, recomputing the region
 * after each layout pass and whenever the control becomes visible. Its own background is never
 * painted, and focus it receives is handed to its parent.
 */
namespace Charting {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    internal class ChildRegionControl : Control {
        public ChildRegionControl() {
        }
        private void UpdateRegion() {
            // Starting from an empty rectangle means that with no visible children the control's
            // region covers nothing at all.
            Region regId = new Region(new Rectangle(0, 0, 0, 0));
            foreach (Control ctNew in Controls) {
                if (ctNew.Visible) {
                    regId.Union(ctNew.Bounds);
                }
            }
            Region = regId;
        }
        protected override void OnLayout(LayoutEventArgs levent) {
            base.OnLayout(levent);
            if (Visible) {
                UpdateRegion();
            }
        }
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible) {
                UpdateRegion();
            }
        }
        protected override void OnPaintBackground(PaintEventArgs pevent) {
        }
        protected override void OnGotFocus(EventArgs e) {
            // Passes focus on to the parent, so this control never keeps focus itself.
            Parent.Focus();
        }
    }
}
