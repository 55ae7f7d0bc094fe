using System;

namespace SmaPri.Server.Helper
{
    public static class OsInfo
    {
        /// <summary>
        /// OSバージョン, e.g. "Microsoft Windows NT 10.0.19045.0 (64bit)"
        /// </summary>
        public static string Version()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64bit)" : " (32bit)");
        }
    }
}
