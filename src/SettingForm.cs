/*
 * A modal settings dialog: the constructor copies values from the passed Settings object into
 * combo boxes and check boxes, the user edits them, and OK or Cancel closes the form with a
 * matching DialogResult. The form never writes back into Settings. After the dialog closes, the
 * caller reads the chosen values through the Get_ methods. The tile-server list can be edited in a
 * nested TileServerForm, and that form's result replaces the combo's items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GP_PV1D
{
    public class SettingForm : Form
    {
        /// <summary>
        /// Read only in the constructor, as the source of the initial control values.
        /// </summary>
        private Settings settings;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gb_map;
        private System.Windows.Forms.Label lbl_map_default;
        private System.Windows.Forms.ComboBox cb_map_default;
        private System.Windows.Forms.Label lbl_osmserver;
        private System.Windows.Forms.ComboBox cb_osmserver;
        private System.Windows.Forms.Button btn_osmserver;
        private System.Windows.Forms.GroupBox gb_comport;
        private System.Windows.Forms.Label lbl_port;
        private System.Windows.Forms.ComboBox cb_port;
        private System.Windows.Forms.Label lbl_rate;
        private System.Windows.Forms.ComboBox cb_rate;
        private System.Windows.Forms.GroupBox gb_model;
        private System.Windows.Forms.Label lbl_model;
        private System.Windows.Forms.ComboBox cb_model;
        private System.Windows.Forms.GroupBox gb_terminal;
        private System.Windows.Forms.CheckBox cb_autoregist;
        private System.Windows.Forms.GroupBox gb_display;
        private System.Windows.Forms.CheckBox cb_savewindowinfo;
        private System.Windows.Forms.CheckBox cb_autodisplay;
        private System.Windows.Forms.CheckBox cb_noticetopmost;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;

		public SettingForm(Settings argsettings)
		{
            settings = argsettings;
			// Must run before anything below, because every control field stays null until it has
			// been built.
			InitializeComponent();

            //地図ソース初期設定のコンボボックス作成
			cb_map_default.Items.Clear();
			foreach (string map in Utility.MAPS)
			    cb_map_default.Items.Add(map);
            // The stored index is used only when it is below the item count. With three maps and a
            // DefaultMap of 3, nothing is selected, and Get_Map_Default then returns -1.
            if (cb_map_default.Items.Count > settings.map.DefaultMap)
                cb_map_default.SelectedIndex = settings.map.DefaultMap;     //地図ソース初期設定

            //OSMタイルサーバーのコンバボックス作成
			cb_osmserver.Items.Clear();             //OSMサーバーリスト
            if (settings.map.OSMServers != null)
                foreach (string server in settings.map.OSMServers)
                    cb_osmserver.Items.Add(server);
            // The box is a DropDownList, so setting Text selects the item with that text. A server
            // not in the list leaves nothing selected.
            cb_osmserver.Text = settings.map.OSMServer;         //OSMサーバー

            //ボーレートのコンバボックス作成
			cb_rate.Items.Clear();
			foreach (string rate in Utility.SERIAL_RATES)
                cb_rate.Items.Add(rate);             //ボーレートコンボボックス
            // FindString is a case-insensitive prefix match, so the first entry that starts with
            // the stored rate's digits wins. When no entry matches, the second entry is chosen,
            // which needs at least two entries.
            if (cb_rate.FindString(settings.comport.BaudRate.ToString()) == -1)
                cb_rate.SelectedIndex = 1;      //ボーレート初期値
            else
                cb_rate.SelectedIndex = cb_rate.FindString(settings.comport.BaudRate.ToString());      //ボーレート前回値

            //ポートのコンボボックス作成
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            // With no ports, the box is left empty and disabled, and Get_ComPort_Name then returns
            // an empty string.
            if (ports.Length > 0)
            {
                cb_port.Items.Clear();
                foreach (string portName in ports)
                    cb_port.Items.Add(portName);        //ポート
                if (settings.comport.DefaultComPortName != null)
                {
                    // An exact match is used here, unlike the rate's prefix search, so a stored
                    // "COM1" does not select "COM10".
                    if (cb_port.FindStringExact(settings.comport.DefaultComPortName) == -1)
                        cb_port.SelectedIndex = 0;      //ポート初期値
                    else
                        cb_port.SelectedIndex = cb_port.FindStringExact(settings.comport.DefaultComPortName);      //ポート前回値
                }
                else
                    cb_port.SelectedIndex = 0;      //ポート初期値
            }
            else
                cb_port.Enabled = false;

            //機種のコンボボックス作成
            ModelNumber[] amodelnumbers=Utility.GetModelNumberArray();      //機種
            cb_model.Items.Clear();
            foreach (ModelNumber mt in amodelnumbers)
                cb_model.Items.Add(mt.name);
            // The model is matched by name prefix. Its index follows the order of the array from
            // Utility.GetModelNumberArray, which is what Get_Model hands back.
            if (settings.comport.modelnumber != null)
            {
                if (cb_model.FindString(settings.comport.modelnumber.name) == -1)
                    cb_model.SelectedIndex = 0;      //機種初期値
                else
                    cb_model.SelectedIndex = cb_model.FindString(settings.comport.modelnumber.name);      //機種前回値
            }
            else
                cb_model.SelectedIndex = 0;      //機種初期値

            //無線機設定
            cb_autoregist.Checked = settings.comport.AutoRegist;    //自動登録

			//表示設定
            cb_savewindowinfo.Checked = settings.window.SaveWindowSettings;     //表示位置保存・復元
            cb_autodisplay.Checked=settings.window.AutoDisplay;         //着信時地図表示
            cb_noticetopmost.Checked=settings.window.NoticeTopMost;       //通知を最前面に表示
		}
        /// <summary>
        /// Hands the editor the current list. Only on OK does the editor's result replace the
        /// combo's items.
        /// </summary>
        private void btn_osmserver_Click(object sender, EventArgs e)
        {
            string pickedserver = cb_osmserver.Text;
            TileServerForm frm = new TileServerForm(Get_OSMServers());
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                string[] servers = frm.Get_OSMServers();
                cb_osmserver.Items.Clear();
                if (servers != null)
                    foreach (string server in servers)
                        cb_osmserver.Items.Add(server);
            }
            // This runs even after Cancel. It keeps the server picked before the edit, which ends
            // up unselected if the edit removed it.
            cb_osmserver.Text = pickedserver;
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            frm.Dispose();
        }
		private void btn_ok_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form ends its ShowDialog call with this value.
			DialogResult = DialogResult.OK;
			Close();
		}
		private void btn_cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		public int Get_Map_Default()
		{
			return cb_map_default.SelectedIndex;
		}
        public string Get_OSMServer()
        {
            return cb_osmserver.Text;
        }
        /// <summary>
        /// Copies the items in display order through ToString. An empty list gives a zero-length
        /// array, never null.
        /// </summary>
        public string[] Get_OSMServers()
        {
            string[] ret = new string[cb_osmserver.Items.Count];
            for(int i=0;i<cb_osmserver.Items.Count;i++)
                ret[i]=cb_osmserver.Items[i].ToString();
            return ret;
        }
        public string Get_ComPort_Name()
        {
            return cb_port.Text;
        }
		/// <summary>
		/// Empty or non-numeric text gives 0, so callers get 0 rather than an exception when no
		/// rate is chosen.
		/// </summary>
		public int Get_ComPort_Rate()
		{
			int rate;
			if(!int.TryParse(cb_rate.Text,out rate))
				return 0;
			return rate;
		}
		/// <summary>
		/// Returns -1 when nothing is selected.
		/// </summary>
		public int Get_Model()
		{
			return cb_model.SelectedIndex;
		}
        public bool Get_Terminal_AutoRegist()
        {
            return cb_autoregist.Checked;
        }
        public bool Get_SaveWindowInfo()
        {
            return cb_savewindowinfo.Checked;
        }
        public bool Get_AutoDisplay()
        {
            return cb_autodisplay.Checked;
        }
        public bool Get_NoticeTopMost()
        {
            return cb_noticetopmost.Checked;
        }

        /// <summary>
        /// Frees the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and positions every control. Layout is suspended on each group box and the form
        /// while children are added, then resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_map = new System.Windows.Forms.GroupBox();
            this.btn_osmserver = new System.Windows.Forms.Button();
            this.cb_osmserver = new System.Windows.Forms.ComboBox();
            this.lbl_map_default = new System.Windows.Forms.Label();
            this.cb_map_default = new System.Windows.Forms.ComboBox();
            this.lbl_osmserver = new System.Windows.Forms.Label();
            this.gb_comport = new System.Windows.Forms.GroupBox();
            this.lbl_port = new System.Windows.Forms.Label();
            this.cb_port = new System.Windows.Forms.ComboBox();
            this.lbl_rate = new System.Windows.Forms.Label();
            this.cb_rate = new System.Windows.Forms.ComboBox();
            this.gb_model = new System.Windows.Forms.GroupBox();
            this.cb_model = new System.Windows.Forms.ComboBox();
            this.lbl_model = new System.Windows.Forms.Label();
            this.gb_terminal = new System.Windows.Forms.GroupBox();
            this.cb_autoregist = new System.Windows.Forms.CheckBox();
            this.gb_display = new System.Windows.Forms.GroupBox();
            this.cb_noticetopmost = new System.Windows.Forms.CheckBox();
            this.cb_autodisplay = new System.Windows.Forms.CheckBox();
            this.cb_savewindowinfo = new System.Windows.Forms.CheckBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.gb_map.SuspendLayout();
            this.gb_comport.SuspendLayout();
            this.gb_model.SuspendLayout();
            this.gb_terminal.SuspendLayout();
            this.gb_display.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_map
            // 
            this.gb_map.Controls.Add(this.btn_osmserver);
            this.gb_map.Controls.Add(this.cb_osmserver);
            this.gb_map.Controls.Add(this.lbl_map_default);
            this.gb_map.Controls.Add(this.cb_map_default);
            this.gb_map.Controls.Add(this.lbl_osmserver);
            this.gb_map.Location = new System.Drawing.Point(12, 10);
            this.gb_map.Name = "gb_map";
            this.gb_map.Size = new System.Drawing.Size(331, 123);
            this.gb_map.TabIndex = 0;
            this.gb_map.TabStop = false;
            this.gb_map.Text = "地図";
            // 
            // btn_osmserver
            // 
            this.btn_osmserver.Location = new System.Drawing.Point(161, 92);
            this.btn_osmserver.Name = "btn_osmserver";
            this.btn_osmserver.Size = new System.Drawing.Size(161, 23);
            this.btn_osmserver.TabIndex = 4;
            this.btn_osmserver.Text = "OSMタイルサーバーリスト編集";
            this.btn_osmserver.UseVisualStyleBackColor = true;
            this.btn_osmserver.Click += new System.EventHandler(this.btn_osmserver_Click);
            // 
            // cb_osmserver
            // 
            this.cb_osmserver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_osmserver.FormattingEnabled = true;
            this.cb_osmserver.Location = new System.Drawing.Point(120, 57);
            this.cb_osmserver.Name = "cb_osmserver";
            this.cb_osmserver.Size = new System.Drawing.Size(200, 20);
            this.cb_osmserver.TabIndex = 3;
            // 
            // lbl_map_default
            // 
            this.lbl_map_default.AutoSize = true;
            this.lbl_map_default.Location = new System.Drawing.Point(10, 25);
            this.lbl_map_default.Name = "lbl_map_default";
            this.lbl_map_default.Size = new System.Drawing.Size(55, 12);
            this.lbl_map_default.TabIndex = 0;
            this.lbl_map_default.Text = "初期設定:";
            // 
            // cb_map_default
            // 
            this.cb_map_default.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_map_default.FormattingEnabled = true;
            this.cb_map_default.Location = new System.Drawing.Point(120, 21);
            this.cb_map_default.Name = "cb_map_default";
            this.cb_map_default.Size = new System.Drawing.Size(200, 20);
            this.cb_map_default.TabIndex = 1;
            // 
            // lbl_osmserver
            // 
            this.lbl_osmserver.AutoSize = true;
            this.lbl_osmserver.Location = new System.Drawing.Point(10, 61);
            this.lbl_osmserver.Name = "lbl_osmserver";
            this.lbl_osmserver.Size = new System.Drawing.Size(98, 12);
            this.lbl_osmserver.TabIndex = 2;
            this.lbl_osmserver.Text = "OSMタイルサーバー:";
            // 
            // gb_comport
            // 
            this.gb_comport.Controls.Add(this.lbl_port);
            this.gb_comport.Controls.Add(this.cb_port);
            this.gb_comport.Controls.Add(this.lbl_rate);
            this.gb_comport.Controls.Add(this.cb_rate);
            this.gb_comport.Location = new System.Drawing.Point(12, 144);
            this.gb_comport.Name = "gb_comport";
            this.gb_comport.Size = new System.Drawing.Size(331, 87);
            this.gb_comport.TabIndex = 1;
            this.gb_comport.TabStop = false;
            this.gb_comport.Text = "シリアル通信";
            // 
            // lbl_port
            // 
            this.lbl_port.AutoSize = true;
            this.lbl_port.ForeColor = System.Drawing.Color.Black;
            this.lbl_port.Location = new System.Drawing.Point(10, 25);
            this.lbl_port.Name = "lbl_port";
            this.lbl_port.Size = new System.Drawing.Size(55, 12);
            this.lbl_port.TabIndex = 0;
            this.lbl_port.Text = "初期設定:";
            // 
            // cb_port
            // 
            this.cb_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_port.ForeColor = System.Drawing.Color.Black;
            this.cb_port.FormattingEnabled = true;
            this.cb_port.Location = new System.Drawing.Point(120, 21);
            this.cb_port.Name = "cb_port";
            this.cb_port.Size = new System.Drawing.Size(200, 20);
            this.cb_port.TabIndex = 1;
            // 
            // lbl_rate
            // 
            this.lbl_rate.AutoSize = true;
            this.lbl_rate.ForeColor = System.Drawing.Color.Black;
            this.lbl_rate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbl_rate.Location = new System.Drawing.Point(10, 61);
            this.lbl_rate.Name = "lbl_rate";
            this.lbl_rate.Size = new System.Drawing.Size(54, 12);
            this.lbl_rate.TabIndex = 2;
            this.lbl_rate.Text = "ボーレート:";
            // 
            // cb_rate
            // 
            this.cb_rate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_rate.ForeColor = System.Drawing.Color.Black;
            this.cb_rate.FormattingEnabled = true;
            this.cb_rate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cb_rate.Location = new System.Drawing.Point(120, 57);
            this.cb_rate.Name = "cb_rate";
            this.cb_rate.Size = new System.Drawing.Size(200, 20);
            this.cb_rate.TabIndex = 3;
            // 
            // gb_model
            // 
            this.gb_model.Controls.Add(this.cb_model);
            this.gb_model.Controls.Add(this.lbl_model);
            this.gb_model.Location = new System.Drawing.Point(12, 242);
            this.gb_model.Name = "gb_model";
            this.gb_model.Size = new System.Drawing.Size(331, 51);
            this.gb_model.TabIndex = 2;
            this.gb_model.TabStop = false;
            this.gb_model.Text = "機種";
            // 
            // cb_model
            // 
            this.cb_model.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_model.FormattingEnabled = true;
            this.cb_model.Location = new System.Drawing.Point(120, 21);
            this.cb_model.Name = "cb_model";
            this.cb_model.Size = new System.Drawing.Size(200, 20);
            this.cb_model.TabIndex = 1;
            // 
            // lbl_model
            // 
            this.lbl_model.AutoSize = true;
            this.lbl_model.Location = new System.Drawing.Point(10, 25);
            this.lbl_model.Name = "lbl_model";
            this.lbl_model.Size = new System.Drawing.Size(31, 12);
            this.lbl_model.TabIndex = 0;
            this.lbl_model.Text = "機種:";
            // 
            // gb_terminal
            // 
            this.gb_terminal.Controls.Add(this.cb_autoregist);
            this.gb_terminal.Location = new System.Drawing.Point(12, 304);
            this.gb_terminal.Name = "gb_terminal";
            this.gb_terminal.Size = new System.Drawing.Size(331, 51);
            this.gb_terminal.TabIndex = 3;
            this.gb_terminal.TabStop = false;
            this.gb_terminal.Text = "無線機";
            // 
            // cb_autoregist
            // 
            this.cb_autoregist.AutoSize = true;
            this.cb_autoregist.Location = new System.Drawing.Point(10, 24);
            this.cb_autoregist.Name = "cb_autoregist";
            this.cb_autoregist.Size = new System.Drawing.Size(203, 16);
            this.cb_autoregist.TabIndex = 0;
            this.cb_autoregist.Text = "未登録の無線機を自動的に登録する";
            this.cb_autoregist.UseVisualStyleBackColor = true;
            // 
            // gb_display
            // 
            this.gb_display.Controls.Add(this.cb_noticetopmost);
            this.gb_display.Controls.Add(this.cb_autodisplay);
            this.gb_display.Controls.Add(this.cb_savewindowinfo);
            this.gb_display.Location = new System.Drawing.Point(12, 366);
            this.gb_display.Name = "gb_display";
            this.gb_display.Size = new System.Drawing.Size(331, 123);
            this.gb_display.TabIndex = 4;
            this.gb_display.TabStop = false;
            this.gb_display.Text = "画面";
            // 
            // cb_noticetopmost
            // 
            this.cb_noticetopmost.AutoSize = true;
            this.cb_noticetopmost.Location = new System.Drawing.Point(10, 96);
            this.cb_noticetopmost.Name = "cb_noticetopmost";
            this.cb_noticetopmost.Size = new System.Drawing.Size(265, 16);
            this.cb_noticetopmost.TabIndex = 2;
            this.cb_noticetopmost.Text = "緊急情報を受信した際に通知を最前面に表示する";
            this.cb_noticetopmost.UseVisualStyleBackColor = true;
            // 
            // cb_autodisplay
            // 
            this.cb_autodisplay.AutoSize = true;
            this.cb_autodisplay.Location = new System.Drawing.Point(10, 60);
            this.cb_autodisplay.Name = "cb_autodisplay";
            this.cb_autodisplay.Size = new System.Drawing.Size(203, 16);
            this.cb_autodisplay.TabIndex = 1;
            this.cb_autodisplay.Text = "着信時に位置情報を自動で表示する";
            this.cb_autodisplay.UseVisualStyleBackColor = true;
            // 
            // cb_savewindowinfo
            // 
            this.cb_savewindowinfo.AutoSize = true;
            this.cb_savewindowinfo.Location = new System.Drawing.Point(10, 24);
            this.cb_savewindowinfo.Name = "cb_savewindowinfo";
            this.cb_savewindowinfo.Size = new System.Drawing.Size(216, 16);
            this.cb_savewindowinfo.TabIndex = 0;
            this.cb_savewindowinfo.Text = "メインウインドウの位置・サイズを保存する";
            this.cb_savewindowinfo.UseVisualStyleBackColor = true;
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.ForeColor = System.Drawing.Color.Black;
            this.btn_ok.Location = new System.Drawing.Point(187, 502);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.ForeColor = System.Drawing.Color.Black;
            this.btn_cancel.Location = new System.Drawing.Point(270, 502);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.Text = "キャンセル";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // SettingForm
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(355, 534);
            this.Controls.Add(this.gb_display);
            this.Controls.Add(this.gb_map);
            this.Controls.Add(this.gb_comport);
            this.Controls.Add(this.gb_model);
            this.Controls.Add(this.gb_terminal);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::GP_PV1D.Properties.Resources.draralin;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.Text = "設定";
            this.gb_map.ResumeLayout(false);
            this.gb_map.PerformLayout();
            this.gb_comport.ResumeLayout(false);
            this.gb_comport.PerformLayout();
            this.gb_model.ResumeLayout(false);
            this.gb_model.PerformLayout();
            this.gb_terminal.ResumeLayout(false);
            this.gb_terminal.PerformLayout();
            this.gb_display.ResumeLayout(false);
            this.gb_display.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
