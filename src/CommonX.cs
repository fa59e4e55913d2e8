/*
 * Helpers for the cloud backup screens: appending lines to a log TextBox from any thread, ending
 * every other session on a database through master, and splitting one line of an MS-DOS style FTP
 * listing into four fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// 云备份的日志显示、数据库连接清除、FTP明细解析
    /// </summary>
    public class CommonX
    {
        /// <summary>
        /// 显示信息并换行
        /// </summary>
        public static void Write_显示信息_换行(TextBox txt_日志, string str_信息)
        {
            Write_显示信息(txt_日志, str_信息 + "\r\n");
        }

        /// <summary>
        /// 显示信息(由后台线程调用时转到界面线程)
        /// </summary>
        public static void Write_显示信息(TextBox txt_日志, string str_信息)
        {
            // When called from a worker thread, the call is re-sent to the control's own thread;
            // Invoke waits until the text is appended, and on that thread InvokeRequired is false,
            // so the second pass appends the text.
            if (txt_日志.InvokeRequired)
            {
                txt_日志.Invoke(new Action<TextBox, string>(Write_显示信息), txt_日志, str_信息);
                return;
            }
            txt_日志.AppendText(str_信息);
        }

        /// <summary>
        /// 显示出错信息
        /// </summary>
        public static void Write_出错信息(TextBox txt_日志, string str_信息, string str_错误)
        {
            Write_显示信息_换行(txt_日志, str_信息 + "出错：" + str_错误);
        }

        /// <summary>
        /// 终止所有的数据库连接(本连接除外)，成功返回""，否则返回错误说明
        /// </summary>
        /// <param name="sServerName">服务器名(含实例名或端口号)</param>
        public static string Do_终止所有的数据库连接(string sServerName, string sLoginName, string sPassword, string str_数据库名称)
        {
            try
            {
                // An empty port is passed because sServerName already carries the instance or
                // port.
                using (SqlConnection conn = new SqlConnection(Common.get_master连接串(sServerName, "", sLoginName, sPassword)))
                {
                    conn.Open();
                    List<int> lst_spid = new List<int>();
                    // @@spid excludes this connection, so it does not end itself.
                    SqlCommand cmd = new SqlCommand("Select spid From master..sysprocesses Where dbid = db_id(@dbName) and spid <> @@spid", conn);
                    cmd.Parameters.AddWithValue("@dbName", str_数据库名称);
                    // All ids are read and the reader is closed before any KILL, because this
                    // connection cannot run another command while its reader is open.
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            lst_spid.Add(Convert.ToInt32(reader[0]));
                        }
                    }
                    foreach (int spid in lst_spid)
                    {
                        //KILL 不接受变量，spid 为上面查询得到的整数
                        new SqlCommand("KILL " + spid.ToString(), conn).ExecuteNonQuery();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 解析FTP明细列表的一行(MS-DOS格式)，如："12-18-14  10:30AM       &lt;DIR&gt;          name"
        /// </summary>
        /// <returns>[0]日期 [1]时间 [2]大小或&lt;DIR&gt; [3]名称(可含空格)</returns>
        public static List<string> return_ftp文件明细(string str_明细)
        {
            List<string> lst = new List<string>();
            string str = str_明细.Trim();
            // At most three space-delimited fields are taken, and whatever remains, spaces
            // included, becomes the name; for example, "… 1048576  a b.rar" gives size 1048576 and
            // name "a b.rar".
            while (lst.Count < 3)
            {
                int n = str.IndexOf(' ');
                // With no space left the loop ends early, but the rest is still added as the next
                // field.
                if (n < 0)
                {
                    break;
                }
                lst.Add(str.Substring(0, n));
                str = str.Substring(n).TrimStart();
            }
            lst.Add(str);
            // Padding guarantees four entries: "abc" gives abc, "", "", "".
            while (lst.Count < 4)
            {
                lst.Add("");
            }
            return lst;
        }
    }
}
