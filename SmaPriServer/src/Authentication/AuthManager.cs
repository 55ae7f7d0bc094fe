/*
 * Validates a Windows user name and password by asking advapi32 LogonUser for an interactive logon
 * token and closing that token at once, so the result is only whether the logon succeeded. Both
 * IsLogon overloads receive the handle through the shared hToken field.
 */
using System;
using System.Runtime.InteropServices;

namespace SmaPri.Server.Authentication
{
    public class AuthManager
    {
        /// <summary>
        /// Logon type and provider values of the Win32 LogonUser API; only
        /// LOGON32_LOGON_INTERACTIVE and LOGON32_PROVIDER_DEFAULT are passed here.
        /// </summary>
        protected const uint LOGON32_LOGON_INTERACTIVE = 2;
        protected const uint LOGON32_LOGON_NETWORK = 3;
        protected const uint LOGON32_LOGON_BATCH = 4;
        protected const uint LOGON32_LOGON_SERVICE = 5;
        protected const uint LOGON32_PROVIDER_DEFAULT = 0;
        protected const uint LOGON32_PROVIDER_WINNT35 = 1;
        protected const uint LOGON32_PROVIDER_WINNT40 = 2;
        protected const uint LOGON32_PROVIDER_WINNT50 = 3;

        //上記のAPIを利用したメソッド
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern bool LogonUser(String lpszUsername,
                                               String lpszDomain,
                                               String lpszPassword,
                                               uint dwLogonType,
                                               uint dwLogonProvider,
                                               out IntPtr phToken);

        /// <summary>
        /// Releases the token handle that LogonUser returns when it succeeds.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        protected static extern bool CloseHandle(IntPtr handle);

        //アカウントの認証を行います。
        public bool IsLogon(string id, string pass)
        {
            // Passing "." as the domain makes LogonUser look only in the local account database.
            if (LogonUser(id,
                          ".",
                          pass,
                          LOGON32_LOGON_INTERACTIVE,
                          LOGON32_PROVIDER_DEFAULT,
                          out hToken) == false)
            {
                //マネージド コードを呼び出して Windows ログオン ユーザのアクセストークンを
                //作成するアプリケーションは、CloseHandle メソッドを呼び出してトークンへの
                //ハンドルを解放する必要があります。
                hToken = IntPtr.Zero;

                return false;
            }
            // Only the success of the call matters, not the token, so the handle is closed
            // immediately.
            CloseHandle(hToken);
            return true;
        }


        /// <summary>
        /// The domain here is the part split out of the registry account name by AuthHelper.
        /// </summary>
        public bool IsLogon(string id, string domain, string pass)
        {
            if (LogonUser(id,
                          domain,
                          pass,
                          LOGON32_LOGON_INTERACTIVE,
                          LOGON32_PROVIDER_DEFAULT,
                          out hToken) == false)
            {
                //マネージド コードを呼び出して Windows ログオン ユーザのアクセストークンを
                //作成するアプリケーションは、CloseHandle メソッドを呼び出してトークンへの
                //ハンドルを解放する必要があります。
                hToken = IntPtr.Zero;

                return false;
            }

            CloseHandle(hToken);
            hToken = IntPtr.Zero;

            return true;
        }

        /// <summary>
        /// Receives the token handle from LogonUser.
        /// </summary>
        private IntPtr hToken = new IntPtr(0);
    }
}
