using System.Diagnostics;
using System.IO;
using System.Security;

namespace SmaPri.Server.PeltazoUtil
{
    /// <summary>
    /// プログラム実行: runs a program as the given account and waits for it.
    /// </summary>
    public class Executor
    {
        /// <param name="inDesktop">show the program's window on the desktop</param>
        /// <param name="loadUserProfile">load the account's profile first</param>
        /// <returns>the program's exit code</returns>
        public int Run(string id, string pass, string domain, string command, string args, bool inDesktop, bool loadUserProfile)
        {
            var password = new SecureString();
            foreach (char c in pass)
            {
                password.AppendChar(c);
            }
            var info = new ProcessStartInfo(command, args)
            {
                UseShellExecute = false,
                UserName = id,
                Password = password,
                Domain = domain,
                LoadUserProfile = loadUserProfile,
                CreateNoWindow = !inDesktop,
                WorkingDirectory = Path.GetDirectoryName(command),
            };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
