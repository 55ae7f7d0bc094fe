/*
 * Looks up which executables are registered for several document types and records each one's path
 * and file version. AppVersion resolves the .doc/.docx, .xls/.xlsx and .ppt/.pptx associations
 * through the inherited GetAssocExe; AppVersion2 extends GetVersion to add a viewer found through
 * a machine registry key, the system notepad.exe and a photo viewer DLL chosen by OS version.
 * Results live in AssocApp structs whose empty strings mean not found, and they keep their
 * defaults until GetVersion is called. When a file is absent, each lookup leaves empty values
 * rather than throwing.
 */
using System;
using System.IO;

using Microsoft.Win32;
using Jaf.Logging;

using SmaPriLib.Properties;
using SmaPri.Server.Helper;

namespace SmaPri.Server.WebApi.Util
{
    /// <summary>
    /// アプリケーションバージョン情報
    /// </summary>
    public class AppVersion : SmaPri.Server.Helper.Association
    {
        /// <summary>
        /// ロガーインスタンス
        /// </summary>
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(AppVersion));

        /// <summary>
        /// アプリケーションバージョン情報
        /// 空文字の場合は情報取得できていないため、利用する場合は空文字チェックが必要
        /// </summary>
        public struct AssocApp
        {
            /// <summary>
            /// 実行ファイルパス
            /// </summary>
            public string filepath;
            /// <summary>
            /// バージョン文字列
            /// </summary>
            public string version;
        }

        /// <summary>
        /// Each field stays a default struct, with null strings rather than empty ones, until
        /// GetVersion fills it.
        /// </summary>
        protected AssocApp _doc;
        protected AssocApp _docx;
        protected AssocApp _xls;
        protected AssocApp _xlsx;
        protected AssocApp _ppt;
        protected AssocApp _pptx;

        /// <summary>
        /// Returns a copy of the struct, so changing the returned value does not alter the stored
        /// one.
        /// </summary>
        public AssocApp Doc
        {
            get { return _doc; }
        }
        public AssocApp Docx
        {
            get { return _docx; }
        }
        public AssocApp Xls
        {
            get { return _xls; }
        }
        public AssocApp Xlsx
        {
            get { return _xlsx; }
        }
        public AssocApp Ppt
        {
            get { return _ppt; }
        }
        public AssocApp Pptx
        {
            get { return _pptx; }
        }

        /// <summary>
        /// バージョン情報取得実行
        /// </summary>
        /// <returns></returns>
        public virtual bool GetVersion()
        {
            // The three lookups write separate fields, so their order does not affect the result,
            // and the method returns true in every case.
            GetWordVersion();

            GetExcelVersion();

            GetPowerPointVersion();

            return true;
        }

        /// <summary>
        /// Wordバージョン情報取得
        /// </summary>
        private void GetWordVersion()
        {
            // .doc
            _doc = GetAssocInfo(".doc");
            // GetFileName of an empty path is empty, so when no association exists the comparison
            // below fails and the empty result is kept.
            string exeName = System.IO.Path.GetFileName(_doc.filepath);
            if (exeName.Equals("WORDPAD.EXE", StringComparison.OrdinalIgnoreCase))
            {
                // 「wordpad」が対象の場合はリセットする
                _doc.filepath = string.Empty;
                // Clearing both fields makes a WORDPAD.EXE match look to callers the same as
                // having no association.
                _doc.version = string.Empty;
            }

            // .docx
            _docx = GetAssocInfo(".docx");
            exeName = System.IO.Path.GetFileName(_docx.filepath);
            if (exeName.Equals("WORDPAD.EXE", StringComparison.OrdinalIgnoreCase))
            {
                // 「wordpad」が対象の場合はリセットする
                _docx.filepath = string.Empty;
                _docx.version = string.Empty;
            }
        }

        /// <summary>
        /// Excelバージョン情報取得
        /// </summary>
        private void GetExcelVersion()
        {
            // .xls
            this._xls = GetAssocInfo(".xls");

            // .xlsx
            this._xlsx = GetAssocInfo(".xlsx");
        }

        /// <summary>
        /// PowerPointバージョン情報取得
        /// </summary>
        private void GetPowerPointVersion()
        {
            // .ppt
            this._ppt = GetAssocInfo(".ppt");

            // .pptx
            this._pptx = GetAssocInfo(".pptx");
        }

        /// <summary>
        /// 関連付けアプリケーション情報取得
        /// </summary>
        /// <returns></returns>
        protected AssocApp GetAssocInfo(string extension)
        {
            // Both fields are set to empty first, so a failed lookup yields "" rather than null;
            // for example, a missing executable gives filepath "" and version "".
            AssocApp ret;
            ret.filepath = string.Empty;
            ret.version = string.Empty;

            string ExePath = base.GetAssocExe(extension);
            // The association counts only if the executable exists on disk; otherwise both fields
            // remain empty.
            if (File.Exists(ExePath))
            {
                ret.filepath = ExePath;
                ret.version = InfoHelper.GetFileVersion(ExePath);
            }
            return ret;
        }

