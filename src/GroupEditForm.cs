using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GP_PV1D
{
    /// <summary>
    /// グループのエイリアスと所属端末を編集する。The dialog works on a copy of the group, so Cancel
    /// changes nothing; on OK, GetGroupData gives the edited group for TerminalIndex.OverwriteGroup.
    /// </summary>
    public class GroupEditForm : Form
    {
        private GroupData groupdata;
        private TerminalData[] terminals;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_alias;
        private System.Windows.Forms.TextBox tb_alias;
        private System.Windows.Forms.GroupBox gb_terminal;
        private System.Windows.Forms.CheckedListBox clb_terminal;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;

        public GroupEditForm(TerminalIndex argindex, GroupData arggd)
        {
            InitializeComponent();

            groupdata = GroupData.Copy(arggd);
            tb_alias.Text = groupdata.GetAlias();
            this.Text = "グループの編集 (グループ" + groupdata.GetGroupID().ToString() + ")";

            //端末のチェックボックス作成
            terminals = argindex.GetTerminalArray();
            if (terminals == null)
                terminals = new TerminalData[0];
            foreach (TerminalData td in terminals)
            {
                bool member = groupdata.GetTerminal(td.GetManufacturer(), td.GetID()) != null;
                if (td.GetAlias().Length != 0)
                    clb_terminal.Items.Add(td.GetAlias() + "(" + td.GetID().ToString() + ")", member);
                else
                    clb_terminal.Items.Add("ID " + td.GetID().ToString(), member);
            }
        }
        private void btn_ok_Click(object sender, EventArgs e)
        {
            //編集内容をコピーに反映
            groupdata.SetAlias(tb_alias.Text);
            for (int i = 0; i < terminals.Length; i++)
            {
                // The copy's own members are replaced by the index's objects, so an alias edited
                // later shows under the group too.
                groupdata.RemoveTerminal(terminals[i]);
                if (clb_terminal.GetItemChecked(i))
                    groupdata.AddTerminal(terminals[i]);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        public GroupData GetGroupData()
        {
            return groupdata;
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
            this.lbl_alias = new System.Windows.Forms.Label();
            this.tb_alias = new System.Windows.Forms.TextBox();
            this.gb_terminal = new System.Windows.Forms.GroupBox();
            this.clb_terminal = new System.Windows.Forms.CheckedListBox();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.gb_terminal.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_alias
            // 
            this.lbl_alias.AutoSize = true;
            this.lbl_alias.Location = new System.Drawing.Point(10, 16);
            this.lbl_alias.Name = "lbl_alias";
            this.lbl_alias.Size = new System.Drawing.Size(59, 12);
            this.lbl_alias.TabIndex = 0;
            this.lbl_alias.Text = "エイリアス:";
            // 
            // tb_alias
            // 
            this.tb_alias.Location = new System.Drawing.Point(100, 12);
            this.tb_alias.Name = "tb_alias";
            this.tb_alias.Size = new System.Drawing.Size(240, 19);
            this.tb_alias.TabIndex = 1;
            // 
            // gb_terminal
            // 
            this.gb_terminal.Controls.Add(this.clb_terminal);
            this.gb_terminal.Location = new System.Drawing.Point(12, 44);
            this.gb_terminal.Name = "gb_terminal";
            this.gb_terminal.Size = new System.Drawing.Size(328, 200);
            this.gb_terminal.TabIndex = 2;
            this.gb_terminal.TabStop = false;
            this.gb_terminal.Text = "無線機";
            // 
            // clb_terminal
            // 
            this.clb_terminal.CheckOnClick = true;
            this.clb_terminal.FormattingEnabled = true;
            this.clb_terminal.Location = new System.Drawing.Point(10, 20);
            this.clb_terminal.Name = "clb_terminal";
            this.clb_terminal.Size = new System.Drawing.Size(308, 172);
            this.clb_terminal.TabIndex = 0;
            // 
            // btn_ok
            // 
            this.btn_ok.ForeColor = System.Drawing.Color.Black;
            this.btn_ok.Location = new System.Drawing.Point(184, 256);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 3;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.ForeColor = System.Drawing.Color.Black;
            this.btn_cancel.Location = new System.Drawing.Point(265, 256);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 4;
            this.btn_cancel.Text = "キャンセル";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // GroupEditForm
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(352, 291);
            this.Controls.Add(this.lbl_alias);
            this.Controls.Add(this.tb_alias);
            this.Controls.Add(this.gb_terminal);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::GP_PV1D.Properties.Resources.draralin;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupEditForm";
            this.Text = "グループの編集";
            this.gb_terminal.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
