/*
 * Lets the user replace the security password held in global_Set.Cloud_用户安全密码. Load shows the
 * current value read-only. OK validates the two new entries, writes the global and persists it,
 * and restores the old value if saving fails.
 */
using System;
using System.Windows.Forms;

namespace service_Manage
{
    public partial class FrmD_修改安全认证密码 : Form
    {
        public FrmD_修改安全认证密码()
        {
            InitializeComponent();
        }

        private void FrmD_修改密码_Load(object sender, EventArgs e)
        {
            txt_原密码.Text = global_Set.Cloud_用户安全密码;
        }

        private void btn_确定_Click(object sender, EventArgs e)
        {
            // Only the emptiness check trims, so a password with surrounding spaces passes and is
            // stored untrimmed.
            if (txt_新密码.Text.Trim() == "")
            {
                MessageBox.Show("密码不允许为空");
                txt_新密码.Focus();
                return;
            }
            if (txt_新密码.Text != txt_再次新密码.Text)
            {
                MessageBox.Show("两次新密码不相同");
                txt_新密码.Focus();
                return;
            }

            global_Set.Cloud_用户安全密码 = txt_新密码.Text;
            //保存到文件。
            if (!global_Set.SaveAll_LocalSetting())
            {
                // The read-only box still holds the value shown at Load, so it serves as the
                // rollback copy.
                global_Set.Cloud_用户安全密码 = txt_原密码.Text;   //没有保存，仍用原密码
                MessageBox.Show("保存密码失败。");
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_取消_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void txt_再次新密码_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btn_确定.PerformClick();
            }
        }
    }
}
