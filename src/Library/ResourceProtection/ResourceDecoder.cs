/*
 * Reads a small header from a seekable stream and, depending on two flag bits, DES-decrypts and/or
 * Deflate-inflates the rest of the stream into static MemoryStreams that every call shares, then
 * returns the result as a byte array. Decode is the entry point and holds syncRoot around
 * DecodeCore because those buffers are reused from call to call. DecodeSafe calls Decode and, if
 * it throws HostProtectionException, runs DecodeCore again without the lock. When the key read
 * from the stream is all zero bytes, GetPublicKeyToken supplies the key from the executing
 * assembly's name. The second namespace holds XmlSerializer data classes for target-process
 * settings, each of which only moves values between its properties and XML.
 */
namespace ResourceProtection {
    using System;
    using System.Windows.Forms;
    using System.Reflection;
    using System.IO;
    using System.IO.Compression;
    using System.Threading;
    using System.Security.Cryptography;
    using System.Security;
    using Pelreza.SpeedTrace.Migration.TraceOutputV1_2;
    /// <summary>
    /// Has only static state and static members, so every caller in the process works on the same
    /// two output buffers.
    /// </summary>
    internal sealed class ResourceDecoder
    {
        /// <summary>
        /// Lock object taken by Decode so that calls into DecodeCore do not write to decryptBuffer
        /// and inflateBuffer at the same time.
        /// </summary>
        private static readonly System.Object syncRoot;
        /// <summary>
        /// Sentinel set in the static constructor and compared in DecodeCore: MaxValue there
        /// selects sizing the decrypt buffer from the input stream's length.
        /// </summary>
        private static readonly int decryptBufferCapacity;
        /// <summary>
        /// Sentinel compared in DecodeCore: MinValue there selects sizing the inflate buffer at
        /// twice the length of the stream being inflated.
        /// </summary>
        private static readonly int inflateBufferCapacity;
        /// <summary>
        /// Receives the decrypted bytes; its Position is reset to 0 at the start of each decrypting
        /// call rather than a new stream being created.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;
        /// <summary>
        /// Receives the inflated bytes; its Position is also reset to 0 at the start of each
        /// inflating call.
        /// </summary>
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte reserved;
        static ResourceDecoder()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptBufferCapacity = Int32.MaxValue;
            inflateBufferCapacity = Int32.MinValue;
            // Both buffers start with zero capacity and grow as DecodeCore writes to them.
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new System.Object();
        }
        public ResourceDecoder()
        {
        }
        static String GetSimpleName(Assembly a)
        {
            String s = a.FullName;
            int i = s.IndexOf(',');
            if (i >= 0)
            {
                s = s.Substring(0, i);
            }
            return s;
        }
        /// <summary>
        /// Extracts the public key token from the assembly's full name as 8 bytes in the order the
        /// hex text is written, or null when the name has no token, the token is "null", or the
        /// text cannot be parsed.
        /// </summary>
        static Byte[] GetPublicKeyToken(Assembly a)
        {
            try
            {
                String s = a.FullName;
                // Tries the mixed-case key first and then the lower-case form; matching is
                // ordinal, so any other casing is not found.
                int start = s.IndexOf("PublicKeyToken=");
                if (start < 0)
                {
                    start = s.IndexOf("publickeytoken=");
                }
                if (start < 0)
                {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=", so start now points at the first
                // character of the token value.
                start += 15;
                // An unsigned assembly shows "PublicKeyToken=null", and that case returns null
                // without parsing.
                if (s[start] == 'n' || s[start] == 'N')
                {
                    return null;
                }
                // A token is 16 hex digits, one per nibble of 8 bytes; a shorter remainder makes
                // Substring throw, which the catch turns into null.
                String publicKeyToken = s.Substring(start, 16);
                // HexNumber parsing of 16 digits fills all 64 bits, so tokens with the top bit set
                // become negative numbers without overflowing.
                long llkey = Int64.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                Byte[] pkt = BitConverter.GetBytes(llkey);
                // GetBytes gives the machine's byte order (little-endian on common platforms), and
                // reversing it restores text order: "0123456789abcdef" becomes 01 23 45 67 89 AB
                // CD EF.
                Array.Reverse(pkt);
                return pkt;
            }
            catch
            {
            }
            // Reached when no token value was returned, including after any exception from
            // indexing, Substring or Parse.
            return null;
        }
        /// <summary>
        /// Locked entry point: holds syncRoot for the whole decode so the shared buffers are
        /// written by one caller at a time, and releases it in finally even when decoding throws.
        /// </summary>
        internal static Byte[] Decode(Stream input)
        {
            Byte[] r;
            Monitor.Enter(syncRoot);
            try
            {
                // The first argument is passed through to DecodeCore, and DecodeCore does not read
                // it.
                r = DecodeCore(0x00000061, input);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
            return r;
        }
        /// <summary>
        /// Calls Decode and, only for HostProtectionException, decodes again by calling DecodeCore
        /// directly, without taking syncRoot; the n parameter is not read.
        /// </summary>
        internal static Byte[] DecodeSafe(long n, Stream input)
        {
            try
            {
                return Decode(input);
            }
            catch (HostProtectionException)
            {
                // This second attempt reads from whatever position the input stream was left at by
                // the failed call.
                return DecodeCore(0x00000061, input);
            }
        }
        /// <summary>
        /// Decodes from the input's current position: skips three bytes, reads one flag byte,
        /// optionally decrypts, optionally inflates, and returns the final stage's bytes. If no
        /// stage runs, it returns the unread remainder of the input. Input must support Length and
        /// Position, and its length must fit in an Int32 because positions are cast.
        /// </summary>
        internal static Byte[] DecodeCore(long m, Stream input)
        {
            Stream st = input;
            MemoryStream m2 = null;
            int i;
            // Runs three times (i = 1, 2, 3), discarding three header bytes whose values are not
            // checked.
            for (i = 1; i < 4; i++)
            {
                int j = input.ReadByte();
            }
            // The fourth byte is complemented and used as flag bits. For example 0xF5 gives
            // 0xFF0A, which has both 0x0002 (decrypt) and 0x0008 (inflate) set, while 0xFD gives
            // 0xFF02 (decrypt only). At end of stream ReadByte returns -1, which becomes 0xFFFF
            // and complements to 0, so no stage runs.
            UInt16 us = (UInt16)input.ReadByte();
            us = (UInt16)~us;
            // Decrypt stage: the next 8 bytes are the DES IV and the 8 after them the key,
            // followed by ciphertext up to the end of the input.
            if ((us & 0x0002) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                Byte[] iv = new Byte[8];
                int k = input.Read(iv, 0, 8);
                des.IV = iv;
                Byte[] key = new Byte[8];
                int l = input.Read(key, 0, 8);
                // The key counts as zero only if all 8 bytes are 0; any non-zero byte keeps the
                // key read from the stream.
                bool zeroKey = true;
                foreach (Byte b in key)
                {
                    if (b != 0)
                    {
                        zeroKey = false;
                        break;
                    }
                }
                if (zeroKey)
                {
                    // The executing assembly's token replaces the stream key; for an assembly
                    // without a token this is null, which the Key setter rejects with an
                    // exception.
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (Int32)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptBufferCapacity;
                    }
                }
                // Writing restarts at the front of the shared buffer for each decrypting call.
                decryptBuffer.Position = 0L;
                ICryptoTransform ct = des.CreateDecryptor();
                int inputBlockSize = ct.InputBlockSize;
                int outputBlockSize = ct.OutputBlockSize;
                Byte[] outputBuffer = new Byte[ct.OutputBlockSize];
                Byte[] inputBuffer = new Byte[ct.InputBlockSize];
                // pos tracks the input position by hand, one block at a time, after the 17 header,
                // IV and key bytes have been consumed.
                int pos = (Int32)input.Position;
                // The strict < keeps the last full or partial block out of the loop so that
                // TransformFinalBlock always sees it and can strip padding. With DES's 8-byte
                // blocks, pos = 20 and Length = 44, blocks at 20 and 28 are transformed here and
                // the 8 bytes at 36 go to the final block.
                while (pos + inputBlockSize < input.Length)
                {
                    input.Read(inputBuffer, 0, inputBlockSize);
                    Int32 outLen = ct.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                    decryptBuffer.Write(outputBuffer, 0, outLen);
                    pos = pos + inputBlockSize;
                }
                // Everything from pos to the end of the input, between 1 and one block in size
                // when the ciphertext is non-empty, is read into inputBuffer for the final
                // transform.
                int read = input.Read(inputBuffer, 0, (Int32)(input.Length - pos));
                // Only this call removes padding (PKCS7 by default for this provider), so the
                // final bytes written can be shorter than the block read.
                Byte[] finalBytes = ct.TransformFinalBlock(inputBuffer, 0, (Int32)(input.Length - pos));
                decryptBuffer.Write(finalBytes, 0, finalBytes.Length);
                // Rewinding the decrypted buffer makes it the source for the inflate stage; m2
                // records it as the result in case inflation is not requested.
                st = decryptBuffer;
                st.Position = 0L;
                m2 = decryptBuffer;
            }
            // Inflate stage: reads raw Deflate data from st, which is the decrypted buffer if the
            // decrypt stage ran and otherwise the input at its current position after the flag
            // byte.
            if ((us & 0x0008) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateBufferCapacity == Int32.MinValue)
                    {
                        inflateBuffer.Capacity = (Int32)st.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateBufferCapacity;
                    }
                }
                // Output restarts at the front of the shared inflate buffer.
                inflateBuffer.Position = 0L;
                DeflateStream ds = new DeflateStream(st, CompressionMode.Decompress);
                // Chunk size for reading decompressed data; the loop below stops on the first read
                // that returns fewer bytes than this.
                int BL = 1000;
                Byte[] buffer = new Byte[BL];
                int bytes;
                do
                {
                    bytes = ds.Read(buffer, 0, BL);
                    if (bytes > 0)
                    {
                        inflateBuffer.Write(buffer, 0, bytes);
                    }
                } while (bytes >= BL);
                // Replaces any decrypt result, so when both flags are set the inflated bytes are
                // returned.
                m2 = inflateBuffer;
            }
            if (m2 != null)
            {
                // ToArray copies the buffer's contents up to its Length into a new array, so
                // callers get their own array rather than the shared buffer.
                return m2.ToArray();
            }
            else
            {
                // With neither stage run, the bytes after the flag byte are returned as they are.
                Byte[] remainder = new Byte[input.Length - input.Position];
                int k2 = input.Read(remainder, 0, remainder.Length);
                return remainder;
            }
        }
    }
}
namespace Pelreza.SpeedTrace.Migration.TraceOutputV1_2 {
    /// <summary>
    /// XmlSerializer data class for a process start command; AnonymousType means its schema type is
    /// declared inline inside its parent element rather than by name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessStartCommand {
        
