/*
 * Keeps the service's settings in public static fields and persists a fixed subset of them to an
 * XML file beside the executable. SaveAll_LocalSetting writes one element per field, passing both
 * the field name and its value through Add_Pass. LoadAll_LocalSetting walks every public static
 * field by reflection, looks up the element named Add_Pass(field name), and restores the value
 * through Dec_Pass and Convert.ChangeType. Save and load therefore match only while both use the
 * same password constant and the same encoding in Add_Pass and Dec_Pass.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Net.NetworkInformation;

namespace service_Manage
{
    public class global_Set
    {
        const string password = "<config-file-password>";   //配置设置文件密码
        public static bool Is_启用服务_动态IP = true;
        public static string str_新海账号 = "";         //设就默认该项
        public static string str_新海密码 = "";         //设就默认该项

        const bool isMM = true;     //是否密码存储,只影响此类中，不对外产生影响

        public static bool Is_真正发送IP到服务器 = false;       //仅限测试时使用

        public static bool Is_启用服务_云备份 = false;
        public static string Cloud_卡号 = "";   //32位数字字母
        public static string Cloud_密码 = "";   //32位数字字母
        public static string Cloud_最新成功云备份日期 = "";
        public static string Cloud_用户安全密码 = "000";

        public static string sLoginName = "sa";
        public static string sPassword = "";
        public static string sServerName = ".";
        public static string sIniDataBase = "__ini__";
        public static string str_实例名或端口号 = "";   //匹配时为空则使用默认
        public static string sDBToolPwd = "000";

        /// <summary>
        /// These are set once by static initialisers. For a startup path of C:\App, xmlFileName is
        /// C:\App\MibeRix_Server.xml.
        /// </summary>
        public static string AppStartPath = System.Windows.Forms.Application.StartupPath + "\\";
        public static string xmlFileName = AppStartPath + "MibeRix_Server.xml";
        public static string save_log_Path = System.Windows.Forms.Application.StartupPath + "\\log\\";

        /// <summary>保存本地参数到本地xml文件</summary>
        public static bool SaveAll_LocalSetting()
        {
            String fileName = xmlFileName;
            try
            {
                // The file is overwritten in UTF-16. Element names are encoded too, so the file
                // can only be read back through Dec_Pass.
                XmlTextWriter textWritter = new XmlTextWriter(fileName, System.Text.Encoding.Unicode);

                textWritter.Formatting = Formatting.Indented;
                textWritter.WriteStartDocument();
                textWritter.WriteStartElement("MibeRixSetting");

                // Add_Pass calls ToString, so a bool is stored as "True" or "False". On load,
                // Convert.ChangeType turns that text back into a bool.
                textWritter.WriteElementString(Add_Pass("Is_启用服务_动态IP"), Add_Pass(Is_启用服务_动态IP));
                textWritter.WriteElementString(Add_Pass("str_新海账号"), Add_Pass(str_新海账号));
                textWritter.WriteElementString(Add_Pass("str_新海密码"), Add_Pass(str_新海密码));
                textWritter.WriteElementString(Add_Pass("Is_真正发送IP到服务器"), Add_Pass(Is_真正发送IP到服务器));

                textWritter.WriteElementString(Add_Pass("Is_启用服务_云备份"), Add_Pass(Is_启用服务_云备份));
                textWritter.WriteElementString(Add_Pass("Cloud_卡号"), Add_Pass(Cloud_卡号));
                textWritter.WriteElementString(Add_Pass("Cloud_密码"), Add_Pass(Cloud_密码));
                textWritter.WriteElementString(Add_Pass("Cloud_最新成功云备份日期"), Add_Pass(Cloud_最新成功云备份日期));
                textWritter.WriteElementString(Add_Pass("Cloud_用户安全密码"), Add_Pass(Cloud_用户安全密码));

                textWritter.WriteElementString(Add_Pass("sLoginName"), Add_Pass(sLoginName));
                textWritter.WriteElementString(Add_Pass("sPassword"), Add_Pass(sPassword));
                textWritter.WriteElementString(Add_Pass("sServerName"), Add_Pass(sServerName));
                textWritter.WriteElementString(Add_Pass("sIniDataBase"), Add_Pass(sIniDataBase));
                textWritter.WriteElementString(Add_Pass("str_实例名或端口号"), Add_Pass(str_实例名或端口号));
                textWritter.WriteElementString(Add_Pass("sDBToolPwd"), Add_Pass(sDBToolPwd));

                textWritter.WriteEndElement();
                textWritter.WriteEndDocument();
                textWritter.Close();

                return true;
            }
            catch (System.Exception exp)
            {
                string str = "保存设置文件时发生异常:" + exp.Message;
                SaveLog.Write_App(str, true);
                return false;
            }
        }

        /// <summary>读取设置文件中的参数，成功返回""，否则返回错误提示</summary>
        public static string LoadAll_LocalSetting()
        {
            string fileName = xmlFileName;
            if (false == System.IO.File.Exists(fileName))
            {
                return "设置文件: " + xmlFileName + " 未找到";
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With the resolver set to null, the document cannot fetch external DTDs or
                // entities while it loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fileName);
                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList xmlNodeList = null;

                Type type = typeof(global_Set);
                // This picks up every public static field, including ones SaveAll_LocalSetting
                // never writes, such as the paths. Those find no matching element and keep their
                // initial values. Private constants are not included.
                FieldInfo[] myArrayFieldInfo = type.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (FieldInfo myFieldInfo in myArrayFieldInfo)
                {
                    string nodeName = Add_Pass(myFieldInfo.Name);
                    // Lookup works because Add_Pass gives the same output each time for the same
                    // name. Only the first matching element is used.
                    xmlNodeList = root.GetElementsByTagName(nodeName);
                    if (xmlNodeList.Count > 0)
                    {
                        string nodeValue = Dec_Pass(xmlNodeList[0].InnerXml);
                        // If any value fails to decrypt or convert, the catch ends the loop.
                        // Fields set before that point keep their new values and the rest keep
                        // their old ones.
                        object nValue = Convert.ChangeType(nodeValue, myFieldInfo.FieldType);
                        myFieldInfo.SetValue(type, nValue);
                    }
                }

                return "";
            }
            catch (Exception exp)
            {
                string str = "读取设置文件时发生异常:" + exp.Message;
                SaveLog.Write_App(str, true);
                return str;
            }
        }//end LoadAll_LocalSetting

        #region MM

        //得到MM串
        public static string Add_Pass(object oNoMM)
        {
            // A null argument throws here. The callers shown catch and log it.
            String toMM = oNoMM.ToString();

            SymmetryCrypt encrypt = new SymmetryCrypt(password);
            string dest = encrypt.EncryptString(toMM);
            //为了实现url path编码而去除base64特征字符
            dest = dest.Replace("+", "_J");
            // The replacement texts all start with an underscore. That character does not occur in
            // the encrypted output, so Dec_Pass can reverse each pair without mixing them up.
            dest = dest.Replace("/", "_P");
            dest = dest.Replace("=", "_D");
            // XML element names cannot start with a digit or contain '+', '/' or '='. The
            // replacements and the leading "A" make the encoded field names legal as element
            // names.
            return "A" + dest;
        }

        //得到MM原文
        public static string Dec_Pass(string strMM)
        {
            String str = strMM;
            // This strips the "A" added by Add_Pass. An empty input throws
            // ArgumentOutOfRangeException here.
            str = str.Substring(1);
            //为了实现url path编码而去除base64特征字符
            str = str.Replace("_J", "+");
            str = str.Replace("_P", "/");
            str = str.Replace("_D", "=");

            SymmetryCrypt encrypt = new SymmetryCrypt(password);
            return encrypt.DecryptString(str);
        }

        #endregion

        /// <summary>
        /// This is public and static, so LoadAll_LocalSetting would restore it if a matching
        /// element existed. SaveAll_LocalSetting never writes one, though.
        /// </summary>
        public static string _str_多账号标志 = "(多账号模式)";

        /// <summary> 备份时压缩文件保存的目录 (比如D:\\wwwroot，其尾端不带"\\".)</summary>
        public static string DB_备份目录 = System.Windows.Forms.Application.StartupPath + "\\";

        /// <summary>转换为Sql语句时，SQL错误会抛出； true=会抛出，false= 不抛出  </summary>
        public static bool willThrowSqlError = false;

        public static string _ftpPath = "\\";//常用： "\\"或"/",不用时指定为：""

        public static bool isAccessDatabase = false;    //默认为false为SQL

        public static string str_单机数据库类型 = "ACCESS";    //仅仅由外部工具传递过来的用来判断是否为ACCESS数据库


    }//end global_Set
}//end namespace
