/*
 * Holds the parts of a SQL Server login and builds a connection string from them with
 * SqlConnectionStringBuilder.
 */
namespace service_Manage.Database
{
    /// <summary>
    /// 数据库连接信息
    /// </summary>
    public class ConnectMsg
    {
        public string sServerName = "";
        public string str_数据库实例名 = "";   //实例名或端口号,带分隔符,如 "\\SQLEXPRESS" 或 ",1433"
        public string sLoginName = "";
        public string sPassword = "";
        public string sIniDataBase = "";

        /// <summary>
        /// Returns a shallow copy of the argument, not of this instance; with only string fields,
        /// the copy can be changed without touching the source.
        /// </summary>
        public ConnectMsg Copy(ConnectMsg conMsg1)
        {
            return (ConnectMsg)conMsg1.MemberwiseClone();
        }

        public string getConnectString()
        {
            System.Data.SqlClient.SqlConnectionStringBuilder sb = new System.Data.SqlClient.SqlConnectionStringBuilder();
            sb.DataSource = this.sServerName + this.str_数据库实例名;
            sb.InitialCatalog = this.sIniDataBase;
            sb.UserID = this.sLoginName;
            sb.Password = this.sPassword;
            return sb.ConnectionString;
        }
    }
}
