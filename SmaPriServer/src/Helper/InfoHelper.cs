/*
 * Provides the entry assembly's full path, its folder, and a file's four-part version string. The
 * paths come from Assembly.GetEntryAssembly, so they describe the process's startup executable,
 * not this library.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Linq;
using System.Diagnostics;

namespace SmaPri.Server.Helper
{
	/// <summary>
	/// 情報取得ヘルパー
	/// </summary>
	public class InfoHelper
	{
		public static string GetExeFullPath()
		{
            return Assembly.GetEntryAssembly().Location;
        }


        /// <summary>
        /// 実行フォルダのパスを取得
        /// </summary>
        /// <returns>フルパス</returns>
		public static string GetExePath()
		{
			return Path.GetDirectoryName(GetExeFullPath());
		}

        public static string GetFileVersion(string path)
        {
            var sb = new StringBuilder();

            if (File.Exists(path))
            {
                var version = FileVersionInfo.GetVersionInfo(path);

                sb.Append(version.FileMajorPart);
                sb.Append('.');
                sb.Append(version.FileMinorPart);
                sb.Append('.');
                sb.Append(version.FileBuildPart);
                sb.Append('.');
                sb.Append(version.FilePrivatePart);
            }
            return sb.ToString();
        }
	}
}
