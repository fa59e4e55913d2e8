/*
 * Exercises the Ftp_Test window against a local FTP server, and DBConnect against SQL Server in a
 * fresh database per test. The FTP test types its settings into the form's text boxes and clicks
 * the form's buttons through Ui. It then waits on the message boxes that Ui records, so the order
 * of Ui.Messages is the order in which the form reported its results. The database tests build
 * their settings with Db.Msg and check each DBConnect call against the values that plain SQL
 * writes or reads back.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using service_Manage.Database;
using Xunit;

namespace service_Manage.Tests
{
    /// <summary>
    /// Ftp_Test against the FTP stand-in, and DBConnect against the SQL Server stand-in.
    /// </summary>
    public class FtpAndDatabaseTests
    {
        /// <summary>
        /// The server's data root, four folders up from the start folder; a file uploaded as bak1
        /// is read back from its bak1 subfolder so its bytes can be compared directly.
        /// </summary>
        static readonly string FtpData = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../stubs/cloud/data"));

        static string LocalFile(string name, int size)
        {
            // The Ticks suffix gives each call its own folder, so a run does not pick up a file
            // left by an earlier one.
            string folder = Path.Combine(Path.GetTempPath(), "ftp_test_" + DateTime.Now.Ticks);
            Directory.CreateDirectory(folder);
            byte[] data = new byte[size];
            // Seeding Random with the size makes the content repeatable per size: two calls with
            // the same size write the same bytes into different folders.
            new Random(size).NextBytes(data);
            File.WriteAllBytes(Path.Combine(folder, name), data);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void Ftp_Test_uploads_with_progress_and_cancel_lists_and_downloads()
        {
            // Reset clears the recorded messages and restarts the timer that answers message
            // boxes; without it, Messages.Count would still hold boxes from an earlier test and
            // every count waited on below would be off.
            Ui.Reset();
            Ftp_Test form = Ui.Open<Ftp_Test>();
            // no password is built in, and the one typed is not shown
            Assert.Equal("", Ui.Get<TextBox>(form, "txt_password").Text);
            Assert.Equal('*', Ui.Get<TextBox>(form, "txt_password").PasswordChar);
            Ui.SetText(form, "txt_服务器IP", "127.0.0.1:2121");
            Ui.SetText(form, "txt_user", "bak1");
            Ui.SetText(form, "txt_password", "ftp1pw");
            Ui.SetText(form, "txt_ftpPath", "\\");
            string name = "upload_" + DateTime.Now.Ticks + ".bin";
            string local = LocalFile(name, 300000);
            // Counts ProgressChanged reports of 100 from both workers: two finished uploads make
            // 2, the cancelled upload adds nothing, and two finished downloads bring it to 4.
            int finished = 0;   // transfers that reached 100%
            foreach (string worker in new[] { "backgroundWorker_上传", "backgroundWorker_下载" })
            {
                // One handler per worker, so a transfer that reported 100 twice, or a handler
                // attached twice, would push the count above the expected value.
                Ui.Get<BackgroundWorker>(form, worker).ProgressChanged += (s, e) => finished += e.ProgressPercentage == 100 ? 1 : 0;
            }

            Ui.SetText(form, "txt_上传_本地文件全路径", local);
            // The transfer runs on the worker, so the click returns at once and WaitFor pumps
            // events until the form's result box has been recorded.
            Ui.Click(form, "btn_上传");
            Ui.WaitFor(() => Ui.Messages.Count == 1);
            Assert.Equal("上传完毕", Ui.Messages[0]);
            Assert.Equal(100, Ui.Get<ProgressBar>(form, "progressBar_进度").Value);
            // Byte-for-byte comparison with the copy the server wrote shows that the whole file
            // arrived unchanged.
            Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(Path.Combine(FtpData, "bak1", name)));
            // the form's worker is used again, and runs this upload once
            Ui.Click(form, "btn_上传");
            Ui.WaitFor(() => Ui.Messages.Count == 2);
            Assert.Equal(new[] { "上传完毕", "上传完毕" }, Ui.Messages);
            Assert.Equal(2, finished);

            // Five million bytes keeps this upload running long enough for the cancel click that
            // follows to land before it finishes.
            string big = LocalFile("upload_big_" + DateTime.Now.Ticks + ".bin", 5000000);
            Ui.SetText(form, "txt_上传_本地文件全路径", big);
            Ui.Click(form, "btn_上传");
            // Cancel is clicked before any wait, so the worker sees the cancellation mid-transfer
            // and the third message is the cancel text rather than the completion text.
            Ui.Click(form, "btn_取消上传");
            Ui.WaitFor(() => Ui.Messages.Count == 3);
            Assert.Equal("取消上传", Ui.Messages[2]);

            Ui.Click(form, "btn_获取备份列表");
            ListBox files = Ui.Get<ListBox>(form, "list_Files");
            // The list is bound to a string array, which the cast relies on; the first uploaded
            // name must be among the listed files.
            Assert.Contains(name, (string[])files.DataSource);
            files.SelectedItem = name;
            // The trailing separator is kept because the downloaded file is read back as folder +
            // name, with nothing added between them.
            string folder = Path.Combine(Path.GetTempPath(), "ftp_down_" + DateTime.Now.Ticks) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            Ui.SetText(form, "txt_下载_本地存放位置", folder);
            Ui.Click(form, "btn_下载");
            Ui.WaitFor(() => Ui.Messages.Count == 4);

            Assert.Equal("下载完毕", Ui.Messages[3]);
            Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(folder + name));
            // A second download of the same file is waited on only by message count; it brings
            // finished to 4.
            Ui.Click(form, "btn_下载");
            Ui.WaitFor(() => Ui.Messages.Count == 5);
            Assert.Equal(4, finished);

            // an upload cancelled while a download runs reports its own result
            Ui.Click(form, "btn_上传");
            Ui.Click(form, "btn_下载");
            Ui.Click(form, "btn_取消上传");
            Ui.WaitFor(() => Ui.Messages.Count == 7);
            // The download and the cancelled upload run at the same time and may report in either
            // order, so both sides are sorted before they are compared.
            Assert.Equal(new[] { "下载完毕", "取消上传" }.OrderBy(m => m), Ui.Messages.Skip(5).OrderBy(m => m));
            form.Close();
        }

        [Fact]
        public void GetDirectorySize_adds_the_files_of_folders_nested_two_deep()
        {
            string top = "folder_" + DateTime.Now.Ticks;
            Directory.CreateDirectory(Path.Combine(FtpData, "bak1", top, "a", "b"));
            // f.bin is 1048576 bytes at the top and g.bin is 2097152 bytes two folders down; their
            // sum is 3 × 1048576, so the expected 3 shows that the total is given in megabytes and
            // that the walk reaches folder b.
            File.WriteAllBytes(Path.Combine(FtpData, "bak1", top, "f.bin"), new byte[1048576]);
            File.WriteAllBytes(Path.Combine(FtpData, "bak1", top, "a", "b", "g.bin"), new byte[2097152]);
            decimal size = 0;

            // An empty return means no error; size is passed by ref and added to, so it starts at
            // 0.
            Assert.Equal("", new FileClient.FtpClient("127.0.0.1:2121", "bak1", "ftp1pw").GetDirectorySize(top + "/", ref size));
            Assert.Equal(3m, size);
        }

        static DBConnect Connect(string database)
        {
            DBConnect db = new DBConnect();
            // IniConnect signals failure by returning false and leaves the reason in sErrMsg,
            // which becomes the assertion's message.
            Assert.True(db.IniConnect(Db.Msg(database)), db.sErrMsg);
            return db;
        }

        [Fact]
        public void DBConnect_queries_changes_and_transactions_on_SQL_Server()
        {
            // The database name ends in the time of day, so each run starts from an empty
            // database.
            DBConnect db = Connect(Db.Create("dbconnect_"));
            Assert.True(db.ExecuteSQL("create table p (id int identity(1,1) primary key, name nvarchar(50), price decimal(18,2), d datetime, img image)"));
            int autoID = 0;
            Assert.True(db.ExecuteSQL("insert into p(name, price, d) values (N'苹果', 1.5, '2014-12-18 10:30:00')", ref autoID));
            // The ref overload hands back the new identity value, and the first row of a new
            // identity(1,1) table gets 1.
            Assert.Equal(1, autoID);
            // @@IDENTITY is the session's: DBConnect keeps its connection only inside a transaction
            db.BeginTransaction();
            Assert.True(db.ExecuteSQL("insert into p(name, price, d) values ('pear', 2.25, '2014-12-19 08:00:00')"));
            Assert.Equal(2, db.GetLastID());
            db.Commit();

            Assert.Equal(2, db.GetDataSet("select * from p").Tables[0].Rows.Count);
            Assert.Equal(2, db.GetRecordCount("select * from p"));
            Assert.Equal(2, db.GetIntValue("select count(*) from p"));
            // sum(id) over rows 1 and 2 is 3, read through the long accessor.
            Assert.Equal(3L, db.GetLongValue("select sum(id) from p"));
            Assert.Equal("苹果", db.GetStringValue("select name from p where id = 1"));
            Assert.Equal(2.25m, db.GetDecimalValue("select price from p where id = 2"));
            Assert.Equal(new DateTime(2014, 12, 18, 10, 30, 0), db.GetDateTimeValue("select d from p where id = 1"));
            Assert.True(db.ExecuteSQL("update p set name = 'x' where id = 99"));
            // The update matches no row, yet ExecuteSQL still returns true; isModiZero is what
            // marks that no row changed.
            Assert.True(db.isModiZero);

            db.BeginTransaction();
            db.ExecuteSQL("delete from p");
            // RollBack receives the exception that caused it, and the delete is undone, so the
            // count stays at 2.
            db.RollBack(new Exception("test"));
            Assert.Equal(2, db.GetIntValue("select count(*) from p"));
            db.BeginTransaction();
            db.ExecuteSQL("delete from p where id = 2");
            db.Commit();
            Assert.Equal(1, db.GetIntValue("select count(*) from p"));

            DataTable table = db.GetDataSet("select * from p").Tables[0];
            table.Rows[0]["name"] = "梨";
            // UpdateDataTable writes the edited table back through the given select and returns 1
            // for the single changed row.
            Assert.Equal(1, db.UpdateDataTable("select * from p", table));
            Assert.Equal("梨", db.GetStringValue("select name from p where id = 1"));

            // The bytes include 0 and 255, so the round trip through the image column shows that
            // values at both ends of the byte range are kept.
            byte[] picture = { 0, 1, 2, 250, 255 };
            Assert.True(db.Save_图片("p", "img", picture, "where id = 1"));
            Assert.Equal(picture, (byte[])db.GetDataSet("select img from p where id = 1").Tables[0].Rows[0]["img"]);

            // the product-identity check stays in force: this database is no product's, so nothing runs
            Assert.False(db.ExecuteUpdateSQL("update p set name = 'changed'", "1", "2"));
            Assert.Equal("梨", db.GetStringValue("select name from p where id = 1"));

            // each call closes its connection, so the sessions do not pile up: one, pooled, stays
            for (int i = 0; i < 5; i++)
            {
                db.GetIntValue("select count(*) from p");
            }
            // Sessions are counted from master on an unpooled connection of Db's own, so only
            // DBConnect's sessions appear; five calls leaving a single one means each call's
            // connection went back to the pool.
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("master", "select count(*) from sysprocesses where dbid = db_id('" + db.conMsg.sIniDataBase + "')")));
        }

        [Fact]
        public void DBConnect_reports_a_refused_login_an_unknown_database_and_a_bad_statement()
        {
            DBConnect db = new DBConnect();
            ConnectMsg msg = Db.Msg("master");
            msg.sPassword = "wrong";
            Assert.False(db.IniConnect(msg));
            // The login fails before any database is opened, so SQL Server's refusal text ends up
            // in sErrMsg.
            Assert.Contains("Login failed for user 'sa'.", db.sErrMsg);
            msg.sPassword = "";
            msg.sIniDataBase = "no_such_database";
            Assert.False(db.IniConnect(msg));
            Assert.Contains("Cannot open database \"no_such_database\"", db.sErrMsg);

            db = Connect("master");
            // A failed query returns null rather than an empty DataSet, and the server's error
            // text is kept in sErrMsg.
            Assert.Null(db.GetDataSet("select * from no_such_table"));
            Assert.Contains("Invalid object name 'no_such_table'.", db.sErrMsg);
            Assert.False(db.ExecuteSQL("insert into no_such_table values (1)"));
        }
    }
}
