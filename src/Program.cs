/*
 * Starts the program: loads the saved local settings, then runs the form whose class name in
 * service_Manage is given as the first argument.
 */
using System;
using System.Windows.Forms;

namespace service_Manage
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。第一个参数为要打开的窗体类名，缺省为 Frm_管理互联网备份
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            global_Set.LoadAll_LocalSetting();
            string str_窗体 = args.Length > 0 ? args[0] : "Frm_管理互联网备份";
            // Type.GetType with true throws if no such class exists, and the form is built through
            // its parameterless constructor.
            Application.Run((Form)Activator.CreateInstance(Type.GetType("service_Manage." + str_窗体, true)));
        }
    }
}
