using System;
using System.Diagnostics;

namespace App
{
    /// <summary>Hands a mail to the user's mail program (a mailto: address).</summary>
    public static class LogWriter
    {
        public static void SendMail(string to, string body)
        {
            string address = "mailto:" + Uri.EscapeUriString(to ?? "") + "?body=" + Uri.EscapeDataString(body ?? "");
            try
            {
                Process.Start(new ProcessStartInfo(address) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("No mail program: " + ex.Message);
            }
        }
    }
}
