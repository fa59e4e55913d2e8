/*
 * Lets tests run WinForms windows on their own thread. A 50 ms Windows Forms timer, started by
 * Reset, checks the open forms on each tick and answers each modal one once: it records a message
 * box's text, types SaveAs into a save dialog, or hands any other form to OnDialog. The timer only
 * fires while messages are pumped, so tests call WaitFor, which pumps with Application.DoEvents
 * until a condition holds. Get reads fields by name through reflection, and Click and SetText
 * build on it. Db opens its own unpooled SqlConnections from the program's settings to create and
 * read test databases.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using service_Manage.Database;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace service_Manage.Tests
{
    /// <summary>
    /// Drives the program's windows as a user would: clicks their buttons, and answers the modal
    /// message boxes, save dialogs and other windows they open.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The texts of the answered message boxes, in the order they were shown; tests wait on its
        /// count and read it by index.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>The answer to OK/Cancel message boxes.</summary>
        public static DialogResult Answer = DialogResult.OK;
        /// <summary>The file name typed into a save dialog.</summary>
        public static string SaveAs;
        /// <summary>Handles any other modal window once it is shown.</summary>
        public static Action<Form> OnDialog;

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, including inside the message loop of a
        /// modal box, which is how a box that blocks the form's code still gets answered.
        /// </summary>
        static System.Windows.Forms.Timer timer;
        /// <summary>
        /// Each answered form is remembered, so a box that is still closing on the next tick is not
        /// recorded or answered a second time.
        /// </summary>
        static readonly HashSet<Form> handled = new HashSet<Form>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static void Reset()
        {
            Messages.Clear();
            handled.Clear();
            Answer = DialogResult.OK;
            SaveAs = null;
            OnDialog = null;
            // The old timer is disposed, so two Tick handlers never answer the same windows.
            if (timer != null)
            {
                timer.Dispose();
            }
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += Tick;
            timer.Start();
        }

        static void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Visible || !f.Modal || handled.Contains(f))
                {
                    continue;
                }
                handled.Add(f);
                string type = f.GetType().Name;
                if (type == "MessageBoxForm")
                {
                    // The box's text and buttons are read from non-public fields by name; an
                    // OK-only box gets OK, and any other box gets Answer.
                    Messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                    MessageBoxButtons buttons = (MessageBoxButtons)f.GetType().GetField("msgbox_buttons", Any).GetValue(f);
                    // Setting DialogResult on a modal form closes it and makes that the result of
                    // the call that showed it.
                    f.DialogResult = buttons == MessageBoxButtons.OK ? DialogResult.OK : Answer;
                }
                else if (type == "DialogForm")
                {
                    // The dialog window keeps its file dialog in the owner field; the file
                    // dialog's name box is filled with SaveAs and its save button is clicked.
                    object dialog = f.GetType().GetField("owner", Any).GetValue(f);
                    Get<ComboBox>(dialog, "fileNameComboBox").Text = SaveAs;
                    Get<Button>(dialog, "openSaveButton").PerformClick();
                }
                else if (OnDialog != null)
                {
                    OnDialog(f);
                }
            }
        }

        public static T Get<T>(object owner, string field)
        {
            Type t = owner.GetType();
            // Walks up the base types until one declares the field, so controls declared on a base
            // form are found as well; a name that no type declares ends in an exception once t
            // becomes null.
            while (t.GetField(field, Any) == null)
            {
                t = t.BaseType;
            }
            return (T)t.GetField(field, Any).GetValue(owner);
        }

        public static void Click(object form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static void SetText(object form, string textBox, string text)
        {
            Get<Control>(form, textBox).Text = text;
        }

        /// <summary>Lets the window work (background workers, timers) until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            // The timeout text lists the messages recorded so far, which shows how far the window
            // got.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("the window did not get there in " + seconds + " s; messages: " + string.Join(" | ", Messages));
                }
                // DoEvents runs queued events, among them timer ticks and the workers' progress
                // and completion callbacks posted to this thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Open<T>() where T : Form, new()
        {
            T form = new T();
            form.Show();
            // Pumping once after Show lets Load and the first layout run before the test touches
            // the controls.
            Application.DoEvents();
            return form;
        }
    }

    /// <summary>
    /// Test data on the SQL Server stand-in, on connections of the test's own that are closed at
    /// once, so that a test leaves no session in a database.
    /// </summary>
    static class Db
    {
        /// <summary>The program's connection settings for the database.</summary>
        public static ConnectMsg Msg(string database)
        {
            ConnectMsg msg = new ConnectMsg();
            msg.sServerName = global_Set.sServerName;
            msg.str_数据库实例名 = global_Set.str_实例名或端口号;
            msg.sLoginName = global_Set.sLoginName;
            msg.sPassword = global_Set.sPassword;
            msg.sIniDataBase = database;
            return msg;
        }

        public static SqlConnection Open(string database)
        {
            // With pooling off, disposing the connection ends its session at once, so these
            // connections do not show up in session counts such as the sysprocesses check.
            SqlConnection connection = new SqlConnection(Msg(database).getConnectString() + ";Pooling=false");
            connection.Open();
            return connection;
        }

        public static object Scalar(string database, string sql)
        {
            using (SqlConnection connection = Open(database))
            {
                return new SqlCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>A new database with a table t(id, name) of the given rows.</summary>
        public static string Create(string prefix, params string[] names)
        {
            // The name ends in the time of day down to milliseconds, so calls made in separate
            // milliseconds get separate databases.
            string database = prefix + DateTime.Now.ToString("HHmmssfff");
            Scalar("master", "create database " + database);
            Scalar(database, "create table t (id int identity(1,1) primary key, name nvarchar(50))");
            foreach (string name in names)
            {
                Scalar(database, "insert into t(name) values ('" + name + "')");
            }
            return database;
        }

        public static string Names(string database)
        {
            using (SqlConnection connection = Open(database))
            using (SqlDataReader reader = new SqlCommand("select name from t order by id", connection).ExecuteReader())
            {
                List<string> names = new List<string>();
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
                // Names come back in id order, joined by commas; a table with no rows gives an
                // empty string.
                return string.Join(",", names);
            }
        }
    }
}
