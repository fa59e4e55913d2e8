using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// FTP管理
    /// </summary>
    public class FtpManage
    {
        /// <summary>
        /// One client per direction; each call, and each background run, replaces it with a new
        /// one.
        /// </summary>
        FileClient.FtpClient client_上传;
        FileClient.FtpClient client_下载;
        private System.ComponentModel.BackgroundWorker _backgroundWorker_上传;
        private System.ComponentModel.BackgroundWorker _backgroundWorker_下载;

        string _ftpIP = "";              //FTP服务器IP
        string _ftpUser = "";            //FTP服务器连接账号
        string _ftpPassWord = "";        //FTP服务器连接密码
        string _localPath = "";          //本地文件所在路径
        string _localFileName = "";      //本地文件名称
        string _ftpPath = "";            //FTP服务器路径
        string _ftpFileName = "";        //上传到FTP服务器的文件名称

        /// <summary>
        /// Holds the last error text, where empty means success. After a background call it is
        /// written only when DoWork finishes, and a transfer in the other direction may overwrite
        /// it, so read RunWorkerCompleted's Result, not the return value.
        /// </summary>
        public string _return_Err = "";

        //构造函数
        public FtpManage(string serverIP, string user, string passWord)
        {
            this._ftpIP = serverIP;
            this._ftpUser = user;
            this._ftpPassWord = passWord;
        }
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        /// <param name="ftpFileName"></param>
        /// <returns></returns>
        public string Do_上传(string localPath, string localFileName, string ftpPath, string ftpFileName)
        {
            this._localPath = localPath;
            this._localFileName = localFileName;
            this._ftpPath = ftpPath;
            this._ftpFileName = ftpFileName;

            client_上传 = new FileClient.FtpClient(this._ftpIP, this._ftpUser, this._ftpPassWord);
            // Path and name are joined with no separator, so localPath must end with one:
            // "C:\bak\" + "a.bak" gives "C:\bak\a.bak", while "C:\bak" gives "C:\baka.bak".
            _return_Err = client_上传.fileUpload(this._localPath + this._localFileName, this._ftpPath, this._ftpFileName);
            return _return_Err;
        }
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        /// <param name="ftpFileName"></param>
        /// <param name="backgroundWorker_上传"></param>
        /// <returns></returns>
        public string Do_上传(string localPath, string localFileName, string ftpPath, string ftpFileName, ref System.ComponentModel.BackgroundWorker backgroundWorker_上传)
        {
            // Bad input comes back as message text, not an exception, in line with the
            // error-string results of the rest of the class.
            if (backgroundWorker_上传 == null)
            {
                return "后台线程参数未传入";
            }
            // RunWorkerAsync throws InvalidOperationException on a busy worker, so a running
            // transfer is reported as text instead.
            if (backgroundWorker_上传.IsBusy)
            {
                return "后台线程忙，请稍后重试";
            }
            this._backgroundWorker_上传 = backgroundWorker_上传;
            // Both flags are needed. The client calls ReportProgress, which throws when progress
            // reporting is off, and it polls CancellationPending to stop.
            this._backgroundWorker_上传.WorkerReportsProgress = true;
            this._backgroundWorker_上传.WorkerSupportsCancellation = true;

            _backgroundWorker_上传.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_上传_DoWork);

            // DoWork reads the paths from the worker's argument, not from these fields, so a
            // transfer started in the other direction cannot overwrite them.
            this._localPath = localPath;
            this._localFileName = localFileName;
            this._ftpPath = ftpPath;
            this._ftpFileName = ftpFileName;
            _backgroundWorker_上传.RunWorkerAsync(new string[] { localPath, localFileName, ftpPath, ftpFileName });
            // Empty here only means the worker started. The transfer result arrives later in
            // _return_Err and in RunWorkerCompleted's Result.
            return "";
        }
        private void _backgroundWorker_上传_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A reused worker must not run this transfer again with the next one.
            _backgroundWorker_上传.DoWork -= _backgroundWorker_上传_DoWork;
            // The worker must be attached before fileUpload starts; otherwise no progress is
            // reported and cancel is ignored.
            client_上传 = new FileClient.FtpClient(this._ftpIP, this._ftpUser, this._ftpPassWord);
            client_上传.Set_BackgroundWorker(_backgroundWorker_上传);
            string[] args = (string[])e.Argument;
            _return_Err = client_上传.fileUpload(args[0] + args[1], args[2], args[3]);
            e.Result = _return_Err;
        }
        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        /// <param name="ftpFileName"></param>
        /// <returns></returns>
        public string Do_下载(string localPath, string localFileName, string ftpPath, string ftpFileName)
        {
            this._localPath = localPath;
            this._localFileName = localFileName;
            this._ftpPath = ftpPath;
            this._ftpFileName = ftpFileName;
            
            client_下载 = new FileClient.FtpClient(this._ftpIP, this._ftpUser, this._ftpPassWord);
            // Path and name go in separately here, but fileDownload still joins them with no
            // separator, so localPath needs a trailing one.
            _return_Err = client_下载.fileDownload(this._localPath, this._localFileName, this._ftpPath, this._ftpFileName);
            return _return_Err;
        }
        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        /// <param name="ftpFileName"></param>
        /// <param name="backgroundWorker_下载"></param>
        /// <returns></returns>
        public string Do_下载(string localPath, string localFileName, string ftpPath, string ftpFileName, ref System.ComponentModel.BackgroundWorker backgroundWorker_下载)
        {
            if (backgroundWorker_下载 == null)
            {
                return "后台线程参数未传入";
            }
            if (backgroundWorker_下载.IsBusy)
            {
                return "后台线程忙，请稍后重试";
            }
            this._backgroundWorker_下载 = backgroundWorker_下载;
            this._backgroundWorker_下载.WorkerReportsProgress = true;
            this._backgroundWorker_下载.WorkerSupportsCancellation = true;

            _backgroundWorker_下载.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_下载_DoWork);

            this._localPath = localPath;
            this._localFileName = localFileName;
            this._ftpPath = ftpPath;
            this._ftpFileName = ftpFileName;
            _backgroundWorker_下载.RunWorkerAsync(new string[] { localPath, localFileName, ftpPath, ftpFileName });
            return "";
        }
        private void _backgroundWorker_下载_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            _backgroundWorker_下载.DoWork -= _backgroundWorker_下载_DoWork;
            client_下载 = new FileClient.FtpClient(this._ftpIP,this._ftpUser,this._ftpPassWord);
            client_下载.Set_BackgroundWorker(_backgroundWorker_下载);
            string[] args = (string[])e.Argument;
            _return_Err = client_下载.fileDownload(args[0], args[1], args[2], args[3]);
            e.Result = _return_Err;
        }
        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="is_返回明细列表">true则返回明细列表，否则返回文件名称列表</param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public string Do_获取服务器文件列表(string ftpPath, bool is_返回明细列表, ref string[] fileList)
        {
            FileClient.FtpClient client = new FileClient.FtpClient(_ftpIP, _ftpUser, _ftpPassWord);
            // This local hides the public field, so a listing error is only returned and never
            // stored in _return_Err.
            string _return_Err = client.GetFileList(ftpPath, ref fileList, is_返回明细列表);
            if (_return_Err != "")
            {
                return _return_Err;
            }
            return "";
        }
        /// <summary>
        /// 删除服务器指定上传档
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="ftpName"></param>
        /// <returns></returns>
        public string Do_删除服务器指定文件(string ftpPath, string ftpName)
        {
            FileClient.FtpClient client = new FileClient.FtpClient(_ftpIP, _ftpUser, _ftpPassWord);
            string _return_Err = client.fileDelete(ftpPath, ftpName);
            if (_return_Err != "")
            {
                return _return_Err;
            }
            return "";
        }
        /// <summary>
        /// 检查并创建服务器指定文件夹
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="str_卡号"></param>
        /// <returns></returns>
        public string Do_检查并创建服务器指定文件夹(string ftpPath, string str_卡号)
        {
            string[] downloadFiles = null;
            FileClient.FtpClient client = new FileClient.FtpClient(_ftpIP, _ftpUser, _ftpPassWord);
            // A names-only listing, so each entry can be compared with the card number directly.
            string _return_Err = client.GetFileList(ftpPath, ref downloadFiles, false);
            if (_return_Err != "")
            {
                return _return_Err;
            }

            // On success the list is never null. An empty folder yields one empty string, which
            // never equals a non-empty card number.
            foreach (var item in downloadFiles)
            {
                // The comparison is exact and case-sensitive. An entry that differs in case or has
                // surrounding spaces counts as missing, and a create is attempted.
                if (item == str_卡号)//若已存在
                {
                    return  "";//成功
                }
            }
            //不存在就创建
            return client.MakeDir(ftpPath + str_卡号);
        }
    }
}
