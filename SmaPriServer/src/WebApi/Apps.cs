/*
 * Builds the JSON list of document types the server can print, each with a MIME type and its file
 * extensions. The list is based on the application paths that AppVersion2 finds while
 * impersonating the caller. Word, PDF, plain text and JPEG entries are offered whenever their
 * application path is set. Excel, PowerPoint and the other image formats need an operation mode
 * code above the trial code. If the list ends up empty, the request fails with
 * Error.NotFoundApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using Jaf.Logging;
using SmaPri.Server.WebApi.Util;
using SmaPri.Server.Authentication;
using SmaPri.Server.PeltazoUtil;

namespace SmaPri.Server.WebApi
{
    /// <summary>
    /// 3.5 対応アプリケーション取得
    /// </summary>
    class Apps
    {
        /// <summary>
        /// AppVersion情報
        /// </summary>
        private AppVersion2 _info;

        /// <summary>
        /// Officeの新しい形式のバージョン
        /// </summary>
        private int OfficeNewFormatVer
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Apps(AuthHelper auth)
        {
            Operation.UpdateMode();
            Operation.Expire();
            //インパーソネーション
            using (new Impersonate(auth.Id, auth.Pass, auth.Domain))
            {
                // The lookup runs inside the impersonation scope, so it sees the caller's account.
                // The scope ends when the using block disposes it.
                _info = new AppVersion2();
                _info.GetVersion();
            }
        }

        /// <summary>
        /// 応答メッセージを組み立てる
        /// </summary>
        /// <returns>応答メッセージ</returns>
        public string GetResponseMessage()
        {
            // Entries are added in this order: Word, Excel, PowerPoint, PDF, text, JPEG, then the
            // other image formats.
            var appList = new List<AppsTypeStore>();
            //MS Word
            if (_info.Doc.filepath != string.Empty || _info.Docx.filepath != string.Empty)
            {
                var appType = new AppsTypeStore();
                appType.ContentType = "application/vnd.ms-word";
                appType.Extensions = new List<string>();
                // An extension is listed only for the format whose path was found. For example,
                // only ".docx" is listed when just the Docx path is set.
                if (!string.IsNullOrEmpty(_info.Doc.filepath)) { appType.Extensions.Add(".doc"); }
                if (!string.IsNullOrEmpty(_info.Docx.filepath)) { appType.Extensions.Add(".docx"); }
                appList.Add(appType);
            }
            //試用版かどうかのチェック
            if (Operation.GetMode() > Operation.Mode.Trial.ToCode())
            {
                //MS Excel
                if (_info.Xls.filepath != string.Empty || _info.Xlsx.filepath != string.Empty)
                {
                    // This block runs only when the mode code is greater than the trial code, so
                    // trial mode never lists Excel or PowerPoint.
                    var appType = new AppsTypeStore();
                    appType.ContentType = "application/vnd.ms-excel";
                    appType.Extensions = new List<string>();
                    if (!string.IsNullOrEmpty(_info.Xls.filepath)) { appType.Extensions.Add(".xls"); }
                    if (!string.IsNullOrEmpty(_info.Xlsx.filepath)) { appType.Extensions.Add(".xlsx"); }
                    appList.Add(appType);
                }
                //MS PowerPoint
                if (_info.Ppt.filepath != string.Empty || _info.Pptx.filepath != string.Empty)
                {
                    var appType = new AppsTypeStore();
                    appType.ContentType = "application/vnd.ms-powerpoint";
                    appType.Extensions = new List<string>();
                    if (!string.IsNullOrEmpty(_info.Ppt.filepath)) { appType.Extensions.Add(".ppt"); }
                    if (!string.IsNullOrEmpty(_info.Pptx.filepath)) { appType.Extensions.Add(".pptx"); }
                    appList.Add(appType);
                }
            }
            //PDF
            if (_info.SkyPdf.filepath != string.Empty)
            {
                // PDF support depends on one application path and always lists the single
                // extension ".pdf".
                var appType = new AppsTypeStore();
                appType.ContentType = "application/pdf";
                appType.Extensions = new List<string>();
                appType.Extensions.Add(".pdf");
                appList.Add(appType);
            }
            //メモ帳
            if (_info.Notepad.filepath != string.Empty)
            {
                var appType = new AppsTypeStore();
                appType.ContentType = "text/plain";
                appType.Extensions = new List<string>();
                appType.Extensions.Add(".txt");
                appList.Add(appType);
            }
            //フォトビューア
            if (_info.PhotoViewer.filepath != string.Empty)
            {
                // JPEG is offered even in trial mode, under the content type "image/jpg" with both
                // ".jpg" and ".jpeg".
                var appType = new AppsTypeStore();
                appType.ContentType = "image/jpg";
                appType.Extensions = new List<string>();
                appType.Extensions.Add(".jpg");
                appType.Extensions.Add(".jpeg");
                appList.Add(appType);
            }

            // These formats use the same photo viewer path as JPEG but also need a mode above
            // trial. So trial clients see only the JPEG entry.
            if (Operation.GetMode() > Operation.Mode.Trial.ToCode() && _info.PhotoViewer.filepath != string.Empty)
            {
                var appType = new AppsTypeStore();
                appType.ContentType = "image/photo";
                appType.Extensions = new List<string>();
                appType.Extensions.Add(".bmp");
                appType.Extensions.Add(".png");
                appType.Extensions.Add(".tif");
                appType.Extensions.Add(".tiff");
                appType.Extensions.Add(".gif");
                appList.Add(appType);
            }
            // An empty list is treated as an error rather than an empty 200 response. Start turns
            // this exception into a 500 JSON body.
            if (appList.Count <= 0)
            {
                throw new InternalServerException(Error.NotFoundApplication);
            }
            AppsStore appstore = new AppsStore();
            appstore.List = appList;
            var jsonHelper = new JsonHelper();
            return jsonHelper.ObjectToJson<AppsStore>(appstore);
        }

        /// <summary>
        /// バージョン文字列からメジャーバージョンを取得する
        /// </summary>
        /// <param name="version">バージョン文字列</param>
        /// <returns>メジャーバージョン</returns>
        private int GetMajorVersion(string version)
        {
            // Takes the text before the first dot. For example, "16.0.4266" gives 16. int.Parse
            // throws FormatException if that text is not a number.
            var str = version.Split(new char[] { '.' })[0];
            return int.Parse(str);
        }
    }
}
