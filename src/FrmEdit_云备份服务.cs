/*
 * Edits the cloud backup account settings held in global_Set. There are two modes: one account and
 * password pair on the first tab, or a grid of accounts, passwords and database names on the
 * second. Load picks the mode by checking whether the stored account string begins with the
 * multi-account marker, and in single mode it removes the grid tab. In single mode, save is
 * enabled only by a successful test call and is disabled again by any edit; in multi mode,
 * selecting the tab enables it. Saving writes back through global_Set.SaveAll_LocalSetting, and
 * grid entries are checked for blanks and duplicates as they are added or edited.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace service_Manage {
    public class FrmEdit_云备份服务 : Form {
        private System.ComponentModel.IContainer components;
        private TextBox txt_卡号测试;
        private TextBox txt_新海卡号;
        private Label label3;
        private Label label4;
        private TextBox txt_新海密码;
        private Button btn_测试;
        private Button btn_取消;
        private Button btn_确定;
        private Label label2;
        private TabControl tab_单或多账号;
        private TabPage tabPage_单账号设置;
        private TabPage tabPage_多账号设置;
        private Button btn_移除账号;
        private DataGridView dgv_多账号;
        private Button btn_添加账号;
        private Button btn_修改账号;
        /// <summary>
        /// These column Names are the keys used by every Cells["账号"], Cells["密码"] and
        /// Cells["数据库名称"] lookup in this form, so renaming a column breaks those lookups at run
        /// time.
        /// </summary>
        private DataGridViewTextBoxColumn 账号;
        private DataGridViewTextBoxColumn 密码;
        private DataGridViewTextBoxColumn 数据库名称;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The cancel button carries DialogResult.Cancel and is also the form's CancelButton, so
        /// Esc closes the dialog with Cancel. The save button has no DialogResult and instead sets
        /// one itself in btn_确定_Click.
        /// </summary>
        private void InitializeComponent() {
            txt_卡号测试 = new TextBox();
            txt_新海卡号 = new TextBox();
            label3 = new Label();
            label4 = new Label();
            txt_新海密码 = new TextBox();
            btn_测试 = new Button();
            btn_取消 = new Button();
            btn_确定 = new Button();
            label2 = new Label();
            tab_单或多账号 = new TabControl();
            tabPage_单账号设置 = new TabPage();
            tabPage_多账号设置 = new TabPage();
            btn_修改账号 = new Button();
            btn_移除账号 = new Button();
            dgv_多账号 = new DataGridView();
            账号 = new DataGridViewTextBoxColumn();
            密码 = new DataGridViewTextBoxColumn();
            数据库名称 = new DataGridViewTextBoxColumn();
            btn_添加账号 = new Button();
            tab_单或多账号.SuspendLayout();
            tabPage_单账号设置.SuspendLayout();
            tabPage_多账号设置.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgv_多账号).BeginInit();
            SuspendLayout();
            // 
            // txt_卡号测试
            // 
            txt_卡号测试.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txt_卡号测试.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            txt_卡号测试.BorderStyle = BorderStyle.FixedSingle;
            txt_卡号测试.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            txt_卡号测试.Location = new System.Drawing.Point(9, 74);
            txt_卡号测试.Multiline = true;
            txt_卡号测试.Name = "txt_卡号测试";
            txt_卡号测试.ReadOnly = true;
            txt_卡号测试.ScrollBars = ScrollBars.Vertical;
            txt_卡号测试.Size = new System.Drawing.Size(491, 141);
            txt_卡号测试.TabIndex = 52;
            txt_卡号测试.Text = "测试信息...\r\n";
            // 
            // txt_新海卡号
            // 
            txt_新海卡号.ImeMode = ImeMode.Off;
            txt_新海卡号.Location = new System.Drawing.Point(83, 16);
            txt_新海卡号.Name = "txt_新海卡号";
            txt_新海卡号.Size = new System.Drawing.Size(130, 23);
            txt_新海卡号.TabIndex = 0;
            txt_新海卡号.TextChanged += txt_新海卡号_TextChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Location = new System.Drawing.Point(49, 19);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(35, 14);
            label3.TabIndex = 48;
            label3.Text = "卡号";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Location = new System.Drawing.Point(49, 49);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(35, 14);
            label4.TabIndex = 47;
            label4.Text = "密码";
            // 
            // txt_新海密码
            // 
            txt_新海密码.ImeMode = ImeMode.Off;
            txt_新海密码.Location = new System.Drawing.Point(83, 45);
            txt_新海密码.Name = "txt_新海密码";
            txt_新海密码.PasswordChar = '*';
            txt_新海密码.Size = new System.Drawing.Size(130, 23);
            txt_新海密码.TabIndex = 1;
            txt_新海密码.TextChanged += txt_新海密码_TextChanged;
            // 
            // btn_测试
            // 
            btn_测试.AccessibleRole = AccessibleRole.PushButton;
            btn_测试.BackColor = System.Drawing.Color.Transparent;
            btn_测试.FlatStyle = FlatStyle.Popup;
            btn_测试.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_测试.Location = new System.Drawing.Point(217, 44);
            btn_测试.Name = "btn_测试";
            btn_测试.Size = new System.Drawing.Size(110, 24);
            btn_测试.TabIndex = 62;
            btn_测试.Text = "测试云备份账号";
            btn_测试.UseVisualStyleBackColor = false;
            btn_测试.Click += btn_测试_Click;
            // 
            // btn_取消
            // 
            btn_取消.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_取消.DialogResult = DialogResult.Cancel;
            btn_取消.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_取消.Location = new System.Drawing.Point(412, 330);
            btn_取消.Name = "btn_取消";
            btn_取消.Size = new System.Drawing.Size(107, 30);
            btn_取消.TabIndex = 3;
            btn_取消.Text = "取消";
            btn_取消.UseVisualStyleBackColor = true;
            btn_取消.Click += btn_取消_Click;
            // 
            // btn_确定
            // 
            btn_确定.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_确定.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_确定.Location = new System.Drawing.Point(299, 330);
            btn_确定.Name = "btn_确定";
            btn_确定.Size = new System.Drawing.Size(107, 30);
            btn_确定.TabIndex = 2;
            btn_确定.Text = "保存";
            btn_确定.UseVisualStyleBackColor = true;
            btn_确定.Click += btn_确定_Click;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label2.Location = new System.Drawing.Point(194, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(93, 20);
            label2.TabIndex = 80;
            label2.Text = "卡号设置";
            label2.MouseDoubleClick += label2_MouseDoubleClick;
            // 
            // tab_单或多账号
            // 
            tab_单或多账号.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tab_单或多账号.Controls.Add(tabPage_单账号设置);
            tab_单或多账号.Controls.Add(tabPage_多账号设置);
            tab_单或多账号.Location = new System.Drawing.Point(5, 46);
            tab_单或多账号.Name = "tab_单或多账号";
            tab_单或多账号.SelectedIndex = 0;
            tab_单或多账号.Size = new System.Drawing.Size(514, 278);
            tab_单或多账号.TabIndex = 81;
            tab_单或多账号.SelectedIndexChanged += tab_单或多账号_SelectedIndexChanged;
            // 
            // tabPage_单账号设置
            // 
            tabPage_单账号设置.Controls.Add(txt_新海卡号);
            tabPage_单账号设置.Controls.Add(btn_测试);
            tabPage_单账号设置.Controls.Add(txt_新海密码);
            tabPage_单账号设置.Controls.Add(label4);
            tabPage_单账号设置.Controls.Add(txt_卡号测试);
            tabPage_单账号设置.Controls.Add(label3);
            tabPage_单账号设置.Location = new System.Drawing.Point(4, 23);
            tabPage_单账号设置.Name = "tabPage_单账号设置";
            tabPage_单账号设置.Padding = new Padding(3);
            tabPage_单账号设置.Size = new System.Drawing.Size(506, 251);
            tabPage_单账号设置.TabIndex = 0;
            tabPage_单账号设置.Text = "单卡号设置";
            tabPage_单账号设置.UseVisualStyleBackColor = true;
            // 
            // tabPage_多账号设置
            // 
            tabPage_多账号设置.Controls.Add(btn_修改账号);
            tabPage_多账号设置.Controls.Add(btn_移除账号);
            tabPage_多账号设置.Controls.Add(dgv_多账号);
            tabPage_多账号设置.Controls.Add(btn_添加账号);
            tabPage_多账号设置.Location = new System.Drawing.Point(4, 21);
            tabPage_多账号设置.Name = "tabPage_多账号设置";
            tabPage_多账号设置.Padding = new Padding(3);
            tabPage_多账号设置.Size = new System.Drawing.Size(506, 253);
            tabPage_多账号设置.TabIndex = 1;
            tabPage_多账号设置.Text = "多卡号设置";
            tabPage_多账号设置.UseVisualStyleBackColor = true;
            // 
            // btn_修改账号
            // 
            btn_修改账号.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_修改账号.FlatStyle = FlatStyle.Flat;
            btn_修改账号.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_修改账号.Location = new System.Drawing.Point(407, 194);
            btn_修改账号.Name = "btn_修改账号";
            btn_修改账号.Size = new System.Drawing.Size(93, 26);
            btn_修改账号.TabIndex = 3;
            btn_修改账号.Text = "修改卡号...";
            btn_修改账号.UseVisualStyleBackColor = true;
            btn_修改账号.Click += btn_修改账号_Click;
            // 
            // btn_移除账号
            // 
            btn_移除账号.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_移除账号.FlatStyle = FlatStyle.Flat;
            btn_移除账号.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_移除账号.Location = new System.Drawing.Point(105, 194);
            btn_移除账号.Name = "btn_移除账号";
            btn_移除账号.Size = new System.Drawing.Size(93, 26);
            btn_移除账号.TabIndex = 2;
            btn_移除账号.Text = "移除卡号";
            btn_移除账号.UseVisualStyleBackColor = true;
            btn_移除账号.Click += btn_移除账号_Click;
            // 
            // dgv_多账号
            // 
            dgv_多账号.AllowUserToAddRows = false;
            dgv_多账号.AllowUserToDeleteRows = false;
            dgv_多账号.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv_多账号.ColumnHeadersHeight = 25;
            dgv_多账号.Columns.AddRange(new DataGridViewColumn[] { 账号, 密码, 数据库名称 });
            dgv_多账号.Location = new System.Drawing.Point(6, 6);
            dgv_多账号.MultiSelect = false;
            dgv_多账号.Name = "dgv_多账号";
            dgv_多账号.ReadOnly = true;
            dgv_多账号.RowHeadersWidth = 25;
            dgv_多账号.RowTemplate.Height = 23;
            dgv_多账号.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_多账号.Size = new System.Drawing.Size(494, 180);
            dgv_多账号.TabIndex = 0;
            dgv_多账号.CellDoubleClick += dgv_多账号_CellDoubleClick;
            // 
            // 账号
            // 
            账号.HeaderText = "卡号";
            账号.Name = "账号";
            账号.ReadOnly = true;
            账号.Width = 220;
            // 
            // 密码
            // 
            密码.HeaderText = "密码";
            密码.Name = "密码";
            密码.ReadOnly = true;
            密码.Width = 120;
            // 
            // 数据库名称
            // 
            数据库名称.HeaderText = "数据库名称";
            数据库名称.Name = "数据库名称";
            数据库名称.ReadOnly = true;
            // 
            // btn_添加账号
            // 
            btn_添加账号.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_添加账号.FlatStyle = FlatStyle.Flat;
            btn_添加账号.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            btn_添加账号.Location = new System.Drawing.Point(6, 194);
            btn_添加账号.Name = "btn_添加账号";
            btn_添加账号.Size = new System.Drawing.Size(93, 26);
            btn_添加账号.TabIndex = 0;
            btn_添加账号.Text = "添加卡号...";
            btn_添加账号.UseVisualStyleBackColor = true;
            btn_添加账号.Click += btn_添加账号_Click;
            // 
            // FrmEdit_云备份服务
            // 
            CancelButton = btn_取消;
            ClientSize = new System.Drawing.Size(523, 372);
            Controls.Add(tab_单或多账号);
            Controls.Add(label2);
            Controls.Add(btn_取消);
            Controls.Add(btn_确定);
            Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            MinimizeBox = false;
            Name = "FrmEdit_云备份服务";
            StartPosition = FormStartPosition.CenterScreen;
            Load += FrmEdit_新海卡号服务_Load;
            tab_单或多账号.ResumeLayout(false);
            tabPage_单账号设置.ResumeLayout(false);
            tabPage_单账号设置.PerformLayout();
            tabPage_多账号设置.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgv_多账号).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        public FrmEdit_云备份服务() {
            InitializeComponent();
        }

        /// <summary>
        /// Multi mode is stored as comma lists whose first element is the marker. Single mode is
        /// stored as a plain account and password.
        /// </summary>
        private void FrmEdit_新海卡号服务_Load(object sender, EventArgs e) {
            if (!global_Set.Cloud_卡号.StartsWith(global_Set._str_多账号标志)) {
                // Assigning non-empty text raises TextChanged, which disables save until a test
                // passes.
                txt_新海卡号.Text = global_Set.Cloud_卡号;
                txt_新海密码.Text = global_Set.Cloud_密码;
                tab_单或多账号.SelectedIndex = 0;
                // The removed tab can be brought back only by the gesture handled in
                // label2_MouseDoubleClick.
                tab_单或多账号.TabPages.Remove(tabPage_多账号设置);
            } else {
                string[] str_卡号_s = global_Set.Cloud_卡号.Split(',');
                string[] str_密码_s = global_Set.Cloud_密码.Split(',');
                string[] str_数据库_s = global_Set.sIniDataBase.Split(',');
                // Element 0 is the marker, so there is one row fewer than split parts. For
                // example, marker + ",A,B" splits into three parts and yields rows A and B.
                dgv_多账号.Rows.Add(str_卡号_s.Length - 1);
                for (int i = 0; i < str_卡号_s.Length - 1; i++) {
                    dgv_多账号.Rows[i].Cells["账号"].Value = str_卡号_s[i + 1];
                    dgv_多账号.Rows[i].Cells["密码"].Value = str_密码_s[i + 1];
                    // Database names are filled in only when their list has as many parts as the
                    // account list. Otherwise the column stays blank and save will reject those
                    // rows.
                    if (str_数据库_s.Length == str_卡号_s.Length)
                    {
                        dgv_多账号.Rows[i].Cells["数据库名称"].Value = str_数据库_s[i + 1];
                    }
                }
                // The tab starts at index 0, so this change raises SelectedIndexChanged, which
                // enables save.
                tab_单或多账号.SelectedIndex = 1;
            }
        }

        private void btn_测试_Click(object sender, EventArgs e) {
            txt_卡号测试.Text = "测试卡号及密码 ...";
            // The following call runs on the UI thread, so the box is repainted now rather than
            // after the call returns.
            txt_卡号测试.Refresh();
            string str_错误说明 = "";
            List<CloudServerInfo> li_能提供备份服务的服务器ip = Biz_Common.Get_UserCloudServers(txt_新海卡号.Text, txt_新海密码.Text, ref str_错误说明);
            // Failure is detected only by a non-empty error text, not by the returned list.
            if (str_错误说明 != "") {
                txt_卡号测试.Text += "失败：" + str_错误说明 + "\r\n";
                return;
            }
            txt_卡号测试.Text += "成功\r\n";
            txt_卡号测试.Text += "显示查询结果...";
            txt_卡号测试.Refresh();
            System.Threading.Thread.Sleep(100);
            // A null list with no error text leaves save disabled.
            if (li_能提供备份服务的服务器ip != null) {
                txt_卡号测试.Text += "网络备份地址个数 = " + li_能提供备份服务的服务器ip.Count + " 个\r\n";
                btn_确定.Enabled = true;
            }
        }

        private void btn_取消_Click(object sender, EventArgs e) {
            Close();
        }
        /// <summary>
        /// The globals are assigned before saving, so if the save fails global_Set still holds the
        /// new values.
        /// </summary>
        private bool Save_本地配置文件(string str_卡号, string str_密码) {
            global_Set.Cloud_卡号 = str_卡号;
            global_Set.Cloud_密码 = str_密码;
            if (!global_Set.SaveAll_LocalSetting()) {
                return false;
            }
            return true;
        }
        private bool Save_本地配置文件(string str_卡号, string str_密码, string str_数据库名称) {
            global_Set.Cloud_卡号 = str_卡号;
            global_Set.Cloud_密码 = str_密码;
            global_Set.sIniDataBase = str_数据库名称;
            if (!global_Set.SaveAll_LocalSetting()) {
                return false;
            }
            return true;
        }
        private void btn_确定_Click(object sender, EventArgs e) {
            //检查多账号中的 所有 数据库名称是否正确。
            string strError = "";
            // This check runs before saving, so nothing is written when it rejects. It runs over
            // the grid rows whichever tab is selected.
            for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                string s_卡号 = DataType.string_from_obj(dgv_多账号.Rows[i].Cells["账号"].Value);
                string s_数据库 = DataType.string_from_obj(dgv_多账号.Rows[i].Cells["数据库名称"].Value).Trim();
                if (s_数据库 == "" || s_数据库.Contains("__ini__")) {
                    strError += "\r\n新海卡号: " + s_卡号 + " 所对应的数据库名称不正确。";
                }
            }
            if (strError != "") {
                MessageBox.Show(strError);
                return;
            }
            bool b_保存 = false;
            if (tab_单或多账号.SelectedTab == tabPage_多账号设置) {
                // Multi mode requires at least two rows.
                if (dgv_多账号.Rows.Count < 2) {
                    MessageBox.Show("使用多账号时，必须设置两个或更多账号，否则请使用单账号");
                    return;
                }
                // Each string starts with the marker and gains ",value" per row in grid order, for
                // example marker,A,B, which is the layout Load reads back by skipping element 0.
                // Values therefore must not contain commas.
                string str_卡号 = global_Set._str_多账号标志;
                string str_密码 = global_Set._str_多账号标志;
                string str_数据库 = global_Set._str_多账号标志;
                for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                    str_卡号 += "," + DataType.string_from_obj(dgv_多账号.Rows[i].Cells["账号"].Value);
                    str_密码 += "," + DataType.string_from_obj(dgv_多账号.Rows[i].Cells["密码"].Value);
                    string s_数据库 = DataType.string_from_obj(dgv_多账号.Rows[i].Cells["数据库名称"].Value).Trim();
                    if (s_数据库 == "") {
                        // The check above has already refused a blank name, so "__ini__" is
                        // not saved from here.
                        s_数据库 = "__ini__";
                    }
                    str_数据库 += "," + s_数据库;
                }
                b_保存 = Save_本地配置文件(str_卡号, str_密码, str_数据库);
            } else {
                b_保存 = Save_本地配置文件(txt_新海卡号.Text, txt_新海密码.Text);
            }
            if (!b_保存) {
                // Setting None keeps the dialog open after the error message.
                DialogResult = System.Windows.Forms.DialogResult.None;
                MessageBox.Show("保存配置出错");
                return;
            }
            // Setting OK closes the modal dialog and reports success to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;

        }

        /// <summary>
        /// Any edit to the single-account fields invalidates the last test result.
        /// </summary>
        private void txt_新海卡号_TextChanged(object sender, EventArgs e) {
            btn_确定.Enabled = false;
        }

        private void txt_新海密码_TextChanged(object sender, EventArgs e) {
            btn_确定.Enabled = false;
        }

        private void btn_添加账号_Click(object sender, EventArgs e) {
            FrmD_编辑卡号 frmD = new FrmD_编辑卡号();
            if (frmD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;
            if (frmD.txt_新海密码.Text.Trim() == "" || frmD.txt_新海卡号.Text.Trim() == "") {
                MessageBox.Show("账号、密码不允许为空");
                return;
            }
            // Duplicates are found by an exact, case-sensitive match on the untrimmed text, so "
            // A" and "A" count as different accounts.
            if (test_is新增账号重复(frmD.txt_新海卡号.Text)) {
                MessageBox.Show("账号重复，不能添加");
                return;
            }
            if (frmD.cb_数据库名称.Text.Trim() == "") {
                MessageBox.Show("数据库名称不允许为空。");
                return;
            }
            if (test_is新增数据库名称重复(frmD.cb_数据库名称.Text)) {
                MessageBox.Show("数据库名称重复，不能添加");
                return;
            }
            // The new row is appended, so its index is Count - 1.
            dgv_多账号.Rows.Add();
            dgv_多账号.Rows[dgv_多账号.Rows.Count-1].Cells["账号"].Value = frmD.txt_新海卡号.Text;
            dgv_多账号.Rows[dgv_多账号.Rows.Count - 1].Cells["密码"].Value = frmD.txt_新海密码.Text;
            dgv_多账号.Rows[dgv_多账号.Rows.Count - 1].Cells["数据库名称"].Value = frmD.cb_数据库名称.Text;
        }
        private void btn_移除账号_Click(object sender, EventArgs e) {
            // CurrentRow is null when the grid is empty.
            if (dgv_多账号.CurrentRow == null) return;
            if (MessageBox.Show("确认移除当前账号吗？", "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel) return;
            dgv_多账号.Rows.Remove(dgv_多账号.CurrentRow);
        }

        private void btn_修改账号_Click(object sender, EventArgs e) {
            if (dgv_多账号.CurrentRow == null) return;
            string str_old账号 = DataType.string_from_obj(dgv_多账号.CurrentRow.Cells["账号"].Value);
            string str_old密码 = DataType.string_from_obj(dgv_多账号.CurrentRow.Cells["密码"].Value);
            string str_old数据库名称 = DataType.string_from_obj(dgv_多账号.CurrentRow.Cells["数据库名称"].Value);
            FrmD_编辑卡号 frmD = new FrmD_编辑卡号();
            frmD.txt_新海卡号.Text = str_old账号;
            frmD.txt_新海密码.Text = str_old密码;
            frmD.cb_数据库名称.Text = str_old数据库名称;
            // The account box is read-only, so the edit normally changes only the password and
            // database name.
            frmD.txt_新海卡号.ReadOnly = true;
            if (frmD.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) {
                return;
            }
            if (frmD.txt_新海密码.Text.Trim() == "" || frmD.txt_新海卡号.Text.Trim() == "") {
                MessageBox.Show("账号、密码不允许为空");
                return;
            }
            // Because the account cannot be edited, new and old values usually match here and the
            // check returns false.
            if (test_is修改账号重复(frmD.txt_新海卡号.Text, str_old账号)) {
                MessageBox.Show("账号重复，不能修改");
                return;
            }
            if (test_is修改数据库名称重复(frmD.cb_数据库名称.Text,str_old数据库名称)) {
                MessageBox.Show("数据库名称重复，不能添加");
                return;
            }
            if (frmD.cb_数据库名称.Text.Trim() == "") {
                MessageBox.Show("数据库名称不允许为空。");
                return;
            }
            dgv_多账号.CurrentRow.Cells["账号"].Value = frmD.txt_新海卡号.Text;
            dgv_多账号.CurrentRow.Cells["密码"].Value = frmD.txt_新海密码.Text;
            dgv_多账号.CurrentRow.Cells["数据库名称"].Value = frmD.cb_数据库名称.Text;
        }

        /// <summary>
        /// Double-clicking a row goes through the same checks as the edit button.
        /// </summary>
        private void dgv_多账号_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            btn_修改账号.PerformClick();
        }
        //新增卡号中是否已经有 str_new卡号
        private bool test_is新增账号重复(string str_new账号) {
            if (dgv_多账号.Rows.Count < 1) return false;
            for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                if (str_new账号 == DataType.string_from_obj(dgv_多账号.Rows[i].Cells["账号"].Value)) {
                    return true;
                }
            }
            return false;
        }
        //修改卡号中是否已经有 str_new卡号
        private bool test_is修改账号重复(string str_new账号, string str_old账号) {
            if (dgv_多账号.Rows.Count < 1) return false;
            if (str_new账号 == str_old账号) return false;//新卡号和旧的一样，就不用改变，也不用比较了
            for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                if (str_new账号 == DataType.string_from_obj(dgv_多账号.Rows[i].Cells["账号"].Value)) {
                    return true;
                }
            }
            return false;
        }
        //新增卡号中的数据库名称是否已经有 str_New数据库名称
        private bool test_is新增数据库名称重复(string str_New数据库名称) {
            if (dgv_多账号.Rows.Count < 1) return false;
            for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                if (str_New数据库名称 == DataType.string_from_obj(dgv_多账号.Rows[i].Cells["数据库名称"].Value)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This mirrors the account check. With names X and Y, changing X to Y returns true, and
        /// keeping X returns false.
        /// </summary>
        private bool test_is修改数据库名称重复(string str_New数据库名称, string str_old数据库名称) {
            if (dgv_多账号.Rows.Count < 1) return false;
            if (str_New数据库名称 == str_old数据库名称) return false;//新数据库名称和旧的一样，就不用改变，也不用比较了
            for (int i = 0; i < dgv_多账号.Rows.Count; i++) {
                if (str_New数据库名称 == DataType.string_from_obj(dgv_多账号.Rows[i].Cells["数据库名称"].Value)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A single-account save must be preceded by a fresh test, so entering that tab disables
        /// save. Grid rows are checked at save time instead.
        /// </summary>
        private void tab_单或多账号_SelectedIndexChanged(object sender, EventArgs e) {
            if (tab_单或多账号.SelectedTab == tabPage_单账号设置) {
                btn_确定.Enabled = false;
            }
            if (tab_单或多账号.SelectedTab == tabPage_多账号设置) {
                btn_确定.Enabled = true;
            }
        }

        /// <summary>
        /// Only a right-button double-click within the top-left 15×15 pixels of the title label
        /// re-adds the grid tab that Load removed, which lets a single-account setup switch to
        /// multi mode.
        /// </summary>
        private void label2_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right && e.X < 15 && e.Y < 15) {
                if (!tab_单或多账号.TabPages.Contains(tabPage_多账号设置)) {
                    tab_单或多账号.TabPages.Add(tabPage_多账号设置);
                }
            }
        }
    }
    /// <summary>
    /// Holds one server entry in the list returned by Biz_Common.Get_UserCloudServers. This form
    /// uses only the list's count.
    /// </summary>
    public class CloudServerInfo {
        public int int_备份方案ID = 0;
        public int int_自动编号ID = 0;
        public string str_Ftp账号 = "";
        public string str_Ftp密码 = "";
        public string str_备份服务器IP = "";
        public int int_是否开启 = 1;
        public string str_备注 = "";
    }
}