        /// <summary>
        /// 単発キー値取得（LocalMachine）
        /// </summary>
        /// <returns></returns>
        protected string GetHklmValue(string key, string value)
        {
            // Returns empty unless the key exists and its value names an existing directory, so
            // this only ever yields directory paths.
            string ret = string.Empty;
            using (RegistryKey txtKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (txtKey != null)
                {
                    // Convert.ToString turns a missing value (null) into an empty string, which
                    // Directory.Exists then rejects.
                    string path = Convert.ToString(txtKey.GetValue(value));
                    if (Directory.Exists(path)) {
                        ret = path;
                    }
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// アプリケーションバージョン情報
    /// 空文字の場合は情報取得できていないため、利用する場合は空文字チェックが必要
    /// </summary>
    public class AppVersion2 : AppVersion
    {
        /// <summary>
        /// ロガーインスタンス
        /// </summary>
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(AppVersion2));

        protected AssocApp _skypdf;
        protected AssocApp _txt;
        protected AssocApp _notepad;
        protected AssocApp _photoViewer;

        public AssocApp SkyPdf
        {
            get { return _skypdf; }
        }
        public AssocApp Txt
        {
            get { return _txt; }
        }
        public AssocApp Notepad
        {
            get { return _notepad; }
        }
        public AssocApp PhotoViewer
        {
            get { return _photoViewer; }
        }

        /// <summary>
        /// バージョン情報取得実行
        /// </summary>
        /// <returns></returns>
        public override bool GetVersion()
        {
            // 基底クラス情報取得
            base.GetVersion();

            // SkyPDF Viewer
            GetSkyPdfViewerVersion();

            // Notepad
            GetNotepadVersion();

            // Photo Viewer
            GetPhotoViewer();

            return true;
        }

        /// <summary>
        /// SkyPDF Viewerバージョン情報取得
        /// </summary>
        private void GetSkyPdfViewerVersion()
        {
            // Reset first, so a missing install leaves empty strings instead of values left over
            // from an earlier GetVersion call.
            _skypdf.filepath = string.Empty;
            _skypdf.version = string.Empty;

            string key = @"SOFTWARE\SkyCom\SkyPDF Viewer\";
            string val = "InstallPath";
            var path = GetHklmValue(key, val);
            // GetHklmValue already returns "" unless the directory exists, so this check passes
            // only for a real install directory, which the executable name is then appended to.
            if (Directory.Exists(path)) {
                path = Path.Combine(path, "SPViewer.exe");
                _skypdf.filepath = path;
                _skypdf.version = InfoHelper.GetFileVersion(path);
            }
        }

        /// <summary>
        /// Notepadバージョン情報取得
        /// </summary>
        private void GetNotepadVersion()
        {
            _notepad.filepath = string.Empty;
            _notepad.version = string.Empty;

            var path = string.Empty;
            // Major 6 and above, or minor 1 and above within major 5, both resolve to the same
            // system32 path; for example, 5.0 leaves the path empty.
            var info = Environment.OSVersion;
            // Vista以降
            if (info.Version.Major >= 6) {
                path = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32\\notepad.exe");
            } else if (info.Version.Major >= 5 && info.Version.Minor >= 1) {
                // Win-XP以降
                path = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32\\notepad.exe");
            }

            // An empty path fails File.Exists, so on older systems the error log gets an entry
            // with an empty file name, at error level rather than the debug level used for the
            // photo viewer.
            if (File.Exists(path))
            {
                _notepad.filepath = path;
                _notepad.version = InfoHelper.GetFileVersion(path);
            } else {
                logger.Error(path + SmaPriResources.ErrorNotFound);
            }
        }

        /// <summary>
        /// Photo Viewerバージョン情報取得
        /// </summary>
        private void GetPhotoViewer()
        {
            _photoViewer.filepath = string.Empty;
            _photoViewer.version = string.Empty;

            var path = string.Empty;
            // Branches on OS version: minor 1 and above with major 6 or more uses the Windows
            // Photo Viewer folder under %programfiles%, minor 0 the Photo Gallery folder, and 5.1
            // and later in major 5 uses shimgvw.dll under %windir%. Any other version leaves the
            // path empty. A version such as 10.0 has minor 0 and so takes the Photo Gallery
            // branch.
            var info = Environment.OSVersion;

            //Microsoft.Windows.PhotoViewer
            if (info.Version.Major >= 6 && info.Version.Minor >= 1)
            {
                path = Environment.ExpandEnvironmentVariables("%programfiles%");
                path = System.IO.Path.Combine(path + "\\", @"Windows Photo Viewer\PhotoViewer.dll");
            }
            else if (info.Version.Major >= 6 && info.Version.Minor == 0)
            {
                path = Environment.ExpandEnvironmentVariables("%programfiles%");
                path = System.IO.Path.Combine(path + "\\", @"Windows Photo Gallery\PhotoViewer.dll");
            }
            else if (info.Version.Major >= 5 && info.Version.Minor >= 1)
            {
                // 5.1 = XP
                path = Environment.ExpandEnvironmentVariables("%windir%");
                path = System.IO.Path.Combine(path, @"system32\shimgvw.dll");
            }
            else
            {
                // 上記以外は取得しない
            }

            // A missing file, or the empty path of an unmatched OS version, leaves both fields
            // empty and is only logged at debug level.
            if (File.Exists(path))
            {
                _photoViewer.filepath = path;
                _photoViewer.version = InfoHelper.GetFileVersion(path);
            }
            else
            {
                logger.Debug(path + SmaPriResources.ErrorNotFound);
            }
        }
    }
}
