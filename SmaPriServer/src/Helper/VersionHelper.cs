using System;

namespace SmaPri.Helper
{
    public class VersionHelper
    {
        /// <summary>
        /// 製品バージョン: the version of this library, which every part of the product ships with.
        /// </summary>
        public Version ProductVersion()
        {
            return typeof(VersionHelper).Assembly.GetName().Version;
        }
    }
}
