/*
 * Keeps a process-wide run mode in a static field that UpdateMode recomputes from the license
 * check and that Expire checks before allowing work. Until UpdateMode first runs, the mode is
 * Invalid and Expire throws, so UpdateMode has to run before GetMode or Expire give a meaningful
 * answer.
 */
using Jaf.Logging;

using SmaPri.Server.WebApi.Exception;

namespace SmaPri.Server.WebApi.Util
{
    /// <summary>
    /// 有効期限切れ実施判定
    /// </summary>
    public class Operation
    {
        /// <summary>
        /// ロガーインスタンス
        /// </summary>
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Operation));

        /// <summary>
        /// 実行モード
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// 無効状態
            /// </summary>
            Invalid = 0,
            /// <summary>
            /// トライアル状態
            /// </summary>
            Trial = 1,
            /// <summary>
            /// 製品状態
            /// </summary>
            Premium = 2,
        };

        /// <summary>
        /// Held as int rather than Mode; compare it with ToCode() or a cast.
        /// </summary>
        private static int _mode = (int)Mode.Invalid;

        /// <summary>
        /// 実行モード取得
        /// </summary>
        /// <returns>実行モード</returns>
        public static int GetMode()
        {
            return _mode;
        }

        /// <summary>
        /// モード更新
        /// </summary>
        public static void UpdateMode()
        {
            // A valid product key gives Premium, or Trial when the TrialMode setting is on;
            // without a valid key, the remaining trial days decide between Trial and Invalid.
            if (SmaPri.Server.Helper.LicenseCheck.INSTANCE.IsValid(SmaPri.Server.Helper.LicenseCheck.INSTANCE.getProductKey())) {
                //  設定ファイルにてトライアルモード状態ならトライアル
                if (SmaPri.Server.Helper.RegistryManager.TrialMode) {
                    logger.Debug(SmaPriLib.Properties.SmaPriResources.DebugTrialModeEnable);
                    _mode = (int)Mode.Trial;
                } else {
                    _mode = (int)Mode.Premium;
                }
            } else {
                //  残期間が期限切れ(-1)でなければトライアル
                if (SmaPri.Server.Helper.LicenseCheck.INSTANCE.getLastTrialDays() != -1) {
                    // Any value other than -1, including 0, keeps trial mode; only -1 means
                    // expired.
                    _mode = (int)Mode.Trial;
                } else {
                    _mode = (int)Mode.Invalid;
                }
            }
        }

        /// <summary>
        /// 有効期限状態の場合は実施させない
        /// </summary>
        public static void Expire()
        {
            if (_mode == (int)Mode.Invalid)
            {
               // Thrown only in Invalid mode; Trial and Premium both pass.
               throw new InternalServerException(Error.TrialPeriodEnd);
            }
        }
    }

    /// <summary>
    /// Operation のextension
    /// </summary>
    public static class ModeExtension
    {
        /// <summary>
        /// モードコードを取得
        /// </summary>
        /// <param name="e">モード</param>
        /// <returns>モードコード</returns>
        public static int ToCode(this SmaPri.Server.WebApi.Util.Operation.Mode e)
        {
            // Returns the enum's underlying value; for example, Mode.Premium gives 2, matching
            // what GetMode returns in that mode.
            return (int)e;
        }
    }
}
