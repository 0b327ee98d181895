/*
 * Lets the user choose a percentage range of a trace and a method filter, shown in two child
 * controls that a list box switches between, and enables OK only while the selected size fits in
 * available memory. Range and filter change events both run UpdateControls, which first calls
 * UpdateTimeText to refresh the shared selectedSize and availableMemory fields and then sets the
 * OK button, the checkbox and the list labels. Load selects the first list entry and records
 * initialTraceSize, which later updates compare against. Filters are saved to and loaded from XML
 * through PreProcessingFilter.
 */
using Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TraceViewer {
    public partial class RangeFilterWindow : Form {
        /// <summary>
        /// Set in Load, and only when ShowAllAphDigits is false; otherwise it stays 0.
        /// UpdateControls compares the filtered trace size with it to decide the methods label
        /// text.
        /// </summary>
        long initialTraceSize = 0;

        private bool showAllAphDigits;

        /// <summary>
        /// defaultTraceSize is the fallback size when the method filter reports 0. selectedSize and
        /// availableMemory are written by UpdateTimeText and read by UpdateControls and Load.
        /// </summary>
        private long defaultTraceSize = 0;
        private double selectedSize = 0;
        private double availableMemory = 0;
        private long traceFileSize = 0;

        /// <summary>
        /// TraceFileSize is set before InitializeComponent because InitializeComponent passes the
        /// traceFileSize field to the RangeFilterUserControl constructor. It is set again
        /// afterwards because the setter only forwards to the control once methodFilterUserControl
        /// exists.
        /// </summary>
        public RangeFilterWindow(long traceFileSize) {
            TraceFileSize = traceFileSize;
            InitializeComponent();
            TraceFileSize = traceFileSize;
            RangeStartPercent = 0;
            RangeEndPercent = 100;
            rangeFilterUserControl.RangeChanged += new EventHandler(rangeFilterUserControl_RangeChanged);
            methodFilterUserControl.FilterChanged += new EventHandler(methodFilterUserControl_FilterChanged);
            rangeFilterUserControl.StartPercent = 0;
            rangeFilterUserControl.EndPercent = 100;
            defaultTraceSize = traceFileSize;
            Load += new EventHandler(RangeFilterWindow_Load);
        }

        public bool ShowAllAphDigits {
            get {
                return showAllAphDigits;
            }
            // Setting Checked raises CheckedChanged when the value changes, which reruns
            // UpdateControls. When true, the four runtime labels are hidden.
            set {
                showAllAphDigits = value;
                checkBoxShowAllAphDigits.Checked = value;
                groupBoxFullTraceV4.Visible = !value;
                labelTraceRangeWorkTime.Visible = !value;
                groupBoxRangeSelectionV4.Visible = !value;
                labelTotalTraceWorkTime.Visible = !value;
                methodFilterUserControl.ShowAllAphDigits = value;
            }
        }

        public double RangeStartPercent {
            get { return rangeFilterUserControl.StartPercent; }
            set { rangeFilterUserControl.StartPercent = value; }
        }

        public long RangeStart {
            get { return rangeFilterUserControl.RangeStart; }
            set { rangeFilterUserControl.RangeStart = value; }
        }

        public double RangeEndPercent {
            get { return rangeFilterUserControl.EndPercent; }
            set { rangeFilterUserControl.EndPercent = value; }
        }

        public long RangeEnd {
            get { return rangeFilterUserControl.RangeEnd; }
            set { rangeFilterUserControl.RangeEnd = value; }
        }

        public long TraceFileSize {
            get {
                return traceFileSize;
            }
            // The forward is guarded by methodFilterUserControl, which is null before
            // InitializeComponent runs.
            set {
                traceFileSize = value;
                if (methodFilterUserControl != null)
                    rangeFilterUserControl.TraceFileSize = value;
            }
        }

        public bool IsFilterValid {
            get { return true; }
        }

        public bool IsRangeValid {
            // This getter can change state: when the span is too wide, it moves RangeEndPercent to
            // RangeStartPercent plus the max percentage. Example: max 50 and TraceFileSize 1000
            // give a threshold of 125. A span of 100 returns true. A span of 200 sets end to
            // start+50 and returns false. A max of 100 returns true after clamping.
            get {
                if (this.ShowAllAphDigits)
                    return true;

                double maxPercentage = GetMaxPercentage();
                if ((RangeEnd - RangeStart) < maxPercentage * TraceFileSize / (4 * 100d)) // allow a resolution of 400% more than the size of the control
                    return true;

                RangeEndPercent = RangeStartPercent + maxPercentage;
                if (maxPercentage < 100)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Both controls get IsWrapAround here. rangeFactor is the percent span clamped to [0,1].
        /// Example: start 20 and end 70 give 0.5, and a traceSize of 2147483648 then gives
        /// selectedSize 1.0. The returned traceSize feeds the label comparison in UpdateControls.
        /// </summary>
        private long UpdateTimeText() {
            rangeFilterUserControl.IsWrapAround = IsWrapAround;
            methodFilterUserControl.IsWrapAround = IsWrapAround;
            double rangeFactor = 1.0;
            long traceSize = this.defaultTraceSize;

            double endFactor = rangeFilterUserControl.EndPercent / 100d;
            double startFactor = rangeFilterUserControl.StartPercent / 100d;
            rangeFactor = System.Math.Max(0, System.Math.Min(endFactor - startFactor, 1));
            traceSize = methodFilterUserControl.FilteredTraceSize;

            if (traceSize == 0)
                traceSize = this.defaultTraceSize;

            this.selectedSize = traceSize / 1073741824d * rangeFactor;
            // Available memory is divided by the same 2^30 as the selected size, so the two
            // compare in the same units.
            this.availableMemory = MemoryInfo.GetAvailableMemory() / 1073741824d;

            labelTotalTraceWorkTime.Text = this.availableMemory.ToString("0.##") + "ms";
            labelTraceRangeWorkTime.Text = this.selectedSize.ToString("0.##") + "ms";

            return traceSize;
        }

        /// <summary>
        /// Returns 70% of available memory as a percentage of the filtered size, capped at 100.
        /// Example: 4e9 available gives 2.8e9 usable, and a 5.6e9 trace gives 50. When the filtered
        /// size is 0 and not wrapping, the double division gives positive infinity if memory is
        /// positive, so the result is 100.
        /// </summary>
        private double GetMaxPercentage() {
            // ensure min width only to the maximum width possible
            double usableMemory = MemoryInfo.GetAvailableMemory() * 0.7;
            double traceSize = methodFilterUserControl.FilteredTraceSize;

            // If the trace is wrapping around, we don't know how long the trace is
            // So we just have to guess an arbitrary number.
            if (IsWrapAround)
                traceSize = 10 * this.defaultTraceSize;

            return System.Math.Min(100d, 100d * usableMemory / traceSize);
        }

        private void rangeFilterUserControl_RangeChanged(object sender, EventArgs e) {
            UpdateControls();
        }

        private void methodFilterUserControl_FilterChanged(object sender, EventArgs e) {
            UpdateControls();
        }

        /// <summary>
        /// UpdateTimeText must run first, because the comparison below reads the fields it
        /// refreshes.
        /// </summary>
        private void UpdateControls() {
            bool okEnabled = true;
            long traceSize = this.UpdateTimeText();

            if (this.selectedSize <= this.availableMemory)
                okEnabled = true;
            else
                okEnabled = false;

            // When unchecked, the checkbox's enabled state follows btnOk.Enabled before this
            // update assigns it, so it reflects the previous pass.
            if (checkBoxShowAllAphDigits.Checked) {
                checkBoxShowAllAphDigits.Enabled = true;
            } else
                checkBoxShowAllAphDigits.Enabled = !btnOk.Enabled;

            // Full resolution overrides the memory check and always enables OK.
            if (checkBoxShowAllAphDigits.Checked)
            {
                okEnabled = true;
            }

            btnOk.Enabled = okEnabled;

            // labels for the filter!
            string methodsLabel = treeViewRangeFilterWindow.Items[1] as string;
            // Replace leaves the text unchanged when ") [filter active]" is absent. The marker is
            // added when the filtered size differs from the size recorded at Load, and removed
            // when they match.
            if (methodsLabel != null) {
                if (traceSize == this.initialTraceSize) {
                    methodsLabel = methodsLabel.Replace("[2026] Changed) [filter active]", ") [filter active]");
                } else {
                    if (!methodsLabel.Contains("[2026] Changed")) {
                        methodsLabel = methodsLabel.Replace(") [filter active]", "[2026] Changed) [filter active]");
                    }
                }

                treeViewRangeFilterWindow.Items[1] = methodsLabel;
            }

            string rangeLabel = treeViewRangeFilterWindow.Items[0] as string;
            if (rangeLabel != null) {
                // Only the exact full range 0–100 removes the marker.
                if (this.RangeStartPercent == 0d && this.RangeEndPercent == 100d) {
                    if (rangeLabel.Contains("[2026] Changed"))
                        rangeLabel = rangeLabel.Replace("[2026] Changed", "");
                } else {
                    if (!rangeLabel.Contains("[2026] Changed"))
                        rangeLabel = rangeLabel.Replace(") [filter active]", "[2026] Changed) [filter active]");
                }

                treeViewRangeFilterWindow.Items[0] = rangeLabel;
            }
        }

        /// <summary>
        /// Setting SelectedIndex fires SelectedIndexChanged, which brings the range control to the
        /// front. initialTraceSize is recorded after the first UpdateControls, so that first pass
        /// compares against 0. OK is then recomputed without the checkbox override.
        /// </summary>
        private void RangeFilterWindow_Load(object sender, EventArgs e) {
            treeViewRangeFilterWindow.SelectedIndex = 0;   // select rangeFilterUserControl

            if (!this.ShowAllAphDigits)
            {
                this.UpdateControls();

                this.initialTraceSize = methodFilterUserControl.FilteredTraceSize;

                if (this.selectedSize <= this.availableMemory) {
                    btnOk.Enabled = true;
                } else {
                    btnOk.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Both filter controls are docked Fill in Panel2, so the one brought to front is the one
        /// shown. An item matching neither string leaves the current control in front.
        /// </summary>
        private void treeViewRangeFilterWindow_SelectedIndexChanged(object sender, EventArgs e) {
            string selected = treeViewRangeFilterWindow.SelectedItem as string;
            if (selected != null) {
                if (selected.Contains(StringTable.ReadString(117878))) {
                    rangeFilterUserControl.BringToFront();
                } else if (selected.Contains(StringTable.ReadString(18275))) {
                    methodFilterUserControl.BringToFront();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Unchecking reruns UpdateControls, which checks memory; checking reruns UpdateControls,
        /// which then always enables OK.
        /// </summary>
        private void checkBoxShowAllAphDigits_CheckedChanged(object sender, EventArgs e) {
            // Both branches do the same thing.
            if (!checkBoxShowAllAphDigits.Checked) {
                this.UpdateControls();
            } else {
                this.UpdateControls();
            }
        }

        /// <summary>
        /// Any exception from the dialog or from LoadFilter shows the error message. UpdateControls
        /// refreshes labels and OK after a successful load.
        /// </summary>
        private void toolStripButtonLoad_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = StringTable.ReadString(117889);
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                LoadFilter(dialog.FileName);
                UpdateControls();
            } catch (Exception) {
                MessageService.ShowError(StringTable.ReadString(118014), StringTable.ReadString(100490));
            }
        }

        /// <summary>
        /// A root element that is not a PreProcessingFilter makes the as-cast null, so the property
        /// access below throws to the caller's catch. The saved positions are percentages and go
        /// into StartPercent and EndPercent.
        /// </summary>
        private void LoadFilter(string fileName) {
            PreProcessingFilter filter = new PreProcessingFilter();
            XmlSerializer serializer = new XmlSerializer(filter.GetType());
            System.IO.StreamReader reader = new System.IO.StreamReader(fileName);

            filter = serializer.Deserialize(reader.BaseStream) as PreProcessingFilter;
            reader.Close();

            rangeFilterUserControl.StartPercent = filter.RangeFilter.StartPosition;
            rangeFilterUserControl.EndPercent = filter.RangeFilter.EndPosition;

            methodFilterUserControl.MethodFilter = filter.MethodFilter;
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e) {
            try {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = StringTable.ReadString(117889);
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                SaveFilter(dialog.FileName);
            } catch (Exception) {
                MessageService.ShowError(StringTable.ReadString(118103), StringTable.ReadString(100490));
            }
        }

        /// <summary>
        /// Starts from the converter's default filter and replaces only the range and method parts.
        /// StreamWriter creates the file, or overwrites it if it exists.
        /// </summary>
        private void SaveFilter(string fileName) {
            PreProcessingFilter filter = Pelreza.SpeedTrace.Migration.PreprocessingFilterConverter.CreateDefault();
            filter.RangeFilter = new PreProcessingFilterRangeFilter();
            filter.RangeFilter.StartPosition = rangeFilterUserControl.StartPercent;
            filter.RangeFilter.EndPosition =
                rangeFilterUserControl.EndPercent;
            filter.MethodFilter =
                methodFilterUserControl.MethodFilter;

            XmlSerializer serializer = new XmlSerializer(filter.GetType());
            System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName);
            serializer.Serialize(writer.BaseStream, filter);
            writer.Close();
        }

        /// <summary>
        /// Opens the editor through the MainForm.Instance singleton and does not wait for or read
        /// its result.
        /// </summary>
        private void btnEditStructuredFilter_Click(object sender, EventArgs e) {
            MainForm.Instance.ShowFilterEditor();
        }

        /// <summary>
        /// Read on every UpdateTimeText call. When true, GetMaxPercentage assumes ten times
        /// defaultTraceSize.
        /// </summary>
        public bool IsWrapAround { get; set; }
    }
}
