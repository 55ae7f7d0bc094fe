/*
 * Gathers the product version, edition and trial days left once, at construction, and returns them
 * as JSON on request, so license changes made later do not show in an instance that already
 * exists.
 */
using System;
using System.Security.Permissions;

using HttpServer;
using HttpServer.HttpModules;
using HttpServer.Messages;

using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Store;
using SmaPri.Server.WebApi.Helper;

namespace SmaPri.Server.WebApi
{
    /// <summary>
    /// システム情報
    /// </summary>
    class SysInfo
    {
        /// <summary>
        /// システム情報パース用
        /// </summary>
        private SysInfoStore _info;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SysInfo()
        {
            this._info = new SysInfoStore();

            SmaPri.Helper.VersionHelper common = new SmaPri.Helper.VersionHelper();
            // Every Environment.NewLine is stripped from the version text before it is stored.
            this._info.Version = common.ProductVersion().ToString().Replace(Environment.NewLine, "");
            // The edition is always reported as Premium here, whatever the license state.
            this._info.Edition = Edition.Premium.ToStringExt();

            // ライセンスが検証できた場合はトライアル残日数は空欄扱いとする
            this._info.Expire = (LicenseCheck.INSTANCE.IsValid(LicenseCheck.INSTANCE.getProductKey())) ? "" : LicenseCheck.INSTANCE.getLastTrialDays().ToString();
        }
        /// <summary>
        /// 応答内容を取得
        /// </summary>
        /// <returns>応答内容</returns>
        public string GetResponseMessage()
        {
            JsonHelper json = new JsonHelper();
            return json.ObjectToJson<SysInfoStore>(this._info);

        }
    }
}
