/*
 * Manual test form for FtpManage upload, download and listing. Each button builds a fresh
 * FtpManage from the server, user and password boxes and passes the ftp path box as the remote
 * folder. Upload and download hand a designer-created BackgroundWorker to FtpManage. Progress
 * percentages and a final result string come back through that worker's handlers, and an empty
 * result means success.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace service_Manage
{
    /// <summary>
    /// 用于测试“备份文件”功能
    /// </summary>
    public partial class Ftp_Test : Form
    {
        public Ftp_Test()
        {
            InitializeComponent();
        }

        private void Ftp_Test_Load(object sender, EventArgs e)
        {
        }

        private void btn_选择文件_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = "c:\\";
            openFileDialog1.Filter =
                "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects "All files".
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txt_上传_本地文件全路径.Text = openFileDialog1.FileName;
            }
        }

        private void btn_上传_Click(object sender, EventArgs e)
        {
            // Uploading is refused unless the trimmed path names an existing local file.
            if (!System.IO.File.Exists(txt_上传_本地文件全路径.Text.Trim()))
            {
                MessageBox.Show("请先选择需要上传的本机文件");
                return;
            }

            ftpManage = new FtpManage(txt_服务器IP.Text.Trim(), txt_user.Text, txt_password.Text);

            //上传原名
            string fileName = System.IO.Path.GetFileName(txt_上传_本地文件全路径.Text);
            //本机待上传文件所在的目录(带结尾的分隔符)
            string str_isFilePath = txt_上传_本地文件全路径.Text.Substring(0, txt_上传_本地文件全路径.Text.Length - fileName.Length);

            // The file keeps its local name on the server.
            ftpManage.Do_上传(str_isFilePath, fileName, txt_ftpPath.Text, fileName, ref backgroundWorker_上传);
        }

        private void backgroundWorker_上传_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressBar.Value throws outside Minimum..Maximum, 0 to 100 by default, so reported
            // percentages must stay in that range.
            progressBar_进度.Value = e.ProgressPercentage;
            lb_上传完成进度.Text = "已完成：" + progressBar_进度.Value.ToString() + "%";
        }

        private void backgroundWorker_上传_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is read as a string: empty means success, and anything else is shown as the
            // error text.
            if ((string)e.Result == "")
            {
                MessageBox.Show("上传完毕");
            }
            else
            {
                MessageBox.Show((string)e.Result);
            }
        }

        private void btn_取消上传_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending; stopping depends on the running work
            // checking it.
            backgroundWorker_上传.CancelAsync();
        }

        private void btn_获取备份列表_Click(object sender, EventArgs e)
        {
            ftpManage = new FtpManage(txt_服务器IP.Text.Trim(), txt_user.Text, txt_password.Text);
            string[] str_Files=null;

            // On error the message is shown, but the list is still bound, and a null array clears
            // it.
            string err = ftpManage.Do_获取服务器文件列表(txt_ftpPath.Text,false, ref str_Files);
            if (err != "")
            {
                MessageBox.Show("查询失败," + err);
            }

            list_Files.DataSource = str_Files;
        }

        private void btn_下载_Click(object sender, EventArgs e)
        {
            // Downloading needs a selected, non-empty file name.
            if (list_Files.SelectedIndex < 0)
            {
                return;
            }
            string str_FileName = list_Files.Items[list_Files.SelectedIndex].ToString();
            if (str_FileName == "")
            {
                return;
            }

            ftpManage = new FtpManage(txt_服务器IP.Text.Trim(), txt_user.Text, txt_password.Text);
                        
            // The file is saved under its remote name in the folder typed in the box, "c:\" by
            // default.
            string str_isFileName=str_FileName ;   //本机供下载存放文件的文件名
            string str_isFilePath = txt_下载_本地存放位置.Text;

            ftpManage.Do_下载(str_isFilePath, str_isFileName, txt_ftpPath.Text, str_FileName, ref backgroundWorker_下载);
        }

        private void backgroundWorker_下载_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Download shares the progress bar and label with upload.
            progressBar_进度.Value = e.ProgressPercentage;
            lb_上传完成进度.Text = "已完成：" + progressBar_进度.Value.ToString() + "%";
        }

        private void backgroundWorker_下载_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((string)e.Result == "")
            {
                MessageBox.Show("下载完毕");
            }
            else
            {
                MessageBox.Show((string)e.Result);
            }
        }

        private void btn_取消下载_Click(object sender, EventArgs e)
        {
            // Like upload cancel, this only requests cancellation.
            backgroundWorker_下载.CancelAsync();
        }
    }
}
