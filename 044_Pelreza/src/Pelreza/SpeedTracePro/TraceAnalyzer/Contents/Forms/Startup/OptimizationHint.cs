/*
 * Shows how much an optimized recording filter cuts the number of recorded calls and, if the user
 * accepts, sends that filter to a local remoting service. OnLoad needs OptimizationResult to be
 * set already, because it computes the reduction percentage from it. The Yes handler runs
 * ApplyFilter on a thread-pool worker and pumps UI messages until the worker finishes. ApplyFilter
 * converts the optimized entries into a serializable filter and writes it as XML to a temp file.
 * It then gets the remote room through GetISTPRoom, which calls StartService when the first Test
 * call fails, and passes it TraceProjectGuid and the file path.
 */
using System;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms.Startup
{
    public class OptimizationHint : DockContent
    {

        public OptimizationHint()
        {
        
            // Fonts are overridden only after InitializeComponent, because the labels and buttons
            // exist only once it has run; each new font keeps the designer's font family.
            InitializeComponent();
            TabText = "Optimization Hint";
            this.AutoResetBackColor = false;
            label1.Font = label2.Font =  new Font(label1.Font.FontFamily, 10F);
            buttonYes.Font = new System.Drawing.Font(buttonYes.Font.FontFamily, 8.25F);
            buttonNo.Font = new System.Drawing.Font(buttonYes.Font.FontFamily, 8.25F);
        }
        /// <summary>
        /// Remote proxy assigned by ApplyFilter; it stays null until the user first accepts.
        /// </summary>
        Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom room;
        private static readonly string serviceName = Localization.StringPool.GetString(37316);
        static string ServiceName
        {
            get { return serviceName; }
        }
        static string RemoteUrl
        {
            get
            {
                return string.Format("tcp://127.0.0.1:{0}/{1}", PortNumber, ServiceName);
            }
        }

        public Guid TraceProjectGuid { get; set; }


        public OptimizedFilterResult OptimizationResult { get; set; }

        static int PortNumber
        {
            get
            {
                // 8085 is returned when the registry value is missing, and also when reading or
                // converting it throws, because the empty catch swallows every failure.
                int port = 8085;
                try
                {
                    object regValue = SpeedTraceConfiguration.GetRegistryObject("PortNumber");
                    if (regValue != null)
                    {
                        port = Convert.ToInt32(regValue);
                    }
                }
                catch
                {
                }

                return port;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            // Example: 250 calls with the filter and 1000 without give 100 * (1 - 0.25) = 75,
            // shown as "75.00"; the cast to double keeps the integer division from truncating to
            // 0.
            double reduction = 100 * (1 - OptimizationResult.CallsWithFilter / (double)OptimizationResult.CallsWithoutFilter);
            label1.BackColor = this.BackColor;
            label2.BackColor = this.BackColor;
          
            // The localized text carries a "{Percentage}" placeholder, and the reduction formatted
            // to two decimals replaces it.
            label1.Text = label1.Text.Replace("{Percentage}", reduction.ToString("0.00"));
            base.OnLoad(e);
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            // A checked box means the hint should not be shown again, so the stored setting is its
            // negation.
            SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint = !checkBoxHint.Checked;

            Pelreza.Common.Utility.BeginWait(this);

            bool updateFinished = false;
            bool assignedResult = false;
            // Exceptions from ApplyFilter are written to Trace and leave assignedResult false, so
            // the user sees the error box. updateFinished is set after the try/catch, so the
            // polling loop below ends even on failure.
            bool applyResult = ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                try
                {
                    assignedResult = this.ApplyFilter();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
                updateFinished = true;
            });
            // Pumps messages every 10 ms so the window keeps responding while the worker runs;
            // the buttons are disabled meanwhile.
            buttonYes.Enabled = false;
            buttonNo.Enabled = false;
            while(updateFinished == false)
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
            }
            Pelreza.Common.Utility.EndWait(this);
            buttonYes.Enabled = true;
            buttonNo.Enabled = true;
            // On success the form closes; on failure it stays open with the buttons enabled again,
            // so the user can retry.
            if (assignedResult)
            {
                this.Close();
            }
            else
            {
                DialogResult r = MessageBox.Show(this, "The recording filter could not be optimized. Please check whether or not the tracee is still running.",
                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        private bool ApplyFilter()
        {
            // GetTempFileName creates an empty file and returns its path; the serialized filter
            // overwrites it below.
            string tempFile = System.IO.Path.GetTempFileName();
            ProfileFilterV1_3.ProfileFilter filter = ProfileFilterConverter.CreateDefaultProfileFilter();
            // The array is sized to OptimizedFilter.Count, and entry i is copied to slot i.
            filter.ProfileFilterEntry = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry[OptimizationResult.OptimizedFilter.Count];
            for (int i = 0; i < filter.ProfileFilterEntry.Length; i++)
            {
                Pelreza.SpeedTrace.TraceProcessing.ProfileFilterEntry e = OptimizationResult.OptimizedFilter[i];
                ProfileFilterV1_3.ProfileFilterProfileFilterEntry ne = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry();
                ne.FunctionPattern = e.FunctionPattern;

                // All trailing '*' are removed and ':' is appended. For example, "Foo*" becomes
                // "Foo" and then "Foo:", and "A::B*" becomes "A::B:". Null patterns pass through
                // unchanged.
                if (ne.FunctionPattern != null)
                {
                    if (!ne.FunctionPattern.Contains(":"))
                    {
                        if (ne.FunctionPattern.Contains("::"))
                        {
                            ne.FunctionPattern = e.FunctionPattern + ":*";
                        }
                    }
                    ne.FunctionPattern = ne.FunctionPattern.TrimEnd(new char[] { '*' });
                    ne.FunctionPattern += ":";
                }

                ne.Included = e.Included;
                ne.Excluded = e.Excluded;
                filter.ProfileFilterEntry[i] = ne;
            }

            // The using block closes the file before its path is handed to the service, so the XML
            // is fully written when the service reads it.
            XmlSerializer xsDeserializer = new XmlSerializer(filter.GetType());
            using (StreamWriter sw = new StreamWriter(tempFile))
            {
                xsDeserializer.Serialize(sw.BaseStream, filter);
            }
            bool fFirstServiceStart;
            room = GetISTPRoom(out fFirstServiceStart);
            // Without a room nothing is sent, and the Yes handler reports the error.
            if (room == null)
            {
                return false;
            }
            else
            {
                room.DetachClient(null);
                room.AttachClient(null);
                // The boolean returned by the remote call becomes ApplyFilter's result and decides
                // whether the form closes.
                return room.OptimizeTraceProjectsRecordingFilter(TraceProjectGuid, tempFile);
            }

        }
        private static Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom GetISTPRoom(out bool fFirstServiceStart)
        {
            fFirstServiceStart = false;
            // Activator.GetObject only builds a proxy for the URL without contacting the server,
            // so Test() is the first real call and shows whether the service is reachable.
            Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom istpRoom =
                (Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom)System.Activator.GetObject(
                typeof(Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom),
                RemoteUrl);
            try
            {
                istpRoom.Test();
                return istpRoom;
            }
            catch
            {
            }
            // The same proxy is returned after the start attempt, because it is bound only to the
            // URL and works once the service listens there.
            fFirstServiceStart = true;
            bool serviceStarted = StartService();
            return istpRoom;

        }

        private static bool StartService()
        {
            string targetDir = SpeedTraceConfiguration.AppDir;
            Process process = Process.Start(new ProcessStartInfo()
            {
                WorkingDirectory = targetDir,
                FileName = "STPRemotingService.exe",
                Arguments = "-StartAll"
            });
            // Polls every 100 ms for up to 10000 / 100 = 100 attempts, about ten seconds plus the
            // time each Test call takes.
            int waitTime = 10000;
            int sleepDelay = 100;
            int waitCount = waitTime / sleepDelay;
            for (int i = 0; i < waitCount; i++)
            {
                try
                {
                    ISTPRoom istpRoom =
                        (ISTPRoom)System.Activator.GetObject(
                        typeof(ISTPRoom),
                        RemoteUrl);
                    // Each attempt builds a new proxy; the first Test call that does not throw
                    // ends the wait with true.
                    bool result = istpRoom.Test();
                    return true;
                }
                catch (System.Exception)
                {
                    System.Threading.Thread.Sleep(sleepDelay);                    
                }
            }
            return false;
    
        }

		private void buttonNo_Click(object sender, EventArgs e)
		{
            // No stores the same don't-show-again preference as Yes, then closes without sending
            // anything.
            SpeedTraceConfiguration.DisplayRecordingFilterOptimizationHint = !checkBoxHint.Checked;
            Close();		
		}

        private void OptimizationHint_Load(object sender, EventArgs e)
        {

        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.CheckBox checkBoxHint;
        private System.Windows.Forms.PictureBox pictureBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: control names and texts come from the localized string pool, and
        /// label1's text holds the placeholder that OnLoad replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonYes = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonNo = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.checkBoxHint = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(81, 57);
            this.label1.Name = Localization.StringPool.GetString(189);
            this.label1.Size = new System.Drawing.Size(501, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = Localization.StringPool.GetString(36598);
            // 
            // buttonYes
            // 
            this.buttonYes.Location = new System.Drawing.Point(19, 162);
            this.buttonYes.Name = Localization.StringPool.GetString(36804);
            this.buttonYes.Size = new System.Drawing.Size(100, 28);
            this.buttonYes.TabIndex = 1;
            this.buttonYes.Text = Localization.StringPool.GetString(36839);
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(84, 78);
            this.label2.Name = Localization.StringPool.GetString(231);
            this.label2.Size = new System.Drawing.Size(252, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = Localization.StringPool.GetString(36864);
            // 
            // buttonNo
            // 
            this.buttonNo.Location = new System.Drawing.Point(148, 162);
            this.buttonNo.Name = Localization.StringPool.GetString(36967);
            this.buttonNo.Size = new System.Drawing.Size(100, 28);
            this.buttonNo.TabIndex = 3;
            this.buttonNo.Text = Localization.StringPool.GetString(36992);
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font(Localization.StringPool.GetString(148), 14F);
            this.labelTitle.Location = new System.Drawing.Point(15, 9);
            this.labelTitle.Name = Localization.StringPool.GetString(14943);
            this.labelTitle.Size = new System.Drawing.Size(442, 24);
            this.labelTitle.TabIndex = 4;
            this.labelTitle.Text = Localization.StringPool.GetString(37005);
            // 
            // checkBoxHint
            // 
            this.checkBoxHint.AutoSize = true;
            this.checkBoxHint.Location = new System.Drawing.Point(48, 124);
            this.checkBoxHint.Name = Localization.StringPool.GetString(37104);
            this.checkBoxHint.Size = new System.Drawing.Size(186, 17);
            this.checkBoxHint.TabIndex = 5;
            this.checkBoxHint.Text = Localization.StringPool.GetString(37145);
            this.checkBoxHint.UseVisualStyleBackColor = true;
            this.checkBoxHint.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.Icons_32x32_Warning;
            this.pictureBox1.Location = new System.Drawing.Point(41, 57);
            this.pictureBox1.Name = Localization.StringPool.GetString(125);
            this.pictureBox1.Size = new System.Drawing.Size(37, 45);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // OptimizationHint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Wheat;
            this.ClientSize = new System.Drawing.Size(733, 240);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.checkBoxHint);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.label1);
            this.Name = Localization.StringPool.GetString(37214);
            this.Text = Localization.StringPool.GetString(37214);
            this.Load += new System.EventHandler(this.OptimizationHint_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
   
}
