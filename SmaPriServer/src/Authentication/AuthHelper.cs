/*
 * Checks HTTP Basic credentials on a request against a Windows account and, on success, keeps the
 * account name, domain and password for later reads through Id, Domain and Pass. A caller first
 * uses IsAuthHeadersNull to see whether an Authorization header exists and sends a 401 challenge
 * with SendRequestAuth if it does not. Otherwise it calls IsLocalIdLogin, which parses the header
 * and passes the result to one of the two Login overloads. The account name checked always comes
 * from RegistryManager.PrintAccountName; only the password is taken from the header.
 */
using SmaPri.Server.Helper;
using System;
using System.Text;
using HttpServer;
using SmaPriLib.Properties;

namespace SmaPri.Server.Authentication
{
    public class AuthHelper
    {
        #region 公開メンバ

        /// <summary>
        /// These three fields are set only by a successful Login and stay null until one succeeds.
        /// </summary>
        private string _id;
        /// <summary>
        /// ユーザーID
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        private string _domain;
        /// <summary>
        /// ドメイン名
        /// </summary>
        public string Domain
        {
            get { return _domain; }
        }

        private string _pass;
        /// <summary>
        /// パスワード
        /// </summary>
        public string Pass
        {
            get { return _pass; }
        }


        /// <summary>
        /// The request supplies the Authorization header, and the response is where the 401
        /// challenge is written; both are kept for the object's lifetime.
        /// </summary>
        public AuthHelper(IHttpRequest request, IHttpResponse response)
        {
            _request = request;
            _response = response;
        }
        #endregion        

        /// <summary>
        /// 認証ヘッダー存在チェック
        /// </summary>
        /// <returns>存在の有無</returns>
        public bool IsAuthHeadersNull()
        {
            // A missing header yields true, so true means credentials still have to be requested.
            if (_request.Headers["authorization"] != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 認証リクエスト送信
        /// </summary>
        public void SendRequestAuth()
        {
            // Sends a Basic challenge with an empty realm and status 401 (Unauthorized), then
            // sends the response.
            _response.AddHeader("WWW-Authenticate", "Basic realm=\"\"");
            _response.Reason = "Authentication required.";
            _response.Status = System.Net.HttpStatusCode.Unauthorized;
            _response.Send();
        }

        /// <summary>
        /// ローカルログイン
        /// </summary>
        /// <returns></returns>
        public bool IsLocalIdLogin()
        {
            //認証ヘッダー確認
            string base64cred = _request.Headers["authorization"];
            // A missing or empty header throws instead of returning false, so callers should check
            // IsAuthHeadersNull before calling this.
            if (string.IsNullOrEmpty(base64cred))
                throw new ArgumentNullException(SmaPriResources.ErrorRequestAuthenticationHeader);

            //Basic の部分は無視する
            if (!base64cred.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            // Removes the six characters of "Basic ", so "Basic dXNlcjpwYXNz" leaves
            // "dXNlcjpwYXNz"; text that is not valid base64 makes Convert.FromBase64String throw
            // FormatException.
            base64cred = base64cred.Remove(0, 6);

            //base64から認証情報を取得
            string authinfo
                = Encoding.UTF8.GetString(Convert.FromBase64String(base64cred));

            //「:」のインデックスを取得
            int index = authinfo.IndexOf(':');
            // Decoded text without a colon is not a name:password pair and is rejected.
            if (index == -1)
                return false;

            //受け取ったアカウント名の確認
            var registoryAccout = RegistryManager.PrintAccountName;
            // The name before the colon in the header is not used; the account checked is the one
            // read from the registry.
            var accountName = registoryAccout;
            string domain = null;
            if (registoryAccout.Contains(@"\"))
            {
                string[] paths = registoryAccout.Split(new char[] { '\\' });
                accountName = paths[1];
                domain = paths[0];
            }
            else if (registoryAccout.Contains(@"@"))
            {
                // "user@domain" splits the other way round, with the account first and the domain
                // second.
                string[] paths = registoryAccout.Split(new char[] { '@' });
                accountName = paths[0];
                domain = paths[1];
            }

            //IDとパスワードを取得　→　認証
            string pass = authinfo.Substring(index + 1, authinfo.Length - index - 1);
            // Everything after the first colon is the password, so "x:a:b" gives "a:b"; with no
            // domain, the local-machine overload is used.
            if (!string.IsNullOrEmpty(domain))
                return Login(accountName, domain, pass);
            else
                return Login(accountName, pass);

        }

        /// <summary>
        /// Checks the local machine's accounts; on success it records "." as the domain, which is
        /// the Windows notation for the local account database.
        /// </summary>
        private bool Login(string id, string pass)
        {
            AuthManager authone = new AuthManager();
            bool ret;

            if (authone.IsLogon(id, pass))
            {
                _id = id;
                _domain = ".";
                _pass = pass;
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Works like the two-argument overload but passes and records the given domain; on failure
        /// the stored fields keep any earlier values.
        /// </summary>
        private bool Login(string id, string domain, string pass)
        {
            AuthManager authone = new AuthManager();
            bool ret;

            if (authone.IsLogon(id, domain, pass))
            {
                _id = id;
                _domain = domain;
                _pass = pass;
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        private IHttpRequest _request;
        private IHttpResponse _response;
    }
}
