// Stand-in for the radio base unit, not a device driver. socat runs it on the far end of a
// pseudo-terminal pair (the README has the command): the frames from the program arrive on
// standard input and the answers go out on standard output; a log goes to standard error.
// The handhelds it hears and their reports come from an input file (example.txt), and every frame
// is built from that input with the program's frame layout and checksum rule.
//
// Frame: FE FE, destination (EF EE = to the PC, EE EF = to the base unit), A0, command, data
// length n, n data bytes, checksum = (n + sum of the data) & 0xFF, FD.
// From the program: ICF (model numbers, up to FD), 0x81 search for the base unit, 0x82 with 4
// data bytes (one handheld's position), 0x84 disconnect.
// To the program: 0x01 welcome (manufacturer, 3 ID bytes), 0x02 position report (30 bytes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace BaseUnit
{
    class Report
    {
        public DateTime Time;
        public int LatDegree, LatMinute, LatDecimal, LonDegree, LonMinute, LonDecimal, Height, Status;
        public bool Emergency;
    }

    class Handheld
    {
        public byte Manufacturer;
        public uint ID;
        public bool NoFix;
        public List<Report> Reports = new List<Report>();
    }

    static class Program
    {
        static readonly object writelock = new object();
        static Stream output;

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: BaseUnit.exe <input file>");
                return 2;
            }
            List<Handheld> handhelds = ReadInput(args[0]);
            Stream input = Console.OpenStandardInput();
            output = Console.OpenStandardOutput();
            Log("heard " + handhelds.Count + " handheld(s), waiting for the program");

            bool connected = false;
            byte[] frame;
            while ((frame = ReadFrame(input)) != null)
            {
                byte command = frame[5];
                if (command == 0x81)
                {
                    Log("0x81 search: answering with " + handhelds.Count + " welcome(s)");
                    foreach (Handheld h in handhelds)
                        Send(0x01, new byte[] { h.Manufacturer, (byte)((h.ID >> 16) & 0x1f), (byte)(h.ID >> 8), (byte)h.ID });
                    if (!connected)
                    {
                        // After connecting, the listed reports are sent as not requested (type 1).
                        connected = true;
                        new Thread(() => SendReports(handhelds)) { IsBackground = true }.Start();
                    }
                }
                else if (command == 0x82 && frame[6] == 4)
                {
                    byte[] request = new byte[4];
                    Array.Copy(frame, 7, request, 0, 4);
                    uint id = ((uint)(request[1] & 0x1f) << 16) | ((uint)request[2] << 8) | request[3];
                    Handheld h = handhelds.Find(x => x.Manufacturer == request[0] && x.ID == id);
                    if (h == null)
                    {
                        Log("0x82 for " + request[0] + "-" + id + ": not heard, no answer");
                        continue;
                    }
                    // The reply echoes the request's 4 bytes and is of info type 2 (requested).
                    Report last = (h.NoFix || h.Reports.Count == 0) ? null : h.Reports[h.Reports.Count - 1];
                    Log("0x82 for " + request[0] + "-" + id + ": " + (last == null ? "no fix" : "latest report"));
                    Send(0x02, ReportData(request, last, 2));
                }
                else if (command == 0x84)
                {
                    Log("0x84 disconnect: session ends");
                    return 0;
                }
                else
                {
                    Log("ICF: model " + frame[5].ToString("X2") + frame[6].ToString("X2") + ", " + frame[7].ToString("X2") + frame[8].ToString("X2"));
                }
            }
            Log("the program closed the line");
            return 0;
        }

        static void SendReports(List<Handheld> handhelds)
        {
            foreach (Handheld h in handhelds)
            {
                foreach (Report r in h.Reports)
                {
                    Thread.Sleep(500);
                    Log("report " + h.Manufacturer + "-" + h.ID + " " + r.Time.ToString("yy-MM-dd HH:mm:ss") + (r.Emergency ? " emergency" : ""));
                    Send(0x02, ReportData(new byte[] { h.Manufacturer, (byte)((h.ID >> 16) & 0x1f), (byte)(h.ID >> 8), (byte)h.ID }, r, 1));
                }
            }
        }

        // The 30 data bytes that PositionData.SetInfo reads at frame bytes 7 to 36. Without a
        // report (no fix), the fields past the handheld's 4 bytes are 0xFF, which SetInfo refuses.
        static byte[] ReportData(byte[] head, Report r, byte infotype)
        {
            byte[] d = new byte[30];
            for (int i = 4; i < 30; i++)
                d[i] = 0xff;
            Array.Copy(head, d, 4);
            if (r == null)
                return d;
            d[4] = 0x01;                        // 送受信機形式
            d[5] = 0x05;                        // 電界強度
            d[6] = 0x00;                        // 端末状態
            d[7] = (byte)(r.Emergency ? 0x01 : 0x00);
            d[8] = (byte)r.Time.Second;
            d[9] = (byte)r.Time.Minute;
            d[10] = (byte)r.Time.Hour;
            d[11] = (byte)r.Time.Day;
            d[12] = (byte)r.Time.Month;
            d[13] = (byte)(r.Time.Year % 100);
            d[14] = (byte)r.LatDegree;
            d[15] = (byte)r.LatMinute;
            d[16] = (byte)(r.LatDecimal >> 8);
            d[17] = (byte)r.LatDecimal;
            d[18] = (byte)r.LonDegree;
            d[19] = (byte)r.LonMinute;
            d[20] = (byte)(r.LonDecimal >> 8);
            d[21] = (byte)r.LonDecimal;
            d[22] = (byte)(r.Height >> 8);
            d[23] = (byte)r.Height;
            d[24] = 0; d[25] = 0;               // 対地速度
            d[26] = 0; d[27] = 0;               // 対地針路
            d[28] = (byte)r.Status;
            d[29] = infotype;
            return d;
        }

        static void Send(byte command, byte[] data)
        {
            byte[] f = new byte[9 + data.Length];
            f[0] = 0xfe; f[1] = 0xfe; f[2] = 0xef; f[3] = 0xee; f[4] = 0xa0;
            f[5] = command;
            f[6] = (byte)data.Length;
            Array.Copy(data, 0, f, 7, data.Length);
            int sum = data.Length;
            foreach (byte b in data)
                sum += b;
            f[7 + data.Length] = (byte)(sum & 0xff);
            f[8 + data.Length] = 0xfd;
            lock (writelock)
            {
                output.Write(f, 0, f.Length);
                output.Flush();
            }
        }

        // Reads one frame from the program: 0x81, 0x82 and 0x84 by their data length, anything
        // else (the ICF frame) up to FD. Bytes before FE FE are skipped. Null at the end of input.
        static byte[] ReadFrame(Stream input)
        {
            List<byte> f = new List<byte>();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (f.Count < 2 && b != 0xfe)
                {
                    f.Clear();
                    continue;
                }
                f.Add((byte)b);
                if (f.Count < 7)
                    continue;
                byte command = f[5];
                bool sized = command == 0x81 || command == 0x82 || command == 0x84;
                if (sized ? f.Count == 9 + f[6] : b == 0xfd)
                {
                    if (f[f.Count - 1] == 0xfd)
                        return f.ToArray();
                    f.Clear();
                }
            }
            return null;
        }

        static List<Handheld> ReadInput(string path)
        {
            List<Handheld> list = new List<Handheld>();
            Handheld current = null;
            // The handheld's clock is Japan time; "today" stands for the current date there.
            DateTime today = DateTime.UtcNow.AddHours(9).Date;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w[0] == "terminal")
                {
                    current = new Handheld { Manufacturer = byte.Parse(w[1]), ID = uint.Parse(w[2]) };
                    list.Add(current);
                }
                else if (w[0] == "nofix")
                    current.NoFix = true;
                else if (w[0] == "report")
                {
                    DateTime date = w[1] == "today" ? today : DateTime.ParseExact(w[1], "yy-MM-dd", CultureInfo.InvariantCulture);
                    current.Reports.Add(new Report
                    {
                        Time = date + TimeSpan.ParseExact(w[2], @"hh\:mm\:ss", CultureInfo.InvariantCulture),
                        LatDegree = int.Parse(w[3]), LatMinute = int.Parse(w[4]), LatDecimal = int.Parse(w[5]),
                        LonDegree = int.Parse(w[6]), LonMinute = int.Parse(w[7]), LonDecimal = int.Parse(w[8]),
                        Height = int.Parse(w[9]),
                        Emergency = w[10] == "emergency",
                        Status = int.Parse(w[11]),
                    });
                }
                else
                    throw new FormatException("unknown line: " + line);
            }
            return list;
        }

        static void Log(string text)
        {
            Console.Error.WriteLine("[BaseUnit] " + text);
        }
    }
}
