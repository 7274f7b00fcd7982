/*
 * Runs the program's jobs end to end against MainForm: each test starts a form through Ui, drives
 * its private handlers and fields by name, answers its dialogs, and checks the settings, log file,
 * tree views, messages and renderer lines that result. Serial jobs use a FakeBaseUnit on a
 * pseudo-terminal, reading the program's frames by command byte and sending base-unit frames back.
 * Connect presses the connect button and waits for the 0x81 frame and status 32 before a test goes
 * on. The static connection field is shared by every test, so each press first waits for the
 * previous connection's port writer to be gone. Tests that check persistence stop the form and
 * start a new one on the same ConfigDir.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GP_PV1D.Tests
{
    /// <summary>
    /// One test a job of shared/jobs.md, through MainForm as the program runs it: its handlers,
    /// its dialogs, its serial line to a base unit on a pseudo-terminal, and its map calls as the
    /// renderer stand-in receives them.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Null until a test starts a form, so Dispose skips Ui.Stop when a test failed before
        /// Ui.Start returned; the persistence tests reassign it to the restarted form so Dispose
        /// stops that one.
        /// </summary>
        private MainForm form;

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so the form a test
        /// leaves running is stopped even when an assertion has thrown.
        /// </summary>
        public void Dispose()
        {
            if (form != null)
                Ui.Stop(form);
        }

        /// <summary>
        /// The name must be the form member's own spelling, such as "cb_comport" or
        /// "positiondata_map", and T must match its type.
        /// </summary>
        private T Field<T>(string name)
        {
            return Ui.Get<T>(form, name);
        }

        /// <summary>
        /// Handlers get a null sender and EventArgs.Empty, as the tests assume they don't read
        /// either.
        /// </summary>
        private void Click(string handler)
        {
            Ui.Do(() => Ui.Call(form, handler, null, EventArgs.Empty));
        }

        /// <summary>
        /// Without an alias the tree shows only the ID, as in "ID 74565"; with one it shows
        /// alias(ID), as in "車1(5)".
        /// </summary>
        public static TerminalData Terminal(byte manufacturer, uint id, string alias = "")
        {
            TerminalData td = new TerminalData();
            td.SetManufacturer(manufacturer);
            td.SetID(id);
            td.SetAlias(alias);
            return td;
        }

        /// <summary>
        /// The PositionData is parsed from a real 0x02 frame rather than filled in, so expected
        /// latitudes and longitudes come from the same SetInfo the program uses; latitude is 35
        /// degrees, latmin minutes and 1234 ten-thousandths, longitude 139 degrees 45.5678 minutes.
        /// Assert.True fails here if SetInfo rejects the frame.
        /// </summary>
        public static PositionData Position(byte manufacturer, uint id, DateTime jst, int latmin, bool emergency = false, byte infotype = 1)
        {
            PositionData pd = new PositionData();
            Assert.True(pd.SetInfo(FakeBaseUnit.Frame(0x02, FakeBaseUnit.Report(manufacturer, id, jst, 35, latmin, 1234, 139, 45, 5678, emergency, infotype))));
            return pd;
        }

        /// <summary>Registers terminals and saves them, as AddNewTerminal does.</summary>
        private void Register(params TerminalData[] terminals)
        {
            // All terminals are added before one save, and the tree is rebuilt last so Select and
            // Node can find the new nodes by key.
            Ui.Do(() =>
            {
                // Terminals are added directly to the settings' index, so no TerminalEditForm is
                // shown for them.
                foreach (TerminalData td in terminals)
                    form.GetSettings().transceiver.terminalindex.AddTerminal(td);
                Ui.Call(form, "SaveSettings_Transceiver");
                Ui.Call(form, "UpdateTerminalList", false);
            });
        }

        private TreeNode Node(string tree, string key)
        {
            // Find with true searches child nodes too, so a terminal inside a group node is found;
            // FirstOrDefault gives null for a missing key, which the absence checks rely on.
            return Ui.Do(() => Field<TreeView>(tree).Nodes.Find(key, true).FirstOrDefault());
        }

        private void Select(string tree, string key)
        {
            // Indexing with [0] throws when the key has no node, so a missing node fails the test
            // here. Setting SelectedNode raises the tree's select events as a user's click would,
            // which is how choosing a terminal loads its positions.
            Ui.Do(() => Field<TreeView>(tree).SelectedNode = Field<TreeView>(tree).Nodes.Find(key, true)[0]);
        }

        private void RightClick(string tree, string key)
        {
            Ui.Do(() =>
            {
                // The node is made visible before its Bounds are read, so the point built from
                // them lies on the node as it is drawn.
                TreeNode node = Field<TreeView>(tree).Nodes.Find(key, true)[0];
                node.EnsureVisible();
                Rectangle r = node.Bounds;
                // The point is 2 pixels inside the node's left edge and halfway down, so a handler
                // that finds the node from the mouse coordinates lands on this one.
                Ui.Call(form, tree + "_MouseDown", null, new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + r.Height / 2, 0));
            });
        }

        private string ButtonText(string name)
        {
            return Ui.Do(() => Field<Button>(name).Text);
        }

        /// <summary>The connection that PressConnect started last.</summary>
        private static ConnectTransceiver connection;

        /// <summary>
        /// Picks the port in the port list and presses 親機の接続, once the last connection's loop
        /// has ended and closed its port, which it does within a person's reaction time. The
        /// stand-in port drops its writer last when it closes.
        /// </summary>
        public static void PressConnect(MainForm form, string port)
        {
            // On the first press connection is null and nothing is waited for. Otherwise the check
            // waits until the previous connection's port has dropped its writer, the last step of
            // its close, so two connections never hold the line at once.
            if (connection != null)
                Ui.Wait(() => Ui.Get(Ui.Get(connection, "sp"), "writer") == null);
            // The port is added to the list by hand, so any path can be chosen, including the
            // pseudo-terminal and Job04's path that does not exist.
            Ui.Do(() =>
            {
                ComboBox cb = Ui.Get<ComboBox>(form, "cb_comport");
                cb.Items.Add(port);
                cb.SelectedItem = port;
                Ui.Call(form, "btn_transceiverconnect_Click", null, EventArgs.Empty);
                // Read after the click, because the connect handler sets connecttransceiver; the
                // next press waits on this object.
                connection = Ui.Get<ConnectTransceiver>(form, "connecttransceiver");
            });
        }

        /// <summary>
        /// Status 32 is the state in which Job04 sees the button read 親機の切断 and search enabled;
        /// tests that need a live line start from it.
        /// </summary>
        public static void Connect(MainForm form, FakeBaseUnit unit)
        {
            PressConnect(form, unit.Port);
            // The 0x81 frame follows the ICF frame that Job04 checks byte for byte; Next discards
            // the ICF frame while looking for it.
            Assert.NotNull(unit.Next(0x81));
            Ui.Wait(() => form.GetStatus() == 32);
        }

        private void Connect(FakeBaseUnit unit)
        {
            Connect(form, unit);
        }

        private static string Key(byte manufacturer, uint id)
        {
            // Terminal nodes are named "T" plus the terminal key; group nodes are "G" plus the
            // group number, and "G4294967295", uint.MaxValue, holds the terminals that belong to
            // no group.
            return "T" + Utility.GetTerminalKey(manufacturer, id);
        }

        [Fact]
        public void Job01_StartReadsDefaultsWhenNoSettingsFileExists()
        {
            form = Ui.Start();
            Settings s = form.GetSettings();
            Assert.Equal(9600, s.comport.BaudRate);
            Assert.Equal(0, s.map.DefaultMap);
            Assert.Equal(s.map.OSMServers[0], s.map.OSMServer);
            Assert.Equal(0, s.transceiver.terminalindex.Count_Terminal());
            Assert.Equal(0, Ui.Do(() => Field<ComboBox>("cb_map").SelectedIndex));
            Assert.Equal("親機の接続", ButtonText("btn_transceiverconnect"));
        }

        [Fact]
        public void Job02_SettingsSavedInTheDialogAreReadAtTheNextStart()
        {
            form = Ui.Start();
            string dir = Ui.ConfigDir;
            const string server = "http://localhost/tiles/{z}/{x}/{y}.png";
            Ui.OnDialog<SettingForm>(f =>
            {
                Ui.OnDialog<TileServerForm>(t =>
                {
                    Ui.Get<TextBox>(t, "tb_server").Text = server;
                    Ui.Get<Button>(t, "btn_add").PerformClick();
                    Ui.Get<TextBox>(t, "tb_server").Text = " ";
                    Ui.Get<Button>(t, "btn_add").PerformClick();
                    Ui.Get<ListBox>(t, "lb_server").SelectedIndex = 1;
                    Ui.Get<Button>(t, "btn_remove").PerformClick();
                    Ui.Get<Button>(t, "btn_ok").PerformClick();
                });
                Ui.Get<Button>(f, "btn_osmserver").PerformClick();
                // The server can only be chosen after it has been added through the tile server
                // dialog, so this follows that button's click.
                Ui.Get<ComboBox>(f, "cb_osmserver").SelectedItem = server;
                Ui.Get<ComboBox>(f, "cb_map_default").SelectedIndex = 1;
                Ui.Get<ComboBox>(f, "cb_rate").SelectedItem = "19200";
                Ui.Get<CheckBox>(f, "cb_autoregist").Checked = true;
                Ui.Get<Button>(f, "btn_ok").PerformClick();
            });
            // The OSM map is shown, so the page is reloaded with the new server.
            Ui.Do(() => Field<ComboBox>("cb_map").SelectedIndex = 1);
            Click("tsmi_main_file_settings_settings_Click");
            Assert.Contains("L.tileLayer(\"" + server + "\"", Ui.Do(() => Field<WebBrowser>("wb").DocumentText));
            // Stopping the form before restarting lets the second start read only what the first
            // wrote to the settings files in dir.
            Ui.Stop(form);

            form = Ui.Start(dir);
            Settings s = form.GetSettings();
            Assert.Equal(new[] { "http://tile.openstreetmap.jp/{z}/{x}/{y}.png", server }, s.map.OSMServers);
            Assert.Equal(server, s.map.OSMServer);
            Assert.Equal(19200, s.comport.BaudRate);
            Assert.True(s.comport.AutoRegist);
            // The map list at index 1 after the restart matches the default map chosen as index 1
            // in the dialog, and activemap agrees with it.
            Assert.Equal(1, Ui.Do(() => Field<ComboBox>("cb_map").SelectedIndex));
            Assert.Equal(1, Field<int>("activemap"));
        }

        [Fact]
        public void Job03_PortListRefreshShowsThePortsOfTheMachine()
        {
            form = Ui.Start();
            Ui.Do(() => Field<ComboBox>("cb_comport").Items.Add("stale"));
            Click("btn_comportupdate_Click");
            string[] items = Ui.Do(() => Field<ComboBox>("cb_comport").Items.Cast<object>().Select(o => o.ToString()).ToArray());
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), items);
        }

        [Fact]
        public void Job04_ConnectSendsIcfAndSearchAndDisconnectSends84()
        {
            form = Ui.Start();
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                PressConnect(form, unit.Port);
                byte[] icf = unit.Next(0x40);
                // ICF has no length-sized data and ends at its FD, which is why the fake's reader
                // treats it apart from 0x81, 0x82 and 0x84.
                Assert.Equal(new byte[] { 0xfe, 0xfe, 0xee, 0xef, 0xa0, 0x40, 0x01, 0x00, 0x21, 0x90, 0xfd }, icf);
                Assert.NotNull(unit.Next(0x81));
                Ui.Wait(() => form.GetStatus() == 32);
                Assert.Equal("親機の切断", ButtonText("btn_transceiverconnect"));
                Assert.True(Ui.Do(() => Field<Button>("btn_transceiversearch").Enabled));

                // The same button disconnects once connected; disconnecting sends 0x84 and returns
                // the status to 0, disabling search.
                Click("btn_transceiverconnect_Click");
                Assert.NotNull(unit.Next(0x84));
                Ui.Wait(() => form.GetStatus() == 0);
                Assert.Equal("親機の接続", ButtonText("btn_transceiverconnect"));
                Assert.False(Ui.Do(() => Field<Button>("btn_transceiversearch").Enabled));
            }
        }

        [Fact]
        public void Job04_ConnectWithoutAnswerOrPortEndsWithAMessage()
        {
            form = Ui.Start();
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                Ui.WaitMessage("親機から応答がありません。", 15000);
                Ui.Wait(() => form.GetStatus() == 0);
            }
            // After the unit is disposed, a path with no device behind it is pressed, which ends
            // in a different message and also leaves status 0.
            PressConnect(form, "/nonexistent/ttyUSB9");
            Ui.WaitMessage("接続できませんでした。");
            Ui.Wait(() => form.GetStatus() == 0);
        }

        [Fact]
        public void Job05_AutoRegistrationAddsAHeardHandheldThatSurvivesARestart()
        {
            form = Ui.Start();
            string dir = Ui.ConfigDir;
            form.GetSettings().comport.AutoRegist = true;
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                // Byte 8 keeps its low 5 bits: E1 23 45 is ID 0x012345.
                unit.Send(0x01, new byte[] { 7, 0xe1, 0x23, 0x45 });
                // 0x12345 is 74565 in decimal, the ID the node text shows after the restart
                // because no alias was given.
                Ui.Wait(() => Field<TreeView>("tv_transceiver").Nodes.Find(Key(7, 0x12345), true).Length == 1);
                // Disconnecting before the stop leaves the port free for the next test's
                // PressConnect.
                Click("btn_transceiverconnect_Click");
                Ui.Wait(() => form.GetStatus() == 0);
            }
            Ui.Stop(form);
            form = Ui.Start(dir);
            Assert.Equal("ID 74565", Node("tv_transceiver", Key(7, 0x12345)).Text);
        }

        [Fact]
        public void Job05_TheRegistrationDialogAddsWithAliasAndGroupsAndCancelAddsNothing()
        {
            form = Ui.Start();
            Ui.Do(() => form.GetSettings().transceiver.terminalindex.AddGroup().SetAlias("班A"));
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                Ui.OnDialog<TerminalEditForm>(f =>
                {
                    // The delete button is hidden when the dialog registers a new handheld; Job08
                    // shows it visible when editing.
                    Assert.False(Ui.Get<Button>(f, "btn_delete").Visible);
                    Ui.Get<TextBox>(f, "tb_alias").Text = "車1";
                    Ui.Get<CheckedListBox>(f, "clb_group").SetItemChecked(0, true);
                    Ui.Get<Button>(f, "btn_ok").PerformClick();
                });
                unit.Welcome(1, 5);
                Ui.Wait(() => Field<TreeView>("tv_transceiver").Nodes.Find(Key(1, 5), true).Length == 1);
                Assert.Equal("車1(5)", Node("tv_transceiver", Key(1, 5)).Text);
                // Checking the only group puts the node under G0, and with no ungrouped terminal
                // the G4294967295 node is not built at all.
                Assert.Equal("G0", Node("tv_transceiver", Key(1, 5)).Parent.Name);
                Assert.Null(Node("tv_transceiver", "G4294967295"));

                bool shown = false;
                // Cancel must leave the index unchanged; shown proves the dialog really opened for
                // ID 6.
                Ui.OnDialog<TerminalEditForm>(f =>
                {
                    shown = true;
                    Ui.Get<Button>(f, "btn_cancel").PerformClick();
                });
                unit.Welcome(1, 6);
                Ui.Wait(() => shown);
                // The pause gives a late add time to happen before the count is read, so a cancel
                // that still adds would fail the count.
                Thread.Sleep(300);
                Assert.Equal(1, form.GetSettings().transceiver.terminalindex.Count_Terminal());
            }
        }

        [Fact]
        public void Job06_AReportIsLoggedShownAndAnEmergencyAlertsAndTurnsTheNodeRed()
        {
            form = Ui.Start();
            Register(Terminal(1, 9, "車9"));
            DateTime today = DateTime.Now.Date;
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                unit.Send(0x02, FakeBaseUnit.Report(1, 9, today.AddHours(8), 35, 40, 1234, 139, 45, 5678));
                Ui.Wait(() => Field<TreeView>("tv_position").SelectedNode != null);
                // Position nodes are named "T-" plus the report time as yyyy-MM-dd-HH-mm-ss, and
                // the new report's node is selected.
                Assert.Equal("T-" + today.AddHours(8).ToString("yyyy-MM-dd-HH-mm-ss"), Ui.Do(() => Field<TreeView>("tv_position").SelectedNode.Name));
                // SearchLog lists the dates that have a log for the terminal; today's report must
                // have been written to it.
                Assert.Contains(today, form.GetLogFile().SearchLog(1, 9));

                unit.Send(0x02, FakeBaseUnit.Report(1, 9, today.AddHours(9), 35, 41, 0, 139, 46, 0, true));
                Ui.WaitMessage("緊急位置情報を受信しました。");
                string alert = Ui.Messages().Last();
                Assert.Contains("端末: 車9(ID 9)", alert);
                // 41 minutes and 0 ten-thousandths are shown as 41分0000, the fraction padded to
                // four digits.
                Assert.Contains("緯度: 北緯35度41分0000", alert);
                Assert.Equal(Color.Red, Ui.Do(() => Field<TreeView>("tv_transceiver").Nodes.Find(Key(1, 9), true)[0].ForeColor));
            }
        }

        [Fact]
        public void Job07_SearchSends82AndShowsTheReplyOrSaysThereIsNoPositionOrNoAnswer()
        {
            form = Ui.Start();
            Register(Terminal(2, 0x10203));
            DateTime now = DateTime.Now.Date.AddHours(10);
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                Select("tv_transceiver", Key(2, 0x10203));
                Click("btn_transceiversearch_Click");
                byte[] request = unit.Next(0x82);
                // Data bytes 7 to 10 of the request carry the manufacturer and the three ID bytes,
                // high byte first: 2, 01, 02, 03 for 0x10203.
                Assert.Equal(new byte[] { 2, 0x01, 0x02, 0x03 }, request.Skip(7).Take(4).ToArray());
                Assert.Equal((byte)(4 + 2 + 1 + 2 + 3), request[11]);
                Assert.False(Ui.Do(() => Field<Button>("btn_transceiversearch").Enabled));
                unit.Send(0x02, FakeBaseUnit.Report(2, 0x10203, now, 35, 40, 0, 139, 45, 0, false, 2));
                Ui.Wait(() => Field<Button>("btn_transceiversearch").Enabled);
                Ui.Wait(() => Field<TreeView>("tv_position").SelectedNode != null);
                Assert.Equal("T-" + now.ToString("yyyy-MM-dd-HH-mm-ss"), Ui.Do(() => Field<TreeView>("tv_position").SelectedNode.Name));

                Click("btn_transceiversearch_Click");
                unit.Next(0x82);
                byte[] nofix = FakeBaseUnit.Report(2, 0x10203, now, 35, 40, 0, 139, 45, 0, false, 2);
                // Bytes 8 to 27 hold the time, latitude, longitude and the six bytes after them;
                // setting them all to 0xff while keeping status and infotype makes a reply that
                // carries no position.
                for (int i = 8; i < 28; i++)
                    nofix[i] = 0xff;
                unit.Send(0x02, nofix);
                Ui.WaitMessage("子機の位置情報がありません。");

                Click("btn_transceiversearch_Click");
                unit.Next(0x82);
                // The third request gets no reply at all, so the program reports no answer and
                // enables search again.
                Ui.WaitMessage("子機から応答がありません。", 15000);
                Ui.Wait(() => Field<Button>("btn_transceiversearch").Enabled);
            }
        }

        [Fact]
        public void Job08_EditChangesAliasAndGroupsAndDeleteRemovesTheHandheld()
        {
            form = Ui.Start();
            TerminalData a = Terminal(1, 1), b = Terminal(1, 2), c = Terminal(1, 3);
            Ui.Do(() => form.GetSettings().transceiver.terminalindex.AddGroup());
            Register(a, b, c);
            TerminalIndex index = form.GetSettings().transceiver.terminalindex;

            Select("tv_transceiver", Key(1, 1));
            Ui.OnDialog<TerminalEditForm>(f =>
            {
                Assert.True(Ui.Get<Button>(f, "btn_delete").Visible);
                Ui.Get<TextBox>(f, "tb_alias").Text = "先導";
                Ui.Get<CheckedListBox>(f, "clb_group").SetItemChecked(0, true);
                Ui.Get<Button>(f, "btn_ok").PerformClick();
            });
            Click("btn_transceiveredit_Click");
            Assert.Equal("先導", a.GetAlias());
            Assert.NotNull(index.GetGroup(0).GetTerminal(1, 1));
            Assert.Equal("先導(1)", Node("tv_transceiver", Key(1, 1)).Text);

            Select("tv_transceiver", Key(1, 2));
            // The second handheld is removed through the delete button inside the edit dialog
            // opened from the tree menu.
            Ui.OnDialog<TerminalEditForm>(f => Ui.Get<Button>(f, "btn_delete").PerformClick());
            Click("tsmi_terminal_edit_Click");
            Assert.Null(index.GetTerminal(1, 2));

            Select("tv_transceiver", Key(1, 1));
            // Deleting from the tree menu asks with alias(ID) in the question and removes the
            // handheld from both the index and its group.
            Click("tsmi_terminal_delete_Click");
            Assert.Contains("先導(ID 1)を削除しますか？", Ui.Messages());
            Assert.Null(index.GetTerminal(1, 1));
            Assert.Null(index.GetGroup(0).GetTerminal(1, 1));
            Assert.Null(Node("tv_transceiver", Key(1, 1)));
        }

        [Fact]
        public void Job09_GroupsAreMadeNamedEditedAndOnlyEmptyOnesRemoved()
        {
            form = Ui.Start();
            Register(Terminal(1, 1, "一号"), Terminal(1, 2));
            TerminalIndex index = form.GetSettings().transceiver.terminalindex;
            Ui.OnDialog<GroupSettingForm>(f =>
            {
                Ui.Get<Button>(f, "btn_add").PerformClick();
                Ui.Get<Button>(f, "btn_add").PerformClick();
                Ui.Get<ListBox>(f, "lb_group").SelectedIndex = 0;
                Ui.OnDialog<GroupEditForm>(g =>
                {
                    Ui.Get<TextBox>(g, "tb_alias").Text = "班A";
                    Ui.Get<CheckedListBox>(g, "clb_terminal").SetItemChecked(0, true);
                    Ui.Get<Button>(g, "btn_ok").PerformClick();
                });
                Ui.Get<Button>(f, "btn_edit").PerformClick();
                Ui.Get<ListBox>(f, "lb_group").SelectedIndex = 0;
                Ui.Get<Button>(f, "btn_remove").PerformClick();
                Ui.Get<ListBox>(f, "lb_group").SelectedIndex = 1;
                Ui.Get<Button>(f, "btn_remove").PerformClick();
                Ui.Get<Button>(f, "btn_close").PerformClick();
            });
            Click("btn_groupsetting_Click");
            Assert.Contains("無線機が所属しているグループは削除できません。", Ui.Messages());
            Assert.Equal(1, index.Count_Group());
            Assert.Equal("班A", Node("tv_transceiver", "G0").Text);
            Assert.Equal("G0", Node("tv_transceiver", Key(1, 1)).Parent.Name);
            // The second handheld, in no group, stays under the node for ungrouped terminals.
            Assert.Equal(new[] { Key(1, 2) }, Ui.Do(() => Node("tv_transceiver", "G4294967295").Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray()));

            // The tree's group menu renames it; the expansion of the groups is kept.
            Ui.Do(() => Node("tv_transceiver", "G0").Expand());
            Select("tv_transceiver", "G0");
            Ui.OnDialog<GroupEditForm>(g =>
            {
                Ui.Get<TextBox>(g, "tb_alias").Text = "班B";
                Ui.Get<Button>(g, "btn_ok").PerformClick();
            });
            Click("tsmi_group_edit_Click");
            Assert.Equal("班B", Node("tv_transceiver", "G0").Text);
            Assert.True(Ui.Do(() => Node("tv_transceiver", "G0").IsExpanded));
            // The members are the index's own terminals, so a later alias shows in the group.
            Assert.Same(index.GetTerminal(1, 1), index.GetGroup(0).GetTerminal(1, 1));
        }

        /// <summary>
        /// Writes three reports for November 2026, two on the 3rd, the second an emergency at 41
        /// minutes, and one on the 20th, so the browsing, map and export tests share one month of
        /// logs.
        /// </summary>
        private void WriteMonth(byte manufacturer, uint id)
        {
            LogFile log = form.GetLogFile();
            log.WriteLog(Position(manufacturer, id, new DateTime(2026, 11, 3, 9, 0, 0), 40));
            log.WriteLog(Position(manufacturer, id, new DateTime(2026, 11, 3, 9, 5, 0), 41, true));
            log.WriteLog(Position(manufacturer, id, new DateTime(2026, 11, 20, 18, 30, 0), 42));
        }

        [Fact]
        public void Job10_BrowsingListsYearMonthDaysAndTimesWithDetails()
        {
            form = Ui.Start();
            Register(Terminal(1, 4));
            WriteMonth(1, 4);
            Select("tv_transceiver", Key(1, 4));
            Assert.Equal("2026", Ui.Do(() => Field<ComboBox>("cb_position_year").Text));
            Assert.Equal("11", Ui.Do(() => Field<ComboBox>("cb_position_month").Text));
            TreeNode root = Node("tv_position", "TERMINAL");
            Assert.Equal(new[] { "D-2026-11-03", "D-2026-11-20" }, Ui.Do(() => root.Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray()));
            // An emergency report's time node gets 緊急 after its time.
            Assert.Equal(new[] { "09:00:00", "09:05:00 緊急" }, Ui.Do(() => root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));

            Ui.Do(() => root.Nodes[0].Expand());
            // Right-clicking a time node shows its details, with the latitude from WriteMonth's
            // report at 41 minutes and 1234.
            RightClick("tv_position", "T-2026-11-03-09-05-00");
            Assert.Contains(Ui.Messages(), m => m.StartsWith("時刻: 2026年11月03日 09時05分00秒") && m.Contains("緯度: 北緯35度41分1234"));
        }

        [Fact]
        public void Job11_DeletingADayRemovesItsLog()
        {
            form = Ui.Start();
            Register(Terminal(1, 4));
            WriteMonth(1, 4);
            Select("tv_transceiver", Key(1, 4));
            RightClick("tv_position", "D-2026-11-03");
            // Right-clicking a day node gives the tree the day menu, which the delete handler then
            // acts on.
            Assert.Same(Field<ContextMenuStrip>("cms_day"), Ui.Do(() => Field<TreeView>("tv_position").ContextMenuStrip));
            Click("tsmi_day_delete_Click");
            Assert.Contains("ログファイルを削除しますか？", Ui.Messages());
            // ReadLog returns -1 once the day's log file is gone; the other day's node remains.
            Assert.Equal(-1, form.GetLogFile().ReadLog(1, 4, 2026, 11, 3, new PositionIndex(1, 4, 2026, 11, 3)));
            Assert.Null(Node("tv_position", "D-2026-11-03"));
            Assert.NotNull(Node("tv_position", "D-2026-11-20"));
        }

        [Fact]
        public void Job12_TheMapDrawsADayAPositionAGroupOnBothPagesAndFollowsResizing()
        {
            form = Ui.Start();
            Register(Terminal(1, 4), Terminal(1, 5, "五"));
            WriteMonth(1, 4);
            Select("tv_transceiver", Key(1, 4));
            // Lines from earlier steps are read and dropped, so each later read holds only the
            // calls of the step before it.
            Ui.RendererLines();
            // The pages read positions with decimal points, also on a machine that writes commas.
            Ui.Do(() =>
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Field<TreeView>("tv_position").SelectedNode = Field<TreeView>("tv_position").Nodes.Find("D-2026-11-03", true)[0];
            });
            string[] day = Ui.RendererLines();
            Assert.Equal("[mono-webkit] clear()", day[0]);
            PositionData first = Position(1, 4, new DateTime(2026, 11, 3, 9, 0, 0), 40);
            // The first add gives the position as text, the popup with time and altitude, and the
            // normal icon, unfocused.
            Assert.Equal("[mono-webkit] add(\"" + first.GetLatitude() + "\",\"" + first.GetLongitude() + "\",\"時刻: 09:00:00<BR>高度: 30m\",\"icon_normal_focus_off\")", day[1]);
            Assert.EndsWith("\"icon_emergency_focus_off\")", day[2]);
            Assert.StartsWith("[mono-webkit] setzoom(", day[3]);

            Ui.Do(() => Node("tv_position", "D-2026-11-03").Expand());
            Select("tv_position", "T-2026-11-03-09-05-00");
            string[] focus = Ui.RendererLines();
            // Selecting the second time node focuses marker "1", the emergency one, and moves the
            // map to it.
            Assert.Contains("[mono-webkit] set_icon_emergency_focus_on(\"1\")", focus);
            PositionData second = Position(1, 4, new DateTime(2026, 11, 3, 9, 5, 0), 41, true);
            Assert.Contains("[mono-webkit] move(\"" + second.GetLatitude() + "\",\"" + second.GetLongitude() + "\")", focus);

            // A group shows its members' latest positions of today.
            form.GetLogFile().WriteLog(Position(1, 5, DateTime.Now.Date.AddHours(7), 30));
            // Two of today's reports are logged for the member; only the later one, at 08:00, is
            // drawn for the group.
            form.GetLogFile().WriteLog(Position(1, 5, DateTime.Now.Date.AddHours(8), 31));
            Ui.Do(() =>
            {
                form.GetSettings().transceiver.terminalindex.AddGroup();
                form.GetSettings().transceiver.terminalindex.AddTerminalGroup(form.GetSettings().transceiver.terminalindex.GetTerminal(1, 5), 0);
                Ui.Call(form, "UpdateTerminalList", false);
            });
            Ui.RendererLines();
            Select("tv_transceiver", "G0");
            string[] group = Ui.RendererLines();
            Assert.Equal(1, group.Count(l => l.Contains("add(")));
            Assert.Contains(group, l => l.Contains("add(\"" + Position(1, 5, DateTime.Now.Date.AddHours(8), 31).GetLatitude() + "\"") && l.Contains("端末: 五(ID 5)<BR>時刻: 08:00:00") && l.EndsWith("\"icon_group_normal\")"));

            // OpenStreetMap: a new page, then its own calls.
            Ui.Do(() => Field<ComboBox>("cb_map").SelectedIndex = 1);
            Select("tv_transceiver", Key(1, 4));
            Select("tv_position", "D-2026-11-20");
            string[] osm = Ui.RendererLines();
            Assert.Contains(osm, l => l.StartsWith("[mono-webkit] page:") && l.Contains("leaflet"));
            // On the OSM page setzoom gets a single argument and no comma, neither between
            // arguments nor as a decimal comma under fr-FR.
            Assert.Contains(osm, l => l.StartsWith("[mono-webkit] setzoom(\"") && !l.Contains(","));
            PositionData third = Position(1, 4, new DateTime(2026, 11, 20, 18, 30, 0), 42);
            Assert.Contains("[mono-webkit] move(\"" + third.GetLatitude() + "\",\"" + third.GetLongitude() + "\")", osm);

            Ui.Do(() => form.Size = new Size(1000, 700));
            Size wb = Ui.Do(() => Field<WebBrowser>("wb").Size);
            // Resizing the form passes the browser control's new width and height to the page.
            Assert.Contains("[mono-webkit] resize(\"" + wb.Width + "\",\"" + wb.Height + "\")", Ui.RendererLines());
        }

        [Fact]
        public void Job13_ExportWritesTheShownDayAndRefusesWithoutATerminal()
        {
            form = Ui.Start();
            Click("tsmi_main_file_export_Click");
            Assert.Contains("無線機を選択してください。", Ui.Messages());

            Register(Terminal(1, 4, "四"), Terminal(1, 5));
            WriteMonth(1, 4);
            Select("tv_transceiver", Key(1, 4));
            Select("tv_position", "D-2026-11-03");
            string path = Path.Combine(Ui.ConfigDir, "log.kml");
            // What the handler writes once its file dialog has given the path, here on a machine
            // whose culture writes decimal commas and dots between hours and minutes.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The culture is switched on the test thread before calling the exporters directly,
            // and restored in finally so the rest of the test runs as before.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("id-ID");
            try
            {
                Assert.True(Field<ExportGPSFile>("exportgpsfile").ExportKML(Field<PositionData[]>("positiondata_map"), Field<TerminalData>("positionterminal"), path));
                Assert.True(Field<ExportGPSFile>("exportgpsfile").ExportGPX(Field<PositionData[]>("positiondata_map"), Field<TerminalData>("positionterminal"), path + ".gpx"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            string kml = File.ReadAllText(path);
            Assert.Contains("<name>四(2026/11/03)</name>", kml);
            Assert.Equal(2, kml.Split(new[] { "<Placemark>" }, StringSplitOptions.None).Length - 1);
            PositionData first = Position(1, 4, new DateTime(2026, 11, 3, 9, 0, 0), 40);
            // 09:00 in JST is 00:00 UTC, the Z time in the file; KML coordinates are longitude,
            // latitude, altitude, the altitude being 30 m from the report.
            Assert.Contains("<when>2026-11-03T00:00:00Z</when></TimeStamp>\n\t\t<Point><coordinates>" + first.GetLongitude().ToString(CultureInfo.InvariantCulture) + "," + first.GetLatitude().ToString(CultureInfo.InvariantCulture) + ",30</coordinates>", kml);
            Assert.Contains("<trkpt lat=\"" + first.GetLatitude().ToString(CultureInfo.InvariantCulture) + "\" lon=\"" + first.GetLongitude().ToString(CultureInfo.InvariantCulture) + "\">\n\t\t\t\t<ele>30</ele>\n\t\t\t\t<time>2026-11-03T00:00:00Z</time>", File.ReadAllText(path + ".gpx"));

            // A handheld without logs leaves nothing to export, not the last one's day.
            Select("tv_transceiver", Key(1, 5));
            // Choosing a handheld with no logs clears positiondata_map, so export has nothing to
            // write and says no position is selected.
            Assert.Null(Field<PositionData[]>("positiondata_map"));
            Click("tsmi_main_file_export_Click");
            Assert.Contains("位置情報が選択されていません。", Ui.Messages());
        }

        [Fact]
        public void Job15_TheVersionDialogShowsTheVersionAndTheGuideLiesBesideTheProgram()
        {
            form = Ui.Start();
            string version = null;
            Ui.OnDialog<About>(f =>
            {
                version = Ui.Get<Label>(f, "lbl_version").Text;
                Ui.Get<Button>(f, "btn_ok").PerformClick();
            });
            Click("tsmi_main_file_help_about_Click");
            Assert.Equal("バージョン " + typeof(MainForm).Assembly.GetName().Version, version);
            // guide.pdf must be copied next to the built program, which for the tests is their
            // base directory.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "guide.pdf")));
        }

        [Fact]
        public void Job16_WindowBoundsAndListWidthsAreRestoredWhenTheOptionIsOn()
        {
            form = Ui.Start();
            string dir = Ui.ConfigDir;
            Ui.Do(() =>
            {
                // Window saving is switched on before the bounds and splitters change, so stopping
                // the form writes them.
                form.GetSettings().window.SaveWindowSettings = true;
                form.SetBounds(40, 30, 1000, 650);
                Field<SplitContainer>("sc_transceiver").SplitterDistance = 250;
                Field<SplitContainer>("sc_position").SplitterDistance = 230;
            });
            Ui.Stop(form);
            form = Ui.Start(dir);
            Assert.Equal(new Rectangle(40, 30, 1000, 650), Ui.Do(() => form.Bounds));
            Assert.Equal(250, Ui.Do(() => Field<SplitContainer>("sc_transceiver").SplitterDistance));
            Assert.Equal(230, Ui.Do(() => Field<SplitContainer>("sc_position").SplitterDistance));
        }

        [Fact]
        public void Job17_ExitDisconnectsFirst()
        {
            form = Ui.Start();
            using (FakeBaseUnit unit = new FakeBaseUnit())
            {
                Connect(unit);
                Ui.Do(() => Ui.Call(form, "ApplicationExit", null, EventArgs.Empty));
                Assert.NotNull(unit.Next(0x84));
                Ui.Wait(() => form.GetStatus() == 0);
            }
        }
    }
}
