/*
 * Builds a plain-text support report from the LogTool collectors and shows it in a read-only,
 * monospaced, scrollable text box. Report runs each section through Append in a fixed order. Each
 * section is a bracketed title line followed by that collector's text. A collector that throws
 * leaves its exception message in its place, and the later sections still follow. The constructor
 * builds the report once, so it shows the machine as it was when the form was created.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LicenseAdmin.LogTool;

namespace LogTool
{
    /// <summary>
    /// ログ出力: the report the LogTool collectors make, shown to be copied for support.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            this.InitializeComponent();
            this.Text = LicenseAdmin.Properties.Resources.APP_NAME;
            this.textBox1.Text = Form1.Report();
            // Moves the caret to the start with nothing selected, so the report opens at its top
            // and is not shown highlighted.
            this.textBox1.Select(0, 0);
        }

        internal static string Report()
        {
            // One SystemInfo serves the host, IP, service and firewall sections. Each AppInfo
            // section creates its own instance.
            SystemInfo systemInfo = new SystemInfo();
            StringBuilder report = new StringBuilder();
            Form1.Append(report, "Host name", () => systemInfo.Hostname());
            Form1.Append(report, "IP address", () => systemInfo.IPAddress());
            Form1.Append(report, "Registry", () => new RegSettings().GetValues());
            Form1.Append(report, "Microsoft Office", () => new AppInfo().GetInstallOfficeList());
            Form1.Append(report, "Applications", delegate
            {
                AppInfo appInfo = new AppInfo();
                // The four results are joined with no separator. Any line breaks between them come
                // from the collectors' own text.
                return appInfo.GetOfficeVersion() + appInfo.GetSkyPdfVersion() + appInfo.GetNotepad() + appInfo.GetPhotoViewer();
            });
            Form1.Append(report, "Service", () => systemInfo.ServiceQueryEx(LicenseAdmin.Form2.SERVICE_NAME));
            Form1.Append(report, "Firewall", () => systemInfo.NetshFirewall());
            return report.ToString();
        }

        /// <summary>
        /// A part that fails shows its error in its place, as the collectors do, and the rest of
        /// the report still follows.
        /// </summary>
        private static void Append(StringBuilder report, string title, Func<string> part)
        {
            report.AppendLine("[" + title + "]");
            try
            {
                report.AppendLine(part());
            }
            catch (Exception ex)
            {
                // Writes a blank line, then "(EXCEPTION)" directly followed by the message. For
                // example, "access denied" becomes "(EXCEPTION)access denied".
                report.AppendLine(Environment.NewLine + "(EXCEPTION)" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Font = new Font(FontFamily.GenericMonospace, 9f);
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Both;
            this.textBox1.WordWrap = false;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.textBox1);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextBox textBox1;
    }
}
