using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace GP_PV1D.Tests
{
    /// <summary>
    /// The far end of a raw pseudo-terminal: the program opens Port as its serial port, and the
    /// test reads the program's frames and writes the base unit's frames here.
    /// </summary>
    public sealed class FakeBaseUnit : IDisposable
    {
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int action, byte[] termios);

        private const int O_RDWR = 2, O_NOCTTY = 0x100;
        private readonly int master;
        private readonly int slave;
        private readonly List<byte> received = new List<byte>();
        private readonly List<byte[]> frames = new List<byte[]>();
        private readonly Thread thread;
        private volatile bool stopped;

        public string Port { get; private set; }

        public FakeBaseUnit()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            grantpt(master);
            unlockpt(master);
            Port = Marshal.PtrToStringAnsi(ptsname(master));
            // Held open so that the line stays up while the program opens and closes it; it is
            // never read, so every byte the test writes goes to the program.
            slave = open(Port, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            thread = new Thread(ReadLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        private void ReadLoop()
        {
            byte[] buf = new byte[1024];
            while (true)
            {
                int n = (int)read(master, buf, (IntPtr)buf.Length);
                if (n <= 0 || stopped)
                    return;
                lock (frames)
                {
                    for (int i = 0; i < n; i++)
                    {
                        received.Add(buf[i]);
                        if (buf[i] != 0xfd || received.Count < 9 || received[0] != 0xfe)
                            continue;
                        // 0x81, 0x82 and 0x84 end after their data; the ICF frame ends at its FD.
                        byte command = received[5];
                        bool sized = command == 0x81 || command == 0x82 || command == 0x84;
                        if (!sized || received.Count == 9 + received[6])
                        {
                            frames.Add(received.ToArray());
                            received.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>The next frame of this command from the program, or null after the wait.</summary>
        public byte[] Next(byte command, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                lock (frames)
                {
                    int i = frames.FindIndex(f => f[5] == command);
                    if (i >= 0)
                    {
                        byte[] f = frames[i];
                        frames.RemoveRange(0, i + 1);
                        return f;
                    }
                }
                Thread.Sleep(20);
            } while (DateTime.Now < end);
            return null;
        }

        /// <summary>A frame to the PC: FE FE EF EE A0 command n data checksum FD.</summary>
        public static byte[] Frame(byte command, byte[] data)
        {
            byte[] f = new byte[9 + data.Length];
            f[0] = 0xfe; f[1] = 0xfe; f[2] = 0xef; f[3] = 0xee; f[4] = 0xa0; f[5] = command;
            f[6] = (byte)data.Length;
            Array.Copy(data, 0, f, 7, data.Length);
            int sum = data.Length;
            foreach (byte b in data)
                sum += b;
            f[7 + data.Length] = (byte)sum;
            f[8 + data.Length] = 0xfd;
            return f;
        }

        public void SendRaw(byte[] bytes)
        {
            write(master, bytes, (IntPtr)bytes.Length);
        }

        public void Send(byte command, byte[] data)
        {
            SendRaw(Frame(command, data));
        }

        public void Welcome(byte manufacturer, uint id)
        {
            Send(0x01, new byte[] { manufacturer, (byte)(id >> 16), (byte)(id >> 8), (byte)id });
        }

        /// <summary>
        /// The 30 report bytes that PositionData.SetInfo reads, for a JST time and a position in
        /// degrees, minutes and ten-thousandths of a minute.
        /// </summary>
        public static byte[] Report(byte manufacturer, uint id, DateTime jst, int latdeg, int latmin, int latdec,
            int londeg, int lonmin, int londec, bool emergency = false, byte infotype = 1, byte status = 0)
        {
            return new byte[] {
                manufacturer, (byte)(id >> 16), (byte)(id >> 8), (byte)id,
                1, 5, 0, (byte)(emergency ? 1 : 0),
                (byte)jst.Second, (byte)jst.Minute, (byte)jst.Hour, (byte)jst.Day, (byte)jst.Month, (byte)(jst.Year % 100),
                (byte)latdeg, (byte)latmin, (byte)(latdec >> 8), (byte)latdec,
                (byte)londeg, (byte)lonmin, (byte)(londec >> 8), (byte)londec,
                0, 30, 0, 0, 0, 0, status, infotype,
            };
        }

        public void Dispose()
        {
            // The reader ends before the descriptors are closed, or it would read the frames of
            // the next pseudo-terminal that gets the same number; a byte from the slave wakes it.
            stopped = true;
            write(slave, new byte[1], (IntPtr)1);
            thread.Join();
            close(slave);
            close(master);
        }
    }
}
