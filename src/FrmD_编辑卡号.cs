/*
 * Dialog for adding or editing a card number and password along with the name of a local SQL
 * Server database. The caller may prefill the public text boxes and _str_数据库名称, and the caption
 * then reads as edit rather than add. Changing either text box disables OK until the test button
 * fetches the card's cloud server list without error. OK still keeps the dialog open unless both
 * inputs are long enough, contain no comma, and a database has been shown from the list loaded by
 * the refresh button. On acceptance, the chosen name is copied to _str_数据库名称.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// 编辑卡号
    /// </summary>
    public partial class FrmD_编辑卡号 : Form
    {
        /// <summary>
        /// Used both ways: read on refresh to preselect a database, and overwritten with the
        /// selected name when OK is accepted.
        /// </summary>
        public string _str_数据库名称 = "";
        /// <summary>
        /// 编辑卡号
        /// </summary>
        public FrmD_编辑卡号()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 界面加载
        /// </summary>
        private void FrmD_编辑卡号_Load(object sender, EventArgs e)
        {
            // Runs after the caller has filled the text boxes, so a prefilled card means an
            // existing entry is being edited.
            if (this.txt_新海卡号.Text != "")
            {
                this.lb_Caption.Text = "修改卡号";
            }
            else
            {
                this.lb_Caption.Text = "添加卡号";
            }
        }
        /// <summary>
        /// 点击确定按钮
        /// </summary>
        private void btn_确定_Click(object sender, EventArgs e)
        {
            // Trimmed lengths must be at least 4 characters for the card and 3 for the password.
            // Setting DialogResult to None cancels the OK result the button would otherwise close
            // the dialog with.
            if (this.txt_新海卡号.Text.Trim().Length < 4 || this.txt_新海密码.Text.Trim().Length < 3)
            {
                MessageBox.Show("卡号或密码太短");
                this.DialogResult = DialogResult.None;
                return;
            }
            // The multi-account settings keep the cards and the passwords as comma-separated
            // lists, so neither may contain a comma.
            if (this.txt_新海卡号.Text.Contains(",") || this.txt_新海密码.Text.Contains(","))
            {
                MessageBox.Show("新海卡号、密码不能包含逗号等字符");
                this.DialogResult = DialogResult.None;
                return;
            }

            // DataSource is set only by the refresh button, so OK is refused until the list has
            // been loaded and an entry is shown.
            if (cb_数据库名称.DataSource == null || cb_数据库名称.Text.Trim() == "")
            {
                MessageBox.Show("请首先刷新数据库名称。");
                DialogResult = DialogResult.None;
                return;
            }
            _str_数据库名称 = cb_数据库名称.Text;
        }
        /// <summary>
        /// 点击测试卡号按钮
        /// </summary>
        private void btn_测试_Click(object sender, EventArgs e)
        {
            this.txt_卡号测试.Text = "测试卡号及密码 ...";
            // Refresh repaints the box before the lookup below, which runs on the UI thread and
            // blocks it.
            this.txt_卡号测试.Refresh();
            string _return_Err="";
            List<CloudServerInfo> li_能提供备份服务的服务器ip = Biz_Common.Get_UserCloudServers(
                this.txt_新海卡号.Text,this.txt_新海密码.Text
                , ref _return_Err);
            // On error the method returns without enabling OK.
            if (_return_Err != "")
            {
                this.txt_卡号测试.Text += "失败：" + _return_Err + "\r\n";
                return;
            }
            this.txt_卡号测试.Text += "成功\r\n";
            this.txt_卡号测试.Text += "显示查询结果...";
            this.txt_卡号测试.Refresh();
            System.Threading.Thread.Sleep(100);
            if (li_能提供备份服务的服务器ip != null)
            {
                this.txt_卡号测试.Text += "网络备份地址个数 = " + li_能提供备份服务的服务器ip.Count.ToString() + " 个\r\n";
            }
            this.btn_确定.Enabled = true;
        }
        /// <summary>
        /// 卡号发生修改
        /// </summary>
        private void txt_新海卡号_TextChanged(object sender, EventArgs e)
        {
            // Any edit invalidates an earlier successful test; only btn_测试_Click enables OK again.
            this.btn_确定.Enabled = false;
        }
        /// <summary>
        /// 密码发生修改
        /// </summary>
        private void txt_新海密码_TextChanged(object sender, EventArgs e)
        {
            this.btn_确定.Enabled = false;
        }
        /// <summary>
        /// 刷新点击按钮
        /// </summary>
        private void btn_刷新数据库名称列表_Click(object sender, EventArgs e)
        {
            // 刷新数据库列表
            this.cb_数据库名称.DataSource = null;
            // Targets the server on this machine (".") with the stored instance, login and
            // password, starting in master so the database list can be read.
            Database.ConnectMsg pConn = new Database.ConnectMsg();
            pConn.sServerName = ".";
            pConn.str_数据库实例名 = global_Set.str_实例名或端口号;
            pConn.sLoginName = global_Set.sLoginName;
            pConn.sPassword = global_Set.sPassword;
            pConn.sIniDataBase = "master";

            // An open shared connection is closed before IniConnect is asked to connect with these
            // settings.
            if (Database.base_db.dbFunction.DbConnect1 != null && Database.base_db.dbFunction.DbConnect1.State == ConnectionState.Open)
            {
                Database.base_db.dbFunction.DbConnect1.Close();
            }
            if (!Database.base_db.dbFunction.IniConnect(pConn))
            {
                MessageBox.Show("数据库连接失败,请首先进行数据库连接设置。");
                return;
            }

            DataSet TempDataSet = null;
            // Lists user databases by excluding the four system databases. Only the name column is
            // bound to the combo box.
            string  Sql = "\r\nSelect name,crdate,filename From sysdatabases\r\n Where name not in('master','model','tempdb','msdb')\r\n";
            try
            {
                TempDataSet = Database.base_db.dbFunction.GetDataSet(Sql);
            }
            catch
            {
                MessageBox.Show("数据库连接失败,请首先进行数据库连接设置。");
                return;
            }

            if (TempDataSet != null)
            {
                this.cb_数据库名称.DataSource = TempDataSet.Tables[0];
                this.cb_数据库名称.DisplayMember = "name";
                this.cb_数据库名称.ValueMember = "name";
                // Selects the first row, then tries to replace it with the name chosen earlier, or
                // with the global default when none was chosen.
                this.cb_数据库名称.SelectedIndex = 0;
                if (_str_数据库名称 != "")
                {
                    cb_数据库名称.Text = _str_数据库名称;
                }
                else
                {
                    this.cb_数据库名称.Text = global_Set.sIniDataBase;
                }
            }
        }
    }
}
