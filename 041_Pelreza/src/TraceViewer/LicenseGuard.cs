/*
 * Runs licensing checks at start-up. Type initialisation binds three native entry points, choosing
 * the library path by process bitness. The constructor reads the command line, a license-file path
 * and a registry key to set demo and browser modes, builds the FeatureGate and queues a delayed
 * COM notification on the thread pool. CheckLicense then tests the gate and may call Licensieren,
 * which passes AviKey to the main window and reads the remaining evaluation days. It kills the
 * process on non-arithmetic exceptions, and exit handlers added by the License setter finish and
 * dispose the gate.
 */
namespace TraceViewer
{
    #region namespaces
    using Microsoft.Win32;
    using Pelreza.SpeedTrace.Migration;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    #endregion

    internal class LicenseGuard : IDisposable
    {
        #region constructor

        /// <summary>
        /// The first path is the default, and a 64-bit process (pointer size 8) replaces it with a
        /// second entry before binding. The property getter is bound with Unicode marshalling, so
        /// its StringBuilder receives wide characters, while the other two use ANSI.
        /// </summary>
        static LicenseGuard()
        {
            var dllPath = StringTable.ReadString(119268);
            if (IntPtr.Size == 8)
            {
                dllPath = StringTable.ReadString(119287);
            }
            _DeregTraceDelegate = TextMatcher.GetNativeFunction<DeregTrace>(StringTable.ReadString(119310), dllPath, CharSet.Ansi);
            _TraceDelegate = TextMatcher.GetNativeFunction<DTrace>(StringTable.ReadString(119349), dllPath, CharSet.Ansi);
            _GetTracePropDelegate = TextMatcher.GetNativeFunction<GetTraceProp>(StringTable.ReadString(119380), dllPath, CharSet.Unicode);
        }

        /// <summary>
        /// When IsTorderel is set, no License is created, so License stays null.
        /// </summary>
        public LicenseGuard(Control control, string applicationId, string applicationName, string aviKeyCode)
        {
            Control = control;
            AviKey = aviKeyCode;

            var cmd = Environment.CommandLine.ToLower();
            var licenseFile = SpeedTraceConfiguration.GetBestPath(StringTable.ReadString(119413));
            var xcopy = cmd.Contains(StringTable.ReadString(115893));
            var license = cmd.Contains(StringTable.ReadString(119138));

            // IsDemoMode is static, so each new instance overwrites it for the whole process.
            IsDemoMode = xcopy;

            // This switch discards the located license file, so the check below falls back to the
            // configured path.
            if (Environment.CommandLine.ToLower().Contains(StringTable.ReadString(115884)))
            {
                licenseFile = string.Empty;
            }

            // A path that is empty or names no existing file falls back to
            // SpeedTraceConfiguration.LicenseFile.
            if (string.IsNullOrEmpty(licenseFile) || !File.Exists(licenseFile))
            {
                licenseFile = SpeedTraceConfiguration.LicenseFile;
            }

            // IsTorderel is static and must be set before construction to take effect; otherwise
            // the registry check, License creation and the COM notification all run.
            if (!IsTorderel)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(StringTable.ReadString(119436)))
                {
                    // An existing key under HKEY_LOCAL_MACHINE counts the same as the command-line
                    // flag already read into license.
                    if (key != null) license = true;
                }

                // Browser mode is switched on only when no license file is found and neither flag
                // nor IsXCopyVersion is set. For example, a missing file with xcopy, license and
                // IsXCopyVersion all false sets it, while the same case with the registry key
                // present leaves it off.
                if ((string.IsNullOrEmpty(licenseFile) || !File.Exists(licenseFile)) | xcopy | license)
                {
                    if (!IsXCopyVersion && !xcopy && !license)
                        ApplicationState.BrowserMode = true;
                }

                // With no control the form argument is null, and licensee and key are passed
                // empty.
                License = CreateLicensing(Control?.FindForm(), licenseFile, "", "", applicationId, applicationName);
                if (License != null) License.LicenseRequest += new InvokeCallback(Form_LicenseRequest);

                // The queued work waits five seconds before sending, so the constructor returns at
                // once.
                ThreadPool.QueueUserWorkItem(NotifyCOMServer);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Stays -1 until a check reads the evaluation days from the gate or from the native
        /// property.
        /// </summary>
        internal static int EvalDaysLeft { get; private set; } = -1;

