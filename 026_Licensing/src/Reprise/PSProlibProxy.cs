/*
 * Exposes a native licensing library, psprolib64.dll, to .NET code as public static methods, each
 * forwarding to one exported cdecl entry point, plus enums giving the integer codes the native
 * side uses for activation types, attributes, date checks, errors, ID types, languages and license
 * types. Most public methods pass their arguments straight through: string values go in as ANSI
 * text and StringBuilder buffers come back filled by the native call. The five methods with ref
 * int parameters instead allocate four-byte unmanaged blocks, pass each block's address as an int,
 * read the 32-bit results back and free the blocks. Results are the native int status, which
 * callers compare against SG_ERRORS; the class holds no state of its own.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Reprise
{
    /// <summary>
    /// PSProlib64 method references
    /// </summary>
    public class PSProlibProxy
    {
        /// <summary>
        /// Passed to sgPaActivate and marshaled as its underlying int, so declaration order fixes
        /// the values: demo node 0, paid node 1, demo float 2, paid float 3.
        /// </summary>
        public enum SG_ACTIVATETYPE
        {
            SG_ACTIVATE_DEMO_NODE,
            SG_ACTIVATE_PAID_NODE,
            SG_ACTIVATE_DEMO_FLOAT,
            SG_ACTIVATE_PAID_FLOAT
        }

        /// <summary>
        /// Selects the setting that sgSetAttrStr, sgSetAttrInt, sgGetAttrStr and sgGetAttrInt act
        /// on; members are numbered implicitly from 0 in declaration order, so inserting or
        /// reordering a member shifts every later value sent to native code.
        /// </summary>
        public enum SG_ATTRTYPE
        {
            SG_ATTR_DEFAULT_ID,
            SG_ATTR_IPHONE_ID,
            SG_ATTR_ANDROID_ID,
            SG_ATTR_BLACKBERRY_ID,
            /// <summary>
            /// SG_ATTR_ETHERNET_ID is 4 here while SG_IDTYPE_ETHERNET is 6, so values of the two
            /// enums do not line up and cannot be converted into each other by casting.
            /// </summary>
            SG_ATTR_ETHERNET_ID,
            SG_ATTR_HOSTNAME_ID,
            SG_ATTR_IPADDRESS_ID,
            SG_ATTR_USERNAME_ID,
            SG_ATTR_COUNTRY_ID,
            SG_ATTR_INET6_ID,
            SG_ATTR_VSN_ID,
            SG_ATTR_VENDOR_ID,
            SG_ATTR_ANY_ID,
            SG_ATTR_HOSTID_ID,
            SG_ATTR_MACINTOSH_ID,
            SG_ATTR_METERED_ID,
            SG_ATTR_COMPOSITE_ID,
            /// <summary>
            /// SG_ATTR_OS_ID (17) follows SG_ATTR_COMPOSITE_ID (16), the reverse of the order of
            /// SG_IDTYPE_OS and SG_IDTYPE_COMPOSITE.
            /// </summary>
            SG_ATTR_OS_ID,
            SG_ATTR_LOGFILE_PATH,
            SG_ATTR_DISALLOW_IDTYPE,
            SG_ATTR_DISALLOW_ALL_IDTYPE,
            SG_ATTR_ALLOW_IDTYPE,
            SG_ATTR_ALLOW_ALL_IDTYPE,
            SG_ATTR_LICENSETYPE,
            SG_ATTR_VENDOR_ROUTINE,
            SG_ATTR_VENDOR_LIBRARY,
            SG_ATTR_RELEASE,
            SG_ATTR_ARCHITECTURE,
            SG_ATTR_LANGUAGE,
            SG_ATTR_EXE_PATH,
            SG_ATTR_NULL,
            SG_ATTR_TCP_TIMEOUT,
            SG_ATTR_RETRY_INTERVAL,
            SG_ATTR_RETRY_COUNT,
            SG_ATTR_DISABLE_ALARM,
            SG_ATTR_LICENSE_FILE,
            SG_ATTR_MAXIMUM_TIMEDIFF,
            SG_ATTR_DISABLE_ENV,
            SG_ATTR_VENDOR_RECONNECT_EXIT,
            SG_ATTR_VENDOR_RECONNECT,
            SG_ATTR_VENDOR_RECONNECT_COMPLETE,
            SG_ATTR_VENDOR_RECONNECT_CHECKOUT_FAIL,
            SG_ATTR_DATECHECK,
            /// <summary>
            /// As the last member, SG_ATTR_DISABLE_LANG has the value 43.
            /// </summary>
            SG_ATTR_DISABLE_LANG
        }

        /// <summary>
        /// Values are 0 and 1; no method here takes this enum as a parameter type, so it reaches
        /// native code only after a caller converts it to int.
        /// </summary>
        public enum SG_DATECHECK
        {
            SG_DATECHECK_STANDARD,
            SG_DATECHECK_EXTENDED
        }

        /// <summary>
        /// Explicit values match the native return codes: 0 for success, 10 for authorized, and
        /// negatives for failures in groups with gaps (-1 to -41, -60 to -68, -80 to -93, then
        /// -99). The wrappers return plain int, so a caller casts, e.g. (SG_ERRORS)(-61) gives
        /// SG_SERVERNORESPOND; an unlisted code still casts but prints as a number.
        /// </summary>
        public enum SG_ERRORS
        {
            SG_SUCCESS = 0,
            /// <summary>
            /// The only positive code, so a test of result &lt; 0 separates failures from both
            /// SG_SUCCESS and SG_AUTHORIZED.
            /// </summary>
            SG_AUTHORIZED = 10,
            SG_TARGET_FILE_NOT_FOUND = -1,
            SG_NOT_AUTHORIZED_FOR_COMPONENT = -2,
            SG_NOT_AUTHORIZED_FOR_VERSION = -3,
            SG_COMPONENT_EXPIRED = -4,
            SG_CANT_CREATE_TARGET_FILE = -5,
            SG_CANT_GET_ID = -6,
            SG_INVALID_CERTIFICATE = -7,
            SG_INVALID_TARGET_INFORMATION = -8,
            SG_NO_MORE_COMPONENTS_IN_FILE = -9,
            SG_NO_COMPONENT_MATCHING_ID = -10,
            SG_COMPONENT_NAME_TOO_LONG = -11,
            SG_CANT_WRITE_TO_TARGET_FILE = -12,
            SG_CANT_READ_TARGET_FILE = -13,
            SG_INVALID_ID_LENGTH = -14,
            SG_CANT_CREATE_TEMPORARY_FILE = -15,
            SG_CANT_OPEN_TEMPORARY_FILE = -16,
            SG_CANT_DELETE_TARGET_FILE = -17,
            SG_CANT_RENAME_TARGET_FILE = -18,
            SG_CANT_READ_TEXT_FILE = -19,
            SG_CANT_WRITE_TEXT_FILE = -20,
            SG_CANT_DELETE_TEXT_FILE = -21,
            SG_CANT_RENAME_TEXT_FILE = -22,
            SG_TEXT_FILE_NOT_FOUND = -23,
            SG_NO_COMPONENT_FOUND_IN_FILE = -24,
            SG_NO_FREE_SLOTS = -25,
            SG_INVALID_TIMEOUT = -26,
            SG_VERSION_LENGTH_TOO_LONG = -27,
            SG_IDTYPE_NOT_SUPPORTED = -28,
            SG_BAD_LICENSETYPE = -29,
            SG_ATTRTYPE_NOT_SUPPORTED = -30,
            SG_ATTRTYPE_INVALID = -31,
            SG_CANT_CREATE_LOGFILE = -32,
            SG_LOGFILE_NOT_SET = -33,
            SG_INVALID_OPTION_FOR_LICENSETYPE = -34,
            SG_NO_MORE_CLIENT_COMPONENTS = -35,
            SG_NO_MORE_SERVER_COMPONENTS = -36,
            SG_INVALID_LICENSE_KEY = -37,
            SG_VERSION_NOT_NUMERIC = -38,
            SG_NOT_A_CALLABLE_OBJECT = -39,
            SG_SYSTEM_CLOCK_SET_BACK = -40,
            SG_NO_MORE_SERVER_DETAIL = -41,
            SG_INVALID_LICENSE_COUNT = -60,
            SG_SERVERNORESPOND = -61,
            SG_BADCOMMUNICATION = -62,
            SG_INVALIDHOST = -63,
            SG_BADCONNECT = -64,
            SG_BADREAD = -65,
            SG_BADWRITE = -66,
            SG_MAXSERVERCONNECTIONS = -67,
            SG_LOSTCONNECT = -68,
            SG_ALL_LICENSES_IN_USE = -80,
            SG_NO_SUCH_COMPONENT = -81,
            SG_NOT_LICENSED_FOR_VERSION = -82,
            SG_ALREADY_CHECKED_OUT = -83,
            SG_NOT_CHECKED_OUT = -84,
            SG_TIMEDIFF_TOO_LARGE = -85,
            SG_COMPONENT_NOT_AVAILABLE = -86,
            SG_COMPONENT_ALREADY_ISSUED = -87,
            SG_BAD_PASSWORD = -88,
            SG_CANT_QUERY_SQLDB = -89,
            SG_CANT_CONNECT_TO_SQLDB = -90,
            SG_WRONG_SERVER = -91,
            SG_REJECTED = -92,
            SG_NOLOG = -93,
            SG_UNKNOWN_ERROR = -99
        }

        /// <summary>
        /// Values 4 and 5 are unassigned: SG_IDTYPE_ETHERNET is set to 6 and each following member
        /// adds one, so SG_IDTYPE_HOSTNAME is 7 and SG_IDTYPE_COMPOSITE is 19. Only
        /// sgPaGetInstallationCode takes this enum; the component methods take idtype as a string.
        /// </summary>
        public enum SG_IDTYPE
        {
            SG_IDTYPE_DEFAULT,
            SG_IDTYPE_IPHONE,
            SG_IDTYPE_ANDROID,
            SG_IDTYPE_BLACKBERRY,
            SG_IDTYPE_ETHERNET = 6,
            SG_IDTYPE_HOSTNAME,
            SG_IDTYPE_IPADDRESS,
            SG_IDTYPE_USERNAME,
            SG_IDTYPE_COUNTRY,
            SG_IDTYPE_INET6,
            SG_IDTYPE_VSN,
            SG_IDTYPE_VENDOR,
            SG_IDTYPE_ANY,
            SG_IDTYPE_HOSTID,
            SG_IDTYPE_MACINTOSH,
            SG_IDTYPE_METERED,
            SG_IDTYPE_OS,
            SG_IDTYPE_COMPOSITE
        }

        /// <summary>
        /// Members run from 0 to 18 in declaration order; no method here takes this enum as a
        /// parameter type.
        /// </summary>
        public enum SG_LANGUAGE
        {
            SG_LANGUAGE_DEFAULT,
            SG_LANGUAGE_GER,
            SG_LANGUAGE_ENG,
            SG_LANGUAGE_SPA,
            SG_LANGUAGE_FRA,
            SG_LANGUAGE_ITA,
            SG_LANGUAGE_TUR,
            SG_LANGUAGE_KOR,
            SG_LANGUAGE_POR,
            SG_LANGUAGE_DEU,
            SG_LANGUAGE_DET,
            SG_LANGUAGE_RUM,
            SG_LANGUAGE_UKR,
            SG_LANGUAGE_SRP,
            SG_LANGUAGE_SWE,
            SG_LANGUAGE_DAN,
            SG_LANGUAGE_SLO,
            SG_LANGUAGE_SLV,
            SG_LANGUAGE_JPN
        }

        /// <summary>
        /// Values 0 through 3 in declaration order; no method here takes this enum as a parameter
        /// type.
        /// </summary>
        public enum SG_LICENSETYPE
        {
            SG_LICENSETYPE_DEFAULT,
            SG_LICENSETYPE_EXTERNAL,
            SG_LICENSETYPE_INTERNAL,
            SG_LICENSETYPE_FLOATING
        }

        // Import methods
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgSetVendor_Proxy")]
        private static extern int sgSetVendor_Proxy(string routine, string library);

        /// <summary>
        /// Like every import in this class, the entry point is bound by name from psprolib64.dll
        /// when first called, uses cdecl so the caller clears the arguments, passes string as a
        /// read-only ANSI pointer and StringBuilder as a writable ANSI buffer sized from the
        /// builder's Capacity, so datestr must have room for the full date text.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgGenerateDate_Proxy")]
        private static extern int sgGenerateDate_Proxy(int days, StringBuilder datestr);

        /// <summary>
        /// All six StringBuilder arguments are output buffers; each needs enough Capacity before
        /// the call.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgExtractComponent_Proxy")]
        private static extern int sgExtractComponent_Proxy(string target, StringBuilder component, StringBuilder version, StringBuilder idstring, StringBuilder idtype, StringBuilder expires, StringBuilder certificate);

        /// <summary>
        /// Every argument is input only, so nothing comes back here except the status.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgEnableComponent_Proxy")]
        private static extern int sgEnableComponent_Proxy(string target, string component, string version, string idstring, string idtype, string expires, string certificate);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgDisableComponent_Proxy")]
        private static extern int sgDisableComponent_Proxy(string target, string component, string version, string idstring, string idtype);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgEnableAllComponents_Proxy")]
        private static extern int sgEnableAllComponents_Proxy(string target, string file);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgValidateComponent_Proxy")]
        private static extern int sgValidateComponent_Proxy(string component, string version, string idstring, string idtype, string expires, string certificate);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgAuthorized_Proxy")]
        private static extern int sgAuthorized_Proxy(string target, string component, string version);

        /// <summary>
        /// numdays is declared int, but sgExpireDays passes the address of an unmanaged block in it
        /// and reads the day count back from that address.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgExpireDays_Proxy")]
        private static extern int sgExpireDays_Proxy(string target, string component, string version, int numdays);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgConnect_Proxy")]
        private static extern int sgConnect_Proxy();

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgTest_Proxy")]
        private static extern int sgTest_Proxy(string component, string version);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgCheckout_Proxy")]
        private static extern int sgCheckout_Proxy(string component, string version);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgCheckin_Proxy")]
        private static extern int sgCheckin_Proxy(string component, string version);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgTimer_Proxy")]
        private static extern int sgTimer_Proxy();

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgDisconnect_Proxy")]
        private static extern int sgDisconnect_Proxy();

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPing_Proxy")]
        private static extern int sgPing_Proxy();

        /// <summary>
        /// count is an address passed as int, as with sgExpireDays; the five StringBuilder buffers
        /// receive the client details.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgShowClient_Proxy")]
        private static extern int sgShowClient_Proxy(StringBuilder serverhost, StringBuilder clienthost, StringBuilder user, StringBuilder component, StringBuilder version, int count);

        /// <summary>
        /// count and current are both addresses passed as int; sgShowServer reads each back after
        /// the call.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgShowServer_Proxy")]
        private static extern int sgShowServer_Proxy(StringBuilder component, StringBuilder version, StringBuilder id, StringBuilder idtype, int count, int current, StringBuilder expires, StringBuilder certificate);

        /// <summary>
        /// thread_id, sockfd, pid and count are addresses passed as int, read back by
        /// sgShowServerDetail; the other parameters are output buffers.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgShowServerDetail_Proxy")]
        private static extern int sgShowServerDetail_Proxy(int thread_id, int sockfd, StringBuilder ip, int pid, StringBuilder process, StringBuilder user, StringBuilder host, StringBuilder component, StringBuilder version, int count);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgShutdown_Proxy")]
        private static extern int sgShutdown_Proxy();

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgRestart_Proxy")]
        private static extern int sgRestart_Proxy();

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgGetLastErrorString_Proxy")]
        private static extern int sgGetLastErrorString_Proxy(StringBuilder errorstring);

        /// <summary>
        /// direction is forwarded as a plain int; key and instring go in, outstring must be large
        /// enough for the result.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgArc4_Proxy")]
        private static extern int sgArc4_Proxy(int direction, string key, string instring, StringBuilder outstring);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgDash_Proxy")]
        private static extern int sgDash_Proxy(int direction, string instring, StringBuilder outstring);

        /// <summary>
        /// componentline is passed as a StringBuilder, so the native call receives a writable
        /// buffer, not a read-only string.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgEnableComponentLine_Proxy")]
        private static extern int sgEnableComponentLine_Proxy(string target, StringBuilder componentline);

        /// <summary>
        /// activatetype is marshaled as its int value; outsrv and outlic are output buffers.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaActivate_Proxy")]
        private static extern int sgPaActivate_Proxy(string web, int port, SG_ACTIVATETYPE activatetype, string cust, string component, string version, string email, StringBuilder outsrv, StringBuilder outlic);

        /// <summary>
        /// The SG_IDTYPE value goes over as its int, e.g. SG_IDTYPE_HOSTNAME as 7.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaGetInstallationCode_Proxy")]
        private static extern int sgPaGetInstallationCode_Proxy(SG_IDTYPE idtype, StringBuilder icode);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaGetDemoActivationKeys_Proxy")]
        private static extern int sgPaGetDemoActivationKeys_Proxy(string web, int port, string component, string version, string email, StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaGetPaidActivationKeys_Proxy")]
        private static extern int sgPaGetPaidActivationKeys_Proxy(string web, int port, string cust, string component, string version, string email, StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey);

        /// <summary>
        /// All four arguments are writable buffers, including the three key arguments.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaAssembleKeys_Proxy")]
        private static extern int sgPaAssembleKeys_Proxy(StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey, StringBuilder componentline);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaDecodeKey_Proxy")]
        private static extern int sgPaDecodeKey_Proxy(StringBuilder licensekey, StringBuilder component, StringBuilder version, StringBuilder idtype, StringBuilder expires);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaShutdown_Proxy")]
        private static extern int sgPaShutdown_Proxy(string web, int port, string password);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaRestart_Proxy")]
        private static extern int sgPaRestart_Proxy(string web, int port, string password);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgPaShowlog_Proxy")]
        private static extern int sgPaShowlog_Proxy(string web, int port, string password, StringBuilder logfile);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgSetAttrStr_Proxy")]
        private static extern int sgSetAttrStr_Proxy(SG_ATTRTYPE attr, string valstr);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgSetAttrInt_Proxy")]
        private static extern int sgSetAttrInt_Proxy(SG_ATTRTYPE attr, int valint);

        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgGetAttrStr_Proxy")]
        private static extern int sgGetAttrStr_Proxy(SG_ATTRTYPE attr, StringBuilder valstr);

        /// <summary>
        /// valint carries an address, not a value; sgGetAttrInt supplies it and reads the result
        /// from it.
        /// </summary>
        [DllImport("psprolib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sgGetAttrInt_Proxy")]
        private static extern int sgGetAttrInt_Proxy(SG_ATTRTYPE attr, int valint);

        /// <summary>
        /// methods accessible outside this class
        /// </summary>
        public static int sgSetVendor(string routine, string library)
        {
            // Forwards both names unchanged and returns the native status.
            return sgSetVendor_Proxy(routine, library);
        }

        public static int sgGenerateDate(int days, StringBuilder datestr)
        {
            return sgGenerateDate_Proxy(days, datestr);
        }

        public static int sgExtractComponent(string target, StringBuilder component, StringBuilder version, StringBuilder idstring, StringBuilder idtype, StringBuilder expires, StringBuilder certificate)
        {
            return sgExtractComponent_Proxy(target, component, version, idstring, idtype, expires, certificate);
        }

        public static int sgEnableComponent(string target, string component, string version, string idstring, string idtype, string expires, string certificate)
        {
            return sgEnableComponent_Proxy(target, component, version, idstring, idtype, expires, certificate);
        }

        public static int sgDisableComponent(string target, string component, string version, string idstring, string idtype)
        {
            return sgDisableComponent_Proxy(target, component, version, idstring, idtype);
        }

        public static int sgEnableAllComponents(string target, string file)
        {
            return sgEnableAllComponents_Proxy(target, file);
        }

        public static int sgValidateComponent(string component, string version, string idstring, string idtype, string expires, string certificate)
        {
            return sgValidateComponent_Proxy(component, version, idstring, idtype, expires, certificate);
        }

        public static int sgAuthorized(string target, string component, string version)
        {
            return sgAuthorized_Proxy(target, component, version);
        }

        /// <summary>
        /// Returns the native status and, on success of the pointer conversion, writes the day
        /// count into numdays.
        /// </summary>
        public static int sgExpireDays(string target, string component, string version, ref int numdays)
        {
            try
            {
                // Four bytes hold one 32-bit int; memory from AllocHGlobal is not moved by the
                // garbage collector, so the address stays valid for the whole native call.
                IntPtr daysPtr = Marshal.AllocHGlobal(4);
                // The explicit IntPtr-to-int conversion throws OverflowException when the address
                // is outside int range, which is possible in a 64-bit process; OverflowException
                // derives from ArithmeticException and lands in the catch below.
                int result = sgExpireDays_Proxy(target, component, version, (int)daysPtr);
                // Reads the 32-bit value at the block; numdays is assigned only on this path.
                numdays = Marshal.ReadInt32(daysPtr);
                // Frees the block once the value has been copied out, so the address must not be
                // used after this line.
                Marshal.FreeHGlobal(daysPtr);

                return result;
            }
            catch (ArithmeticException)
            {
                // Reached when the conversion throws; returns 0 and leaves numdays at the value
                // the caller passed in.
                return 0;
            }
        }

        public static int sgConnect()
        {
            return sgConnect_Proxy();
        }

        public static int sgTest(string component, string version)
        {
            return sgTest_Proxy(component, version);
        }

        public static int sgCheckout(string component, string version)
        {
            return sgCheckout_Proxy(component, version);
        }

        public static int sgCheckin(string component, string version)
        {
            return sgCheckin_Proxy(component, version);
        }

        public static int sgTimer()
        {
            return sgTimer_Proxy();
        }

        public static int sgDisconnect()
        {
            return sgDisconnect_Proxy();
        }

        public static int sgPing()
        {
            return sgPing_Proxy();
        }

        /// <summary>
        /// Same pointer-as-int pattern as sgExpireDays but with no catch, so an OverflowException
        /// from the conversion goes to the caller.
        /// </summary>
        public static int sgShowClient(StringBuilder serverhost, StringBuilder clienthost, StringBuilder user, StringBuilder component, StringBuilder version, ref int count)
        {
            IntPtr countPrt = Marshal.AllocHGlobal(4);
            int result = sgShowClient_Proxy(serverhost, clienthost, user, component, version, (int)countPrt);
            // count is read from the block after the call and before the block is freed; the order
            // matters because freed memory cannot be read.
            count = Marshal.ReadInt32(countPrt);
            Marshal.FreeHGlobal(countPrt);

            return result;
        }

        /// <summary>
        /// Uses two separate four-byte blocks so count and current each get their own address.
        /// </summary>
        public static int sgShowServer(StringBuilder component, StringBuilder version, StringBuilder id, StringBuilder idtype, ref int count, ref int current, StringBuilder expires, StringBuilder certificate)
        {
            IntPtr countPrt = Marshal.AllocHGlobal(4);
            IntPtr currentPtr = Marshal.AllocHGlobal(4);
            // Both addresses are converted to int in the call, so either conversion can throw
            // before the native entry point runs.
            int result = sgShowServer_Proxy(component, version, id, idtype, (int)countPrt, (int)currentPtr, expires, certificate);
            count = Marshal.ReadInt32(countPrt);
            current = Marshal.ReadInt32(currentPtr);

            // Both blocks are freed only after both values have been read.
            Marshal.FreeHGlobal(countPrt);
            Marshal.FreeHGlobal(currentPtr);

            return result;
        }

        /// <summary>
        /// Four blocks are allocated, one per ref int, then read back in the same order and freed.
        /// </summary>
        public static int sgShowServerDetail(ref int thread_id, ref int sockfd, StringBuilder ip, ref int pid, StringBuilder process, StringBuilder user, StringBuilder host, StringBuilder component, StringBuilder version, ref int count)
        {
            IntPtr thread_idPrt = Marshal.AllocHGlobal(4);
            IntPtr sockfdPrt = Marshal.AllocHGlobal(4);
            IntPtr pidPrt = Marshal.AllocHGlobal(4);
            IntPtr countPrt = Marshal.AllocHGlobal(4);

            // ip, process, user, host, component and version are buffers filled in place; their
            // Capacity sets how much text each can take.
            int result = sgShowServerDetail_Proxy((int)thread_idPrt, (int)sockfdPrt, ip, (int)pidPrt, process, user, host, component, version, (int)countPrt);

            // Each ref parameter is overwritten from its block, so values the caller passed in are
            // not sent to native code.
            thread_id = Marshal.ReadInt32(thread_idPrt);
            sockfd = Marshal.ReadInt32(sockfdPrt);
            pid = Marshal.ReadInt32(pidPrt);
            count = Marshal.ReadInt32(countPrt);

            Marshal.FreeHGlobal(thread_idPrt);
            Marshal.FreeHGlobal(sockfdPrt);
            Marshal.FreeHGlobal(pidPrt);
            Marshal.FreeHGlobal(countPrt);


            return result;
        }

        public static int sgShutdown()
        {
            return sgShutdown_Proxy();
        }

        public static int sgRestart()
        {
            return sgRestart_Proxy();
        }

        /// <summary>
        /// errorstring is filled by the native call; give it enough Capacity for the message.
        /// </summary>
        public static int sgGetLastErrorString(StringBuilder errorstring)
        {
            return sgGetLastErrorString_Proxy(errorstring);
        }

        /// <summary>
        /// Forwards direction, key and instring as they are; the result text appears in outstring.
        /// </summary>
        public static int sgArc4(int direction, string key, string instring, StringBuilder outstring)
        {
            return sgArc4_Proxy(direction, key, instring, outstring);
        }

        /// <summary>
        /// Same shape as sgArc4 without a key; outstring receives the result.
        /// </summary>
        public static int sgDash(int direction, string instring, StringBuilder outstring)
        {
            return sgDash_Proxy(direction, instring, outstring);
        }

        /// <summary>
        /// componentline goes over as a writable buffer, so its contents may differ after the call.
        /// </summary>
        public static int sgEnableComponentLine(string target, StringBuilder componentline)
        {
            return sgEnableComponentLine_Proxy(target, componentline);
        }

        /// <summary>
        /// Forwards all nine arguments in order; the results appear in the outsrv and outlic
        /// buffers.
        /// </summary>
        public static int sgPaActivate(string web, int port, SG_ACTIVATETYPE activatetype, string cust, string component, string version, string email, StringBuilder outsrv, StringBuilder outlic)
        {
            return sgPaActivate_Proxy(web, port, activatetype, cust, component, version, email, outsrv, outlic);
        }

        /// <summary>
        /// icode receives the installation code text for the chosen ID type.
        /// </summary>
        public static int sgPaGetInstallationCode(SG_IDTYPE idtype, StringBuilder icode)
        {
            return sgPaGetInstallationCode_Proxy(idtype, icode);
        }

        /// <summary>
        /// installationcode, licensekey and activationkey are buffers filled by the native call.
        /// </summary>
        public static int sgPaGetDemoActivationKeys(string web, int port, string component, string version, string email, StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey)
        {
            return sgPaGetDemoActivationKeys_Proxy(web, port, component, version, email, installationcode, licensekey, activationkey);
        }

        /// <summary>
        /// Same as sgPaGetDemoActivationKeys with an added cust argument ahead of component.
        /// </summary>
        public static int sgPaGetPaidActivationKeys(string web, int port, string cust, string component, string version, string email, StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey)
        {
            return sgPaGetPaidActivationKeys_Proxy(web, port, cust, component, version, email, installationcode, licensekey, activationkey);
        }

        /// <summary>
        /// Takes the three key buffers and writes the combined line into componentline.
        /// </summary>
        public static int sgPaAssembleKeys(StringBuilder installationcode, StringBuilder licensekey, StringBuilder activationkey, StringBuilder componentline)
        {
            return sgPaAssembleKeys_Proxy(installationcode, licensekey, activationkey, componentline);
        }

        /// <summary>
        /// Fills component, version, idtype and expires from licensekey.
        /// </summary>
        public static int sgPaDecodeKey(StringBuilder licensekey, StringBuilder component, StringBuilder version, StringBuilder idtype, StringBuilder expires)
        {
            return sgPaDecodeKey_Proxy(licensekey, component, version, idtype, expires);
        }

        public static int sgPaShutdown(string web, int port, string password)
        {
            return sgPaShutdown_Proxy(web, port, password);
        }

        public static int sgPaRestart(string web, int port, string password)
        {
            return sgPaRestart_Proxy(web, port, password);
        }

        /// <summary>
        /// logfile receives the log text and needs enough Capacity for it.
        /// </summary>
        public static int sgPaShowlog(string web, int port, string password, StringBuilder logfile)
        {
            return sgPaShowlog_Proxy(web, port, password, logfile);
        }

        public static int sgSetAttrStr(SG_ATTRTYPE attr, string valstr)
        {
            return sgSetAttrStr_Proxy(attr, valstr);
        }

        /// <summary>
        /// The int value is passed directly, unlike sgGetAttrInt, which passes an address.
        /// </summary>
        public static int sgSetAttrInt(SG_ATTRTYPE attr, int valint)
        {
            return sgSetAttrInt_Proxy(attr, valint);
        }

        public static int sgGetAttrStr(SG_ATTRTYPE attr, StringBuilder valstr)
        {
            return sgGetAttrStr_Proxy(attr, valstr);
        }

        /// <summary>
        /// Reads an int attribute through a four-byte block whose address is passed as int, then
        /// copies it into valint and frees the block.
        /// </summary>
        public static int sgGetAttrInt(SG_ATTRTYPE attr, ref int valint)
        {
            IntPtr valintPtr = Marshal.AllocHGlobal(4);
            // The conversion of the address to int can throw OverflowException, which is not
            // caught here.
            int result = sgGetAttrInt_Proxy(attr, (int)valintPtr);
            valint = Marshal.ReadInt32(valintPtr);
            Marshal.FreeHGlobal(valintPtr);

            return result;
        }
    }
}
