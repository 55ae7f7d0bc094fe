using System;

namespace Jaf.Logging
{
    public static class LoggerFactory
    {
        /// <summary>
        /// ロガー取得: each entry names the class it comes from.
        /// </summary>
        public static Logger getLogger(Type type)
        {
            return new Logger(type.FullName);
        }
    }
}
