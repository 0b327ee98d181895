/*
 * Shows and edits a license file for the ILicenseManager passed in. On load it sets button layout
 * and captions from the initial ButtonState. It parses the file at lic.LicenseFile into a license
 * file info object, stores that on the manager, and fills labels and a list view from it. Finding
 * licenses switches the layout to Floating or Evaluation; a failed load switches it to NoLicense.
 * Browsing for a file, leaving the path box, or editing the server settings runs the
 * load-then-display path again, or writes the file back through SaveLicenseFile. The manager is
 * shared state: loading and clearing replace its LicenseFileInfo, and the display code reads it.
 */
namespace Pelreza.LicenseManager64
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using Pelreza.Common;
    using Pelreza.LicenseManager;
    using Pelreza.LicenseManager64;
    using RlmLicenceInfo = App.Resources.LicenceInfo;
    using RlmLicenseFileInfo = App.Resources.LicenseFileInfo;
    using Pelreza.SpeedTrace.EvaluationRegistration;
    using Pelreza.SpeedTrace.Migration;

    /// <summary>
    /// Modal-style dialog whose buttons end it by setting DialogResult, closing, asking the manager
    /// to change its connection, or exiting the application.
    /// </summary>
    public class LicenceConfig : System.Windows.Forms.Form
    {

        /// <summary>
        /// Background thread started on load, except in ViewOnly, that moves keyboard focus to the
        /// browse button after a short delay.
        /// </summary>
        private Thread programFocusThread;
        /// <summary>
        /// Mode given to the constructor. SetButtons may later show a different layout, but this
        /// field never changes, so the ViewOnly checks in Load, LoadLicenseFile and
        /// btnRestartManager_Click always see the constructor value.
        /// </summary>
        private readonly ButtonState State;
        private readonly ILicenseManager lic;
        /// <summary>
        /// Starts false, so the first load shows no manager error unless a caller sets
        /// ShowErrorMessage beforehand; btnRestartManager_Click sets it to true.
        /// </summary>
        bool m_bShowErrorMessage = false;
        /// <summary>
        /// Throws LicenceException with code -1 on a null manager, before InitializeComponent, so
        /// no controls are created in that case.
        /// </summary>
        public LicenceConfig(ILicenseManager lm, ButtonState State)
        {
            lic = lm;
            if (lic == null)
                throw new LicenceException("Config-throw", -1);
            this.State = State;
            InitializeComponent();
        }

        /// <summary>
        /// Write-only. Null becomes empty. Any text containing "succeeded" clears the label instead
        /// of showing it: "Checkout succeeded" matches the case-sensitive IndexOf, and "SUCCEEDED"
        /// matches only the lower-cased Contains check.
        /// </summary>
        public string ErrorMessage
        {
            set
            {
                if (value == null)
                    value = string.Empty;
                if (value.IndexOf("succeeded") > -1)
                    lblError.Text = "";
                else if (value.ToLower().Contains("succeeded"))
                    lblError.Text = "";
                else lblError.Text = value;
            }
        }

        /// <summary>
        /// Public read, internal write; it decides whether Load copies lic.RlmErrorMessage into the
        /// error label.
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return m_bShowErrorMessage; }
            internal set { m_bShowErrorMessage = value; }
        }


        /// <summary>
        /// Numeric values run from -1 to 2; SetButtons handles every named value explicitly, and
        /// its default branch only catches other casts.
        /// </summary>
        public enum ButtonState
        {
            NoLicense = -1,
            ViewOnly = 0,
            Evaluation = 1,
            Floating = 2
        }
        /// <summary>
        /// Sets visibility, enabled state and captions for one mode. Only ViewOnly disables the
        /// path text box, and no branch re-enables it. The default branch leaves btnBrowse.Enabled
        /// as it was.
        /// </summary>
        private void SetButtons(ButtonState a)
        {
            switch (a)
            {
                // The "Load License Manager" caption matters: btnRestartManager_Click tests for
                // its "Load" prefix to take the ModifyLicenseConnection path instead of closing.
                case ButtonState.ViewOnly:
                    btnRequestLicence.Visible = false;
                    btnLicensingServer.Visible = false;
                    btnBrowse.Enabled = false;
                    btnLicenceManager.Visible = true;
                    btnLicenceManager.Text = "Load License Manager";
                    btnOK.Text = "Start Evaluation";
                    txtLicenceFile.Enabled = false;
                    break;
                // NoLicense and Evaluation produce the same layout; Floating differs only by
                // showing btnRequestLicence.
                case ButtonState.NoLicense:
                    btnRequestLicence.Visible = false;
                    btnLicensingServer.Visible = true;
                    btnBrowse.Enabled = true;
                    btnLicenceManager.Visible = true;
                    btnLicenceManager.Text = "Restart Manager";
                    btnOK.Text = "Update Manager";
                    break;
                case ButtonState.Evaluation:
                    btnRequestLicence.Visible = false;
                    btnLicensingServer.Visible = true;
                    btnBrowse.Enabled = true;
                    btnLicenceManager.Visible = true;
                    btnLicenceManager.Text = "Restart Manager";
                    btnOK.Text = "Update Manager";
                    break;
                case ButtonState.Floating:
                    btnRequestLicence.Visible = true;
                    btnLicensingServer.Visible = true;
                    btnBrowse.Enabled = true;
                    btnLicenceManager.Visible = true;
                    btnLicenceManager.Text = "Restart Manager";
                    btnOK.Text = "Update Manager";
                    break;
                default:
                    btnLicensingServer.Visible = true;
                    btnRequestLicence.Visible = false;
                    btnLicenceManager.Visible = true;
                    btnLicenceManager.Text = "Restart Manager";
                    btnOK.Text = "Update Manager";
                    break;
            }
        }

        /// <summary>
        /// Order matters here. SetButtons runs before LoadLicenseFile because the load may replace
        /// the layout with Floating, Evaluation or NoLicense. LoadHostInformation runs after
        /// LoadLicenseFile because it reads the lic.LicenseFileInfo that the load assigns in its
        /// finally block.
        /// </summary>
        private void LicenceConfig_Load(object sender, EventArgs e)
        {
            try
            {

                SetButtons(State);
                // The manager's error text is shown only outside ViewOnly, and only when
                // ShowErrorMessage was set before the form loaded.
                if (State != ButtonState.ViewOnly && ShowErrorMessage)
                    ErrorMessage = lic.RlmErrorMessage;
                else
                    ErrorMessage = string.Empty;
                lblProduct.Text = lic.Produkt;
                txtLicenceFile.Text = lic.LicenseFile;
                txtHostId.Text = lic.HostId;
                // LoadLicenseFile handles its own I/O and parse errors, so it normally falls
                // through to the display step even when the file is bad.
                LoadLicenseFile();
                LoadHostInformation();

                if (State != ButtonState.ViewOnly)
                {
                    // Requests a 65536-byte stack for the thread, which only sleeps and invokes
                    // one focus call.
                    int stackSize = 0x10000;
                    programFocusThread = new System.Threading.Thread(new ParameterizedThreadStart(ExecuteLater), stackSize);

                    programFocusThread.Name = "LicenceConfigFocusThread";
                    // TrySetApartmentState returns false instead of throwing if the state cannot
                    // be set; Start runs in either case.
                    bool bSetApartState = programFocusThread.TrySetApartmentState(ApartmentState.STA);
                    programFocusThread.Start();
                }
            }
            catch (DllNotFoundException ex)
            {
                // A missing native library ends the application after the message box, via
                // Application.Exit.
                DialogResult r = MessageBox.Show(ex.Message, "Error loading Database.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
            catch (Exception)
            {
                // Any other failure during load is reported with the manager's current error text
                // rather than the exception message.
                ErrorMessage = lic.RlmErrorMessage;
            }
        }

        /// <summary>
        /// Runs on the background thread. The 100 ms sleep lets the form finish showing. The
        /// Created check skips forms whose window no longer exists. Invoke runs the focus call on
        /// the UI thread, because controls may only be touched from the thread that created them.
        /// </summary>
        private void ExecuteLater(object state)
        {
            Thread.Sleep(100);
            if (!this.Created)
                return;
            this.Invoke(new System.EventHandler(OnFocusBrowseButton));
        }

        private void OnFocusBrowseButton(object sender, System.EventArgs e)
        {
            this.btnBrowse.Focus();
        }
        /// <summary>
        /// Parses the KEY=value license format line by line, reading with the system default ANSI
        /// encoding. Each line is split on spaces, then each token on '='. The key is upper-cased,
        /// and the value is the text between the first and second '='. For example, "product=P
        /// HOSTID=a=b" gives PRODUCT→"P" and HOSTID→"a". A later token with the same key overwrites
        /// an earlier one.
        /// </summary>
        private void LoadLicenseFile()
        {
            StreamReader file = null;
            RlmLicenseFileInfo lfi = new RlmLicenseFileInfo();

            // Re-enabled at the start of every load so that an earlier "file not found" disable
            // does not persist once a readable file is chosen.
            btnLicenceManager.Enabled = true;
            
            try
            {
                file = new StreamReader(lic.LicenseFile, Encoding.Default);
                while (!file.EndOfStream)
                {
                    string currentLine = file.ReadLine();
                    Dictionary<string, string> delimitedDic = new Dictionary<string, string>();
                    foreach (string elem in currentLine.Split(new char[] { ' ' }))
                    {
                        string[] pair = elem.Split(new char[] { '=' });
                        if (pair.Length > 1)
                            delimitedDic[pair[0].ToUpper()] = pair[1];
                    }
                    // A host line also needs HOSTID and PORT. A missing key throws
                    // KeyNotFoundException, which lands in the general catch and resets the dialog
                    // to NoLicense.
                    if (delimitedDic.ContainsKey("HOST_NAME")) // RLM_LINE_TYPE_HOST
                    {
                        lfi.RlmHost = delimitedDic["HOST_NAME"];
                        lfi.RlmHostMachine = delimitedDic["HOSTID"];
                        lfi.RlmHostPort = delimitedDic["PORT"];

                    }
                    else if (delimitedDic.ContainsKey("PRODUCT")) // License lines
                    {
                        // A license line needs PRODUCT, VERSION, EXPIRATION and HOSTID. COUNT is
                        // optional and becomes empty. Vendor is a fixed string, not read from the
                        // file.
                        RlmLicenceInfo rli = new RlmLicenceInfo()
                        {
                            Vendor = "SpeedTest",
                            Product = delimitedDic["PRODUCT"],
                            Version = delimitedDic["VERSION"],
                            Expiration = delimitedDic["EXPIRATION"],
                            Count = delimitedDic.ContainsKey("COUNT") ? delimitedDic["COUNT"] : string.Empty,
                            HostId = delimitedDic["HOSTID"]
                        };
                        lfi.AddLicense(rli);
                    }
                }
                // Layout is upgraded only when at least one license line was parsed and the mode
                // is not ViewOnly. A non-empty host from a host line picks Floating; otherwise
                // Evaluation.
                if ((lfi.Licenses.Count > 0) && (State != ButtonState.ViewOnly))
                {

                    if (lfi.RlmHost.Length > 0)
                        SetButtons(ButtonState.Floating);
                    else
                        SetButtons(ButtonState.Evaluation);
                }
            }
            catch (EndOfStreamException)
            {
            }
            catch (FileNotFoundException)
            {
                // A missing file also blanks the configured license path and disables the manager
                // button, which the next successful load re-enables.
                ClearLicenseData();
                SetButtons(ButtonState.NoLicense);
                SpeedTraceConfiguration.LicenseFile = "";
                ErrorMessage = "License file not found.";
                btnLicenceManager.Enabled = false;

            }
            catch (IndexOutOfRangeException)
            {
                // Clears and switches to NoLicense without setting any error text.
                ClearLicenseData();
                SetButtons(ButtonState.NoLicense);
            }
            catch (ArgumentException)
            {
                // StreamReader throws ArgumentException for an empty path and
                // ArgumentNullException (a subclass) for null. Both are reported as "not found",
                // but the configured path is left as it was.
                ClearLicenseData();
                ErrorMessage = "License file not found.";
                SetButtons(ButtonState.NoLicense);
                btnLicenceManager.Enabled = false;
            }
            catch (Exception ex)
            {
                // Any other error, including a missing required key, shows the exception text.
                ClearLicenseData();
                ErrorMessage = ex.Message;
                SetButtons(ButtonState.NoLicense);
            }
            finally
            {
                // Runs on success and on every handled failure, so the reader is closed whichever
                // catch ran.
                if (file != null)
                {
                    file.Close();
                    file = null;
                }
                // Runs after any catch, so lic.LicenseFileInfo ends up holding the licenses parsed
                // before a failure, replacing the empty object that ClearLicenseData had assigned.
                lic.LicenseFileInfo = lfi;
            }
        }

        /// <summary>
        /// Parses the space-separated HOST/ISV/INCREMENT format. HOST and ISV lines set server and
        /// ISV fields. A line whose first token is "(INCRE" pulls in the rest of the file, which is
        /// then split on '#' into one license entry per piece. Results, layout and error handling
        /// follow the same rules as LoadLicenseFile.
        /// </summary>
        private void LoadLegacyFile()
        {
            StreamReader file = null;

            StringBuilder sb = new StringBuilder(20000);
            StringBuilder tmpLn = new StringBuilder(10000);
            string[] values;
            string[] rawlicence;
            StringBuilder str1 = new StringBuilder(100);
            StringBuilder str2 = new StringBuilder(200);
            IRlmLicenceInfo rli;

            RlmLicenseFileInfo lfi = new RlmLicenseFileInfo();

            btnLicenceManager.Enabled = true;

            try
            {
                file = new StreamReader(lic.LicenseFile, Encoding.Default);
                while (!file.EndOfStream)
                {
                    // sb is emptied only after HOST and ISV lines; the license branch consumes the
                    // rest of the file, so the loop ends after it.
                    sb.Append(file.ReadLine());
                    values = sb.ToString().Split(new char[] { ' ' });
                    switch (values[0])
                    {
                        // Expects "HOST name machine port". Fewer than four tokens throw
                        // IndexOutOfRangeException, which resets the dialog to NoLicense.
                        case "HOST": // RLM_LINE_TYPE_HOST
                            lfi.RlmHost = values[1];
                            lfi.RlmHostMachine = values[2];
                            lfi.RlmHostPort = values[3];
                            sb.Length = 0;
                            break;
                        case "ISV": // RLM_LINE_TYPE_ISV RLM_LINE_TYPE_ISV2
                            lfi.RlmIsvIsv1 = values[1];
                            lfi.RlmIsvIsv2 = values[2];
                            sb.Length = 0;
                            break;
                        case "(INCRE": // License lines
                            // Reads every remaining line into the buffer, so no later HOST or ISV
                            // lines are handled separately.
                            sb.Append(file.ReadToEnd());
                            System.Text.StringBuilder replacedBrakes = sb.Replace("(INCRE", "(INCREMENT");
                            rawlicence = sb.ToString().Split(new char[] { '#' });
                            for (int i = 0; i < rawlicence.Length; i++) // iterate multiple licence entries
                            {
                                tmpLn.Length = 0;

                                // remove CRLF
                                for (int c = 0; c < rawlicence[i].Length; c++)
                                {
                                    // CR (13) and LF (10) become spaces, joining a multi-line
                                    // entry into one line before tokenizing.
                                    if (rawlicence[i][c] == (char)10 || rawlicence[i][c] == (char)13)
                                    {
                                        tmpLn.Append(" ");
                                    }
                                    else
                                    {
                                        tmpLn.Append(rawlicence[i][c]);
                                    }
                                }
                                rawlicence[i] = tmpLn.ToString().Trim();
                                tmpLn.Length = 0;

                                // FEATURE_SOURCE

                                int quote = rawlicence[i].IndexOf("\"");
                                // Only entries with a double quote after position 0 are parsed and
                                // added; others are skipped. Text before the quote is kept as is,
                                // while all spaces are removed from the quote onward.
                                if (quote > 0)
                                {
                                    str1.Append(rawlicence[i].Substring(0, quote));
                                    str2.Append(rawlicence[i].Substring(quote, rawlicence[i].Length - quote));
                                    // remove inner spaces from source string
                                    for (int ci = 0; ci < str2.Length; ci++)
                                    {
                                        if (str2[ci] == (char)32)
                                        {
                                            str2.Remove(ci--, 1);
                                        }
                                    }
                                    rawlicence[i] = str1.ToString().Trim() + " " + str2.ToString().Trim();
                                    // Each "_STRING=" is replaced by a space, so that marker
                                    // separates tokens instead of forming a key=value pair.
                                    while (rawlicence[i].IndexOf("_STRING=") > -1)
                                        rawlicence[i] = rawlicence[i].Replace("_STRING=", " ");

                                    // The first five tokens are vendor, product, version,
                                    // expiration and count; an entry with fewer tokens throws
                                    // IndexOutOfRangeException.
                                    string[] licence = rawlicence[i].Split(new char[] { ' ' });
                                    str1.Length = 0;
                                    str2.Length = 0;

                                    // Normal Licence
                                    rli = new RlmLicenceInfo()
                                    {
                                        Vendor = licence[0],
                                        Product = licence[1],
                                        Version = licence[2],
                                        Expiration = licence[3],
                                        Count = licence[4]
                                    };
                                    // RLM substring
                                    for (int t = 5; t < licence.Length; t++)
                                    {
                                        // join v=test pairs
                                        if (licence[t].IndexOf('=') < 0)
                                        {
                                            // A token without '=' is appended to the token before
                                            // it and then blanked. For example, "CUSTOMER=Foo"
                                            // "Bar" becomes "CUSTOMER=Foo Bar" and "".
                                            licence[t - 1] = licence[t - 1] + " " + licence[t];
                                            licence[t] = "";
                                        }
                                    }
                                    int pos = -1;
                                    for (int c = 5; c < licence.Length; c++)
                                    {
                                        // Only tokens whose '=' is past position 0 are used. Keys
                                        // are matched case-sensitively, and the value is
                                        // everything after the first '='. Unknown keys are
                                        // ignored.
                                        pos = licence[c].IndexOf('=');
                                        if (pos > 0)
                                        {
                                            tmpLn.Length = 0;
                                            tmpLn.Append(licence[c].Substring(0, pos));
                                            switch (tmpLn.ToString())
                                            {
                                                case "HOSTID":
                                                    rli.HostId = licence[c].Substring(pos + 1);
                                                    break;
                                                case "CUSTOMER":
                                                    rli.Customer = licence[c].Substring(pos + 1);
                                                    break;
                                                case "DISABLE":
                                                    rli.Disable = licence[c].Substring(pos + 1);
                                                    break;
                                                case "SIGN":
                                                    rli.Signature = licence[c].Substring(pos + 1);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    lfi.AddLicense(rli);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Same layout choice as in LoadLicenseFile: Floating with a host, Evaluation
                // without, and untouched in ViewOnly or when no licenses were found.
                if ((lfi.Licenses.Count > 0) && (State != ButtonState.ViewOnly))
                {

                    if (lfi.RlmHost.Length > 0)
                        SetButtons(ButtonState.Floating);
                    else
                        SetButtons(ButtonState.Evaluation);
                }
            }
            catch (FileNotFoundException)
            {
                // Failure handling mirrors LoadLicenseFile, and the finally block likewise stores
                // the partially built lfi on the manager.
                ClearLicenseData();
                SetButtons(ButtonState.NoLicense);
                SpeedTraceConfiguration.LicenseFile = "";
                ErrorMessage = "License file not found.";
                btnLicenceManager.Enabled = false;
            }
            catch (IndexOutOfRangeException)
            {
                ClearLicenseData();
                SetButtons(ButtonState.NoLicense);
            }
            catch (ArgumentException)
            {
                ClearLicenseData();
                ErrorMessage = "License file not found.";
                SetButtons(ButtonState.NoLicense);
                btnLicenceManager.Enabled = false;
            }
            catch (Exception ex)
            {
                ClearLicenseData();
                ErrorMessage = ex.Message;
                SetButtons(ButtonState.NoLicense);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                    file = null;
                }
                lic.LicenseFileInfo = lfi;
            }

        }

        /// <summary>
        /// Rewrites lic.LicenseFile from lic.LicenseFileInfo. With no licenses it returns early and
        /// leaves the file as it is.
        /// </summary>
        private void SaveLicenseFile()
        {
            try
            {
                if (lic.LicenseFileInfo.Licenses.Count < 1)
                {
                    return;
                }

                // The false argument truncates any existing file instead of appending to it.
                StreamWriter file = new StreamWriter(lic.LicenseFile, false);
                // A HOST line is written only when a host name is set, and an ISV line only when
                // the first ISV value is set.
                if (lic.LicenseFileInfo.RlmHost.Length > 0)
                {
                    file.Write("HOST");
                    file.Write(" ");
                    file.Write(lic.LicenseFileInfo.RlmHost);
                    file.Write(" ");
                    file.Write(lic.LicenseFileInfo.RlmHostMachine);
                    file.Write(" ");
                    file.Write(lic.LicenseFileInfo.RlmHostPort);
                    file.WriteLine();
                }
                if (lic.LicenseFileInfo.RlmIsvIsv1.Length > 0)
                {
                    file.Write("ISV");
                    file.Write(" ");
                    file.Write(lic.LicenseFileInfo.RlmIsvIsv1);
                    file.Write(" ");
                    file.Write(lic.LicenseFileInfo.RlmIsvIsv2);
                    file.WriteLine();
                }
                foreach (IRlmLicenceInfo rli in lic.LicenseFileInfo.Licenses)
                {
                    file.Write("INCREMENT");
                    file.Write(" ");
                    file.Write(rli.Vendor);
                    file.Write(" ");
                    file.Write(rli.Product);
                    file.Write(" ");
                    file.Write(rli.Version);
                    file.Write(" ");
                    file.Write(rli.Expiration);
                    file.Write(" ");
                    file.Write(rli.Count);
                    file.Write(" ");
                    // The host id is written only for a count of exactly "uncounted"
                    // (case-sensitive). For example, V, P, 1.0, e, uncounted, host h, signature s
                    // gives "INCREMENT V P 1.0 e uncounted HOSTID=h s".
                    if ("uncounted" == rli.Count)
                    {
                        file.Write("HOSTID=" + rli.HostId);
                        file.Write(" ");
                    }
                    file.Write(rli.Signature);
                    file.WriteLine();
                }
                file.Close();
                // The configured license path is updated only after the file was written and
                // closed.
                SpeedTraceConfiguration.LicenseFile = lic.LicenseFile;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as LicenceException with code -1, carrying the path and
                // the original message; BtnHostSelectionClick shows it.
                throw new LicenceException("Saving license file failed : " + lic.LicenseFile + Environment.NewLine + ex.Message, -1);
            }
        }

        /// <summary>
        /// Refreshes the display from lic.LicenseFileInfo, so it must run after a load or an edit.
        /// ListView.Clear removes the columns as well, so they are added again on every call.
        /// </summary>
        private void LoadHostInformation()
        {
            try
            {
                txtLicenceFile.Text = lic.LicenseFile;
                txtRlmHost.Text = lic.LicenseFileInfo.RlmHost;
                txtRlmPort.Text = lic.LicenseFileInfo.RlmHostPort;

                txtRlmIsvIsv1.Text = lic.LicenseFileInfo.RlmIsvIsv1;

                lstLicence.Clear();
                ColumnHeader col1Header = lstLicence.Columns.Add("Vendor", 50);
                ColumnHeader col2Header = lstLicence.Columns.Add("Product", 100);
                ColumnHeader col3Header = lstLicence.Columns.Add("Ver", 40);
                ColumnHeader col4Header = lstLicence.Columns.Add("valid until", 75);
                ColumnHeader col5Header = lstLicence.Columns.Add("Count", 50);
                
                foreach (RlmLicenceInfo rli in lic.LicenseFileInfo.Licenses)
                {
                    // Six values per row but five columns; the host id is stored as a sub-item
                    // with no visible column.
                    ListViewItem l = new ListViewItem(new string[] { rli.Vendor, rli.Product, rli.Version, rli.Expiration, rli.Count, rli.HostId });
                    lstLicence.Items.Add(l);
                }
            }
            catch (Exception ex)
            {
                // Writes the label directly, skipping the "succeeded" filter that the ErrorMessage
                // setter applies.
                lblError.Text = ex.Message;
            }
        }

        /// <summary>
        /// Empties the display and gives the manager a fresh, empty info object; used by every load
        /// failure and by a restart with a missing file.
        /// </summary>
        private void ClearLicenseData()
        {
            txtRlmIsvIsv1.Text = "";
            txtRlmHost.Text = "";
            txtRlmPort.Text = "";
            lstLicence.Clear();
            lic.LicenseFileInfo = new RlmLicenseFileInfo();
        }

        /// <summary>
        /// A null directory (creation failed, already reported) or a cancelled dialog returns
        /// without changes. The chosen file must be fully readable before it is adopted. After
        /// that, the dialog reloads and redisplays, then runs the restart logic with a null sender
        /// so the form is not closed from here.
        /// </summary>
        private void BtnBrowseClick(object sender, EventArgs e)
        {
            try
            {
                string licenseDirectory = GetLicenseDirectory();
                if (string.IsNullOrEmpty(licenseDirectory))
                {
                    return;
                }

                OpenFileDialog dialog = new OpenFileDialog()
                {
                    InitialDirectory = licenseDirectory,
                    DefaultExt = "lic"
                };
                dialog.Filter = "License files (*.lic)|*.lic|All files (*.*)|*.*";
                dialog.Title = "Select license file";
                DialogResult result = dialog.ShowDialog(this);
                string selectedFile = dialog.FileName;
                // targetFile is only used for the trace line and the read-error message; the
                // adopted path is the selected file itself.
                string targetFile = Path.Combine(licenseDirectory, Path.GetFileName(selectedFile));
                // Logged before the result check, so cancelled dialogs are traced too.
                Trace.WriteLine(string.Format("License file selected: {0}, target: {1}, directory: {2}", selectedFile, targetFile, licenseDirectory));
                if (DialogResult.OK != result)
                    return;

                try
                {
                    // The content is read only to prove the file can be opened and read; it is
                    // then discarded.
                    StreamReader reader = new StreamReader(selectedFile);
                    string content = reader.ReadToEnd();
                    reader.Close();
                }
                catch (Exception ex)
                {
                    string message = string.Format("The license file {0} could not be read.", targetFile) + Environment.NewLine + Environment.NewLine;
                    DialogResult r = MessageBox.Show(message + "Details: " + ex.ToString(), "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                targetFile = selectedFile;
                lic.LicenseFile = targetFile;
                txtLicenceFile.Text = targetFile;
                ErrorMessage = "";
                LoadLicenseFile();
                LoadHostInformation();
                // A null sender makes btnRestartManager_Click skip its Close call.
                btnRestartManager_Click(null, null);
            }
            catch (Exception ex)
            {
                string message = "Selecting the license file failed." + Environment.NewLine;
                DialogResult r = MessageBox.Show(message + "Details: " + ex.ToString(), "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the "SpeedTrace\Licenses" folder under the common application data folder,
        /// creating each level if needed. On a creation failure it shows the error and returns
        /// null.
        /// </summary>
        private static string GetLicenseDirectory()
        {
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SpeedTrace");
            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    string message = string.Format("The directory {0} could not be created.", directory) + Environment.NewLine + Environment.NewLine;
                    DialogResult r = MessageBox.Show(message + "Details: " + ex.ToString(), "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            directory = Path.Combine(directory, "Licenses");
            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    string message = string.Format("The directory {0} could not be created.", directory) + Environment.NewLine;
                    MessageBox.Show(message + "Details: " + ex.ToString(), "Licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
            return directory;
        }

        /// <summary>
        /// Sets the static ForceLM flag, clears the trial flag and turns on error display before
        /// any branch. In ViewOnly with the "Load" caption it only changes the manager connection.
        /// Otherwise it stores the path and sets DialogResult to OK. A missing file resets the
        /// dialog to NoLicense without closing it, and closing also requires a real sender.
        /// </summary>
        private void btnRestartManager_Click(object sender, EventArgs e)
        {
            LicenseManager.ForceLM = true;
            lic.IsAdvancedInstallerTrial = false;
            ShowErrorMessage = true;
            if (State == ButtonState.ViewOnly && btnLicenceManager.Text.StartsWith("Load"))
            {
                lic.ModifyLicenseConnection();
                return;
            }
            SpeedTraceConfiguration.LicenseFile = lic.LicenseFile;
            DialogResult = DialogResult.OK;
            if (!File.Exists(lic.LicenseFile))
            {
                ClearLicenseData();
                SetButtons(ButtonState.NoLicense);
                return;
            }
            if (sender != null)
                Close();
        }

        /// <summary>
        /// Wired to btnLicensingServer ("Package Info") in InitializeComponent; shows the request
        /// form modally over this dialog.
        /// </summary>
        private void BtnRequestLicenceClick(object sender, EventArgs e)
        {
            LicenseRequestForm requestForm = new LicenseRequestForm();
            requestForm.ShowDialog(this);
        }

        /// <summary>
        /// Every focus loss copies the typed path to the manager and reloads. The catch only sees
        /// exceptions that escape LoadLicenseFile's own handlers. The display is refreshed either
        /// way.
        /// </summary>
        private void TxtLicenceFileLeave(object sender, EventArgs e)
        {
            lic.LicenseFile = txtLicenceFile.Text;
            try
            {
                LoadLicenseFile();
            }
            catch (Exception)
            {
            }
            LoadHostInformation();
        }

        /// <summary>
        /// Wired to btnRequestLicence. On OK, the edited host and port go to the labels and the
        /// manager's info. SaveLicenseFile runs after the dialog whatever its result, and does
        /// nothing when there are no licenses.
        /// </summary>
        private void BtnHostSelectionClick(object sender, EventArgs e)
        {
            try
            {
                using (ServerInputForm serverForm = new ServerInputForm())
                {
                    serverForm.txtHost.Text = txtRlmHost.Text;
                    serverForm.txtPort.Text = txtRlmPort.Text;
                    if (serverForm.ShowDialog(this) == DialogResult.OK)
                    {
                        txtRlmHost.Text = serverForm.txtHost.Text;
                        txtRlmPort.Text = serverForm.txtPort.Text;
                        lic.LicenseFileInfo.RlmHost = txtRlmHost.Text;
                        lic.LicenseFileInfo.RlmHostPort = txtRlmPort.Text;
                    }
                    SaveLicenseFile();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Saving the license server settings failed: " + ex.Message, "License Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(lic.LicenseFile))
                SpeedTraceConfiguration.LicenseFile = lic.LicenseFile;
            // Application.Exit ends the application's message loops; btnOK is also the form's
            // CancelButton.
            Application.Exit();
        }

        /// <summary>
        /// Disposes designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnLicenceManager;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.TextBox txtLicenceFile;
        private System.Windows.Forms.GroupBox grpBoxRlm;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grpBoxRlmHost;
        private System.Windows.Forms.Label lblHost1;
        /// <summary>
        /// These three "txt" fields are Labels, so host, port and ISV values are display-only and
        /// change only in code.
        /// </summary>
        private System.Windows.Forms.Label txtRlmIsvIsv1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox_LicInfo;
        private System.Windows.Forms.GroupBox groupBoxLicFile;
        private System.Windows.Forms.GroupBox panelError;
        private System.Windows.Forms.Label lblHostId;
        private System.Windows.Forms.ListView lstLicence;
        private System.Windows.Forms.Button btnLicensingServer;
        /// <summary>
        /// Read-only box showing lic.HostId, limited to 10 characters.
        /// </summary>
        private System.Windows.Forms.TextBox txtHostId;
        private System.Windows.Forms.Label txtRlmHost;
        private System.Windows.Forms.Label txtRlmPort;
        private System.Windows.Forms.Button btnRequestLicence;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblNoLicencePort1;

		/// <summary>
		/// Builds and lays out the controls and wires the events: Load, the path box's Leave, and
		/// one handler per button. It makes btnLicenceManager the AcceptButton and btnOK the
		/// CancelButton. btnBrowse starts disabled until SetButtons enables it.
		/// </summary>
		void InitializeComponent()
		{
			this.btnLicenceManager = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblError = new System.Windows.Forms.Label();
			this.txtLicenceFile = new System.Windows.Forms.TextBox();
			this.grpBoxRlm = new System.Windows.Forms.GroupBox();
			this.txtRlmIsvIsv1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.lblProduct = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.grpBoxRlmHost = new System.Windows.Forms.GroupBox();
			this.txtRlmPort = new System.Windows.Forms.Label();
			this.txtRlmHost = new System.Windows.Forms.Label();
			this.lblNoLicencePort1 = new System.Windows.Forms.Label();
			this.lblHost1 = new System.Windows.Forms.Label();
			this.groupBox_LicInfo = new System.Windows.Forms.GroupBox();
			this.lstLicence = new System.Windows.Forms.ListView();
			this.groupBoxLicFile = new System.Windows.Forms.GroupBox();
			this.txtHostId = new System.Windows.Forms.TextBox();
			this.lblHostId = new System.Windows.Forms.Label();
			this.panelError = new System.Windows.Forms.GroupBox();
			this.btnLicensingServer = new System.Windows.Forms.Button();
			this.btnRequestLicence = new System.Windows.Forms.Button();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.grpBoxRlm.SuspendLayout();
			this.grpBoxRlmHost.SuspendLayout();
			this.groupBox_LicInfo.SuspendLayout();
			this.groupBoxLicFile.SuspendLayout();
			this.panelError.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnLicenceManager
			// 
			this.btnLicenceManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLicenceManager.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnLicenceManager.Location = new System.Drawing.Point(304, 353);
			this.btnLicenceManager.Margin = new System.Windows.Forms.Padding(2);
			this.btnLicenceManager.Name = "btnLicenceManager";
			this.btnLicenceManager.Size = new System.Drawing.Size(121, 25);
			this.btnLicenceManager.TabIndex = 0;
			this.btnLicenceManager.Text = "Restart Manager";
			this.btnLicenceManager.UseVisualStyleBackColor = true;
			this.btnLicenceManager.Click += new System.EventHandler(this.btnRestartManager_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnOK.Location = new System.Drawing.Point(436, 353);
			this.btnOK.Margin = new System.Windows.Forms.Padding(2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(108, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "Update Manager";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// lblError
			// 
			this.lblError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lblError.AutoEllipsis = true;
			this.lblError.BackColor = System.Drawing.Color.White;
			this.lblError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblError.ForeColor = System.Drawing.Color.Red;
			this.lblError.Location = new System.Drawing.Point(12, 13);
			this.lblError.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(319, 59);
			this.lblError.TabIndex = 2;
			this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtLicenceFile
			// 
			this.txtLicenceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.txtLicenceFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtLicenceFile.Location = new System.Drawing.Point(10, 24);
			this.txtLicenceFile.Margin = new System.Windows.Forms.Padding(2);
			this.txtLicenceFile.Name = "txtLicenceFile";
			this.txtLicenceFile.Size = new System.Drawing.Size(448, 20);
			this.txtLicenceFile.TabIndex = 3;
			this.txtLicenceFile.Leave += new System.EventHandler(this.TxtLicenceFileLeave);
			// 
			// grpBoxRlm
			// 
			this.grpBoxRlm.Controls.Add(this.txtRlmIsvIsv1);
			this.grpBoxRlm.Controls.Add(this.label6);
			this.grpBoxRlm.Controls.Add(this.lblProduct);
			this.grpBoxRlm.Controls.Add(this.label3);
			this.grpBoxRlm.ForeColor = System.Drawing.Color.Blue;
			this.grpBoxRlm.Location = new System.Drawing.Point(16, 10);
			this.grpBoxRlm.Margin = new System.Windows.Forms.Padding(2);
			this.grpBoxRlm.Name = "grpBoxRlm";
			this.grpBoxRlm.Padding = new System.Windows.Forms.Padding(2);
			this.grpBoxRlm.Size = new System.Drawing.Size(188, 72);
			this.grpBoxRlm.TabIndex = 11;
			this.grpBoxRlm.TabStop = false;
			this.grpBoxRlm.Text = "Remote License Manager";
			// 
			// txtRlmIsvIsv1
			// 
			this.txtRlmIsvIsv1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtRlmIsvIsv1.BackColor = System.Drawing.Color.White;
			this.txtRlmIsvIsv1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRlmIsvIsv1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtRlmIsvIsv1.Location = new System.Drawing.Point(47, 46);
			this.txtRlmIsvIsv1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.txtRlmIsvIsv1.Name = "txtRlmIsvIsv1";
			this.txtRlmIsvIsv1.Size = new System.Drawing.Size(139, 18);
			this.txtRlmIsvIsv1.TabIndex = 19;
			this.txtRlmIsvIsv1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label6.Location = new System.Drawing.Point(3, 50);
			this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(44, 13);
			this.label6.TabIndex = 18;
			this.label6.Text = "ISV   1:";
			// 
			// lblProduct
			// 
			this.lblProduct.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblProduct.BackColor = System.Drawing.Color.White;
			this.lblProduct.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblProduct.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblProduct.Location = new System.Drawing.Point(47, 21);
			this.lblProduct.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(139, 18);
			this.lblProduct.TabIndex = 15;
			this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(38, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = "Host:";
			// 
			// grpBoxRlmHost
			// 
			this.grpBoxRlmHost.Controls.Add(this.txtRlmPort);
			this.grpBoxRlmHost.Controls.Add(this.txtRlmHost);
			this.grpBoxRlmHost.Controls.Add(this.lblNoLicencePort1);
			this.grpBoxRlmHost.Controls.Add(this.lblHost1);
			this.grpBoxRlmHost.ForeColor = System.Drawing.Color.Blue;
			this.grpBoxRlmHost.Location = new System.Drawing.Point(16, 168);
			this.grpBoxRlmHost.Margin = new System.Windows.Forms.Padding(2);
			this.grpBoxRlmHost.Name = "grpBoxRlmHost";
			this.grpBoxRlmHost.Padding = new System.Windows.Forms.Padding(2);
			this.grpBoxRlmHost.Size = new System.Drawing.Size(188, 74);
			this.grpBoxRlmHost.TabIndex = 13;
			this.grpBoxRlmHost.TabStop = false;
			this.grpBoxRlmHost.Text = "RLM Server";
			// 
			// txtRlmPort
			// 
			this.txtRlmPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtRlmPort.BackColor = System.Drawing.Color.White;
			this.txtRlmPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRlmPort.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtRlmPort.Location = new System.Drawing.Point(47, 49);
			this.txtRlmPort.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.txtRlmPort.Name = "txtRlmPort";
			this.txtRlmPort.Size = new System.Drawing.Size(139, 18);
			this.txtRlmPort.TabIndex = 4;
			this.txtRlmPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtRlmHost
			// 
			this.txtRlmHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtRlmHost.BackColor = System.Drawing.Color.White;
			this.txtRlmHost.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRlmHost.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtRlmHost.Location = new System.Drawing.Point(47, 24);
			this.txtRlmHost.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.txtRlmHost.Name = "txtRlmHost";
			this.txtRlmHost.Size = new System.Drawing.Size(139, 18);
			this.txtRlmHost.TabIndex = 3;
			this.txtRlmHost.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblNoLicencePort1
			// 
			this.lblNoLicencePort1.AutoSize = true;
			this.lblNoLicencePort1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNoLicencePort1.Location = new System.Drawing.Point(14, 50);
			this.lblNoLicencePort1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblNoLicencePort1.Name = "lblNoLicencePort1";
			this.lblNoLicencePort1.Size = new System.Drawing.Size(29, 13);
			this.lblNoLicencePort1.TabIndex = 2;
			this.lblNoLicencePort1.Text = "Port:";
			// 
			// lblHost1
			// 
			this.lblHost1.AutoSize = true;
			this.lblHost1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblHost1.Location = new System.Drawing.Point(12, 24);
			this.lblHost1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblHost1.Name = "lblHost1";
			this.lblHost1.Size = new System.Drawing.Size(32, 13);
			this.lblHost1.TabIndex = 0;
			this.lblHost1.Text = "Host:";
			// 
			// groupBox_LicInfo
			// 
			this.groupBox_LicInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox_LicInfo.Controls.Add(this.lstLicence);
			this.groupBox_LicInfo.ForeColor = System.Drawing.Color.Blue;
			this.groupBox_LicInfo.Location = new System.Drawing.Point(208, 10);
			this.groupBox_LicInfo.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox_LicInfo.Name = "groupBox_LicInfo";
			this.groupBox_LicInfo.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox_LicInfo.Size = new System.Drawing.Size(335, 138);
			this.groupBox_LicInfo.TabIndex = 14;
			this.groupBox_LicInfo.TabStop = false;
			this.groupBox_LicInfo.Text = "Licences";
			// 
			// lstLicence
			// 
			this.lstLicence.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lstLicence.FullRowSelect = true;
			this.lstLicence.GridLines = true;
			this.lstLicence.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstLicence.HideSelection = false;
			this.lstLicence.Location = new System.Drawing.Point(12, 16);
			this.lstLicence.Margin = new System.Windows.Forms.Padding(2);
			this.lstLicence.Name = "lstLicence";
			this.lstLicence.Scrollable = false;
			this.lstLicence.Size = new System.Drawing.Size(319, 118);
			this.lstLicence.TabIndex = 0;
			this.lstLicence.UseCompatibleStateImageBehavior = false;
			this.lstLicence.View = System.Windows.Forms.View.Details;
			// 
			// groupBoxLicFile
			// 
			this.groupBoxLicFile.Controls.Add(this.txtHostId);
			this.groupBoxLicFile.Controls.Add(this.lblHostId);
			this.groupBoxLicFile.ForeColor = System.Drawing.Color.Blue;
			this.groupBoxLicFile.Location = new System.Drawing.Point(16, 95);
			this.groupBoxLicFile.Margin = new System.Windows.Forms.Padding(2);
			this.groupBoxLicFile.Name = "groupBoxLicFile";
			this.groupBoxLicFile.Padding = new System.Windows.Forms.Padding(2);
			this.groupBoxLicFile.Size = new System.Drawing.Size(188, 53);
			this.groupBoxLicFile.TabIndex = 15;
			this.groupBoxLicFile.TabStop = false;
			this.groupBoxLicFile.Text = "HostId";
			// 
			// txtHostId
			// 
			this.txtHostId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.txtHostId.BackColor = System.Drawing.Color.White;
			this.txtHostId.Location = new System.Drawing.Point(47, 20);
			this.txtHostId.Margin = new System.Windows.Forms.Padding(2);
			this.txtHostId.MaxLength = 10;
			this.txtHostId.Name = "txtHostId";
			this.txtHostId.ReadOnly = true;
			this.txtHostId.Size = new System.Drawing.Size(140, 20);
			this.txtHostId.TabIndex = 5;
			this.txtHostId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// lblHostId
			// 
			this.lblHostId.AutoSize = true;
			this.lblHostId.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblHostId.Location = new System.Drawing.Point(4, 23);
			this.lblHostId.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblHostId.Name = "lblHostId";
			this.lblHostId.Size = new System.Drawing.Size(43, 13);
			this.lblHostId.TabIndex = 1;
			this.lblHostId.Text = "HostId:";
			// 
			// panelError
			// 
			this.panelError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.panelError.Controls.Add(this.lblError);
			this.panelError.ForeColor = System.Drawing.Color.Blue;
			this.panelError.Location = new System.Drawing.Point(208, 168);
			this.panelError.Margin = new System.Windows.Forms.Padding(2);
			this.panelError.Name = "panelError";
			this.panelError.Padding = new System.Windows.Forms.Padding(2);
			this.panelError.Size = new System.Drawing.Size(335, 74);
			this.panelError.TabIndex = 16;
			this.panelError.TabStop = false;
			this.panelError.Text = "Error Messages";
			// 
			// btnLicensingServer
			// 
			this.btnLicensingServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLicensingServer.Location = new System.Drawing.Point(135, 353);
			this.btnLicensingServer.Margin = new System.Windows.Forms.Padding(2);
			this.btnLicensingServer.Name = "btnLicensingServer";
			this.btnLicensingServer.Size = new System.Drawing.Size(122, 25);
			this.btnLicensingServer.TabIndex = 17;
			this.btnLicensingServer.Text = "Package Info";
			this.btnLicensingServer.UseVisualStyleBackColor = true;
			this.btnLicensingServer.Click += new System.EventHandler(this.BtnRequestLicenceClick);
			// 
			// btnRequestLicence
			// 
			this.btnRequestLicence.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRequestLicence.Location = new System.Drawing.Point(16, 353);
			this.btnRequestLicence.Margin = new System.Windows.Forms.Padding(2);
			this.btnRequestLicence.Name = "btnRequestLicence";
			this.btnRequestLicence.Size = new System.Drawing.Size(115, 25);
			this.btnRequestLicence.TabIndex = 18;
			this.btnRequestLicence.Text = "Request License";
			this.btnRequestLicence.UseVisualStyleBackColor = true;
			this.btnRequestLicence.Click += new System.EventHandler(this.BtnHostSelectionClick);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowse.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnBrowse.Enabled = false;
			this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBrowse.ForeColor = System.Drawing.Color.Black;
			this.btnBrowse.Location = new System.Drawing.Point(462, 22);
			this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(61, 25);
			this.btnBrowse.TabIndex = 20;
			this.btnBrowse.Text = "OK";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.txtLicenceFile);
			this.groupBox3.Controls.Add(this.btnBrowse);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox3.ForeColor = System.Drawing.Color.Blue;
			this.groupBox3.Location = new System.Drawing.Point(16, 272);
			this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox3.Size = new System.Drawing.Size(528, 53);
			this.groupBox3.TabIndex = 21;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "License File";
			// 
			// LicenceConfig
			// 
			this.AcceptButton = this.btnLicenceManager;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(566, 386);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btnRequestLicence);
			this.Controls.Add(this.btnLicensingServer);
			this.Controls.Add(this.panelError);
			this.Controls.Add(this.groupBoxLicFile);
			this.Controls.Add(this.groupBox_LicInfo);
			this.Controls.Add(this.grpBoxRlmHost);
			this.Controls.Add(this.grpBoxRlm);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnLicenceManager);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenceConfig";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Licensing";
			this.Load += new System.EventHandler(this.LicenceConfig_Load);
			this.grpBoxRlm.ResumeLayout(false);
			this.grpBoxRlm.PerformLayout();
			this.grpBoxRlmHost.ResumeLayout(false);
			this.grpBoxRlmHost.PerformLayout();
			this.groupBox_LicInfo.ResumeLayout(false);
			this.groupBoxLicFile.ResumeLayout(false);
			this.groupBoxLicFile.PerformLayout();
			this.panelError.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
