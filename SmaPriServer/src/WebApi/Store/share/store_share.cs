namespace SmaPri.Server.WebApi.Store.share
{
    using SmaPri.Server.WebApi.Store;
    using System.Collections.Generic;

    /// <summary>
    /// エントリ
    /// </summary>
    public static class IPCPort
    {
        /// <summary>
        /// デフォルトプリンタ取得（チャネル名）
        /// </summary>
        public static readonly string ChDefaultPrinter = "ChDefaultPrinter";

        /// <summary>
        /// デフォルトプリンタ取得（ポート名）
        /// </summary>
        public static readonly string PortDefaultPrinter = "MelnetraPrintService-DefaultPrinter";

        /// <summary>
        ///デフォルトプリンタ取得（共有クラス名）
        /// </summary>
        public static readonly string ShareDefaultPrinter = "ShareDefaultPrinter";

        /// <summary>
        /// プリンタ一覧（チャネル名）
        /// </summary>
        public static readonly string ChPrinters = "ChPrinters";

        /// <summary>
        /// プリンタ一覧（ポート名）
        /// </summary>
        public static readonly string PortPrinters = "MelnetraPrintService-Printers";

        /// <summary>
        /// プリンタ一覧（共有クラス名）
        /// </summary>
        public static readonly string SharePrinters = "SharePrinters";

        /// <summary>
        /// 印刷設定情報登録（チャネル名）
        /// </summary>
        public static readonly string ChPrintReserve = "ChPrintReserve";

        /// <summary>
        /// 印刷設定情報登録（ポート名）
        /// </summary>
        public static readonly string PortPrintReserve = "MelnetraPrintService-PrintReserve";

        /// <summary>
        /// 印刷設定情報（共有クラス名）
        /// </summary>
        public static readonly string SharePrintReserve = "SharePrintReserve";

        /// <summary>
        /// IPCチャネルのセキュリティ: on for Windows; Mono cannot secure an IPC channel and refuses
        /// to register one that asks for it.
        /// </summary>
        public static readonly bool EnsureSecurity = System.Type.GetType("Mono.Runtime") == null;
    }

    /// <summary>
    /// プリンタ情報
    /// </summary>
    public class SharePrinters : System.MarshalByRefObject
    {
        /// <summary>
        /// Stays false until SetError; once set, nothing here clears it.
        /// </summary>
        private bool _error;
        private string _errorCode;
        /// <summary>
        /// Null when the parameterless constructor is used, so PrinterDevice can return null.
        /// </summary>
        private string[][] _printerDevice;
        /// <summary>
        /// Exposed directly through the getter, so callers across the remoting boundary share this
        /// list instance.
        /// </summary>
        private List<PrinterStateStore> _printerStateStore = new List<PrinterStateStore>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SharePrinters()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="printerDevice">プリンタ情報</param>
        public SharePrinters(string[][] printerDevice)
        {
            this._printerDevice = printerDevice;
        }

        /// <summary>
        /// プリンタ情報をリストに追加
        /// </summary>
        /// <param name="printerStateStore">プリンタ情報</param>
        public void SetInfoPrinter(PrinterStateStore printerStateStore)
        {
            // No duplicate check; adding the same printer twice counts it twice in
            // GetCountPrinter.
            this._printerStateStore.Add(printerStateStore);
        }

        /// <summary>
        /// エラー設定
        /// </summary>
        public void SetError(string errorCode)
        {
            this._errorCode = errorCode;
            // The code is stored before the flag so a reader seeing IsError true also finds
            // ErrorCode set.
            this._error = true;
        }

        #region ゲッター

        /// <summary>
        /// 異常確認
        /// </summary>
        /// <returns>true 異常動作中</returns>
        /// <returns>false 正常動作中</returns>
        public bool IsError()
        {
            return this._error;
        }

        /// <summary>
        /// エラー情報を取得
        /// </summary>
        /// <returns>エラー情報</returns>
        public string ErrorCode
        {
            get
            {
                return this._errorCode;
            }
        }

        /// <summary>
        /// プリンタ情報を取得
        /// </summary>
        /// <returns>プリンタ情報</returns>
        public string[][] PrinterDevice
        {
            get
            {
                return this._printerDevice;
            }
        }

        /// <summary>
        /// プリンタ情報を取得
        /// </summary>
        /// <returns>プリンタ情報</returns>
        public List<PrinterStateStore> PrinterStateStore
        {
            get
            {
                return this._printerStateStore;
            }
        }

        /// <summary>
        /// プリンタ数を取得
        /// </summary>
        /// <returns>プリンタ数</returns>
        public int GetCountPrinter()
        {
            return this._printerStateStore.Count;
        }

        #endregion
    }

    /// <summary>
    /// 印刷設定情報
    /// </summary>
    public class SharePrinterSettings : System.MarshalByRefObject
    {
        private bool _error;
        /// <summary>
        /// These three lists stay null until SetError, so callers must check IsError before reading
        /// them.
        /// </summary>
        private List<string> _badRequest;
        private List<string> _badReason;
        private List<string> _badReasonCode;

        /// <summary>
        /// 印刷設定情報
        /// </summary>
        private PrintInfoStore _printInfo;

        /// <summary>
        /// 異常確認
        /// </summary>
        /// <returns>true 異常動作中</returns>
        /// <returns>false 正常動作中</returns>
        public bool IsError()
        {
            return this._error;
        }

        /// <summary>
        /// 原因URIの取得
        /// </summary>
        /// <returns>原因URI</returns>
        public List<string> BadRequest
        {
            get
            {
                return this._badRequest;
            }
        }

        /// <summary>
        /// 原因の取得
        /// </summary>
        /// <returns>原因</returns>
        public List<string> BadReason
        {
            get
            {
                return this._badReason;
            }
        }

        /// <summary>
        /// 原因コードの取得
        /// </summary>
        /// <returns>原因コード</returns>
        public List<string> BadReasonCode
        {
            get
            {
                return this._badReasonCode;
            }
        }

        /// <summary>
        /// エラー設定
        /// </summary>
        public void SetError(List<string> badRequest, List<string> badReason, List<string> badResonCode)
        {
            this._badRequest = badRequest;
            this._badReason = badReason;
            this._badReasonCode = badResonCode;
            // The lists are kept by reference, not copied; later changes by the caller show
            // through here.
            this._error = true;
        }

        /// <summary>
        /// 取得：printing API で受け取った JSON Bodyデータ
        /// </summary>
        public string Body
        {
            get; set;
        }

        /// <summary>
        /// 印刷設定情報
        /// </summary>
        public PrintInfoStore PrintInfo
        {
            // Write-only; the stored info is read back only through PrinterName, SpecId and
            // Settings.
            set
            {
                this._printInfo = value;
            }
        }

        /// <summary>
        /// 印刷設定情報を登録
        /// </summary>
        /// <param name="prs">印刷設定情報</param>
        public void SetPrintInfo(PrintReserveStore prs)
        {
            // Keeps the same PrintInfoStore instance, so edits made through this object change the
            // caller's prs.Print too.
            this._printInfo = prs.Print;
        }

        /// <summary>
        /// プリンタ名の取得　※ ドライバ名ではない 
        /// </summary>
        public string PrinterName
        {
            get
            {
                // Throws if neither PrintInfo nor SetPrintInfo has run, since _printInfo starts
                // null.
                return this._printInfo.PrinterName;
            }

            set
            {
                this._printInfo.PrinterName = value;
            }
        }

        /// <summary>
        /// SpecID の取得
        /// </summary>
        public string SpecId
        {
            get
            {
                // Needs _printInfo set first, as with PrinterName.
                return this._printInfo.Specid;
            }

            set
            {
                this._printInfo.Specid = value;
            }
        }

        /// <summary>
        /// 印刷設定情報  の取得
        /// </summary>
        public object Settings
        {
            get
            {
                // Returns the raw settings object, whose type depends on how the body was parsed.
                return this._printInfo.Settings;
            }

            set
            {
                this._printInfo.Settings = value;
            }
        }
    }
}
