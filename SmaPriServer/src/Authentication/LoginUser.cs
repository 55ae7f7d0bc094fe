/*
 * Plain holder for a user name, domain and password; the two-argument constructor sets the domain
 * to an empty string rather than null, and the three-argument one stores the given domain.
 */
using System;
using SmaPri;

namespace SmaPri.Server.Authentication
{
    /// <summary>
    /// 認証情報
    /// </summary>
    internal class LoginUser
    {
        /// <summary>
        /// ユーザ名
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// ドメイン名
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password { get; set; }

        public LoginUser(string user, string password)
        {
            User = user;
            Domain = String.Empty;
            Password = password;
        }

        public LoginUser(string user, string domain, string password)
        {
            User = user;
            Domain = domain;
            Password = password;
        }
    }

}
