/*
 * Keeps per-account cloud-backup bookkeeping and looks up the backup servers an account may use.
 * save_云备份日期 either stores today's date as one bare value or, for multi-account cards, rewrites a
 * comma list of card_date pairs held in global_Set, then persists all local settings. The server
 * lookup asks the first web service proxy and falls back to the second on any error. Either
 * proxy's result is converted into a list of CloudServerInfo objects, which the ID overload then
 * filters. newDataTable_备份列表 and Convert_日期格式 are standalone helpers.
 */
using System;
using System.Collections.Generic;

namespace service_Manage
{
    class Biz_Common
    {
        /// <summary>
        /// 保存：“云备份日期” 参数
        /// </summary>
        public static bool save_云备份日期(string str_卡号)
        {
            // The branch depends on the globally stored card number, not on str_卡号. When that
            // number lacks the multi-account prefix, the setting holds a single date and the
            // argument goes unused.
            if (!global_Set.Cloud_卡号.StartsWith(global_Set._str_多账号标志))
            {
                global_Set.Cloud_最新成功云备份日期 = DateTime.Today.ToString("yyyy-MM-dd");
                return global_Set.SaveAll_LocalSetting();
            }

            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The stored form is a comma list of card_date entries with a leading comma, e.g.
            // ",k1_v1,k2_v2". Trim(',') drops the outer commas, so Split yields "k1_v1" and
            // "k2_v2". An empty setting gives one empty entry, which is skipped below.
            string[] strs = global_Set.Cloud_最新成功云备份日期.Trim(',').Split(',');
            string[] ar2;
            string key="", val="";

            //先对云备份日期保存的信息进行分割
            foreach (string s in strs)
            {
                ar2 = s.Split('_');
                // Entries without an underscore are dropped. For an entry with more than one
                // underscore, only the first two pieces are kept.
                if (ar2.Length < 2)
                {
                    continue;
                }
                key = ar2[0];
                val = ar2[1];
                // Add throws if the same card number appears twice in the stored list.
                dict.Add(key, val);
            }

            //看原有信息中，是否有当前登录的用户。有则修改，否则新增
            val = "";
            // Today's date, formatted yyyy-MM-dd, replaces or adds this card's entry; the other
            // cards keep their stored values.
            if (dict.TryGetValue(str_卡号, out val))
            {
                dict[str_卡号] = DateTime.Today.ToString("yyyy-MM-dd");
            }
            else
            {
                dict.Add(str_卡号, DateTime.Today.ToString("yyyy-MM-dd"));
            }

            //写入新的云备份日期字符串
            string str = "";
            foreach (KeyValuePair<string, string> kv in dict)
            {
                // Every entry is prefixed with a comma, so the result starts with one, e.g.
                // ",k1_v1,k2_<today>". The Trim on the next call removes it.
                str += ",";
                str += kv.Key + "_" + kv.Value;
            }
            global_Set.Cloud_最新成功云备份日期 = str;

            // The in-memory setting is already replaced before the save runs, so it stays changed
            // even if the save reports false.
            return global_Set.SaveAll_LocalSetting();
        }

        /// <summary>
        /// 生成“云备份列表”的数据集
        /// </summary>
        public static System.Data.DataTable newDataTable_备份列表()
        {
            // Builds an empty table with four typed columns: server ID as int, backup date as
            // DateTime, file name as string and size as decimal. Because the columns are ReadOnly,
            // callers must set a row's values before Rows.Add; changes after the row is added are
            // rejected.
            System.Data.DataColumn dc;
            System.Data.DataTable dataTable = new System.Data.DataTable();
            dataTable.TableName = "dt";

            //添加列
            dc = new System.Data.DataColumn();
            dc.DataType = typeof(int);
            dc.ColumnName = "备份服务器ID";
            dc.ReadOnly = true;
            dataTable.Columns.Add(dc);

            dc = new System.Data.DataColumn();
            dc.DataType = typeof(DateTime);
            dc.ColumnName = "备份日期";
            dc.ReadOnly = true;
            dataTable.Columns.Add(dc);

            dc = new System.Data.DataColumn();
            dc.DataType = typeof(string);
            dc.ColumnName = "文件名";
            dc.ReadOnly = true;
            dataTable.Columns.Add(dc);

            dc = new System.Data.DataColumn();
            dc.DataType = typeof(decimal);
            dc.ColumnName = "文件大小";
            dc.ReadOnly = true;
            dataTable.Columns.Add(dc);

            return dataTable;
        }

