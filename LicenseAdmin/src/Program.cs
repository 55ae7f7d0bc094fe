/*
 * Starts the license admin window. It sets up event-log logging and exits unless the user is in
 * the Administrators group. It then prepares printer devices, passes the first command-line
 * argument to Form2 as its mode, and allows only one running copy before running Form2. Startup
 * errors and unhandled UI-thread exceptions are both logged and shown in a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Jaf.Logging;
using System.Threading;
using LicenseAdmin.Properties;
using System.Security.Principal;

namespace LicenseAdmin
{
    static class Program
    {
        private static Logger logger = LoggerFactory.getLogger(typeof(Program));
        [STAThread]
        static void Main()
        {
            // Set before anything logs, so entries carry this source and the executable's file
            // name.
            EventLogLogger.Source = "Melnetra Print Service";
            EventLogLogger.Application = System.IO.Path.GetFileName(
                System.Reflection.Assembly.GetEntryAssembly().Location);

            try
            {

                // Checked before the mutex, so a non-admin start exits without claiming the
                // single-instance lock.
                if (!IsAdministrator())
                {
                    MessageBox.Show("管理者権限で起動して下さい", Resources.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Form2.initPrinterDevice();
                string[] args = Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the program path at index 0, so args[1] is the first
                // user argument: "LicenseAdmin.exe X" sets mode to "X", and further arguments are
                // ignored.
                if (args != null && args.Length >= 2)
                {
                    Form2.mode = args[1];       // しょぼい引数チェックだわ
                }

 
                bool isNew;
                // The mutex stays held through Application.Run, since the using block disposes it
                // only after the form closes. isNew is false when another process already created
                // it.
                using (new Mutex(true, "IxlaLor", out isNew))
                {
                    // The && skips the file lock when the mutex already shows a running copy.
                    isNew = isNew && LockInstance("IxlaLor");
                    if (!isNew)
                    {
                        MessageBox.Show("既に起動されています");
                        return;
                    }
                    // Attached before Application.Run so exceptions on the UI thread reach this
                    // handler.
                    Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form2());
                }

             
            }
            catch (Exception e)
            {
                logger.Error(e);
                MessageBox.Show("予期しないエラーが発生しました:" + Environment.NewLine + e.Message.ToString(), Resources.APP_NAME, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            logger.Error(e.Exception);
            MessageBox.Show("予期しないエラーが発生しました:" + Environment.NewLine + e.Exception.Message.ToString(), Resources.APP_NAME, MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }


        /// <summary>
        /// Held in a static field so the stream, and with it the lock, stays open for the life of
        /// the process.
        /// </summary>
        private static FileStream instanceLock;

        /// <summary>
        /// Mono keeps a named mutex inside its own process, so there a copy running in another
        /// process is found by the lock it holds on a file named after the mutex. On Windows the
        /// mutex alone decides.
        /// </summary>
        private static bool LockInstance(string name)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return true;
            }
            try
            {
                instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                // Throws IOException while another process holds byte 0, which is read as another
                // copy running.
                instanceLock.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static bool IsAdministrator()
        {
            // 権限を取得
            WindowsIdentity Identity = WindowsIdentity.GetCurrent();

            // プリンシバルに変換
            WindowsPrincipal Principal = new WindowsPrincipal(Identity);

            // Administratorsグループかを確認
            return Principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
