/*
 * Runs the cloud backup jobs for a card. A database is backed up through master to a fixed
 * Cloud.bak, packed into Cloud.rar under the user's security password, and uploaded under a
 * timestamped name to each enabled FTP server that the account service returns for the card. The
 * same card folder on those servers is then listed, downloaded from and deleted from. Restore goes
 * the other way, but only from a Cloud.rar already in the backup directory. Backup and restore
 * share the two fixed local files, so two jobs running at once would overwrite each other's files.
 * Failures come back as a message, and "" means success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// 云备份：备份、查看、下载、还原、删除
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 云备份：备份数据库，压缩，上传到该卡号所有开启的备份服务器。成功返回""，否则返回错误说明
        /// </summary>
        public static string Cloud_备份(string sServerName, string sPort, string sLoginName, string sPassword,
            string str_卡号, string str_密码, string str_数据库名称, string Cloud_用户安全密码, ref TextBox txt_日志)
        {
            // Both working files have fixed names in DB_备份目录, so each backup replaces the previous
            // one, and Cloud_还原 reads this same Cloud.rar.
            string strBackupFileName = global_Set.DB_备份目录 + "Cloud.bak";
            string strBackupFileCompresssed = global_Set.DB_备份目录 + "Cloud.rar";
            try
            {
                // Old files are removed first so that, if the backup or packing step fails, an
                // earlier Cloud.bak or Cloud.rar cannot be packed or uploaded in its place.
                if (File.Exists(strBackupFileName)) { File.Delete(strBackupFileName); }
                if (File.Exists(strBackupFileCompresssed)) { File.Delete(strBackupFileCompresssed); }

                CommonX.Write_显示信息_换行(txt_日志, "正在备份数据库(" + str_数据库名称 + ")...");
                // Runs through master with the database name and path as parameters; WITH INIT
                // overwrites any backup sets already in the file instead of appending to them.
                string str_Err = Do_执行SQL(sServerName, sPort, sLoginName, sPassword,
                    "BACKUP DATABASE @dbName TO DISK = @fileName WITH INIT", str_数据库名称, strBackupFileName);
                if (str_Err != "")
                {
                    return "备份数据库失败：" + str_Err;
                }

                CommonX.Write_显示信息_换行(txt_日志, "正在压缩备份文件...");
                // Restoring later needs this same security password to unpack the archive.
                if (!myRar.RAR(strBackupFileName, global_Set.DB_备份目录, "Cloud.rar", Cloud_用户安全密码))
                {
                    return "压缩备份文件失败";
                }

                CommonX.Write_显示信息_换行(txt_日志, "正在获取云备份服务器...");
                // The card's server list comes from the account service, which reports errors
                // through str_Err; str_Err is then reused for each upload.
                List<CloudServerInfo> lst = Biz_Common.Get_UserCloudServers(str_卡号, str_密码, ref str_Err);
                if (str_Err != "")
                {
                    return str_Err;
                }

                // The name is built once, before the loop, so every server receives the same file,
                // named database_timestamp.rar with local time to the second; listing and lookups
                // find backups by this database_ prefix.
                string str_云文件名 = str_数据库名称 + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".rar";
                foreach (CloudServerInfo cs in lst)
                {
                    // Only servers flagged 1 are used; any other value skips the server.
                    if (cs.int_是否开启 != 1)
                    {
                        continue;
                    }
                    CommonX.Write_显示信息_换行(txt_日志, "正在上传到备份服务器(" + cs.int_自动编号ID + ")：" + str_云文件名);
                    FtpManage ftp = new FtpManage(cs.str_备份服务器IP, cs.str_Ftp账号, cs.str_Ftp密码);
                    // The card's folder is created if absent, and the upload is only tried when
                    // this succeeds.
                    str_Err = ftp.Do_检查并创建服务器指定文件夹(global_Set._ftpPath, str_卡号);
                    if (str_Err == "")
                    {
                        // The remote folder is _ftpPath + card + _ftpPath, the same path used by
                        // listing, download and delete.
                        str_Err = ftp.Do_上传(global_Set.DB_备份目录, "Cloud.rar", global_Set._ftpPath + str_卡号 + global_Set._ftpPath, str_云文件名);
                    }
                    if (str_Err != "")
                    {
                        // The first failing server ends the job, so later servers are not tried
                        // and servers already done keep their copy.
                        return "上传到备份服务器(" + cs.int_自动编号ID + ")失败：" + str_Err;
                    }
                }
                CommonX.Write_显示信息_换行(txt_日志, "云备份完成。");
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 云备份：查看该卡号在所有备份服务器上的备份文件
        /// </summary>
        /// <param name="str_文件名条件">文件名包含的文字，""则不限</param>
        public static DataTable Cloud_查看(string str_卡号, string str_密码, string str_文件名条件, ref string err)
        {
            // The table is made before the lookup so that a failed lookup still returns an empty,
            // correctly shaped table along with err.
            DataTable dt = Biz_Common.newDataTable_备份列表();
            List<CloudServerInfo> lst = Biz_Common.Get_UserCloudServers(str_卡号, str_密码, ref err);
            if (err != "")
            {
                return dt;
            }
            foreach (CloudServerInfo cs in lst)
            {
                if (cs.int_是否开启 != 1)   //与备份相同，只查看开启的备份服务器
                {
                    continue;
                }
                string[] fileList = null;
                FtpManage ftp = new FtpManage(cs.str_备份服务器IP, cs.str_Ftp账号, cs.str_Ftp密码);
                // A failing server adds a line to err and the other servers are still listed, so
                // err may be non-empty while rows are returned.
                string str_Err = ftp.Do_获取服务器文件列表(global_Set._ftpPath + str_卡号 + global_Set._ftpPath, true, ref fileList);
                if (str_Err != "")
                {
                    err += "备份服务器(" + cs.int_自动编号ID + ")：" + str_Err + "\r\n";
                    continue;
                }
                foreach (string item in fileList)
                {
                    List<string> pList = CommonX.return_ftp文件明细(item);
                    // Blank lines and folders are skipped; Contains("") is true for every name, so
                    // an empty condition keeps every file.
                    if (item.Trim() == "" || pList[2] == "<DIR>" || !pList[3].Contains(str_文件名条件))
                    {
                        continue;
                    }
                    // The date and time fields are joined and read in the invariant culture as a
                    // 12-hour time with AM/PM.
                    DateTime dt_备份日期 = DateTime.ParseExact(Biz_Common.Convert_日期格式(pList[0]) + " " + pList[1],
                        "yy-MM-dd hh:mmtt", CultureInfo.InvariantCulture);
                    // Columns in order are server ID, backup date, file name and size in MB; a
                    // 3,145,728-byte file gives 3,145,728 / 1,048,576 = 3.
                    dt.Rows.Add(cs.int_自动编号ID, dt_备份日期, pList[3], decimal.Parse(pList[2]) / (1024 * 1024));
                }
            }
            return dt;
        }

        /// <summary>
        /// 云备份：在后台线程下载备份文件到本地文件。开始下载返回""，否则返回错误说明
        /// </summary>
        public static string Cloud_下载(string str_卡号, string str_密码, int int_备份服务器ID, string str_文件名,
            string str_本地文件名, ref BackgroundWorker backgroundWorker)
        {
            string err = "";
            // Looks up the single server with this ID for the card; err reports a failed lookup.
            CloudServerInfo cs = Biz_Common.Get_UserCloudServers(str_卡号, str_密码, int_备份服务器ID, ref err);
            if (err != "")
            {
                return err;
            }
            FtpManage ftp = new FtpManage(cs.str_备份服务器IP, cs.str_Ftp账号, cs.str_Ftp密码);
            return ftp.Do_下载("", str_本地文件名, global_Set._ftpPath + str_卡号 + global_Set._ftpPath, str_文件名, ref backgroundWorker);
        }

        /// <summary>
        /// 云备份：解压已下载的 Cloud.rar 并还原数据库。成功返回""，否则返回错误说明
        /// </summary>
        public static string Cloud_还原(string str_卡号, string str_密码, int int_备份服务器ID, string str_文件名, string Cloud_用户安全密码,
            string sServerName, string sPort, string sLoginName, string sPassword, string str_数据库名称, ref BackgroundWorker backgroundWorker)
        {
            string strBackupFileName = global_Set.DB_备份目录 + "Cloud.bak";
            string strBackupFileCompresssed = global_Set.DB_备份目录 + "Cloud.rar";
            try
            {
                // Restore downloads nothing itself: the chosen backup must already be saved as
                // Cloud.rar in DB_备份目录, otherwise only the file name is reported.
                if (!File.Exists(strBackupFileCompresssed))
                {
                    return "未找到下载的备份文件：" + str_文件名;
                }
                // Removing the old Cloud.bak lets the existence check below prove that this
                // unpacking produced it; otherwise a stale file would pass.
                if (File.Exists(strBackupFileName)) { File.Delete(strBackupFileName); }
                // Both a failed unpack and an archive that yields no Cloud.bak are reported as a
                // password problem.
                if (!myRar.UnRAR(global_Set.DB_备份目录, strBackupFileCompresssed, Cloud_用户安全密码) || !File.Exists(strBackupFileName))
                {
                    return "解压备份文件失败，请检查用户安全密码";
                }
                // WITH REPLACE restores over the existing database; the server refuses this while
                // other sessions use the database, and Do_终止所有的数据库连接 can clear those sessions.
                string str_Err = Do_执行SQL(sServerName, sPort, sLoginName, sPassword,
                    "RESTORE DATABASE @dbName FROM DISK = @fileName WITH REPLACE", str_数据库名称, strBackupFileName);
                if (str_Err != "")
                {
                    return "还原数据库失败：" + str_Err;
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 云备份：删除备份服务器上的备份文件。成功返回""，否则返回错误说明
        /// </summary>
        public static string Cloud_删除(string str_卡号, string str_密码, int int_备份服务器ID, string str_文件名)
        {
            string err = "";
            CloudServerInfo cs = Biz_Common.Get_UserCloudServers(str_卡号, str_密码, int_备份服务器ID, ref err);
            if (err != "")
            {
                return err;
            }
            FtpManage ftp = new FtpManage(cs.str_备份服务器IP, cs.str_Ftp账号, cs.str_Ftp密码);
            // Only the copy on the chosen server is deleted; copies on the card's other servers
            // stay.
            return ftp.Do_删除服务器指定文件(global_Set._ftpPath + str_卡号 + global_Set._ftpPath, str_文件名);
        }

        /// <summary>
        /// 连接 master 数据库的连接串
        /// </summary>
        internal static string get_master连接串(string sServerName, string sPort, string sLoginName, string sPassword)
        {
            // sPort is appended to the server name unchanged, so it must carry its own separator;
            // for example, "host" with ",1433" gives host,1433.
            Database.ConnectMsg pConn = new Database.ConnectMsg();
            pConn.sServerName = sServerName;
            pConn.str_数据库实例名 = sPort;
            pConn.sLoginName = sLoginName;
            pConn.sPassword = sPassword;
            // Connecting to master keeps this connection from being a session on the database
            // being backed up or restored, so a restore can get exclusive use of it.
            pConn.sIniDataBase = "master";
            return pConn.getConnectString();
        }

        /// <summary>
        /// 连接 master 执行备份或还原语句(参数 @dbName, @fileName)
        /// </summary>
        private static string Do_执行SQL(string sServerName, string sPort, string sLoginName, string sPassword,
            string str_Sql, string str_数据库名称, string str_文件名)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(get_master连接串(sServerName, sPort, sLoginName, sPassword)))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand(str_Sql, conn);
                    // 0 removes the command time limit, because backing up or restoring a large
                    // database can take longer than the default.
                    cmd.CommandTimeout = 0;
                    // BACKUP and RESTORE accept variables for the database name and the disk path,
                    // so both values go in as parameters.
                    cmd.Parameters.AddWithValue("@dbName", str_数据库名称);
                    cmd.Parameters.AddWithValue("@fileName", str_文件名);
                    cmd.ExecuteNonQuery();
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
