/*
 * Backs up databases to a cloud store per account (卡号), lists one account's cloud backups, and
 * downloads, restores or deletes a chosen backup. On load both account combo boxes are filled,
 * along with two dictionaries that map each account to its password and database name; every later
 * action looks these up by the combo box text. Backup and list refresh run on BackgroundWorkers
 * wired in InitializeComponent. Download and restore create a worker once and pass it by ref to
 * Common.Cloud_下载, which feeds progress and a string result back through it. Disabling a button
 * shows a progress panel through its EnabledChanged handler, and the download panel's visibility
 * in turn disables the tab control; errors travel as strings, where empty means success.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;

namespace service_Manage
{
    public class Frm_管理互联网备份 : Form
    {
        private IContainer components = null;
        private DataGridView dgv_云文件列表;
        private Button btn_备份到互联网;
        private Button btn_从互联网还原;
        private Button btn_刷新列表;
        private Button btn_删除备份;
        private BackgroundWorker backgroundWorker_刷新云备份;
        private BackgroundWorker backgroundWorker_备份到云;
        private Label lb_Caption;
        private TabControl tabControl_Main;
        private TabPage tabPage_备份;
        private TabPage tabPage_还原;
        private TextBox txt_日志_云备份;
        private ComboBox cb_日期条件;
        private Label label1;
        private Panel panel_进度条_查看;
        private Label label2;
        private Button btn_关闭;
        private ComboBox cb_卡号列表_备份;
        private Label lb_卡号名称;
        private ComboBox cb_卡号列表_还原;
        private Label label4;
        private DataGridViewTextBoxColumn 备份服务器ID;
        private DataGridViewTextBoxColumn 备份日期;
        private DataGridViewTextBoxColumn 文件名;
        private DataGridViewTextBoxColumn 文件大小;
        private Button btn_手工下载备份;
        private Button btn_终止所有的数据库连接;
        private Label label5;
        private ProgressBar progressBar_进度;
        private Panel panel_下载进度;
        private Label label3;
        private BackgroundWorker _backWork_下载进度;
        private BackgroundWorker _backWorker_还原;

        /// <summary>
        /// Error text from the list refresh, written by Cloud_查看 through ref on the worker thread
        /// and read in RunWorkerCompleted; an empty string means no error.
        /// </summary>
        private string _Err_云备份 = "";
        /// <summary>
        /// Holds the download outcome: first the start-up error returned by Cloud_下载, then the
        /// string the worker's completion handler stores from e.Result, which the restore wait loop
        /// reads.
        /// </summary>
        private string _err_下载 = "";
        /// <summary>
        /// 卡号密码
        /// </summary>
        private Dictionary<string, string> _list_卡号密码 = new Dictionary<string, string>();
        /// <summary>
        /// Filled together with _list_卡号密码 in init_卡号列表, so both maps hold the same account keys.
        /// </summary>
        private Dictionary<string, string> _list_卡号数据库名称 = new Dictionary<string, string>();
        /// <summary>
        /// Opens the folder through the shell when it exists; otherwise it only shows a message.
        /// </summary>
        public void openDirectory(string path)
        {
            if (Directory.Exists(path))
            { System.Diagnostics.Process.Start(path); }
            else
            { MessageBox.Show("目录没有创建,无法打开!"); }
        }

        public Frm_管理互联网备份()
        {
            InitializeComponent();
            // With cross-thread checks off, the DoWork handlers can read combo box text and write
            // to the log text box from worker threads without an InvalidOperationException.
            CheckForIllegalCrossThreadCalls = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the EnabledChanged handlers that turn button state into progress panels, and the
        /// VisibleChanged handler that locks the tabs. Grid columns bind by DataPropertyName to
        /// columns of the table from Cloud_查看; 备份服务器ID is hidden but is read by name in the click
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dateStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle fileNameStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle fileSizeStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Frm_管理互联网备份));
            dgv_云文件列表 = new DataGridView();
            备份服务器ID = new DataGridViewTextBoxColumn();
            备份日期 = new DataGridViewTextBoxColumn();
            文件名 = new DataGridViewTextBoxColumn();
            文件大小 = new DataGridViewTextBoxColumn();
            btn_备份到互联网 = new Button();
            btn_从互联网还原 = new Button();
            btn_刷新列表 = new Button();
            btn_删除备份 = new Button();
            backgroundWorker_刷新云备份 = new BackgroundWorker();
            backgroundWorker_备份到云 = new BackgroundWorker();
            lb_Caption = new Label();
            tabControl_Main = new TabControl();
            tabPage_备份 = new TabPage();
            cb_卡号列表_备份 = new ComboBox();
            lb_卡号名称 = new Label();
            txt_日志_云备份 = new TextBox();
            tabPage_还原 = new TabPage();
            panel_下载进度 = new Panel();
            label3 = new Label();
            progressBar_进度 = new ProgressBar();
            label5 = new Label();
            cb_卡号列表_还原 = new ComboBox();
            label4 = new Label();
            panel_进度条_查看 = new Panel();
            label2 = new Label();
            cb_日期条件 = new ComboBox();
            label1 = new Label();
            btn_终止所有的数据库连接 = new Button();
            btn_手工下载备份 = new Button();
            btn_关闭 = new Button();
            ((ISupportInitialize)dgv_云文件列表).BeginInit();
            tabControl_Main.SuspendLayout();
            tabPage_备份.SuspendLayout();
            tabPage_还原.SuspendLayout();
            panel_下载进度.SuspendLayout();
            panel_进度条_查看.SuspendLayout();
            SuspendLayout();
            // dgv_云文件列表
            dgv_云文件列表.AllowUserToAddRows = false;
            dgv_云文件列表.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.False;
            dgv_云文件列表.ColumnHeadersDefaultCellStyle = headerStyle;
            dgv_云文件列表.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_云文件列表.Columns.AddRange(new DataGridViewColumn[] { 备份服务器ID, 备份日期, 文件名, 文件大小 });
            dgv_云文件列表.Location = new Point(3, 76);
            dgv_云文件列表.MultiSelect = false;
            dgv_云文件列表.Name = "dgv_云文件列表";
            dgv_云文件列表.ReadOnly = true;
            dgv_云文件列表.RowHeadersWidth = 15;
            dgv_云文件列表.RowTemplate.Height = 23;
            dgv_云文件列表.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_云文件列表.Size = new Size(479, 217);
            dgv_云文件列表.TabIndex = 0;
            // 备份服务器ID
            备份服务器ID.DataPropertyName = "备份服务器ID";
            备份服务器ID.HeaderText = "服务器ID";
            备份服务器ID.Name = "备份服务器ID";
            备份服务器ID.ReadOnly = true;
            备份服务器ID.Visible = false;
            备份服务器ID.Width = 60;
            // 备份日期
            备份日期.DataPropertyName = "备份日期";
            dateStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dateStyle.Format = "yyyy-MM-dd HH:mm:ss";
            备份日期.DefaultCellStyle = dateStyle;
            备份日期.HeaderText = "备份日期";
            备份日期.Name = "备份日期";
            备份日期.ReadOnly = true;
            备份日期.Width = 120;
            // 文件名
            文件名.DataPropertyName = "文件名";
            fileNameStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            文件名.DefaultCellStyle = fileNameStyle;
            文件名.HeaderText = "文件名";
            文件名.Name = "文件名";
            文件名.ReadOnly = true;
            文件名.Width = 230;
            // 文件大小
            文件大小.DataPropertyName = "文件大小";
            fileSizeStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            fileSizeStyle.Format = "0.##";
            文件大小.DefaultCellStyle = fileSizeStyle;
            文件大小.HeaderText = "文件大小(M)";
            文件大小.Name = "文件大小";
            文件大小.ReadOnly = true;
            文件大小.Width = 80;
            // btn_备份到互联网
            btn_备份到互联网.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btn_备份到互联网.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btn_备份到互联网.Location = new Point(186, 65);
            btn_备份到互联网.Name = "btn_备份到互联网";
            btn_备份到互联网.Size = new Size(216, 32);
            btn_备份到互联网.TabIndex = 0;
            btn_备份到互联网.Text = "↑开始备份";
            btn_备份到互联网.UseVisualStyleBackColor = true;
            btn_备份到互联网.Click += new EventHandler(btn_备份到互联网_Click);
            // btn_从互联网还原
            btn_从互联网还原.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_从互联网还原.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btn_从互联网还原.Location = new Point(488, 76);
            btn_从互联网还原.Name = "btn_从互联网还原";
            btn_从互联网还原.Size = new Size(98, 32);
            btn_从互联网还原.TabIndex = 1;
            btn_从互联网还原.Text = "↓开始还原";
            btn_从互联网还原.UseVisualStyleBackColor = true;
            btn_从互联网还原.Click += new EventHandler(btn_从互联网还原_Click);
            btn_从互联网还原.EnabledChanged += new EventHandler(btn_从互联网还原_EnabledChanged);
            // btn_刷新列表
            btn_刷新列表.FlatStyle = FlatStyle.Popup;
            btn_刷新列表.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btn_刷新列表.Location = new Point(420, 20);
            btn_刷新列表.Name = "btn_刷新列表";
            btn_刷新列表.Size = new Size(73, 23);
            btn_刷新列表.TabIndex = 2;
            btn_刷新列表.Text = "查询";
            btn_刷新列表.UseVisualStyleBackColor = true;
            btn_刷新列表.Click += new EventHandler(btn_刷新云备份列表_Click);
            btn_刷新列表.EnabledChanged += new EventHandler(btn_刷新列表_EnabledChanged);
            // btn_删除备份
            btn_删除备份.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_删除备份.BackColor = SystemColors.Control;
            btn_删除备份.FlatStyle = FlatStyle.Popup;
            btn_删除备份.Location = new Point(489, 220);
            btn_删除备份.Name = "btn_删除备份";
            btn_删除备份.Size = new Size(98, 23);
            btn_删除备份.TabIndex = 4;
            btn_删除备份.Text = "删除备份文件";
            btn_删除备份.UseVisualStyleBackColor = false;
            btn_删除备份.Click += new EventHandler(btn_删除备份_Click);
            // backgroundWorker_刷新云备份
            backgroundWorker_刷新云备份.DoWork += new DoWorkEventHandler(backgroundWorker_刷新云备份_DoWork);
            backgroundWorker_刷新云备份.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_刷新云备份_RunWorkerCompleted);
            // backgroundWorker_备份到云
            backgroundWorker_备份到云.DoWork += new DoWorkEventHandler(backgroundWorker_备份到云_DoWork);
            backgroundWorker_备份到云.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_备份到云_RunWorkerCompleted);
            // lb_Caption
            lb_Caption.AutoSize = true;
            lb_Caption.Font = new Font("宋体", 15F, FontStyle.Bold, GraphicsUnit.Point, 134);
            lb_Caption.Location = new Point(208, 31);
            lb_Caption.Name = "lb_Caption";
            lb_Caption.Size = new Size(114, 20);
            lb_Caption.TabIndex = 5;
            lb_Caption.Text = "云备份管理";
            // tabControl_Main
            tabControl_Main.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl_Main.Controls.Add(tabPage_备份);
            tabControl_Main.Controls.Add(tabPage_还原);
            tabControl_Main.ItemSize = new Size(48, 23);
            tabControl_Main.Location = new Point(0, 69);
            tabControl_Main.Name = "tabControl_Main";
            tabControl_Main.SelectedIndex = 0;
            tabControl_Main.Size = new Size(603, 383);
            tabControl_Main.TabIndex = 7;
            // tabPage_备份
            tabPage_备份.Controls.Add(cb_卡号列表_备份);
            tabPage_备份.Controls.Add(lb_卡号名称);
            tabPage_备份.Controls.Add(txt_日志_云备份);
            tabPage_备份.Controls.Add(btn_备份到互联网);
            tabPage_备份.Location = new Point(4, 27);
            tabPage_备份.Name = "tabPage_备份";
            tabPage_备份.Padding = new Padding(3);
            tabPage_备份.Size = new Size(595, 352);
            tabPage_备份.TabIndex = 0;
            tabPage_备份.Text = "备份";
            tabPage_备份.UseVisualStyleBackColor = true;
            // cb_卡号列表_备份
            cb_卡号列表_备份.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cb_卡号列表_备份.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_卡号列表_备份.FormattingEnabled = true;
            cb_卡号列表_备份.Location = new Point(186, 28);
            cb_卡号列表_备份.Name = "cb_卡号列表_备份";
            cb_卡号列表_备份.Size = new Size(216, 20);
            cb_卡号列表_备份.TabIndex = 80;
            // lb_卡号名称
            lb_卡号名称.AutoSize = true;
            lb_卡号名称.BackColor = Color.Transparent;
            lb_卡号名称.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lb_卡号名称.Location = new Point(154, 32);
            lb_卡号名称.Name = "lb_卡号名称";
            lb_卡号名称.Size = new Size(29, 12);
            lb_卡号名称.TabIndex = 79;
            lb_卡号名称.Text = "卡号";
            // txt_日志_云备份
            txt_日志_云备份.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txt_日志_云备份.BackColor = Color.FromArgb(224, 224, 224);
            txt_日志_云备份.BorderStyle = BorderStyle.FixedSingle;
            txt_日志_云备份.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txt_日志_云备份.Location = new Point(31, 103);
            txt_日志_云备份.Multiline = true;
            txt_日志_云备份.Name = "txt_日志_云备份";
            txt_日志_云备份.ReadOnly = true;
            txt_日志_云备份.ScrollBars = ScrollBars.Vertical;
            txt_日志_云备份.Size = new Size(523, 224);
            txt_日志_云备份.TabIndex = 67;
            txt_日志_云备份.TextChanged += new EventHandler(txt_日志_云备份_TextChanged);
            // tabPage_还原
            tabPage_还原.Controls.Add(panel_下载进度);
            tabPage_还原.Controls.Add(label5);
            tabPage_还原.Controls.Add(cb_卡号列表_还原);
            tabPage_还原.Controls.Add(label4);
            tabPage_还原.Controls.Add(panel_进度条_查看);
            tabPage_还原.Controls.Add(cb_日期条件);
            tabPage_还原.Controls.Add(label1);
            tabPage_还原.Controls.Add(btn_刷新列表);
            tabPage_还原.Controls.Add(dgv_云文件列表);
            tabPage_还原.Controls.Add(btn_从互联网还原);
            tabPage_还原.Controls.Add(btn_终止所有的数据库连接);
            tabPage_还原.Controls.Add(btn_手工下载备份);
            tabPage_还原.Controls.Add(btn_删除备份);
            tabPage_还原.Location = new Point(4, 27);
            tabPage_还原.Name = "tabPage_还原";
            tabPage_还原.Padding = new Padding(3);
            tabPage_还原.Size = new Size(595, 352);
            tabPage_还原.TabIndex = 1;
            tabPage_还原.Text = "还原";
            tabPage_还原.UseVisualStyleBackColor = true;
            // panel_下载进度
            panel_下载进度.Anchor = AnchorStyles.Top;
            panel_下载进度.BorderStyle = BorderStyle.FixedSingle;
            panel_下载进度.Controls.Add(label3);
            panel_下载进度.Controls.Add(progressBar_进度);
            panel_下载进度.Location = new Point(28, 113);
            panel_下载进度.Name = "panel_下载进度";
            panel_下载进度.Size = new Size(531, 94);
            panel_下载进度.TabIndex = 8;
            panel_下载进度.Visible = false;
            panel_下载进度.VisibleChanged += new EventHandler(panel_下载进度_VisibleChanged);
            // label3
            label3.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label3.Location = new Point(106, 19);
            label3.Name = "label3";
            label3.Size = new Size(270, 20);
            label3.TabIndex = 5;
            label3.Text = "正在下载数据库备份文件,请稍后...";
            // progressBar_进度
            progressBar_进度.Anchor = AnchorStyles.Top;
            progressBar_进度.Location = new Point(14, 45);
            progressBar_进度.Name = "progressBar_进度";
            progressBar_进度.Size = new Size(494, 22);
            progressBar_进度.TabIndex = 6;
            // label5
            label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label5.ForeColor = Color.FromArgb(64, 64, 64);
            label5.Location = new Point(200, 296);
            label5.Name = "label5";
            label5.Size = new Size(389, 12);
            label5.TabIndex = 5;
            label5.Text = "(还原时必须以独占的方式打开数据库,如果有正在访问的连接,需要清除)";
            // cb_卡号列表_还原
            cb_卡号列表_还原.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_卡号列表_还原.FormattingEnabled = true;
            cb_卡号列表_还原.Location = new Point(58, 22);
            cb_卡号列表_还原.Name = "cb_卡号列表_还原";
            cb_卡号列表_还原.Size = new Size(148, 20);
            cb_卡号列表_还原.TabIndex = 82;
            cb_卡号列表_还原.SelectedIndexChanged += new EventHandler(cb_卡号列表_SelectedIndexChanged);
            // label4
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label4.Location = new Point(26, 26);
            label4.Name = "label4";
            label4.Size = new Size(29, 12);
            label4.TabIndex = 81;
            label4.Text = "卡号";
            // panel_进度条_查看
            panel_进度条_查看.Anchor = AnchorStyles.Top;
            panel_进度条_查看.BorderStyle = BorderStyle.FixedSingle;
            panel_进度条_查看.Controls.Add(label2);
            panel_进度条_查看.Location = new Point(166, 115);
            panel_进度条_查看.Name = "panel_进度条_查看";
            panel_进度条_查看.Size = new Size(343, 49);
            panel_进度条_查看.TabIndex = 7;
            panel_进度条_查看.Visible = false;
            // label2
            label2.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label2.Location = new Point(23, 18);
            label2.Name = "label2";
            label2.Size = new Size(270, 20);
            label2.TabIndex = 5;
            label2.Text = "正在下载数据库备份文件列表,请稍后...";
            // cb_日期条件
            cb_日期条件.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_日期条件.FormattingEnabled = true;
            cb_日期条件.Location = new Point(266, 23);
            cb_日期条件.Name = "cb_日期条件";
            cb_日期条件.Size = new Size(148, 20);
            cb_日期条件.TabIndex = 6;
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(212, 26);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 5;
            label1.Text = "查询条件";
            // btn_终止所有的数据库连接
            btn_终止所有的数据库连接.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_终止所有的数据库连接.BackColor = SystemColors.Control;
            btn_终止所有的数据库连接.FlatStyle = FlatStyle.Popup;
            btn_终止所有的数据库连接.Location = new Point(489, 249);
            btn_终止所有的数据库连接.Name = "btn_终止所有的数据库连接";
            btn_终止所有的数据库连接.Size = new Size(98, 43);
            btn_终止所有的数据库连接.TabIndex = 4;
            btn_终止所有的数据库连接.Text = "清除本数据库的连接";
            btn_终止所有的数据库连接.UseVisualStyleBackColor = false;
            btn_终止所有的数据库连接.Click += new EventHandler(btn_终止所有的数据库连接_Click);
            // btn_手工下载备份
            btn_手工下载备份.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_手工下载备份.BackColor = SystemColors.Control;
            btn_手工下载备份.FlatStyle = FlatStyle.Popup;
            btn_手工下载备份.Location = new Point(488, 191);
            btn_手工下载备份.Name = "btn_手工下载备份";
            btn_手工下载备份.Size = new Size(98, 23);
            btn_手工下载备份.TabIndex = 4;
            btn_手工下载备份.Text = "手工下载备份";
            btn_手工下载备份.UseVisualStyleBackColor = false;
            btn_手工下载备份.Click += new EventHandler(btn_下载备份文件_Click);
            btn_手工下载备份.EnabledChanged += new EventHandler(btn_手工下载备份_EnabledChanged);
            // btn_关闭
            btn_关闭.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_关闭.DialogResult = DialogResult.Cancel;
            btn_关闭.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btn_关闭.Location = new Point(516, 12);
            btn_关闭.Name = "btn_关闭";
            btn_关闭.Size = new Size(75, 25);
            btn_关闭.TabIndex = 0;
            btn_关闭.Text = "关闭";
            btn_关闭.UseVisualStyleBackColor = true;
            btn_关闭.Click += new EventHandler(btn_关闭_Click);
            // Frm_管理互联网备份
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_关闭;
            ClientSize = new Size(603, 452);
            Controls.Add(tabControl_Main);
            Controls.Add(btn_关闭);
            Controls.Add(lb_Caption);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Frm_管理互联网备份";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "云备份管理";
            Load += new EventHandler(Frm_云备份管理_Load);
            Shown += new EventHandler(Frm_云备份管理_Shown);
            FormClosing += new FormClosingEventHandler(Frm_管理互联网备份_FormClosing);
            ((ISupportInitialize)dgv_云文件列表).EndInit();
            tabControl_Main.ResumeLayout(false);
            tabPage_备份.ResumeLayout(false);
            tabPage_备份.PerformLayout();
            tabPage_还原.ResumeLayout(false);
            tabPage_还原.PerformLayout();
            panel_下载进度.ResumeLayout(false);
            panel_进度条_查看.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private void Frm_云备份管理_Load(object sender, EventArgs e)
        {
            // Without this, binding a DataTable would add a column for every table column beside
            // the four designer columns.
            dgv_云文件列表.AutoGenerateColumns = false;
            biz_Enum.DataBindings(cb_日期条件, typeof(enum_日期条件));
            // Load runs before Shown, so the dictionaries are already filled even when Shown
            // closes the form.
            init_卡号列表();
        }

        private void Frm_云备份管理_Shown(object sender, EventArgs e)
        {
            // Missing account or password settings end the window at once. The "__ini__" marker in
            // the database setting is treated as not set, the same test Do_执行云备份 applies to a
            // database name.
            if (global_Set.Cloud_卡号 == "" || global_Set.Cloud_密码 == "")
            {
                MessageBox.Show("云备份账号未设置");
                Close();
                return;
            }
            if (global_Set.sIniDataBase.Trim() == "" ||
                global_Set.sIniDataBase.Contains("__ini__"))
            {
                MessageBox.Show("数据库连接未设置");
                Close();
                return;
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void btn_关闭_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region 备份
        private void btn_备份到互联网_Click(object sender, EventArgs e)
        {
            // The button stays disabled until RunWorkerCompleted. If the worker is already busy,
            // no second run starts and the running job re-enables it.
            btn_备份到互联网.Enabled = false;
            if (backgroundWorker_备份到云.IsBusy == false)
                backgroundWorker_备份到云.RunWorkerAsync();
        }

        private void backgroundWorker_备份到云_DoWork(object sender, DoWorkEventArgs e)
        {
            bool is启用多卡号 = false;
            // Multi-account mode needs both the configured marker prefix and the "所有账号" entry,
            // which init_卡号列表 appends only when that prefix is present.
            if (global_Set.Cloud_卡号.StartsWith(global_Set._str_多账号标志) &&
                cb_卡号列表_备份.Text == "所有账号")
            {
                is启用多卡号 = true;
            }
            // Writes a blank line so each run starts on a fresh line in the log.
            CommonX.Write_显示信息_换行(txt_日志_云备份, "");
            string str_卡号 = cb_卡号列表_备份.Text;
            string str_密码 = "";
            string str_数据库名称 = "";
            // Single account: password and database come from the selected text and one backup
            // runs.
            if (!is启用多卡号)
            {
                str_密码 = get_卡号对应的密码(cb_卡号列表_备份.Text);
                str_数据库名称 = get_卡号对应的数据库名称(cb_卡号列表_备份.Text);
                Do_执行云备份(global_Set.sServerName, global_Set.str_实例名或端口号, global_Set.sLoginName, global_Set.sPassword, str_卡号, str_密码, str_数据库名称, global_Set.Cloud_用户安全密码, is启用多卡号);
                return;
            }
            // Every configured account is backed up in turn. Do_执行云备份 reports failures to the log
            // and returns, so one failed account does not stop the rest.
            foreach (KeyValuePair<string, string> item in _list_卡号密码)
            {
                str_卡号 = item.Key;
                str_密码 = item.Value;
                str_数据库名称 = get_卡号对应的数据库名称(item.Key);
                Do_执行云备份(global_Set.sServerName, global_Set.str_实例名或端口号, global_Set.sLoginName, global_Set.sPassword, str_卡号, str_密码, str_数据库名称, global_Set.Cloud_用户安全密码, is启用多卡号);
            }
        }

        private void backgroundWorker_备份到云_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btn_备份到互联网.Enabled = true;
        }
        #endregion

        #region 还原
        /// <summary>
        /// 刷新云备份
        /// </summary>
        private void btn_刷新云备份列表_Click(object sender, EventArgs e)
        {
            btn_刷新列表.Enabled = false;
            if (backgroundWorker_刷新云备份.IsBusy == false)
                backgroundWorker_刷新云备份.RunWorkerAsync();
        }
        /// <summary>
        /// Unfiltered list from the last refresh. If the account check in DoWork returns early, the
        /// previous table stays and is shown again.
        /// </summary>
        DataTable _Dt_备份列表;
        private void backgroundWorker_刷新云备份_DoWork(object sender, DoWorkEventArgs e)
        {
            if (global_Set.Cloud_卡号 == "" || global_Set.Cloud_密码 == "")
            {
                _Err_云备份 = "云备份账号、密码为空";
                return;
            }
            string str_卡号 = cb_卡号列表_还原.Text;
            string str_密码 = get_卡号对应的密码(str_卡号);
            // The refresh uses only the account chosen on the restore tab and its password from
            // the dictionary.
            _Dt_备份列表 = Common.Cloud_查看(str_卡号, str_密码, "", ref _Err_云备份);
        }

        private void backgroundWorker_刷新云备份_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Filtering runs on the UI thread using the date option at completion time, so
            // changing the option needs another query to take effect.
            DataTable dt = return_过滤云文件列表(_Dt_备份列表);
            dgv_云文件列表.DataSource = dt;
            btn_刷新列表.Enabled = true;
            if (_Err_云备份 != "")
            { MessageBox.Show(_Err_云备份); }
        }
        #endregion

        private void cb_卡号列表_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The download, restore and delete handlers pair the selected grid row with the
            // current combo text, so clearing the grid stops one account's rows being used with
            // another account's credentials.
            dgv_云文件列表.DataSource = null;
        }

        private void btn_下载备份文件_Click(object sender, EventArgs e)
        {
            // Needs at least one row and a selection; the handler then reads CurrentRow.
            if (dgv_云文件列表.RowCount < 1 || dgv_云文件列表.SelectedRows.Count < 1)
            { return; }
            string str_文件名 = DataType.string_from_obj(dgv_云文件列表.CurrentRow.Cells["文件名"].Value);
            string str_卡号 = cb_卡号列表_还原.Text;
            int int_服务器ID = DataType.int_from_obj(dgv_云文件列表.CurrentRow.Cells["备份服务器ID"].Value);

            // The server id comes from the hidden column; anything below 1 is rejected before any
            // network call.
            if (int_服务器ID < 1)
            {
                MessageBox.Show("备份服务器ID<1?");
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "rar files (*.rar)|*.rar";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() != DialogResult.OK)
            { return; }
            string str_本地保存文件名 = sfd.FileName;

            // Disabling the button fires btn_手工下载备份_EnabledChanged, which shows the download
            // panel, whose VisibleChanged handler disables the tab control.
            btn_手工下载备份.Enabled = false;
            // The worker is created once and reused, so its handlers are attached only once. No
            // DoWork is attached here; the worker is handed to Cloud_下载 by ref.
            if (_backWork_下载进度 == null)
            {
                _backWork_下载进度 = new BackgroundWorker();
                _backWork_下载进度.ProgressChanged += new ProgressChangedEventHandler(_backWork_下载进度_ProgressChanged);
                _backWork_下载进度.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backWork_下载进度_RunWorkerCompleted);
            }
            string str_密码 = get_卡号对应的密码(str_卡号);
            _err_下载 = Common.Cloud_下载(str_卡号, str_密码, int_服务器ID, str_文件名, str_本地保存文件名, ref _backWork_下载进度);
            // On this path nothing else restores the UI, so the panel is hidden and the button
            // re-enabled here; a started download is finished by
            // _backWork_下载进度_RunWorkerCompleted.
            if (_err_下载 != "")   //下载没有开始
            {
                MessageBox.Show(_err_下载);
                panel_下载进度.Visible = false;
                btn_手工下载备份.Enabled = true;
            }
        }
        private void _backWork_下载进度_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The value must lie in the bar's default 0–100 range, or ProgressBar throws
            // ArgumentOutOfRangeException.
            progressBar_进度.Value = e.ProgressPercentage;
        }
        private void _backWork_下载进度_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker's result must be a string; the cast throws for any other type.
            _err_下载 = (string)e.Result;   //下载的结果
            if (_err_下载 != "")
            {
                MessageBox.Show(_err_下载);
            }
            else
            {
                MessageBox.Show("下载备份成功。");
            }
            panel_下载进度.Visible = false;
            btn_手工下载备份.Enabled = true;
        }
        private void btn_手工下载备份_EnabledChanged(object sender, EventArgs e)
        {
            if (!Enabled) return;   //显示模式对话框时(Mono 下)本窗体被禁用，按钮状态不变
            // The panel mirrors the button: disabled shows it, re-enabled hides it.
            panel_下载进度.Visible = !btn_手工下载备份.Enabled;
        }
        /// <summary>
        /// 云还原
        /// </summary>
        private void btn_从互联网还原_Click(object sender, EventArgs e)
        {
            // Restore runs in two stages on the UI thread: download into a fixed local file, wait
            // for the worker, then call Cloud_还原 with the same worker.
            if (dgv_云文件列表.RowCount < 1 || dgv_云文件列表.SelectedRows.Count < 1)
            { return; }
            string str_文件名 = DataType.string_from_obj(dgv_云文件列表.CurrentRow.Cells["文件名"].Value);
            string str_卡号 = cb_卡号列表_还原.Text;
            string str_数据库名称 = get_卡号对应的数据库名称(cb_卡号列表_还原.Text);
            int int_服务器ID = DataType.int_from_obj(dgv_云文件列表.CurrentRow.Cells["备份服务器ID"].Value);
            if (int_服务器ID < 1)
            {
                MessageBox.Show("备份服务器ID<1?");
                return;
            }

            if (MessageBox.Show("使用云备份数据库文件覆盖当前数据库,当前数据库数据将被清除，开始还原？", "云还原", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            { return; }
            btn_从互联网还原.Enabled = false;
            if (_backWorker_还原 == null)
            {
                _backWorker_还原 = new BackgroundWorker();
                _backWorker_还原.ProgressChanged += new ProgressChangedEventHandler(_backWorker_还原_ProgressChanged);
                _backWorker_还原.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backWorker_还原_RunWorkerCompleted);
            }

            string str_密码 = get_卡号对应的密码(str_卡号);
            // The backup folder setting is joined directly to the file name, so it must end with a
            // path separator. Cloud.rar is also the file Do_执行云备份 deletes after a backup.
            string str_本地保存文件名 = global_Set.DB_备份目录 + "Cloud.rar";
            _err_下载 = Common.Cloud_下载(str_卡号, str_密码, int_服务器ID, str_文件名, str_本地保存文件名, ref _backWorker_还原);
            //等待下载完成
            do
            {
                // DoEvents keeps messages flowing so the worker's ProgressChanged and
                // RunWorkerCompleted handlers can run on the UI thread. The completion handler
                // stores the result in _err_下载 before this check reads it. If the download never
                // started, IsBusy is false and the loop runs once.
                Application.DoEvents();
            } while (_backWorker_还原.IsBusy == true);
            if (_err_下载 != "")   //下载失败，不还原
            {
                MessageBox.Show(_err_下载);
                panel_下载进度.Visible = false;
                btn_从互联网还原.Enabled = true;
                return;
            }
            // Runs only after a download with an empty error string. The button is re-enabled
            // afterwards whatever the outcome.
            string str_错误 = Common.Cloud_还原(str_卡号, str_密码, int_服务器ID, str_文件名,
                global_Set.Cloud_用户安全密码,
                global_Set.sServerName, global_Set.str_实例名或端口号, global_Set.sLoginName, global_Set.sPassword,
                str_数据库名称, ref _backWorker_还原);
            if (str_错误 != "")
            { MessageBox.Show(str_错误); }
            else
            { MessageBox.Show("还原成功。"); }

            btn_从互联网还原.Enabled = true;
        }
        private void _backWorker_还原_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar_进度.Value = e.ProgressPercentage;
        }
        private void _backWorker_还原_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stores the result for the waiting loop in btn_从互联网还原_Click. Hiding the panel also
            // re-enables the tab control.
            _err_下载 = (string)e.Result;   //下载的结果
            panel_下载进度.Visible = false;
        }

        private void btn_从互联网还原_EnabledChanged(object sender, EventArgs e)
        {
            if (!Enabled) return;   //显示模式对话框时(Mono 下)本窗体被禁用，按钮状态不变
            // This handler only shows the panel. Hiding it is left to the restore worker's
            // completion handler or to the failure branch of the click handler.
            if (!btn_从互联网还原.Enabled)
            {
                panel_下载进度.Visible = true;
            }
        }

        /// <summary>
        /// 云删除
        /// </summary>
        private void btn_删除备份_Click(object sender, EventArgs e)
        {
            if (dgv_云文件列表.RowCount < 1 || dgv_云文件列表.SelectedRows.Count < 1)
            { return; }
            string str_文件名 = DataType.string_from_obj(dgv_云文件列表.CurrentRow.Cells["文件名"].Value);
            string str_卡号 = cb_卡号列表_还原.Text;
            int int_服务器ID = DataType.int_from_obj(dgv_云文件列表.CurrentRow.Cells["备份服务器ID"].Value);
            if (int_服务器ID < 1)
            {
                MessageBox.Show("备份服务器ID<1?");
                return;
            }

            // The count is taken on the filtered grid, which has no new-row line. Three rows are
            // refused and four allowed, so one of the last three listed backups can never be
            // deleted.
            if (dgv_云文件列表.Rows.Count < 4)
            {
                MessageBox.Show("备份数量小于3个时，不允许进行删除操作（防止误删造成数据损失）");
                return;
            }


            if (MessageBox.Show("确定要删除该云备份么？", "删除云备份", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            { return; }

            btn_删除备份.Enabled = false;
            string str_密码 = get_卡号对应的密码(str_卡号);
            string str_Err = Common.Cloud_删除(str_卡号, str_密码, int_服务器ID, str_文件名);
            if (str_Err != "")
            { MessageBox.Show("删除备份失败:" + str_Err); }
            else
            {
                // Deleting through the bound DataRowView removes the row from the grid's DataView.
                if (dgv_云文件列表.CurrentRow.Index >= 0)
                    ((DataRowView)dgv_云文件列表.CurrentRow.DataBoundItem).Delete();   //从数据源删除(Mono 下 Rows.RemoveAt 删掉的是另一行)
                MessageBox.Show("删除备份成功");
            }
            btn_删除备份.Enabled = true;
        }
        /// <summary>
        /// 初始化卡号列表
        /// </summary>
        private void init_卡号列表()
        {
            // Only the combo boxes are cleared. Dictionary.Add throws ArgumentException on a
            // repeated key, so a second call, or one account listed twice in the configuration,
            // throws.
            cb_卡号列表_备份.Items.Clear();
            cb_卡号列表_还原.Items.Clear();
            if (!global_Set.Cloud_卡号.StartsWith(global_Set._str_多账号标志))
            {
                cb_卡号列表_还原.Items.Add(global_Set.Cloud_卡号);
                cb_卡号列表_备份.Items.Add(global_Set.Cloud_卡号);
                _list_卡号密码.Add(global_Set.Cloud_卡号, global_Set.Cloud_密码);
                _list_卡号数据库名称.Add(global_Set.Cloud_卡号, global_Set.sIniDataBase);
            }
            else
            {
                // All three settings are comma-separated lists whose first part is skipped. For an
                // account value that splits into three parts, i runs 0 and 1, reading parts 1 and
                // 2 of each list. The password and database lists need at least as many parts as
                // the account list, or indexing throws IndexOutOfRangeException.
                string[] ayr_卡号列表 = global_Set.Cloud_卡号.Split(',');
                string[] ayr_密码列表 = global_Set.Cloud_密码.Split(',');
                string[] ayr_数据库列表 = global_Set.sIniDataBase.Split(',');
                for (int i = 0; i < ayr_卡号列表.Length - 1; i++)
                {
                    string str_卡号0 = ayr_卡号列表[i + 1];
                    string str_密码0 = ayr_密码列表[i + 1];
                    string str_数据库0 = ayr_数据库列表[i + 1];
                    cb_卡号列表_备份.Items.Add(str_卡号0);
                    cb_卡号列表_还原.Items.Add(str_卡号0);
                    _list_卡号密码.Add(str_卡号0, str_密码0);
                    _list_卡号数据库名称.Add(str_卡号0, str_数据库0);
                }
                // Only the backup list gets "所有账号"; DoWork recognises it by this exact text.
                cb_卡号列表_备份.Items.Add("所有账号");
            }

            if (cb_卡号列表_备份.Items.Count > 0)
            {
                cb_卡号列表_备份.SelectedIndex = 0;
            }
            if (cb_卡号列表_还原.Items.Count > 0)
            {
                cb_卡号列表_还原.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 获取卡号对应的密码
        /// </summary>
        /// <param name="str_卡号"></param>
        /// <returns></returns>
        private string get_卡号对应的密码(string str_卡号)
        {
            string _str = "";
            // TryGetValue sets _str to null for an unknown key, so an unknown account, including
            // "所有账号", yields null, not "".
            _list_卡号密码.TryGetValue(str_卡号, out _str);
            return _str;
        }   /// <summary>
            /// 获取卡号对应的数据库名称
            /// </summary>
        private string get_卡号对应的数据库名称(string str_卡号)
        {
            string _str = "";
            _list_卡号数据库名称.TryGetValue(str_卡号, out _str);
            return _str;
        }

        private void btn_刷新列表_EnabledChanged(object sender, EventArgs e)
        {
            // Unlike the download panel, this panel is not tied to the tab control, so the tabs
            // stay usable during a refresh.
            panel_进度条_查看.Visible = !btn_刷新列表.Enabled;
        }
        private void txt_日志_云备份_TextChanged(object sender, EventArgs e)
        {
            // Moving the caret to the end and scrolling keeps the newest log line in view.
            txt_日志_云备份.Select(txt_日志_云备份.Text.Length, 0);
            txt_日志_云备份.ScrollToCaret();
        }

        /// <summary>
        /// 终止所有的数据库连接
        /// </summary>
        private void btn_终止所有的数据库连接_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("终止所有正在使用中的数据库连接,确定？", "云还原", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            { return; }
            string DBName = get_卡号对应的数据库名称(cb_卡号列表_还原.Text);
            // Server name and instance or port are joined with no separator added here.
            string err = CommonX.Do_终止所有的数据库连接(global_Set.sServerName + global_Set.str_实例名或端口号, global_Set.sLoginName, global_Set.sPassword
            , DBName);
            if (err != "")
            {
                MessageBox.Show("与数据库(" + DBName + ")的所有数据库连接，终止失败:" + err);
                return;
            }

            MessageBox.Show("与数据库(" + DBName + ")的所有数据库连接，终止成功。");
        }


        private void Frm_管理互联网备份_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the download and restore workers block closing; a running backup or refresh
            // does not.
            if ((_backWork_下载进度 != null && _backWork_下载进度.IsBusy) ||
                (_backWorker_还原 != null && _backWorker_还原.IsBusy))
            {
                e.Cancel = true;
                MessageBox.Show("正在下载云备份，在下载完成前不允许关闭窗口。");
                return;
            }
        }

        /// <summary>
        /// 是否下载中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_下载进度_VisibleChanged(object sender, EventArgs e)
        {
            // While the download panel shows, the whole tab control is disabled, blocking other
            // actions on both tabs.
            tabControl_Main.Enabled = !panel_下载进度.Visible;
        }




        #region clsbatch_JxcZhangTao_云备份

        private void Do_执行云备份(string sServerName, string sPort, string sLoginName, string sPassword,
            string str_卡号, string str_密码, string str_数据库名称, string Cloud_用户安全密码, bool is启用多卡号)
        {
            // The account label is added only in multi-account mode, so single-account log lines
            // carry no prefix.
            string temp_卡号显示 = @"【卡号：" + str_卡号 + "】";
            if (!is启用多卡号)
            {
                temp_卡号显示 = "";
            }
            if (str_卡号 == "" || str_密码 == "")
            {
                CommonX.Write_显示信息_换行(txt_日志_云备份, temp_卡号显示 + "云备份账号、密码为空");
                return;
            }
            if (str_数据库名称 == "__ini__")
            {
                CommonX.Write_显示信息_换行(txt_日志_云备份, temp_卡号显示 + "数据库连接设置未设置。");
                return;
            }

            CommonX.Write_显示信息_换行(txt_日志_云备份, temp_卡号显示 + "正在执行备份...");

            // Cloud_备份 writes its own progress into the log box passed by ref and returns an error
            // string.
            string str_Err = Common.Cloud_备份(sServerName, sPort, sLoginName, sPassword,
                str_卡号, str_密码, str_数据库名称, Cloud_用户安全密码, ref txt_日志_云备份);
            if (str_Err != "")
            {
                CommonX.Write_出错信息(txt_日志_云备份, "", str_Err);
                return;
            }

            // The backup date is saved only after success; then the local Cloud.bak and Cloud.rar
            // in the backup folder are removed.
            Biz_Common.save_云备份日期(str_卡号);
            CommonX.Write_显示信息(txt_日志_云备份, "");
            string strBackupFileName = global_Set.DB_备份目录 + @"Cloud.bak";//备份文件名
            string strBackupFileCompresssed = global_Set.DB_备份目录 + @"Cloud.rar";//备份文件名
            if (File.Exists(strBackupFileName))
            { File.Delete(strBackupFileName); }
            if (File.Exists(strBackupFileCompresssed))
            { File.Delete(strBackupFileCompresssed); }
        }
        #endregion

        /// <summary>
        /// 按那个日期过滤高表数据
        /// </summary>
        private DataTable return_过滤云文件列表(DataTable dt)
        {
            if (dt == null)
            { return null; }
            DataView dv = new DataView(dt);
            // MinValue stays for 全部 and for any text that matches none of the options.
            DateTime temp开始时间 = DateTime.MinValue;
            if (cb_日期条件.Text == enum_日期条件.最近7天.ToString())
            {
                temp开始时间 = DateTime.Now.AddDays(-7);
            }
            if (cb_日期条件.Text == enum_日期条件.最近15天.ToString())
            {
                temp开始时间 = DateTime.Now.AddDays(-15);
            }
            if (cb_日期条件.Text == enum_日期条件.最近30天.ToString())
            {
                temp开始时间 = DateTime.Now.AddDays(-30);
            }
            if (cb_日期条件.Text != enum_日期条件.全部.ToString())
            {
                // Both bounds are cut to whole days: for 最近15天 the window starts at the date
                // fifteen days back and ends at tomorrow's date, so all of today is included.
                string str_过滤条件 = "" + "备份日期 >='" + temp开始时间.ToString("yyyy-MM-dd") + "'";
                str_过滤条件 += " and 备份日期<='" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "'";

                dv.RowFilter = str_过滤条件;
            }
            // Newest first. An empty result returns null, so the grid shows nothing.
            dv.Sort = "备份日期 desc";
            if (dv.Count < 1)
            { return null; }
            return dv.ToTable();
        }


    }
}
