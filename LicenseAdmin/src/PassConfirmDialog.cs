/*
 * Asks for the password of an existing account and keeps it only if AuthManager.IsLogon accepts
 * the id, domain and password. Either way the dialog closes after one attempt. Callers read
 * Password: an empty value means the dialog was cancelled or the password was rejected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmaPri.Server.Authentication;

namespace LicenseAdmin
{
    /// <summary>
    /// 印刷アカウントのパスワード確認: the password is taken only when it logs the account on.
    /// </summary>
    public class PassConfirmDialog : Form
    {
        private readonly string _id;

        private readonly string _domain;

        /// <param name="accountName">the name as stored, shown to the user</param>
        /// <param name="id">the account name without its domain</param>
        /// <param name="domain">the domain, or empty for a local account</param>
        public PassConfirmDialog(string accountName, string id, string domain)
        {
            this.InitializeComponent();
            this.Text = Properties.Resources.APP_NAME;
            this.label1.Text = accountName + " アカウントのパスワードを入力して下さい";
            this._id = id;
            // An empty or null domain is replaced by ".", so a local account is checked with "."
            // as its domain.
            this._domain = string.IsNullOrEmpty(domain) ? "." : domain;
            // Starts empty rather than null, so a cancelled or closed dialog still yields an empty
            // string.
            this.Password = "";
        }

        /// <summary>
        /// The confirmed password; empty when cancelled or wrong.
        /// </summary>
        public string Password { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (new AuthManager().IsLogon(this._id, this._domain, this.txtPassword.Text))
            {
                this.Password = this.txtPassword.Text;
            }
            else
            {
                MessageBox.Show("パスワードが正しくありません。", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Runs after both success and failure, so a wrong password ends the dialog after the
            // message and gives no retry.
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 20);
            this.txtPassword.Location = new Point(20, 45);
            this.txtPassword.Size = new Size(290, 19);
            this.txtPassword.UseSystemPasswordChar = true;
            this.btnOk.Location = new Point(130, 80);
            this.btnOk.Size = new Size(85, 25);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 80);
            this.btnCancel.Size = new Size(85, 25);
            this.btnCancel.Text = "キャンセル";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(335, 120);
            this.Controls.AddRange(new Control[] { this.label1, this.txtPassword, this.btnOk, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;

        private TextBox txtPassword;

        private Button btnOk;

        private Button btnCancel;
    }
}
