/*
 * Deep-copies objects by serializing them to XML in memory and reading them back, and reads a GUID
 * from an attribute near the start of an XML file. The attribute names come from a string table
 * that a static constructor loads once from an embedded manifest resource. ResourceDecoder turns
 * that resource into bytes: it skips a header, reads a flags byte, then may DES-decrypt and may
 * inflate the data. Its two static MemoryStreams are shared across calls and guarded by a lock,
 * except on the HostProtectionException path, which decodes without taking the lock.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Data;
using System.Management;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Persistence
{
    /// <summary>
    /// The constructor discards its argument, so applying this attribute records nothing that can
    /// be read back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
    public class XmlCloner
    {
        public XmlCloner() { }
        /// <summary>
        /// The serializer is built from the runtime type rather than object, so members of the
        /// actual class are written; a null source throws at GetType. Rewinding the stream before
        /// Deserialize is required, or reading would start at its end.
        /// </summary>
        public object CloneObject(object source)
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(source.GetType());
            serializer.Serialize(stream, source);
            stream.Position = 0;
            return serializer.Deserialize(stream);
        }
        /// <summary>
        /// Same round trip as CloneObject, with the result cast by as, so a result that is not a T
        /// comes back as null instead of throwing.
        /// </summary>
        public static T CloneAs<T>(T source) where T : class
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(source.GetType());
            serializer.Serialize(stream, source);
            stream.Position = 0;
            return serializer.Deserialize(stream) as T;
        }
    }
    public class XmlGuidReader
    {
        public XmlGuidReader() { }
        /// <summary>
        /// The two Read calls assume exactly one node, usually the XML declaration, comes before
        /// the element holding the attribute; IgnoreWhitespace stops whitespace between them from
        /// counting as a node. If MoveToAttribute fails, the reader stays on the element, and
        /// parsing its value as a Guid throws.
        /// </summary>
        public static System.Guid ReadGuidFromFirstElement(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings() { IgnoreWhitespace = true };
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                bool found = reader.Read();
                bool elementFound = reader.Read();
                found = reader.MoveToAttribute(PackedStringTable.ReadPackedString(9249));
                return new System.Guid(reader.Value);
            }
        }
        /// <summary>
        /// Tries one attribute name on the first element. If that fails, the reader is still on the
        /// element, which has no value, so it moves to the next node and tries the second name
        /// there.
        /// </summary>
        public static System.Guid ReadGuidWithFallback(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings() { IgnoreWhitespace = true };
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                bool declarationFound = reader.Read();
                bool found = reader.Read();
                found = reader.MoveToAttribute(PackedStringTable.ReadPackedString(9258));
                if (!reader.HasValue)
                {
                    bool nextFound = reader.Read();
                    bool attributeFound = reader.MoveToAttribute(PackedStringTable.ReadPackedString(9249));
                }
                return new System.Guid(reader.Value);
            }
        }
    }
    class PackedStringTable
    {
        internal static readonly byte[] StringData;
        /// <summary>
        /// Runs once, before the first ReadPackedString call. The resource name is stored as Base64
        /// and decoded to UTF-8 text before the lookup.
        /// </summary>
        static PackedStringTable()
        {
            if (StringData == null)
            {
                string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuQ29uZmlndXJhdGlvblBybyQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                PackedStringTable.StringData = ResourceDecoder.ReadResourceWithFallback(97L, resourceStream);
            }
        }
        /// <summary>
        /// Reads a variable-width length prefix at the given byte offset, then that many bytes of
        /// UTF-16. For example, prefix 0x05 gives length 5 in one byte; 0x81 0x02 has the top bit
        /// set and the next bit clear, so the length is (0x01 &lt;&lt; 8) | 0x02 = 258 over two
        /// bytes. With both top bits set, the prefix is four bytes holding a 30-bit length.
        /// </summary>
        internal static string ReadPackedString(int offset)
        {
            int length = 0;
            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset++;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = (StringData[offset] & ~0x80) << 8;
                length |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringData[offset] & ~0xC0) << 24;
                length |= StringData[offset + 1] << 16;
                length |= StringData[offset + 2] << 8;
                length |= StringData[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so a length of 10 yields 5 UTF-16
            // characters.
            string text = Encoding.Unicode.GetString(StringData, offset, length);
            return string.Intern(text);
        }
    }
    class ResourceDecoder
    {
        private static readonly object SyncRoot;
        private static readonly MemoryStream DecryptBuffer;
        private static readonly MemoryStream InflateBuffer;
        static ResourceDecoder()
        {
            ResourceDecoder.DecryptBuffer = null;
            ResourceDecoder.InflateBuffer = null;
            ResourceDecoder.DecryptBuffer = new MemoryStream(0);
            ResourceDecoder.InflateBuffer = new MemoryStream(0);
            ResourceDecoder.SyncRoot = new object();
        }
        /// <summary>
        /// Takes the 16 hex digits after PublicKeyToken= in the assembly's full name and returns
        /// them as 8 bytes in text order. For example, 0102030405060708 becomes bytes 01 through
        /// 08: the reverse undoes BitConverter's little-endian order. Returns null for an unsigned
        /// assembly, whose token text starts with n, and for any parsing exception.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0)
                {
                    return null;
                }
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }
                string tokenText = fullName.Substring(index, 16);
                long tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
                byte[] token = BitConverter.GetBytes(tokenValue);
                Array.Reverse(token);
                return token;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// The lock serializes use of the shared DecryptBuffer and InflateBuffer, which every
        /// decode rewinds and rewrites.
        /// </summary>
        internal static byte[] ReadResourceLocked(Stream input)
        {
            byte[] result;
            lock (ResourceDecoder.SyncRoot)
            {
                result = ResourceDecoder.DecodeResource(97L, input);
            }
            return result;
        }
        /// <summary>
        /// If the lock throws HostProtectionException, the same decode runs without the lock.
        /// </summary>
        internal static byte[] ReadResourceWithFallback(long seed, Stream input)
        {
            try
            {
                return ResourceDecoder.ReadResourceLocked(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return ResourceDecoder.DecodeResource(97L, input);
            }
        }
        /// <summary>
        /// The loop consumes three header bytes, and the fourth byte is the flags, stored inverted.
        /// For example, a stored 0xF5 inverts to 0x..0A, which sets both bit 2 (decrypt) and bit 8
        /// (inflate).
        /// </summary>
        internal static byte[] DecodeResource(long seed, Stream input)
        {
            Stream source = input;
            MemoryStream output = null;
            int headerIndex;
            for (headerIndex = 1; headerIndex < 4; headerIndex++)
            {
                int skipped = input.ReadByte();
            }
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;
            if ((flags & 2) != 0)
            {
                // The stream supplies an 8-byte IV and then an 8-byte key. An all-zero key is
                // replaced by the assembly's public key token, which is also 8 bytes.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int bytesRead = input.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                int keyBytesRead = input.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                { if (keyByte != 0) { keyIsEmpty = false; break; } }
                if (keyIsEmpty) { key = GetPublicKeyToken(Assembly.GetExecutingAssembly()); }
                des.Key = key;
                ResourceDecoder.DecryptBuffer.Position = 0;
                {
                    ICryptoTransform decryptor = des.CreateDecryptor();
                    {
                        int inputBlockSize = decryptor.InputBlockSize;
                        int outputBlockSize = decryptor.OutputBlockSize;
                        {
                            byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                            {
                                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                                {
                                    int position = (int)input.Position;
                                    {
                                        int transformed;
                                        // Full blocks are decrypted while more than one block
                                        // remains, so the last block always reaches
                                        // TransformFinalBlock, which strips the padding. With
                                        // 8-byte blocks and 24 bytes left, the loop handles 16
                                        // bytes and the final call handles 8.
                                        while (position + inputBlockSize < input.Length)
                                        {
                                            input.Read(inputBlock, 0, inputBlockSize);
                                            transformed = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                                            ResourceDecoder.DecryptBuffer.Write(outputBlock, 0, transformed);
                                            position += inputBlockSize;
                                        }
                                        bytesRead = input.Read(inputBlock, 0, (int)(input.Length - position));
                                        {
                                            byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                                            ResourceDecoder.DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                                            // The decrypted bytes become the input for the inflate
                                            // step, rewound to the start, and are the result if no
                                            // inflation follows.
                                            source = ResourceDecoder.DecryptBuffer;
                                            source.Position = 0;
                                            output = ResourceDecoder.DecryptBuffer;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            {
                DeflateStream inflater;
                int bufferSize, count;
                byte[] buffer;
                if ((flags & 8) != 0)
                {
                    ResourceDecoder.InflateBuffer.Position = 0;
                    // Inflates in 1000-byte chunks, stopping after the first read that returns
                    // fewer bytes than the chunk size.
                    inflater = new DeflateStream(source, CompressionMode.Decompress);
                    bufferSize = 1000;
                    buffer = new byte[bufferSize];
                    do
                    {
                        count = inflater.Read(buffer, 0, bufferSize);
                        if (count > 0) { ResourceDecoder.InflateBuffer.Write(buffer, 0, count); }
                    } while (count >= bufferSize);
                    output = ResourceDecoder.InflateBuffer;
                }
                // Output is set only if decryption or inflation ran. Otherwise the rest of the
                // input after the four header bytes is returned as it is.
                if (output != null)
                {
                    return output.ToArray();
                }
                {
                    byte[] remaining = new byte[input.Length - input.Position];
                    input.Read(remaining, 0, remaining.Length);
                    return remaining;
                }
            }
        }
    }
}
