// Stand-in for System.IO.Ports.SerialPort, compiled into the program only off Windows.
// Mono's SerialPort never raises DataReceived and cannot open a pseudo-terminal, the only serial
// line a stand-in base unit can sit behind here. This class opens the port's device file, reads
// it on a background thread and raises DataReceived when bytes arrive, as the framework does on
// Windows. It is in namespace GP_PV1D so that the program's unqualified SerialPort binds to it;
// only the members the program calls are here. GetPortNames hands on to the framework's list.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace GP_PV1D
{
    public class SerialPort
    {
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public event EventHandler DataReceived;

        private FileStream reader;
        private FileStream writer;
        private Thread thread;
        private readonly Queue<byte> received = new Queue<byte>();

        public bool IsOpen
        {
            get { return reader != null; }
        }

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            reader = new FileStream(PortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            writer = new FileStream(PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            thread = new Thread(ReadLoop);
            thread.IsBackground = true;
            thread.Start(reader);
        }

        public void Close()
        {
            FileStream r = reader;
            reader = null;
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join();
            thread = null;
            if (r != null)
                r.Close();
            if (writer != null)
                writer.Close();
            writer = null;
            lock (received)
                received.Clear();
        }

        public int BytesToRead
        {
            get { lock (received) return received.Count; }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                int n = 0;
                while (n < count && received.Count > 0)
                    buffer[offset + n++] = received.Dequeue();
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The port is closed.");
            writer.Write(buffer, offset, count);
            writer.Flush();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

        private const short POLLIN = 1;

        // Waits for bytes in steps of 100 ms so that Close can stop the thread, then queues what
        // arrived and raises DataReceived. A read error or the far end closing ends the loop.
        private void ReadLoop(object arg)
        {
            FileStream stream = (FileStream)arg;
            PollFd[] fds = new PollFd[1];
            fds[0].fd = stream.SafeFileHandle.DangerousGetHandle().ToInt32();
            fds[0].events = POLLIN;
            byte[] buffer = new byte[4096];
            while (reader == stream)
            {
                fds[0].revents = 0;
                if (poll(fds, 1, 100) <= 0)
                    continue;
                if ((fds[0].revents & POLLIN) == 0)
                    return;
                int n;
                try
                {
                    n = stream.Read(buffer, 0, buffer.Length);
                }
                catch (IOException)
                {
                    return;
                }
                if (n <= 0)
                    return;
                lock (received)
                    for (int i = 0; i < n; i++)
                        received.Enqueue(buffer[i]);
                EventHandler handler = DataReceived;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
