/*
 * Drives the account and password windows through the Ui helper and checks what ends up in
 * global_Set, both in memory and after LoadAll_LocalSetting reloads the saved settings. Each test
 * starts with Ui.Reset and sets up the settings it needs. Ui.Messages collects the message texts
 * shown, and tests compare them in order. Cards 10001 and 20002, with passwords pw10001 and
 * pw20002, are the accounts treated as valid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace service_Manage.Tests
{
    /// <summary>
    /// The start, and the windows that set the cloud accounts and the security password.
    /// </summary>
    public class AccountFormsTests
    {
        static void NoAccount()
        {
            // Clears both account fields, sets a fixed marker database name, and saves, so a
            // reload sees no account configured.
            global_Set.Cloud_卡号 = "";
            global_Set.Cloud_密码 = "";
            global_Set.sIniDataBase = "__ini__";
            global_Set.SaveAll_LocalSetting();
        }

        /// <summary>Fills FrmD_编辑卡号 as the user does: test the card, refresh the databases, pick one, OK.</summary>
        static void FillCard(FrmD_编辑卡号 dialog, string card, string password, string database)
        {
            // The card and password are typed first because the card test and the list refresh use
            // them; OK is pressed only after a database from the refreshed list is chosen.
            dialog.txt_新海卡号.Text = card;
            dialog.txt_新海密码.Text = password;
            Ui.Click(dialog, "btn_测试");
            Ui.Click(dialog, "btn_刷新数据库名称列表");
            dialog.cb_数据库名称.Text = database;
            Ui.Click(dialog, "btn_确定");
        }

        [Fact]
        public void The_start_opens_the_named_window_with_what_the_last_window_saved()
        {
            Ui.Reset();
            // Saves a security password through the dialog; overwriting the in-memory value
            // afterwards means only the reload at start can bring back the saved one.
            FrmD_修改安全认证密码 saving = Ui.Open<FrmD_修改安全认证密码>();
            Ui.SetText(saving, "txt_新密码", "新安全密码");
            Ui.SetText(saving, "txt_再次新密码", "新安全密码");
            Ui.Click(saving, "btn_确定");
            global_Set.Cloud_用户安全密码 = "not loaded";

            List<string> opened = new List<string>();
            // Main blocks in Application.Run, so a timer on the same thread records and closes
            // every open form; the old-password box shows which password was loaded.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    opened.Add(f.GetType().Name + ":" + (f is FrmD_修改安全认证密码 ? Ui.Get<TextBox>(f, "txt_原密码").Text : ""));
                    f.Close();
                }
            };
            timer.Start();
            MethodInfo main = typeof(global_Set).Assembly.EntryPoint;
            // Main is reached through the assembly's entry point because Program is not public;
            // the argument names the form class.
            main.Invoke(null, new object[] { new[] { "FrmD_修改安全认证密码" } });
            timer.Dispose();
            NoAccount();
            // The second run has no argument and no account; the default form shows its message
            // and closes by itself, so the timer is no longer needed.
            main.Invoke(null, new object[] { new string[0] });

            // Distinct allows the same form to be recorded on more than one tick.
            Assert.Equal(new[] { "FrmD_修改安全认证密码:新安全密码" }, opened.Distinct());
            // with no argument 云备份管理 opens, and with no account set it says so and closes
            Assert.Equal(new[] { "云备份账号未设置" }, Ui.Messages);
        }

        [Fact]
        public void 卡号设置_single_account_is_tested_then_saved()
        {
            Ui.Reset();
            NoAccount();
            FrmEdit_云备份服务 form = Ui.Open<FrmEdit_云备份服务>();
            Ui.SetText(form, "txt_新海卡号", "10001");
            // A wrong password must show the failure in the test box and keep OK disabled.
            Ui.SetText(form, "txt_新海密码", "wrong");
            Ui.Click(form, "btn_测试");
            Assert.Contains("失败：密码错误", Ui.Get<TextBox>(form, "txt_卡号测试").Text);
            Assert.False(Ui.Get<Button>(form, "btn_确定").Enabled);

            Ui.SetText(form, "txt_新海密码", "pw10001");
            Ui.Click(form, "btn_测试");
            Assert.Contains("网络备份地址个数 = 2 个", Ui.Get<TextBox>(form, "txt_卡号测试").Text);
            Ui.Click(form, "btn_确定");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Clearing memory before reloading proves the values came from the saved settings;
            // LoadAll_LocalSetting returns "" on success.
            global_Set.Cloud_卡号 = global_Set.Cloud_密码 = "";
            Assert.Equal("", global_Set.LoadAll_LocalSetting());
            Assert.Equal("10001", global_Set.Cloud_卡号);
            Assert.Equal("pw10001", global_Set.Cloud_密码);
            form.Close();
        }

        [Fact]
        public void 卡号设置_multi_account_adds_modifies_removes_and_saves()
        {
            Ui.Reset();
            NoAccount();
            string database1 = Db.Create("card_a_"), database2 = Db.Create("card_b_"), database3 = Db.Create("card_c_");
            FrmEdit_云备份服务 form = Ui.Open<FrmEdit_云备份服务>();
            Label title = Ui.Get<Label>(form, "label2");
            // OnMouseDoubleClick is protected, so reflection raises a right-button double-click on
            // label2 as a user would.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(title, new object[] { new MouseEventArgs(MouseButtons.Right, 2, 5, 5, 0) });
            TabControl tabs = Ui.Get<TabControl>(form, "tab_单或多账号");
            tabs.SelectedTab = Ui.Get<TabPage>(form, "tabPage_多账号设置");
            DataGridView grid = Ui.Get<DataGridView>(form, "dgv_多账号");
            Queue<string[]> cards = new Queue<string[]>();
            // Each opened account dialog takes the next queued card; arguments are evaluated left
            // to right, so the two Peeks and the final Dequeue read the same entry.
            Ui.OnDialog = f => FillCard((FrmD_编辑卡号)f, cards.Peek()[0], cards.Peek()[1], cards.Dequeue()[2]);

            cards.Enqueue(new[] { "10001", "pw10001", database1 });
            Ui.Click(form, "btn_添加账号");
            cards.Enqueue(new[] { "20002", "pw20002", database2 });
            Ui.Click(form, "btn_添加账号");
            // Row 1 is the second account; modify and then remove both act on the current row.
            grid.CurrentCell = grid.Rows[1].Cells["账号"];
            cards.Enqueue(new[] { "20002", "pw20002", database3 });
            Ui.Click(form, "btn_修改账号");
            Assert.Equal(database3, grid.Rows[1].Cells["数据库名称"].Value);
            Ui.Click(form, "btn_移除账号");
            Ui.Click(form, "btn_确定");
            // Removing the row left one account, which multi-account mode refuses.
            Assert.Equal("使用多账号时，必须设置两个或更多账号，否则请使用单账号", Ui.Messages.Last());
            cards.Enqueue(new[] { "20002", "pw20002", database2 });
            Ui.Click(form, "btn_添加账号");
            Ui.Click(form, "btn_确定");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            string flag = global_Set._str_多账号标志;
            global_Set.LoadAll_LocalSetting();
            // Saved lists hold the marker first and then one value per account in grid order, so
            // card, password and database line up by position: 10001 goes with pw10001 and
            // database1.
            Assert.Equal(flag + ",10001,20002", global_Set.Cloud_卡号);
            Assert.Equal(flag + ",pw10001,pw20002", global_Set.Cloud_密码);
            Assert.Equal(flag + "," + database1 + "," + database2, global_Set.sIniDataBase);
            form.Close();
        }

        [Fact]
        public void 卡号设置_refuses_an_account_without_database_name()
        {
            Ui.Reset();
            string flag = global_Set._str_多账号标志;
            global_Set.Cloud_卡号 = flag + ",10001,20002";
            global_Set.Cloud_密码 = flag + ",pw10001,pw20002";
            // Two cards but only one database name, so the lists do not line up.
            global_Set.sIniDataBase = flag + ",only_one";
            global_Set.SaveAll_LocalSetting();
            FrmEdit_云备份服务 form = Ui.Open<FrmEdit_云备份服务>();

            Ui.Click(form, "btn_确定");

            Assert.Contains("新海卡号: 10001 所对应的数据库名称不正确。", Ui.Messages.Last());
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            // nothing is saved
            Assert.Equal(flag + ",only_one", global_Set.sIniDataBase);
            global_Set.LoadAll_LocalSetting();
            Assert.Equal(flag + ",only_one", global_Set.sIniDataBase);
            form.Close();
        }

        [Fact]
        public void 编辑卡号_tests_the_card_and_lists_the_user_databases()
        {
            Ui.Reset();
            string database = Db.Create("card_");
            FrmD_编辑卡号 dialog = Ui.Open<FrmD_编辑卡号>();
            FillCard(dialog, "10001", "pw10001", database);

            Assert.Contains("网络备份地址个数 = 2 个", Ui.Get<TextBox>(dialog, "txt_卡号测试").Text);
            // The combo's DataSource table lists the server's database names in its name column,
            // and master must be left out.
            string[] names = ((DataTable)dialog.cb_数据库名称.DataSource).Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToArray();
            Assert.Contains(database, names);
            Assert.DoesNotContain("master", names);
            Assert.Equal(database, dialog._str_数据库名称);
            Assert.Empty(Ui.Messages);
            dialog.Close();
        }

        [Fact]
        public void 编辑卡号_refuses_a_short_card_or_password_a_comma_in_either_and_an_unrefreshed_list()
        {
            Ui.Reset();
            FrmD_编辑卡号 dialog = Ui.Open<FrmD_编辑卡号>();
            string[][] cases = { new[] { "100", "pw10001" }, new[] { "10001", "pw" }, new[] { "10,01", "pw10001" }, new[] { "10001", "pw,10001" }, new[] { "10001", "pw10001" } };
            foreach (string[] c in cases)
            {
                dialog.txt_新海卡号.Text = c[0];
                dialog.txt_新海密码.Text = c[1];
                // OK is enabled by hand to skip the card test, so only the checks made on OK run.
                Ui.Get<Button>(dialog, "btn_确定").Enabled = true;   // as after a passed 测试卡号
                Ui.Click(dialog, "btn_确定");
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }

            // The messages follow the case order: both short inputs, both commas, then the valid
            // pair refused because the list was never refreshed.
            Assert.Equal(new[] { "卡号或密码太短", "卡号或密码太短", "新海卡号、密码不能包含逗号等字符", "新海卡号、密码不能包含逗号等字符", "请首先刷新数据库名称。" }, Ui.Messages);
            dialog.Close();
        }

        [Fact]
        public void 用户安全密码_saves_the_new_password_and_refuses_empty_or_differing_entries()
        {
            Ui.Reset();
            global_Set.Cloud_用户安全密码 = "old";
            FrmD_修改安全认证密码 form = Ui.Open<FrmD_修改安全认证密码>();
            Assert.Equal("old", Ui.Get<TextBox>(form, "txt_原密码").Text);

            // A single space counts as empty.
            Ui.SetText(form, "txt_新密码", " ");
            Ui.Click(form, "btn_确定");
            Ui.SetText(form, "txt_新密码", "new1");
            Ui.SetText(form, "txt_再次新密码", "new2");
            Ui.Click(form, "btn_确定");
            Assert.Equal(new[] { "密码不允许为空", "两次新密码不相同" }, Ui.Messages);
            Assert.Equal("old", global_Set.Cloud_用户安全密码);

            Ui.SetText(form, "txt_再次新密码", "new1");
            Ui.Click(form, "btn_确定");

            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Clearing memory before reloading shows that OK saved the new password.
            global_Set.Cloud_用户安全密码 = "";
            global_Set.LoadAll_LocalSetting();
            Assert.Equal("new1", global_Set.Cloud_用户安全密码);
        }
    }
}
