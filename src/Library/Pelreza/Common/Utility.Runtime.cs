using System.Windows.Forms;

namespace Pelreza.Common
{
    /// <summary>The Runtime Analyzer's share of Utility.</summary>
    public static partial class Utility
    {
        /// <summary>The control lives on another thread than the caller's (a created control only).</summary>
        public static bool InvokeRequired(Control control)
        {
            return control != null && control.IsHandleCreated && control.InvokeRequired;
        }

        /// <summary>The program runs in a remote desktop (terminal services) session.</summary>
        public static bool IsTsSession()
        {
            return SystemInformation.TerminalServerSession;
        }

        /// <summary>An NTSTATUS as text: its known name, else its hexadecimal value.</summary>
        public static string NtStatusToString(uint status)
        {
            switch (status)
            {
                case 0x00000000: return "STATUS_SUCCESS";
                case 0x00000102: return "STATUS_TIMEOUT";
                case 0x00000103: return "STATUS_PENDING";
                case 0x80000005: return "STATUS_BUFFER_OVERFLOW";
                case 0xC0000001: return "STATUS_UNSUCCESSFUL";
                case 0xC0000005: return "STATUS_ACCESS_VIOLATION";
                case 0xC0000008: return "STATUS_INVALID_HANDLE";
                case 0xC000000D: return "STATUS_INVALID_PARAMETER";
                case 0xC0000017: return "STATUS_NO_MEMORY";
                case 0xC0000022: return "STATUS_ACCESS_DENIED";
                case 0xC0000023: return "STATUS_BUFFER_TOO_SMALL";
                case 0xC0000034: return "STATUS_OBJECT_NAME_NOT_FOUND";
                case 0xC0000035: return "STATUS_OBJECT_NAME_COLLISION";
                case 0xC0000043: return "STATUS_SHARING_VIOLATION";
                case 0xC00000BB: return "STATUS_NOT_SUPPORTED";
                case 0xC0000120: return "STATUS_CANCELLED";
                default: return "0x" + status.ToString("X8");
            }
        }
    }
}
