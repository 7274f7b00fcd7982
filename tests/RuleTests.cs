/*
 * Checks the rules that the program's jobs depend on, mostly by calling its classes directly with
 * frames built by FakeBaseUnit. Two tests instead run a MainForm through Ui: one feeds a serial
 * stream, the other starts with settings files already written. The log tests point
 * XDG_CONFIG_HOME at a fresh folder before each LogFile is built, so every test starts with an
 * empty log tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Xunit;

namespace GP_PV1D.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Wraps a position report in a type 0x02 frame, for manufacturer 3 and ID 0x20304 at
        /// longitude 139°45' 5678, so tests can change only the time or the latitude.
        /// </summary>
        private static byte[] ReportFrame(DateTime jst, int latdeg = 35, int latmin = 40, int latdec = 1234)
        {
            return FakeBaseUnit.Frame(0x02, FakeBaseUnit.Report(3, 0x20304, jst, latdeg, latmin, latdec, 139, 45, 5678));
        }

        [Fact]
        public void TheFrameParserDropsGarbageBadChecksumsBadPostamblesAndOtherStations()
        {
            MainForm form = Ui.Start();
            try
            {
                // Auto-registration must be on, or a good welcome frame would not add a terminal
                // and the final count could not show which frames passed.
                form.GetSettings().comport.AutoRegist = true;
                using (FakeBaseUnit unit = new FakeBaseUnit())
                {
                    JobTests.Connect(form, unit);

                    // Each broken frame has its own ID (1 to 3) and the good one has ID 4, so any
                    // wrong acceptance shows up as an extra ID. Byte 11 is changed to break the
                    // checksum and byte 12 to break the postamble, and bytes 2 and 3 set a foreign
                    // station.
                    byte[] badsum = FakeBaseUnit.Frame(0x01, new byte[] { 1, 0, 0, 1 });
                    badsum[11]++;
                    byte[] badend = FakeBaseUnit.Frame(0x01, new byte[] { 1, 0, 0, 2 });
                    badend[12] = 0xfc;
                    byte[] other = FakeBaseUnit.Frame(0x01, new byte[] { 1, 0, 0, 3 });
                    other[2] = 0xee;
                    other[3] = 0xef;
                    byte[] good = FakeBaseUnit.Frame(0x01, new byte[] { 1, 0, 0, 4 });
                    // Three stray bytes come first, then the three bad frames, then only the first
                    // 5 bytes of the good frame. The pause that follows makes the parser keep a
                    // partial frame across two reads.
                    unit.SendRaw(new byte[] { 0x00, 0xfe, 0x12 }.Concat(badsum).Concat(badend).Concat(other).Concat(good.Take(5)).ToArray());
                    Thread.Sleep(200);
                    unit.SendRaw(good.Skip(5).ToArray());

                    TerminalIndex index = form.GetSettings().transceiver.terminalindex;
                    Ui.Wait(() => index.Count_Terminal() > 0);
                    // This extra wait lets any wrongly accepted frame arrive, so the assertion can
                    // demand exactly one terminal.
                    Thread.Sleep(300);
                    Assert.Equal(new uint[] { 4 }, index.GetTerminalArray().Select(t => t.GetID()).ToArray());
                }
            }
            finally
            {
                Ui.Stop(form);
            }
        }

        [Fact]
        public void SetInfoReadsTheReportAndSaveBinaryRoundTrips()
        {
            PositionData pd = new PositionData();
            // SetInfo returns true only when every field is in range; the getters below read what
            // it parsed.
            Assert.True(pd.SetInfo(ReportFrame(new DateTime(2026, 5, 6, 7, 8, 9))));
            Assert.Equal(3, pd.GetManufacturer());
            Assert.Equal(0x20304u, pd.GetID());
            Assert.Equal(new DateTime(2026, 5, 6, 7, 8, 9), pd.GetDateTime_JST());
            // Degrees, minutes and a four-digit fraction of a minute combine as 35 + (40 + 0.1234)
            // / 60 ≈ 35.668723. The string form keeps the raw parts instead.
            Assert.Equal(35 + (40 + 0.1234) / 60, pd.GetLatitude(), 9);
            Assert.Equal("35度40分1234", pd.GetLatitude_String());

            byte[] record;
            int size;
            // A round trip through SaveBinary and ReadBinary must keep the order key (CompareTo)
            // and the decoded coordinates.
            pd.SaveBinary(out record, out size);
            Assert.Equal(PositionData.SAVEBINARY_SIZE_PV1D, size);
            PositionData back = new PositionData();
            Assert.True(back.ReadBinary(record));
            Assert.Equal(0, back.CompareTo(pd));
            Assert.Equal(pd.GetLatitude(), back.GetLatitude());
            Assert.Equal(pd.GetLongitude(), back.GetLongitude());
            Assert.Equal(pd.GetHeight(), back.GetHeight());

            // One byte short of the record is refused.
            Assert.False(new PositionData().ReadBinary(record.Take(31).ToArray()));
            // A record with a different byte 1 is refused.
            record[1] = 2;
            Assert.False(new PositionData().ReadBinary(record));
            record[1] = 1;
            // Byte 0 holds the record length, as ReadLog's test also treats it, so 0x21 no longer
            // matches the record and is refused.
            record[0] = 0x21;
            Assert.False(new PositionData().ReadBinary(record));
        }

        [Theory]
        [InlineData(15, 60)]    // 秒
        [InlineData(16, 60)]    // 分
        [InlineData(17, 24)]    // 時
        [InlineData(18, 0)]     // 日
        [InlineData(19, 13)]    // 月
        [InlineData(20, 100)]   // 年
        [InlineData(21, 91)]    // 緯度/度
        [InlineData(22, 60)]    // 緯度/分
        [InlineData(25, 181)]   // 経度/度
        [InlineData(26, 60)]    // 経度/分
        [InlineData(33, 2)]     // 対地針路 (0x02xx > 359)
        public void SetInfoRefusesValuesOutOfRange(int offset, byte value)
        {
            byte[] frame = ReportFrame(new DateTime(2026, 5, 6, 7, 8, 9));
            // Each case sets one field to the first value outside its range and leaves the rest
            // valid, so only that field can cause the refusal.
            frame[offset] = value;
            Assert.False(new PositionData().SetInfo(frame));
        }

        [Fact]
        public void SetInfoAcceptsNinetyDegreesOnlyExactlyAndRefusesImpossibleDatesAndShortFrames()
        {
            // Ninety degrees is allowed only with zero minutes and zero fraction; any larger value
            // would pass the pole.
            Assert.True(new PositionData().SetInfo(ReportFrame(new DateTime(2026, 5, 6), 90, 0, 0)));
            Assert.False(new PositionData().SetInfo(ReportFrame(new DateTime(2026, 5, 6), 90, 0, 1)));
            // The fraction has four digits, so 10000 is out of range even at an ordinary latitude.
            Assert.False(new PositionData().SetInfo(ReportFrame(new DateTime(2026, 5, 6), 35, 40, 10000)));
            byte[] feb30 = ReportFrame(new DateTime(2026, 2, 28));
            // Day 30 passes the per-field day check, so this refusal must come from validating the
            // whole calendar date.
            feb30[18] = 30;
            Assert.False(new PositionData().SetInfo(feb30));
            // A blank 36-byte array counts as too short to hold a report.
            Assert.False(new PositionData().SetInfo(new byte[36]));
        }

        private static LogFile NewLogFile()
        {
            // The variable must be set before the constructor runs, so that the LogFile writes
            // under the new folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Ui.NewFolder());
            return new LogFile();
        }

        private static PositionData Report(byte manufacturer, uint id, DateTime jst)
        {
            return JobTests.Position(manufacturer, id, jst, 40);
        }

        private static string LogPath(byte manufacturer, uint id, DateTime day)
        {
            // Logs are kept as LOG/<maker>-<id>/<year>/<maker>-<id>-<year>_<month>_<day>.bin, so
            // manufacturer 2 with ID 3 uses "2-3" in both the folder name and the file name.
            string dir = Path.Combine(Ui.ConfigDir, "draralin", "GP-PV1D", "LOG", manufacturer + "-" + id, day.ToString("yyyy"));
            return Path.Combine(dir, manufacturer + "-" + id + "-" + day.ToString("yyyy_MM_dd") + ".bin");
        }

        [Fact]
        public void LogFilesAreWrittenReadFoundAndDeletedByDay()
        {
            LogFile log = NewLogFile();
            Assert.Null(log.SearchLog(1, 7));
            // The 23:59 report is written before the 8:00 one on the same day, so the read-back
            // below shows whether ReadLog sorts by time.
            Assert.True(log.WriteLog(Report(1, 7, new DateTime(2026, 3, 1, 23, 59, 0))));
            Assert.True(log.WriteLog(Report(1, 7, new DateTime(2026, 3, 1, 8, 0, 0))));
            Assert.True(log.WriteLog(Report(1, 7, new DateTime(2026, 4, 2, 8, 0, 0))));
            // Manufacturer 11 and ID 17 must not be taken for manufacturer 1 or ID 7.
            Assert.True(log.WriteLog(Report(11, 7, new DateTime(2026, 5, 3, 8, 0, 0))));
            Assert.True(log.WriteLog(Report(1, 17, new DateTime(2026, 6, 4, 8, 0, 0))));

            // SearchLog returns one entry per day file for the terminal; it returns null when no
            // log exists yet.
            Assert.Equal(new[] { new DateTime(2026, 3, 1), new DateTime(2026, 4, 2) }, log.SearchLog(1, 7).ToArray());
            PositionIndex day = new PositionIndex(1, 7, 2026, 3, 1);
            Assert.Equal(2, log.ReadLog(1, 7, 2026, 3, 1, day));
            // The records come back in time order, hours 8 then 23, even though they were written
            // in the other order.
            Assert.Equal(new[] { 8, 23 }, day.GetPositionDataArray().Select(p => p.GetDateTime_JST().Hour).ToArray());

            // DeleteLog returns 0 on success and -1 when the day file is missing; ReadLog also
            // returns -1 for a missing file.
            Assert.Equal(0, log.DeleteLog(1, 7, 2026, 3, 1));
            Assert.Equal(-1, log.DeleteLog(1, 7, 2026, 3, 1));
            Assert.Equal(-1, log.ReadLog(1, 7, 2026, 3, 1, new PositionIndex(1, 7, 2026, 3, 1)));
            Assert.Equal(new[] { new DateTime(2026, 4, 2) }, log.SearchLog(1, 7).ToArray());
        }

        [Fact]
        public void ReadLogStopsAtAZeroLengthOrARecordPastTheEndAndSkipsOtherRecords()
        {
            LogFile log = NewLogFile();
            DateTime d = new DateTime(2026, 7, 8, 9, 0, 0);
            log.WriteLog(Report(2, 3, d));
            string path = LogPath(2, 3, d);
            byte[] record = File.ReadAllBytes(path);

            // A 16-byte record whose length byte is 16 comes before the real one. ReadLog must
            // step over it using that length and still count one position.
            byte[] other = new byte[16];
            other[0] = 16;
            File.WriteAllBytes(path, other.Concat(record).ToArray());
            Assert.Equal(1, log.ReadLog(2, 3, 2026, 7, 8, new PositionIndex(2, 3, 2026, 7, 8)));

            // A trailing zero length byte ends the read with -4, but the position read before it
            // stays in the index.
            File.WriteAllBytes(path, record.Concat(new byte[] { 0, 1 }).ToArray());
            PositionIndex zero = new PositionIndex(2, 3, 2026, 7, 8);
            Assert.Equal(-4, log.ReadLog(2, 3, 2026, 7, 8, zero));
            Assert.Equal(1, zero.Count());

            // A second record cut to 20 bytes runs past the end of the file and gives -5.
            File.WriteAllBytes(path, record.Concat(record.Take(20)).ToArray());
            Assert.Equal(-5, log.ReadLog(2, 3, 2026, 7, 8, new PositionIndex(2, 3, 2026, 7, 8)));
        }

        [Fact]
        public void GroupsTakeTheLowestFreeIdUpToAHundredAndOnlyEmptyOnesAreRemoved()
        {
            TerminalIndex index = new TerminalIndex();
            // New groups take IDs 0 to 99 in turn; a 101st is refused with null.
            for (uint i = 0; i < 100; i++)
                Assert.Equal(i, index.AddGroup().GetGroupID());
            Assert.Null(index.AddGroup());

            TerminalData td = JobTests.Terminal(1, 1);
            index.AddTerminal(td);
            index.AddTerminalGroup(td, 50);
            // A group that still holds a terminal cannot be removed.
            Assert.False(index.RemoveGroup(50));
            index.GetGroup(51).SetAlias("五十一");
            // Removing group 10 shifts the groups above it down by one. The terminal in group 50
            // is then found in group 49, and the alias set on 51 is read from 50.
            Assert.True(index.RemoveGroup(10));
            // IDs stay dense: the groups after the removed one move down by one.
            Assert.Equal(99, index.Count_Group());
            Assert.NotNull(index.GetGroup(49).GetTerminal(1, 1));
            Assert.Equal("五十一", index.GetGroup(50).GetAlias());
            // With 99 groups left and dense IDs, the next free ID is 99.
            Assert.Equal(99u, index.AddGroup().GetGroupID());

            // Removing a terminal also takes it out of the group that held it.
            Assert.True(index.RemoveTerminal(1, 1));
            Assert.Equal(0, index.GetGroup(49).Count());
        }

        [Fact]
        public void ATerminalInAGroupIsNotUndefinedEvenWhenTheGroupHoldsACopy()
        {
            TerminalIndex index = new TerminalIndex();
            TerminalData a = JobTests.Terminal(1, 1), b = JobTests.Terminal(1, 2);
            index.AddTerminal(a);
            index.AddTerminal(b);
            GroupData group = index.AddGroup();
            // Adding a terminal to a group takes it off the undefined list, which lists only
            // terminals in no group.
            group.AddTerminal(a);
            Assert.Equal(new[] { b }, index.GetUndefinedTerminalList());

            // After the group is replaced by a copy of itself, terminal a is still counted as
            // grouped. The check therefore cannot depend on the group holding the same object.
            Assert.True(index.OverwriteGroup(GroupData.Copy(group)));
            Assert.Equal(new[] { b }, index.GetUndefinedTerminalList());
            // Group 5 does not exist, because only group 0 was added, so it cannot be overwritten.
            Assert.False(index.OverwriteGroup(new GroupData(5)));
        }

        [Fact]
        public void TheWelcomeGivesTheTerminalAndItsSearchBytes()
        {
            byte[] welcome = FakeBaseUnit.Frame(0x01, new byte[] { 9, 0xff, 0x34, 0x56 });
            TerminalData td = new TerminalData();
            td.SetCommand(welcome);
            // Byte 9 is cleared after SetCommand; the assertions still read manufacturer 9, so the
            // terminal does not read back through the caller's array.
            welcome[9] = 0;
            Assert.Equal(9, td.GetManufacturer());
            Assert.Equal(0x1f3456u, td.GetID());
            Assert.Equal("", td.GetAlias());
            Assert.Equal(new byte[] { 9, 0x1f, 0x34, 0x56 }, td.GetCommand());
            // The high ID byte 0xff comes back as 0x1f, giving ID 0x1f3456 in both the command
            // bytes and the key.
            Assert.Equal(Utility.GetTerminalKey(9, 0x1f3456), td.GetTerminalKey());
        }

        [Fact]
        public void SettingsFilesAreReadThroughTheBinderAndARefusedTypeGivesDefaults()
        {
            string dir = Ui.NewFolder();
            string folder = Path.Combine(dir, "draralin", "GP-PV1D");
            Directory.CreateDirectory(folder);
            Settings_Map saved = new Settings_Map();
            saved.OSMServer = "http://localhost/{z}/{x}/{y}.png";
            using (FileStream fs = File.Create(Path.Combine(folder, "GP-PV1D.configm")))
                new BinaryFormatter().Serialize(fs, saved);
            Settings_ComPort refused = new Settings_ComPort();
            refused.BaudRate = 4800;
            using (FileStream fs = File.Create(Path.Combine(folder, "GP-PV1D.configc")))
                new BinaryFormatter().Serialize(fs, new object[] { refused, new FileInfo("x") });
            MainForm form = Ui.Start(dir);
            try
            {
                Assert.Equal(saved.OSMServer, form.GetSettings().map.OSMServer);
                // The map file holds only allowed types, so its saved server survives.
                Assert.Equal(9600, form.GetSettings().comport.BaudRate);
            }
            finally
            {
                Ui.Stop(form);
            }
        }

        [Fact]
        public void ExportWritesKmlAndGpxPointsAndRefusesNothingToWrite()
        {
            string dir = Ui.NewFolder();
            PositionData pd = Report(1, 7, new DateTime(2026, 3, 1, 9, 0, 0));
            TerminalData td = JobTests.Terminal(1, 7);
            ExportGPSFile export = new ExportGPSFile();

            Assert.True(export.ExportKML(new[] { pd }, td, Path.Combine(dir, "a.kml")));
            string kml = File.ReadAllText(Path.Combine(dir, "a.kml"));
            Assert.Contains("<name>ID : 7(2026/03/01)</name>", kml);
            // A report at 9:00 JST is written as 00:00Z, nine hours earlier.
            Assert.Contains("<when>2026-03-01T00:00:00Z</when>", kml);
            Assert.Contains("<coordinates>" + pd.GetLongitude() + "," + pd.GetLatitude() + ",30</coordinates>", kml);

            td.SetAlias("七");
            Assert.True(export.ExportGPX(new[] { pd }, td, Path.Combine(dir, "a.gpx")));
            string gpx = File.ReadAllText(Path.Combine(dir, "a.gpx"));
            Assert.Contains("<name>七(2026/03/01)</name>", gpx);
            Assert.Contains("<trkpt lat=\"" + pd.GetLatitude() + "\" lon=\"" + pd.GetLongitude() + "\">", gpx);

            // Export returns false, and writes no file, for an empty point list or a missing
            // terminal.
            Assert.False(export.ExportKML(new PositionData[0], td, Path.Combine(dir, "b.kml")));
            Assert.False(export.ExportGPX(new[] { pd }, null, Path.Combine(dir, "b.gpx")));
            Assert.False(File.Exists(Path.Combine(dir, "b.kml")));
        }

        [Fact]
        public void MapPagesRefuseNoSizeAndNameTheIconsByPriority()
        {
            Map_OpenStreetMap osm = new Map_OpenStreetMap();
            // A zero width or a negative height gives "ERROR" instead of a page.
            Assert.Equal("ERROR", osm.GetHTML(0, 300, "http://localhost/{z}/{x}/{y}.png"));
            Assert.Equal("ERROR", new Map_YahooJapan().GetHTML(300, -1));
            string page = osm.GetHTML(400, 300, "http://localhost/{z}/{x}/{y}.png");
            Assert.Contains("L.tileLayer(\"http://localhost/{z}/{x}/{y}.png\"", page);
            Assert.Contains("OpenStreetMap</a> contributors", page);
            // The page centres on fixed coordinates, at the zoom level Utility computes for the
            // given box and page size.
            Assert.Contains("omap.setView([35.6851, 139.7528], " + Utility.GetZoomLevel_OSM(45.5578, 153.9806, 20.4252, 122.9336, 400, 300, false) + ");", page);
            foreach (string f in new[] { "clear()", "add(arglatitude, arglongitude, arglabel, argicon)", "move(arglatitude, arglongitude)", "setzoom(argzoom)", "resize(argwidth, argheight)", "set_icon_dummy(argnum)" })
                Assert.Contains("function " + f, page);

            // The first report is both emergency and invalid, and the second only invalid. The
            // icon names below show that emergency wins over invalid.
            byte[] emergencyinvalid = FakeBaseUnit.Report(1, 1, new DateTime(2026, 1, 1), 35, 0, 0, 139, 0, 0, true, 1, 1);
            byte[] invalid = FakeBaseUnit.Report(1, 1, new DateTime(2026, 1, 2), 35, 0, 0, 139, 0, 0, false, 1, 1);
            foreach (byte[] r in new[] { emergencyinvalid, invalid })
            {
                PositionData pd = new PositionData();
                Assert.True(pd.SetInfo(FakeBaseUnit.Frame(0x02, r)));
                osm.AddPosition(pd);
            }
            // Index 2 has no position, so it falls back to the dummy icon.
            Assert.Equal("set_icon_emergency_focus_on", osm.GetFocusString(0, true));
            Assert.Equal("set_icon_invalid_focus_off", osm.GetFocusString(1, false));
            Assert.Equal("set_icon_dummy", osm.GetFocusString(2, true));
            // Group icons follow the same priority.
            Assert.Equal("icon_group_invalid", osm.GetGroupIconString(1));
            Assert.Equal("icon_emergency_focus_off", osm.GetGroupIconString(0));
        }
    }
}
