/*
 * Exposes transaction and trace-point calls to COM clients through a dual interface and a class
 * implementing it; each method returns at once without using its arguments.
 */
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.UserTrace
{
    /// <summary>
    /// COM clients bind to this fixed GUID, so changing it, or reordering these members and
    /// shifting their vtable slots, breaks existing early-bound callers.
    /// </summary>
    [Guid("21115C8D-CADB-4127-B8ED-8C86A1627C44")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITrace
    {
        void StartTransactionEx(string transaction, string data);
        void EndTransactionEx(string transaction, string data);
        void StartTransaction(string transaction);
        void EndTransaction(string transaction);
        
        void StartTracePoint(int file, int line);
        void EndTracePoint(int file, int line);
    }

    /// <summary>
    /// AutoDual also generates a class interface, so clients can late-bind to the class directly.
    /// </summary>
    [Guid("4E3875E7-6978-47DF-8708-66FE6AC71699")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Trace : ITrace
    {
        public void StartTransactionEx(string transaction, string data)
        {
        }

        public void EndTransactionEx(string transaction, string data)
        {
        }

        public void StartTransaction(string transaction)
        {
        }

        public void EndTransaction(string transaction)
        {
        }

        public void StartTracePoint(int file, int line)
        {
        }

        public void EndTracePoint(int file, int line)
        {
        }
    }
}
