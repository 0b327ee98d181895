using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
    /// <summary>
    /// Reads a raw trace through a window of unmanaged memory, so entries can be decoded in place: a
    /// read gives a pointer to the requested bytes and moves the window only when they lie outside it.
    /// Bytes past the end of the file read as zero.
    /// </summary>
    public unsafe class CachedStreamReader
    {
        private const int WindowSize = 1 << 20;

        private Stream _stream;
        private readonly long _length;
        private byte* _window;
        private int _windowCapacity;
        private long _windowOffset = -1;
        private int _windowLength;
        private readonly object _lock = new object();

        public CachedStreamReader(string fileName)
        {
            _stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            _length = _stream.Length;
        }

        public long Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Set when several readers share the file; reads are then serialised.
        /// </summary>
        public bool MultiThreadSession { get; set; }

        public void CachedRead(long offset, int length, ref uint* ptr)
        {
            if (MultiThreadSession)
            {
                lock (_lock)
                    ptr = Read(offset, length);
            }
            else
            {
                ptr = Read(offset, length);
            }
        }

        private uint* Read(long offset, int length)
        {
            if (_windowOffset < 0 || offset < _windowOffset || offset + length > _windowOffset + _windowLength)
                Load(offset, length);
            return (uint*)(_window + (offset - _windowOffset));
        }

        private void Load(long offset, int length)
        {
            int size = Math.Max(WindowSize, length);
            if (size + 16 > _windowCapacity)
            {
                if (_window != null)
                    Marshal.FreeHGlobal((IntPtr)_window);
                _windowCapacity = size + 16;
                _window = (byte*)Marshal.AllocHGlobal(_windowCapacity);
            }
            byte[] buffer = new byte[size];
            _stream.Seek(offset, SeekOrigin.Begin);
            int read = 0;
            while (read < size)
            {
                int n = _stream.Read(buffer, read, size - read);
                if (n <= 0)
                    break;
                read += n;
            }
            Marshal.Copy(buffer, 0, (IntPtr)_window, size);
            for (int i = read; i < _windowCapacity; i++)
                _window[i] = 0;
            _windowOffset = offset;
            _windowLength = size;
        }

        /// <summary>
        /// Closes the file; with cleanUpMemory the window is released as well.
        /// </summary>
        public void Dispose(bool cleanUpMemory)
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
            if (cleanUpMemory && _window != null)
            {
                Marshal.FreeHGlobal((IntPtr)_window);
                _window = null;
                _windowCapacity = 0;
                _windowOffset = -1;
            }
        }
    }
}
