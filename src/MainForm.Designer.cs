namespace GP_PV1D
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.cms_group = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_group_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_terminal = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_terminal_edit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_terminal_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.cms_day = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_day_delete = new System.Windows.Forms.ToolStripMenuItem();
            this.lbl_menu_line = new System.Windows.Forms.Label();
            this.btn_transceiverconnect = new System.Windows.Forms.Button();
            this.btn_transceiversearch = new System.Windows.Forms.Button();
            this.btn_transceiveredit = new System.Windows.Forms.Button();
            this.btn_groupsetting = new System.Windows.Forms.Button();
            this.gb_comport = new System.Windows.Forms.GroupBox();
            this.lbl_comport = new System.Windows.Forms.Label();
            this.cb_comport = new System.Windows.Forms.ComboBox();
            this.btn_comportupdate = new System.Windows.Forms.Button();
            this.lbl_transceiver = new System.Windows.Forms.Label();
            this.lbl_transceiver_line = new System.Windows.Forms.Label();
            this.lbl_transceiver_blank = new System.Windows.Forms.Label();
            this.tv_transceiver = new System.Windows.Forms.TreeView();
            this.imagelist_transceiver = new System.Windows.Forms.ImageList(this.components);
            this.lbl_position1 = new System.Windows.Forms.Label();
            this.lbl_position_line_1 = new System.Windows.Forms.Label();
            this.lbl_position_blank = new System.Windows.Forms.Label();
            this.tv_position = new System.Windows.Forms.TreeView();
            this.imagelist_position = new System.Windows.Forms.ImageList(this.components);
            this.lbl_position_line_2 = new System.Windows.Forms.Label();
            this.lbl_position2 = new System.Windows.Forms.Label();
            this.cb_position_year = new System.Windows.Forms.ComboBox();
            this.lbl_position_year = new System.Windows.Forms.Label();
            this.cb_position_month = new System.Windows.Forms.ComboBox();
            this.lbl_position_month = new System.Windows.Forms.Label();
            this.lbl_map = new System.Windows.Forms.Label();
            this.cb_map = new System.Windows.Forms.ComboBox();
            this.lbl_wb_line_1 = new System.Windows.Forms.Label();
            this.wb = new System.Windows.Forms.WebBrowser();
            this.lbl_wb_line_2 = new System.Windows.Forms.Label();
            this.lbl_credit_yahoo = new System.Windows.Forms.Label();
            this.sc_main = new System.Windows.Forms.SplitContainer();
            this.sc_transceiver = new System.Windows.Forms.SplitContainer();
            this.sc_position = new System.Windows.Forms.SplitContainer();
            this.tsmi_main_file = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_export = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_print = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_settings_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_help = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_help_guide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_main_file_help_version = new System.Windows.Forms.ToolStripMenuItem();
            this.ms_main = new System.Windows.Forms.MenuStrip();
            this.cms_group.SuspendLayout();
            this.cms_terminal.SuspendLayout();
            this.cms_day.SuspendLayout();
            this.gb_comport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_main)).BeginInit();
            this.sc_main.Panel1.SuspendLayout();
            this.sc_main.Panel2.SuspendLayout();
            this.sc_main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_transceiver)).BeginInit();
            this.sc_transceiver.Panel1.SuspendLayout();
            this.sc_transceiver.Panel2.SuspendLayout();
            this.sc_transceiver.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_position)).BeginInit();
            this.sc_position.Panel1.SuspendLayout();
            this.sc_position.Panel2.SuspendLayout();
            this.sc_position.SuspendLayout();
            this.ms_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // cms_group
            // 
            this.cms_group.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_group_edit});
            this.cms_group.Name = "cms_group";
            this.cms_group.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmi_group_edit
            // 
            this.tsmi_group_edit.Name = "tsmi_group_edit";
            this.tsmi_group_edit.Size = new System.Drawing.Size(115, 22);
            this.tsmi_group_edit.Text = "編集 (&E)";
            this.tsmi_group_edit.Click += new System.EventHandler(this.tsmi_group_edit_Click);
            // 
            // cms_terminal
            // 
            this.cms_terminal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_terminal_edit,
            this.tsmi_terminal_delete});
            this.cms_terminal.Name = "cms_terminal";
            this.cms_terminal.Size = new System.Drawing.Size(118, 48);
            // 
            // tsmi_terminal_edit
            // 
            this.tsmi_terminal_edit.Name = "tsmi_terminal_edit";
            this.tsmi_terminal_edit.Size = new System.Drawing.Size(117, 22);
            this.tsmi_terminal_edit.Text = "編集 (&E)";
            this.tsmi_terminal_edit.Click += new System.EventHandler(this.tsmi_terminal_edit_Click);
            // 
            // tsmi_terminal_delete
            // 
            this.tsmi_terminal_delete.Name = "tsmi_terminal_delete";
            this.tsmi_terminal_delete.Size = new System.Drawing.Size(117, 22);
            this.tsmi_terminal_delete.Text = "削除 (&D)";
            this.tsmi_terminal_delete.Click += new System.EventHandler(this.tsmi_terminal_delete_Click);
            // 
            // cms_day
            // 
            this.cms_day.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_day_delete});
            this.cms_day.Name = "cms_day";
            this.cms_day.Size = new System.Drawing.Size(118, 26);
            // 
            // tsmi_day_delete
            // 
            this.tsmi_day_delete.Name = "tsmi_day_delete";
            this.tsmi_day_delete.Size = new System.Drawing.Size(117, 22);
            this.tsmi_day_delete.Text = "削除 (&D)";
            this.tsmi_day_delete.Click += new System.EventHandler(this.tsmi_day_delete_Click);
            // 
            // lbl_menu_line
            // 
            this.lbl_menu_line.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_menu_line.Location = new System.Drawing.Point(0, 0);
            this.lbl_menu_line.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_menu_line.Name = "lbl_menu_line";
            this.lbl_menu_line.Size = new System.Drawing.Size(798, 1);
            this.lbl_menu_line.TabIndex = 0;
            // 
            // btn_transceiverconnect
            // 
            this.btn_transceiverconnect.BackgroundImage = global::GP_PV1D.Properties.Resources.connect;
            this.btn_transceiverconnect.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_transceiverconnect.FlatAppearance.BorderSize = 0;
            this.btn_transceiverconnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_transceiverconnect.Location = new System.Drawing.Point(0, 1);
            this.btn_transceiverconnect.Margin = new System.Windows.Forms.Padding(0);
            this.btn_transceiverconnect.Name = "btn_transceiverconnect";
            this.btn_transceiverconnect.Padding = new System.Windows.Forms.Padding(0, 42, 0, 0);
            this.btn_transceiverconnect.Size = new System.Drawing.Size(86, 68);
            this.btn_transceiverconnect.TabIndex = 1;
            this.btn_transceiverconnect.Text = "親機の接続";
            this.btn_transceiverconnect.UseVisualStyleBackColor = true;
            this.btn_transceiverconnect.Click += new System.EventHandler(this.btn_transceiverconnect_Click);
            this.btn_transceiverconnect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_transceiverconnect_MouseDown);
            this.btn_transceiverconnect.MouseEnter += new System.EventHandler(this.btn_transceiverconnect_MouseEnter);
            this.btn_transceiverconnect.MouseLeave += new System.EventHandler(this.btn_transceiverconnect_MouseLeave);
            // 
            // btn_transceiversearch
            // 
            this.btn_transceiversearch.BackgroundImage = global::GP_PV1D.Properties.Resources.search_enable;
            this.btn_transceiversearch.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_transceiversearch.FlatAppearance.BorderSize = 0;
            this.btn_transceiversearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_transceiversearch.Location = new System.Drawing.Point(107, 1);
            this.btn_transceiversearch.Margin = new System.Windows.Forms.Padding(0);
            this.btn_transceiversearch.Name = "btn_transceiversearch";
            this.btn_transceiversearch.Padding = new System.Windows.Forms.Padding(0, 42, 0, 0);
            this.btn_transceiversearch.Size = new System.Drawing.Size(86, 68);
            this.btn_transceiversearch.TabIndex = 2;
            this.btn_transceiversearch.Text = "子機のサーチ";
            this.btn_transceiversearch.UseVisualStyleBackColor = true;
            this.btn_transceiversearch.Click += new System.EventHandler(this.btn_transceiversearch_Click);
            this.btn_transceiversearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_transceiversearch_MouseDown);
            this.btn_transceiversearch.MouseEnter += new System.EventHandler(this.btn_transceiversearch_MouseEnter);
            this.btn_transceiversearch.MouseLeave += new System.EventHandler(this.btn_transceiversearch_MouseLeave);
            // 
            // btn_transceiveredit
            // 
            this.btn_transceiveredit.BackgroundImage = global::GP_PV1D.Properties.Resources.edit_enable;
            this.btn_transceiveredit.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_transceiveredit.FlatAppearance.BorderSize = 0;
            this.btn_transceiveredit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_transceiveredit.Location = new System.Drawing.Point(214, 1);
            this.btn_transceiveredit.Margin = new System.Windows.Forms.Padding(0);
            this.btn_transceiveredit.Name = "btn_transceiveredit";
            this.btn_transceiveredit.Padding = new System.Windows.Forms.Padding(0, 42, 0, 0);
            this.btn_transceiveredit.Size = new System.Drawing.Size(86, 68);
            this.btn_transceiveredit.TabIndex = 3;
            this.btn_transceiveredit.Text = "無線機編集";
            this.btn_transceiveredit.UseVisualStyleBackColor = true;
            this.btn_transceiveredit.Click += new System.EventHandler(this.btn_transceiveredit_Click);
            this.btn_transceiveredit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_transceiveredit_MouseDown);
            this.btn_transceiveredit.MouseEnter += new System.EventHandler(this.btn_transceiveredit_MouseEnter);
            this.btn_transceiveredit.MouseLeave += new System.EventHandler(this.btn_transceiveredit_MouseLeave);
            // 
            // btn_groupsetting
            // 
            this.btn_groupsetting.BackgroundImage = global::GP_PV1D.Properties.Resources.groupsetting_enable;
            this.btn_groupsetting.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btn_groupsetting.FlatAppearance.BorderSize = 0;
            this.btn_groupsetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_groupsetting.Location = new System.Drawing.Point(321, 1);
            this.btn_groupsetting.Margin = new System.Windows.Forms.Padding(0);
            this.btn_groupsetting.Name = "btn_groupsetting";
            this.btn_groupsetting.Padding = new System.Windows.Forms.Padding(0, 42, 0, 0);
            this.btn_groupsetting.Size = new System.Drawing.Size(86, 68);
            this.btn_groupsetting.TabIndex = 4;
            this.btn_groupsetting.Text = "グループ設定";
            this.btn_groupsetting.UseVisualStyleBackColor = true;
            this.btn_groupsetting.Click += new System.EventHandler(this.btn_groupsetting_Click);
            this.btn_groupsetting.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_groupsetting_MouseDown);
            this.btn_groupsetting.MouseEnter += new System.EventHandler(this.btn_groupsetting_MouseEnter);
            this.btn_groupsetting.MouseLeave += new System.EventHandler(this.btn_groupsetting_MouseLeave);
            // 
            // gb_comport
            // 
            this.gb_comport.Controls.Add(this.lbl_comport);
            this.gb_comport.Controls.Add(this.cb_comport);
            this.gb_comport.Controls.Add(this.btn_comportupdate);
            this.gb_comport.Location = new System.Drawing.Point(530, 11);
            this.gb_comport.Margin = new System.Windows.Forms.Padding(0);
            this.gb_comport.Name = "gb_comport";
            this.gb_comport.Size = new System.Drawing.Size(242, 51);
            this.gb_comport.TabIndex = 5;
            this.gb_comport.TabStop = false;
            this.gb_comport.Text = "親機を接続するCOMポート:";
            // 
            // lbl_comport
            // 
            this.lbl_comport.AutoSize = true;
            this.lbl_comport.Location = new System.Drawing.Point(10, 25);
            this.lbl_comport.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_comport.Name = "lbl_comport";
            this.lbl_comport.Size = new System.Drawing.Size(59, 12);
            this.lbl_comport.TabIndex = 0;
            this.lbl_comport.Text = "ポート番号:";
            // 
            // cb_comport
            // 
            this.cb_comport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_comport.FormattingEnabled = true;
            this.cb_comport.Location = new System.Drawing.Point(81, 21);
            this.cb_comport.Margin = new System.Windows.Forms.Padding(0);
            this.cb_comport.Name = "cb_comport";
            this.cb_comport.Size = new System.Drawing.Size(70, 20);
            this.cb_comport.TabIndex = 1;
            // 
            // btn_comportupdate
            // 
            this.btn_comportupdate.Location = new System.Drawing.Point(157, 20);
            this.btn_comportupdate.Margin = new System.Windows.Forms.Padding(0);
            this.btn_comportupdate.Name = "btn_comportupdate";
            this.btn_comportupdate.Size = new System.Drawing.Size(75, 23);
            this.btn_comportupdate.TabIndex = 2;
            this.btn_comportupdate.Text = "リスト更新";
            this.btn_comportupdate.UseVisualStyleBackColor = true;
            this.btn_comportupdate.Click += new System.EventHandler(this.btn_comportupdate_Click);
            // 
            // lbl_transceiver
            // 
            this.lbl_transceiver.AutoSize = true;
            this.lbl_transceiver.Location = new System.Drawing.Point(8, 7);
            this.lbl_transceiver.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_transceiver.Name = "lbl_transceiver";
            this.lbl_transceiver.Size = new System.Drawing.Size(67, 12);
            this.lbl_transceiver.TabIndex = 0;
            this.lbl_transceiver.Text = "無線機一覧:";
            // 
            // lbl_transceiver_line
            // 
            this.lbl_transceiver_line.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_transceiver_line.Location = new System.Drawing.Point(0, 26);
            this.lbl_transceiver_line.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_transceiver_line.Name = "lbl_transceiver_line";
            this.lbl_transceiver_line.Size = new System.Drawing.Size(202, 1);
            this.lbl_transceiver_line.TabIndex = 1;
            // 
            // lbl_transceiver_blank
            // 
            this.lbl_transceiver_blank.BackColor = System.Drawing.Color.White;
            this.lbl_transceiver_blank.Location = new System.Drawing.Point(0, 27);
            this.lbl_transceiver_blank.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_transceiver_blank.Name = "lbl_transceiver_blank";
            this.lbl_transceiver_blank.Size = new System.Drawing.Size(202, 5);
            this.lbl_transceiver_blank.TabIndex = 2;
            // 
            // tv_transceiver
            // 
            this.tv_transceiver.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tv_transceiver.ContextMenuStrip = this.cms_terminal;
            this.tv_transceiver.HideSelection = false;
            this.tv_transceiver.ImageIndex = 0;
            this.tv_transceiver.ImageList = this.imagelist_transceiver;
            this.tv_transceiver.Location = new System.Drawing.Point(0, 32);
            this.tv_transceiver.Margin = new System.Windows.Forms.Padding(0);
            this.tv_transceiver.Name = "tv_transceiver";
            this.tv_transceiver.SelectedImageIndex = 0;
            this.tv_transceiver.Size = new System.Drawing.Size(202, 339);
            this.tv_transceiver.TabIndex = 3;
            this.tv_transceiver.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tv_transceiver_AfterExpand);
            this.tv_transceiver.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_transceiver_AfterSelect);
            this.tv_transceiver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tv_transceiver_MouseDown);
            // 
            // imagelist_transceiver
            // 
            this.imagelist_transceiver.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelist_transceiver.ImageStream")));
            this.imagelist_transceiver.TransparentColor = System.Drawing.Color.Transparent;
            this.imagelist_transceiver.Images.SetKeyName(0, "group");
            this.imagelist_transceiver.Images.SetKeyName(1, "transceiver");
            this.imagelist_transceiver.Images.SetKeyName(2, "transceiver_alart");
            // 
            // lbl_position1
            // 
            this.lbl_position1.AutoSize = true;
            this.lbl_position1.Location = new System.Drawing.Point(8, 7);
            this.lbl_position1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position1.Name = "lbl_position1";
            this.lbl_position1.Size = new System.Drawing.Size(73, 12);
            this.lbl_position1.TabIndex = 0;
            this.lbl_position1.Text = "位置情報ログ:";
            // 
            // lbl_position_line_1
            // 
            this.lbl_position_line_1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_position_line_1.Location = new System.Drawing.Point(0, 26);
            this.lbl_position_line_1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position_line_1.Name = "lbl_position_line_1";
            this.lbl_position_line_1.Size = new System.Drawing.Size(194, 1);
            this.lbl_position_line_1.TabIndex = 1;
            // 
            // lbl_position_blank
            // 
            this.lbl_position_blank.BackColor = System.Drawing.Color.White;
            this.lbl_position_blank.Location = new System.Drawing.Point(0, 27);
            this.lbl_position_blank.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position_blank.Name = "lbl_position_blank";
            this.lbl_position_blank.Size = new System.Drawing.Size(194, 5);
            this.lbl_position_blank.TabIndex = 2;
            // 
            // tv_position
            // 
            this.tv_position.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tv_position.HideSelection = false;
            this.tv_position.ImageIndex = 0;
            this.tv_position.ImageList = this.imagelist_position;
            this.tv_position.Location = new System.Drawing.Point(0, 32);
            this.tv_position.Margin = new System.Windows.Forms.Padding(0);
            this.tv_position.Name = "tv_position";
            this.tv_position.SelectedImageIndex = 0;
            this.tv_position.Size = new System.Drawing.Size(194, 312);
            this.tv_position.TabIndex = 3;
            this.tv_position.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_position_AfterSelect);
            this.tv_position.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tv_position_MouseDown);
            // 
            // imagelist_position
            // 
            this.imagelist_position.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelist_position.ImageStream")));
            this.imagelist_position.TransparentColor = System.Drawing.Color.Transparent;
            this.imagelist_position.Images.SetKeyName(0, "transceiver");
            this.imagelist_position.Images.SetKeyName(1, "dir");
            this.imagelist_position.Images.SetKeyName(2, "position_normal");
            this.imagelist_position.Images.SetKeyName(3, "position_alert");
            this.imagelist_position.Images.SetKeyName(4, "position_invalid");
            // 
            // lbl_position_line_2
            // 
            this.lbl_position_line_2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_position_line_2.Location = new System.Drawing.Point(0, 344);
            this.lbl_position_line_2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position_line_2.Name = "lbl_position_line_2";
            this.lbl_position_line_2.Size = new System.Drawing.Size(194, 1);
            this.lbl_position_line_2.TabIndex = 4;
            // 
            // lbl_position2
            // 
            this.lbl_position2.AutoSize = true;
            this.lbl_position2.Location = new System.Drawing.Point(8, 352);
            this.lbl_position2.Name = "lbl_position2";
            this.lbl_position2.Size = new System.Drawing.Size(43, 12);
            this.lbl_position2.TabIndex = 5;
            this.lbl_position2.Text = "表示月:";
            // 
            // cb_position_year
            // 
            this.cb_position_year.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_position_year.Location = new System.Drawing.Point(61, 348);
            this.cb_position_year.Margin = new System.Windows.Forms.Padding(0);
            this.cb_position_year.Name = "cb_position_year";
            this.cb_position_year.Size = new System.Drawing.Size(50, 20);
            this.cb_position_year.TabIndex = 6;
            this.cb_position_year.SelectedIndexChanged += new System.EventHandler(this.cb_position_year_SelectedIndexChanged);
            // 
            // lbl_position_year
            // 
            this.lbl_position_year.AutoSize = true;
            this.lbl_position_year.Location = new System.Drawing.Point(111, 352);
            this.lbl_position_year.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position_year.Name = "lbl_position_year";
            this.lbl_position_year.Size = new System.Drawing.Size(17, 12);
            this.lbl_position_year.TabIndex = 7;
            this.lbl_position_year.Text = "年";
            // 
            // cb_position_month
            // 
            this.cb_position_month.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_position_month.FormattingEnabled = true;
            this.cb_position_month.Location = new System.Drawing.Point(128, 348);
            this.cb_position_month.Margin = new System.Windows.Forms.Padding(0);
            this.cb_position_month.Name = "cb_position_month";
            this.cb_position_month.Size = new System.Drawing.Size(50, 20);
            this.cb_position_month.TabIndex = 8;
            this.cb_position_month.SelectedIndexChanged += new System.EventHandler(this.cb_position_month_SelectedIndexChanged);
            // 
            // lbl_position_month
            // 
            this.lbl_position_month.AutoSize = true;
            this.lbl_position_month.Location = new System.Drawing.Point(178, 352);
            this.lbl_position_month.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_position_month.Name = "lbl_position_month";
            this.lbl_position_month.Size = new System.Drawing.Size(17, 12);
            this.lbl_position_month.TabIndex = 9;
            this.lbl_position_month.Text = "月";
            // 
            // lbl_map
            // 
            this.lbl_map.AutoSize = true;
            this.lbl_map.Location = new System.Drawing.Point(8, 7);
            this.lbl_map.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_map.Name = "lbl_map";
            this.lbl_map.Size = new System.Drawing.Size(57, 12);
            this.lbl_map.TabIndex = 0;
            this.lbl_map.Text = "地図タイプ:";
            // 
            // cb_map
            // 
            this.cb_map.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_map.FormattingEnabled = true;
            this.cb_map.Location = new System.Drawing.Point(71, 3);
            this.cb_map.Margin = new System.Windows.Forms.Padding(0);
            this.cb_map.Name = "cb_map";
            this.cb_map.Size = new System.Drawing.Size(121, 20);
            this.cb_map.TabIndex = 1;
            this.cb_map.SelectedIndexChanged += new System.EventHandler(this.SelectedMapChanged);
            // 
            // lbl_wb_line_1
            // 
            this.lbl_wb_line_1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_wb_line_1.Location = new System.Drawing.Point(0, 26);
            this.lbl_wb_line_1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_wb_line_1.Name = "lbl_wb_line_1";
            this.lbl_wb_line_1.Size = new System.Drawing.Size(400, 1);
            this.lbl_wb_line_1.TabIndex = 2;
            // 
            // wb
            // 
            this.wb.IsWebBrowserContextMenuEnabled = false;
            this.wb.Location = new System.Drawing.Point(0, 27);
            this.wb.Margin = new System.Windows.Forms.Padding(0);
            this.wb.Name = "wb";
            this.wb.ScriptErrorsSuppressed = true;
            this.wb.ScrollBarsEnabled = false;
            this.wb.Size = new System.Drawing.Size(399, 317);
            this.wb.TabIndex = 3;
            // 
            // lbl_wb_line_2
            // 
            this.lbl_wb_line_2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_wb_line_2.Location = new System.Drawing.Point(0, 344);
            this.lbl_wb_line_2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_wb_line_2.Name = "lbl_wb_line_2";
            this.lbl_wb_line_2.Size = new System.Drawing.Size(400, 1);
            this.lbl_wb_line_2.TabIndex = 4;
            // 
            // lbl_credit_yahoo
            // 
            this.lbl_credit_yahoo.AutoSize = true;
            this.lbl_credit_yahoo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_credit_yahoo.Font = new System.Drawing.Font("MS UI Gothic", 7F);
            this.lbl_credit_yahoo.ForeColor = System.Drawing.Color.DodgerBlue;
            this.lbl_credit_yahoo.Location = new System.Drawing.Point(2, 347);
            this.lbl_credit_yahoo.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_credit_yahoo.Name = "lbl_credit_yahoo";
            this.lbl_credit_yahoo.Size = new System.Drawing.Size(137, 10);
            this.lbl_credit_yahoo.TabIndex = 5;
            this.lbl_credit_yahoo.Text = "Web Services by Yahoo! JAPAN";
            this.lbl_credit_yahoo.Click += new System.EventHandler(this.lbl_credit_yahoo_Click);
            // 
            // sc_main
            // 
            this.sc_main.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.sc_main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_main.IsSplitterFixed = true;
            this.sc_main.Location = new System.Drawing.Point(0, 26);
            this.sc_main.Margin = new System.Windows.Forms.Padding(0);
            this.sc_main.Name = "sc_main";
            this.sc_main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_main.Panel1
            // 
            this.sc_main.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.sc_main.Panel1.Controls.Add(this.lbl_menu_line);
            this.sc_main.Panel1.Controls.Add(this.btn_transceiverconnect);
            this.sc_main.Panel1.Controls.Add(this.btn_transceiversearch);
            this.sc_main.Panel1.Controls.Add(this.btn_transceiveredit);
            this.sc_main.Panel1.Controls.Add(this.btn_groupsetting);
            this.sc_main.Panel1.Controls.Add(this.gb_comport);
            this.sc_main.Panel1.SizeChanged += new System.EventHandler(this.sc_main_Panel1_SizeChanged);
            // 
            // sc_main.Panel2
            // 
            this.sc_main.Panel2.Controls.Add(this.sc_transceiver);
            this.sc_main.Size = new System.Drawing.Size(798, 442);
            this.sc_main.SplitterDistance = 69;
            this.sc_main.SplitterWidth = 1;
            this.sc_main.TabIndex = 1;
            // 
            // sc_transceiver
            // 
            this.sc_transceiver.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_transceiver.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_transceiver.Location = new System.Drawing.Point(0, 0);
            this.sc_transceiver.Margin = new System.Windows.Forms.Padding(0);
            this.sc_transceiver.Name = "sc_transceiver";
            // 
            // sc_transceiver.Panel1
            // 
            this.sc_transceiver.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.sc_transceiver.Panel1.Controls.Add(this.lbl_transceiver);
            this.sc_transceiver.Panel1.Controls.Add(this.lbl_transceiver_line);
            this.sc_transceiver.Panel1.Controls.Add(this.lbl_transceiver_blank);
            this.sc_transceiver.Panel1.Controls.Add(this.tv_transceiver);
            this.sc_transceiver.Panel1.SizeChanged += new System.EventHandler(this.sc_transceiver_Panel1_SizeChanged);
            // 
            // sc_transceiver.Panel2
            // 
            this.sc_transceiver.Panel2.Controls.Add(this.sc_position);
            this.sc_transceiver.Size = new System.Drawing.Size(798, 372);
            this.sc_transceiver.SplitterDistance = 202;
            this.sc_transceiver.SplitterWidth = 1;
            this.sc_transceiver.TabIndex = 2;
            // 
            // sc_position
            // 
            this.sc_position.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_position.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_position.Location = new System.Drawing.Point(0, 0);
            this.sc_position.Margin = new System.Windows.Forms.Padding(0);
            this.sc_position.Name = "sc_position";
            // 
            // sc_position.Panel1
            // 
            this.sc_position.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.sc_position.Panel1.Controls.Add(this.lbl_position1);
            this.sc_position.Panel1.Controls.Add(this.lbl_position_line_1);
            this.sc_position.Panel1.Controls.Add(this.lbl_position_blank);
            this.sc_position.Panel1.Controls.Add(this.tv_position);
            this.sc_position.Panel1.Controls.Add(this.lbl_position_line_2);
            this.sc_position.Panel1.Controls.Add(this.lbl_position2);
            this.sc_position.Panel1.Controls.Add(this.lbl_position_year);
            this.sc_position.Panel1.Controls.Add(this.cb_position_year);
            this.sc_position.Panel1.Controls.Add(this.lbl_position_month);
            this.sc_position.Panel1.Controls.Add(this.cb_position_month);
            this.sc_position.Panel1.SizeChanged += new System.EventHandler(this.sc_position_Panel1_SizeChanged);
            // 
            // sc_position.Panel2
            // 
            this.sc_position.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.sc_position.Panel2.Controls.Add(this.lbl_map);
            this.sc_position.Panel2.Controls.Add(this.cb_map);
            this.sc_position.Panel2.Controls.Add(this.lbl_wb_line_1);
            this.sc_position.Panel2.Controls.Add(this.wb);
            this.sc_position.Panel2.Controls.Add(this.lbl_wb_line_2);
            this.sc_position.Panel2.Controls.Add(this.lbl_credit_yahoo);
            this.sc_position.Panel2.SizeChanged += new System.EventHandler(this.sc_position_Panel2_SizeChanged);
            this.sc_position.Size = new System.Drawing.Size(595, 372);
            this.sc_position.SplitterDistance = 194;
            this.sc_position.SplitterWidth = 1;
            this.sc_position.TabIndex = 3;
            // 
            // tsmi_main_file
            // 
            this.tsmi_main_file.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_main_file_export,
            this.tsmi_main_file_print,
            this.tsmi_main_file_exit});
            this.tsmi_main_file.Name = "tsmi_main_file";
            this.tsmi_main_file.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F;
            this.tsmi_main_file.ShowShortcutKeys = false;
            this.tsmi_main_file.Size = new System.Drawing.Size(70, 19);
            this.tsmi_main_file.Text = "ファイル (&F)";
            // 
            // tsmi_main_file_export
            // 
            this.tsmi_main_file_export.Name = "tsmi_main_file_export";
            this.tsmi_main_file_export.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
            this.tsmi_main_file_export.Size = new System.Drawing.Size(183, 22);
            this.tsmi_main_file_export.Text = "エクスポート (&E)";
            this.tsmi_main_file_export.Click += new System.EventHandler(this.tsmi_main_file_export_Click);
            // 
            // tsmi_main_file_print
            // 
            this.tsmi_main_file_print.Name = "tsmi_main_file_print";
            this.tsmi_main_file_print.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P;
            this.tsmi_main_file_print.Size = new System.Drawing.Size(183, 22);
            this.tsmi_main_file_print.Text = "印刷 (&P)";
            this.tsmi_main_file_print.Click += new System.EventHandler(this.tsmi_main_file_print_Click);
            // 
            // tsmi_main_file_exit
            // 
            this.tsmi_main_file_exit.Name = "tsmi_main_file_exit";
            this.tsmi_main_file_exit.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X;
            this.tsmi_main_file_exit.Size = new System.Drawing.Size(183, 22);
            this.tsmi_main_file_exit.Text = "終了 (&X)";
            this.tsmi_main_file_exit.Click += new System.EventHandler(this.tsmi_main_file_exit_Click);
            // 
            // tsmi_main_file_settings
            // 
            this.tsmi_main_file_settings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_main_file_settings_settings});
            this.tsmi_main_file_settings.Name = "tsmi_main_file_settings";
            this.tsmi_main_file_settings.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S;
            this.tsmi_main_file_settings.ShowShortcutKeys = false;
            this.tsmi_main_file_settings.Size = new System.Drawing.Size(60, 19);
            this.tsmi_main_file_settings.Text = "設定 (&S)";
            // 
            // tsmi_main_file_settings_settings
            // 
            this.tsmi_main_file_settings_settings.Name = "tsmi_main_file_settings_settings";
            this.tsmi_main_file_settings_settings.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.tsmi_main_file_settings_settings.Size = new System.Drawing.Size(154, 22);
            this.tsmi_main_file_settings_settings.Text = "設定 (&S)";
            this.tsmi_main_file_settings_settings.Click += new System.EventHandler(this.tsmi_main_file_settings_settings_Click);
            // 
            // tsmi_main_file_help
            // 
            this.tsmi_main_file_help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_main_file_help_guide,
            this.tsmi_main_file_help_version});
            this.tsmi_main_file_help.Name = "tsmi_main_file_help";
            this.tsmi_main_file_help.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.H;
            this.tsmi_main_file_help.ShowShortcutKeys = false;
            this.tsmi_main_file_help.Size = new System.Drawing.Size(68, 19);
            this.tsmi_main_file_help.Text = "ヘルプ (&H)";
            // 
            // tsmi_main_file_help_guide
            // 
            this.tsmi_main_file_help_guide.Name = "tsmi_main_file_help_guide";
            this.tsmi_main_file_help_guide.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G;
            this.tsmi_main_file_help_guide.Size = new System.Drawing.Size(202, 22);
            this.tsmi_main_file_help_guide.Text = "ご利用ガイド (&G)";
            this.tsmi_main_file_help_guide.Click += new System.EventHandler(this.tsmi_main_file_help_guide_Click);
            // 
            // tsmi_main_file_help_version
            // 
            this.tsmi_main_file_help_version.Name = "tsmi_main_file_help_version";
            this.tsmi_main_file_help_version.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
            this.tsmi_main_file_help_version.Size = new System.Drawing.Size(202, 22);
            this.tsmi_main_file_help_version.Text = "バージョン情報 (&A)";
            this.tsmi_main_file_help_version.Click += new System.EventHandler(this.tsmi_main_file_help_about_Click);
            // 
            // ms_main
            // 
            this.ms_main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_main_file,
            this.tsmi_main_file_settings,
            this.tsmi_main_file_help});
            this.ms_main.Location = new System.Drawing.Point(0, 0);
            this.ms_main.Name = "ms_main";
            this.ms_main.Padding = new System.Windows.Forms.Padding(6, 4, 0, 5);
            this.ms_main.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ms_main.Size = new System.Drawing.Size(798, 28);
            this.ms_main.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            this.ClientSize = new System.Drawing.Size(798, 468);
            this.Controls.Add(this.sc_main);
            this.Controls.Add(this.ms_main);
            this.Icon = global::GP_PV1D.Properties.Resources.draralin;
            this.MainMenuStrip = this.ms_main;
            this.MinimumSize = new System.Drawing.Size(814, 507);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GP-PV1D";
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.cms_group.ResumeLayout(false);
            this.cms_terminal.ResumeLayout(false);
            this.cms_day.ResumeLayout(false);
            this.gb_comport.ResumeLayout(false);
            this.gb_comport.PerformLayout();
            this.sc_main.Panel1.ResumeLayout(false);
            this.sc_main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_main)).EndInit();
            this.sc_main.ResumeLayout(false);
            this.sc_transceiver.Panel1.ResumeLayout(false);
            this.sc_transceiver.Panel1.PerformLayout();
            this.sc_transceiver.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_transceiver)).EndInit();
            this.sc_transceiver.ResumeLayout(false);
            this.sc_position.Panel1.ResumeLayout(false);
            this.sc_position.Panel1.PerformLayout();
            this.sc_position.Panel2.ResumeLayout(false);
            this.sc_position.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_position)).EndInit();
            this.sc_position.ResumeLayout(false);
            this.ms_main.ResumeLayout(false);
            this.ms_main.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cms_group;
        private System.Windows.Forms.ToolStripMenuItem tsmi_group_edit;
        private System.Windows.Forms.ContextMenuStrip cms_terminal;
        private System.Windows.Forms.ToolStripMenuItem tsmi_terminal_edit;
        private System.Windows.Forms.ContextMenuStrip cms_day;
        private System.Windows.Forms.ToolStripMenuItem tsmi_day_delete;
        private System.Windows.Forms.SplitContainer sc_main;
        private System.Windows.Forms.SplitContainer sc_transceiver;
        private System.Windows.Forms.SplitContainer sc_position;
        private System.Windows.Forms.Label lbl_menu_line;
        private System.Windows.Forms.Button btn_transceiverconnect;
        private System.Windows.Forms.Button btn_transceiversearch;
        private System.Windows.Forms.Button btn_groupsetting;
        private System.Windows.Forms.Button btn_transceiveredit;
        private System.Windows.Forms.GroupBox gb_comport;
        private System.Windows.Forms.Label lbl_comport;
        private System.Windows.Forms.ComboBox cb_comport;
        private System.Windows.Forms.Button btn_comportupdate;
        private System.Windows.Forms.Label lbl_transceiver;
        private System.Windows.Forms.Label lbl_transceiver_line;
        private System.Windows.Forms.Label lbl_transceiver_blank;
        private System.Windows.Forms.TreeView tv_transceiver;
        private System.Windows.Forms.Label lbl_position1;
        private System.Windows.Forms.Label lbl_position_line_1;
        private System.Windows.Forms.Label lbl_position_blank;
        private System.Windows.Forms.TreeView tv_position;
        private System.Windows.Forms.Label lbl_position_line_2;
        private System.Windows.Forms.Label lbl_position2;
        private System.Windows.Forms.ComboBox cb_position_year;
        private System.Windows.Forms.Label lbl_position_year;
        private System.Windows.Forms.ComboBox cb_position_month;
        private System.Windows.Forms.Label lbl_position_month;
        private System.Windows.Forms.Label lbl_map;
        private System.Windows.Forms.ComboBox cb_map;
        private System.Windows.Forms.Label lbl_wb_line_1;
        private System.Windows.Forms.WebBrowser wb;
        private System.Windows.Forms.Label lbl_wb_line_2;
        private System.Windows.Forms.Label lbl_credit_yahoo;
        private System.Windows.Forms.ImageList imagelist_transceiver;
        private System.Windows.Forms.ImageList imagelist_position;
        private System.Windows.Forms.ToolStripMenuItem tsmi_terminal_delete;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_export;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_print;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_exit;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_settings;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_settings_settings;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_help;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_help_guide;
        private System.Windows.Forms.ToolStripMenuItem tsmi_main_file_help_version;
        private System.Windows.Forms.MenuStrip ms_main;
    }
}
