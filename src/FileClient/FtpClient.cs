/*
 * Wraps FtpWebRequest calls against one server root built from a host string and a login: upload,
 * download, delete, make directory, existence check, size query, listing and a recursive
 * folder-size sum. Most operations return a string that is empty on success and otherwise holds an
 * error or exception message. Upload and download move data in 2048-byte chunks. They store the
 * total in MaxSize and the running count in SentSize. Once a BackgroundWorker has been passed in
 * through Set_BackgroundWorker, they poll it for cancellation and report a percentage before each
 * chunk is written. Server paths are joined to the root by plain concatenation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;

namespace FileClient
{
    public class FtpClient
    {
        #region 进度条
        /// <summary>
        /// Total byte count of the current transfer: the local file length on upload, or the size
        /// the server reports on download. It is the divisor for the progress percentage.
        /// </summary>
        long long_MaxSize = 0;
        public long MaxSize
        {
            get
            {
                return long_MaxSize;
            }
        }
        /// <summary>
        /// Optional. While it is null, transfers run without cancellation checks or progress
        /// reports, so it must be set before a transfer starts to affect that transfer.
        /// </summary>
        System.ComponentModel.BackgroundWorker myWorker; //后台作业类;
        /// <summary>
        /// 设置传递参数
        /// </summary>
        /// <param name="thisWorker">后台线程类</param>
        public void Set_BackgroundWorker(System.ComponentModel.BackgroundWorker thisWorker)
        {
            myWorker = thisWorker; 
        }
        /// <summary>
        /// Bytes handled so far in the current transfer. It is reset to zero when each upload or
        /// download starts, and each chunk is counted before it is written.
        /// </summary>
        long long_SentSize=0;
		/// <summary>
		/// 已发送数据量
		/// </summary>
		public long SentSize { get { return long_SentSize; } }
        #endregion

        private string ftpUser = string.Empty;
        private string ftpPassword = string.Empty;
        private string ftpRootURL = string.Empty;
        /// <summary>
        /// 初始化FTP连接参数。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="userid"></param>
        /// <param name="password"></param>
        public FtpClient(string url, string userid, string password)
        {
            this.ftpUser = userid;
            this.ftpPassword = password;
            //支持带端口号格式
            this.ftpRootURL = "ftp://" + url + "/";
        }

        /// <summary>
        /// 上传FTP文件
        /// </summary>
        /// <param name="localFile">上传文件流</param>
        /// <param name="ftpPath">ftp服务器目录</param>
        /// <param name="ftpFileName">ftp服务器上的文件名</param>
        /// <returns>上传是否成功</returns>
        public string fileUpload(FileInfo localFile, string ftpPath, string ftpFileName)
        {
            string new_err_msg = "";
            FtpWebRequest reqFTP = null;
            FileStream fs = null; 
            Stream strm = null;

            //上传的文件URL
            string urlTo = "";
            try
            {
                urlTo = this.ftpRootURL + ftpPath + ftpFileName;
                //请求的FTP上传档URL
                //设置FTP请求对象属性
                //连接FTP服务器地址
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(urlTo));
                //FTP登陆信息
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                //传输二进制文件
                reqFTP.UseBinary = true;

                //传输完成后关闭连接
                reqFTP.KeepAlive = false;

                // STOR is the raw FTP store command, the same as WebRequestMethods.Ftp.UploadFile.
                reqFTP.Method = "STOR";
                reqFTP.ContentLength = localFile.Length;

                long_MaxSize = localFile.Length;
                int BufferSize = 2048;
                //读档缓冲器
                byte[] buff = new byte[BufferSize];
                //上传档的档名加档路径
                fs = localFile.OpenRead();
                //得到FTP上传Stream
                strm = reqFTP.GetRequestStream();

                //从档缓冲器读出指定长度的资料
                int contentLen = fs.Read(buff, 0, BufferSize);
                // Reset after the first read, so a reused client starts each upload's count at
                // zero.
                long_SentSize = 0;
                //当读到的长度不为 0 时进行循环
                while (contentLen != 0)
                {
                    // Checked before each chunk is written. The thrown message becomes the
                    // method's return value through the catch below, and the finally block still
                    // closes both streams.
                    if (myWorker != null)
                    {
                        if (myWorker.CancellationPending)
                        {//判断是否取消后台线程
                            throw new Exception("取消上传");
                        }
                    }
                    //累加上传数据的长度
                    long_SentSize += contentLen;
                    // Example: 4096 bytes sent of a 10000-byte file reports 40. An empty file
                    // never enters the loop, so no progress is reported for it.
                    if (myWorker != null)
                    {//通知进度条
                        int intPersent = this.do_计算进度百分比(long_SentSize, long_MaxSize);
                        myWorker.ReportProgress(intPersent);
                    }

                    //把资料写到 FTP stream 上
                    strm.Write(buff, 0, contentLen);
                    //继续从档案里读取指定长度的资料
                    contentLen = fs.Read(buff, 0, BufferSize);
                }
            }
            catch (Exception ex)
            {
                // Any failure, cancellation included, is turned into its message instead of being
                // rethrown.
                new_err_msg = ex.Message;
            }
            finally
            {
                //关闭资料串流并释出资源
                if (strm != null)
                    strm.Close();
                if (fs != null)
                    fs.Close();
            }
            // Empty means every chunk was written to the request stream without an exception.
            return new_err_msg;
        }
        /// <summary>
        /// 上传FTP文件
        /// </summary>
        /// <param name="localPath">上传档目录+档名</param>
        /// <param name="ftpPath">ftp服务器目录</param>
        /// <param name="ftpFileName">ftp服务器上的文件名</param>
        /// <returns>上传是否成功</returns>
        public string fileUpload(string localPath, string ftpPath, string ftpFileName)
        {
            string new_err_msg = "";
            try
            {
                // Existence is checked here so a missing file gives a readable message instead of
                // an exception from OpenRead. Errors from the FileInfo constructor, such as an
                // invalid path, are caught and returned as their message.
                FileInfo fi = new FileInfo(localPath);
                if (fi.Exists)
                {
                    return fileUpload(fi, ftpPath, ftpFileName);
                }
                else
                {
                    new_err_msg = "本地文件未找到：" + localPath;
                }
            }
            catch (Exception ex)
            {
                new_err_msg = ex.Message;
            }
            return new_err_msg;
        }

        /// <summary>
        /// 下载FTP文件
        /// </summary>
        /// <param name="localPath">要保存下载文件的路径</param>
        /// <param name="localFileName">下载后存储的名称</param>
        /// <param name="ftpPath">ftp文件路径</param>
        /// <param name="ftpFileName">ftp文件名称</param>
        /// <returns></returns>
        public string fileDownload(string localPath, string localFileName,string ftpPath, string ftpFileName)
        {
            string new_err_msg = "";

            //下载的文件URL
            string urlfrom = "";
            FtpWebRequest reqFTP = null;

            FtpWebResponse response = null;
            Stream responseStream = null;
            FileStream writeStream = null;

            try
            {
                // localPath and localFileName are concatenated directly, so localPath needs its
                // own trailing separator. FileMode.Create creates or truncates the file before any
                // connection is tried.
                writeStream = new FileStream(localPath + localFileName, FileMode.Create);
                urlfrom = this.ftpRootURL + ftpPath + ftpFileName;
                //连接FTP服务器
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(urlfrom));
                //FTP登陆信息
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                //传输二进制文件
                reqFTP.UseBinary = true;
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                //取得回应
                response = (FtpWebResponse)reqFTP.GetResponse();
                responseStream = response.GetResponseStream();

                decimal d_文件大小 = 0;
                // A second request, SIZE, is sent while the download response is still open, to
                // learn the total for progress. If it fails, its message is returned and the
                // finally block still closes the open streams.
                new_err_msg=GetFileSize(ftpPath, ftpFileName, ref d_文件大小);
                if(new_err_msg!="")
                {
                    return new_err_msg;
                }
                // The decimal holds a whole number that came from a long, so its text parses back
                // exactly; for example, 10240 gives "10240".
                long_MaxSize = long.Parse(d_文件大小.ToString());

                int BufferSize = 2048;
                byte[] Buffer = new byte[BufferSize];
                //读取FTP的档案
                int readCount = responseStream.Read(Buffer, 0, BufferSize);
                long_SentSize = 0;
                // Same chunk loop as the upload: check for cancellation, count, report, write,
                // then read the next chunk until the server stream ends.
                while (readCount > 0)
                {
                    if (myWorker != null)
                    {
                        if (myWorker.CancellationPending)
                        {//判断是否取消后台线程
                            throw new Exception("取消下载");
                        }
                    }
                    //累加已下载的数据长度
                    long_SentSize += readCount;
                    if (myWorker != null)
                    {//通知进度条
                        int intPersent = this.do_计算进度百分比(long_SentSize,long_MaxSize);
                        myWorker.ReportProgress(intPersent);
                    }

                        //写档
                        writeStream.Write(Buffer, 0, readCount);
                        //读取FPT档案
                        readCount = responseStream.Read(Buffer, 0, BufferSize);
                }
            }
            catch (Exception ex)
            {
                // 屏蔽异常，以便提示
                new_err_msg = ex.Message;
            }
            finally
            {
                // The local file is closed first, then the response stream and the response
                // itself.
                if (writeStream != null) writeStream.Close();
                if (responseStream != null) responseStream.Close();
                if (response != null) response.Close();
            }
            return new_err_msg;
        }

        /// <summary>
        /// 检查并删除指定的FTP档案
        /// </summary>
        /// <param name="ftpPath">ftp路径</param>
        /// <param name="ftpName">文件名</param>
        /// <returns></returns>
        public string fileDelete(string ftpPath, string ftpName)
        {
            string new_err_msg = "";

            string url = "";
            FtpWebRequest reqFTP = null;
            FtpWebResponse response = null;
            Stream ftpStream = null;
            StreamReader reader = null;

            try
            {
                url = this.ftpRootURL + ftpPath + ftpName;
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(url));
                //删除文件所需的参数
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                reqFTP.KeepAlive = false;
                // DELE needs the full file URL. A missing file or a refused deletion surfaces as
                // an exception from GetResponse and is returned as its message.
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                response = (FtpWebResponse)reqFTP.GetResponse();
                ftpStream = response.GetResponseStream();
                reader = new StreamReader(ftpStream);

                // The reply body is read to its end and discarded. Only whether the calls threw
                // decides the result.
                string results = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                // 屏蔽异常，以便提示
                new_err_msg = ex.Message;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (ftpStream != null) ftpStream.Close();
                if (response != null) response.Close();
            }
            return new_err_msg;
        }

        /// <summary>
        /// 改名
        /// </summary>
        /// <param name="ftpPath">FTP文件路径</param>
        /// <param name="currentFileName">原称</param>
        /// <param name="newFileName">新名称</param>
        /// <returns>始终返回false</returns>
        public bool  fileRename(string ftpPath, string currentFileName, string newFileName)
        {
            return false;
        }

        /// <summary>
        /// 新建目录
        /// </summary>
        /// <param name="ftpPath">ftp服务器目录</param>
        /// <returns>是否创建成功</returns>
        public string MakeDir(string ftpPath)
        {
            try
            {
                // No trailing slash is added, so the last segment of ftpPath names the directory
                // to create. Any server refusal comes back as the exception message.
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(new Uri(this.ftpRootURL + ftpPath));
                ftp.Method = WebRequestMethods.Ftp.MakeDirectory;
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                ftpStream.Close();
                response.Close();
                return "";
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 判断当期FTP目录下指定的文件或目录是否存在
        /// </summary>
        /// <param name="ftpName">文件或目录名</param>
        /// <returns>是否存在</returns>
        public bool fileCheckExist(string ftpPath, string ftpName)                                                                        
        {
            bool isexist = false;
            FtpWebRequest reqFTP = null; WebResponse response = null; StreamReader reader = null;
            try
            {
                string url = this.ftpRootURL + ftpPath;
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(url));
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                // NLST lists the names in ftpPath. A name matches only when a whole line equals
                // ftpName exactly, including case.
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
                reqFTP.KeepAlive = false;
                response = reqFTP.GetResponse();
                reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                while (line != null)
                {
                    if (line == ftpName)
                    {
                        isexist = true;
                        break;
                    }
                    line = reader.ReadLine();
                }
            }
            catch (Exception)
            {
                // Any failure, such as an unreachable server or a missing directory, is reported
                // as not existing, so false cannot tell absence apart from an error.
                isexist = false;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (response != null) response.Close();
            }
            return isexist;
        }

        /// <summary>
        /// 获取FTP档案大小
        /// </summary>
        /// <param name="file">FTP档案名字</param>
        /// <returns></returns>
        public string GetFileSize(string ftpPath, string file ,ref decimal return_文件大小)
		{
            // Reset first so the caller reads zero whenever the call fails.
            return_文件大小 = 0;
            try
            {
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(this.ftpRootURL + ftpPath + file));
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                // For a SIZE request, the response's ContentLength carries the size the server
                // reported.
                long fileSize = response.ContentLength;
                response.Close();

                return_文件大小 = fileSize;
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
		}
        /// <summary>
        /// 获取当前目录下明细(包含文件和文件夹)
        /// </summary>
        public string GetFileList(string ftpPath, ref string[] downloadFiles, bool is_返回文件明细列表)
        {
            // Stays null if the request fails, so callers must check the returned message before
            // using the array.
            downloadFiles = null;
            StringBuilder result = new StringBuilder();
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(this.ftpRootURL + ftpPath));
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(this.ftpUser, this.ftpPassword);
                if (!is_返回文件明细列表)//返回文件名称列表
                {
                    // NLST returns bare names. ListDirectoryDetails (LIST) returns one line per
                    // entry with size, date and a folder marker, in a layout chosen by the server.
                    reqFTP.Method = "NLST";
                }
                else//返回文件和文件夹明细
                {
                    reqFTP.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                }
                reqFTP.UseBinary = true;
                response = reqFTP.GetResponse();
                reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                // to remove the trailing '\n'
                if (result.Length > 0)
                {
                    // Lines "a" and "b" build "a\nb\n"; dropping the final newline gives "a\nb",
                    // which splits into exactly two entries. An empty listing leaves the builder
                    // empty, and the split then yields one empty string rather than an empty
                    // array.
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                }
                reader.Close();
                response.Close();

                downloadFiles = result.ToString().Split('\n');
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (reader != null) reader.Close();
                if (response != null) response.Close();
            }
        }

        /// <summary>
        /// 获取文件夹大小
        /// </summary>
        /// <returns></returns>
        public string GetDirectorySize(string ftpPath, ref decimal return_文件夹大小)
        {
            string[] fileList=null;

            // The detail listing is needed because the folder marker and the sizes appear only
            // there.
            string _return_err = GetFileList(ftpPath,ref fileList, true);
            if(_return_err!="")
            {
                return _return_err;
            }
            if(fileList!=null)
            {
                foreach (string item in fileList)
                {
                    // A helper splits each detail line into fields. This method reads field 3 as a
                    // folder name and field 2 as a file size.
                    List<string> pList = service_Manage.CommonX.return_ftp文件明细(item);

                    // A line containing <DIR> is treated as a folder and recursed into with a
                    // slash appended. The recursion adds to the same by-reference total, which is
                    // never reset here, so the caller must pass zero. The first error stops the
                    // walk and is returned.
                    if(item.Contains("<DIR>"))//说明是文件夹
                    {
                        string str_文件夹名称=pList[3] ;
                        //递归
                        _return_err = GetDirectorySize(ftpPath + str_文件夹名称 + "/", ref return_文件夹大小);
                        if(_return_err!="")
                        {
                            return _return_err;
                        }
                    }
                    else//说明是文件
                    {

                        decimal d_文件大小 = 0;
                        try
                        {
                            // A size field that does not parse counts as zero instead of failing
                            // the walk.
                            d_文件大小 = decimal.Parse(pList[2]);
                        }
                        catch { }

                        // Bytes are divided by 1048576, so the total is in mebibytes; for example,
                        // 5242880 bytes adds 5.
                        d_文件大小 = d_文件大小 / (1024 * 1024);

                        return_文件夹大小 += d_文件大小;
                    }
                }
            }
            return "";
        }
        #region 计算进度百分比
        /// <summary>
        /// 计算进度百分比
        /// </summary>
        /// <param name="sentSize"></param>
        /// <param name="MaxSize"></param>
        /// <returns></returns>
        private int do_计算进度百分比(long sentSize,long MaxSize)
        {
            // A zero total, from an empty file or a zero size reply, reports a fixed 10 instead of
            // dividing by zero.
            if(MaxSize==0)
            {
                return 10;
            }

            int intPersent = 0;
            try
            {
                // Multiplying before dividing keeps integer precision: 1500 of 2000 gives 150000 /
                // 2000 = 75.
                intPersent = (int)(sentSize * 100 / MaxSize);                           
            }
            catch
            {
            }
            return intPersent;
        }
        #endregion
    }
}
