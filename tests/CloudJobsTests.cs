/*
 * Runs the cloud backup form end to end. A test database is backed up, listed, downloaded,
 * restored and deleted through the form's buttons, and the results are checked in the database and
 * in the FTP data folder. That folder holds one directory per server, named bak plus the server
 * ID, with one directory per card inside, so a backup's file can be read or removed directly. Jobs
 * run in the background, so each click is followed by waiting until the button is enabled again.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace service_Manage.Tests
{
    /// <summary>
    /// 云备份管理 (Frm_管理互联网备份) on the stand-ins: the account service names the card's FTP
    /// servers, SQL Server backs up and restores, rar packs under the security password.
    /// </summary>
    public class CloudJobsTests
    {
        /// <summary>
        /// Four levels above the start folder; ChosenFile and the asserts build server paths from
        /// it.
        /// </summary>
        static readonly string FtpData = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../stubs/cloud/data"));

        static void SingleAccount(string database)
        {
            global_Set.Cloud_卡号 = "10001";
            global_Set.Cloud_密码 = "pw10001";
            global_Set.sIniDataBase = database;
            // The security password that backups pack with; the restore test changes it to force a
            // failure.
            global_Set.Cloud_用户安全密码 = "s3cret";
            global_Set.SaveAll_LocalSetting();
        }

        static Frm_管理互联网备份 BackedUp(string database)
        {
            Ui.Reset();
            SingleAccount(database);
            Frm_管理互联网备份 form = Ui.Open<Frm_管理互联网备份>();
            Backup(form);
            return form;
        }

        static void Backup(Frm_管理互联网备份 form)
        {
            Ui.Click(form, "btn_备份到互联网");
            // The button is disabled while the job runs, so waiting until it is enabled again
            // waits for the job to end.
            Ui.WaitFor(() => Ui.Get<Button>(form, "btn_备份到互联网").Enabled);
        }

        /// <summary>查询 on the 还原 tab with the given date condition; returns the rows shown.</summary>
        static DataGridView Query(Frm_管理互联网备份 form, enum_日期条件 condition)
        {
            // Tab 1 holds the listing; the date condition is chosen by the enum member's name, and
            // the refresh button is enabled again once the list is loaded.
            Ui.Get<TabControl>(form, "tabControl_Main").SelectedIndex = 1;
            Ui.Get<ComboBox>(form, "cb_日期条件").Text = condition.ToString();
            Ui.Click(form, "btn_刷新列表");
            Ui.WaitFor(() => Ui.Get<Button>(form, "btn_刷新列表").Enabled);
            return Ui.Get<DataGridView>(form, "dgv_云文件列表");
        }

        static void Choose(DataGridView grid, string database)
        {
            // Picks the first backup of this database, since backup names start with the database
            // name and an underscore.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["文件名"].Value.ToString().StartsWith(database + "_"));
            grid.CurrentCell = row.Cells["文件名"];
        }

        static string ChosenFile(DataGridView grid)
        {
            // The server ID selects the bakN folder and card 10001 the subfolder, giving the path
            // of the row's file.
            string ftp = "bak" + grid.CurrentRow.Cells["备份服务器ID"].Value;
            return Path.Combine(FtpData, ftp, "10001", grid.CurrentRow.Cells["文件名"].Value.ToString());
        }

        [Fact]
        public void 开始备份_puts_the_archive_on_every_server_of_the_card()
        {
            string database = Db.Create("backup_", "a", "b");
            Frm_管理互联网备份 form = BackedUp(database);

            string log = Ui.Get<TextBox>(form, "txt_日志_云备份").Text;
            Assert.True(log.Contains("云备份完成"), log);
            foreach (string ftp in new[] { "bak1", "bak2" })
            {
                // Exactly one archive per server shows that the same file went to both of card
                // 10001's servers.
                Assert.Single(Directory.GetFiles(Path.Combine(FtpData, ftp, "10001"), database + "_*.rar"));
            }
            // A single-account backup records today's date as yyyy-MM-dd.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), global_Set.Cloud_最新成功云备份日期);
            form.Close();
        }

        [Fact]
        public void 所有账号_backs_up_each_card_to_its_enabled_servers()
        {
            Ui.Reset();
            string database1 = Db.Create("all_cards_a_", "a");
            string database2 = Db.Create("all_cards_b_", "b");
            string flag = global_Set._str_多账号标志;
            global_Set.Cloud_卡号 = flag + ",10001,20002";
            global_Set.Cloud_密码 = flag + ",pw10001,pw20002";
            global_Set.sIniDataBase = flag + "," + database1 + "," + database2;
            global_Set.Cloud_最新成功云备份日期 = "";
            global_Set.SaveAll_LocalSetting();
            Frm_管理互联网备份 form = Ui.Open<Frm_管理互联网备份>();
            // Choosing 所有账号 backs up each card's own database to that card's servers.
            Ui.Get<ComboBox>(form, "cb_卡号列表_备份").Text = "所有账号";

            Backup(form);

            Assert.Single(Directory.GetFiles(Path.Combine(FtpData, "bak1", "10001"), database1 + "_*.rar"));
            Assert.Single(Directory.GetFiles(Path.Combine(FtpData, "bak2", "10001"), database1 + "_*.rar"));
            Assert.Single(Directory.GetFiles(Path.Combine(FtpData, "bak3", "20002"), database2 + "_*.rar"));
            // No folder for card 20002 appears on bak4, the server not used for it.
            Assert.False(Directory.Exists(Path.Combine(FtpData, "bak4", "20002")));
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // With several accounts, the date is kept per card as ",card_date" pairs.
            Assert.Equal(",10001_" + today + ",20002_" + today, global_Set.Cloud_最新成功云备份日期);
            form.Close();
        }

        [Fact]
        public void 查询_lists_the_backups_newest_first()
        {
            string database = Db.Create("query_", "a");
            Frm_管理互联网备份 form = BackedUp(database);

            DataGridView grid = Query(form, enum_日期条件.最近7天);

            DataGridViewRow[] mine = grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["文件名"].Value.ToString().StartsWith(database + "_")).ToArray();
            // Both servers of the card list the backup, under IDs 1 and 2.
            Assert.Equal(new[] { 1, 2 }, mine.Select(r => (int)r.Cells["备份服务器ID"].Value).OrderBy(i => i));
            // The size column is bytes / 1,048,576, so a 524,288-byte file shows 0.5.
            Assert.Equal(new FileInfo(Directory.GetFiles(Path.Combine(FtpData, "bak1", "10001"), database + "_*.rar")[0]).Length / 1048576m,
                (decimal)mine[0].Cells["文件大小"].Value);
            DateTime[] dates = grid.Rows.Cast<DataGridViewRow>().Select(r => (DateTime)r.Cells["备份日期"].Value).ToArray();
            // Rows must already be newest first, and the newest within the last two minutes.
            Assert.Equal(dates.OrderByDescending(d => d), dates);
            Assert.InRange(dates[0], DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(1));
            form.Close();
        }

        [Fact]
        public void 手工下载备份_saves_the_chosen_backup()
        {
            string database = Db.Create("download_", "a");
            Frm_管理互联网备份 form = BackedUp(database);
            DataGridView grid = Query(form, enum_日期条件.全部);
            Choose(grid, database);
            // Ui.SaveAs answers the save-file dialog with this path.
            Ui.SaveAs = Path.Combine(Path.GetTempPath(), database + ".rar");

            Ui.Click(form, "btn_手工下载备份");
            Ui.WaitFor(() => Ui.Get<Button>(form, "btn_手工下载备份").Enabled);

            Assert.Contains("下载备份成功。", Ui.Messages);
            // The saved file must match the server's copy byte for byte.
            Assert.Equal(File.ReadAllBytes(ChosenFile(grid)), File.ReadAllBytes(Ui.SaveAs));

            // a backup gone from the server: the failed download is reported
            File.Delete(ChosenFile(grid));
            Ui.SaveAs = Path.Combine(Path.GetTempPath(), database + "_gone.rar");
            Ui.Click(form, "btn_手工下载备份");
            Ui.WaitFor(() => Ui.Get<Button>(form, "btn_手工下载备份").Enabled);
            // 550 is the FTP reply for an unavailable file; the form reports this instead of
            // success.
            Assert.Contains("(550)", Ui.Messages.Last());
            form.Close();
        }

        [Fact]
        public void 开始还原_brings_the_database_back_and_refuses_a_wrong_password_or_a_database_in_use()
        {
            string database = Db.Create("restore_", "a", "b");
            Frm_管理互联网备份 form = BackedUp(database);
            // Row c is added after the backup so the restore's effect shows in Db.Names.
            Db.Scalar(database, "insert into t(name) values ('c')");
            DataGridView grid = Query(form, enum_日期条件.全部);
            Choose(grid, database);

            // A wrong security password must fail at unpacking, before the database is touched.
            global_Set.Cloud_用户安全密码 = "wrong";
            Ui.Click(form, "btn_从互联网还原");
            Assert.Contains("解压备份文件失败", Ui.Messages.Last());

            global_Set.Cloud_用户安全密码 = "s3cret";
            // An open session on the database makes SQL Server refuse the restore, and the data
            // stays a,b,c.
            using (Db.Open(database))
            {
                Ui.Click(form, "btn_从互联网还原");
            }
            Assert.Contains("Exclusive access could not be obtained because the database is in use.", Ui.Messages.Last());
            Assert.Equal("a,b,c", Db.Names(database));

            // With the session closed, the restore returns the database to its backed-up rows a,b.
            Ui.Click(form, "btn_从互联网还原");
            Assert.Equal("还原成功。", Ui.Messages.Last());
            Assert.Equal("a,b", Db.Names(database));

            // a backup gone from the server: the failed download stops the restore
            Db.Scalar(database, "insert into t(name) values ('d')");
            // With the file gone the download fails, so the restore stops, the data keeps d, and
            // the progress panel is hidden again.
            File.Delete(ChosenFile(grid));
            Ui.Click(form, "btn_从互联网还原");
            Assert.Contains("(550)", Ui.Messages.Last());
            Assert.Equal("a,b,d", Db.Names(database));
            Assert.False(Ui.Get<Panel>(form, "panel_下载进度").Visible);
            form.Close();
        }

        [Fact]
        public void 删除备份文件_removes_the_chosen_backup_but_not_below_four_rows()
        {
            string database = Db.Create("delete_", "a");
            Frm_管理互联网备份 form = BackedUp(database);
            DataGridView grid = Query(form, enum_日期条件.全部);
            // Backs up again until at least four rows are listed, so that the delete is allowed.
            while (grid.Rows.Count < 4)
            {
                Backup(form);
                grid = Query(form, enum_日期条件.全部);
            }
            Choose(grid, database);
            string file = ChosenFile(grid);

            Ui.Click(form, "btn_删除备份");

            Assert.Equal("删除备份成功", Ui.Messages.Last());
            Assert.False(File.Exists(file));
            // The deleted file's row is gone for its server; a copy with the same name on the
            // other server may remain.
            Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), r => r.Cells["文件名"].Value.ToString() == Path.GetFileName(file)
                && file.Contains("bak" + r.Cells["备份服务器ID"].Value));

            // A grid holding only three rows must refuse the delete.
            DataTable three = Biz_Common.newDataTable_备份列表();
            for (int i = 0; i < 3; i++)
            {
                three.Rows.Add(1, DateTime.Now, "x" + i + ".rar", 1m);
            }
            grid.DataSource = three;
            grid.CurrentCell = grid.Rows[0].Cells["文件名"];
            Ui.Click(form, "btn_删除备份");
            Assert.StartsWith("备份数量小于3个时，不允许进行删除操作", Ui.Messages.Last());
            form.Close();
        }

        [Fact]
        public void 清除本数据库的连接_ends_the_other_sessions_so_the_restore_goes_through()
        {
            string database = Db.Create("connections_", "a");
            Frm_管理互联网备份 form = BackedUp(database);
            DataGridView grid = Query(form, enum_日期条件.全部);
            Choose(grid, database);
            // A second DBConnect opens one session on the database, which would block a restore.
            Database.DBConnect other = new Database.DBConnect();
            Assert.True(other.IniConnect(Db.Msg(database)));
            // Counts sessions on the database through sysprocesses in master.
            Func<int> sessions = () => Convert.ToInt32(Db.Scalar("master", "select count(*) from sysprocesses where dbid = db_id('" + database + "')"));
            Assert.Equal(1, sessions());

            // Ending all sessions must bring the count to 0, after which the restore succeeds.
            Ui.Click(form, "btn_终止所有的数据库连接");
            Assert.Equal("与数据库(" + database + ")的所有数据库连接，终止成功。", Ui.Messages.Last());
            Assert.Equal(0, sessions());
            Ui.Click(form, "btn_从互联网还原");

            Assert.Equal("还原成功。", Ui.Messages.Last());
            form.Close();
        }
    }
}