        private string locationField;
        
        private string argumentToolTipField;
        
        private string argumentsField;
        
        private string workingDirectoryField;
        
        /// <summary>
        /// Value types written as optional attributes are paired with a Specified flag:
        /// XmlSerializer writes StartFromDesktop only when the flag is true and sets the flag when
        /// the attribute is present on read.
        /// </summary>
        private bool startFromDesktopField;
        
        private bool startFromDesktopFieldSpecified;
        
        public ProjectTargetComputerTargetProcessStartCommand() {
        }
        
        /// <summary>
        /// String attributes need no Specified flag because XmlSerializer leaves out a null string
        /// attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArgumentToolTip {
            get {
                return this.argumentToolTipField;
            }
            set {
                this.argumentToolTipField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Arguments {
            get {
                return this.argumentsField;
            }
            set {
                this.argumentsField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string WorkingDirectory {
            get {
                return this.workingDirectoryField;
            }
            set {
                this.workingDirectoryField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool StartFromDesktop {
            get {
                return this.startFromDesktopField;
            }
            set {
                this.startFromDesktopField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; XmlSerializer uses it only through the
        /// name pairing with StartFromDesktop.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartFromDesktopSpecified {
            get {
                return this.startFromDesktopFieldSpecified;
            }
            set {
                this.startFromDesktopFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Trace buffer settings as XML attributes: a limit, a kind, and auto-save options of which
    /// three have Specified flags.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTraceBuffer {
        
        /// <summary>
        /// Limit has no Specified partner, so it is always written, with 0 when never set.
        /// </summary>
        private long limitField;
        
        private ProjectTargetComputerTargetProcessTraceBufferKind kindField;
        
        private bool autoSaveToDiskField;
        
        private bool autoSaveToDiskFieldSpecified;
        
        private long autoSaveCacheSizeField;
        
        private bool autoSaveCacheSizeFieldSpecified;
        
        private string autoSaveFileNameField;
        
        private long autoSaveMaxSizeField;
        
        private bool autoSaveMaxSizeFieldSpecified;
        
        public ProjectTargetComputerTargetProcessTraceBuffer() {
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long Limit {
            get {
                return this.limitField;
            }
            set {
                this.limitField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTraceBufferKind Kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AutoSaveToDisk {
            get {
                return this.autoSaveToDiskField;
            }
            set {
                this.autoSaveToDiskField = value;
            }
        }
        
        /// <summary>
        /// When false, AutoSaveToDisk is left out of the XML on write, whatever its value.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveToDiskSpecified {
            get {
                return this.autoSaveToDiskFieldSpecified;
            }
            set {
                this.autoSaveToDiskFieldSpecified = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long AutoSaveCacheSize {
            get {
                return this.autoSaveCacheSizeField;
            }
            set {
                this.autoSaveCacheSizeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveCacheSizeSpecified {
            get {
                return this.autoSaveCacheSizeFieldSpecified;
            }
            set {
                this.autoSaveCacheSizeFieldSpecified = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutoSaveFileName {
            get {
                return this.autoSaveFileNameField;
            }
            set {
                this.autoSaveFileNameField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long AutoSaveMaxSize {
            get {
                return this.autoSaveMaxSizeField;
            }
            set {
                this.autoSaveMaxSizeField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoSaveMaxSizeSpecified {
            get {
                return this.autoSaveMaxSizeFieldSpecified;
            }
            set {
                this.autoSaveMaxSizeFieldSpecified = value;
            }
        }
    }
    
    /// <summary>
    /// Holds only the thread-tracing kind, written as an attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessThreadTracing {
        
        private ProjectTargetComputerTargetProcessThreadTracingKind kindField;
        
        public ProjectTargetComputerTargetProcessThreadTracing() {}
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessThreadTracingKind Kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds an inclusion and an exclusion list; these properties have no XmlAttribute, so each is
    /// written as a child element and left out when null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessFilter {
        
        private ProjectTargetComputerTargetProcessFilterInclusionList inclusionListField;
        
        private ProjectTargetComputerTargetProcessFilterExclusionList exclusionListField;
        
        public ProjectTargetComputerTargetProcessFilter() {
        }
        
        public ProjectTargetComputerTargetProcessFilterInclusionList InclusionList {
            get {
                return this.inclusionListField;
            }
            set {
                this.inclusionListField = value;
            }
        }
        
        public ProjectTargetComputerTargetProcessFilterExclusionList ExclusionList {
            get {
                return this.exclusionListField;
            }
            set {
                this.exclusionListField = value;
            }
        }
    }
    
    /// <summary>
    /// Inclusion list whose entries and enabled flag are carried as XML without checking.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessFilterInclusionList {
        
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        public ProjectTargetComputerTargetProcessFilterInclusionList() {}
        
        /// <summary>
        /// XmlElement with a name makes each array item a repeated ListEntry element directly under
        /// this element, with no wrapping container element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ListEntry")]
        public ListEntry[] ListEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <summary>
    /// Same shape as the inclusion list: repeated ListEntry elements and an Enabled attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessFilterExclusionList {
        
        private ListEntry[] listEntryField;
        
        private bool enabledField;
        
        public ProjectTargetComputerTargetProcessFilterExclusionList() {
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute("ListEntry")]
        public ListEntry[] ListEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <summary>
    /// Groups a start trigger and a stop trigger as child elements.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTrigger {
        
        private ProjectTargetComputerTargetProcessTriggerStart startField;
        
        private ProjectTargetComputerTargetProcessTriggerStop stopField;
        
        public ProjectTargetComputerTargetProcessTrigger() {
        }
        
        public ProjectTargetComputerTargetProcessTriggerStart Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        public ProjectTargetComputerTargetProcessTriggerStop Stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
            }
        }
    }
    
    /// <summary>
    /// Start trigger made of an arming section and a wakeup time, both written as child elements.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStart {
        
        private ProjectTargetComputerTargetProcessTriggerStartArming armingField;
        
        private ProjectTargetComputerTargetProcessTriggerStartWakeupTime wakeupTimeField;
        
        public ProjectTargetComputerTargetProcessTriggerStart() {
        }
        
        public ProjectTargetComputerTargetProcessTriggerStartArming Arming {
            get {
                return this.armingField;
            }
            set {
                this.armingField = value;
            }
        }
        
        public ProjectTargetComputerTargetProcessTriggerStartWakeupTime WakeupTime {
            get {
                return this.wakeupTimeField;
            }
            set {
                this.wakeupTimeField = value;
            }
        }
    }
    
    /// <summary>
    /// Arming settings: an Immediate attribute plus an optional method-based child element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStartArming {
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased methodBasedField;
        
        private bool immediateField;
        
        public ProjectTargetComputerTargetProcessTriggerStartArming() {}
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased MethodBased {
            get {
                return this.methodBasedField;
            }
            set {
                this.methodBasedField = value;
            }
        }
        
        /// <summary>
        /// Immediate has no Specified partner, so it is always written, as false when unset.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Immediate {
            get {
                return this.immediateField;
            }
            set {
                this.immediateField = value;
            }
        }
    }
    
    /// <summary>
    /// Method-based arming: a callstack start event as a child element and an Enabled attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased {
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent callstackStartEventField;
        
        private bool enabledField;
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased() {
        }
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent CallstackStartEvent {
            get {
                return this.callstackStartEventField;
            }
            set {
                this.callstackStartEventField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    /// <summary>
    /// Start event described by a callstack, a number of calls and a recording start delay, all
    /// written as child elements.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent {
        
        private Callstack callstackField;
        
        private long numberOfCallsField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay recordingStartDelayField;
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent() {
        }
        
        public Callstack Callstack {
            get {
                return this.callstackField;
            }
            set {
                this.callstackField = value;
            }
        }
        
        /// <summary>
        /// Without XmlAttribute this long is written as a child element, not an attribute, and
        /// always appears.
        /// </summary>
        public long NumberOfCalls {
            get {
                return this.numberOfCallsField;
            }
            set {
                this.numberOfCallsField = value;
            }
        }
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay RecordingStartDelay {
            get {
                return this.recordingStartDelayField;
            }
            set {
                this.recordingStartDelayField = value;
            }
        }
    }
    
    /// <summary>
    /// A delay as a numeric Value attribute paired with a Unit attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay {
        
        /// <summary>
        /// Stored as double, so fractional amounts of the chosen unit can be written.
        /// </summary>
        private double valueField;
        
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unitField;
        
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay() {
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
    }
    
    /// <summary>
    /// Wakeup time with the same Value and Unit shape as the recording start delay.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public sealed class ProjectTargetComputerTargetProcessTriggerStartWakeupTime {
        
        private double valueField;
        
        /// <summary>
        /// Reuses the recording start delay's unit enum type, so both settings accept the same set
        /// of units.
        /// </summary>
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unitField;
        
        public ProjectTargetComputerTargetProcessTriggerStartWakeupTime() {
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
    }
}
