/*
 * Runs the rar.exe in the application's startup folder as a hidden child process to create,
 * extract and test archives. Each public method checks that rar.exe and the relevant files exist,
 * then builds a command line with formatargs quoting paths and formatPassword adding an escaped -p
 * switch when a password is given. It waits for the process to finish and reports success only for
 * exit code 0; any exception while starting or waiting yields false.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System;


namespace service_Manage
{
    public class myRar
    {
        /// <summary>
        /// 压缩使用的 rar.exe 目录
        /// </summary>
        static string rarExePath = Application.StartupPath + "\\rar.exe";
        #region rar.exe 调用

        /// <summary>
        /// Adds quotes and doubles trailing backslashes, so that they do not escape the closing
        /// quote. Nothing else is escaped, so the argument must not contain a double quote.
        /// </summary>
        private static string formatargs(string arg)
        {
            // Example: D:\out\ has one trailing backslash, so it becomes "D:\out\\"; the
            // command-line parser reads the two backslashes before the quote as one literal
            // backslash, leaving the quote to close the argument.
            return "\"" + arg + new string('\\', arg.Length - arg.TrimEnd('\\').Length) + "\"";
        }

        /// <summary>
        /// 生成带引号并转义的密码开关参数
        /// </summary>
        private static string formatPassword(string password)
        {
            // Quotes the whole -p switch by the Windows command-line parsing rules: backslashes
            // are counted and emitted only once the next character is known, 2n+1 before a double
            // quote so the quote is literal, n before other characters, and 2n at the end so the
            // closing quote is not escaped.
            string arg = "-p" + password;
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Example: password a\"b gives -pa\"b; the backslash is held, then the quote
                    // emits three backslashes and a quote, producing "-pa\\\"b", which the parser
                    // turns back into -pa\"b.
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(c);
                }
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// 压缩一个文件
        /// </summary>
        /// <param name="sourceFileOrPath">源文件或文件路径</param>
        /// <param name="rarPath">目标文件目录</param>
        /// <param name="rarName">目标文件名称</param>
        /// <param name="password">rar 密码</param>
        /// <returns>状态</returns>
        public static bool RAR(string sourceFileOrPath, string rarPath, string rarName, string password)
        {
            // Appending the separator lets rarPath + rarName below form the full archive path.
            if (!rarPath.EndsWith("\\")) rarPath += "\\";
            sourceFileOrPath = formatargs(sourceFileOrPath);
            if (!File.Exists(rarExePath)) return false;
            // An existing archive makes the call fail instead of letting the add command update
            // it.
            if (File.Exists(rarPath + rarName)) return false;

            bool state = false;
            try
            {
                using (Process myProcess = new Process())
                {
                    // -ep1 stores names relative to the source's base folder, and -r recurses into
                    // subfolders. rarName is resolved against the working directory set below.
                    string cmdTxt="a -ep1 " + formatargs(rarName) + " " + sourceFileOrPath + " -r";
                    // An empty password leaves out the -p switch, so the archive is created
                    // without one.
                    if (password!="")
                        cmdTxt+=" " + formatPassword(password);

                    myProcess.StartInfo.FileName = rarExePath;
                    myProcess.StartInfo.Arguments = cmdTxt;
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // The working directory is the destination folder, so the relative archive
                    // name is created there.
                    if (rarPath != "") myProcess.StartInfo.WorkingDirectory = rarPath.Replace('\\', Path.DirectorySeparatorChar);
                    myProcess.Start();
                    myProcess.WaitForExit();
                    // WaitForExit blocks with no timeout, so HasExited is true here and the exit
                    // code alone decides the result.
                    if (myProcess.HasExited) state = true;
                    if (myProcess.ExitCode != 0) state = false;
                    myProcess.Close();
                }
            }
            catch (System.Exception)
            {
                state = false;
            }
            return state;
        }




        /// <summary>
        /// 解压缩一个文件到指定目录
        /// </summary>
        /// <param name="unRarFiles_Path">解压目标目录</param>
        /// <param name="rarName">压缩文件路径</param>
        /// <param name="password">rar 密码</param>
        /// <returns>状态</returns>
        public static bool UnRAR(string unRarFiles_Path , string rarName,string password )
        {
            if (!unRarFiles_Path.EndsWith("\\")) unRarFiles_Path += "\\";
            // Only the existence check uses the quote-stripped name; the command line uses rarName
            // as given, quoted by formatargs.
            string str_解压主文件名 = rarName.Replace("\"", "");//使用的时候确保传入的参数不带引号
            if (!File.Exists(rarExePath)) return false;
            if (!File.Exists(str_解压主文件名)) return false;

            bool state = false;
            string str_解压目录 = unRarFiles_Path.Replace('\\', Path.DirectorySeparatorChar);
            // The separator appended above is doubled by formatargs so the trailing backslash does
            // not escape the closing quote.
            unRarFiles_Path = formatargs(unRarFiles_Path);
            rarName = formatargs(rarName);
            try
            {
                using (Process myProcess = new Process())
                {
                    // x extracts with the stored folder paths under the destination, and -y
                    // answers yes to every prompt, such as overwriting existing files, so the
                    // hidden process never waits for input.
                    string cmdTxt = "x " + rarName + " " + unRarFiles_Path + " -y";
                    if (password != "")
                        cmdTxt += " " + formatPassword(password);

                    myProcess.StartInfo.FileName = rarExePath;
                    myProcess.StartInfo.Arguments = cmdTxt;
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    if (str_解压目录 != "") myProcess.StartInfo.WorkingDirectory = str_解压目录;
                    myProcess.Start();
                    myProcess.WaitForExit();
                    if (myProcess.HasExited) state = true;
                    if (myProcess.ExitCode != 0) state = false;
                    myProcess.Close();
                }
            }
            catch (System.Exception)
            {
                state = false;
            }
            return state;
        }

        public static bool TestRAR(string rarName, string password)
        {
            if (!File.Exists(rarExePath)) return false;
            string str_解压主文件名 = rarName.Replace("\"", "");//使用的时候确保传入的参数不带引号
            if (!File.Exists(str_解压主文件名)) return false;

            bool state = false;
            rarName = formatargs(rarName);
            try
            {
                using (Process myProcess = new Process())
                {
                    // The t command tests the archive without extracting, and a nonzero exit code
                    // makes the method return false; no working directory is set, so rarName must
                    // be a path valid from the current directory.
                    string cmdTxt = "t " + rarName;
                    if (password != "")
                        cmdTxt += " " + formatPassword(password);

                    myProcess.StartInfo.FileName = rarExePath;
                    myProcess.StartInfo.Arguments = cmdTxt;
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    myProcess.Start();
                    myProcess.WaitForExit();
                    if (myProcess.HasExited) state = true;
                    if (myProcess.ExitCode != 0) state = false;
                    myProcess.Close();
                }
            }
            catch (System.Exception)
            {
                state = false;
            }
            return state;
        }





        /// <summary>
        /// Reference text on unrar command-line usage, listing commands and switches including the
        /// x, t, -y and -p used above.
        /// </summary>
        private string str_说明 = @"
在dos或者cmd下用cd命令进入到rar.exe的安装目录后，输入unrar可出来以下提示： 

用法:     unrar < 命令> -<开关 1> -<开关 N> <压缩文件> <文件...>  
               <@ 列表文件...> <解压路径\>  

<命令>  
  e             解压压缩文件到当前目录  
  l[t,b]        列出压缩文件[技术信息,简洁]  
  p             打印文件到标准输出设备  
  t             测试压缩文件  
  v[t,b]        详细列出压缩文件[技术信息,简洁]  
  x             用绝对路径解压文件  

<开关>  
  -             停止扫描  
  ac            压缩或解压后清除存档属性  
  ad            添加压缩文件名到目标路径  
  ap<格式>      添加路径到压缩文件中  
  av-           禁用用户身份校验  
  c-            禁用注释显示  
  cfg-          禁用读取配置  
  cl            名称转换为小写  
  cu            名称转换为大写  
  dh            打开共享文件  
  ep            从名称中排除路径  
  ep3           扩展路径为包含盘符的完全路径  
  f             刷新文件  
  id[c,d,p,q]   禁用消息  
  ierr          发送所有消息到标准错误设备  
  inul          禁用所有消息  
  ioff          完成一个操作后关闭 PC 电源  
  kb            保留损坏的已解压文件  
  n<文件>       仅包含指定的文件  
  n@            从标准输入设备读取文件名到包括  
  n@<列表>      在指定的文件列表包括文件  
  o+            覆盖已存在文件  
  o-            不覆盖已存在文件  
  oc            设置 NTFS 压缩属性  
  or            自动重命名文件  
  ow            保存或恢复文件所有者和组  
  p[密码]       设置密码  
  p-            不询问密码  
  r             递归子目录  
  ri<P>[:<S>]   设置优先级(0-默认,1-最小..15-最大)和以毫秒为单位的休眠时间  
  sl<大小>      处理小于指定大小的文件  
  sm<大小>      处理超过指定大小的文件  
  ta<日期>      添加日期 <日期> 后修改的文件,日期格式 YYYYMMDDHHMMSS  
  tb<日期>      添加日期 <日期> 前修改的文件,日期格式 YYYYMMDDHHMMSS  
  tn<时间>      添加 <时间> 以后的文件  
  to< 时间>      添加 <时间> 以前的文件  
  ts<m,c,a>[N]  保存或恢复文件时间(修改,创建,访问)  
  u             更新文件  
  v             列出所有卷  
  ver[n]        文件版本控制  
  vp            每卷之前暂停  
  x<文件>       排除指定的文件  
  x@            从标准输入设备读取要排除的文件名  
  x@<列表>      排除指定列表文件中的文件  
  y             假设对全部询问都回答是 


在DOS(cmd)下使用rar.exe解缩文件具体举例： 
假设,d 盘中有一个 abc.rar,要解压到F盘中的hello文件夹中，则在dos下输入以下命令即可： 
unrar x d:\abc.rar F:\hello\ 
";




        #endregion
    }//  class
}
