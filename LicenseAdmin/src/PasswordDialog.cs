/*
 * Creates a local Windows user through NetUserAdd from an account name and a password typed twice.
 * The checks run in order: name and password both filled, password equal to the confirmation, then
 * the account call. Any failure shows a message and returns, leaving the dialog open for another
 * try. Only on success is AccountName set and the dialog closed. A cancel leaves AccountName null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Win32;

namespace LicenseAdmin
{
    /// <summary>
    /// 印刷アカウントの作成: a new local account with the given name and a password entered twice.
    /// </summary>
    public class PasswordDialog : Form
    {
        public PasswordDialog(string accountName)
        {
            this.InitializeComponent();
            this.Text = Properties.Resources.APP_NAME;
            this.txtName.Text = accountName;
        }

        /// <summary>
        /// The name of the account made; null when cancelled.
        /// </summary>
        public string AccountName { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The confirmation box is not checked for emptiness here; the equality test that
            // follows catches an empty confirmation.
            if (this.txtName.Text.Length == 0 || this.txtPassword.Text.Length == 0)
            {
                MessageBox.Show("アカウント名とパスワードを入力して下さい。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!this.txtPassword.Text.Equals(this.txtConfirm.Text))
            {
                MessageBox.Show("パスワードが一致しません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Netapi32.USER_INFO_1 userInfo = new Netapi32.USER_INFO_1();
            userInfo.name = this.txtName.Text;
            userInfo.password = this.txtPassword.Text;
            userInfo.priv = Netapi32.USER_PRIV_USER;
            // Combines two flag bits with OR: UF_SCRIPT and a password that never expires.
            // USER_PRIV_USER makes the account an ordinary user.
            userInfo.flags = Netapi32.UF_SCRIPT | Netapi32.UF_DONT_EXPIRE_PASSWD;
            int parmErr;
            // A null server name means the local computer. Level 1 tells the API that userInfo is
            // a USER_INFO_1. parmErr is not read afterwards.
            int status = Netapi32.NetUserAdd(null, 1, ref userInfo, out parmErr);
            if (status != 0)
            {
                // Any nonzero status is shown as its raw number, so the user sees the system's
                // error code.
                MessageBox.Show("アカウントを作成できませんでした。(エラー " + status + ")", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.AccountName = userInfo.name;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtName = new TextBox();
            this.txtPassword = new TextBox();
            this.txtConfirm = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 23);
            this.label1.Text = "アカウント名";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 53);
            this.label2.Text = "パスワード";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(20, 83);
            this.label3.Text = "パスワード（確認）";
            this.txtName.Location = new Point(130, 20);
            this.txtName.Size = new Size(180, 19);
            this.txtPassword.Location = new Point(130, 50);
            this.txtPassword.Size = new Size(180, 19);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtConfirm.Location = new Point(130, 80);
            this.txtConfirm.Size = new Size(180, 19);
            this.txtConfirm.UseSystemPasswordChar = true;
            this.btnOk.Location = new Point(130, 115);
            this.btnOk.Size = new Size(85, 25);
            this.btnOk.Text = "作成";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 115);
            this.btnCancel.Size = new Size(85, 25);
            this.btnCancel.Text = "キャンセル";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(335, 155);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.label3, this.txtName, this.txtPassword, this.txtConfirm, this.btnOk, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;

        private Label label2;

        private Label label3;

        private TextBox txtName;

        private TextBox txtPassword;

        private TextBox txtConfirm;

        private Button btnOk;

        private Button btnCancel;
    }
}
