/*
 * Exposes a native licensing library to managed code through platform invoke. Each public static
 * method forwards its arguments to a private extern bound to a "_Proxy" entry point, using the
 * cdecl convention and ANSI strings, and returns the native int status unchanged. Strings go in as
 * null-terminated ANSI text, and StringBuilder arguments act as buffers that the native side
 * fills. Where the native function reports an integer through a pointer, the wrapper allocates
 * four bytes of unmanaged memory, passes the address as an int, reads the value back and frees the
 * block. The class holds no fields, so anything kept between calls lives in the native library.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace RLMHost.Licensing
{
  public class LicenseLibrary
  {
    /// <summary>
    /// Passed straight through as the mode argument of PaActivate. An enum marshals as its
    /// underlying int, so renumbering a member changes the value the native side receives.
    /// </summary>
    public enum ActivationMode
    {
      Mode0 = 0,
      Mode1 = 1,
      Mode2 = 2,
      Mode3 = 3
    }

    public enum InfoKind
    {
      Info0 = 0,
      Info1 = 1,
      Info2 = 2,
      Info3 = 3,
      Info4 = 4,
      Info5 = 5,
      Info6 = 6,
      Info7 = 7,
      Info8 = 8,
      Info9 = 9,
      Info10 = 10, // 0x0000000A
      Info11 = 11, // 0x0000000B
      Info12 = 12, // 0x0000000C
      Info13 = 13, // 0x0000000D
      Info14 = 14, // 0x0000000E
      Info15 = 15, // 0x0000000F
      Info16 = 16, // 0x00000010
      Info17 = 17, // 0x00000011
      Info18 = 18, // 0x00000012
    }

    /// <summary>
    /// Passed as an int to PaGetInstallationCode. The values 4 and 5 have no member, but a cast
    /// such as (InstallationCodeMode)4 still compiles and reaches the native call unchanged.
    /// </summary>
    public enum InstallationCodeMode
    {
      Mode0 = 0,
      Mode1 = 1,
      Mode2 = 2,
      Mode3 = 3,
      Mode6 = 6,
      Mode7 = 7,
      Mode8 = 8,
      Mode9 = 9,
      Mode10 = 10, // 0x0000000A
      Mode11 = 11, // 0x0000000B
      Mode12 = 12, // 0x0000000C
      Mode13 = 13, // 0x0000000D
      Mode14 = 14, // 0x0000000E
      Mode15 = 15, // 0x0000000F
      Mode16 = 16, // 0x00000010
      Mode17 = 17, // 0x00000011
      Mode18 = 18, // 0x00000012
      Mode19 = 19, // 0x00000013
    }

    /// <summary>
    /// Selects the attribute in SetAttrStr, SetAttrInt, GetAttrStr and GetAttrInt, and is marshaled
    /// as its int value, so the numbers here must match the ones the native side expects.
    /// </summary>
    public enum AttributeId
    {
      Attr0 = 0,
      Attr1 = 1,
      Attr2 = 2,
      Attr3 = 3,
      Attr4 = 4,
      Attr5 = 5,
      Attr6 = 6,
      Attr7 = 7,
      Attr8 = 8,
      Attr9 = 9,
      Attr10 = 10, // 0x0000000A
      Attr11 = 11, // 0x0000000B
      Attr12 = 12, // 0x0000000C
      Attr13 = 13, // 0x0000000D
      Attr14 = 14, // 0x0000000E
      Attr15 = 15, // 0x0000000F
      Attr16 = 16, // 0x00000010
      Attr17 = 17, // 0x00000011
      Attr18 = 18, // 0x00000012
      Attr19 = 19, // 0x00000013
      Attr20 = 20, // 0x00000014
      Attr21 = 21, // 0x00000015
      Attr22 = 22, // 0x00000016
      Attr23 = 23, // 0x00000017
      Attr24 = 24, // 0x00000018
      Attr25 = 25, // 0x00000019
      Attr26 = 26, // 0x0000001A
      Attr27 = 27, // 0x0000001B
      Attr28 = 28, // 0x0000001C
      Attr29 = 29, // 0x0000001D
      Attr30 = 30, // 0x0000001E
      Attr31 = 31, // 0x0000001F
      Attr32 = 32, // 0x00000020
      Attr33 = 33, // 0x00000021
      Attr34 = 34, // 0x00000022
      Attr35 = 35, // 0x00000023
      Attr36 = 36, // 0x00000024
      Attr37 = 37, // 0x00000025
      Attr38 = 38, // 0x00000026
      Attr39 = 39, // 0x00000027
      Attr40 = 40, // 0x00000028
      Attr41 = 41, // 0x00000029
      Attr42 = 42, // 0x0000002A
      Attr43 = 43, // 0x0000002B
    }

    public enum Toggle
    {
      Disabled = 0,
      Enabled = 1,
    }

    public enum Level
    {
      Level0 = 0,
      Level1 = 1,
      Level2 = 2,
      Level3 = 3,
    }

    /// <summary>
    /// The wrappers return a plain int, so callers cast it to compare, for example (ResultCode)(-3)
    /// is Error3. A value with no member, such as -50, still casts without error, but
    /// Enum.IsDefined returns false and ToString gives "-50". The numbering has gaps, for example
    /// -42 to -59 and -69 to -79.
    /// </summary>
    public enum ResultCode
    {
      /// <summary>
      /// Of all members only Success and Notice are non-negative; every other code is below zero.
      /// </summary>
      Success = 0,
      Notice = 10, // 0x0000000A
      Error1 = -1, // 0xFFFFFFFF
      Error2 = -2, // 0xFFFFFFFE
      Error3 = -3, // 0xFFFFFFFD
      Error4 = -4, // 0xFFFFFFFC
      Error5 = -5, // 0xFFFFFFFB
      Error6 = -6, // 0xFFFFFFFA
      Error7 = -7, // 0xFFFFFFF9
      Error8 = -8, // 0xFFFFFFF8
      Error9 = -9, // 0xFFFFFFF7
      Error10 = -10, // 0xFFFFFFF6
      Error11 = -11, // 0xFFFFFFF5
      Error12 = -12, // 0xFFFFFFF4
      Error13 = -13, // 0xFFFFFFF3
      Error14 = -14, // 0xFFFFFFF2
      Error15 = -15, // 0xFFFFFFF1
      Error16 = -16, // 0xFFFFFFF0
      Error17 = -17, // 0xFFFFFFEF
      Error18 = -18, // 0xFFFFFFEE
      Error19 = -19, // 0xFFFFFFED
      Error20 = -20, // 0xFFFFFFEC
      Error21 = -21, // 0xFFFFFFEB
      Error22 = -22, // 0xFFFFFFEA
      Error23 = -23, // 0xFFFFFFE9
      Error24 = -24, // 0xFFFFFFE8
      Error25 = -25, // 0xFFFFFFE7
      Error26 = -26, // 0xFFFFFFE6
      Error27 = -27, // 0xFFFFFFE5
      Error28 = -28, // 0xFFFFFFE4
      Error29 = -29, // 0xFFFFFFE3
      Error30 = -30, // 0xFFFFFFE2
      Error31 = -31, // 0xFFFFFFE1
      Error32 = -32, // 0xFFFFFFE0
      Error33 = -33, // 0xFFFFFFDF
      Error34 = -34, // 0xFFFFFFDE
      Error35 = -35, // 0xFFFFFFDD
      Error36 = -36, // 0xFFFFFFDC
      Error37 = -37, // 0xFFFFFFDB
      Error38 = -38, // 0xFFFFFFDA
      Error39 = -39, // 0xFFFFFFD9
      Error40 = -40, // 0xFFFFFFD8
      Error41 = -41, // 0xFFFFFFD7
      Error60 = -60, // 0xFFFFFFC4
      Error61 = -61, // 0xFFFFFFC3
      Error62 = -62, // 0xFFFFFFC2
      Error63 = -63, // 0xFFFFFFC1
      Error64 = -64, // 0xFFFFFFC0
      Error65 = -65, // 0xFFFFFFBF
      Error66 = -66, // 0xFFFFFFBE
      Error67 = -67, // 0xFFFFFFBD
      Error68 = -68, // 0xFFFFFFBC
      Error80 = -80, // 0xFFFFFFB0
      Error81 = -81, // 0xFFFFFFAF
      Error82 = -82, // 0xFFFFFFAE
      Error83 = -83, // 0xFFFFFFAD
      Error84 = -84, // 0xFFFFFFAC
      Error85 = -85, // 0xFFFFFFAB
      Error86 = -86, // 0xFFFFFFAA
      Error87 = -87, // 0xFFFFFFA9
      Error88 = -88, // 0xFFFFFFA8
      Error89 = -89, // 0xFFFFFFA7
      Error90 = -90, // 0xFFFFFFA6
      Error91 = -91, // 0xFFFFFFA5
      Error92 = -92, // 0xFFFFFFA4
      Error93 = -93, // 0xFFFFFFA3
      Error99 = -99, // 0xFFFFFF9D
    }

    /// <summary>
    /// The library is loaded on the first call to any of these externs, so a missing DLL shows up
    /// as DllNotFoundException only at that call. Cdecl must match the native export, otherwise a
    /// 32-bit process can end up with a corrupted stack after the call. EntryPoint decouples the
    /// managed name from the exported symbol.
    /// </summary>
    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgSetVendor_Proxy"
    )]
    private static extern int NativeSetVendor(
        [MarshalAs(UnmanagedType.LPStr)] string vendorId,
        [MarshalAs(UnmanagedType.LPStr)] string vendorCode);

    /// <summary>
    /// A null argument is marshaled as a null pointer rather than as an empty string, so the native
    /// side sees the two cases differently.
    /// </summary>
    public static int SetVendor(
    string vendorId,
    string vendorCode)
    {
      return NativeSetVendor(vendorId, vendorCode);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgGenerateDate_Proxy"
    )]
    private static extern int NativeGenerateDate(
        int days,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder date);

    /// <summary>
    /// The date text is written into the caller's StringBuilder. The marshaler sizes the native
    /// buffer from its Capacity, so the builder must be created large enough before the call.
    /// </summary>
    public static int GenerateDate(
      int days,
      StringBuilder date)
    {
      return NativeGenerateDate(days, date);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgExtractComponent_Proxy"
    )]
    private static extern int NativeExtractComponent(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder product,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder options,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder signature);

    /// <summary>
    /// Reads licenseFile and fills the six builders. Each one needs enough Capacity for its field,
    /// because the native side writes into buffers sized from those capacities.
    /// </summary>
    public static int ExtractComponent(
      string licenseFile,
      StringBuilder product,
      StringBuilder version,
      StringBuilder expiry,
      StringBuilder hostId,
      StringBuilder options,
      StringBuilder signature)
    {
      return NativeExtractComponent(licenseFile, product, version, expiry, hostId, options, signature);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgEnableComponent_Proxy"
    )]
    private static extern int NativeEnableComponent(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string expiry,
        [MarshalAs(UnmanagedType.LPStr)] string hostId,
        [MarshalAs(UnmanagedType.LPStr)] string options,
        [MarshalAs(UnmanagedType.LPStr)] string signature);

    /// <summary>
    /// Takes as input strings the same fields, in the same order, that ExtractComponent fills, so
    /// that method's builders can be passed on here with ToString().
    /// </summary>
    public static int EnableComponent(
      string licenseFile,
      string product,
      string version,
      string expiry,
      string hostId,
      string options,
      string signature)
    {
      return NativeEnableComponent(licenseFile, product, version, expiry, hostId, options, signature);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgDisableComponent_Proxy"
    )]
    private static extern int NativeDisableComponent(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string expiry,
        [MarshalAs(UnmanagedType.LPStr)] string hostId);

    /// <summary>
    /// Takes only the first five of the fields EnableComponent uses; options and signature are not
    /// sent.
    /// </summary>
    public static int DisableComponent(
      string licenseFile,
      string product,
      string version,
      string expiry,
      string hostId)
    {
      return NativeDisableComponent(licenseFile, product, version, expiry, hostId);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgEnableAllComponents_Proxy"
    )]
    private static extern int NativeEnableAllComponents(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] string key);

    public static int EnableAllComponents(
      string licenseFile,
      string key)
    {
      return NativeEnableAllComponents(licenseFile, key);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgValidateComponent_Proxy"
    )]
    private static extern int NativeValidateComponent(
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string expiry,
        [MarshalAs(UnmanagedType.LPStr)] string hostId,
        [MarshalAs(UnmanagedType.LPStr)] string options,
        [MarshalAs(UnmanagedType.LPStr)] string signature);

    /// <summary>
    /// Takes the same fields as EnableComponent without the license file path, so the check works
    /// on the values alone.
    /// </summary>
    public static int ValidateComponent(
      string product,
      string version,
      string expiry,
      string hostId,
      string options,
      string signature)
    {
      return NativeValidateComponent(product, version, expiry, hostId, options, signature);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgAuthorized_Proxy"
    )]
    private static extern int NativeAuthorized(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version);

    /// <summary>
    /// The int result is returned as is; compare it with ResultCode to tell success from the error
    /// codes.
    /// </summary>
    public static int Authorized(
      string licenseFile,
      string product,
      string version)
    {
      return NativeAuthorized(licenseFile, product, version);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgExpireDays_Proxy"
    )]
    private static extern int NativeExpireDays(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        int days);

    /// <summary>
    /// The value that days holds on entry is ignored. On return it holds whatever the native call
    /// wrote to the unmanaged int, unless the pointer conversion fails.
    /// </summary>
    public static int ExpireDays(
      string licenseFile,
      string product,
      string version,
      ref int days)
    {
      try
      {
        // Four bytes hold one Int32. AllocHGlobal does not zero the block, so days reflects only
        // what the native call actually wrote there.
        IntPtr pointer = Marshal.AllocHGlobal(4);

        // The address is narrowed to int for the native signature. In a 64-bit process the
        // IntPtr-to-int conversion throws OverflowException when the address does not fit in 32
        // bits. That exception derives from ArithmeticException and is caught below.
        int i = NativeExpireDays(licenseFile, product, version, (int)pointer);
        // The value must be read before FreeHGlobal; after the free the address no longer refers
        // to valid memory.
        days = Marshal.ReadInt32(pointer);
        Marshal.FreeHGlobal((IntPtr)pointer);
        return i;
      }
      catch (ArithmeticException)
      {
        // Reached only when the conversion throws, so the native function is never called. The
        // method returns 0 and leaves days with its value from the caller.
        return 0;
      }
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgConnect_Proxy"
    )]
    private static extern int NativeConnect();

    /// <summary>
    /// Takes no arguments. Any connection this opens is held by the native library, not by this
    /// class.
    /// </summary>
    public static int Connect()
    {
      return NativeConnect();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgTest_Proxy"
    )]
    private static extern int NativeTest(
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version);

    /// <summary>
    /// Forwards the product and version pair as ANSI strings; Checkout and Checkin take the same
    /// pair.
    /// </summary>
    public static int Test(
      string product,
      string version)
    {
      return NativeTest(product, version);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgCheckout_Proxy"
    )]
    private static extern int NativeCheckout(
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version);

    /// <summary>
    /// Returns the native status unchanged; no state is recorded on the managed side, so pairing a
    /// checkout with a later Checkin is up to the caller.
    /// </summary>
    public static int Checkout(
      string product,
      string version)
    {
      return NativeCheckout(product, version);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgCheckin_Proxy"
    )]
    private static extern int NativeCheckin(
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version);

    public static int Checkin(
      string product,
      string version)
    {
      return NativeCheckin(product, version);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgTimer_Proxy"
    )]
    private static extern int NativeTimer();

    /// <summary>
    /// Argumentless pass-through; the result is the native status only.
    /// </summary>
    public static int Timer()
    {
      return NativeTimer();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgDisconnect_Proxy"
    )]
    private static extern int NativeDisconnect();

    /// <summary>
    /// Argumentless pass-through returning the native status.
    /// </summary>
    public static int Disconnect()
    {
      return NativeDisconnect();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPing_Proxy"
    )]
    private static extern int NativePing();

    /// <summary>
    /// Argumentless pass-through returning the native status.
    /// </summary>
    public static int Ping()
    {
      return NativePing();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgShowClient_Proxy"
    )]
    private static extern int NativeShowClient(
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder userName,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostName,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder displayName,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder product,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
        int count);

    /// <summary>
    /// Fills five text buffers and returns a count through an unmanaged int. Unlike ExpireDays
    /// there is no catch, so an OverflowException from the pointer conversion reaches the caller
    /// and count keeps its old value.
    /// </summary>
    public static int ShowClient(
      StringBuilder userName,
      StringBuilder hostName,
      StringBuilder displayName,
      StringBuilder product,
      StringBuilder version,
      ref int count)
    {
      // One four-byte block for the native function to write the count into.
      IntPtr pointer = Marshal.AllocHGlobal(4);
      // The address goes in the position of the last native parameter, the one the extern declares
      // as int count.
      int i = NativeShowClient(userName, hostName, displayName, product, version, (int)pointer);
      // Copies the native result into the ref parameter before the block is released.
      count = Marshal.ReadInt32(pointer);
      Marshal.FreeHGlobal((IntPtr)pointer);
      return i;
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgShowServer_Proxy"
    )]
    private static extern int NativeShowServer(
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder product,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder server,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
        int count,
        int inUse,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder options,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder signature);

    /// <summary>
    /// Fills six text buffers and returns two integers, count and inUse, through two separate
    /// unmanaged blocks.
    /// </summary>
    public static int ShowServer(
      StringBuilder product,
      StringBuilder version,
      StringBuilder server,
      StringBuilder hostId,
      ref int count,
      ref int inUse,
      StringBuilder options,
      StringBuilder signature)
    {
      IntPtr pointer1 = Marshal.AllocHGlobal(4);
      IntPtr pointer2 = Marshal.AllocHGlobal(4);
      // pointer1 sits in the count position and pointer2 in the inUse position. The reads below
      // follow the same order, so swapping the arguments would swap the two outputs.
      int i = NativeShowServer(product, version, server, hostId, (int)pointer1, (int)pointer2, options, signature);
      // Both values are read before either block is freed.
      count = Marshal.ReadInt32(pointer1);
      inUse = Marshal.ReadInt32(pointer2);
      Marshal.FreeHGlobal((IntPtr)pointer1);
      Marshal.FreeHGlobal((IntPtr)pointer2);
      return i;
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgShowServerDetail_Proxy"
    )]
    private static extern int NativeShowServerDetail(
        int index,
        int handle,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder startTime,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder address,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder displayName,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder detail,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder product,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
        int count);

    /// <summary>
    /// Returns four integers through unmanaged blocks: index, handle, port and count, in that
    /// order. Their input values are ignored and replaced.
    /// </summary>
    public static int ShowServerDetail(
      ref int index,
      ref int handle,
      StringBuilder startTime,
      ref int port,
      StringBuilder address,
      StringBuilder displayName,
      StringBuilder detail,
      StringBuilder product,
      StringBuilder version,
      ref int count)
    {
      IntPtr pointer1 = Marshal.AllocHGlobal(4);
      IntPtr pointer2 = Marshal.AllocHGlobal(4);
      IntPtr pointer3 = Marshal.AllocHGlobal(4);
      IntPtr pointer4 = Marshal.AllocHGlobal(4);
      // pointer3 goes between startTime and address, matching the port position in the extern; the
      // four pointers must keep these positions for the reads below to match.
      int i = NativeShowServerDetail((int)pointer1, (int)pointer2, startTime, (int)pointer3, address, displayName, detail, product, version, (int)pointer4);
      // All four reads happen before any free, so each value comes from memory that is still
      // allocated.
      index = Marshal.ReadInt32(pointer1);
      handle = Marshal.ReadInt32(pointer2);
      port = Marshal.ReadInt32(pointer3);
      count = Marshal.ReadInt32(pointer4);
      Marshal.FreeHGlobal((IntPtr)pointer1);
      Marshal.FreeHGlobal((IntPtr)pointer2);
      Marshal.FreeHGlobal((IntPtr)pointer3);
      Marshal.FreeHGlobal((IntPtr)pointer4);
      return i;
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgShutdown_Proxy"
    )]
    private static extern int NativeShutdown();

    /// <summary>
    /// Argumentless pass-through returning the native status.
    /// </summary>
    public static int Shutdown()
    {
      return NativeShutdown();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgRestart_Proxy"
    )]
    private static extern int NativeRestart();

    /// <summary>
    /// Argumentless pass-through returning the native status.
    /// </summary>
    public static int Restart()
    {
      return NativeRestart();
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgGetLastErrorString_Proxy"
    )]
    private static extern int NativeGetLastErrorString(
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

    /// <summary>
    /// The message is written into the caller's builder, sized from its Capacity; the int return is
    /// separate from the text.
    /// </summary>
    public static int GetLastErrorString(
      StringBuilder message)
    {
      return NativeGetLastErrorString(message);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgArc4_Proxy"
    )]
    private static extern int NativeArc4(
        int length,
        [MarshalAs(UnmanagedType.LPStr)] string key,
        [MarshalAs(UnmanagedType.LPStr)] string input,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder output);

    /// <summary>
    /// The key and input strings go in as ANSI text and the result is written into output, which
    /// needs enough Capacity for it. The length value is passed through unchanged.
    /// </summary>
    public static int Arc4(
      int length,
      string key,
      string input,
      StringBuilder output)
    {
      return NativeArc4(length, key, input, output);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgDash_Proxy"
    )]
    private static extern int NativeDash(
        int length,
        [MarshalAs(UnmanagedType.LPStr)] string input,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder output);

    /// <summary>
    /// Same shape as Arc4 without a key: length and input go in, output is filled.
    /// </summary>
    public static int Dash(
      int length,
      string input,
      StringBuilder output)
    {
      return NativeDash(length, input, output);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgEnableComponentLine_Proxy"
    )]
    private static extern int NativeEnableComponentLine(
        [MarshalAs(UnmanagedType.LPStr)] string licenseFile,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder licenseLine);

    /// <summary>
    /// licenseLine is a StringBuilder, and StringBuilder arguments marshal in and out. Its current
    /// text is sent to the native side, and whatever the native side leaves in the buffer is copied
    /// back.
    /// </summary>
    public static int EnableComponentLine(
      string licenseFile,
      StringBuilder licenseLine)
    {
      return NativeEnableComponentLine(licenseFile, licenseLine);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaActivate_Proxy"
    )]
    private static extern int NativePaActivate(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        LicenseLibrary.ActivationMode mode,
        [MarshalAs(UnmanagedType.LPStr)] string activationKey,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string installationCode,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder licenseText,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder errorText);

    /// <summary>
    /// Sends host, port, the activation mode as its int value, the key, product, version and
    /// installation code. The native side fills licenseText and errorText, so both builders need
    /// room before the call.
    /// </summary>
    public static int PaActivate(
      string host,
      int port,
      LicenseLibrary.ActivationMode mode,
      string activationKey,
      string product,
      string version,
      string installationCode,
      StringBuilder licenseText,
      StringBuilder errorText)
    {
      return NativePaActivate(host, port, mode, activationKey, product, version, installationCode, licenseText, errorText);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaGetInstallationCode_Proxy"
    )]
    private static extern int NativePaGetInstallationCode(
        LicenseLibrary.InstallationCodeMode mode,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder installationCode);

    /// <summary>
    /// The installation code comes back in a builder. PaActivate and the two key methods take the
    /// code as a string, so pass installationCode.ToString() to them.
    /// </summary>
    public static int PaGetInstallationCode(
      LicenseLibrary.InstallationCodeMode mode,
      StringBuilder installationCode)
    {
      return NativePaGetInstallationCode(mode, installationCode);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaGetDemoActivationKeys_Proxy"
    )]
    private static extern int NativePaGetDemoActivationKeys(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string installationCode,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart1,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart2,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart3);

    /// <summary>
    /// Sends the host, product, version and installation code and fills three key-part builders.
    /// These builders can be passed directly to PaAssembleKeys, which takes the same three
    /// StringBuilder parts.
    /// </summary>
    public static int PaGetDemoActivationKeys(
      string host,
      int port,
      string product,
      string version,
      string installationCode,
      StringBuilder keyPart1,
      StringBuilder keyPart2,
      StringBuilder keyPart3)
    {
      return NativePaGetDemoActivationKeys(host, port, product, version, installationCode, keyPart1, keyPart2, keyPart3);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaGetPaidActivationKeys_Proxy"
    )]
    private static extern int NativePaGetPaidActivationKeys(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] string activationKey,
        [MarshalAs(UnmanagedType.LPStr)] string product,
        [MarshalAs(UnmanagedType.LPStr)] string version,
        [MarshalAs(UnmanagedType.LPStr)] string installationCode,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart1,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart2,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart3);

    /// <summary>
    /// Same as PaGetDemoActivationKeys with an added activationKey input placed after the port.
    /// </summary>
    public static int PaGetPaidActivationKeys(
      string host,
      int port,
      string activationKey,
      string product,
      string version,
      string installationCode,
      StringBuilder keyPart1,
      StringBuilder keyPart2,
      StringBuilder keyPart3)
    {
      return NativePaGetPaidActivationKeys(host, port, activationKey, product, version, installationCode, keyPart1, keyPart2, keyPart3);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaAssembleKeys_Proxy"
    )]
    private static extern int NativePaAssembleKeys(
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart1,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart2,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyPart3,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder licenseLine);

    /// <summary>
    /// All four arguments are StringBuilders, so each is marshaled in both directions. The three
    /// parts are sent with their current text, and licenseLine receives the native result.
    /// </summary>
    public static int PaAssembleKeys(
      StringBuilder keyPart1,
      StringBuilder keyPart2,
      StringBuilder keyPart3,
      StringBuilder licenseLine)
    {
      return NativePaAssembleKeys(keyPart1, keyPart2, keyPart3, licenseLine);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaDecodeKey_Proxy"
    )]
    private static extern int NativePaDecodeKey(
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder key,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder product,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder options);

    /// <summary>
    /// key is a StringBuilder, so its text is sent in and may be written back; product, version,
    /// hostId and options are filled by the native side.
    /// </summary>
    public static int PaDecodeKey(
      StringBuilder key,
      StringBuilder product,
      StringBuilder version,
      StringBuilder hostId,
      StringBuilder options)
    {
      return NativePaDecodeKey(key, product, version, hostId, options);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaShutdown_Proxy"
    )]
    private static extern int NativePaShutdown(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] string password);

    /// <summary>
    /// Sends host, port and password to the native side as plain ANSI and int arguments; the
    /// managed side does nothing more.
    /// </summary>
    public static int PaShutdown(
      string host,
      int port,
      string password)
    {
      return NativePaShutdown(host, port, password);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaRestart_Proxy"
    )]
    private static extern int NativePaRestart(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] string password);

    /// <summary>
    /// Same arguments as PaShutdown; only the native entry point differs.
    /// </summary>
    public static int PaRestart(
      string host,
      int port,
      string password)
    {
      return NativePaRestart(host, port, password);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgPaShowlog_Proxy"
    )]
    private static extern int NativePaShowlog(
        [MarshalAs(UnmanagedType.LPStr)] string host,
        int port,
        [MarshalAs(UnmanagedType.LPStr)] string password,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder log);

    /// <summary>
    /// The log text goes into the caller's builder, which must be created with enough Capacity for
    /// the output.
    /// </summary>
    public static int PaShowlog(
      string host,
      int port,
      string password,
      StringBuilder log)
    {
      return NativePaShowlog(host, port, password, log);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgSetAttrStr_Proxy"
    )]
    private static extern int NativeSetAttrStr(
        LicenseLibrary.AttributeId attribute,
        [MarshalAs(UnmanagedType.LPStr)] string value);

    /// <summary>
    /// The attribute id is sent as its int value and the string as ANSI text.
    /// </summary>
    public static int SetAttrStr(
      LicenseLibrary.AttributeId attribute,
      string value)
    {
      return NativeSetAttrStr(attribute, value);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgSetAttrInt_Proxy"
    )]
    private static extern int NativeSetAttrInt(
        LicenseLibrary.AttributeId attribute,
        int value);

    /// <summary>
    /// The value is passed by value; unlike GetAttrInt, no unmanaged memory is needed.
    /// </summary>
    public static int SetAttrInt(
      LicenseLibrary.AttributeId attribute,
      int value)
    {
      return NativeSetAttrInt(attribute, value);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgGetAttrStr_Proxy"
    )]
    private static extern int NativeGetAttrStr(
        LicenseLibrary.AttributeId attribute,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder value);

    /// <summary>
    /// The attribute's text is written into the caller's builder, sized from its Capacity.
    /// </summary>
    public static int GetAttrStr(
      LicenseLibrary.AttributeId attribute,
      StringBuilder value)
    {
      return NativeGetAttrStr(attribute, value);
    }

    [DllImport("psprolib.dll",
      CallingConvention = CallingConvention.Cdecl,
      CharSet = CharSet.Ansi,
      EntryPoint = "sgGetAttrInt_Proxy"
    )]
    private static extern int NativeGetAttrInt(
        LicenseLibrary.AttributeId attribute,
        int value);

    /// <summary>
    /// Uses the same four-byte pointer pattern as ExpireDays, but without a catch. A failed pointer
    /// conversion throws to the caller, and value keeps its old content.
    /// </summary>
    public static int GetAttrInt(
      LicenseLibrary.AttributeId attribute,
      ref int value)
    {
      IntPtr pointer = Marshal.AllocHGlobal(4);
      // The address is passed where the extern declares int value; the native side writes the
      // attribute through it.
      int i = NativeGetAttrInt(attribute, (int)pointer);
      // Read before the free on the next line, since the block is invalid afterwards.
      value = Marshal.ReadInt32(pointer);
      Marshal.FreeHGlobal((IntPtr)pointer);
      return i;
    }
  }
}
