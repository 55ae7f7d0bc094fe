/*
 * Answers a user-information request with a JSON object whose user field is the print account
 * name, read through RegistryManager at call time.
 */
using System.Security.Permissions;

using HttpServer;
using HttpServer.HttpModules;
using HttpServer.Messages;

using Microsoft.Win32;
using Jaf.Logging;

using SmaPriLib.Properties;
using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Util;

namespace SmaPri.Server.WebApi
{
    /// <summary>
    /// ユーザー情報
    /// </summary>
    class UserInfo
    {
        /// <summary>
        /// 応答内容を取得
        /// </summary>
        /// <returns>応答内容</returns>
        public string GetResponseMessage()
        {
            UserInfoStore userInfo = new UserInfoStore();
            // レスポンスを作成し返却
            userInfo.User = RegistryManager.PrintAccountName;

            // A new JsonHelper is made on each call; the class holds no state between requests.
            JsonHelper json = new JsonHelper();
            return json.ObjectToJson<UserInfoStore>(userInfo);

        }
    }
}
