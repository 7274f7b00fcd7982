/*
 * Holds the application's settings, split into transceiver, COM port, map and window groups, each
 * filled with default values by its own constructor. The Settings constructor creates all four
 * groups, so none of its fields is null after construction. Every group class is marked
 * Serializable.
 */
using System;

namespace GP_PV1D {

    public class Settings {
        /// <summary>
        /// 送受信機のクラス
        /// </summary>
        public Settings_Transceiver transceiver;
        /// <summary>
        /// COMポートのクラス
        /// </summary>
        public Settings_ComPort comport;
        /// <summary>
        /// 地図のクラス
        /// </summary>
        public Settings_Map map;
        /// <summary>
        /// ウィンドウのクラス
        /// </summary>
        public Settings_Window window;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Settings() {
            // All four groups are created here, so code can reach any nested value without first
            // checking for null.
            this.transceiver = new Settings_Transceiver();
            this.comport = new Settings_ComPort();
            this.map = new Settings_Map();
            this.window = new Settings_Window();
        }
    }

    [Serializable]
    public class Settings_Transceiver {
        /// <summary>
        /// 送受信機のクラス
        /// </summary>
        public TerminalIndex terminalindex;
        /// <summary>
        /// 送受信機クラスのコンストラクタ
        /// </summary>
        public Settings_Transceiver() {
            terminalindex = new TerminalIndex();
        }
    }

    [Serializable]
    public class Settings_ComPort {
        /// <summary>
        /// COMポート名
        /// </summary>
        public string ComPortName;
        /// <summary>
        /// 規定のCOMポート
        /// </summary>
        public string DefaultComPortName;
        /// <summary>
        /// 通信速度(9600bps)
        /// </summary>
        public int BaudRate;
        /// <summary>
        /// 機種
        /// </summary>
        public ModelNumber modelnumber;
        /// <summary>
        /// Comポートのクラスのコンストラクタ
        /// </summary>
        public Settings_ComPort() {
            this.ComPortName = "";
            this.DefaultComPortName = "";
            this.BaudRate = 9600;
            // The default model is the first entry of the array that Utility.GetModelNumberArray
            // supplies.
            this.modelnumber = Utility.GetModelNumberArray()[0];
            // Automatic transceiver registration is off by default.
            this.AutoRegist = false;
        }
        /// <summary>
        /// 送受信機の検索を自動化する
        /// 　送受信機の追加を行う際に、検索する必要がなくなる
        /// </summary>
        public bool AutoRegist;
    }

    [Serializable]
    public class Settings_Map {
        /// <summary>
        /// 規定地図
        /// </summary>
        public int DefaultMap;
        /// <summary>
        /// 利用するOpenStreetMapのサーバー
        /// </summary>
        public string OSMServer;
        /// <summary>
        /// 登録可能なOpenStreetMapのサーバー
        /// </summary>
        public string[] OSMServers;
        public Settings_Map() {
            this.DefaultMap = 0;
            // The default server string is the same as the first entry in OSMServers. The {z}, {x}
            // and {y} placeholders stand for the tile zoom level and tile coordinates.
            this.OSMServer = "http://tile.openstreetmap.jp/{z}/{x}/{y}.png";
            this.OSMServers = new String[] {
                "http://tile.openstreetmap.jp/{z}/{x}/{y}.png",
                "http://cyberjapandata.gsi.go.jp/xyz/std/{z}/{x}/{y}.png"
            };
        }
    }

    [Serializable]
    public class Settings_Window {
        /// <summary>
        /// Window position and size are held as plain ints, and SaveWindowSettings is false by
        /// default.
        /// </summary>
        public bool SaveWindowSettings;
        public int pos_x;
        public int pos_y;
        public int size_width;
        public int size_height;
        public int transceiverlist_width;
        public int positionlist_width;
        /// <summary>
        /// 自動的に表示配置するフラグ
        /// </summary>
        public bool AutoDisplay;
        /// <summary>
        /// 通知領域の表示を最前面にするかのフラグ
        /// </summary>
        public bool NoticeTopMost;
        public Settings_Window() {
            this.SaveWindowSettings = false;
            this.pos_x = 0;
            this.pos_y = 0;
            // With defaults the window starts at position 0,0 with size 800 by 500. The
            // transceiver list and position list widths start at 202 and 194.
            this.size_width = 800;
            this.size_height = 500;
            this.transceiverlist_width = 202;
            this.positionlist_width = 194;
            // Automatic display placement defaults to on, and keeping the notice area topmost
            // defaults to off.
            this.AutoDisplay = true;
            this.NoticeTopMost = false;
        }
    }
}