        /// <summary>
        /// 日期格式
        /// </summary>
        /// <param name="str_Date">如：12-18-14</param>
        /// <returns>如：14-12-18</returns>
        public static string Convert_日期格式(string str_Date)
        {
            // Only 8-character input is reordered. The method takes characters 0-1, 3-4 and 6-7
            // and ignores whatever sits at positions 2 and 5, so "ab-cd-ef" becomes "ef-ab-cd".
            // Any other length is returned unchanged.
            if (str_Date.Length == 8)
            {
                string str_mm, str_dd, str_yyyy;

                str_mm = str_Date.Substring(0, 2);
                str_dd = str_Date.Substring(3, 2);
                str_yyyy = str_Date.Substring(6, 2);

                return (str_yyyy + "-" + str_mm + "-" + str_dd);
            }

            return str_Date;
        }

        
        /// <summary>
        /// 功能：获取某帐号的云备份服务器
        /// </summary>
        /// <param name="cardNum">帐号</param>
        /// <param name="passWord">密码</param>
        /// <param name="Err">如果有错误，返回错误描述</param>
        public static List<CloudServerInfo> Get_UserCloudServers(string cardNum, string passWord, ref string Err)
        {
            Err = "";
            try
            {
                com.norvovan.www.os_CloudServer coss;
                coss = myService.Get_UserCloudServers(cardNum, passWord, ref Err);
                // A non-empty Err from the first service is raised as an exception, so it reaches
                // the second service the same way a network or conversion failure does.
                if (Err != "")
                {
                    throw new Exception("需从站点2获取试试");
                }
                // ConvertObject_站点1 returns null for a null proxy result, so success can still
                // yield null with Err empty.
                return ConvertObject_站点1(coss);
            }
            catch
            {
                try
                {
                    // Err still holds the first service's message here until this call overwrites
                    // it through ref.
                    com.gotoip3.pelbebex.os_CloudServer coss2;
                    coss2 = myService2.Get_UserCloudServers(cardNum, passWord, ref Err);
                    if (Err != "")
                    {
                        // On a second-service error, the method returns null and leaves that
                        // service's message in Err.
                        return null;
                    }
                    return ConvertObject_站点2(coss2);
                }
                catch (Exception exx)
                {
                    // Any exception from the second attempt ends the lookup with its message in
                    // Err and a null result.
                    Err = exx.Message;
                }
            }
            return null;
        }
        /// <summary>
        ///  功能：获取某帐号的云备份服务器信息
        /// </summary>
        public static CloudServerInfo Get_UserCloudServers(string str_卡号, string str_密码, int int_备份服务器ID, ref string err)
        {
            err = "";
            List<CloudServerInfo> lst = Get_UserCloudServers(str_卡号, str_密码, ref err);
            // An error from the list lookup is passed straight back to the caller.
            if (err != "")
            {
                return null;
            }
            // A linear scan returns the first server whose 自动编号ID equals the requested ID.
            foreach (CloudServerInfo cs in lst)
            {
                if (cs.int_自动编号ID == int_备份服务器ID)
                {
                    return cs;
                }
            }

            err = "未找到指定的备份服务器信息";
            return null;
        }
        
        /// <summary>
        /// Both proxies are created once, when the class is first used, and every lookup shares
        /// them.
        /// </summary>
        private static service_Manage.com.norvovan.www.Service1 myService = new service_Manage.com.norvovan.www.Service1();
        private static service_Manage.com.gotoip3.pelbebex.Service1 myService2 = new service_Manage.com.gotoip3.pelbebex.Service1();
        /// <summary>
        /// 将客户端数据,转为业务类对象
        /// </summary>
        private static List<CloudServerInfo> ConvertObject_站点1(com.norvovan.www.os_CloudServer osCloudServer1)
        {
            // Copies seven fields per entry. A null proxy result maps to null rather than an empty
            // list.
            if (osCloudServer1 == null)
            {
                return null;
            }
            List<CloudServerInfo> lst = new List<CloudServerInfo>();
            CloudServerInfo model;

            foreach (com.norvovan.www.o_CloudServer o in osCloudServer1.objs)
            {
                model = new CloudServerInfo();
                model.int_备份方案ID = o.备份方案ID;
                model.int_自动编号ID = o.自动编号ID;
                model.int_是否开启 = o.是否开启;
                model.str_Ftp账号 = o.FTP账号;
                model.str_备份服务器IP = o.备份服务器IP;
                model.str_备注 = o.备注;
                model.str_Ftp密码 = o.密码;
                lst.Add(model);
            }
            return lst;
        }

        /// <summary>
        /// 将客户端数据,转为业务类对象
        /// </summary>
        private static List<CloudServerInfo> ConvertObject_站点2(com.gotoip3.pelbebex.os_CloudServer osCloudServer1)
        {
            // Same mapping as ConvertObject_站点1, repeated because the second proxy generates its
            // own distinct types with identical fields.
            if (osCloudServer1 == null)
            {
                return null;
            }
            List<CloudServerInfo> lst = new List<CloudServerInfo>();
            CloudServerInfo model;

            foreach (com.gotoip3.pelbebex.o_CloudServer o in osCloudServer1.objs)
            {
                model = new CloudServerInfo();
                model.int_备份方案ID = o.备份方案ID;
                model.int_自动编号ID = o.自动编号ID;
                model.int_是否开启 = o.是否开启;
                model.str_Ftp账号 = o.FTP账号;
                model.str_备份服务器IP = o.备份服务器IP;
                model.str_备注 = o.备注;
                model.str_Ftp密码 = o.密码;
                lst.Add(model);
            }
            return lst;
        }
    }
}
