// Stand-in for System.IO.Ports.SerialPort, compiled into Core only when the build is not on
// Windows. Mono's own SerialPort cannot open a pseudo-terminal (the socat links that serve as
// serial lines here) and never raises DataReceived. This one opens the device path through libc,
// reads it on a background thread and raises DataReceived as bytes arrive. Line settings are kept
// but not applied: a pseudo-terminal has no line speed. Only the members ExternalDeviceManager
// uses are here.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
    internal sealed class SerialPort
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        private readonly List<byte> _received = new List<byte>();
        private volatile int _fd = -1;
        private Thread _reader;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }

        public bool IsOpen => _fd >= 0;

        public event SerialDataReceivedEventHandler DataReceived;

        public int BytesToRead
        {
            get { lock (_received) { return _received.Count; } }
        }

        public void Open()
        {
            if (IsOpen) throw new InvalidOperationException("The port is already open.");
            int fd = open(PortName, O_RDWR | O_NOCTTY);
            if (fd < 0)
                throw new IOException("Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ").");
            _fd = fd;
            _reader = new Thread(() => ReadLoop(fd)) { IsBackground = true, Name = "SerialPort " + PortName };
            _reader.Start();
        }

        public void Close()
        {
            int fd = _fd;
            if (fd < 0) return;
            _fd = -1;
            // The reader polls with a short timeout, so it sees the closed state before the
            // descriptor is released.
            _reader?.Join(1000);
            close(fd);
            DiscardInBuffer();
        }

        public void DiscardInBuffer()
        {
            lock (_received) { _received.Clear(); }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            int fd = _fd;
            if (fd < 0) throw new InvalidOperationException("The port is closed.");
            int written = 0;
            while (written < count)
            {
                var chunk = new byte[count - written];
                Array.Copy(buffer, offset + written, chunk, 0, chunk.Length);
                long n = (long)write(fd, chunk, (IntPtr)chunk.Length);
                if (n <= 0) throw new IOException("Write to " + PortName + " failed (errno " + Marshal.GetLastWin32Error() + ").");
                written += (int)n;
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (_received)
            {
                int n = Math.Min(count, _received.Count);
                _received.CopyTo(0, buffer, offset, n);
                _received.RemoveRange(0, n);
                return n;
            }
        }

        private void ReadLoop(int fd)
        {
            var buffer = new byte[4096];
            var fds = new PollFd[] { new PollFd { fd = fd, events = POLLIN } };
            while (_fd == fd)
            {
                fds[0].revents = 0;
                if (poll(fds, 1, 50) <= 0 || (fds[0].revents & POLLIN) == 0)
                {
                    // A hung-up peer keeps reporting an event without data; wait instead of spinning.
                    if (fds[0].revents != 0) Thread.Sleep(50);
                    continue;
                }
                long n = (long)read(fd, buffer, (IntPtr)buffer.Length);
                if (n <= 0)
                {
                    Thread.Sleep(50);
                    continue;
                }
                lock (_received)
                {
                    for (int i = 0; i < n; i++) _received.Add(buffer[i]);
                }
                // The framework's event arguments cannot be built outside System.dll; the handler
                // does not read them.
                DataReceived?.Invoke(this, null);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);
    }
}
