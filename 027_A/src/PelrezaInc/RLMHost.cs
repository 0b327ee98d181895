/*
 * Hosts a remoting server that forwards RLM licensing calls from other processes over an IPC
 * channel to the native Reprise library. StartMain builds the single host, whose constructor
 * registers the channel and publishes the object, then installs exit and console-close handlers
 * that kill the process, and finally blocks the main thread forever. Remote callers first get ids
 * from rlm_init and rlm_checkout, which are recorded in two sets, each guarded by a lock on
 * itself. Every later call passes its ids through ToHandle or ToLicense, which reject nonzero ids
 * the host never issued, while rlm_checkin and rlm_close remove an id from its set before
 * releasing it natively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.InteropServices;
using Reprise;
using System.Windows.Forms;

namespace PelrezaInc
{
    partial class RLMHost : MarshalByRefObject, IRLM, IMessageFilter
    {
        //Delegate for event handler
        public delegate void ConsoleEventHandler(ConsoleEvent consoleEvent);
        /// <summary>
        /// Values match the event codes Windows passes to a console control handler, for example 2
        /// when the console window is closed.
        /// </summary>
        public enum ConsoleEvent
        {
            CTRL_C = 0,
            CTRL_BREAK = 1,
            CTRL_CLOSE = 2,
            CTRL_LOGOFF = 5,
            CTRL_SHUTDOWN = 6
        }

        [DllImport("kernel32.dll")]
        static extern bool SetConsoleCtrlHandler(ConsoleEventHandler callback, bool add); 

        /// <summary>
        /// Held in a static field so the delegate handed to native code stays reachable and is not
        /// garbage collected while Windows can still call it.
        /// </summary>
        private static ConsoleEventHandler consoleHandler;

        /// <summary>
        /// Left null here, so Init publishes the object under an empty URI.
        /// </summary>
        private string ServiceName = null;
        private int Port = 8345;

        /// <summary>
        /// Native session ids returned by rlm_init; lookups and updates lock on the set itself
        /// because remoting calls can arrive on several threads.
        /// </summary>
        private readonly HashSet<long> handles = new HashSet<long>();
        /// <summary>
        /// Native license ids returned by rlm_checkout, guarded the same way as handles.
        /// </summary>
        private readonly HashSet<long> licenses = new HashSet<long>();

        /// <summary>
        /// Zero is passed through unchecked as IntPtr.Zero, so callers can send 0 where the native
        /// call accepts no handle; any other id must have come from rlm_init, otherwise an
        /// ArgumentException is thrown.
        /// </summary>
        private IntPtr ToHandle(long handle)
        {
            lock (handles)
            {
                if (handle != 0 && !handles.Contains(handle))
                    throw new ArgumentException("Unknown RLM handle.", "handle");
            }
            return new IntPtr(handle);
        }

        /// <summary>
        /// Same rule as ToHandle, applied to ids issued by rlm_checkout.
        /// </summary>
        private IntPtr ToLicense(long license)
        {
            lock (licenses)
            {
                if (license != 0 && !licenses.Contains(license))
                    throw new ArgumentException("Unknown RLM license.", "license");
            }
            return new IntPtr(license);
        }

        private RLMHost()
        {
            Init();
        }

        /// <summary>
        /// Any failure while registering the channel or publishing the object is swallowed, so the
        /// process keeps running even if no client can reach it.
        /// </summary>
        private void Init()
        {
            int p = Port;
            try
            {
                OpenPort(p);
                RemotingServices.Marshal(this, ServiceName ?? "");               
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Keeps the process alive; remote calls are served on the channel's own threads, not on
        /// this one.
        /// </summary>
        private void ContinueRunning()
        {
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private void OpenPort(int port)
        {
            RegisterIpcService(port);

        }

        /// <summary>
        /// With the default Port of 8345 the channel is registered under the port name "Port=8345",
        /// which clients must use in their IPC URL.
        /// </summary>
        private void RegisterIpcService(int p)
        {
            IpcChannel IC = new IpcChannel(string.Format(@"Port={0}", p));
            ChannelServices.RegisterChannel(IC, false);
        }        


        /// <summary>
        /// A null lease means the published object never expires, so clients are not disconnected
        /// after a period of inactivity.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Test()
        {
            
        }

        /// <summary>
        /// Runs on ProcessExit and kills the process outright instead of letting shutdown continue.
        /// </summary>
        static void Exception(object sender, System.EventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Order matters: the host must exist, and so the channel must be registered, before the
        /// thread blocks in ContinueRunning, because nothing runs on this thread afterwards.
        /// </summary>
        private static void StartMain(string[] args)
        {
            RLMHost main = new RLMHost();
            Process.GetCurrentProcess().EnableRaisingEvents = true;
            Application.AddMessageFilter(main);
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(Exception);
            //Handle the closing of the window
            consoleHandler = new ConsoleEventHandler((ConsoleEvent consoleEvent) =>
            {
                // Any console event, such as CTRL_CLOSE when the window is closed, is printed and
                // then ends the process immediately, so the handler never returns normally.
                Console.WriteLine(consoleEvent);
                Process.GetCurrentProcess().Kill();
            });
            SetConsoleCtrlHandler(consoleHandler, true);
            main.ContinueRunning();
        }

        /// <summary>
        /// A zero result from the native call is returned as-is and not recorded, so later calls
        /// with it are treated as having no handle.
        /// </summary>
        public long rlm_init(string lfPath, string progPath, string licString)
        {
            long handle = Rlm.rlm_init(lfPath, progPath, licString).ToInt64();
            if (handle != 0)
            {
                lock (handles)
                {
                    handles.Add(handle);
                }
            }
            return handle;
        }

        public int rlm_stat(long handle)
        {
            return Rlm.rlm_stat(ToHandle(handle));
        }

        /// <summary>
        /// The handle is validated first; a nonzero license is recorded so that the getters and
        /// rlm_checkin will accept it.
        /// </summary>
        public long rlm_checkout(long handle, string product, string version, int count)
        {
            long license = Rlm.rlm_checkout(ToHandle(handle), product, version, count).ToInt64();
            if (license != 0)
            {
                lock (licenses)
                {
                    licenses.Add(license);
                }
            }
            return license;
        }

        public int rlm_license_stat(long license)
        {
            return Rlm.rlm_license_stat(ToLicense(license));
        }

        /// <summary>
        /// Zero or unknown ids return silently; because the id is removed under the lock before the
        /// native call, two checkins of the same id release it only once, and native errors are
        /// swallowed.
        /// </summary>
        public void rlm_checkin(long license)
        {
            if (license != 0)
            {
                lock (licenses)
                {
                    if (!licenses.Remove(license))
                        return;
                }
                try
                {
                    Rlm.rlm_checkin(new IntPtr(license));
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Mirrors rlm_checkin for session handles: each recorded handle is closed natively at most
        /// once.
        /// </summary>
        public void rlm_close(long handle)
        {
            if (handle != 0)
            {
                lock (handles)
                {
                    if (!handles.Remove(handle))
                        return;
                }
                try
                {
                    Rlm.rlm_close(new IntPtr(handle));
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Either id may be zero; sarray is handed unchanged to the native call, and the returned
        /// pointer is converted with MarshalToString.
        /// </summary>
        public string rlm_errstring(long handle, long license, byte[] sarray)
        {
            return Rlm.MarshalToString(Rlm.rlm_errstring(ToHandle(handle), ToLicense(license), sarray));
        }

        public int rlm_get_attr_health(long handle)
        {
            return Rlm.rlm_get_attr_health(ToHandle(handle));
        }

        /// <summary>
        /// The string getters below all follow this pattern: validate the license id, call the
        /// native getter, and convert the returned pointer with MarshalToString.
        /// </summary>
        public string rlm_license_contract(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_contract(ToLicense(license)));
        }

        public string rlm_license_customer(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_customer(ToLicense(license)));
        }

        public string rlm_license_exp(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_exp(ToLicense(license)));
        }

        /// <summary>
        /// The integer getters below return the native result unchanged once the license id has
        /// been validated.
        /// </summary>
        public int rlm_license_exp_days(long license)
        {
            return Rlm.rlm_license_exp_days(ToLicense(license));
        }

        public int rlm_license_goodonce(long license)
        {
            return Rlm.rlm_license_goodonce(ToLicense(license));
        }

        public int rlm_license_hold(long license)
        {
            return Rlm.rlm_license_hold(ToLicense(license));
        }

        public string rlm_license_hostid(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_hostid(ToLicense(license)));
        }

        public string rlm_license_issued(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_issued(ToLicense(license)));
        }

        public string rlm_license_issuer(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_issuer(ToLicense(license)));
        }

        public int rlm_license_max_roam(long license)
        {
            return Rlm.rlm_license_max_roam(ToLicense(license));
        }

        public int rlm_license_max_share(long license)
        {
            return Rlm.rlm_license_max_share(ToLicense(license));
        }

        public int rlm_license_min_timeout(long license)
        {
            return Rlm.rlm_license_min_timeout(ToLicense(license));
        }

        public int rlm_license_named_user_count(long license)
        {
            return Rlm.rlm_license_named_user_count(ToLicense(license));
        }

        public int rlm_license_named_user_min_hours(long license)
        {
            return Rlm.rlm_license_named_user_min_hours(ToLicense(license));
        }        

        public string rlm_license_options(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_options(ToLicense(license)));
        }

        public string rlm_license_platforms(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_platforms(ToLicense(license)));
        }

        public string rlm_license_product(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_product(ToLicense(license)));
        }

        public int rlm_license_roaming(long license)
        {
            return Rlm.rlm_license_roaming(ToLicense(license));
        }

        public string rlm_license_server(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_server(ToLicense(license)));
        }

        public int rlm_license_share(long license)
        {
            return Rlm.rlm_license_share(ToLicense(license));
        }

        public int rlm_license_soft_limit(long license)
        {
            return Rlm.rlm_license_soft_limit(ToLicense(license));
        }

        public string rlm_license_start(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_start(ToLicense(license)));
        }

        public int rlm_license_type(long license)
        {
            return Rlm.rlm_license_type(ToLicense(license));
        }

        public int rlm_license_tz(long license)
        {
            return Rlm.rlm_license_tz(ToLicense(license));
        }

        public string rlm_license_ver(long license)
        {
            return Rlm.MarshalToString(Rlm.rlm_license_ver(ToLicense(license)));
        }

        /// <summary>
        /// Prints each message number and returns true, which tells Windows Forms to consume the
        /// message so it is never dispatched.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            Console.WriteLine(m.Msg);
            return true;
        }
    }
}
