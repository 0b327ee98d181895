/*
 * Implements a dialog that estimates how much memory loading a trace will take and compares that
 * estimate with the free physical memory. The range control supplies start and end percentages,
 * and the function browser control supplies a memory estimate. A change in either control reruns
 * CheckRequiredMemory, which updates the GB labels, the Continue button, the Disable box and the
 * markers on the two view items. The Load handler runs the first check and records the baseline
 * estimate. The toolbar saves the range and method filter as a PreProcessingFilter XML file and
 * loads them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1;
using Pelreza.SpeedTrace.Migration;

namespace Pelreza.SpeedTrace.TraceAnalyzer.Common
{
    /// <summary>
    /// Warning dialog shown before a large trace is opened. It compares the memory the selected
    /// range and functions need with the free physical memory, and enables Continue only when that
    /// need fits or the check is turned off.
    /// </summary>
    public class MemoryWarning : Form
    {
        /// <summary>
        /// Trace length given to the constructor. It is used when the function browser gives no
        /// estimate, and it is the base for the wrap-around estimate.
        /// </summary>
        private long TotalTraceFileLength = 0;
        /// <summary>
        /// Estimated need in GB, scaled by the selected range. CalculateRequiredMemory writes it,
        /// and CheckRequiredMemory and the Load handler compare it with RealMetricFreeMemoryInGB.
        /// </summary>
        private double TargetMetricFreeMemoryInGB;
        /// <summary>
        /// Free physical memory in GB, read again on every CalculateRequiredMemory call.
        /// </summary>
        private double RealMetricFreeMemoryInGB;
        /// <summary>
        /// The function browser's estimate captured at load. CheckRequiredMemory compares later
        /// estimates with it to set the marker on view item 1.
        /// </summary>
        private long FormerCalculatedMemory = 0;
        private bool _DisableMemoryCheck = false;
        private long _TraceFileSize = 0;
        private bool IsWrapAroundFloatingTrace = false;
        private System.ComponentModel.IContainer components;
        private Button buttonContinue;
        private Button buttonCancel;
        private CheckBox checkBoxDisable;
        private Label targetSizeLabel;
        private Label actualSizeLabel;
        private Label labelActualValue;
        private Label labelTargetValue;
        private ListBox comboView;
        private Panel panelMemory;
        private SplitContainer splitContainer;
        private TAControlLibrary.MemoryFunctionBrowserControl memoryFunctionBrowserControl;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonLoad;
        private ToolStripButton toolStripButtonSave;
        private TAControlLibrary.MemoryFilter.MemoryRangeFilterControl memoryRangeFilterControl;
        private Button buttonHomePage;
        private ToolStripContainer toolStripContainer;
        private FunctionBrowser functionBrowser = new FunctionBrowser(null);

        public MemoryWarning(long length)
        {
            // This runs before InitializeComponent, so the controls are still null and only the
            // field is stored. InitializeComponent passes that field to the
            // MemoryRangeFilterControl constructor. The second assignment below then pushes the
            // size to the created control, replacing the designer value.
            TraceFileSize = length;
            InitializeComponent();
            TraceFileSize = length;
            // The designer leaves the start at 100 %, so the range is reset here to the full 0–100
            // %.
            PositionStartPercentage = 0;
            PositionEndPercentage = 100;

            // A change to either the range or the function selection reruns the memory check.
            memoryRangeFilterControl.ValueChanged += new EventHandler(this.CheckNewValuesMemory);
            memoryFunctionBrowserControl.CheckChanged += new EventHandler(this.CheckNewValuesMemory);
            memoryRangeFilterControl.PositionStartPercentage = 0;
            memoryRangeFilterControl.PositionEndPercentage = 100;
            // Holds the same value as TraceFileSize, but it is kept in a separate field that only
            // the memory estimates read.
            this.TotalTraceFileLength = length;           

            Load += new EventHandler(this.TraceAnalyzerMemoryWarning_Load);
        }

        /// <summary>
        /// When true, the Load handler skips the check entirely and HasEnoughMemoryForTrace returns
        /// true at once. The labels are hidden, and the flag is passed on to the function browser
        /// control.
        /// </summary>
        public bool DisableMemoryCheck
        {
            get { return _DisableMemoryCheck; }
            set
            {
                _DisableMemoryCheck = value;
                // Setting Checked raises checkBoxDisable_CheckedChanged when the value changes.
                checkBoxDisable.Checked = value;
                labelActualValue.Visible = !value;
                labelTargetValue.Visible = !value;
                targetSizeLabel.Visible = !value;
                actualSizeLabel.Visible = !value;
                memoryFunctionBrowserControl.DisableMemoryCheck = value;
            }
        }

        /// <summary>
        /// The position properties pass straight through to the range control, which owns the
        /// values. The percentage forms run from 0 to 100, and the others are absolute positions.
        /// </summary>
        public double PositionStartPercentage
        {
            get { return memoryRangeFilterControl.PositionStartPercentage; }
            set { memoryRangeFilterControl.PositionStartPercentage = value; }
        }

        public long PositionStart
        {
            get { return memoryRangeFilterControl.PositionStart; }
            set { memoryRangeFilterControl.PositionStart = value; }
        }

        public double PositionEndPercentage
        {
            get { return memoryRangeFilterControl.PositionEndPercentage; }
            set { memoryRangeFilterControl.PositionEndPercentage = value;; }
        }

        public long PositionEnd
        {
            get { return memoryRangeFilterControl.PositionEnd; }
            set { memoryRangeFilterControl.PositionEnd = value; }
        }

        /// <summary>
        /// The value is kept in the backing field even before the controls exist. Once they exist,
        /// it is also forwarded to the range control.
        /// </summary>
        public long TraceFileSize
        {
            get { return this._TraceFileSize; }
            set
            {
                this._TraceFileSize = value;
                if (memoryFunctionBrowserControl == null)
                    return;
                this.memoryRangeFilterControl.TraceFileSize = value;
            }
        }

        /// <summary>
        /// Always true; nothing in this class changes it.
        /// </summary>
        public bool UseMethodFilter
        {
            get { return true; }
        }

        /// <summary>
        /// Shared handler for the range control's ValueChanged event and the function browser's
        /// CheckChanged event.
        /// </summary>
        private void CheckNewValuesMemory(object sender, EventArgs e)
        {
            CheckRequiredMemory();
        }       

        public bool HasEnoughMemoryForTrace
        {
            get
            {
                // A disabled check returns before any range is changed, so the side effect below
                // never happens.
                if (DisableMemoryCheck)
                    return true;
                long freeMemoryAfterAlocation = MemoryInfo.GetAvailablePhysicalMemory();
                double freeMemoryinPercentage = GetPercentageOfAvailableMemory();
                // The range fits if it is under a quarter of the affordable share of the file.
                // Example: available 4 GB, so 70 % is 2.8 GB; needed 14 GB gives 20 %. For a 1000
                // MB trace, the limit is 20 * 1000 / 4 / 100 = 50 MB.
                if (PositionEnd - PositionStart < ((freeMemoryinPercentage * TraceFileSize) / 4) / 100)
                {
                    return true;
                }
                // Reading this property narrows the range as a side effect. The end is moved to
                // start plus the affordable percentage.
                PositionEndPercentage = PositionStartPercentage + freeMemoryinPercentage;
                // Example: with 20 % affordable and a start of 10 %, the end has just been moved
                // to 30 % and this returns false. Only an affordable share of 100 % returns true
                // here.
                if (freeMemoryinPercentage < 100)
                {
                    return false;
                }
                return true;
            }
        }        

        private long CalculateRequiredMemory()
        {
            // The wrap-around flag is pushed to both controls before RequiredMemory is read, so
            // their estimates use the current mode.
            memoryRangeFilterControl.IsWrapAround = IsWrapAround;
            memoryFunctionBrowserControl.IsWrapAround = IsWrapAround;
            double factor = 1.0;
            long memory = TotalTraceFileLength;

            double end = memoryRangeFilterControl.PositionEndPercentage / 100;
            double start = memoryRangeFilterControl.PositionStartPercentage / 100;
            // The selected fraction is clamped to 0..1, so a start past the end gives 0 rather
            // than a negative need.
            factor = Math.Max(0, Math.Min((end - start), 1.0));
            // The range percentages only scale the target below; this estimate is taken from the
            // function browser as is.
            memory = memoryFunctionBrowserControl.RequiredMemory;
            // When no estimate is available, the whole trace length stands in.
            if (memory == 0)
                memory = TotalTraceFileLength;
            // Example: 8 GiB needed with the range 25 %–75 % gives a factor of 0.5 and a target of
            // 4.0 GB.
            TargetMetricFreeMemoryInGB = ((((double)memory) / (1024 * 1024 * 1024)) * factor);
            RealMetricFreeMemoryInGB = MemoryInfo.GetAvailablePhysicalMemory() / (1024 * 1024 * 1024.0);
            // Both labels use the same pooled format string and unit suffix.
            labelActualValue.Text = RealMetricFreeMemoryInGB.ToString(Localization.StringPool.GetString(7858)) + Localization.StringPool.GetString(117802);
            labelTargetValue.Text = TargetMetricFreeMemoryInGB.ToString(Localization.StringPool.GetString(7858)) + Localization.StringPool.GetString(117802);
            // This returns the unscaled estimate, which the caller compares with
            // FormerCalculatedMemory.
            return memory;
        }

        private void buttonOptions_Click(object sender, EventArgs e)
        {
            this.functionBrowser.Show();
        }

        /// <summary>
        /// Returns the percentage of the needed memory that 70 % of the free physical memory can
        /// cover, capped at 100.
        /// </summary>
        private double GetPercentageOfAvailableMemory()
        {

            double PossibleAvailablePhysicalMemory = MemoryInfo.GetAvailablePhysicalMemory() * 0.7;
            double neededMemory = memoryFunctionBrowserControl.RequiredMemory;
            // A wrap-around trace is sized at ten times the file length instead of the function
            // browser's estimate.
            if (IsWrapAround)
                neededMemory = TotalTraceFileLength * 10;

            // Capped at 100 %. If the needed memory is 0 and the available memory is not, the
            // division gives positive infinity, so the result is 100.
            return Math.Min(100.0, 100.0 * PossibleAvailablePhysicalMemory / neededMemory);
        }

        /// <summary>
        /// Recomputes the need and refreshes the labels, the Continue button, the Disable box and
        /// the view-item markers. Ticking the Disable box always enables Continue.
        /// </summary>
        private void CheckRequiredMemory()
        {
           
            bool isEnoughmemory = true;
            long count = CalculateRequiredMemory();
            // Equality counts as enough, so a need exactly equal to the free memory still enables
            // Continue.
            if (TargetMetricFreeMemoryInGB <= RealMetricFreeMemoryInGB)
            {
                isEnoughmemory = true;
            }
            else
            {
                isEnoughmemory = false;
            }

            if (checkBoxDisable.Checked)
            {
                checkBoxDisable.Enabled = true;
            }
            else
            {
                // This reads Continue as the previous check left it, before it is updated below.
                // So the box can be ticked only after a shortfall has been shown.
                checkBoxDisable.Enabled = !buttonContinue.Enabled;
            }

            // A ticked box overrides the comparison, so Continue is enabled even when the need
            // exceeds free memory.
            if (checkBoxDisable.Checked)
            {
                isEnoughmemory = true;
            }
            buttonContinue.Enabled = isEnoughmemory;

            // This relies on the two items added in InitializeComponent. Item 1's marker tracks
            // whether the estimate differs from the one captured at load.
            string itemStr = comboView.Items[1] as string;
            if (itemStr != null)
            {
                if (count == FormerCalculatedMemory)
                {
                    // An estimate back at the baseline restores the original marker.
                    itemStr = itemStr.Replace(Localization.StringPool.GetString(117809), Localization.StringPool.GetString(10477));
                }
                else if (!itemStr.Contains(Localization.StringPool.GetString(117840)))
                {
                    itemStr = itemStr.Replace(Localization.StringPool.GetString(10477), Localization.StringPool.GetString(117809));
                }
                comboView.Items[1] = itemStr;
            }
            string WarningStr = comboView.Items[0] as string;
            if (WarningStr != null)
            {
                // Item 0's marker tracks whether the range differs from the full 0–100 %.
                if (((PositionStartPercentage == 0) && (PositionEndPercentage == 100)))
                {
                    if (WarningStr.Contains(Localization.StringPool.GetString(117840)))
                    {
                        WarningStr = WarningStr.Replace(Localization.StringPool.GetString(117840), "");
                    }
                }
                else
                {
                    if (!WarningStr.Contains(Localization.StringPool.GetString(117840)))
                    {
                        WarningStr = WarningStr.Replace(Localization.StringPool.GetString(10477), Localization.StringPool.GetString(117809));
                    }
                }
                comboView.Items[0] = WarningStr;
            }
        }

        private void TraceAnalyzerMemoryWarning_Load(object sender, EventArgs e)
        {
            // Setting the index raises SelectedIndexChanged, so a filter control is brought to the
            // front before the form is first shown.
            comboView.SelectedIndex = 0;
            // With the check disabled, no labels are computed and Continue keeps its designer
            // state.
            if (!DisableMemoryCheck)
            {
                CheckRequiredMemory();
                // This captures the baseline after the first check, so later checks can tell
                // whether the function selection changed the estimate.
                this.FormerCalculatedMemory = memoryFunctionBrowserControl.RequiredMemory;
                // This sets Continue from the comparison alone and overwrites the value
                // CheckRequiredMemory set, including the Disable box override.
                if (TargetMetricFreeMemoryInGB <= RealMetricFreeMemoryInGB)
                {
                    buttonContinue.Enabled = true;
                }
                else
                {
                    buttonContinue.Enabled = false;
                }
            }
        }

        private void comboView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both filter controls fill the same panel. Bringing one to the front selects which
            // one is visible, matched by a substring of the item text.
            string viewStr = comboView.SelectedItem as string;
            if (viewStr != null)
            {
                if (viewStr.Contains(Localization.StringPool.GetString(117857)))
                {
                    memoryRangeFilterControl.BringToFront();
                    return;
                }
                if (viewStr.Contains(Localization.StringPool.GetString(18273)))
                {
                    memoryFunctionBrowserControl.BringToFront();
                    return;
                }
            }
        }

        /// <summary>
        /// When the form is shown with ShowDialog, the button's DialogResult of Cancel closes it,
        /// so this handler adds nothing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ticking the box does not change DisableMemoryCheck; only Continue and the box follow it.
        /// Trace of unticking: Continue is set false first. CheckRequiredMemory then reads Continue
        /// as false, so the box stays enabled (!false), and Continue is set again from the
        /// comparison.
        /// </summary>
        private void checkBoxDisable_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxDisable.Checked)
            {
                buttonContinue.Enabled = false;
                CheckRequiredMemory();
            }
            else
                CheckRequiredMemory();
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog d = new OpenFileDialog();
                d.Filter = Localization.StringPool.GetString(117868);
                d.CheckPathExists = true;
                // Cancelling the dialog leaves the current filter unchanged.
                if (d.ShowDialog() != DialogResult.OK)
                    return;
                // If the file is not a PreProcessingFilter, the cast gives null and the field
                // access throws. The catch below reports that as a load error.
                Deserialize(d.FileName);
                // Rerun after loading, so the labels and Continue reflect the restored range and
                // functions.
                CheckRequiredMemory();
            }
            catch (Exception)
            {
                DialogResult rslt = Pelreza.Common.SimpleApiOriginal.ErrorMessageBox(Localization.StringPool.GetString(117993), Localization.StringPool.GetString(49923));
                return;
            }
        }

        private void Deserialize(string path)
        {
            PreProcessingFilter f = new PreProcessingFilter();
            // The serializer is built from the runtime type of the default instance, which fixes
            // the XML schema it accepts.
            XmlSerializer ser = new XmlSerializer(f.GetType());
            StreamReader r = new StreamReader(path);
            f = ser.Deserialize(r.BaseStream) as Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter;
            r.Close();
            // The saved range is stored as percentages, so it carries over to traces of other
            // sizes.
            memoryRangeFilterControl.PositionStartPercentage = f.RangeFilter.StartPosition;
            memoryRangeFilterControl.PositionEndPercentage = f.RangeFilter.EndPosition;
            // The method filter list replaces the control's current selection as a whole.
            memoryFunctionBrowserControl.FilterList = f.MethodFilter;  

        }
        
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {

                SaveFileDialog f = new SaveFileDialog();
                f.Filter = Localization.StringPool.GetString(117868);
                f.CheckPathExists = true;
                if (f.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Any exception from WriteXML, such as a write failure, is caught below and shown
                // as a save error.
                WriteXML(f.FileName);
            }
            catch (Exception)
            {
                Pelreza.Common.SimpleApiOriginal.ErrorMessageBox(Localization.StringPool.GetString(118082), Localization.StringPool.GetString(49923));
            }
        }

        private void WriteXML(string path)
        {
            // This starts from the defaults, so the fields not set here keep their default values.
            // Exceptions reach buttonSave_Click, which shows the error.
            PreProcessingFilter settingObject = PreprocessingFilterConverter.CreateDefault();
            // Replaces the default range filter with a new one that holds only the current
            // percentages.
            settingObject.RangeFilter = new PreProcessingFilterRangeFilter();
            settingObject.RangeFilter.StartPosition = memoryRangeFilterControl.PositionStartPercentage;
            settingObject.RangeFilter.EndPosition = memoryRangeFilterControl.PositionEndPercentage;
            settingObject.MethodFilter = memoryFunctionBrowserControl.FilterList;
            XmlSerializer serializer = new XmlSerializer(settingObject.GetType());
            // The StreamWriter constructor creates the file or overwrites an existing one.
            StreamWriter w = new StreamWriter(path);
            // The serializer writes to the underlying stream directly; Close then releases the
            // file.
            serializer.Serialize(w.BaseStream, settingObject);
            w.Close();
        }

        private void buttonHomePage_Click(object sender, EventArgs e)
        {
            FormMain.Instance.OpenHelp();
        }        

        /// <summary>
        /// Must be set before the form loads for the first check to use it. Setting it does not
        /// rerun the check; the next CalculateRequiredMemory or GetPercentageOfAvailableMemory call
        /// reads it.
        /// </summary>
        public bool IsWrapAround
        {
            get { return IsWrapAroundFloatingTrace; }
            set { IsWrapAroundFloatingTrace = value; }
        }

        /// <summary>
        /// Designer layout: both filter controls fill Panel2, and the view list fills Panel1 with
        /// its two items. The range control is built from _TraceFileSize, so the constructor must
        /// set that field first. Its designer percentages (start 100, end 100) and size (500000000)
        /// are replaced after this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MemoryWarning));
            this.buttonContinue = new Button();
            this.buttonCancel = new Button();
            this.checkBoxDisable = new CheckBox();
            this.targetSizeLabel = new Label();
            this.actualSizeLabel = new Label();
            this.labelActualValue = new Label();
            this.labelTargetValue = new Label();
            this.comboView = new ListBox();
            this.panelMemory = new Panel();
            this.splitContainer = new SplitContainer();
            this.memoryFunctionBrowserControl = new TAControlLibrary.MemoryFunctionBrowserControl();
            this.toolStrip = new ToolStrip();
            this.toolStripButtonLoad = new ToolStripButton();
            this.toolStripButtonSave = new ToolStripButton();
            this.buttonHomePage = new Button();
            this.toolStripContainer = new ToolStripContainer();
            this.memoryRangeFilterControl = new TAControlLibrary.MemoryFilter.MemoryRangeFilterControl(this._TraceFileSize);
            this.panelMemory.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonContinue
            // 
            this.buttonContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonContinue.DialogResult = DialogResult.OK;
            this.buttonContinue.Location = new Point(250, 371);
            this.buttonContinue.Name = Localization.StringPool.GetString(118171);
            this.buttonContinue.Size = new Size(72, 23);
            this.buttonContinue.TabIndex = 6;
            this.buttonContinue.Text = Localization.StringPool.GetString(118202);
            this.buttonContinue.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(328, 371);
            this.buttonCancel.Name = Localization.StringPool.GetString(8424);
            this.buttonCancel.Size = new Size(72, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = Localization.StringPool.GetString(118209);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxDisable
            // 
            this.checkBoxDisable.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxDisable.AutoSize = true;
            this.checkBoxDisable.Location = new Point(12, 373);
            this.checkBoxDisable.Name = Localization.StringPool.GetString(118224);
            this.checkBoxDisable.Size = new Size(135, 17);
            this.checkBoxDisable.TabIndex = 19;
            this.checkBoxDisable.Text = Localization.StringPool.GetString(118277);
            this.checkBoxDisable.UseVisualStyleBackColor = true;
            this.checkBoxDisable.CheckedChanged += new EventHandler(this.checkBoxDisable_CheckedChanged);
            // 
            // targetSizeLabel
            // 
            this.targetSizeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.targetSizeLabel.AutoSize = true;
            this.targetSizeLabel.Location = new Point(319, 9);
            this.targetSizeLabel.Name = Localization.StringPool.GetString(14943);
            this.targetSizeLabel.Size = new Size(92, 13);
            this.targetSizeLabel.TabIndex = 20;
            this.targetSizeLabel.Text = Localization.StringPool.GetString(118318);
            // 
            // actualSizeLabel
            // 
            this.actualSizeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.actualSizeLabel.AutoSize = true;
            this.actualSizeLabel.Location = new Point(144, 9);
            this.actualSizeLabel.Name = Localization.StringPool.GetString(16369);
            this.actualSizeLabel.Size = new Size(92, 13);
            this.actualSizeLabel.TabIndex = 21;
            this.actualSizeLabel.Text = Localization.StringPool.GetString(118351);
            // 
            // labelActualValue
            // 
            this.labelActualValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelActualValue.AutoSize = true;
            this.labelActualValue.Location = new Point(245, 9);
            this.labelActualValue.Name = Localization.StringPool.GetString(118386);
            this.labelActualValue.Size = new Size(56, 13);
            this.labelActualValue.TabIndex = 22;
            this.labelActualValue.Text = Localization.StringPool.GetString(118417);
            // 
            // labelTargetValue
            // 
            this.labelTargetValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelTargetValue.AutoSize = true;
            this.labelTargetValue.Location = new Point(417, 9);
            this.labelTargetValue.Name = Localization.StringPool.GetString(118434);
            this.labelTargetValue.Size = new Size(56, 13);
            this.labelTargetValue.TabIndex = 23;
            this.labelTargetValue.Text = Localization.StringPool.GetString(118417);
            // 
            // comboView
            // 
            this.comboView.Dock = DockStyle.Fill;
            this.comboView.FormattingEnabled = true;
            this.comboView.Items.AddRange(new object[] {
                Localization.StringPool.GetString(118469),
                Localization.StringPool.GetString(118494)});
            this.comboView.Location = new Point(0, 0);
            this.comboView.Name = Localization.StringPool.GetString(118521);
            this.comboView.Size = new Size(81, 277);
            this.comboView.TabIndex = 24;
            this.comboView.SelectedIndexChanged += new EventHandler(this.comboView_SelectedIndexChanged);
            // 
            // panelMemory
            // 
            this.panelMemory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMemory.BorderStyle = BorderStyle.FixedSingle;
            this.panelMemory.Controls.Add(this.actualSizeLabel);
            this.panelMemory.Controls.Add(this.labelTargetValue);
            this.panelMemory.Controls.Add(this.targetSizeLabel);
            this.panelMemory.Controls.Add(this.labelActualValue);
            this.panelMemory.Location = new Point(0, 313);
            this.panelMemory.Name = Localization.StringPool.GetString(35034);
            this.panelMemory.Size = new Size(484, 32);
            this.panelMemory.TabIndex = 25;
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = Localization.StringPool.GetString(86788);
            this.splitContainer.Panel1.Controls.Add(this.comboView);
            this.splitContainer.Panel2.Controls.Add(this.memoryRangeFilterControl);
            this.splitContainer.Panel2.Controls.Add(this.memoryFunctionBrowserControl);
            this.splitContainer.Size = new Size(484, 282);
            this.splitContainer.SplitterDistance = 85;
            this.splitContainer.TabIndex = 26;
            // 
            // memoryRangeFilterControl
            // 
            this.memoryRangeFilterControl.Dock = DockStyle.Fill;
            this.memoryRangeFilterControl.Location = new Point(0, 0);
            this.memoryRangeFilterControl.Name = Localization.StringPool.GetString(118568);
            this.memoryRangeFilterControl.PositionEnd = 0;
            this.memoryRangeFilterControl.PositionEndPercentage = 100;
            this.memoryRangeFilterControl.PositionStart = 0;
            this.memoryRangeFilterControl.PositionStartPercentage = 100;
            this.memoryRangeFilterControl.Size = new Size(391, 278);
            this.memoryRangeFilterControl.TabIndex = 1;
            this.memoryRangeFilterControl.TraceFileSize = 500000000;
            // 
            // memoryFunctionBrowserControl
            // 
            this.memoryFunctionBrowserControl.Dock = DockStyle.Fill;
            this.memoryFunctionBrowserControl.FilterList = new PreProcessingFilterFilterEntry[0];
            this.memoryFunctionBrowserControl.Location = new Point(0, 0);
            this.memoryFunctionBrowserControl.Name = Localization.StringPool.GetString(118619);
            this.memoryFunctionBrowserControl.Size = new Size(391, 278);
            this.memoryFunctionBrowserControl.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = DockStyle.None;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonLoad,
                this.toolStripButtonSave});
            this.toolStrip.Location = new Point(3, 0);
            this.toolStrip.Name = Localization.StringPool.GetString(3379);
            this.toolStrip.Size = new Size(58, 25);
            this.toolStrip.TabIndex = 27;
            this.toolStrip.Text = Localization.StringPool.GetString(3379);
            // 
            // toolStripButtonLoad
            // 
            this.toolStripButtonLoad.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoad.Image = (Image)resources.GetObject(Localization.StringPool.GetString(118678));
            this.toolStripButtonLoad.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonLoad.Name = Localization.StringPool.GetString(118741);
            this.toolStripButtonLoad.Size = new Size(23, 22);
            this.toolStripButtonLoad.Text = Localization.StringPool.GetString(118792);
            this.toolStripButtonLoad.Click += new EventHandler(this.buttonLoad_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = (Image)resources.GetObject(Localization.StringPool.GetString(118815));
            this.toolStripButtonSave.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSave.Name = Localization.StringPool.GetString(118878);
            this.toolStripButtonSave.Size = new Size(23, 22);
            this.toolStripButtonSave.Text = Localization.StringPool.GetString(118929);
            this.toolStripButtonSave.ToolTipText = Localization.StringPool.GetString(118929);
            this.toolStripButtonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonHomePage
            // 
            this.buttonHomePage.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonHomePage.Location = new Point(406, 371);
            this.buttonHomePage.Name = Localization.StringPool.GetString(8462);
            this.buttonHomePage.Size = new Size(72, 23);
            this.buttonHomePage.TabIndex = 28;
            this.buttonHomePage.Text = Localization.StringPool.GetString(61095);
            this.buttonHomePage.UseVisualStyleBackColor = true;
            this.buttonHomePage.Click += new EventHandler(this.buttonHomePage_Click);
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer.ContentPanel.Size = new Size(484, 282);
            this.toolStripContainer.Location = new Point(0, 0);
            this.toolStripContainer.Name = Localization.StringPool.GetString(3340);
            this.toolStripContainer.Size = new Size(484, 307);
            this.toolStripContainer.TabIndex = 29;
            this.toolStripContainer.Text = Localization.StringPool.GetString(3340);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // MemoryWarning
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 400);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.buttonHomePage);
            this.Controls.Add(this.panelMemory);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.checkBoxDisable);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.NotifyIconReady;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Localization.StringPool.GetString(118952);
            this.Text = Localization.StringPool.GetString(118979);
            this.Load += new EventHandler(this.TraceAnalyzerMemoryWarning_Load);
            this.panelMemory.ResumeLayout(false);
            this.panelMemory.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
