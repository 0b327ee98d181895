/*
 * Decodes a fixed-layout byte buffer describing a process into its id, name, command line, error
 * message and platform. FromBytes is the only producer shown; error message, platform and type are
 * private and are set only there.
 */
using System;
using System.Text;
using Pelreza.RuntimeAnalyzer.Backend;

namespace Analysis
{
    internal sealed class ProcessInfo
    {
        private string commandLine;

        private string errorMessage;

        private string platform;

        private PlatformType type;

        private int processId;

        private string processName;

        public ProcessInfo()
        {
        }

        public string CommandLine
        {
            get
            {
                return this.commandLine;
            }
            set
            {
                this.commandLine = value;
            }
        }

        private string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        private string Platform
        {
            get
            {
                return this.platform;
            }
            set
            {
                this.platform = value;
            }
        }

        private PlatformType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public int ProcessId
        {
            get
            {
                return this.processId;
            }
            private set
            {
                this.processId = value;
            }
        }

        public string ProcessName
        {
            get
            {
                return this.processName;
            }
            set
            {
                this.processName = value;
            }
        }

        public static ProcessInfo FromBytes(byte[] data)
        {
            // The id is the first four bytes read little-endian: bytes 16, 39, 0, 0 give 16 + 39 ×
            // 256 = 10000.
            ProcessInfo processInfo = new ProcessInfo
            {
                ProcessId = data[3] * 256 * 256 * 256 + data[2] * 256 * 256 + data[1] * 256 + data[0]
            };
            StringBuilder stringBuilder = new StringBuilder(256);
            // Each string is read one byte per char until a zero byte, so it needs a terminator;
            // the name field runs from offset 4 to 259, 256 bytes, matching the builder's
            // capacity.
            for (int i = 4; data[i] != 0; i++)
            {
                // Casting a byte to char maps values 0 to 255 to the same code points, so no text
                // encoding is applied.
                stringBuilder.Append((char)data[i]);
            }
            processInfo.ProcessName = stringBuilder.ToString();
            stringBuilder = new StringBuilder(1024);
            // The command line starts at 260 and fills up to 1283, 1024 bytes, before the platform
            // code at 1284.
            for (int i = 260; data[i] != 0; i++)
            {
                stringBuilder.Append((char)data[i]);
            }
            processInfo.CommandLine = stringBuilder.ToString();
            int offset = 1284;
            int platformCode = 0;
            // If the buffer ends before these four bytes, the read throws and the platform code
            // stays 0, which maps to unknown.
            try
            {
                platformCode = data[offset + 3] * 256 * 256 * 256 + data[offset + 2] * 256 * 256 + data[offset + 1] * 256 + data[offset];
            }
            catch
            {
            }
            stringBuilder = new StringBuilder(1024);
            // The error message starts right after the four-byte platform code.
            for (int i = 1288; data[i] != 0; i++)
            {
                stringBuilder.Append((char)data[i]);
            }
            processInfo.ErrorMessage = stringBuilder.ToString();
            switch (platformCode)
            {
                case 0:
                    processInfo.Platform = "unknown";
                    processInfo.Type = PlatformType.Unknown;
                    break;
                case 1:
                    processInfo.Platform = "x86";
                    processInfo.Type = PlatformType.X86DotNet;
                    break;
                case 2:
                    processInfo.Platform = "x64";
                    processInfo.Type = PlatformType.X64DotNet;
                    break;
                // Any other code names the platform unknown but leaves Type at its default value.
                default:
                    processInfo.Platform = "unknown";
                    break;
            }
            return processInfo;
        }
    }
}
