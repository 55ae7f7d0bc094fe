/*
 * Builds the application-version text blocks for a log. The six-line extension list and the
 * single-line blocks each pair a short label with a version string read from one AppVersion2
 * object, which is filled when AppInfo is built, and pass them through Format.
 * GetInstallOfficeList instead creates a new MSOfficeInfo on each call and lists, for each of
 * three applications, which numbered versions have a registered ProgID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// アプリケーション情報を編集するクラスです。
    /// </summary>
    class AppInfo
    {
        /// <summary>
        /// AppVersion2
        /// </summary>
        private SmaPri.Server.WebApi.Util.AppVersion2 ver;

        /// <summary>
        /// 初期化子
        /// </summary>
        public AppInfo()
        {
            // The version fields read later are filled once here, when the object is built.
            ver = new SmaPri.Server.WebApi.Util.AppVersion2();
            ver.GetVersion();
        }
        #region プライベートメソッド

        /// <summary>
        /// 書式の編集
        /// </summary>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        private string Format(string name, string version)
        {
            // Only a null name can make the line below throw, and the catch then returns this
            // empty string instead of a line; a null version just leaves the value part blank.
            string sRet = string.Empty;
            try
            {
                // PadRight widens but never cuts, so "doc" becomes "doc  " and "docx" becomes
                // "docx ", and values start in the same column for labels of up to four
                // characters.
                sRet = name.PadRight(5) + version + Environment.NewLine;
            }
            catch { }
            return sRet;
        }
        #endregion
        #region パブリックメソッド

        /// <summary>
        /// 各アプリのバージョンを取得します。
        /// </summary>
        /// <returns></returns>
        public string GetOfficeVersion()
        {
            StringBuilder bufVersion = new StringBuilder();

            // The version properties are read here, outside Format's try, so an exception from
            // reading them reaches the caller rather than becoming an empty line.
            bufVersion.Append(Format("doc", ver.Doc.version));
            bufVersion.Append(Format("docx", ver.Docx.version));
            bufVersion.Append(Format("xls", ver.Xls.version));
            bufVersion.Append(Format("xlsx", ver.Xlsx.version));
            bufVersion.Append(Format("ppt", ver.Ppt.version));
            bufVersion.Append(Format("pptx", ver.Pptx.version));

            return bufVersion.ToString();
        }

        /// <summary>
        /// Returns "?" when an application's unversioned ProgID exists but none of the numbered
        /// ones do; two matches such as 15 and 14 become "15,14", newest first because that is the
        /// order they are added.
        /// </summary>
        string JoinOfficeVersion(List<string> list)
        {
            string[] buf = list.ToArray();
            if (buf.Length <= 0)
                return "?";
            else
                return string.Join(",", buf);
        }

        /// <summary>
        /// インストールされているMicrosoftのオフィス製品を取得します。
        /// </summary>
        /// <returns></returns>
        public string GetInstallOfficeList()
        {
            StringBuilder bufVersion = new StringBuilder();
            MSOfficeInfo msoProduct = new MSOfficeInfo();
            // Eleven columns fit the longest label, "PowerPoint" (10 characters), plus one space,
            // so the version lists line up.
            const int PAD_LENGTH = 11;
            // バージョンの取得
            {
                bufVersion.Append("Word".PadRight(PAD_LENGTH));
                // The unversioned flag alone chooses between the version list and "Not found";
                // numbered flags are not looked at when it is false.
                if (msoProduct.Word)
                {
                    List<string> list = new List<string>();
                    if (msoProduct.Word15) list.Add("15");
                    if (msoProduct.Word14) list.Add("14");
                    if (msoProduct.Word12) list.Add("12");
                    if (msoProduct.Word11) list.Add("11");
                    bufVersion.AppendLine(JoinOfficeVersion(list));
                }
                else
                {
                    bufVersion.AppendLine("Not found");
                }
            }

            {
                bufVersion.Append("Excel".PadRight(PAD_LENGTH));
                if (msoProduct.Excel)
                {
                    List<string> list = new List<string>();
                    if (msoProduct.Excel15) list.Add("15");
                    if (msoProduct.Excel14) list.Add("14");
                    if (msoProduct.Excel12) list.Add("12");
                    if (msoProduct.Excel11) list.Add("11");
                    bufVersion.AppendLine(JoinOfficeVersion(list));
                }
                else
                {
                    bufVersion.AppendLine("Not found");
                }
            }

            {
                bufVersion.Append("PowerPoint".PadRight(PAD_LENGTH));
                if (msoProduct.PowerPoint)
                {
                    List<string> list = new List<string>();
                    if (msoProduct.PowerPoint15) list.Add("15");
                    if (msoProduct.PowerPoint14) list.Add("14");
                    if (msoProduct.PowerPoint12) list.Add("12");
                    if (msoProduct.PowerPoint11) list.Add("11");
                    bufVersion.AppendLine(JoinOfficeVersion(list));
                }
                else
                {
                    bufVersion.AppendLine("Not found");
                }
            }

            // The extra newline leaves a blank line between this block and whatever follows it in
            // the log.
            return bufVersion.ToString() + System.Environment.NewLine;
        }

        /// <summary>
        /// SkyPDF
        /// </summary>
        /// <returns></returns>
        public string GetSkyPdfVersion()
        {
            // Gives the same one-line label-and-version format as the lines of GetOfficeVersion.
            return Format("pdf", ver.SkyPdf.version);

        }

        /// <summary>
        /// Notepad
        /// </summary>
        /// <returns></returns>
        public string GetNotepad()
        {
            return Format("txt", ver.Notepad.version);
        }

        /// <summary>
        /// 写真ビューアー
        /// </summary>
        /// <returns></returns>
        public string GetPhotoViewer()
        {
            return Format("jpg", ver.PhotoViewer.version);
        }

        #endregion
    }
}
