/*
 * Writes timestamped entries to monthly log files under global_Set.save_log_Path and keeps the
 * latest SQL statements in memory. Write_App appends plain messages. Write_Sql records each
 * statement, its type label and a filtered call chain from StackTraceInf into three parallel
 * lists, then appends non-query statements to a separate SQL log file. Write_App and Write_Sql
 * swallow every failure, so logging raises nothing into their callers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace service_Manage
{
    public class SaveLog
    {

        /// <summary>
        /// 程序日志，记录一些可供调试的信息。
        /// </summary>
        /// <param name="sMsg">程序内容</param>
        /// <param name="isSystem">指定操作是否来自 System 组件</param>
        public static void Write_App(String sMsg, bool isSystem)
        {
            MyFile_Write myFile = null;
            try
            {
                // Blank or whitespace-only messages write nothing; a null message throws here and
                // is dropped by the catch.
                if (sMsg.Trim() == "")
                    return;

                //每月创建一个文件。
                string sDate = DateTime.Now.ToString("yyyyMM");
                // The path is concatenated directly, so save_log_Path must end with a separator;
                // the yyyyMM stamp starts a new file each month, opened in append mode.
                myFile = new MyFile_Write(global_Set.save_log_Path + "MyApp" + sDate + ".log", true);
                string strWriteTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ");

                sMsg = strWriteTime + sMsg + "\r\n";
                myFile.WriteLine(sMsg);
                myFile.Close();

            }
            catch
            { }
            finally
            {
                try { if (myFile != null) myFile.Close(); } catch { }   //写入出错时也关闭文件
            }

        }

        /// <summary>
        /// Write_Sql appends to and trims all three lists together, so matching indexes describe
        /// the same call; capacity 51 holds the new entry before the oldest is removed, leaving at
        /// most 50.
        /// </summary>
        public static  ArrayList listSql = new ArrayList(51);
        public static ArrayList listStack = new ArrayList(51);
        public static ArrayList listTime = new ArrayList(51);

        /// <summary>
        /// 数据库sql日志，记录增、删、改产生的 sql 语句。
        /// </summary>
        /// <param name="sMsg">程序内容</param>
        /// <param name="SqlType">指定 sql 类型</param>
        public static void Write_Sql(string sMsg, SqlLogType SqlType)
        {
            MyFile_Write myFile = null;
            try
            {
                listSql.Add(sMsg);
                if (listSql.Count > 50)
                {
                    listSql.RemoveAt(0);
                }

                string strSqlType = "";
                if (SqlType == SqlLogType.OK_Edit)
                    strSqlType = "(增删改SQL) ";
                if (SqlType == SqlLogType.OK_Edit_0_Line)
                    strSqlType = "(查询SQL 0行?) ";
                if (SqlType == SqlLogType.OK_Query)
                    strSqlType = "(查询SQL) ";
                if (SqlType == SqlLogType.Error)
                    strSqlType = "(错误SQL) ";

                listStack.Add(strSqlType + StackTraceInf());
                if (listStack.Count > 50)
                {
                    listStack.RemoveAt(0);
                }

                listTime.Add(DateTime.Now);
                if (listTime.Count > 50)
                {
                    listTime.RemoveAt(0);
                }


                // Queries stay in the in-memory lists but are not written to the file.
                if (SqlType == SqlLogType.OK_Query)
                    return;

                //每月创建一个文件。
                string sDate = DateTime.Now.ToString("yyyyMM");

                myFile = new MyFile_Write(global_Set.save_log_Path + "MySql_" + sDate + ".log", true);
                string strWriteTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ");

                string sMsgInfo = "【  】  "+ strWriteTime;
                if (SqlType == SqlLogType.Error)
                    sMsgInfo += new String('*', 80) + " (错误SQL)\r\n";
                if (SqlType == SqlLogType.OK_Edit)
                    sMsgInfo += new String('-', 80) + " (增删改SQL)\r\n";
                if (SqlType == SqlLogType.OK_Edit_0_Line)
                    sMsgInfo += new String('?', 80) + " (增删改SQL 0行?)\r\n";

                // The stack is captured again here, separately from the copy stored in listStack.
                string sMsg2 = sMsgInfo+ "\t" + StackTraceInf() + (sMsg + "\r\n\r\n");
                myFile.WriteLine(sMsg2);
                myFile.Close();

            }
            catch
            { }
            finally
            {
                try { if (myFile != null) myFile.Close(); } catch { }   //写入出错时也关闭文件
            }

        }



        /// <summary>
        /// Builds a call chain of only this program's form and business types. Frames run from
        /// innermost outward and each match is prepended, so the result reads outermost caller
        /// first, one name, 行号 and 函数 entry per line.
        /// </summary>
        public static  string StackTraceInf()
        {
            string sShow = "";
            StackTrace TrackInfo = new StackTrace(true);
            StackFrame[] s = TrackInfo.GetFrames();

            System.Type type1;
            int Line1;
            String strFunctionName;

            foreach (StackFrame frame in s)
            {
                type1 = frame.GetMethod().DeclaringType;
                // Line numbers need symbol files; without them GetFileLineNumber returns 0.
                Line1 = frame.GetFileLineNumber();  //获取方法名所在代码行
                strFunctionName = frame.GetMethod().Name;   //获取当前方法的名称

                // IndexOf > 0 needs the marker after the first character, which a
                // namespace-qualified name gives: "service_Manage.FrmD_修改安全认证密码" has "FrmD_" at
                // index 15, while a full name beginning with the marker would not match.
                if (type1.FullName.IndexOf("Frm_") > 0
                    || type1.FullName.IndexOf("FrmDialog_") > 0
                    || type1.FullName.IndexOf("FrmD_") > 0
                    || type1.FullName.IndexOf("biz_") > 0
                    || type1.FullName.IndexOf("Biz_") > 0)
                {
                    sShow = (type1.FullName + " 行号:" + Line1 + " 函数: " + strFunctionName + "\r\n\t" + sShow);
                }
            }

            return sShow;
        }

    }
}