        public static bool IsBundle { get; set; } = false;

        public static bool IsXCopyVersion { get; set; } = false;

        public static bool IsTorderel { get; set; } = false;

        private Control Control { get; }

        public string AviKey { get; }

        internal FeatureGate License
        {
            get
            {
                return licensing;
            }
            // Every assignment adds one more subscription to both exit events. EnableRaisingEvents
            // must be true for Process.Exited to be raised.
            set
            {
                licensing = value;
                AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
                var process = Process.GetCurrentProcess();
                process.EnableRaisingEvents = true; // enable raising the exited event
                process.Exited += Process_Exited;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Reads License, so it must run after construction; with IsTorderel set it returns before
        /// touching anything.
        /// </summary>
        internal void CheckLicense()
        {
            try
            {
                if (IsTorderel)
                {
                    return;
                }
                var hostId = License?.HostId?.ToString();
                // A missing host id, or one found as a substring of a string-table entry, forces
                // browser mode.
                if (hostId == null || StringTable.ReadString(119057).Contains(hostId))
                    License.IsBrowserMode = true;

                // In browser mode Licensieren runs outside the inner try, so its exceptions reach
                // the outer handlers. An OverflowException from parsing the day count is an
                // ArithmeticException and is ignored, while a FormatException or the
                // NotSupportedException it throws kills the process.
                if (BrowserMode)
                {
                    Trace.WriteLine(StringTable.ReadString(119082));
                    License.IsBrowserMode = true;
                    Licensieren();
                    return;
                }
                Trace.WriteLine(StringTable.ReadString(119093));
                // Days are read before Lizenziert, so EvalDaysLeft is set even when the license is
                // valid.
                EvalDaysLeft = License.EvaluierungTageRestlich;
                if (!License.Lizenziert(true))
                {
                    Trace.WriteLine(StringTable.ReadString(119104));
                    // An xcopy build stops after a failed check without calling Licensieren.
                    if (IsXCopyVersion == false)
                    {
                        try
                        {
                            Licensieren();
                        }
                        catch
                        {
                            // Licensieren failed, and the application exits only if the gate still
                            // reports no license.
                            if (License.Lizenziert(true) == false) System.Windows.Forms.Application.Exit();
                        }
                    }
                }
            }
            catch (DllNotFoundException)
            {
                // A missing native library ends the process at once, as does any non-arithmetic
                // exception below.
                Process.GetCurrentProcess().Kill();
            }
            catch (ArithmeticException)
            {               // nix machen, nicht rausschmeissen, weil Arithmetic-Verstoss auch durch Bug verursacht sein kann
            }
            catch (Exception)
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        #endregion

        #region COMServerAccess

        /// <summary>
        /// Invokes a method named by a string-table entry on the COM object with the JSON text and
        /// returns its boolean result; a null result or a failure gives false. Reading
        /// LicenseComObject first fills _TraceProcessingClass, which InvokeMember needs. An
        /// InvalidComObjectException wrapped in another exception is rethrown unwrapped.
        /// </summary>
        private bool NotifyCOMServerSpeedTraceProcess(string jsonString)
        {
            try
            {
                if (LicenseComObject != null)
                {
                    var parameters = new object[] { jsonString };
                    var result = _TraceProcessingClass.InvokeMember(StringTable.ReadString(119115), BindingFlags.InvokeMethod, null, LicenseComObject, parameters);
                    return result != null ? (bool)result : false;
                }

                return false;
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                return false;
            }
            catch (Exception ex)
            {
                if (ex.InnerException is System.Runtime.InteropServices.InvalidComObjectException)
                {
                    throw ex.InnerException;
                }

                return false;
            }
        }

        /// <summary>
        /// Runs on a pool thread and waits 5000 ms. It then builds JSON-style text from
        /// string-table fragments, the product, the version, the command-line arguments and the
        /// host id. Every exception is swallowed.
        /// </summary>
        private void SendCOMServerNotification()
        {
            try
            {
                Thread.Sleep(5000);

                var hostId = License?.HostId;
                var commandLineArgs = new List<string>(Environment.GetCommandLineArgs());
                // Element 0 is the program path and is dropped, so with no arguments the joined
                // list is empty.
                var args = commandLineArgs.GetRange(1, commandLineArgs.Count - 1);
                var jsonString = StringTable.ReadString(119149) + License.Produkt + StringTable.ReadString(119166) + License.Version + StringTable.ReadString(119177) + string.Join(StringTable.ReadString(87389), args.ToArray()) + StringTable.ReadString(119188) + hostId;

                var success = NotifyCOMServerSpeedTraceProcess(jsonString);
            }
            catch { }
        }

        /// <summary>
        /// Adapts SendCOMServerNotification to the WaitCallback signature that
        /// ThreadPool.QueueUserWorkItem expects.
        /// </summary>
        void NotifyCOMServer(object state)
        {
            SendCOMServerNotification();
        }

        /// <summary>
        /// Each read goes through GetTraceProcessingInstance, which reuses the instance once
        /// created. Creation errors are traced and yield null.
        /// </summary>
        public static object LicenseComObject
        {
            get
            {
                try
                {
                    return GetTraceProcessingInstance();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    return null;
                }
            }
        }

        public static bool IsDemoMode
        {
            get { return isDemoMode; }
            set { isDemoMode = value; }
        }

        /// <summary>
        /// A true value is cached, but while it is false each read rescans the command line for the
        /// same entry the constructor reads into its license flag. Setting it true also turns on
        /// ApplicationState.BrowserMode.
        /// </summary>
        public static bool IsTraceEnabled
        {
            get
            {
                if (traceEnabled) return true;
                string cmd = Environment.CommandLine.ToLower();
                var enabled = cmd.Contains(StringTable.ReadString(119138));
                traceEnabled = enabled;
                return traceEnabled;
            }
            set
            {
                traceEnabled = value;
                if (traceEnabled)
                {
                    ApplicationState.BrowserMode = true;
                }
            }
        }

        #region delegates

        delegate uint DeregTrace(string aKeyCode, IntPtr aHWnd);

        delegate uint DTrace(string aKeyCode, IntPtr aHWnd);

        /// <summary>
        /// aResultLen passes the buffer capacity in and gets the needed or written length back.
        /// </summary>
        delegate uint GetTraceProp(string aPropName, StringBuilder aResult, ref uint aResultLen);

        #endregion

        static readonly DTrace _TraceDelegate;
        static readonly DeregTrace _DeregTraceDelegate;
        static readonly GetTraceProp _GetTracePropDelegate;

        /// <summary>
        /// Shared by all instances, and both must be set for the cached object to be reused.
        /// </summary>
        static object _TraceProcessing;
        static Type _TraceProcessingClass = null;

        static bool isDemoMode;
        static bool traceEnabled;

        FeatureGate licensing;

        bool BrowserMode
        {
            get
            {
                return License.IsBrowserMode;
            }
        }

        /// <summary>
        /// Looks up a COM class by ProgID and creates it with nonPublic true. An unregistered
        /// ProgID returns null without caching, so the next call tries again.
        /// </summary>
        static object GetTraceProcessingInstance()
        {
            if (_TraceProcessing != null && _TraceProcessingClass != null)
            {
                return _TraceProcessing;
            }

            var info = StringTable.ReadString(96035);
            Trace.WriteLine(StringTable.ReadString(96112) + info);

            var procObject = Type.GetTypeFromProgID(StringTable.ReadString(96125));
            if (procObject == null) return null;

            _TraceProcessingClass = procObject;
            Trace.WriteLine(string.Format(StringTable.ReadString(96206), procObject, procObject.Assembly, procObject.Assembly.Location));
            var instance = Activator.CreateInstance(procObject, true);
            _TraceProcessing = instance;
            Trace.WriteLine(StringTable.ReadString(96239));
            return instance;
        }
        #endregion

        #region method give_me_more_license_time

        /// <summary>
        /// Outside browser mode it only refreshes EvalDaysLeft from the gate. In browser mode it
        /// sends AviKey to the main window, on the control's thread when the control exists and on
        /// the calling thread otherwise. It then reads the day count from a native property and
        /// sets LimitedMode_Datapool.
        /// </summary>
        void Licensieren()
        {
            var context = new WindowCallbackContext();
            context.Owner = this;
            Trace.WriteLine(StringTable.ReadString(119201));
            if (!License.IsBrowserMode)
            {
                Trace.WriteLine(StringTable.ReadString(119212));
                EvalDaysLeft = License.EvaluierungTageRestlich;
                return;
            }

            context.TargetProcess = Process.GetCurrentProcess();
            StringBuilder b;
            uint nLen;
            try
            {
                Action<object> sendAviKey = context.SendAviKeyToWindow;
                if (Control != null && Control.Created)
                {
                    TextMatcher.InvokeOnControl(Control, sendAviKey, Array.Empty<object>());
                }
                else
                {
                    sendAviKey(null);
                }
            }
            catch (Exception)
            {
                // Any failure while sending the key becomes a NotSupportedException, which
                // CheckLicense handles.
                throw new NotSupportedException(StringTable.ReadString(119225));
            }

            b = new StringBuilder();
            nLen = (uint)b.Capacity;

            // The read takes two passes. A new StringBuilder has capacity 16, so a 40-character
            // value makes the call return 234 with nLen set to 40; the buffer then grows to 40 and
            // the call repeats.
            if (_GetTracePropDelegate(StringTable.ReadString(119232), b, ref nLen) == 234) // ERROR_MORE_DATA
            {
                b.EnsureCapacity((int)nLen);
                _GetTracePropDelegate(StringTable.ReadString(119232), b, ref nLen);
            }
            // A zero length leaves EvalDaysLeft unchanged, and int.Parse throws on text that is
            // not a whole number.
            if (nLen != 0)
            {
                EvalDaysLeft = int.Parse(b.ToString());
            }
            // Zero or fewer days, including the -1 start value when nothing was read, queries a
            // second property the same way.
            if (EvalDaysLeft <= 0)
            {
                b = new StringBuilder();
                nLen = (uint)b.Capacity;

                if (_GetTracePropDelegate(StringTable.ReadString(119251), b, ref nLen) == 234) // ERROR_MORE_DATA
                {
                    b.EnsureCapacity((int)nLen);
                    _GetTracePropDelegate(StringTable.ReadString(119251), b, ref nLen);
                }
            }
            License.LimitedMode_Datapool = true;
        }
        #endregion

        #region implementation of courtesies
        /// <summary>
        /// Errors from Finish are swallowed so that Dispose still runs; CurrentDomain_ProcessExit
        /// does the same on domain exit.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            if (License != null)
            {
                try
                {
                    License.Finish();
                }
                catch { }
                ((IDisposable)License).Dispose();
            }
        }

        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            if (License != null)
            {
                try
                {
                    License.Finish();
                }
                catch { }
                ((IDisposable)License).Dispose();
            }
        }

        /// <summary>
        /// Off the control's thread it re-invokes itself there through Control.Invoke; on that
        /// thread it kills the current process.
        /// </summary>
        void Form_LicenseRequest(object sender, bool result)
        {
            if (TextMatcher.IsInvokeRequired(Control))
            {
                Control.Invoke(new InvokeCallback(Form_LicenseRequest), new object[] { sender, result });
            }
            else
            {
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// The last argument is false when the command line holds the same switch that sets demo
        /// mode in the constructor.
        /// </summary>
        FeatureGate CreateLicensing(Form form, string licenseFile, string licensee, string key, string applicationId, string applicationName)
        {
            var cmd = Environment.CommandLine.ToLower();
            var browserMode = cmd.Contains(StringTable.ReadString(115893));

            return new ApplicationState(form, licenseFile, licensee, key, applicationId, applicationName, !browserMode);
        }

        #endregion

        /// <summary>
        /// Exit handlers added by the License setter stay subscribed after this call.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)License)?.Dispose();
        }

        /// <summary>
        /// Carries the process and owner into a delegate, so SendAviKeyToWindow can run through
        /// InvokeOnControl.
        /// </summary>
        private sealed class WindowCallbackContext
        {
            public Process TargetProcess;
            public LicenseGuard Owner;

            internal void SendAviKeyToWindow(object state)
            {
                // MainWindowHandle is IntPtr.Zero when the process has no main window, and the
                // native call and SetForegroundWindow still receive that value.
                var hWnd = TargetProcess.MainWindowHandle;
                Trace.WriteLine(StringTable.ReadString(119900));
                _TraceDelegate(Owner.AviKey, hWnd);
                NativeMethods.SetForegroundWindow(hWnd);
            }
        }
    }
}
