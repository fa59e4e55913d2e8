using System;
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
        static readonly string FtpData = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../stubs/cloud/data"));

        static void SingleAccount(string card, string password, string database)
        {
            global_Set.Cloud_卡号 = card;
            global_Set.Cloud_密码 = password;
            global_Set.sIniDataBase = database;
            global_Set.Cloud_用户安全密码 = "s3cret";
            global_Set.SaveAll_LocalSetting();
        }

        static void Backup(Frm_管理互联网备份 form)
        {
            Ui.Click(form, "btn_备份到互联网");
            Ui.WaitFor(() => Ui.Get<Button>(form, "btn_备份到互联网").Enabled);
        }

        [Fact]
        public void J5_开始备份_puts_the_archive_on_every_server_of_the_card()
        {
            Ui.Reset();
            string database = Db.Create("J5_", "a", "b");
            SingleAccount("10001", "pw10001", database);
            Frm_管理互联网备份 form = Ui.Open<Frm_管理互联网备份>();

            Backup(form);

            string log = Ui.Get<TextBox>(form, "txt_日志_云备份").Text;
            Assert.True(log.Contains("云备份完成"), log);
            foreach (string ftp in new[] { "bak1", "bak2" })
            {
                Assert.Single(Directory.GetFiles(Path.Combine(FtpData, ftp, "10001"), database + "_*.rar"));
            }
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), global_Set.Cloud_最新成功云备份日期);
            form.Close();
        }
    }
}
