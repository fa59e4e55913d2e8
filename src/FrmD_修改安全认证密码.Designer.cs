namespace service_Manage
{
    partial class FrmD_修改安全认证密码
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_提示信息 = new System.Windows.Forms.Label();
            this.lb_再次新密码 = new System.Windows.Forms.Label();
            this.lb_新密码 = new System.Windows.Forms.Label();
            this.txt_新密码 = new System.Windows.Forms.TextBox();
            this.txt_再次新密码 = new System.Windows.Forms.TextBox();
            this.btn_取消 = new System.Windows.Forms.Button();
            this.btn_确定 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_原密码 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_提示信息
            // 
            this.lb_提示信息.AutoSize = true;
            this.lb_提示信息.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_提示信息.Location = new System.Drawing.Point(257, 71);
            this.lb_提示信息.Name = "lb_提示信息";
            this.lb_提示信息.Size = new System.Drawing.Size(89, 12);
            this.lb_提示信息.TabIndex = 10;
            this.lb_提示信息.Text = "(默认密码:000)";
            this.lb_提示信息.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lb_再次新密码
            // 
            this.lb_再次新密码.Location = new System.Drawing.Point(11, 125);
            this.lb_再次新密码.Name = "lb_再次新密码";
            this.lb_再次新密码.Size = new System.Drawing.Size(77, 19);
            this.lb_再次新密码.TabIndex = 9;
            this.lb_再次新密码.Text = "再次新密码";
            this.lb_再次新密码.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lb_新密码
            // 
            this.lb_新密码.Location = new System.Drawing.Point(11, 96);
            this.lb_新密码.Name = "lb_新密码";
            this.lb_新密码.Size = new System.Drawing.Size(77, 19);
            this.lb_新密码.TabIndex = 8;
            this.lb_新密码.Text = "输入新密码";
            this.lb_新密码.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_新密码
            // 
            this.txt_新密码.Location = new System.Drawing.Point(94, 94);
            this.txt_新密码.Name = "txt_新密码";
            this.txt_新密码.PasswordChar = '*';
            this.txt_新密码.Size = new System.Drawing.Size(161, 21);
            this.txt_新密码.TabIndex = 0;
            // 
            // txt_再次新密码
            // 
            this.txt_再次新密码.Location = new System.Drawing.Point(94, 121);
            this.txt_再次新密码.Name = "txt_再次新密码";
            this.txt_再次新密码.PasswordChar = '*';
            this.txt_再次新密码.Size = new System.Drawing.Size(161, 21);
            this.txt_再次新密码.TabIndex = 1;
            this.txt_再次新密码.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_再次新密码_KeyDown);
            // 
            // btn_取消
            // 
            this.btn_取消.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_取消.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_取消.Location = new System.Drawing.Point(252, 168);
            this.btn_取消.Name = "btn_取消";
            this.btn_取消.Size = new System.Drawing.Size(75, 23);
            this.btn_取消.TabIndex = 3;
            this.btn_取消.Text = "取消";
            this.btn_取消.UseVisualStyleBackColor = true;
            this.btn_取消.Click += new System.EventHandler(this.btn_取消_Click);
            // 
            // btn_确定
            // 
            this.btn_确定.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_确定.Location = new System.Drawing.Point(171, 168);
            this.btn_确定.Name = "btn_确定";
            this.btn_确定.Size = new System.Drawing.Size(75, 23);
            this.btn_确定.TabIndex = 2;
            this.btn_确定.Text = "确定";
            this.btn_确定.UseVisualStyleBackColor = true;
            this.btn_确定.Click += new System.EventHandler(this.btn_确定_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(83, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "请输入备份文件压缩、解压缩密码";
            // 
            // txt_原密码
            // 
            this.txt_原密码.Location = new System.Drawing.Point(94, 67);
            this.txt_原密码.Name = "txt_原密码";
            this.txt_原密码.PasswordChar = '*';
            this.txt_原密码.ReadOnly = true;
            this.txt_原密码.Size = new System.Drawing.Size(161, 21);
            this.txt_原密码.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(11, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 19);
            this.label2.TabIndex = 8;
            this.label2.Text = "原密码";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrmD_修改安全认证密码
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_取消;
            this.ClientSize = new System.Drawing.Size(348, 203);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_取消);
            this.Controls.Add(this.btn_确定);
            this.Controls.Add(this.txt_再次新密码);
            this.Controls.Add(this.txt_原密码);
            this.Controls.Add(this.txt_新密码);
            this.Controls.Add(this.lb_提示信息);
            this.Controls.Add(this.lb_再次新密码);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lb_新密码);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmD_修改安全认证密码";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户安全密码";
            this.Load += new System.EventHandler(this.FrmD_修改密码_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Label lb_提示信息;
        private System.Windows.Forms.Label lb_再次新密码;
        private System.Windows.Forms.Label lb_新密码;
        private System.Windows.Forms.TextBox txt_新密码;
        private System.Windows.Forms.TextBox txt_再次新密码;
        private System.Windows.Forms.Button btn_取消;
        private System.Windows.Forms.Button btn_确定;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_原密码;
        private System.Windows.Forms.Label label2;

    }
}
