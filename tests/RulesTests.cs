/*
 * Checks helper rules one at a time, mostly static members of global_Set, CommFun, CommonX and
 * Biz_Common, by calling them with fixed inputs and comparing what they return. Several tests set
 * static fields of global_Set and reset them afterwards, because the settings file and later tests
 * read the same static state; Ui.cs turns off parallel test runs, so these changes cannot overlap.
 * The date-filter test reaches a private method of Frm_管理互联网备份 through reflection. The cloud test
 * compares the error texts that Common's calls return or hand back by ref.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace service_Manage.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the settings file's encryption, the SQL conversion, the FTP
    /// listing parser, the date formats and filter, and the error paths of the cloud calls.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void Settings_encryption_round_trips_and_names_stay_valid_XML()
        {
            string text = "(多账号模式),10001,卡号 with spaces+/=";
            string sealedText = global_Set.Add_Pass(text);

            // Equal input gives equal output, so Add_Pass is deterministic; the leading A and the
            // absence of +, / and = show that the result can be written as plain text into the XML
            // settings file.
            Assert.Equal(sealedText, global_Set.Add_Pass(text));
            Assert.StartsWith("A", sealedText);
            Assert.DoesNotContain("+", sealedText);
            Assert.DoesNotContain("/", sealedText);
            Assert.DoesNotContain("=", sealedText);
            Assert.Equal(text, global_Set.Dec_Pass(sealedText));
            // Text that cannot be decoded comes back as an empty string rather than an exception.
            Assert.Equal("", global_Set.Dec_Pass("Anot-base64"));
        }

        [Fact]
        public void Settings_file_keeps_every_field_and_a_missing_file_is_reported()
        {
            global_Set.Is_启用服务_云备份 = true;
            global_Set.Cloud_最新成功云备份日期 = ",10001_2014-12-18";
            global_Set.str_实例名或端口号 = ",1433";
            Assert.True(global_Set.SaveAll_LocalSetting());
            // The card number written into the date field does not appear in the file's raw text,
            // so that field is stored encoded.
            Assert.DoesNotContain("10001", File.ReadAllText(global_Set.xmlFileName));
            global_Set.Is_启用服务_云备份 = false;
            // The fields are cleared before loading, so the checks that follow prove the values
            // came from the file and not from memory.
            global_Set.Cloud_最新成功云备份日期 = global_Set.str_实例名或端口号 = "";

            // LoadAll_LocalSetting returns an empty string on success and an error text otherwise.
            Assert.Equal("", global_Set.LoadAll_LocalSetting());
            Assert.True(global_Set.Is_启用服务_云备份);
            Assert.Equal(",10001_2014-12-18", global_Set.Cloud_最新成功云备份日期);
            Assert.Equal(",1433", global_Set.str_实例名或端口号);
            global_Set.str_实例名或端口号 = "";
            // The instance field is cleared and saved again, so the file left for later tests
            // holds no instance.
            global_Set.SaveAll_LocalSetting();

            string kept = global_Set.xmlFileName;
            // A path with no file behind it produces the not-found text; finally puts the static
            // path back even if the assertion fails.
            global_Set.xmlFileName = kept + ".missing";
            try
            {
                Assert.Equal("设置文件: " + kept + ".missing 未找到", global_Set.LoadAll_LocalSetting());
            }
            finally
            {
                global_Set.xmlFileName = kept;
            }
        }

        [Fact]
        public void AutoConvertSql_leaves_the_programs_SQL_Server_statements_and_quotes_date_literals()
        {
            string sql = "\r\nSelect name,crdate,filename From sysdatabases\r\n Where name not in('master','model','tempdb','msdb')\r\n";
            // SQL Server statements pass through unchanged, including a system-table query and a
            // batch with @@identity, while a #date# literal becomes a quoted string with a
            // midnight time.
            Assert.Equal(sql, CommFun.AutoConvertSql(sql));
            Assert.Equal("update p set name='a';Select @@identity", CommFun.AutoConvertSql("update p set name='a';Select @@identity"));
            Assert.Equal("select * from p where d >= '2014-12-18 00:00:00'", CommFun.AutoConvertSql("select * from p where d >= #2014-12-18#"));
        }

        [Fact]
        public void The_Access_and_SQLite_conversions_keep_nested_CASE_names_with_END_and_left()
        {
            // A CASE nested in a CASE becomes nested IIf calls; the second check shows that a
            // column named WeekEnd, which contains End, is not taken for the END keyword.
            Assert.Equal("select IIf(a=1, IIf(b=1,1, 2), null)from t",
                CommFun.AccessSql("select CASE WHEN a=1 THEN CASE WHEN b=1 THEN 1 ELSE 2 END END from t"));
            Assert.Equal("select IIf(a=1, 1, 0), WeekEnd from t", CommFun.AccessSql("select CASE WHEN a=1 THEN 1 ELSE 0 END, WeekEnd from t"));

            global_Set.str_单机数据库类型 = "SQLITE";
            try
            {
                // With the single-database type set to SQLITE, left(name,3) becomes
                // substr(name,1,3); finally sets the type back to ACCESS.
                Assert.Equal("select substr(name,1,3) from t", CommFun.AutoConvertSql("select left(name,3) from t"));
            }
            finally
            {
                global_Set.str_单机数据库类型 = "ACCESS";
            }
        }

        [Fact]
        public void GetSumFrom_Dgv_sums_the_rows_of_a_key_beside_the_new_row()
        {
            DataGridView grid = new DataGridView();
            grid.Columns.Add("k", "k");
            grid.Columns.Add("v", "v");
            grid.Rows.Add("a", 1m);
            grid.Rows.Add("b", 2m);
            grid.Rows.Add("a", 3m);

            // The rows keyed a hold 1 and 3, so the sum is 4; the grid's empty new-row line at the
            // end has to be passed over without an error.
            Assert.Equal(4m, CommFun.GetSumFrom_Dgv(grid, "v", "k", "a"));
        }

        [Fact]
        public void myRar_packs_a_folder_given_with_a_trailing_backslash_into_a_name_with_a_space()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rar_" + DateTime.Now.Ticks);
            Directory.CreateDirectory(Path.Combine(folder, "in"));
            File.WriteAllText(Path.Combine(folder, "in", "a.txt"), "a");

            // The source folder ends in a backslash and the archive name contains a space; TestRAR
            // then opens the result with the same password, showing it was written and can be
            // read.
            Assert.True(myRar.RAR(Path.Combine(folder, "in") + "\\", folder, "my backup.rar", "s3cret"));
            Assert.True(myRar.TestRAR(Path.Combine(folder, "my backup.rar"), "s3cret"));
        }

        [Fact]
        public void Listing_lines_split_into_date_time_size_and_name()
        {
            // A directory-listing line splits into date, time, <DIR> or size, and name; the second
            // case keeps a name with a space whole, and an empty line gives four empty strings.
            Assert.Equal(new[] { "12-18-14", "10:30AM", "<DIR>", "10001" },
                CommonX.return_ftp文件明细("12-18-14  10:30AM       <DIR>          10001"));
            Assert.Equal(new[] { "12-18-14", "02:05PM", "123456", "db name_20141218.rar" },
                CommonX.return_ftp文件明细("12-18-14  02:05PM            123456 db name_20141218.rar"));
            Assert.Equal(new[] { "", "", "", "" }, CommonX.return_ftp文件明细(""));
        }

        [Fact]
        public void Convert_日期格式_turns_the_listing_date_around_and_leaves_other_text()
        {
            // The listing's month-day-two-digit-year date comes back with the year moved to the
            // front, while a text already in yyyy-MM-dd form is returned as it was.
            Assert.Equal("14-12-18", Biz_Common.Convert_日期格式("12-18-14"));
            Assert.Equal("2014-12-18", Biz_Common.Convert_日期格式("2014-12-18"));
        }

        [Fact]
        public void save_云备份日期_in_multi_account_form_updates_one_card_and_adds_a_new_one()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // In multi-account form, Cloud_卡号 starts with the marker followed by the card numbers,
            // and the date field holds comma-led card_date pairs.
            global_Set.Cloud_卡号 = global_Set._str_多账号标志 + ",10001,20002";
            global_Set.Cloud_最新成功云备份日期 = ",10001_2014-12-18,20002_2014-12-19";

            // A known card's date is replaced where it stands, keeping the order; an unknown card
            // is appended at the end with today's date.
            Assert.True(Biz_Common.save_云备份日期("20002"));
            Assert.Equal(",10001_2014-12-18,20002_" + today, global_Set.Cloud_最新成功云备份日期);
            Assert.True(Biz_Common.save_云备份日期("30003"));
            Assert.Equal(",10001_2014-12-18,20002_" + today + ",30003_" + today, global_Set.Cloud_最新成功云备份日期);
        }

        [Fact]
        public void The_date_condition_keeps_the_backups_of_its_period_newest_first()
        {
            Ui.Reset();
            DataTable table = Biz_Common.newDataTable_备份列表();
            // The rows are added out of order (20, 3, 40, 10 days old), so the order of the result
            // shows that the filter sorts newest first.
            foreach (int days in new[] { 20, 3, 40, 10 })
            {
                table.Rows.Add(1, DateTime.Now.AddDays(-days), days + ".rar", 1m);
            }
            global_Set.Cloud_卡号 = "";
            Frm_管理互联网备份 form = new Frm_管理互联网备份();
            form.Show();
            // return_过滤云文件列表 is private, so it is found through reflection and invoked with the
            // table.
            MethodInfo filter = typeof(Frm_管理互联网备份).GetMethod("return_过滤云文件列表", BindingFlags.Instance | BindingFlags.NonPublic);
            ComboBox condition = Ui.Get<ComboBox>(form, "cb_日期条件");
            Func<enum_日期条件, string> kept = c =>
            {
                condition.Text = c.ToString();
                // Setting Text selects the matching item, and SelectedValue must equal the enum's
                // number, so the box is bound to the enum values.
                Assert.Equal((int)c, (int)condition.SelectedValue);
                DataTable shown = (DataTable)filter.Invoke(form, new object[] { table });
                return string.Join(",", Array.ConvertAll(shown.Select(), r => r["文件名"]));
            };

            // Seven days keep the 3-day backup only, fifteen add the 10-day one, thirty add the
            // 20-day one, and 全部 also keeps the 40-day one.
            Assert.Equal("3.rar", kept(enum_日期条件.最近7天));
            Assert.Equal("3.rar,10.rar", kept(enum_日期条件.最近15天));
            Assert.Equal("3.rar,10.rar,20.rar", kept(enum_日期条件.最近30天));
            Assert.Equal("3.rar,10.rar,20.rar,40.rar", kept(enum_日期条件.全部));
            form.Close();
        }

        [Fact]
        public void Cloud_calls_return_the_error_text()
        {
            string err = "x";
            // err starts as non-empty text, so the test shows that the call overwrites it; a wrong
            // password yields the error text and an empty table rather than null.
            DataTable table = Common.Cloud_查看("10001", "wrong", "", ref err);
            Assert.Equal("密码错误", err);
            Assert.Equal(0, table.Rows.Count);
            // 20002's second server is switched off and holds no folder: it is not asked
            Common.Cloud_查看("20002", "pw20002", "", ref err);
            Assert.DoesNotContain("备份服务器(4)", err);

            // An unknown server index gives the not-found text, and a known server with a missing
            // file gives back the FTP 550 status text.
            Assert.Equal("未找到指定的备份服务器信息", Common.Cloud_删除("10001", "pw10001", 99, "a.rar"));
            Assert.Contains("(550)", Common.Cloud_删除("10001", "pw10001", 1, "no_such_backup.rar"));

            TextBox log = new TextBox();
            string missing = Common.Cloud_备份(".", "", "sa", "", "10001", "pw10001", "no_such_database", "s3cret", ref log);
            // A backup of a missing database returns a failure text that begins with SQL Server's
            // own message.
            Assert.StartsWith("备份数据库失败：Database 'no_such_database' does not exist.", missing);

            // Cloud.rar is deleted from the backup folder first, so the restore finds no
            // downloaded file and reports that by name.
            File.Delete(global_Set.DB_备份目录 + "Cloud.rar");
            System.ComponentModel.BackgroundWorker worker = null;
            Assert.Equal("未找到下载的备份文件：a.rar",
                Common.Cloud_还原("10001", "pw10001", 1, "a.rar", "s3cret", ".", "", "sa", "", "db", ref worker));
        }
    }
}
