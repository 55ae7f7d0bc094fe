/*
 * Finds the executable registered to open files with a given extension by calling the shell
 * AssocQueryString API twice: once to learn the needed length, then again to fill a buffer of that
 * size. A result that points at Windows' OpenWith.exe, in System32 or SysWOW64, counts as no
 * association. The method therefore returns null both when nothing is registered and when Windows
 * would only ask the user to choose.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;
using System.IO;

namespace SmaPri.Server.Helper
{
    public class Association
    {
        /// <summary>
        /// 拡張子に関連付けられたアプリケーションのパスを取得する
        /// </summary>
        /// <param name="extension">拡張子(先頭の「.」は必要)</param>
        /// <returns>アプリケーションのフルパス</returns>
        /// 
        public string GetAssocExe(string extension)
        {
            //文字数をまず調査する
            uint chars = 0;
            // With a null buffer the call only writes the required length, counted in characters,
            // into chars.
            AssocQueryString(
                AssocF.NoTruncate,
                AssocStr.Executable,
                extension,
                "open",
                null,
                ref chars);

            //もし０なら関連付けされてない
            if (chars == 0)
                return null;

            //結果格納用クラスを生成
            StringBuilder buffer = new StringBuilder((int)chars);

            //今度こそ実行
            AssocQueryString(
                AssocF.NoTruncate,
                AssocStr.Executable,
                extension,
                "open",
                buffer,
                ref chars);

            // windir is used to build the two OpenWith paths; the comparison ignores case, so
            // "c:\windows\system32\openwith.exe" still matches.
            var windir = Environment.GetEnvironmentVariable("windir");

            ///C:\Windows\System32\OpenWith.exe C:\Windows\SysWOW64\OpenWith.exe が取得されたら
            if (buffer.ToString().Equals(
                Path.Combine(windir, "System32\\OpenWith.exe"),
                    StringComparison.InvariantCultureIgnoreCase) 
                 ||
                buffer.ToString().Equals(
                Path.Combine(windir, "SysWOW64\\OpenWith.exe"),
                    StringComparison.InvariantCultureIgnoreCase))
                return null;
            else
                return buffer.ToString();

        }


        /// <summary>
        /// CharSet.Unicode selects the wide-character form of the API, so pcchOut counts
        /// characters, not bytes.
        /// </summary>
        [DllImport(@"Shlwapi.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "AssocQueryString")]
        private static extern uint AssocQueryString(
            AssocF flags,
            AssocStr str,
            string pszAssoc,
            string pszExtra,
            [Out] StringBuilder pszOut,
             [In, Out]ref uint pcchOut);

        /// <summary>
        /// A flags enum whose values can be combined with bitwise OR; only NoTruncate is used, and
        /// it makes the API report the full length instead of cutting the string short.
        /// </summary>
        [Flags]
        private enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        /// <summary>
        /// Values start at 1 and count up, so Executable is 2, the ASSOCSTR value the API expects
        /// for the executable path.
        /// </summary>
        private enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }
    }
}
