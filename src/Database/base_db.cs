/*
 * One DBConnect shared by the program through a static field.
 */
namespace service_Manage.Database
{
    /// <summary>
    /// 程序共用的数据库连接
    /// </summary>
    public class base_db
    {
        public static DBConnect dbFunction = new DBConnect();
    }
}
