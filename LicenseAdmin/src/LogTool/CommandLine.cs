/*
 * Runs a system tool with no window and collects its standard output and standard error as lines
 * in one buffer, read back through Output. Start resolves the command under the system directory,
 * reads both streams asynchronously through DataReceived, waits a bounded time and kills the
 * process on timeout. The first exception from a read handler or from the timeout is stored and
 * rethrown when Start returns. The buffer and the stored exception are never cleared, so several
 * Start calls on one instance add to the same Output.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace LicenseAdmin.LogTool
{
    /// <summary>
    /// コマンドラインを編集するクラスです。
    /// </summary>
    class CommandLine
    {
        #region プライベート変数

        /// <summary>
        /// プロセスから出力された文字列
        /// </summary>
        StringBuilder output = new StringBuilder();

        /// <summary>
        /// First failure wins: the setter ignores a value once one is stored, and the lock is
        /// needed because the read handlers run on other threads while Start waits.
        /// </summary>
        private Exception _exception;
        private Exception Exception
        {
            get
            {
                lock (this)
                {
                    return _exception;
                }
            }
            set
            {
                lock (this)
                {
                    if (_exception == null)
                    {
                        _exception = value;
                    }
                }
            }
        }

        #endregion

        #region プロパティ宣言

        /// <summary>
        /// プロセスの出力ストリーム
        /// </summary>
        public string Output
        {
            get { return output.ToString(); }
        }

        #endregion


        #region プライベートメソッド

        /// <summary>
        /// 標準出力または標準エラーのデータ受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Once any failure is stored, further lines are dropped rather than appended.
            if (this.Exception == null)
            {
                try
                {
                    // Both streams write into this one builder, so stdout and stderr lines can be
                    // interleaved; their threads take turns on it. A null e.Data, which marks the
                    // end of a stream, adds an empty line.
                    lock (output)
                    {
                        output.AppendLine(e.Data);
                    }
                }
                catch (Exception ex)
                {
                    this.Exception = ex;
                };
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// プロセスの開始
        /// </summary>
        /// <param name="cmd">コマンド</param>
        /// <param name="arg">第1引数</param>
        /// <param name="waitMsec">待機時間</param>
        public void Start(string cmd, string arg, int waitMsec)
        {
            // 指定されていない場合はSystemを指す
            if (!cmd.StartsWith(Environment.SystemDirectory))
            {
                // For example "sc.exe" becomes the sc.exe file in Environment.SystemDirectory; a
                // command that already starts with that directory is used as given.
                cmd = Path.Combine(Environment.SystemDirectory, cmd);
            }

            var psi = new ProcessStartInfo();
            psi.CreateNoWindow = true;
            // Shell execution must be off for the output and error streams to be redirected.
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.FileName = cmd;
            psi.Arguments = arg;
            using (var proc = new Process())
            {
                proc.StartInfo = psi;
                proc.OutputDataReceived += this.DataReceived;
                proc.ErrorDataReceived += this.DataReceived;
                proc.Start();
                // The asynchronous reads can only begin after Start, and both begin before
                // waiting, so the tool is not left blocked writing to a full pipe.
                proc.BeginErrorReadLine();
                proc.BeginOutputReadLine();
                // waitMsec is in milliseconds. On timeout the TimeoutException is stored (unless a
                // read error came first) and the process is killed; a failed Kill, such as one
                // after the process has just exited, is ignored.
                if (!proc.WaitForExit(waitMsec))
                {
                    Exception = new TimeoutException("timeout.");
                    try { proc.Kill(); }
                    catch { }
                    try { proc.WaitForExit(); }
                    catch { }
                }
                else
                {
                    // After a timed wait succeeds, this untimed wait lets the asynchronous readers
                    // deliver their last lines before Output is read.
                    proc.WaitForExit();
                }
            }

            if (this.Exception != null)
            {
                // Thrown after the using block has disposed the process, so a timeout still
                // reaches the caller as an exception.
                throw this.Exception;
            }
        }

        #endregion
    }
}
