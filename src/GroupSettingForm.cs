using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GP_PV1D
{
    /// <summary>
    /// グループの追加・編集・削除。The index is changed directly; the caller saves it and rebuilds
    /// the tree when the dialog closes.
    /// </summary>
    public class GroupSettingForm : Form
    {
        private TerminalIndex terminalindex;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_group;
        private System.Windows.Forms.ListBox lb_group;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.Button btn_edit;
        private System.Windows.Forms.Button btn_remove;
        private System.Windows.Forms.Button btn_close;

        public GroupSettingForm(TerminalIndex argindex)
        {
            terminalindex = argindex;
            InitializeComponent();
            UpdateGroupList(0);
        }

        /// <summary>
        /// グループ一覧を再構築する。The list follows GetGroupArray, so a row's index is the
        /// group's position in that array.
        /// </summary>
        private void UpdateGroupList(int argselect)
        {
            lb_group.Items.Clear();
            GroupData[] groups = terminalindex.GetGroupArray();
            if (groups == null)
                return;
            foreach (GroupData gd in groups)
            {
                if (gd.GetAlias().Length != 0)
                    lb_group.Items.Add(gd.GetAlias());
                else
                    lb_group.Items.Add("グループ" + gd.GetGroupID().ToString());
            }
            if (argselect >= 0 && argselect < lb_group.Items.Count)
                lb_group.SelectedIndex = argselect;
        }

        private GroupData GetSelectedGroup()
        {
            GroupData[] groups = terminalindex.GetGroupArray();
            if (groups == null || lb_group.SelectedIndex < 0 || lb_group.SelectedIndex >= groups.Length)
            {
                MessageBox.Show(this, "グループを選択してください。", "GP-PV1D", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return groups[lb_group.SelectedIndex];
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            GroupData gd = terminalindex.AddGroup();
            if (gd == null)
            {
                MessageBox.Show(this, "これ以上グループを追加できません。", "GP-PV1D", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // IDs are dense from 0, so the new group's ID is its row.
            UpdateGroupList((int)gd.GetGroupID());
        }
        private void btn_edit_Click(object sender, EventArgs e)
        {
            GroupData gd = GetSelectedGroup();
            if (gd == null)
                return;
            int select = lb_group.SelectedIndex;
            GroupEditForm editform = new GroupEditForm(terminalindex, gd);
            if (editform.ShowDialog(this) == DialogResult.OK)
            {
                terminalindex.OverwriteGroup(editform.GetGroupData());
                UpdateGroupList(select);
            }
        }
        private void btn_remove_Click(object sender, EventArgs e)
        {
            GroupData gd = GetSelectedGroup();
            if (gd == null)
                return;
            // RemoveGroup refuses a group that still holds terminals.
            if (!terminalindex.RemoveGroup(gd.GetGroupID()))
            {
                MessageBox.Show(this, "無線機が所属しているグループは削除できません。", "GP-PV1D", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UpdateGroupList(lb_group.SelectedIndex - 1);
        }
        private void btn_close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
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
            this.lbl_group = new System.Windows.Forms.Label();
            this.lb_group = new System.Windows.Forms.ListBox();
            this.btn_add = new System.Windows.Forms.Button();
            this.btn_edit = new System.Windows.Forms.Button();
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_group
            // 
            this.lbl_group.AutoSize = true;
            this.lbl_group.Location = new System.Drawing.Point(10, 10);
            this.lbl_group.Name = "lbl_group";
            this.lbl_group.Size = new System.Drawing.Size(71, 12);
            this.lbl_group.TabIndex = 0;
            this.lbl_group.Text = "グループ一覧:";
            // 
            // lb_group
            // 
            this.lb_group.FormattingEnabled = true;
            this.lb_group.Location = new System.Drawing.Point(12, 30);
            this.lb_group.Name = "lb_group";
            this.lb_group.Size = new System.Drawing.Size(220, 208);
            this.lb_group.TabIndex = 1;
            // 
            // btn_add
            // 
            this.btn_add.ForeColor = System.Drawing.Color.Black;
            this.btn_add.Location = new System.Drawing.Point(244, 30);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(75, 23);
            this.btn_add.TabIndex = 2;
            this.btn_add.Text = "追加";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // btn_edit
            // 
            this.btn_edit.ForeColor = System.Drawing.Color.Black;
            this.btn_edit.Location = new System.Drawing.Point(244, 60);
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.Size = new System.Drawing.Size(75, 23);
            this.btn_edit.TabIndex = 3;
            this.btn_edit.Text = "編集";
            this.btn_edit.UseVisualStyleBackColor = true;
            this.btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // btn_remove
            // 
            this.btn_remove.ForeColor = System.Drawing.Color.Black;
            this.btn_remove.Location = new System.Drawing.Point(244, 90);
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.Size = new System.Drawing.Size(75, 23);
            this.btn_remove.TabIndex = 4;
            this.btn_remove.Text = "削除";
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_close.ForeColor = System.Drawing.Color.Black;
            this.btn_close.Location = new System.Drawing.Point(244, 215);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(75, 23);
            this.btn_close.TabIndex = 5;
            this.btn_close.Text = "閉じる";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // GroupSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(331, 250);
            this.Controls.Add(this.lbl_group);
            this.Controls.Add(this.lb_group);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.btn_edit);
            this.Controls.Add(this.btn_remove);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::GP_PV1D.Properties.Resources.draralin;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupSettingForm";
            this.Text = "グループ設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
