/*
 * Gathers network and service details as text for a log: the host name and addresses from DNS, and
 * the output of sc.exe and netsh.exe run through CommandLine. Each method catches its own
 * exceptions and returns "(EXCEPTION)" and the message on a new line, so a caller gets text back
 * from every probe.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.Win32;
using System.ServiceProcess;
using LicenseAdmin;
using SmaPri.Server.Helper;
using System.Management;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace LicenseAdmin.LogTool
{
    /// <summary>
    /// システム情報を取得するクラスです。
    /// </summary>
    class SystemInfo
    {
        /// <summary>
        /// ホスト名を取得します。
        /// </summary>
        /// <returns></returns>
        public string Hostname()
        {
            IPHostEntry host = null;
            string hostName = string.Empty;

            try
            {
                // The local name is resolved through DNS, so HostName can be a fully qualified
                // name rather than the bare machine name.
                host = Dns.GetHostEntry(Dns.GetHostName());
                hostName = host.HostName;
            }
            catch (Exception ex)
            {
                hostName = Environment.NewLine + "(EXCEPTION)" + ex.Message;
            }

            return hostName + Environment.NewLine;
        }

        /// <summary>
        /// IPアドレスを取得します。
        /// </summary>
        /// <returns></returns>
        public string IPAddress()
        {
            StringBuilder buf = new StringBuilder();

            try
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                // Every resolved address is listed, IPv4 and IPv6 alike, one per line; if this
                // fails partway, the lines already added stay in front of the exception text.
                for (int i = 0; i < host.AddressList.Length; i++)
                {
                    buf.AppendLine(host.AddressList[i].ToString());
                }
            }
            catch (Exception ex)
            {
                buf.Append(Environment.NewLine + "(EXCEPTION)" + ex.Message);
            }

            return buf.ToString() + Environment.NewLine;
        }

        /// <summary>
        /// 指定されたサービスをクエリ
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public string ServiceQueryEx(string serviceName)
        {
            string ret = string.Empty;

            try
            {
                CommandLine cmdLine = new CommandLine();

                int waitMsec = 5000;
                // Double quotes are removed so the name stays one quoted argument; null becomes
                // empty, giving queryex "".
                string safeName = (serviceName ?? string.Empty).Replace("\"", string.Empty);
                // On a timeout after 5 seconds Start throws, and the catch below replaces any
                // partial output with the exception text.
                cmdLine.Start("sc.exe", @"queryex """ + safeName + @"""", waitMsec);
                ret = cmdLine.Output;
            }
            catch (Exception ex)
            {
                ret = Environment.NewLine + "(EXCEPTION)" + ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// ファイアーフォールの設定
        /// </summary>
        public string NetshFirewall()
        {
            string ret = string.Empty;

            try
            {
                CommandLine cmdLine = new CommandLine();

                int waitMsec = 10000;
                // Major version 6 and later use the advfirewall context; earlier versions use the
                // firewall context.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    cmdLine.Start("netsh.exe", @"advfirewall show currentprofile", waitMsec);
                    // Both commands share one CommandLine, so their outputs are joined in order;
                    // if the first throws, the second is not run.
                    cmdLine.Start("netsh.exe", @"advfirewall firewall show rule name=カンタンモバイルプリント verbose", waitMsec);
                }
                else
                {
                    cmdLine.Start("netsh.exe", @"firewall show opmode", waitMsec);
                }
                ret = cmdLine.Output;
            }
            catch (Exception ex)
            {
                ret = Environment.NewLine + "(EXCEPTION)" + ex.Message;
            }

            return ret;
        }
    }
}
