/*
 * Edits a list of tile server strings. The constructor fills the list box from the array passed
 * in, and Add and Remove change its entries. Get_OSMServers copies the entries out as a new array.
 * OK and Cancel only set DialogResult and close the form, so the edited list is kept only if the
 * caller reads it back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GP_PV1D
{
    /// <summary>
    /// OpenStreetMapのタイルサーバーリストを編集する。The list is handed in and read back through
    /// Get_OSMServers; the settings are not touched here.
    /// </summary>
    public class TileServerForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_server;
        private System.Windows.Forms.ListBox lb_server;
        private System.Windows.Forms.TextBox tb_server;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.Button btn_remove;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;

        /// <summary>
        /// A null array leaves the list empty. Entries are added as given, without trimming or
        /// checks for duplicates.
        /// </summary>
        public TileServerForm(string[] argservers)
        {
            InitializeComponent();

            //サーバーリスト作成
            if (argservers != null)
                foreach (string server in argservers)
                    lb_server.Items.Add(server);
        }
        /// <summary>
        /// Trimming happens before the length check, so "  a " is added as "a". Duplicates are
        /// accepted.
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            // An empty entry is not added.
            string server = tb_server.Text.Trim();
            if (server.Length == 0)
                return;
            lb_server.Items.Add(server);
            tb_server.Clear();
        }
        private void btn_remove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the check skips the removal in that
            // case.
            if (lb_server.SelectedIndex >= 0)
                lb_server.Items.RemoveAt(lb_server.SelectedIndex);
        }
        private void btn_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Entries come back in list order. An empty list gives a zero-length array, not null.
        /// </summary>
        public string[] Get_OSMServers()
        {
            string[] ret = new string[lb_server.Items.Count];
            for (int i = 0; i < lb_server.Items.Count; i++)
                ret[i] = lb_server.Items[i].ToString();
            return ret;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_server = new System.Windows.Forms.Label();
            this.lb_server = new System.Windows.Forms.ListBox();
            this.tb_server = new System.Windows.Forms.TextBox();
            this.btn_add = new System.Windows.Forms.Button();
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_server
            // 
            this.lbl_server.AutoSize = true;
            this.lbl_server.Location = new System.Drawing.Point(10, 10);
            this.lbl_server.Name = "lbl_server";
            this.lbl_server.Size = new System.Drawing.Size(230, 12);
            this.lbl_server.TabIndex = 0;
            this.lbl_server.Text = "タイルサーバー ({z}/{x}/{y} を含むURL):";
            // 
            // lb_server
            // 
            this.lb_server.FormattingEnabled = true;
            this.lb_server.HorizontalScrollbar = true;
            this.lb_server.Location = new System.Drawing.Point(12, 30);
            this.lb_server.Name = "lb_server";
            this.lb_server.Size = new System.Drawing.Size(400, 124);
            this.lb_server.TabIndex = 1;
            // 
            // tb_server
            // 
            this.tb_server.Location = new System.Drawing.Point(12, 164);
            this.tb_server.Name = "tb_server";
            this.tb_server.Size = new System.Drawing.Size(400, 19);
            this.tb_server.TabIndex = 2;
            // 
            // btn_add
            // 
            this.btn_add.Location = new System.Drawing.Point(256, 192);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(75, 23);
            this.btn_add.TabIndex = 3;
            this.btn_add.Text = "追加";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // btn_remove
            // 
            this.btn_remove.Location = new System.Drawing.Point(337, 192);
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.Size = new System.Drawing.Size(75, 23);
            this.btn_remove.TabIndex = 4;
            this.btn_remove.Text = "削除";
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Location = new System.Drawing.Point(256, 236);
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
            this.btn_cancel.Location = new System.Drawing.Point(337, 236);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.Text = "キャンセル";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // TileServerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(424, 271);
            this.Controls.Add(this.lbl_server);
            this.Controls.Add(this.lb_server);
            this.Controls.Add(this.tb_server);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.btn_remove);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::GP_PV1D.Properties.Resources.draralin;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TileServerForm";
            this.Text = "OSMタイルサーバーリスト編集";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
