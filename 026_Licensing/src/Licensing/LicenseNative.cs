/*
 * Exposes a native licensing library to managed code through one class of static methods. Each
 * public method forwards its arguments to a private extern declaration bound by name to an
 * exported entry point. Except for the catch path in ExpireDays, it returns that entry point's int
 * result unchanged. Strings are marshaled as ANSI null-terminated pointers, StringBuilder
 * arguments act as caller-sized text buffers, and the nested int-backed enums reach the native
 * side as their raw values. Methods with ref int outputs allocate a 4-byte unmanaged block per
 * output, pass its address as an int, then read the value back and free the block. The class holds
 * no fields and enforces no call order, so any state and sequencing rules live in the native
 * library.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// Has no fields and only static members, so nothing is shared between calls on the managed
    /// side. None of the wrappers synchronise, so behaviour under concurrent calls depends entirely
    /// on the native library.
    /// </summary>
    public sealed class LicenseNative
    {
        /// <summary>
        /// All externs here follow the same pattern. CharSet.Ansi with LPStr turns each string into
        /// a null-terminated byte string in the system ANSI code page, so characters outside that
        /// code page do not survive, and a null string arrives as a null pointer. Cdecl must match
        /// how the export was built, or a 32-bit process ends up with an unbalanced stack. The two
        /// debugger attributes make debuggers step over these methods and treat them as non-user
        /// code.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgSetVendor_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeSetVendor([MarshalAs(UnmanagedType.LPStr)] string vendor, [MarshalAs(UnmanagedType.LPStr)] string code);

        /// <summary>
        /// date is an output buffer. The marshaler hands native code a buffer sized from the
        /// StringBuilder's capacity and copies text back up to the first null, so the caller must
        /// set Capacity large enough beforehand.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgGenerateDate_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeGenerateDate(int days, [MarshalAs(UnmanagedType.LPStr)] StringBuilder date);

        /// <summary>
        /// One input string followed by six StringBuilder buffers. Each needs its own capacity set
        /// by the caller, because the marshaler does not grow a StringBuilder to fit what native
        /// code writes.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgExtractComponent_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeExtractComponent([MarshalAs(UnmanagedType.LPStr)] string line, [MarshalAs(UnmanagedType.LPStr)] StringBuilder name, [MarshalAs(UnmanagedType.LPStr)] StringBuilder version, [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry, [MarshalAs(UnmanagedType.LPStr)] StringBuilder count, [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId, [MarshalAs(UnmanagedType.LPStr)] StringBuilder key);

        /// <summary>
        /// Seven input strings in a fixed order that the wrapper forwards by position. Reordering
        /// them here without matching the export would silently swap fields.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgEnableComponent_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeEnableComponent([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version, [MarshalAs(UnmanagedType.LPStr)] string expiry, [MarshalAs(UnmanagedType.LPStr)] string count, [MarshalAs(UnmanagedType.LPStr)] string hostId, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string options);

        /// <summary>
        /// Takes five of the seven fields NativeEnableComponent takes, dropping expiry and count
        /// and keeping the others in the same relative order.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgDisableComponent_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeDisableComponent([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version, [MarshalAs(UnmanagedType.LPStr)] string hostId, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string options);

        /// <summary>
        /// Both arguments are plain inputs, and nothing on the managed side checks or normalises
        /// path before it is converted to ANSI.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgEnableAllComponents_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeEnableAllComponents([MarshalAs(UnmanagedType.LPStr)] string path, [MarshalAs(UnmanagedType.LPStr)] string key);

        /// <summary>
        /// Same first six parameters as NativeEnableComponent, without options. All are inputs, so
        /// the int return is the only result.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgValidateComponent_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeValidateComponent([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version, [MarshalAs(UnmanagedType.LPStr)] string expiry, [MarshalAs(UnmanagedType.LPStr)] string count, [MarshalAs(UnmanagedType.LPStr)] string hostId, [MarshalAs(UnmanagedType.LPStr)] string key);

        /// <summary>
        /// Three inputs and no buffer, so the returned code is the whole answer.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgAuthorized_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeAuthorized([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version, [MarshalAs(UnmanagedType.LPStr)] string hostId);

        /// <summary>
        /// The last parameter is an int holding the address of a 4-byte unmanaged block, not a day
        /// count. ExpireDays allocates that block before calling this.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgExpireDays_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeExpireDays([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version, [MarshalAs(UnmanagedType.LPStr)] string hostId, int daysAddress);

        /// <summary>
        /// This and the other parameterless entry points below exchange no managed data. Their only
        /// result is the int code.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgConnect_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeConnect();

        /// <summary>
        /// Takes just name and version, the same pair that NativeCheckout and NativeCheckin take.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgTest_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeTest([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version);

        [DllImport("psprolib64.dll", EntryPoint = "sgCheckout_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeCheckout([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version);

        [DllImport("psprolib64.dll", EntryPoint = "sgCheckin_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeCheckin([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string version);

        [DllImport("psprolib64.dll", EntryPoint = "sgTimer_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeTimer();

        [DllImport("psprolib64.dll", EntryPoint = "sgDisconnect_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeDisconnect();

        [DllImport("psprolib64.dll", EntryPoint = "sgPing_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePing();

        /// <summary>
        /// Five text buffers, plus an int carrying the address of a 4-byte block whose contents
        /// ShowClient reads back as count.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgShowClient_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeShowClient([MarshalAs(UnmanagedType.LPStr)] StringBuilder name, [MarshalAs(UnmanagedType.LPStr)] StringBuilder version, [MarshalAs(UnmanagedType.LPStr)] StringBuilder user, [MarshalAs(UnmanagedType.LPStr)] StringBuilder host, [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry, int countAddress);

        /// <summary>
        /// Mixes StringBuilder buffers with two int addresses in the fifth and sixth positions.
        /// ShowServer supplies both addresses and reads port and users back from them.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgShowServer_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeShowServer([MarshalAs(UnmanagedType.LPStr)] StringBuilder host, [MarshalAs(UnmanagedType.LPStr)] StringBuilder version, [MarshalAs(UnmanagedType.LPStr)] StringBuilder status, [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId, int portAddress, int usersAddress, [MarshalAs(UnmanagedType.LPStr)] StringBuilder started, [MarshalAs(UnmanagedType.LPStr)] StringBuilder options);

        /// <summary>
        /// Four int addresses sit in the first, second, fourth and last positions, interleaved with
        /// six StringBuilder buffers. ShowServerDetail supplies all four addresses and reads all
        /// four back.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgShowServerDetail_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeShowServerDetail(int indexAddress, int totalAddress, [MarshalAs(UnmanagedType.LPStr)] StringBuilder name, int countAddress, [MarshalAs(UnmanagedType.LPStr)] StringBuilder version, [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry, [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId, [MarshalAs(UnmanagedType.LPStr)] StringBuilder user, [MarshalAs(UnmanagedType.LPStr)] StringBuilder host, int inUseAddress);

        [DllImport("psprolib64.dll", EntryPoint = "sgShutdown_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeShutdown();

        [DllImport("psprolib64.dll", EntryPoint = "sgRestart_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeRestart();

        /// <summary>
        /// Fills message with native text. As with every StringBuilder here, its capacity limits
        /// how much text can come back.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgGetLastErrorString_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeGetLastErrorString([MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// mode is a plain int rather than one of the nested enums, so any value reaches native
        /// code as given. The output text comes back through the StringBuilder.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgArc4_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeArc4(int mode, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string input, [MarshalAs(UnmanagedType.LPStr)] StringBuilder output);

        /// <summary>
        /// Like NativeArc4, it takes a plain int mode and returns text through a caller-sized
        /// buffer, but it has no key argument.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgDash_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeDash(int mode, [MarshalAs(UnmanagedType.LPStr)] string input, [MarshalAs(UnmanagedType.LPStr)] StringBuilder output);

        /// <summary>
        /// One input line and one text buffer for the result.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgEnableComponentLine_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeEnableComponentLine([MarshalAs(UnmanagedType.LPStr)] string line, [MarshalAs(UnmanagedType.LPStr)] StringBuilder result);

        /// <summary>
        /// mode uses the nested ActivationMode enum, which marshals as its underlying int. An
        /// arbitrary int cast to ActivationMode is passed through unchanged.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaActivate_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaActivate(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            ActivationMode mode,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] string activationKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder result,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// type marshals as the int value of InstallationCodeType. Values 4 and 5 have no named
        /// member, but a cast would still send them.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaGetInstallationCode_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaGetInstallationCode(
            InstallationCodeType type,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder code);

        /// <summary>
        /// Five inputs followed by three StringBuilder buffers: two for keys and one for a message.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaGetDemoActivationKeys_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaGetDemoActivationKeys(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// Same as the demo variant except for the extra options string, which sits between
        /// installationCode and the key buffers.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaGetPaidActivationKeys_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaGetPaidActivationKeys(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] string options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// All four parameters are StringBuilder, including both key arguments. A StringBuilder
        /// marshaled as LPStr is copied in before the call and back out after it, so firstKey and
        /// secondKey may also change, and their Capacity must cover whatever is written.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaAssembleKeys_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaAssembleKeys(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder combinedKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// key is also a StringBuilder, so its current text goes in and whatever native code leaves
        /// in the buffer comes back. The other four are filled the same way.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaDecodeKey_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaDecodeKey(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder key,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder serial,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message);

        /// <summary>
        /// path, productId and serial form the same three-argument group used by NativePaRestart
        /// and NativePaShowlog.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaShutdown_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaShutdown(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial);

        [DllImport("psprolib64.dll", EntryPoint = "sgPaRestart_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaRestart(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial);

        /// <summary>
        /// Adds a log buffer to the path, productId and serial group. A long log needs a matching
        /// Capacity.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgPaShowlog_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativePaShowlog(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder log);

        /// <summary>
        /// Int-backed, so values cross to native code without conversion. The sequence runs 0 to 3
        /// and then 6 to 19, skipping 4 and 5.
        /// </summary>
        public enum InstallationCodeType : int
        {
            Type0 = 0,
            Type1 = 1,
            Type2 = 2,
            Type3 = 3,
            Type6 = 6,
            Type7 = 7,
            Type8 = 8,
            Type9 = 9,
            Type10 = 10,
            Type11 = 11,
            Type12 = 12,
            Type13 = 13,
            Type14 = 14,
            Type15 = 15,
            Type16 = 16,
            Type17 = 17,
            Type18 = 18,
            Type19 = 19,
        }

        /// <summary>
        /// Four consecutive values, 0 to 3. It is the mode parameter type of PaActivate.
        /// </summary>
        public enum ActivationMode : int
        {
            Mode0 = 0,
            Mode1 = 1,
            Mode2 = 2,
            Mode3 = 3,
        }

        /// <summary>
        /// Int-backed, with the two values 0 and 1.
        /// </summary>
        public enum CodeFormat : int
        {
            Format0 = 0,
            Format1 = 1,
        }

        /// <summary>
        /// Int-backed, with values 0 through 3 and no gaps.
        /// </summary>
        public enum ServerState : int
        {
            State0 = 0,
            State1 = 1,
            State2 = 2,
            State3 = 3,
        }

        /// <summary>
        /// Int-backed, with 19 members valued 0 through 18 consecutively.
        /// </summary>
        public enum ComponentField : int
        {
            Field0 = 0,
            Field1 = 1,
            Field2 = 2,
            Field3 = 3,
            Field4 = 4,
            Field5 = 5,
            Field6 = 6,
            Field7 = 7,
            Field8 = 8,
            Field9 = 9,
            Field10 = 10,
            Field11 = 11,
            Field12 = 12,
            Field13 = 13,
            Field14 = 14,
            Field15 = 15,
            Field16 = 16,
            Field17 = 17,
            Field18 = 18,
        }

        /// <summary>
        /// Int-backed codes for comparing against the ints the wrappers return. The wrappers return
        /// int rather than this type, so callers cast. Success is zero, Notice is the only positive
        /// member, and every other member is negative.
        /// </summary>
        public enum ResultCode : int
        {
            Success = 0,
            Notice = 10,
            Error1 = -1,
            Error2 = -2,
            Error3 = -3,
            Error4 = -4,
            Error5 = -5,
            Error6 = -6,
            Error7 = -7,
            Error8 = -8,
            Error9 = -9,
            Error10 = -10,
            Error11 = -11,
            Error12 = -12,
            Error13 = -13,
            Error14 = -14,
            Error15 = -15,
            Error16 = -16,
            Error17 = -17,
            Error18 = -18,
            Error19 = -19,
            Error20 = -20,
            Error21 = -21,
            Error22 = -22,
            Error23 = -23,
            Error24 = -24,
            Error25 = -25,
            Error26 = -26,
            Error27 = -27,
            Error28 = -28,
            Error29 = -29,
            Error30 = -30,
            Error31 = -31,
            Error32 = -32,
            Error33 = -33,
            Error34 = -34,
            Error35 = -35,
            Error36 = -36,
            Error37 = -37,
            Error38 = -38,
            Error39 = -39,
            Error40 = -40,
            Error41 = -41,
            /// <summary>
            /// The negative sequence jumps from -41 to -60 here. It jumps again from -68 to -80 and
            /// from -93 to -99. A returned int that falls in a gap casts to an unnamed value, for
            /// which Enum.IsDefined reports false.
            /// </summary>
            Error60 = -60,
            Error61 = -61,
            Error62 = -62,
            Error63 = -63,
            Error64 = -64,
            Error65 = -65,
            Error66 = -66,
            Error67 = -67,
            Error68 = -68,
            Error80 = -80,
            Error81 = -81,
            Error82 = -82,
            Error83 = -83,
            Error84 = -84,
            Error85 = -85,
            Error86 = -86,
            Error87 = -87,
            Error88 = -88,
            Error89 = -89,
            Error90 = -90,
            Error91 = -91,
            Error92 = -92,
            Error93 = -93,
            Error99 = -99,
        }

        /// <summary>
        /// Int-backed, with 44 members valued 0 through 43 consecutively. It is the selector type
        /// for the four attribute entry points below.
        /// </summary>
        public enum LicenseAttribute : int
        {
            Attribute0 = 0,
            Attribute1 = 1,
            Attribute2 = 2,
            Attribute3 = 3,
            Attribute4 = 4,
            Attribute5 = 5,
            Attribute6 = 6,
            Attribute7 = 7,
            Attribute8 = 8,
            Attribute9 = 9,
            Attribute10 = 10,
            Attribute11 = 11,
            Attribute12 = 12,
            Attribute13 = 13,
            Attribute14 = 14,
            Attribute15 = 15,
            Attribute16 = 16,
            Attribute17 = 17,
            Attribute18 = 18,
            Attribute19 = 19,
            Attribute20 = 20,
            Attribute21 = 21,
            Attribute22 = 22,
            Attribute23 = 23,
            Attribute24 = 24,
            Attribute25 = 25,
            Attribute26 = 26,
            Attribute27 = 27,
            Attribute28 = 28,
            Attribute29 = 29,
            Attribute30 = 30,
            Attribute31 = 31,
            Attribute32 = 32,
            Attribute33 = 33,
            Attribute34 = 34,
            Attribute35 = 35,
            Attribute36 = 36,
            Attribute37 = 37,
            Attribute38 = 38,
            Attribute39 = 39,
            Attribute40 = 40,
            Attribute41 = 41,
            Attribute42 = 42,
            Attribute43 = 43,
        }

        /// <summary>
        /// Pairs an attribute selector with a string value sent in as ANSI text.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgSetAttrStr_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeSetAttrStr(
            LicenseAttribute attribute,
            [MarshalAs(UnmanagedType.LPStr)] string value);

        /// <summary>
        /// Integer counterpart of NativeSetAttrStr: the value is passed directly, with no pointer
        /// involved.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgSetAttrInt_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeSetAttrInt(
            LicenseAttribute attribute, int value);

        /// <summary>
        /// Reads a string attribute into value, limited by that StringBuilder's Capacity.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgGetAttrStr_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeGetAttrStr(
            LicenseAttribute attribute,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder value);

        /// <summary>
        /// As with the other address parameters, valueAddress carries the address of a 4-byte block
        /// that GetAttrInt allocates.
        /// </summary>
        [DllImport("psprolib64.dll", EntryPoint = "sgGetAttrInt_Proxy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        private static extern int NativeGetAttrInt(
            LicenseAttribute attribute, int valueAddress);

        /// <summary>
        /// Forwards both strings unchanged. This and the other expression-bodied wrappers add no
        /// checks, so null or empty arguments go straight to native code.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int SetVendor(
            [MarshalAs(UnmanagedType.LPStr)] string vendor,
            [MarshalAs(UnmanagedType.LPStr)] string code)
            => NativeSetVendor(vendor, code);

        /// <summary>
        /// days is passed by value, and the date text comes back in the caller's StringBuilder.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int GenerateDate(
            int days,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder date)
            => NativeGenerateDate(days, date);

        /// <summary>
        /// Passes line in and all six buffers through unchanged. The caller sizes every buffer
        /// before calling.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ExtractComponent(
            [MarshalAs(UnmanagedType.LPStr)] string line,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder name,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder count,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder key)
            => NativeExtractComponent(line, name, version, expiry, count, hostId, key);

        /// <summary>
        /// Pure pass-through, keeping the extern's parameter order exactly.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int EnableComponent(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version,
            [MarshalAs(UnmanagedType.LPStr)] string expiry,
            [MarshalAs(UnmanagedType.LPStr)] string count,
            [MarshalAs(UnmanagedType.LPStr)] string hostId,
            [MarshalAs(UnmanagedType.LPStr)] string key,
            [MarshalAs(UnmanagedType.LPStr)] string options)
            => NativeEnableComponent(name, version, expiry, count, hostId, key, options);

        /// <summary>
        /// Pure pass-through of the five inputs.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int DisableComponent(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version,
            [MarshalAs(UnmanagedType.LPStr)] string hostId,
            [MarshalAs(UnmanagedType.LPStr)] string key,
            [MarshalAs(UnmanagedType.LPStr)] string options)
            => NativeDisableComponent(name, version, hostId, key, options);

        /// <summary>
        /// Forwards path and key without checking them.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int EnableAllComponents(
            [MarshalAs(UnmanagedType.LPStr)] string path,
            [MarshalAs(UnmanagedType.LPStr)] string key)
            => NativeEnableAllComponents(path, key);

        /// <summary>
        /// Forwards six inputs, and the return code is the only result.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ValidateComponent(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version,
            [MarshalAs(UnmanagedType.LPStr)] string expiry,
            [MarshalAs(UnmanagedType.LPStr)] string count,
            [MarshalAs(UnmanagedType.LPStr)] string hostId,
            [MarshalAs(UnmanagedType.LPStr)] string key)
            => NativeValidateComponent(name, version, expiry, count, hostId, key);

        /// <summary>
        /// Forwards three inputs and returns the native code as is.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Authorized(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version,
            [MarshalAs(UnmanagedType.LPStr)] string hostId)
            => NativeAuthorized(name, version, hostId);

        /// <summary>
        /// Turns the address-based native output into a ref parameter. The incoming value of days
        /// is never sent to native code. When the call runs, days is overwritten with whatever the
        /// block holds afterwards.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ExpireDays(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version,
            [MarshalAs(UnmanagedType.LPStr)] string hostId,
            ref int days)
        {
            // The try covers allocation, the call, the read and the free, so an exception at any
            // of these steps skips everything after it.
            try
            {
                // AllocHGlobal does not zero memory, so if native code leaves the block untouched,
                // days receives whatever bytes were already there.
                IntPtr ptr = Marshal.AllocHGlobal(4);
                // ToInt32 throws OverflowException, which derives from ArithmeticException, when
                // the address does not fit in 32 bits, as can happen in a 64-bit process. In that
                // case the native function is never called.
                int result = NativeExpireDays(name, version, hostId, ptr.ToInt32());
                // The read must come before FreeHGlobal, because after the free the block can be
                // reused and its contents are no longer reliable.
                days = Marshal.ReadInt32(ptr);
                Marshal.FreeHGlobal(ptr);
                return result;
            }
            catch (ArithmeticException)
            {
                // Reached, for example, when ToInt32 overflows. days keeps its incoming value, and
                // the returned 0 is the same number as ResultCode.Success.
                return 0;
            }
        }

        /// <summary>
        /// Takes no arguments and returns the native code directly.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Connect()
            => NativeConnect();

        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Test(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version)
            => NativeTest(name, version);

        /// <summary>
        /// Forwards name and version, the same pair that Test and Checkin take.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Checkout(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version)
            => NativeCheckout(name, version);

        /// <summary>
        /// Forwards the same name and version pair as Checkout.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Checkin(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            [MarshalAs(UnmanagedType.LPStr)] string version)
            => NativeCheckin(name, version);

        /// <summary>
        /// Returns the native code, with no data passed either way.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Timer()
            => NativeTimer();

        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Disconnect()
            => NativeDisconnect();

        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Ping()
            => NativePing();

        /// <summary>
        /// Uses the same allocate, call, read and free sequence as ExpireDays but has no catch. An
        /// OverflowException from ToInt32 therefore propagates to the caller, and count keeps its
        /// incoming value.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ShowClient(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder name,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder user,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder host,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
            ref int count)
        {
            // One 4-byte block for count. The incoming count is not copied into it, so the
            // parameter only carries a result out.
            IntPtr ptr = Marshal.AllocHGlobal(4);
            int result = NativeShowClient(name, version, user, host, expiry, ptr.ToInt32());
            // Read before the free on the next line, which releases the block.
            count = Marshal.ReadInt32(ptr);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ShowServer(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder host,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder status,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
            ref int port,
            ref int users,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder started,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder options)
        {
            // Two separate blocks: ptr for port and ptr2 for users. They must stay in that order
            // in the call, because the extern matches them by position.
            IntPtr ptr = Marshal.AllocHGlobal(4);
            IntPtr ptr2 = Marshal.AllocHGlobal(4);
            // If ToInt32 throws on either pointer, the native call never happens, and port and
            // users keep their incoming values.
            int result = NativeShowServer(host, version, status, hostId, ptr.ToInt32(), ptr2.ToInt32(), started, options);
            port = Marshal.ReadInt32(ptr);
            users = Marshal.ReadInt32(ptr2);
            // Both blocks are freed only after both reads have finished.
            Marshal.FreeHGlobal(ptr);
            Marshal.FreeHGlobal(ptr2);
            return result;
        }

        /// <summary>
        /// Four ref ints map to four blocks: ptr to index, ptr2 to total, ptr3 to count and ptr4 to
        /// inUse. None of the incoming ref values are copied into the blocks, so these parameters
        /// only carry results out.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int ShowServerDetail(
            ref int index,
            ref int total,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder name,
            ref int count,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder version,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder hostId,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder user,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder host,
            ref int inUse)
        {
            IntPtr ptr = Marshal.AllocHGlobal(4);
            IntPtr ptr2 = Marshal.AllocHGlobal(4);
            IntPtr ptr3 = Marshal.AllocHGlobal(4);
            IntPtr ptr4 = Marshal.AllocHGlobal(4);
            // The four addresses must stay in the first, second, fourth and last positions to line
            // up with the extern's int parameters. Swapping ptr2 and ptr3, for instance, would put
            // the total into count.
            int result = NativeShowServerDetail(ptr.ToInt32(), ptr2.ToInt32(), name, ptr3.ToInt32(), version, expiry, hostId, user, host, ptr4.ToInt32());
            // All four reads happen while every block is still allocated. The order of the reads
            // among themselves does not matter.
            index = Marshal.ReadInt32(ptr);
            total = Marshal.ReadInt32(ptr2);
            count = Marshal.ReadInt32(ptr3);
            inUse = Marshal.ReadInt32(ptr4);
            // Frees happen only after every read, so none of the values comes from released
            // memory.
            Marshal.FreeHGlobal(ptr);
            Marshal.FreeHGlobal(ptr2);
            Marshal.FreeHGlobal(ptr3);
            Marshal.FreeHGlobal(ptr4);
            return result;
        }

        /// <summary>
        /// Returns the native code directly.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Shutdown()
            => NativeShutdown();

        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Restart()
            => NativeRestart();

        /// <summary>
        /// Passes the caller's buffer through, so the caller chooses how much of the message can
        /// come back.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int GetLastErrorString(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativeGetLastErrorString(message);

        /// <summary>
        /// Forwards mode as a plain int, so values outside any named range are not rejected here.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Arc4(
            int mode,
            [MarshalAs(UnmanagedType.LPStr)] string key,
            [MarshalAs(UnmanagedType.LPStr)] string input,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder output)
            => NativeArc4(mode, key, input, output);

        /// <summary>
        /// Forwards mode, input and output unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int Dash(
            int mode,
            [MarshalAs(UnmanagedType.LPStr)] string input,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder output)
            => NativeDash(mode, input, output);

        /// <summary>
        /// Forwards the line and the result buffer unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int EnableComponentLine(
            [MarshalAs(UnmanagedType.LPStr)] string line,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder result)
            => NativeEnableComponentLine(line, result);

        /// <summary>
        /// mode is typed as ActivationMode here too, and its int value goes straight through. The
        /// other eight arguments keep the extern's order.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaActivate(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            ActivationMode mode,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] string activationKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder result,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativePaActivate(path, productId, mode, serial, customer, installationCode, activationKey, result, message);

        /// <summary>
        /// Forwards the enum value and the buffer. The code text is limited by the buffer's
        /// Capacity.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaGetInstallationCode(
            InstallationCodeType type,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder code)
            => NativePaGetInstallationCode(type, code);

        /// <summary>
        /// Forwards the five inputs and three buffers in the extern's order.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaGetDemoActivationKeys(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativePaGetDemoActivationKeys(path, productId, serial, customer, installationCode, firstKey, secondKey, message);

        /// <summary>
        /// Differs from PaGetDemoActivationKeys only by forwarding options as well.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaGetPaidActivationKeys(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] string customer,
            [MarshalAs(UnmanagedType.LPStr)] string installationCode,
            [MarshalAs(UnmanagedType.LPStr)] string options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativePaGetPaidActivationKeys(path, productId, serial, customer, installationCode, options, firstKey, secondKey, message);

        /// <summary>
        /// Forwards four StringBuilders, each of which can be both read and rewritten by the native
        /// call.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaAssembleKeys(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder firstKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder secondKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder combinedKey,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativePaAssembleKeys(firstKey, secondKey, combinedKey, message);

        /// <summary>
        /// Forwards key along with the four other buffers, all of which are copied back after the
        /// call.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaDecodeKey(
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder key,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder serial,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder expiry,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder message)
            => NativePaDecodeKey(key, serial, expiry, options, message);

        /// <summary>
        /// Forwards the path, productId and serial group unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaShutdown(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial)
            => NativePaShutdown(path, productId, serial);

        /// <summary>
        /// Same argument group as PaShutdown, forwarded unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaRestart(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial)
            => NativePaRestart(path, productId, serial);

        /// <summary>
        /// Adds the log buffer to the same argument group and forwards everything unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int PaShowlog(
            [MarshalAs(UnmanagedType.LPStr)] string path, int productId,
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder log)
            => NativePaShowlog(path, productId, serial, log);

        /// <summary>
        /// Forwards the selector and the string. A null value arrives in native code as a null
        /// pointer.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int SetAttrStr(
            LicenseAttribute attribute,
            [MarshalAs(UnmanagedType.LPStr)] string value)
            => NativeSetAttrStr(attribute, value);

        /// <summary>
        /// Forwards both values with no conversion beyond the enum's int value.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int SetAttrInt(
            LicenseAttribute attribute, int value)
            => NativeSetAttrInt(attribute, value);

        /// <summary>
        /// Forwards the selector and the caller-sized buffer.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int GetAttrStr(
            LicenseAttribute attribute,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder value)
            => NativeGetAttrStr(attribute, value);

        /// <summary>
        /// Like ShowClient, it turns the address parameter into a ref output. The incoming value is
        /// ignored, and an overflow in ToInt32 propagates to the caller with value unchanged.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static int GetAttrInt(
            LicenseAttribute attribute,
            ref int value)
        {
            // Uninitialised 4-byte block. If native code writes nothing, value gets whatever bytes
            // it already held.
            IntPtr ptr = Marshal.AllocHGlobal(4);
            int result = NativeGetAttrInt(attribute, ptr.ToInt32());
            // Read before the free on the next line, because the block is released there.
            value = Marshal.ReadInt32(ptr);
            Marshal.FreeHGlobal(ptr);
            return result;
        }
    }
}
