using System;
using System.IO.Pipes;
using System.Text;

namespace ProcessMonitoring
{
    /// <summary>
    /// The client end of a named pipe to a collector or to the SpeedTrace service, for bytes or
    /// for text messages.
    /// </summary>
    public class PipeClient : IDisposable
    {
        public readonly Guid m_Guid = Guid.NewGuid();
        private readonly string pipeName;
        private NamedPipeClientStream pipe;

        public PipeClient(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public void OpenPipe()
        {
            pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            pipe.Connect(1000);
        }

        public void Open()
        {
            OpenPipe();
        }

        public void SendStr(string text)
        {
            Write(text);
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            pipe.Write(bytes, 0, bytes.Length);
            pipe.Flush();
        }

        public byte[] Read(int count)
        {
            var bytes = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = pipe.Read(bytes, read, count - read);
                if (n == 0)
                    throw new System.IO.EndOfStreamException();
                read += n;
            }
            return bytes;
        }

        /// <summary>
        /// Sends the closing marker to the other end.
        /// </summary>
        public void close(byte[] marker)
        {
            if (pipe != null && pipe.IsConnected)
                pipe.Write(marker, 0, marker.Length);
        }

        public void Dispose()
        {
            pipe?.Dispose();
        }
    }

    /// <summary>
    /// The pipe under the name the session's notice to the SpeedTrace service uses.
    /// </summary>
    public class PipeClientConnection : PipeClient
    {
        public PipeClientConnection(string pipeName) : base(pipeName)
        {
        }
    }
}
