/*
 * Runs the main window of a position-log viewer: it keeps a tree of registered terminals and
 * groups, a tree of one month's logged positions for the chosen terminal, and a web-browser map
 * that is driven by script calls. Choosing a terminal fills the year and month lists,
 * LoadMonthData builds per-day PositionIndex objects from LogFile, and choosing a day or time node
 * passes through ReactionSelectedDay into ShowMap_Yahoo or ShowMap_OSM, which rebuild the markers
 * and zoom or pan the map. ConnectTransceiver reports back through the public members SetStatus,
 * AddNewTerminal, ReloadMap and ShowMessageBox, and each of these hops onto the UI thread with
 * Invoke when needed. The selection fields and the wb_* record of what the map shows are shared by
 * every handler here and decide whether a redraw zooms, pans or is skipped. Settings are kept in
 * four BinaryFormatter files, one each for terminals, COM port, map and window, and every change
 * made through a dialog is written back at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.IO.Ports;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace GP_PV1D
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class MainForm : Form
    {
        //各種インスタンス
        private Settings settings = new Settings();                         //アプリケーションの設定情報
        /// <summary>
        /// Also handed out through GetLogFile; LoadMonthData, ShowMap_Group and the day delete
        /// command all read or delete logs through this single instance.
        /// </summary>
        private LogFile logfile = new LogFile();                            //ログファイルの管理クラス
        private ExportGPSFile exportgpsfile = new ExportGPSFile();          //外部ファイルへのエクスポートを行うクラス
        /// <summary>
        /// Stays null while disconnected: StartThreads creates it when a connection begins, and the
        /// disconnected branch of SetStatus drops the reference again.
        /// </summary>
        private ConnectTransceiver connecttransceiver = null;               //無線機とのシリアル通信を管理するクラス
        /// <summary>
        /// True makes the next ShowMap_* take its zoom branch and stops ReactionSelectedDay from
        /// taking its same-day shortcut; SelectMap and an OSM server change set it, and every
        /// ShowMap_* and ClearMap_* call sets it back to false.
        /// </summary>
        private bool activemapchange = true;                                //表示地図の変更があったかどうか
        /// <summary>
        /// Besides choosing the Yahoo or OSM helpers, this value decides the browser height offset
        /// used in SelectMap and in the Panel2 resize handler (54 or 27 pixels).
        /// </summary>
        private int activemap = 0;                                          //選択されている地図　0:Yahoo 1:OpenStreetMap
        private Map_YahooJapan myj = new Map_YahooJapan();                  //Yahoo! 地図を管理するインスタンス
        private Map_OpenStreetMap mosm = new Map_OpenStreetMap();           //OpenStreetMapを管理するインスタンス

        /// <summary>
        /// Holds one slot per group in GetGroupArray order, plus a last slot for the
        /// undefined-terminal node; when there are no groups at all it has a single slot for that
        /// node.
        /// </summary>
        private bool[] GroupExpanded = null;                                //グループノードの展開状態

        /// <summary>
        /// These five fields describe the terminal and day currently drawn on the map. ShowMap_*
        /// compares them with the first point of the new data to choose between zooming and
        /// panning, ReactionSelectedDay compares them to skip redraws, and ClearMap_* resets them
        /// to values that cannot match a real month or day.
        /// </summary>
        private byte wb_manufacturer = 0xff;                                //webBrowserに表示した無線機の製造番号
        private uint wb_terminalid = 0xffffffff;                            //webBrowserに表示した無線機のターミナルID
        private ushort wb_year = 0xffff;                                    //webBrowserに表示した無線機の位置情報ログの日付(Year=20xx)
        private byte wb_month = 0xff;                                       //webBrowserに表示した無線機の位置情報ログの日付(month=x月)
        private byte wb_day = 0xff;                                         //webBrowserに表示した無線機の位置情報ログの日付(day=x日)

        /// <summary>
        /// Set together in tv_transceiver_AfterSelect; terminal and group nodes use different key
        /// prefixes, so at most one of the two is non-null after a selection.
        /// </summary>
        private TerminalData positionterminal = null;                       //取得した無線機
        private GroupData positiongroup = null;                             //端末グループ
        /// <summary>
        /// Comes from LogFile.SearchLog and is iterated in ascending order, so the year and month
        /// lists fill from oldest to newest and their last entry is the newest.
        /// </summary>
        private SortedSet<DateTime> positiondateset = null;                 //位置情報ログの日付のリスト
        /// <summary>
        /// Has one slot per day of the loaded month, with day d at index d-1; it is null while no
        /// month is loaded, and the tree handlers index into it whenever position nodes exist.
        /// </summary>
        private PositionIndex[] positionindex = null;                       //表示月の日ごとの位置情報インデックス
        /// <summary>
        /// The array currently drawn on the map, which is also what the export command writes; it
        /// is null when no day or time has been chosen.
        /// </summary>
        private PositionData[] positiondata_map = null;                     //地図に示す位置情報の配列

        /// <summary>
        /// 0 means disconnected and enables editing; 16 is set when the connect button starts a
        /// connection, and the search command only sends when the value is 32. It starts at 0xff so
        /// that the constructor's SetStatus(0) is not skipped by the equality check.
        /// </summary>
        private byte status = 0xff;                                         //親機の接続状態

        /// <summary>
        /// Non-MinValue while the emergency message box is open; ReloadMap returns early during
        /// that time.
        /// </summary>
        private DateTime dialogdatetime = DateTime.MinValue;                //緊急通知ダイアログを表示した時刻(非表示時はMinValue)

        /// <summary>
        /// These delegate types let each UI helper re-invoke itself through Control.Invoke when
        /// called from the connection thread.
        /// </summary>
        private delegate void AddNewTerminalCallback(TerminalData argterminaldata);
        private delegate void ComPortListUpdateCallback();
        private delegate void ReloadMapCallback(PositionData argpositiondata);
        private delegate void SetButtonActiveCallback(Button argbutton, bool argbool);
        private delegate void SetButtonIconCallback(Button argbutton, Image argimage);
        private delegate void SetButtonTextCallback(Button argbutton, string argtext);
        private delegate void SetComboBoxActiveCallback(ComboBox argcb, bool argbool);
        private delegate void SetMenuItemActiveCallback(ToolStripMenuItem argmenuitem, bool argbool);
        private delegate void SetTopMostCallback(bool argbool);
        private delegate void SetTreeNodeColorCallback(TreeNode argtn, Color argcolor);
        private delegate DialogResult ShowMessageBoxCallback(string argstring, MessageBoxButtons argbutton, MessageBoxIcon argicon);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainForm()
        {
            // The event hookups made here can fire as soon as the form is laid out, so the
            // settings below are read immediately after, before SetBounds raises Move and Resize.
            InitializeComponent();

            // Hooked at the application level so that an open connection is closed however the
            // application ends; ApplicationExit unhooks it.
            Application.ApplicationExit += new EventHandler(ApplicationExit);

            //設定ファイルの読み込み
            ReadSettings_Transceiver();
            // Each reader falls back to a fresh default object when its file is missing or
            // unreadable, so every settings section is non-null after these four calls.
            ReadSettings_ComPort();
            ReadSettings_Map();
            ReadSettings_Window();

            //ウィンドウサイズの設定
            if (settings.window.SaveWindowSettings)
            {
                // The widths are read first: SetBounds raises the panel SizeChanged handlers,
                // which save the current splitter distances over them.
                int transceiverlist_width = settings.window.transceiverlist_width;
                int positionlist_width = settings.window.positionlist_width;
                this.SetBounds(settings.window.pos_x, settings.window.pos_y, settings.window.size_width, settings.window.size_height, BoundsSpecified.All);
                sc_transceiver.SplitterDistance = transceiverlist_width;
                sc_position.SplitterDistance = positionlist_width;
            }

            //無線機リストの初期化
            UpdateTerminalList(false);

            //COMポート一覧の初期化
            if (cb_comport.FindStringExact(settings.comport.DefaultComPortName) == -1)
            {
                // The port combo box is still empty at this point; the list is filled and the
                // saved default selected when SetStatus(0) below calls ComPortListUpdate.
                if (cb_comport.Items.Count > 0)
                    cb_comport.SelectedIndex = 0;
            }
            else
                cb_comport.SelectedIndex = cb_comport.FindStringExact(settings.comport.DefaultComPortName);

            //地図リストの初期化
            foreach (string map in Utility.MAPS)
                cb_map.Items.Add(map);
            // Setting SelectedIndex raises SelectedMapChanged, which loads the chosen map page
            // into the browser; a stored index at or beyond the map count loads no page and leaves
            // activemap at 0.
            if (cb_map.Items.Count > settings.map.DefaultMap)
                cb_map.SelectedIndex = settings.map.DefaultMap;

            //ステータス設定
            SetStatus(0);

            //インターネットが利用可能かチェック
            if (!NetworkInterface.GetIsNetworkAvailable())
                ShowMessageBox("ネットワークに接続されていないため、地図が表示されない場合があります。", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 各スレッドを開始する
        /// </summary>
        private void StartThreads()
        {
            // A new connection object is created on every connect, because the disconnected branch
            // of SetStatus discards the previous one.
            connecttransceiver = new ConnectTransceiver(this);
            connecttransceiver.Run();

        }

        /// <summary>
        /// 親機の接続状態を取得する
        /// </summary>
        /// <returns>接続状態</returns>
        public byte GetStatus()
        {
            // Also read from the connection thread and from the hover handlers to choose icons and
            // menu states.
            return status;
        }

        /// <summary>
        /// 親機の接続状態を変更する
        /// </summary>
        /// <param name="argstatus">接続状態</param>
        public void SetStatus(byte argstatus)
        {
            // Repeated calls with the current status do nothing, so the UI is rebuilt only on an
            // actual change of state.
            if (argstatus == GetStatus()) return;

            // Status 0 is the disconnected state: editing menus and buttons are enabled, search is
            // disabled, the port list is refreshed and red terminal nodes are reset to black.
            if(argstatus == 0)
            {
                SetMenuItemActive(tsmi_main_file_settings, true);
                SetMenuItemActive(tsmi_main_file_settings_settings, true);
                SetMenuItemActive(tsmi_group_edit, true);
                SetMenuItemActive(tsmi_terminal_edit, true);
                SetMenuItemActive(tsmi_terminal_delete, true);
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.connect);
                SetButtonText(btn_transceiverconnect, "親機の接続");
                SetButtonIcon(btn_transceiversearch, Properties.Resources.search_disable);
                SetButtonActive(btn_transceiversearch, false);
                SetButtonIcon(btn_transceiveredit, Properties.Resources.edit_enable);
                SetButtonActive(btn_transceiveredit, true);
                SetButtonIcon(btn_groupsetting, Properties.Resources.groupsetting_enable);
                SetButtonActive(btn_groupsetting, true);
                SetComboBoxActive(cb_comport, true);
                SetButtonActive(btn_comportupdate, true);
                ComPortListUpdate();
                SetAllTerminalNodeBlack();
                // The connection object is released here, so any later connect builds a fresh one
                // in StartThreads.
                connecttransceiver = null;
            }
            else
            {
                // Every non-zero status counts as connected: editing is locked and search becomes
                // available.
                SetMenuItemActive(tsmi_main_file_settings, false);
                SetMenuItemActive(tsmi_main_file_settings_settings, false);
                SetMenuItemActive(tsmi_group_edit, false);
                SetMenuItemActive(tsmi_terminal_edit, false);
                SetMenuItemActive(tsmi_terminal_delete, false);
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.disconnect);
                SetButtonText(btn_transceiverconnect, "親機の切断");
                SetButtonIcon(btn_transceiversearch, Properties.Resources.search_enable);
                SetButtonActive(btn_transceiversearch, true);
                SetButtonIcon(btn_transceiveredit, Properties.Resources.edit_disable);
                SetButtonActive(btn_transceiveredit, false);
                SetButtonIcon(btn_groupsetting, Properties.Resources.groupsetting_disable);
                SetButtonActive(btn_groupsetting, false);
                SetComboBoxActive(cb_comport, false);
                SetButtonActive(btn_comportupdate, false);
            }

            // The new value is stored only after the UI has been switched, so GetStatus reports
            // the old state while the controls are updating.
            status = argstatus;
        }

        /// <summary>
        /// サーチボタンのアクティブ状態を設定する
        /// </summary>
        /// <param name="argbool">サーチボタンをアクティブにするかどうか</param>
        public void SetSearchActive(bool argbool)
        {
            SetButtonActive(btn_transceiversearch, argbool);
        }

        /// <summary>
        /// メニューボタン，またはそのサブメニュー内ボタンのアクティブ状態を設定する
        /// </summary>
        /// <param name="argmenuitem">メニューボタン</param>
        /// <param name="argbool">アクティブ状態</param>
        private void SetMenuItemActive(ToolStripMenuItem argmenuitem, bool argbool)
        {
            // Invoke blocks the calling thread until the UI thread has run the same method again
            // with the same arguments; the second run sees InvokeRequired as false and falls
            // through.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetMenuItemActiveCallback inv = new SetMenuItemActiveCallback(SetMenuItemActive);
                Invoke(inv, argmenuitem, argbool);
                return;
            }
            // Items with no current parent strip are left untouched, so their Enabled value is not
            // changed here.
            if (argmenuitem.GetCurrentParent() == null) return;
            argmenuitem.Enabled = argbool;
        }

        /// <summary>
        /// ボタンのアクティブ状態を設定する
        /// </summary>
        /// <param name="argbutton">設定するボタン</param>
        /// <param name="argbool">アクティブ状態</param>
        private void SetButtonActive(Button argbutton, bool argbool)
        {
            // Same marshalling pattern as SetMenuItemActive: worker calls re-enter on the UI
            // thread and then return.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetButtonActiveCallback inv = new SetButtonActiveCallback(SetButtonActive);
                Invoke(inv, argbutton, argbool);
                return;
            }
            argbutton.Enabled = argbool;
        }

        /// <summary>
        /// ボタンのアイコンを設定する
        /// </summary>
        /// <param name="argbutton">設定するボタン</param>
        /// <param name="argimage">設定する画像</param>
        private void SetButtonIcon(Button argbutton, Image argimage)
        {
            // Used both by SetStatus and by the hover handlers; only the background image changes,
            // not the text.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetButtonIconCallback inv = new SetButtonIconCallback(SetButtonIcon);
                Invoke(inv, argbutton, argimage);
                return;
            }
            argbutton.BackgroundImage = argimage;
        }

        /// <summary>
        /// ボタンの文字列を設定する
        /// </summary>
        /// <param name="argbutton">設定するボタン</param>
        /// <param name="argtext">設定する文字列</param>
        private void SetButtonText(Button argbutton, string argtext)
        {
            // Only the connect button's label is switched through this helper, between its connect
            // and disconnect captions.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetButtonTextCallback inv = new SetButtonTextCallback(SetButtonText);
                Invoke(inv, argbutton, argtext);
                return;
            }

            argbutton.Text = argtext;
        }

        /// <summary>
        /// コンボボックスのアクティブ状態を設定する
        /// </summary>
        /// <param name="argcb">設定するコンボボックス</param>
        /// <param name="argbool">アクティブ状態</param>
        private void SetComboBoxActive(ComboBox argcb, bool argbool)
        {
            // Used to lock the port selection while connected.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetComboBoxActiveCallback inv = new SetComboBoxActiveCallback(SetComboBoxActive);
                Invoke(inv, argcb, argbool);
                return;
            }
            argcb.Enabled = argbool;
        }

        /// <summary>
        /// TreeNodeの色を設定する
        /// </summary>
        /// <param name="argtn">設定するTreeNode</param>
        /// <param name="argcolor">設定する色</param>
        private void SetTreeNodeColor(TreeNode argtn, Color argcolor)
        {
            // Called recursively by SetTreeNodeBlack and by SetTerminalNodeRed, possibly from the
            // connection thread.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetTreeNodeColorCallback inv = new SetTreeNodeColorCallback(SetTreeNodeColor);
                Invoke(inv, argtn, argcolor);
                return;
            }
            argtn.ForeColor = argcolor;
        }

        /// <summary>
        /// アプリケーションを最前面に表示する
        /// </summary>
        /// <param name="argbool">最前面を適用するかどうか</param>
        private void SetTopMost(bool argbool)
        {
            // Used around the emergency dialog so that the window comes to the front while the
            // message is shown.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                SetTopMostCallback inv = new SetTopMostCallback(SetTopMost);
                Invoke(inv, argbool);
                return;
            }
            // Activate brings the window forward before TopMost pins it; passing false only
            // releases the pin.
            if (argbool) Activate();
            this.TopMost = argbool;
        }

        /// <summary>
        ///  MessageBox.Show()のラッパー。スレッド間で共有するため、Invokeを伴うが呼び出し側のスレッドで終了を待つ
        /// </summary>
        /// <param name="argstring">メッセージボックスに表示する文章</param>
        /// <param name="argbutton">選択ボタン</param>
        /// <param name="argicon">メッセージボックスに表示するアイコン</param>
        /// <returns></returns>
        public DialogResult ShowMessageBox(string argstring, MessageBoxButtons argbutton = MessageBoxButtons.OK, MessageBoxIcon argicon = MessageBoxIcon.None)
        {
            // The caller's thread waits inside Invoke until the user closes the box, and the
            // DialogResult comes back as the object returned by Invoke.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                ShowMessageBoxCallback inv = new ShowMessageBoxCallback(ShowMessageBox);
                return (DialogResult)Invoke(inv, argstring, argbutton, argicon);
            }

            // The form is passed as owner so the box stays modal to this window, and the caption
            // is fixed.
            return MessageBox.Show(this, argstring, "GP-PV1D", argbutton, argicon);
        }

        /// <summary>
        /// 新しく端末リストに登録する
        /// </summary>
        /// <param name="argterminaldata">新しく登録する端末</param>
        public void AddNewTerminal(TerminalData argterminaldata)
        {
            // Called from the connection thread with a terminal that is not yet registered; the
            // work is moved onto the UI thread because it may open a dialog.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                AddNewTerminalCallback inv = new AddNewTerminalCallback(AddNewTerminal);
                Invoke(inv, argterminaldata);
                return;
            }

            // With automatic registration the terminal is stored without a dialog and lands in no
            // group, so it appears under the undefined node.
            if (settings.comport.AutoRegist)
            {

                settings.transceiver.terminalindex.AddTerminal(argterminaldata);
                SaveSettings_Transceiver();
                UpdateTerminalList(true);

                return;
            }

            // Mode 1 opens the edit form for a new registration; if the dialog is cancelled,
            // nothing is stored.
            TerminalEditForm editform = new TerminalEditForm(settings.transceiver.terminalindex, argterminaldata, 1);
            if (editform.ShowDialog(this) == DialogResult.OK)
            {
                //ユーザ設定内容を反映
                argterminaldata.SetAlias(editform.GetAlias());
                settings.transceiver.terminalindex.AddTerminal(argterminaldata);

                bool[] newgrouplist = editform.GetGroupListFlag();
                bool[] oldgrouplist = editform.GetGroupListFlag_Original();
                GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();

                // The group flags are applied only when the form's list matches the current group
                // count, so the index i refers to the same group in both. For example, old [true,
                // false] and new [false, true] remove the terminal from group 0 and add it to
                // group 1, while unchanged flags cause no call.
                if (newgrouplist != null && tlg != null && oldgrouplist != null
                    && newgrouplist.Length == tlg.Length)
                {
                    for (int i = 0; i < newgrouplist.Length; i++)
                    {
                        if ((!oldgrouplist[i]) && newgrouplist[i])                      //新たなグループに追加された場合
                            tlg[i].AddTerminal(argterminaldata);
                        if (oldgrouplist[i] && (!newgrouplist[i]))                      //既存のグループから除外された場合
                            tlg[i].RemoveTerminal(argterminaldata);

                    }
                }

                // Saved before the tree is rebuilt, with expansion state kept so the user's open
                // groups stay open.
                SaveSettings_Transceiver();
                UpdateTerminalList(true);

            }
        }

        /// <summary>
        /// COMポート一覧を更新する(内部メソッド)
        /// </summary>
        private void ComPortListUpdate()
        {
            // Entered from SetStatus, which may run on the connection thread, so the list rebuild
            // is moved onto the UI thread.
            if (InvokeRequired)
            {
                //別スレッドから呼び出されたとき
                ComPortListUpdateCallback inv = new ComPortListUpdateCallback(ComPortListUpdate);
                Invoke(inv);
                return;
            }
            UpdateComportList();
        }

        /// <summary>
        /// 再描画された地図上の位置情報をマークする
        /// </summary>
        /// <param name="argpositiondata">再描画対象の地図に描かれた位置情報</param>
        public void ReloadMap(PositionData argpositiondata)
        {
            // Called for each received position; the work moves onto the UI thread because it
            // touches trees, combo boxes and the map.
            if (InvokeRequired)
            {
                ReloadMapCallback inv = new ReloadMapCallback(ReloadMap);
                Invoke(inv, argpositiondata);
                return;
            }

            //親機に登録されていない無線機は処理しない
            TerminalData positionterminal = settings.transceiver.terminalindex.GetTerminal(argpositiondata.GetManufacturer(), argpositiondata.GetID());

            // This local shadows the field of the same name; it holds the registered terminal that
            // sent the data and leaves the current selection alone.
            if (positionterminal == null)
                return;

            //ダイアログを表示させている場合は何もしない
            if (dialogdatetime != DateTime.MinValue)
                return;

            //緊急通知を，親機に指定された端末から受信したとき
            if (argpositiondata.IsEmergency())
            {
                // The emergency text includes the alias when the terminal has one, otherwise just
                // its ID, followed by time, latitude, longitude and height.
                string msg = "緊急位置情報を受信しました。\n\n";

                //ユーザエイリアス
                if (positionterminal.GetAlias().Length != 0)
                    msg += "端末: " + positionterminal.GetAlias() + "(ID " + positionterminal.GetID().ToString() + ")\n";
                else
                    msg += "端末: ID " + positionterminal.GetID().ToString() + "\n";

                // The time is shown in JST with a Japanese date and time pattern.
                msg += "時刻: " + argpositiondata.GetDateTime_JST().ToString("yyyy年MM月dd日 HH時mm分ss秒") + "\n" +
                       "緯度: 北緯" + argpositiondata.GetLatitude_String() + "\n" +
                       "経度: 東経" + argpositiondata.GetLongitude_String() + "\n" +
                       "高度: " + argpositiondata.GetHeight() + "m";

                //ウィンドウを最前面にする
                if (settings.window.NoticeTopMost)
                    SetTopMost(true);

                // The message box below is modal but keeps pumping messages, so further marshalled
                // ReloadMap calls can run while it is open; with this timestamp set they return
                // early until the box closes.
                dialogdatetime = DateTime.Now;
                ShowMessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Reset after the box closes so that later positions are handled again.
                dialogdatetime = DateTime.MinValue;

                // TopMost is released only when it was set above, mirroring the setting check
                // before the dialog.
                if (settings.window.NoticeTopMost)
                    SetTopMost(false);
            }


            //表示対象に含まれていれば地図を更新
            if (positiongroup != null && positiongroup.GetTerminal(positionterminal.GetManufacturer(), positionterminal.GetID()) != null)
            {
                // When the sender belongs to the group on display, only the group map is redrawn,
                // and it pans or zooms only if automatic display is on; the trees are left as they
                // are.
                ShowMap_Group(positiongroup, settings.window.AutoDisplay);
                return;
            }
            // 最新位置検出のとき(UI操作による手動検出ではない)は、設定を確認する
            else if (argpositiondata.GetInfoType() == 1 && !settings.window.AutoDisplay)
                return;

            //選択されている項目に影響する
            tv_transceiver.SelectedNode = null;
            // The lists are cleared before the terminal is reselected, so the selection below
            // rebuilds them from that terminal's logs.
            cb_position_year.Items.Clear();
            cb_position_month.Items.Clear();
            tv_position.Nodes.Clear();
            positionindex = null;

            //無線機リストを追跡する
            TreeNode[] tnsearch = tv_transceiver.Nodes.Find("T" + Utility.GetTerminalKey(argpositiondata.GetManufacturer(), argpositiondata.GetID()).ToString(), true);
            // Find searches all levels, because terminal nodes sit under group nodes; the first
            // match is used when a terminal appears in several groups.
            if (tnsearch.Length <= 0)
                return;
            // Selecting the node raises AfterSelect, which runs ReactionSelectedTransceiver and
            // refills the year list from this terminal's logs.
            tv_transceiver.SelectedNode = tnsearch[0];

            //年月リストを追跡する
            int cindex = cb_position_year.Items.IndexOf(argpositiondata.GetDateTime_JST().Year.ToString());
            // Year and month are matched as plain numbers in text form, as the combo boxes store
            // them; a month the logs do not contain ends the tracking here.
            if (cindex < 0)
                return;
            // Choosing the year raises the year handler, which rebuilds the month list for that
            // year.
            cb_position_year.SelectedIndex = cindex;
            cindex = cb_position_month.Items.IndexOf(argpositiondata.GetDateTime_JST().Month.ToString());
            if (cindex < 0)
                return;
            // Choosing the month raises LoadMonthData, which rebuilds the position tree so that
            // the day and time keys below can be found.
            cb_position_month.SelectedIndex = cindex;

            //日付をリストから追跡する
            cindex = tv_position.Nodes.IndexOfKey("TERMINAL");
            // LoadMonthData names its single root node TERMINAL.
            if (cindex < 0)
                return;
            TreeNode tnterminal = tv_position.Nodes[cindex];
            // Day keys use zero-padded month and day, matching how LoadMonthData names day nodes.
            cindex = tnterminal.Nodes.IndexOfKey("D-" + argpositiondata.GetDateTime_JST().ToString("yyyy-MM-dd"));
            if (cindex < 0)
                return;
            TreeNode tndate = tnterminal.Nodes[cindex];

            //位置情報（時刻)をリストから追跡する
            cindex = tndate.Nodes.IndexOfKey("T-" + argpositiondata.GetDateTime_JST().ToString("yyyy-MM-dd-HH-mm-ss"));
            if (cindex < 0)
                return;
            // Selecting the time node raises tv_position_AfterSelect, and ReactionSelectedDay then
            // draws the day with this point focused.
            this.tv_position.SelectedNode = tndate.Nodes[cindex];
            tv_position.Focus();

        }

        /// <summary>
        /// 現在の時刻を「MM/dd HH:mm:ss」の形式で取得する
        /// </summary>
        /// <returns></returns>
        public string GetNow()
        {
            // Gives local time as month/day and 24-hour time, without a year.
            return DateTime.Now.ToString("MM/dd HH:mm:ss");
        }

        /// <summary>
        /// ユーザ設定情報を取得する
        /// </summary>
        /// <returns>ユーザ設定情報</returns>
        public Settings GetSettings()
        {
            // Returns the live settings object, so changes made by callers affect this form
            // directly.
            return settings;
        }

        /// <summary>
        /// ログファイルの管理クラスを取得する
        /// </summary>
        /// <returns>ログファイルの管理クラス</returns>
        public LogFile GetLogFile()
        {
            // The same instance the form uses, so callers and the form share one log store.
            return logfile;
        }

        /// <summary>
        /// ユーザ情報ファイル(内部メソッド)
        /// </summary>
        /// <param name="argfiletype">読み込むファイルの指定</param>
        private object ReadSettingsBinary(string argfiletype)
        {
            // Files live under the user's application data folder, named GP-PV1D.config plus a
            // one-letter suffix (t, c, m or w); any failure to open or to deserialize yields null.
            try
            {
                FileStream fs = new FileStream(
                    Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\draralin\\GP-PV1D\\GP-PV1D.config" + argfiletype,
                    FileMode.Open,
                    FileAccess.Read);
                try
                {
                    BinaryFormatter f = new BinaryFormatter();
                    f.Binder = new SettingsBinder();
                    // The binder vets every type named in the stream before it is created; a
                    // refused type throws, which the inner catch turns into a null result.
                    return f.Deserialize(fs);
                }
                catch (Exception)
                {
                    //オブジェクトのシリアライズに失敗
                }
                finally
                {
                    // Closing in finally runs on both the return path and the failure path.
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception)
            {
                //ファイル展開に失敗
            }
            // Reached after either kind of failure; the ReadSettings_* callers then fall back to
            // defaults.
            return null;
        }

        /// <summary>
        /// 設定ファイルの読み込みで復元を許可する型を制限する
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Called by BinaryFormatter for each type in the stream; returning a Type lets that
            /// type be created, and throwing stops the whole read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The false argument makes an unknown name return null instead of throwing, so it
                // falls into the same refusal as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException(typeName);
                return type;
            }

            /// <summary>
            /// Decides type by type which types a settings file may contain, recursing through
            /// element and generic argument types.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                // Arrays and other element types are judged by what they contain; for example,
                // int[] is checked as int and passes as a System type.
                if (type.HasElementType)
                    return IsAllowed(type.GetElementType());
                // Delegates are refused before the assembly check, so even the callback delegates
                // declared in this form cannot be restored.
                if (typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder")
                    return false;
                // Every generic argument must pass on its own; a List of this assembly's settings
                // types passes, while a generic holding a refused type fails even if the outer
                // type would pass.
                if (type.IsGenericType)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowed(arg))
                            return false;
                    }
                }
                // Types declared in this application's own assembly pass once the delegate and
                // argument checks above have passed.
                if (type.Assembly == typeof(MainForm).Assembly)
                    return true;
                // Any other type must come from the core library or from the assembly that defines
                // Uri.
                if (type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Uri).Assembly)
                    return false;
                // Within those assemblies only three namespaces pass; for example, System.String
                // and System.Collections.Generic.List pass, while anything under System.IO is
                // refused.
                return type.Namespace == "System" || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic";
            }
        }

        /// <summary>
        /// 無線機情報ファイルを読み込んで設定を適用する
        /// </summary>
        /// <returns>読み込みの成否</returns>
        private bool ReadSettings_Transceiver()
        {
            // Suffix t holds the terminal and group index; the method returns false when the
            // defaults had to be used.
            object o = ReadSettingsBinary("t");
            if (o == null)
            {
                settings.transceiver = new Settings_Transceiver();
                return false;
            }

            // A file that holds some other allowed type yields null from the cast and is treated
            // like a missing file.
            settings.transceiver = o as Settings_Transceiver;
            if (settings.transceiver == null)
            {
                settings.transceiver = new Settings_Transceiver();
                return false;
            }
            return true;
        }

        /// <summary>
        /// COMポート情報ファイルを読み込んで設定を適用する
        /// </summary>
        /// <returns>読み込みの成否</returns>
        private bool ReadSettings_ComPort()
        {
            // Suffix c holds the port name, baud rate, model number and automatic-registration
            // flag.
            object o = ReadSettingsBinary("c");
            if (o == null)
            {
                settings.comport = new Settings_ComPort();
                return false;
            }

            settings.comport = o as Settings_ComPort;
            if (settings.comport == null)
            {
                settings.comport = new Settings_ComPort();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 地図情報ファイルを読み込んで設定を適用する
        /// </summary>
        /// <returns>読み込みの成否</returns>
        private bool ReadSettings_Map()
        {
            // Suffix m holds the default map and the OSM server choices.
            object o = ReadSettingsBinary("m");
            if (o == null)
            {
                settings.map = new Settings_Map();
                return false;
            }

            settings.map = o as Settings_Map;
            if (settings.map == null)
            {
                settings.map = new Settings_Map();
                return false;
            }
            return true;
        }

        /// <summary>
        /// ウィンドウ情報ファイルを読み込んで設定を適用する
        /// </summary>
        /// <returns>読み込みの成否</returns>
        private bool ReadSettings_Window()
        {
            // Suffix w holds window position, size, splitter widths and the notification options.
            object o = ReadSettingsBinary("w");
            if (o == null)
            {
                settings.window = new Settings_Window();
                return false;
            }

            settings.window = o as Settings_Window;
            if (settings.window == null)
            {
                settings.window = new Settings_Window();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保護設定情報ファイル(内部メソッド)
        /// </summary>
        /// <param name="argfiletype">書き込み先</param>
        /// <param name="argobject">書き込む情報</param>
        private bool SaveSettingsBinary(string argfiletype, object argobject)
        {
            // Returns true only when the file was opened and serialization finished; the folder is
            // created first so the first save after installation can succeed.
            try
            {
                // Creates the settings folder that ReadSettingsBinary expects, since the file
                // below is opened with Create.
                Utility.SafeCreateDirectory(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\draralin\\GP-PV1D");
                // FileMode.Create replaces any existing file of this kind as soon as it is opened.
                FileStream fs =
                    new FileStream(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\draralin\\GP-PV1D\\GP-PV1D.config" + argfiletype,
                    FileMode.Create,
                    FileAccess.Write);

                try
                {
                    BinaryFormatter f = new BinaryFormatter();
                    f.Serialize(fs, argobject);
                    // The finally block still closes the stream before this value reaches the
                    // caller.
                    return true;
                }
                catch (Exception)
                {
                    //オブジェクトへのシリアライズに失敗
                }
                finally
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception)
            {
                //ファイル展開に失敗
            }
            return false;
        }


        /// <summary>
        /// 無線機情報ファイルに情報を保存する
        /// </summary>
        /// <returns>保存の成否</returns>
        private bool SaveSettings_Transceiver()
        {
            // Called after every change to terminals or groups, before the tree is rebuilt.
            return SaveSettingsBinary("t", settings.transceiver);
        }

        /// <summary>
        /// COMポート情報ファイルに情報を保存する
        /// </summary>
        /// <returns>保存の成否</returns>
        private bool SaveSettings_ComPort()
        {
            // Called when the port settings dialog closes with OK and on every connect click.
            return SaveSettingsBinary("c", settings.comport);
        }


        /// <summary>
        /// 地図情報ファイルに情報を保存する
        /// </summary>
        /// <returns>保存の成否</returns>
        private bool SaveSettings_Map()
        {
            // Saved when the settings dialog closes with OK.
            return SaveSettingsBinary("m", settings.map);
        }

        /// <summary>
        /// ウィンドウ情報ファイルに情報を保存する
        /// </summary>
        /// <returns>保存の成否</returns>
        private bool SaveSettings_Window()
        {
            // Called from the move, resize and splitter handlers whenever window saving is
            // enabled, so it can run many times during a drag.
            return SaveSettingsBinary("w", settings.window);
        }

        /// <summary>
        /// アイテム[設定]->[設定]をクリックしたときの動作
        /// 設定画面を表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_settings_settings_Click(object sender, EventArgs e)
        {
            // The dialog reads from the current settings; nothing is copied back unless it closes
            // with OK.
            SettingForm settingform = new SettingForm(settings);
            if (settingform.ShowDialog(this) == DialogResult.OK)
            {
                // The OSM page embeds its server, so a change of server while OSM is shown reloads
                // the page and forces the next draw to zoom; this comparison must happen before
                // OSMServer is overwritten below.
                if (activemap == 1 && settings.map.OSMServer != settingform.Get_OSMServer())
                {
                    wb.DocumentText = mosm.GetHTML(wb.Width, wb.Height, settingform.Get_OSMServer());
                    activemapchange = true;
                }

                settings.map.DefaultMap = settingform.Get_Map_Default();
                settings.map.OSMServer = settingform.Get_OSMServer();
                settings.map.OSMServers = settingform.Get_OSMServers();

                settings.comport.DefaultComPortName = settingform.Get_ComPort_Name();
                settings.comport.BaudRate = settingform.Get_ComPort_Rate();
                // The chosen model is an index into the model array, and an out-of-range index
                // keeps the previous model.
                ModelNumber[] modelarray = Utility.GetModelNumberArray();
                if (settingform.Get_Model() < modelarray.Length)
                    settings.comport.modelnumber = modelarray[settingform.Get_Model()];
                settings.comport.AutoRegist = settingform.Get_Terminal_AutoRegist();

                settings.window.SaveWindowSettings = settingform.Get_SaveWindowInfo();
                // The current bounds are captured immediately so that a restart restores this
                // window even if it is never moved again.
                if (settings.window.SaveWindowSettings)
                {
                    settings.window.pos_x = this.Location.X;
                    settings.window.pos_y = this.Location.Y;
                    settings.window.size_width = this.Width;
                    settings.window.size_height = this.Height;
                }
                settings.window.AutoDisplay = settingform.Get_AutoDisplay();
                settings.window.NoticeTopMost = settingform.Get_NoticeTopMost();

                // Terminal data is not touched by this dialog, so only the other three files are
                // written.
                SaveSettings_Map();
                SaveSettings_ComPort();
                SaveSettings_Window();

            }
        }

        /// <summary>
        /// ユーザがアプリケーションを閉じたとき、または終了したときの動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationExit(object sender, EventArgs e)
        {
            // Disconnect is used only when a connection is active; status 0 means
            // connecttransceiver may already be null.
            if (GetStatus() != 0)
                connecttransceiver.Disconnect();

            // Removing a new delegate instance works because delegates compare equal when they
            // share target and method.
            Application.ApplicationExit -= new EventHandler(ApplicationExit);
        }

        /// <summary>
        /// アイテム[ヘルプ]->[ご利用ガイド]をクリックしたときの動作
        /// ご利用ガイドを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_help_guide_Click(object sender, EventArgs e)
        {
            try
            {
                // The guide is opened with the shell's default handler from the application
                // folder; a missing file or missing viewer lands in the catch.
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "\\guide.pdf");
            }
            catch
            {
                ShowMessageBox("ご利用ガイドを開けませんでした。", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// アイテム[ヘルプ]->[バージョン情報]をクリックしたときの動作
        /// バージョン情報を表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_help_about_Click(object sender, EventArgs e)
        {
            // The about dialog is shown modally over this form.
            About aboutform = new About();
            aboutform.ShowDialog(this);
        }

        /// <summary>
        /// アイテム[ファイル]->[エクスポート]をクリックしたときの動作
        /// 現在地図上に表示している位置情報をKML形式(*.kml)かGPX形式(*.gpx)に出力する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_export_Click(object sender, EventArgs e)
        {
            // Export needs a selected terminal and a non-empty drawn array; each missing piece
            // gets its own message.
            if (positionterminal == null)
            {
                ShowMessageBox("無線機を選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (positiondata_map == null)
            {
                ShowMessageBox("位置情報が選択されていません。", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (positiondata_map.Length == 0)
            {
                ShowMessageBox("位置情報が存在しません。", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The default name and the Documents folder are only starting values; the user
                // picks the final path.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = "log.kml";
                dialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                dialog.Filter = "KML形式(*.kml)|*.kml|GPX形式(*.gpx)|*.gpx";
                // SaveFileDialog numbers filters from 1, so 1 is KML and 2 is GPX; the switch
                // below also maps 0 to KML and 3 to GPX.
                dialog.FilterIndex = 0;
                dialog.Title = "エクスポート";
                dialog.RestoreDirectory = true;
                dialog.OverwritePrompt = true;
                dialog.CheckPathExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The format follows the chosen filter, not the file extension typed by the
                    // user.
                    switch (dialog.FilterIndex)
                    {
                        case 0:
                        case 1:
                            if (exportgpsfile.ExportKML(positiondata_map, positionterminal, dialog.FileName))
                                ShowMessageBox("エクスポートに成功しました。", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                                ShowMessageBox("エクスポートに失敗しました。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        case 2:
                        case 3:
                            if (exportgpsfile.ExportGPX(positiondata_map, positionterminal, dialog.FileName))
                                ShowMessageBox("エクスポートに成功しました。", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                                ShowMessageBox("エクスポートに失敗しました。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// アイテム[ファイル]->[印刷]をクリックしたときの動作
        /// 印刷ダイアログを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_print_Click(object sender, EventArgs e)
        {
            // Prints the web page currently shown, i.e. the map with its markers.
            wb.ShowPrintDialog();
        }

        /// <summary>
        /// アイテム[ファイル]->[終了]をクリックしたときの動作
        /// アプリケーションを終了する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_main_file_exit_Click(object sender, EventArgs e)
        {
            // Raises Application.ApplicationExit, whose handler closes any open connection.
            Application.Exit();
        }

        //左上部操作ボタンに対する制御方法
        /// <summary>
        /// 左上部(COMポート一覧)の[リスト更新]をクリックしたときの動作
        /// COMのポート一覧を更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_comportupdate_Click(object sender, EventArgs e)
        {
            // Rebuilds the list from the ports present now and reselects the saved default when it
            // is still present.
            UpdateComportList();
        }

        /// <summary>
        /// 左上部の[親機の接続]Or[親機の切断]をクリックしたときの動作
        /// 親機の接続または切断を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiverconnect_Click(object sender, EventArgs e)
        {
            // The chosen port is stored on every click, even on disconnect, so the connection
            // object can read it from the settings.
            settings.comport.ComPortName = cb_comport.Text;
            SaveSettings_ComPort();

            if (GetStatus() == 0)
            {
                // The status is set before the connection starts, so the UI is locked before any
                // worker callback can arrive.
                SetStatus(16);
                StartThreads();
            }
            else
                connecttransceiver.Disconnect();
        }

        /// <summary>
        /// 左上部の[子機のサーチ]をクリックしたときの動作
        /// サーチコマンドを送信する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiversearch_Click(object sender, EventArgs e)
        {
            TerminalData td = GetSelectedTerminal();
            if (td == null)
            {
                ShowMessageBox("無線機を選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The command is sent only in status 32; in any other state the click does nothing
            // after a terminal has been chosen.
            if (GetStatus() == 32)
            {
                // A 13-byte frame starts as a copy of the fixed template, the terminal's 4-byte
                // command goes into bytes 7 to 10, and byte 11 gets the checksum computed over
                // those same four bytes.
                byte[] command = new byte[13];
                System.Array.Copy(Utility.COMMAND_0x82, 0, command, 0, 13);
                System.Array.Copy(td.GetCommand(), 0, command, 7, 4);
                command[11] = Utility.GetCheckSum(command, 7, 4);
                connecttransceiver.SendMessage(command);
            }

        }

        /// <summary>
        /// ボタン[無線機編集]をクリックしたときの動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiveredit_Click(object sender, EventArgs e)
        {
            // The toolbar button and the context menu item use the same editing flow on the
            // selected terminal.
            TerminalData td = GetSelectedTerminal();
            if (td == null)
            {
                ShowMessageBox("無線機を選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Mode 2 opens the form for an existing terminal, with a delete option.
            TerminalEditForm editform = new TerminalEditForm(settings.transceiver.terminalindex, td, 2);
            if (editform.ShowDialog(this) == DialogResult.OK)
            {
                // Deleting removes the terminal from the index by manufacturer and ID, and the
                // group flags are then ignored.
                if (editform.GetDelete())
                {
                    settings.transceiver.terminalindex.RemoveTerminal(td.GetManufacturer(), td.GetID());
                }
                else
                {
                    //ユーザ設定内容を反映
                    if (editform.GetAlias() != td.GetAlias())
                        td.SetAlias(editform.GetAlias());

                    // Only differences between the original and new flags cause group calls, as in
                    // AddNewTerminal.
                    bool[] newgrouplist = editform.GetGroupListFlag();
                    bool[] oldgrouplist = editform.GetGroupListFlag_Original();
                    GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();

                    if (newgrouplist != null && tlg != null && oldgrouplist != null
                        && newgrouplist.Length == tlg.Length)
                    {
                        for (int i = 0; i < newgrouplist.Length; i++)
                        {
                            if ((!oldgrouplist[i]) && newgrouplist[i])                      //新たなグループに追加された場合
                                tlg[i].AddTerminal(td);
                            if (oldgrouplist[i] && (!newgrouplist[i]))                      //既存のグループから除外された場合
                                tlg[i].RemoveTerminal(td);
                        }
                    }
                }
                // Saved and rebuilt after OK whether the terminal was edited or deleted.
                SaveSettings_Transceiver();
                UpdateTerminalList(true);

            }

        }

        /// <summary>
        /// ボタン[グループ設定]をクリックしたときの動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_groupsetting_Click(object sender, EventArgs e)
        {
            // The group dialog edits the index in place; it is saved after closing whatever button
            // was used.
            GroupSettingForm groupsettingform = new GroupSettingForm(settings.transceiver.terminalindex);
            groupsettingform.ShowDialog(this);

            // Group count may change in the dialog, so the tree is rebuilt with all groups
            // collapsed.
            SaveSettings_Transceiver();
            UpdateTerminalList(false);
        }

        //中央部左側のコントロールの制御方法
        /// <summary>
        /// 中央部左側の無線機リストのMouseDown（マウスが押されたとき)の
        /// 動作タイミングを制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_transceiver_MouseDown(object sender, MouseEventArgs e)
        {
            // Right clicks select the node under the cursor first, so the menu acts on that node
            // and not on the previous selection.
            if (e.Button == MouseButtons.Right)
            {
                // Cleared first so that a click on empty space or on the undefined node shows no
                // menu.
                tv_transceiver.ContextMenuStrip = null;
                // Selecting here also raises AfterSelect, so a right click loads that terminal or
                // group just as a left click would.
                tv_transceiver.SelectedNode = tv_transceiver.GetNodeAt(e.X, e.Y);

                // Group and terminal menus are mutually exclusive because their node keys use
                // different prefixes.
                GroupData selectedgroup = GetSelectedGroup();
                if (selectedgroup != null)
                {
                    tv_transceiver.ContextMenuStrip = cms_group;
                    // Editing is allowed only while disconnected, matching the menu states set by
                    // SetStatus.
                    if (GetStatus() == 0)
                        tsmi_group_edit.Enabled = true;
                    else
                        tsmi_group_edit.Enabled = false;
                    return;
                }

                TerminalData selectedterminal = GetSelectedTerminal();
                if (selectedterminal != null)
                {
                    tv_transceiver.ContextMenuStrip = cms_terminal;
                    if (GetStatus() == 0)
                    {
                        tsmi_terminal_edit.Enabled = true;
                        tsmi_terminal_delete.Enabled = true;
                    }
                    else
                    {
                        tsmi_terminal_edit.Enabled = false;
                        tsmi_terminal_delete.Enabled = false;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 中央部左側の無線機リストのAfterSelect（ノードが選択された直後)の
        /// 動作タイミングを制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_transceiver_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Both fields are refreshed on every selection; the one that does not match becomes
            // null.
            positionterminal = GetSelectedTerminal();
            positiongroup = GetSelectedGroup();

            if (positionterminal != null)
            {
                ReactionSelectedTransceiver(positionterminal);
                return;
            }

            if (positiongroup != null)
            {
                ReactionSelectedGroup(positiongroup);
                return;
            }

        }

        /// <summary>
        /// 中央部中央の位置情報リストを右クリックしたときの動作
        /// 日付ならコンテキストメニューを、位置情報なら詳細を表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_position_MouseDown(object sender, MouseEventArgs e)
        {
            // Right clicks pick the node under the cursor; day nodes get the delete menu and time
            // nodes show their details at once.
            if (e.Button == MouseButtons.Right)
            {
                tv_position.ContextMenuStrip = null;
                // Setting the selection raises AfterSelect, so the right-clicked day or point is
                // also drawn on the map.
                tv_position.SelectedNode = tv_position.GetNodeAt(e.X, e.Y);

                if (tv_position.SelectedNode == null)
                    return;

                // The node key decides what was clicked, and the index is the node's position
                // among its siblings.
                String tag = tv_position.SelectedNode.Name;
                int index = tv_position.SelectedNode.Index;

                //日付リストが右クリックされていたとき
                for (int count = 0; count < positionindex.Length; count++)
                {
                    // Day keys are D- plus year and zero-padded month and day; for example, month
                    // 3 day 5 gives -03-05 after the year.
                    if (tag == "D-" + positionindex[count].GetYear().ToString() + "-" + positionindex[count].GetMonth().ToString("D2")
                        + "-" + positionindex[count].GetDay().ToString("D2"))
                    {
                        tv_position.ContextMenuStrip = cms_day;
                        return;
                    }
                }

                //位置情報リストが右クリックされていたとき
                for (int count = 0; count < positionindex.Length; count++)
                {
                    // A time node's index is its position within its day, so each day's array is
                    // probed at that index and then matched by key.
                    PositionData[] pd = positionindex[count].GetPositionDataArray();

                    //pd[index]はnull ではありえない
                    if (pd != null && pd.Length > index)
                    {
                        // Keys carry the date as well, so a node index that exists in several days
                        // matches only in the day the node belongs to.
                        if (tag == "T-" + pd[index].GetDateTime_JST().ToString("yyyy-MM-dd-HH-mm-ss"))
                        {
                            ShowMessageBox("時刻: " + pd[index].GetDateTime_JST().ToString("yyyy年MM月dd日 HH時mm分ss秒") + "\n" +
                                "緯度: 北緯" + pd[index].GetLatitude_String() + "\n" +
                                "経度: 東経" + pd[index].GetLongitude_String() + "\n" +
                                "高度: " + pd[index].GetHeight() + "m",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 中央部中央の位置情報リストのAfterSelect（ノードが選択された直後)の
        /// 動作タイミングを制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_position_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selection changes made in code raise this too, which is how ReloadMap and the
            // right-click handler reach the map.
            TreeNode node = tv_position.SelectedNode;
            if (node != null)
            {
                ReactionSelectedDay(node);
            }
        }

        /// <summary>
        /// コマンドボックス[年]の指定年に応じて月コマンドボックスを制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_position_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The month list is rebuilt from the log dates of the chosen year; nothing is selected
            // here, so callers pick the month afterwards.
            if (positiondateset != null)
            {
                cb_position_month.Items.Clear();

                // Dates come in ascending order, so months are added in calendar order and
                // duplicates are skipped.
                foreach (DateTime datetime in positiondateset)
                {
                    if (cb_position_year.Text == datetime.Year.ToString())
                    {
                        if (!cb_position_month.Items.Contains(datetime.Month.ToString()))
                            cb_position_month.Items.Add(datetime.Month.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// コマンドボックス[月]の指定月に応じてリストを制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_position_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any month change rebuilds the position tree for the selected terminal.
            LoadMonthData();
        }

        /// <summary>
        /// 選択された年月の位置情報ログを読み込んでリストを構築する(内部メソッド)
        /// </summary>
        private void LoadMonthData()
        {
            int daysinmonth;
            ushort year;
            byte month;

            PositionData[] monthpositiondata = null;

            // The tree, the day index and the drawn array are cleared first, so any early return
            // below leaves an empty list and nothing to export.
            tv_position.Nodes.Clear();
            positionindex = null;
            positiondata_map = null;

            // Without a selected terminal there is no log to read.
            if (positionterminal == null)
                return;

            // The combo text is parsed each time, so an empty combo ends the load here.
            if (!ushort.TryParse(cb_position_year.Text, out year))
                return;

            if (!byte.TryParse(cb_position_month.Text, out month))
                return;

            try
            {
                // DaysInMonth throws for a month outside 1 to 12 or a year outside 1 to 9999, and
                // such input simply loads nothing.
                daysinmonth = DateTime.DaysInMonth(year, month);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return;
            }

            // One PositionIndex per calendar day; for example, February in a leap year gives 29
            // slots.
            positionindex = new PositionIndex[daysinmonth];
            // The loop counts days from 1, so each day is stored at count - 1.
            for (uint count = 1; count <= daysinmonth; count++)
            {
                positionindex[count - 1] = new PositionIndex(positionterminal.GetManufacturer(), positionterminal.GetID(), year, month, (byte)count);
                // Each day is read into its own index; days without a log stay empty and are
                // skipped when the tree is built.
                logfile.ReadLog(positionterminal.GetManufacturer(), positionterminal.GetID(), year, month, (byte)count, positionindex[count - 1]);
            }

            // The root shows the alias with the ID in brackets, or just the ID when no alias is
            // set.
            TreeNode rootnode;
            if (positionterminal.GetAlias().Length != 0)
            {
                rootnode = new TreeNode(positionterminal.GetAlias() + "(" + positionterminal.GetID().ToString() + ")", 0, 0);
            }
            else
            {
                rootnode = new TreeNode("ID " + positionterminal.GetID().ToString(), 0, 0);
            }
            // ReloadMap finds the root by this name.
            rootnode.Name = "TERMINAL";

            // Only days with entries get a node, so the tree never shows an empty day.
            for (int index = 0; index < positionindex.Length; index++)
            {
                //データがある日付のみ
                if (positionindex[index].Count() != 0)
                {
                    // The visible label uses unpadded numbers, while the key below uses
                    // zero-padded ones; lookups always go by key.
                    TreeNode daynode = new TreeNode(positionindex[index].GetYear().ToString() + "/" + positionindex[index].GetMonth().ToString() + "/" + positionindex[index].GetDay().ToString(), 0, 0);
                    daynode.Name = "D-" + positionindex[index].GetYear().ToString() + "-" + positionindex[index].GetMonth().ToString("D2")
                        + "-" + positionindex[index].GetDay().ToString("D2");
                    daynode.ImageIndex = 1;
                    daynode.SelectedImageIndex = 1;

                    // Positions are added in the order the day index returns them, which sets the
                    // node indexes the handlers rely on.
                    monthpositiondata = positionindex[index].GetPositionDataArray();
                    for (int pdcount = 0; pdcount < monthpositiondata.Length; pdcount++)
                    {
                        TreeNode positionnode = new TreeNode();
                        positionnode.ImageIndex = 2;
                        positionnode.SelectedImageIndex = 2;
                        // Emergency takes precedence over the invalid status, and icon 3 or 4
                        // replaces the default icon 2 for those cases.
                        if (monthpositiondata[pdcount].IsEmergency())
                        {
                            positionnode.Text = monthpositiondata[pdcount].GetDateTime_JST().ToString("HH:mm:ss") + " 緊急";
                            positionnode.ForeColor = Color.Red;
                            positionnode.ImageIndex = 3;
                            positionnode.SelectedImageIndex = 3;
                        }
                        else if (monthpositiondata[pdcount].GetStatus() == 1)
                        {
                            positionnode.Text = monthpositiondata[pdcount].GetDateTime_JST().ToString("HH:mm:ss") + " 無効";
                            positionnode.ForeColor = Color.Gray;
                            positionnode.ImageIndex = 4;
                            positionnode.SelectedImageIndex = 4;
                        }
                        else
                        {
                            positionnode.Text = monthpositiondata[pdcount].GetDateTime_JST().ToString("HH:mm:ss");
                            positionnode.ForeColor = Color.Black;
                        }
                        // Time keys include the full date, so equal times on different days stay
                        // distinct.
                        positionnode.Name = "T-" + monthpositiondata[pdcount].GetDateTime_JST().ToString("yyyy-MM-dd-HH-mm-ss");

                        daynode.Nodes.Add(positionnode);
                    }
                    rootnode.Nodes.Add(daynode);
                }
            }
            // The root is expanded after it joins the tree, so the day nodes are visible at once.
            tv_position.Nodes.Add(rootnode);
            rootnode.Expand();
        }

        //中央部左側のコンテキストメニューの制御
        /// <summary>
        /// コンテキストメニュー[編集]の中身を制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_group_edit_Click(object sender, EventArgs e)
        {
            // Group editing applies to named groups only; the undefined node yields null here.
            GroupData gd = GetSelectedGroup();
            if (gd == null)
            {
                ShowMessageBox("グループを選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The edit form returns a group object that replaces the stored group of the same
            // identity through OverwriteGroup.
            GroupEditForm groupEditForm = new GroupEditForm(settings.transceiver.terminalindex, gd);
            if (groupEditForm.ShowDialog(this) == DialogResult.OK)
            {
                // Saved and rebuilt with expansion state kept.
                settings.transceiver.terminalindex.OverwriteGroup(groupEditForm.GetGroupData());
                SaveSettings_Transceiver();
                UpdateTerminalList(true);
            }
        }

        /// <summary>
        /// コンテキストメニュー[編集]の中身を制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_terminal_edit_Click(object sender, EventArgs e)
        {
            //無線機リストから端末を取得する
            TerminalData td = GetSelectedTerminal();
            // Same flow as the toolbar edit button, started from the terminal context menu.
            if (td == null)
            {
                ShowMessageBox("無線機を選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Mode 2 offers deletion as well as alias and group changes.
            TerminalEditForm editform = new TerminalEditForm(settings.transceiver.terminalindex, td, 2);
            if (editform.ShowDialog(this) == DialogResult.OK)
            {
                if (editform.GetDelete())
                {
                    settings.transceiver.terminalindex.RemoveTerminal(td.GetManufacturer(), td.GetID());
                }
                else
                {
                    //ユーザ設定内容を反映
                    if (editform.GetAlias() != td.GetAlias())
                        td.SetAlias(editform.GetAlias());

                    bool[] newgrouplist = editform.GetGroupListFlag();
                    bool[] oldgrouplist = editform.GetGroupListFlag_Original();
                    GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();

                    if (newgrouplist != null && tlg != null && oldgrouplist != null
                        && newgrouplist.Length == tlg.Length)
                    {
                        for (int i = 0; i < newgrouplist.Length; i++)
                        {
                            if ((!oldgrouplist[i]) && newgrouplist[i])                          //新たなグループに追加された場合
                                tlg[i].AddTerminal(td);
                            if (oldgrouplist[i] && (!newgrouplist[i]))                          //既存のグループから除外された場合
                                tlg[i].RemoveTerminal(td);
                        }
                    }
                }

                //保存
                SaveSettings_Transceiver();
                UpdateTerminalList(true);

            }
        }

        /// <summary>
        /// コンテキストメニュー[削除]の中身を制御する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_terminal_delete_Click(object sender, EventArgs e)
        {
            //無線機リストから端末を取得する
            TerminalData td = GetSelectedTerminal();
            // The context menu assigned on right click guarantees a terminal node was clicked, but
            // the selection is checked again here.
            if (td == null)
            {
                ShowMessageBox("無線機を選択してください。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult result;
            // The confirmation names the alias when one is set.
            if (td.GetAlias().Length != 0)
            {
                result = ShowMessageBox(td.GetAlias() + "(ID " + td.GetID().ToString() + ")を削除しますか？", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            else
            {
                result = ShowMessageBox("ID " + td.GetID().ToString() + "を削除しますか？", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            // Only an explicit Yes removes the terminal; its logs are left untouched.
            if (result == DialogResult.Yes)
            {
                settings.transceiver.terminalindex.RemoveTerminal(td.GetManufacturer(), td.GetID());
                SaveSettings_Transceiver();
                UpdateTerminalList(true);
            }
        }


        /// <summary>
        /// 無線機を選択したときの動作(内部メソッド)
        /// </summary>
        /// <param name="argpositionterminal">選択された無線機</param>
        private void ReactionSelectedTransceiver(TerminalData argpositionterminal)
        {
            // Clearing the lists drops the previous terminal's year, month and day state before
            // the new logs are read.
            cb_position_year.Items.Clear();
            cb_position_month.Items.Clear();
            tv_position.Nodes.Clear();
            positionindex = null;
            // A terminal without log dates selects no month, so the last terminal's day would
            // otherwise stay here and be exported under this one.
            positiondata_map = null;

            //地図は新規無線機を選択したときのみ初期化
            if (wb_manufacturer != argpositionterminal.GetManufacturer() || wb_terminalid != argpositionterminal.GetID())
                ClearMap();

            // The map is kept when the same terminal is selected again, so its markers stay until
            // a day is chosen.
            positiondateset = logfile.SearchLog(argpositionterminal.GetManufacturer(), argpositionterminal.GetID());
            if (positiondateset != null)
            {
                foreach (DateTime datetime in positiondateset)
                {
                    if (!cb_position_year.Items.Contains(datetime.Year.ToString()))
                        cb_position_year.Items.Add(datetime.Year.ToString());
                }
                // Selecting the newest year fills the month list through its handler, and
                // selecting the newest month then loads it. With no log dates both counts are 0,
                // so both indexes become -1, which means no selection.
                cb_position_year.SelectedIndex = cb_position_year.Items.Count - 1;
                cb_position_month.SelectedIndex = cb_position_month.Items.Count - 1;
            }

        }

        /// <summary>
        /// グループを選択したときの動作(内部メソッド)
        /// </summary>
        /// <param name="arggroup">選択されたグループ</param>
        private void ReactionSelectedGroup(GroupData arggroup)
        {
            // A group has no month view, so both lists and the position tree are emptied.
            cb_position_year.Items.Clear();
            cb_position_month.Items.Clear();
            tv_position.Nodes.Clear();
            positionindex = null;

            // The map is cleared first, so a group without data for today leaves an empty map.
            ClearMap();

            ShowMap_Group(arggroup, true);
        }

        /// <summary>
        /// 日付リスト(月のリスト)上のデータを選択したときの動作
        /// </summary>
        /// <param name="argtreenode">選択されたノード</param>
        private void ReactionSelectedDay(TreeNode argtreenode)
        {
            // The node key tells day nodes from time nodes; the root node matches neither loop and
            // does nothing.
            string argtag = argtreenode.Name;

            //日付リストが選択されていたとき
            for (int count = 0; count < positionindex.Length; count++)
            {
                // A day node draws the whole day without focusing any point.
                if (argtag == "D-" + positionindex[count].GetYear().ToString() + "-" + positionindex[count].GetMonth().ToString("D2")
                    + "-" + positionindex[count].GetDay().ToString("D2"))
                {
                    //前回と同じ日が選択
                    if (positiondata_map != null
                        && !activemapchange
                        && wb_manufacturer == positionindex[count].GetManufacturer()
                        && wb_terminalid == positionindex[count].GetID()
                        && wb_year == positionindex[count].GetYear()
                        && wb_month == positionindex[count].GetMonth()
                        && wb_day == positionindex[count].GetDay())
                    {
                        // The same day is already drawn, so only the highlights are removed and
                        // the view is not moved.
                        FocusRemoveAllMap();
                        return;
                    }

                    //地図更新
                    positiondata_map = positionindex[count].GetPositionDataArray();
                    ShowMap(null);
                    return;
                }
            }

            //位置情報リストが選択されていたとき
            int index = argtreenode.Index;
            // A time node's index is its position within its day, used to probe each day's array.
            for (int count = 0; count < positionindex.Length; count++)
            {
                PositionData[] pd = positionindex[count].GetPositionDataArray();

                //pd[index]はnull ではありえない
                if (pd != null && pd.Length > index)
                {
                    // The key includes the date, so only the day that owns the node matches.
                    if (argtag == "T-" + pd[index].GetDateTime_JST().ToString("yyyy-MM-dd-HH-mm-ss"))
                    {
                        //前回と同じ日が選択
                        if (positiondata_map != null
                            && !activemapchange
                            && wb_manufacturer == positionindex[count].GetManufacturer()
                            && wb_terminalid == positionindex[count].GetID()
                            && wb_year == positionindex[count].GetYear()
                            && wb_month == positionindex[count].GetMonth()
                            && wb_day == positionindex[count].GetDay())
                        {
                            // The same day is already drawn, so the map pans to the point and
                            // moves the highlight to it without rebuilding the markers.
                            MoveMap(pd[index]);
                            FocusRemoveAllMap();
                            FocusSetMap(pd[index]);
                            return;
                        }

                        //地図更新
                        positiondata_map = pd;
                        ShowMap(pd[index]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// リストから日付を選択して[削除]をクリックしたときの動作
        /// ログを削除する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmi_day_delete_Click(object sender, EventArgs e)
        {
            // The day delete menu is assigned only for a right click on a day node, so a node is
            // selected here.
            String name = tv_position.SelectedNode.Name;

            //日付リストが右クリックされていたとき
            for (int count = 0; count < positionindex.Length; count++)
            {
                if (name == "D-" + positionindex[count].GetYear().ToString() + "-" + positionindex[count].GetMonth().ToString("D2")
                    + "-" + positionindex[count].GetDay().ToString("D2"))
                {
                    // Nothing is deleted unless the user confirms.
                    if (ShowMessageBox("ログファイルを削除しますか？", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // Deletes the whole day's log for that terminal.
                        logfile.DeleteLog(
                            positionindex[count].GetManufacturer(),
                            positionindex[count].GetID(),
                            positionindex[count].GetYear(),
                            positionindex[count].GetMonth(),
                            positionindex[count].GetDay());
                        // The map is cleared and the month reloaded, so the deleted day disappears
                        // from the tree.
                        ClearMap();
                        LoadMonthData();
                    }
                    return;
                }
            }
        }

        //左下部地図表示の制御


        /// <summary>
        /// 左下の地図選択で設定する地図を選択する(内部メソッド)
        /// </summary>
        /// <param name="argmap">選択する地図</param>
        private void SelectMap(int argmap)
        {
            // Index 0 loads the Yahoo page and 1 loads the OSM page; any other index changes
            // nothing.
            if (argmap == 0)
            {
                activemap = 0;
                activemapchange = true;
                // The selection is cleared so that choosing the node again after the reload
                // redraws on the new map.
                if (GetSelectedGroup() != null)
                    tv_transceiver.SelectedNode = null;
                else
                    tv_position.SelectedNode = null;

                // The Yahoo layout leaves 27 pixels at the bottom for the lower line and the
                // credit label; for example, a 372-pixel panel gives a browser 318 pixels high
                // from 27 to 345, where the lower line sits.
                wb.Height = sc_position.Panel2.Height - 54;
                lbl_wb_line_2.Visible = true;
                lbl_credit_yahoo.Visible = true;
                // Loading new page text drops all markers, and activemapchange makes the next draw
                // zoom.
                wb.DocumentText = myj.GetHTML(wb.Width, wb.Height);
            }
            else if (argmap == 1)
            {
                activemap = 1;
                activemapchange = true;
                if (GetSelectedGroup() != null)
                    tv_transceiver.SelectedNode = null;
                else
                    tv_position.SelectedNode = null;

                // The OSM layout hides the line and credit, so the browser extends to the bottom
                // of the panel.
                wb.Height = sc_position.Panel2.Height - 27;
                lbl_wb_line_2.Visible = false;
                lbl_credit_yahoo.Visible = false;
                wb.DocumentText = mosm.GetHTML(wb.Width, wb.Height, settings.map.OSMServer);
            }
        }

        /// <summary>
        /// 地図を表示する(内部メソッド)
        /// </summary>
        /// <param name="argfocus">地図上に表示する情報</param>
        private void ShowMap(PositionData argfocus = null)
        {
            // Any other activemap value draws nothing.
            if (activemap == 0)
                ShowMap_Yahoo(argfocus);

            else if (activemap == 1)
                ShowMap_OSM(argfocus);

        }





        /// <summary>
        /// Rebuilds every marker for the drawn array and then zooms when the terminal, day or map
        /// changed, or only pans when the same day is drawn again.
        /// </summary>
        private void ShowMap_Yahoo(PositionData argfocus = null)
        {
            if (positiondata_map == null)
                return;

            if (positiondata_map.Length == 0)
                return;

            // GetCenter gives the centre and the bounding box used to choose the zoom level.
            double centerlatitude, centerlongitude, maxlatitude, maxlongitude, minlatitude, minlongitude;

            //表示領域の考察
            Utility.GetCenter(positiondata_map, out centerlatitude, out centerlongitude, out maxlatitude, out maxlongitude, out minlatitude, out minlongitude);

            // The helper's list and the page's markers are cleared together, so marker indexes in
            // both stay aligned.
            myj.Clear();
            wb.Document.InvokeScript(@"clear");
            for (int count = 0; count < positiondata_map.Length; count++)
            {
                myj.AddPosition(positiondata_map[count]);
                // Coordinates use the invariant culture so the page always receives a dot as
                // decimal separator; the third value is the popup text, which is HTML with line
                // breaks.
                wb.Document.InvokeScript(@"add", new string[]
                    {positiondata_map[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                     positiondata_map[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                     "時刻: " + positiondata_map[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + positiondata_map[count].GetHeight() + "m",
                     myj.GetIconString(count)});
            }

            //選択日が前回と異なるとき(Zoom)
            if (activemapchange
                || (wb_manufacturer != positiondata_map[0].GetManufacturer())
                || (wb_terminalid != positiondata_map[0].GetID())
                || (wb_year != positiondata_map[0].GetDateTime_JST().Year)
                || (wb_month != positiondata_map[0].GetDateTime_JST().Month)
                || (wb_day != positiondata_map[0].GetDateTime_JST().Day))
            {
                // Without a focus point the map zooms to fit all points around their centre; with
                // one, that marker is highlighted and the map zooms with the extra flag around the
                // point.
                if (argfocus == null)
                    wb.Document.InvokeScript(@"setzoom", new string[] {
                                Utility.GetZoomLevel_Yahoo(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height).ToString(),
                                centerlatitude.ToString(CultureInfo.InvariantCulture),
                                centerlongitude.ToString(CultureInfo.InvariantCulture)
                    });
                else
                {
                    // A point not in the helper's list gets index -1 and no highlight, but the map
                    // still centres on it.
                    int index = myj.GetPositionIndex(argfocus);
                    if (index >= 0)
                        wb.Document.InvokeScript(myj.GetFocusString(index, true), new string[] { index.ToString() });
                    wb.Document.InvokeScript(@"setzoom", new string[]{
                                    Utility.GetZoomLevel_Yahoo(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height, true).ToString(),
                             argfocus.GetLatitude().ToString(CultureInfo.InvariantCulture),
                             argfocus.GetLongitude().ToString(CultureInfo.InvariantCulture) });
                }
            }

            //選択日が前回と同じとき(Move)
            else
            {
                // The same day is shown again, so the zoom level is kept and the view only pans to
                // the centre or to the focus point.
                if (argfocus == null)
                    wb.Document.InvokeScript(@"move", new string[]{
                             centerlatitude.ToString(CultureInfo.InvariantCulture),
                             centerlongitude.ToString(CultureInfo.InvariantCulture) });
                else
                {
                    int index = myj.GetPositionIndex(argfocus);
                    if (index >= 0)
                        wb.Document.InvokeScript(myj.GetFocusString(index, true), new string[] { index.ToString() });
                    wb.Document.InvokeScript(@"move", new string[]{
                             argfocus.GetLatitude().ToString(CultureInfo.InvariantCulture),
                             argfocus.GetLongitude().ToString(CultureInfo.InvariantCulture) });
                }

            }


            // The first point's terminal and JST date are recorded as the displayed day; all
            // points of one day share them.
            wb_manufacturer = positiondata_map[0].GetManufacturer();
            wb_terminalid = positiondata_map[0].GetID();
            wb_year = (ushort)positiondata_map[0].GetDateTime_JST().Year;
            wb_month = (byte)positiondata_map[0].GetDateTime_JST().Month;
            wb_day = (byte)positiondata_map[0].GetDateTime_JST().Day;
            activemapchange = false;
        }

        /// <summary>
        /// Works like ShowMap_Yahoo, but the OSM page takes the zoom level and the centre in two
        /// separate calls.
        /// </summary>
        private void ShowMap_OSM(PositionData argfocus = null)
        {
            if (positiondata_map == null)
                return;

            if (positiondata_map.Length == 0)
                return;

            double centerlatitude, centerlongitude, maxlatitude, maxlongitude, minlatitude, minlongitude;
            Utility.GetCenter(positiondata_map, out centerlatitude, out centerlongitude, out maxlatitude, out maxlongitude, out minlatitude, out minlongitude);

            // Helper list and page markers are cleared together so their indexes match.
            mosm.Clear();
            wb.Document.InvokeScript(@"clear");
            for (int count = 0; count < positiondata_map.Length; count++)
            {
                mosm.AddPosition(positiondata_map[count]);
                wb.Document.InvokeScript(@"add", new string[]
                {positiondata_map[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                 positiondata_map[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                 "時刻: " + positiondata_map[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + positiondata_map[count].GetHeight() + "m",
                 mosm.GetIconString(count)});
            }

            //選択日が前回と異なるとき(Zoom)
            if (activemapchange
                || (wb_manufacturer != positiondata_map[0].GetManufacturer())
                || (wb_terminalid != positiondata_map[0].GetID())
                || (wb_year != positiondata_map[0].GetDateTime_JST().Year)
                || (wb_month != positiondata_map[0].GetDateTime_JST().Month)
                || (wb_day != positiondata_map[0].GetDateTime_JST().Day))
            {
                // Without a focus point the map fits all points and moves to their centre.
                if (argfocus == null)
                {
                    wb.Document.InvokeScript(@"setzoom", new string[]{
                        Utility.GetZoomLevel_OSM(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height).ToString()});
                    wb.Document.InvokeScript(@"move", new string[]{
                    centerlatitude.ToString(CultureInfo.InvariantCulture),
                    centerlongitude.ToString(CultureInfo.InvariantCulture)});
                }
                else
                {
                    // With a focus point on a new day the marker is highlighted and the zoom uses
                    // the extra flag, but the view is centred on the day's centre rather than on
                    // the point.
                    int index = mosm.GetPositionIndex(argfocus);
                    if (index >= 0)
                        wb.Document.InvokeScript(mosm.GetFocusString(index, true), new string[] { index.ToString() });
                    wb.Document.InvokeScript(@"setzoom", new string[]{
                        Utility.GetZoomLevel_OSM(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height, true).ToString()});
                    wb.Document.InvokeScript(@"move", new string[]{
                    centerlatitude.ToString(CultureInfo.InvariantCulture),
                    centerlongitude.ToString(CultureInfo.InvariantCulture)});
                }

            }

            //選択日が前回と同じとき(Move)
            else
            {
                // On the same day only a pan is done, to the centre or to the focus point.
                if (argfocus == null)
                    wb.Document.InvokeScript(@"move", new string[]{
                     centerlatitude.ToString(CultureInfo.InvariantCulture),
                     centerlongitude.ToString(CultureInfo.InvariantCulture) });
                else
                {
                    int index = mosm.GetPositionIndex(argfocus);
                    if (index >= 0)
                        wb.Document.InvokeScript(mosm.GetFocusString(index, true), new string[] { index.ToString() });
                    wb.Document.InvokeScript(@"move", new string[]{
                             argfocus.GetLatitude().ToString(CultureInfo.InvariantCulture),
                             argfocus.GetLongitude().ToString(CultureInfo.InvariantCulture) });
                }

            }

            // Records the displayed terminal and day for the next comparison.
            wb_manufacturer = positiondata_map[0].GetManufacturer();
            wb_terminalid = positiondata_map[0].GetID();
            wb_year = (ushort)positiondata_map[0].GetDateTime_JST().Year;
            wb_month = (byte)positiondata_map[0].GetDateTime_JST().Month;
            wb_day = (byte)positiondata_map[0].GetDateTime_JST().Day;
            activemapchange = false;
        }



        /// <summary>
        /// グループを地図上に表示する(内部メソッド)
        /// </summary>
        /// <param name="arggroup">表示するグループ</param>
        /// <param name="argmove">地図の移動を許可するかどうか</param>
        private void ShowMap_Group(GroupData arggroup, bool argmove = true)
        {

            // Shows the latest position logged today for each member of the group.
            PositionData[] pd, pditem;
            PositionIndex positionindex_group;
            TerminalData[] tdarray;
            DateTime now = DateTime.Now;

            //先頭に最新位置情報を表示
            bool posflag = false;       //マーク対象の位置情報があるかどうか

            // A null or empty group leaves the map as it is.
            if (arggroup == null)
                return;

            if (arggroup.Count() == 0)
                return;

            tdarray = arggroup.GetTerminalArray();
            // One slot per member; members without a log today keep a null slot, and posflag
            // records whether any slot was filled.
            pd = new PositionData[tdarray.Length];
            for (int count = 0; count < tdarray.Length; count++)
            {
                //各端末の最新位置情報の要素を取得
                positionindex_group = new PositionIndex(tdarray[count].GetManufacturer(), tdarray[count].GetID(), (ushort)now.Year, (byte)now.Month, (byte)now.Day);
                // Only today's log is read, by local date, so a member's last position from an
                // earlier day is not shown.
                logfile.ReadLog(tdarray[count].GetManufacturer(), tdarray[count].GetID(), (ushort)now.Year, (byte)now.Month, (byte)now.Day, positionindex_group);
                pditem = positionindex_group.GetPositionDataArray();
                if (pditem != null)
                {
                    // The last entry of the day is taken as the newest position.
                    pd[count] = pditem[pditem.Length - 1];
                    posflag = true;
                }
                else
                    pd[count] = null;
            }

            //表示対象となる位置情報がない場合は地図を使用しない
            if (!posflag)
                return;

            // Both drawing methods skip the null slots; for example, members [none, p, none] give
            // a single marker.
            if (activemap == 0)
                ShowMap_Group_Yahoo(arggroup, tdarray, pd, argmove);

            else if (activemap == 1)
                ShowMap_Group_OSM(arggroup, tdarray, pd, argmove);

        }






        /// <summary>
        /// YahooJapanマップにグループを表示する
        /// </summary>
        /// <param name="arggroup">表示するグループ</param>
        private void ShowMap_Group_Yahoo(GroupData arggroup, TerminalData[] argtd, PositionData[] argpd, bool argmove)
        {
            // The member and position arrays line up index by index, as built by ShowMap_Group.
            if (argtd == null)
                return;
            if (argpd == null)
                return;

            //最新位置の検索をするインデックス作成
            DateTime now = DateTime.Now;

            double centerlatitude, centerlongitude, maxlatitude, maxlongitude, minlatitude, minlongitude;

            //表示領域の考察
            Utility.GetCenter(argpd, out centerlatitude, out centerlongitude, out maxlatitude, out maxlongitude, out minlatitude, out minlongitude);

            //地図を表示する
            myj.Clear();
            // Helper list and page markers are cleared together before the group is redrawn.
            wb.Document.InvokeScript(@"clear");
            // Counts only drawn markers, so icons are numbered without gaps; with slots [null, p,
            // q], p gets group icon 0 and q gets icon 1.
            int posindex = 0;
            for (int count = 0; count < argtd.Length; count++)
            {
                if (argpd[count] != null)
                {
                    myj.AddPosition(argpd[count]);
                    if (argtd[count].GetAlias().Length != 0)
                    {
                        wb.Document.InvokeScript(@"add", new string[]
                        {argpd[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                         argpd[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                         "端末: " + argtd[count].GetAlias() + "(ID " + argtd[count].GetID().ToString() + ")<BR>時刻: " + argpd[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + argpd[count].GetHeight() + "m",
                         myj.GetGroupIconString(posindex)});
                    }
                    else
                    {
                        wb.Document.InvokeScript(@"add", new string[]
                        {argpd[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                         argpd[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                         "端末: ID " + argtd[count].GetID().ToString() + "<BR>時刻: " + argpd[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + argpd[count].GetHeight() + "m",
                         myj.GetGroupIconString(posindex)});
                    }

                    posindex++;
                }

            }

            // When moving is not allowed, the markers are redrawn but the user's current view is
            // kept.
            if (argmove)
                wb.Document.InvokeScript(@"setzoom", new string[]
                    {Utility.GetZoomLevel_Yahoo(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height).ToString(),
                             centerlatitude.ToString(CultureInfo.InvariantCulture),
                             centerlongitude.ToString(CultureInfo.InvariantCulture)});

            // The displayed record now holds the group ID and today's date, so later same-day
            // checks compare against the group view rather than a terminal's day.
            wb_manufacturer = 0xff;
            wb_terminalid = arggroup.GetGroupID();
            wb_year = (ushort)now.Year;
            wb_month = (byte)now.Month;
            wb_day = (byte)now.Day;
            activemapchange = false;
        }


        /// <summary>
        /// OSMマップにグループを表示する
        /// </summary>
        /// <param name="arggroup">表示するグループ</param>
        private void ShowMap_Group_OSM(GroupData arggroup, TerminalData[] argtd, PositionData[] argpd, bool argmove)
        {
            // Same steps as the Yahoo version, but zoom and pan are separate calls on the OSM
            // page.
            if (argtd == null)
                return;
            if (argpd == null)
                return;

            //最新位置の検索をするインデックス作成
            DateTime now = DateTime.Now;

            double centerlatitude, centerlongitude, maxlatitude, maxlongitude, minlatitude, minlongitude;

            //表示領域の考察
            Utility.GetCenter(argpd, out centerlatitude, out centerlongitude, out maxlatitude, out maxlongitude, out minlatitude, out minlongitude);

            //地図を表示する
            mosm.Clear();
            // Clears the markers before redrawing the group.
            wb.Document.InvokeScript(@"clear");
            int posindex = 0;
            for (int count = 0; count < argtd.Length; count++)
            {
                if (argpd[count] != null)
                {
                    mosm.AddPosition(argpd[count]);
                    if (argtd[count].GetAlias().Length != 0)
                    {
                        wb.Document.InvokeScript(@"add", new string[]
                        {argpd[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                         argpd[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                         "端末: " + argtd[count].GetAlias() + "(ID " + argtd[count].GetID().ToString() + ")<BR>時刻: " + argpd[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + argpd[count].GetHeight() + "m",
                         mosm.GetGroupIconString(posindex)});
                    }
                    else
                    {
                        wb.Document.InvokeScript(@"add", new string[]
                        {argpd[count].GetLatitude().ToString(CultureInfo.InvariantCulture),
                         argpd[count].GetLongitude().ToString(CultureInfo.InvariantCulture),
                         "端末: ID " + argtd[count].GetID().ToString() + "<BR>時刻: " + argpd[count].GetDateTime_JST().ToString("HH:mm:ss") + "<BR>高度: " + argpd[count].GetHeight() + "m",
                         mosm.GetGroupIconString(posindex)});
                    }

                    posindex++;
                }

            }

            // Zoom and centre are applied only when moving is allowed.
            if (argmove)
            {
                wb.Document.InvokeScript(@"setzoom", new string[]{
                        Utility.GetZoomLevel_OSM(maxlatitude, maxlongitude, minlatitude, minlongitude, wb.Width, wb.Height).ToString()});
                wb.Document.InvokeScript(@"move", new string[]{
                    centerlatitude.ToString(CultureInfo.InvariantCulture),
                    centerlongitude.ToString(CultureInfo.InvariantCulture)});
            }


            // Records the group view as the displayed state, as in the Yahoo version.
            wb_manufacturer = 0xff;
            wb_terminalid = arggroup.GetGroupID();
            wb_year = (ushort)now.Year;
            wb_month = (byte)now.Month;
            wb_day = (byte)now.Day;
            activemapchange = false;
        }

        /// <summary>
        /// 地図上の表示をクリアする(内部メソッド)
        /// </summary>
        private void ClearMap()
        {
            // Dispatches to the active map's clear method; any other value does nothing.
            if (activemap == 0)
                ClearMap_Yahoo();

            else if (activemap == 1)
                ClearMap_OSM();

        }

        /// <summary>
        /// YahooJapanマップを初期化する
        /// </summary>
        private void ClearMap_Yahoo()
        {
            // Clears both the helper list and the page markers.
            myj.Clear();
            wb.Document.InvokeScript(@"clear");
            // These values cannot match a real month or day, so the next ShowMap_* sees a
            // different day and zooms.
            wb_manufacturer = 0xff;
            wb_terminalid = 0x7fffffff;
            wb_year = 0xffff;
            wb_month = 0xff;
            wb_day = 0xff;
            activemapchange = false;
        }


        /// <summary>
        /// OSMマップを初期化する
        /// </summary>
        private void ClearMap_OSM()
        {
            // Same reset as ClearMap_Yahoo, for the OSM helper.
            mosm.Clear();
            wb.Document.InvokeScript(@"clear");
            wb_manufacturer = 0xff;
            wb_terminalid = 0x7fffffff;
            wb_year = 0xffff;
            wb_month = 0xff;
            wb_day = 0xff;
            activemapchange = false;
        }

        /// <summary>
        /// 指定された位置情報まで地図を移動する(内部メソッド)
        /// </summary>
        /// <param name="argpositiondata">指定された位置情報</param>
        private void MoveMap(PositionData argpositiondata)
        {
            // Both pages accept the same move call; nothing happens while no document is loaded.
            switch (activemap)
            {
                case 0:
                    if (wb.Document == null)
                        return;

                    wb.Document.InvokeScript(@"move", new string[]{
                             argpositiondata.GetLatitude().ToString(CultureInfo.InvariantCulture),
                             argpositiondata.GetLongitude().ToString(CultureInfo.InvariantCulture) });
                    break;

                case 1:
                    if (wb.Document == null)
                        return;

                    wb.Document.InvokeScript(@"move", new string[]{
                             argpositiondata.GetLatitude().ToString(CultureInfo.InvariantCulture),
                             argpositiondata.GetLongitude().ToString(CultureInfo.InvariantCulture) });
                    break;

            }
        }

        /// <summary>
        /// 指定された位置情報にフォーカスを付ける(内部メソッド)
        /// </summary>
        /// <param name="argpositiondata">指定された位置情報</param>
        private void FocusSetMap(PositionData argpositiondata)
        {
            // Highlights one marker using the script name supplied by the active map helper and
            // the marker's index.
            switch (activemap)
            {
                case 0:
                    {
                        int index = myj.GetPositionIndex(argpositiondata);
                        if (index < 0) return; //指定した位置情報が地図上にない場合何もしない

                        if (wb.Document == null)
                            return;

                        // The helper's index matches the page's marker index because both lists
                        // are cleared and filled together.
                        wb.Document.InvokeScript(myj.GetFocusString(index, true), new string[] { index.ToString() });
                    }
                    break;

                case 1:
                    {
                        int index = mosm.GetPositionIndex(argpositiondata);
                        if (index < 0) return; //指定した位置情報が地図上にない場合何もしない

                        if (wb.Document == null)
                            return;

                        wb.Document.InvokeScript(mosm.GetFocusString(index, true), new string[] { index.ToString() });
                    }
                    break;
            }

        }

        /// <summary>
        /// 指定した位置情報からフォーカスを解除する(内部メソッド)
        /// </summary>
        /// <param name="argpositiondata">指定された位置情報</param>
        private void FocusRemoveMap(PositionData argpositiondata)
        {
            // Removes the highlight from one marker; points not on the map are ignored.
            switch (activemap)
            {
                case 0:
                    {
                        int index = myj.GetPositionIndex(argpositiondata);
                        if (index < 0) return; //指定した位置情報が地図上にない場合何もしない

                        if (wb.Document == null)
                            return;

                        wb.Document.InvokeScript(myj.GetFocusString(index, false), new string[] { index.ToString() });
                    }
                    break;

                case 1:
                    {
                        int index = mosm.GetPositionIndex(argpositiondata);
                        if (index < 0) return; //指定した位置情報が地図上にない場合何もしない

                        if (wb.Document == null)
                            return;

                        wb.Document.InvokeScript(mosm.GetFocusString(index, false), new string[] { index.ToString() });
                    }
                    break;
            }
        }

        /// <summary>
        /// すべてのフォーカスを解除する(内部メソッド)
        /// </summary>
        private void FocusRemoveAllMap()
        {
            // Calls the un-highlight script for every marker the helper currently holds, by index
            // from 0.
            int index = -1;
            switch (activemap)
            {
                case 0:
                    // With no markers on the map there is nothing to un-highlight.
                    index = myj.GetPositionCount();
                    if (index <= 0) return; //地図上に位置情報がない場合何もしない
                    for (int count = 0; count < index; count++)
                    {
                        wb.Document.InvokeScript(myj.GetFocusString(count, false), new string[] { count.ToString() });
                    }
                    break;

                case 1:
                    index = mosm.GetPositionCount();
                    if (index <= 0) return; //地図上に位置情報がない場合何もしない
                    for (int count = 0; count < index; count++)
                    {
                        wb.Document.InvokeScript(mosm.GetFocusString(count, false), new string[] { count.ToString() });
                    }
                    break;
            }
        }


        /// <summary>
        /// COMポート一覧を更新する(内部メソッド)
        /// </summary>
        private void UpdateComportList()
        {
            // The list is rebuilt from the ports the system reports now.
            string[] portnames = SerialPort.GetPortNames();
            cb_comport.Items.Clear();
            // With no ports the combo box is disabled and left empty.
            if (portnames.Length > 0)
            {
                cb_comport.Enabled = true;
                foreach (string portname in portnames)
                    cb_comport.Items.Add(portname);
                // The saved default port is preferred, and the first port is the fallback.
                int c = cb_comport.FindStringExact(settings.comport.DefaultComPortName);
                if (c == -1)
                    cb_comport.SelectedIndex = 0;
                else
                    cb_comport.SelectedIndex = c;
            }
            else
                cb_comport.Enabled = false;

            return;
        }

        /// <summary>
        /// 無線機一覧を再構築する(内部メソッド)
        /// </summary>
        /// <param name="argtakeoverexpanded">展開状態の引き継ぎをするかどうか</param>

        private void UpdateTerminalList(bool argtakeoverexpanded)
        {
            // The tree is rebuilt from scratch, and group expansion comes from GroupExpanded
            // instead of from the old nodes.
            tv_transceiver.Nodes.Clear();

            // A null array means no groups exist; undefined terminals are then handled alone.
            GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();
            TerminalData[] td;
            TreeNode tngroup;

            if (tlg != null)
            {
                // Expansion state is reset when not kept or when the group count changed, since a
                // slot index would then point at another group; for example, three groups need
                // four slots, the fourth being the undefined node.
                if (GroupExpanded == null || (!argtakeoverexpanded) || GroupExpanded.Length != tlg.Length + 1)
                {
                    GroupExpanded = new bool[tlg.Length + 1];
                    for (int count = 0; count < GroupExpanded.Length; count++)
                        GroupExpanded[count] = false;
                }

                // Group nodes are named G plus the group ID; terminal nodes are named T plus the
                // terminal key.
                for (int gcount = 0; gcount < tlg.Length; gcount++)
                {
                    if (tlg[gcount].GetAlias().Length != 0)
                        tngroup = new TreeNode(tlg[gcount].GetAlias(), 0, 0);
                    else
                        tngroup = new TreeNode("グループ" + tlg[gcount].GetGroupID().ToString(), 0, 0);
                    tngroup.Name = "G" + tlg[gcount].GetGroupID().ToString();
                    td = tlg[gcount].GetTerminalArray();
                    // Groups with no terminal array are not added to the tree.
                    if (td != null)
                    {
                        for (int tcount = 0; tcount < td.Length; tcount++)
                        {
                            if (td[tcount].GetAlias().Length != 0)
                                tngroup.Nodes.Add("T" + td[tcount].GetTerminalKey().ToString(), td[tcount].GetAlias() + "(" + td[tcount].GetID().ToString() + ")", 1, 1);
                            else
                                tngroup.Nodes.Add("T" + td[tcount].GetTerminalKey().ToString(), "ID " + td[tcount].GetID().ToString(), 1, 1);
                        }
                        tv_transceiver.Nodes.Add(tngroup);
                    }
                    // Expansion is restored after the node is in the tree, by the group's array
                    // position.
                    if (GroupExpanded[gcount])
                        tngroup.Expand();
                }
            }

            // Terminals outside every group are listed under one extra node.
            td = settings.transceiver.terminalindex.GetUndefinedTerminalList();
            if (td != null)
            {
                // With no groups the array has a single slot, used only by this node.
                if (tlg == null && (GroupExpanded == null || !argtakeoverexpanded || GroupExpanded.Length != 1))
                {
                    GroupExpanded = new bool[1];
                    GroupExpanded[0] = false;
                }

                tngroup = new TreeNode("未定義", 0, 0);
                // The undefined node uses the uint literal's decimal digits as its ID part, which
                // GetSelectedGroup and the expand handler test for.
                tngroup.Name = "G" + 0xffffffff.ToString();
                for (int count = 0; count < td.Length; count++)
                {
                    if (td[count].GetAlias().Length != 0)
                        tngroup.Nodes.Add("T" + td[count].GetTerminalKey().ToString(), td[count].GetAlias() + "(" + td[count].GetID().ToString() + ")", 1, 1);
                    else
                        tngroup.Nodes.Add("T" + td[count].GetTerminalKey().ToString(), "ID " + td[count].GetID().ToString(), 1, 1);
                }
                tv_transceiver.Nodes.Add(tngroup);
                // The undefined node's slot is 0 when there are no groups, otherwise the last
                // slot.
                if (tlg == null)
                {
                    if (GroupExpanded[0])
                        tngroup.Expand();
                }
                else
                {
                    if (GroupExpanded[GroupExpanded.Length - 1])
                        tngroup.Expand();
                }
            }
        }

        //ウィンドウサイズ変更時の動作
        /// <summary>
        /// フォームの位置を移動したとき、それを設定に反映する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Move(object sender, EventArgs e)
        {
            // Position is stored on every move while saving is enabled.
            if (settings.window.SaveWindowSettings)
            {
                settings.window.pos_x = this.Location.X;
                settings.window.pos_y = this.Location.Y;
                SaveSettings_Window();
            }
        }

        /// <summary>
        /// フォームのサイズを変更したとき、コントロールの大きさを合わせて変形させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Size is saved first; the split container is then sized to the window minus frame and
            // menu. For example, at the minimum size 814 by 507 the container is 798 by 442, the
            // size set in the layout.
            if (settings.window.SaveWindowSettings)
            {
                settings.window.size_width = this.Width;
                settings.window.size_height = this.Height;
                SaveSettings_Window();
            }
            sc_main.Width = this.Width - 16;
            sc_main.Height = this.Height - 65;
        }



        /// <summary>
        /// 選択されたグループを取得する(内部メソッド)
        /// </summary>
        /// <returns>選択されたグループ</returns>
        private GroupData GetSelectedGroup()
        {
            //現在選択されているTreeNodeを取得
            TreeNode nodeselected = tv_transceiver.SelectedNode;
            // Returns null for no selection, for terminal nodes and for the undefined node.
            if (nodeselected == null) return null;
            string nodetag = nodeselected.Name;

            //メインウィンドウ状態を取得
            GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();
            if (tlg == null) return null;

            // The undefined node is not a real group, so it never yields a GroupData.
            if (nodetag == "G" + 0xffffffff.ToString()) return null;
            for (int count = 0; count < tlg.Length; count++)
            {
                // Groups are matched by comparing node names with G plus each group ID.
                if (nodetag == "G" + tlg[count].GetGroupID().ToString()) return tlg[count];
            }
            return null;
        }

        /// <summary>
        /// 選択された端末を取得する(内部メソッド)
        /// </summary>
        /// <returns>選択された端末</returns>
        private TerminalData GetSelectedTerminal()
        {
            //現在選択されているTreeNodeを取得
            TreeNode nodeselected = tv_transceiver.SelectedNode;
            // Terminals are found by comparing the node name with T plus each registered
            // terminal's key, across the whole index and not only the current groups.
            if (nodeselected == null) return null;
            string nodetag = nodeselected.Name;

            //メインウィンドウ状態を取得
            TerminalData[] td = settings.transceiver.terminalindex.GetTerminalArray();

            for (int count = 0; count < td.Length; count++)
            {
                if (nodetag == "T" + td[count].GetTerminalKey().ToString()) return td[count];
            }
            return null;
        }

        /// <summary>
        /// 無線機リストを赤に変更する
        /// </summary>
        /// <param name="argmanufacturer">無線機の製造番号</param>
        /// <param name="argid">無線機の任意識別番号</param>
        public void SetTerminalNodeRed(byte argmanufacturer, uint argid)
        {
            // Nodes are looked up by key; an unregistered terminal has no node and nothing
            // changes.
            TreeNode tn = GetTerminalNode(argmanufacturer, argid);

            if (tn != null)
                SetTreeNodeColor(tn, Color.Red);

        }

        /// <summary>
        /// 無線機リスト上の指定された無線機のノードを取得する
        /// </summary>
        /// <param name="argmanufacturer">無線機の製造番号</param>
        /// <param name="argid">無線機の任意識別番号</param>
        /// <returns></returns>
        private TreeNode GetTerminalNode(byte argmanufacturer, uint argid)
        {
            // Builds the same T key that UpdateTerminalList gives terminal nodes.
            return SearchTreeNode(tv_transceiver.Nodes, "T" + Utility.GetTerminalKey(argmanufacturer, argid).ToString());
        }

        /// <summary>
        /// 無線機リストを検索する
        /// </summary>
        /// <param name="argtnc">検索対象のコレクション</param>
        /// <param name="argkey">操作したいノードのキー</param>
        /// <returns>検索結果</returns>
        private TreeNode SearchTreeNode(TreeNodeCollection argtnc, string argkey)
        {
            // Depth-first search that returns the first node with the key, checking a node before
            // its children.
            foreach (TreeNode node in argtnc)
            {
                if (node.Name == argkey)
                    return node;

                // A match in a child collection ends the search; otherwise the next sibling is
                // tried.
                if (node.Nodes != null)
                {
                    TreeNode tn = SearchTreeNode(node.Nodes, argkey);
                    if (tn != null)
                        return tn;
                    else
                        continue;
                }
            }
            return null;
        }

        /// <summary>
        /// 無線機リストすべてを黒に変更する
        /// </summary>
        public void SetAllTerminalNodeBlack()
        {
            // Used when returning to disconnected status, turning every node black again.
            SetTreeNodeBlack(tv_transceiver.Nodes);
        }

        /// <summary>
        /// 無線機リストをリセットする
        /// </summary>
        /// <param name="argtnc">リセットするコレクション</param>
        private void SetTreeNodeBlack(TreeNodeCollection argtnc)
        {
            // Visits every node at every level, colouring each through the thread-aware helper.
            foreach (TreeNode node in argtnc)
            {
                SetTreeNodeColor(node, Color.Black);

                if (node.Nodes != null)
                {
                    SetTreeNodeBlack(node.Nodes);
                    continue;
                }
            }
        }

        /// <summary>
        /// 選択する地図を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedMapChanged(object sender, EventArgs e)
        {
            // Index 0 or 1 selects the Yahoo or OSM page.
            SelectMap(this.cb_map.SelectedIndex);
        }

        /// <summary>
        /// 無線機リスト上のノードを開いたとき、展開状態を保存する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_transceiver_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Expansion is stored in the slot that UpdateTerminalList reads for the same node.
            string nodename = e.Node.Name;
            if (nodename == null) return;

            // Without groups the undefined node uses slot 0.
            GroupData[] tlg = settings.transceiver.terminalindex.GetGroupArray();
            if (tlg == null)
            {
                if (nodename == "G" + 0xffffffff.ToString())
                    GroupExpanded[0] = e.Node.IsExpanded;
                return;
            }

            // With groups the undefined node uses the last slot.
            if (nodename == "G" + 0xffffffff.ToString())
            {
                GroupExpanded[GroupExpanded.Length - 1] = e.Node.IsExpanded;
                return;
            }

            // A named group uses the slot of its position in the group array.
            for (int count = 0; count < tlg.Length; count++)
            {
                if (nodename == "G" + tlg[count].GetGroupID().ToString())
                {
                    GroupExpanded[count] = e.Node.IsExpanded;
                    return;
                }
            }
        }

        /// <summary>
        /// 最上部コントロール群の占有範囲を可変にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sc_main_Panel1_SizeChanged(object sender, EventArgs e)
        {
            // The top divider follows the panel width.
            lbl_menu_line.Width = sc_main.Panel1.Width;
            // The port group box keeps a fixed distance from the right; for example, a 798-pixel
            // panel places it at 544, and with its width of 242 it ends 12 pixels before the edge.
            gb_comport.Left = sc_main.Panel1.Width - 254;
        }

        /// <summary>
        /// 中央部左側コントロール群の占有範囲を可変にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sc_transceiver_Panel1_SizeChanged(object sender, EventArgs e)
        {
            // All list controls follow the panel width.
            lbl_transceiver_blank.Width = sc_transceiver.Panel1.Width;
            lbl_transceiver_line.Width = sc_transceiver.Panel1.Width;
            tv_transceiver.Width = sc_transceiver.Panel1.Width;
            // The 33 pixels keep room for the caption, line and spacer above; for example, a
            // 372-pixel panel gives a 339-pixel tree.
            tv_transceiver.Height = sc_transceiver.Panel1.Height - 33;
            // The splitter width is saved whenever the panel resizes; the constructor reads the
            // stored widths before SetBounds because of this.
            if (settings.window.SaveWindowSettings)
            {
                settings.window.transceiverlist_width = sc_transceiver.SplitterDistance;
                SaveSettings_Window();
            }
        }

        /// <summary>
        /// 中央部中央コントロール群の占有範囲を可変にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sc_position_Panel1_SizeChanged(object sender, EventArgs e)
        {
            // The position list fills the width while the date controls stay at the bottom.
            lbl_position_line_1.Width = sc_position.Panel1.Width;
            lbl_position_blank.Width = sc_position.Panel1.Width;
            lbl_position_line_2.Width = sc_position.Panel1.Width;
            // With a 372-pixel panel the lower line sits at 345, the tree runs from 32 to 345 (313
            // pixels), and the combo boxes start at 349.
            lbl_position_line_2.Top = sc_position.Panel1.Height - 27;
            tv_position.Width = sc_position.Panel1.Width;
            // The 59 pixels cover the 32-pixel header plus the 27-pixel date row at the bottom.
            tv_position.Height = sc_position.Panel1.Height - 59;

            // The labels sit a few pixels lower than the combo boxes so their text lines up.
            lbl_position2.Top = sc_position.Panel1.Height - 18;
            cb_position_year.Top = sc_position.Panel1.Height - 23;
            lbl_position_year.Top = sc_position.Panel1.Height - 19;
            cb_position_month.Top = sc_position.Panel1.Height - 23;
            lbl_position_month.Top = sc_position.Panel1.Height - 19;

            // Saves the position list width for the next start.
            if (settings.window.SaveWindowSettings)
            {
                settings.window.positionlist_width = sc_position.SplitterDistance;
                SaveSettings_Window();
            }
        }

        /// <summary>
        /// 中央部右側コントロール群の占有範囲を可変にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sc_position_Panel2_SizeChanged(object sender, EventArgs e)
        {
            // The browser fills the panel width; its height depends on the map, as in SelectMap.
            wb.Width = sc_position.Panel2.Width;
            switch (activemap)
            {
                case 0:
                    wb.Height = sc_position.Panel2.Height - 54;
                    break;
                case 1:
                    wb.Height = sc_position.Panel2.Height - 27;
                    break;
            }
            lbl_wb_line_1.Width = sc_position.Panel2.Width;
            lbl_wb_line_2.Top = sc_position.Panel2.Height - 27;
            lbl_wb_line_2.Width = sc_position.Panel2.Width;
            lbl_credit_yahoo.Top = sc_position.Panel2.Height - 23;
            // The loaded page is told its new size so the map fills the browser; nothing is sent
            // while no document is loaded.
            switch (activemap)
            {
                case 0:
                    if (wb.Document != null)
                        wb.Document.InvokeScript(@"resize", new string[] { wb.Width.ToString(), wb.Height.ToString() });
                    break;
                case 1:
                    if (wb.Document != null)
                        wb.Document.InvokeScript(@"resize", new string[] { wb.Width.ToString(), wb.Height.ToString() });
                    break;
            }

        }


        //マウスポインタがボタンを通過するとき...親機の接続ボタン
        /// <summary>
        /// 接続または切断ボタンにポインタを合わせたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiverconnect_MouseEnter(object sender, EventArgs e)
        {
            // Icons follow the connection state so the hover image matches the button's current
            // role.
            if (GetStatus() == 0)
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.connect_focus);
            else
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.disconnect_focus);
        }

        /// <summary>
        /// 接続または切断ボタンをボタンを押している時、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiverconnect_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image also depends on whether the button would connect or disconnect.
            if (GetStatus() == 0)
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.connect_click);
            else
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.disconnect_click);

        }

        /// <summary>
        /// 接続または切断ボタンからポインタが離れたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiverconnect_MouseLeave(object sender, EventArgs e)
        {
            // Leaving restores the plain connect or disconnect image.
            if (GetStatus() == 0)
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.connect);
            else
                SetButtonIcon(btn_transceiverconnect, Properties.Resources.disconnect);
        }

        /// <summary>
        /// サーチボタンにポインタを合わせたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiversearch_MouseEnter(object sender, EventArgs e)
        {
            // The search, edit and group buttons swap between focus, click and enabled images on
            // hover, press and leave.
            SetButtonIcon(btn_transceiversearch, Properties.Resources.search_focus);
        }

        /// <summary>
        /// サーチボタンを押しているとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiversearch_MouseDown(object sender, MouseEventArgs e)
        {
            SetButtonIcon(btn_transceiversearch, Properties.Resources.search_click);
        }

        /// <summary>
        /// サーチボタンからポインタが離れたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiversearch_MouseLeave(object sender, EventArgs e)
        {
            // Leaving restores the enabled image.
            SetButtonIcon(btn_transceiversearch, Properties.Resources.search_enable);
        }

        /// <summary>
        /// 無線機編集ボタンにポインタを合わせたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiveredit_MouseEnter(object sender, EventArgs e)
        {
            SetButtonIcon(btn_transceiveredit, Properties.Resources.edit_focus);
        }

        /// <summary>
        /// 無線機編集ボタンを押しているとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiveredit_MouseDown(object sender, MouseEventArgs e)
        {
            SetButtonIcon(btn_transceiveredit, Properties.Resources.edit_click);
        }

        /// <summary>
        /// 無線機編集ボタンからポインタが離れたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_transceiveredit_MouseLeave(object sender, EventArgs e)
        {
            SetButtonIcon(btn_transceiveredit, Properties.Resources.edit_enable);
        }

        /// <summary>
        /// グループ設定ボタンにポインタを合わせたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_groupsetting_MouseEnter(object sender, EventArgs e)
        {
            SetButtonIcon(btn_groupsetting, Properties.Resources.groupsetting_focus);
        }

        /// <summary>
        /// グループ設定ボタンを押しているとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_groupsetting_MouseDown(object sender, MouseEventArgs e)
        {
            SetButtonIcon(btn_groupsetting, Properties.Resources.groupsetting_click);
        }

        /// <summary>
        /// グループ設定ボタンからポインタが離れたとき、ボタンの表示を変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_groupsetting_MouseLeave(object sender, EventArgs e)
        {
            SetButtonIcon(btn_groupsetting, Properties.Resources.groupsetting_enable);
        }


        /// <summary>
        /// Opens the map service's page in the default browser when the credit label is clicked.
        /// </summary>
        private void lbl_credit_yahoo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://developer.yahoo.co.jp/about");
        }
    }
}
