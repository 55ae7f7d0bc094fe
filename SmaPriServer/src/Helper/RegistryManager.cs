/*
 * Reads and writes the service's settings as named values under one HKLM registry key, each
 * property using one value name and a default for when the value is absent. Numbers and flags are
 * stored as DWORDs, flags as 0 or 1, and text as REG_SZ. Every access goes through GetValue and
 * SetValue, so the key path is set in one place. Getters cast the raw value, so a value stored
 * with another registry type makes the getter throw instead of falling back to its default.
 */
using Microsoft.Win32;

namespace SmaPri.Server.Helper
{
    /// <summary>
    /// 設定値: every setting of the service, kept under ApplicationRegistryPath (HKLM). The admin
    /// tool writes them and the service reads them.
    /// </summary>
    public static class RegistryManager
    {
        /// <summary>
        /// A 32-bit process reading HKLM\SOFTWARE is redirected by Windows to the WOW6432Node view
        /// of this key.
        /// </summary>
        public static readonly string ApplicationRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Melnetra\PrintService";

        /// <summary>
        /// 印刷アカウント名: "name", "DOMAIN\name" or "name@domain"
        /// </summary>
        public static string PrintAccountName
        {
            // The empty string is the default, so callers test for length zero rather than null.
            get { return (string)GetValue("PrintAccountName", ""); }
            set { SetValue("PrintAccountName", value, RegistryValueKind.String); }
        }

        /// <summary>
        /// 使用できるプリンタ: JSON array of [printer name, PrinterPorts value], the default first
        /// </summary>
        public static string PrinterDevice
        {
            get { return (string)GetValue("PrinterDevice", ""); }
            set { SetValue("PrinterDevice", value, RegistryValueKind.String); }
        }

        /// <summary>
        /// 印刷タイムアウト(秒)
        /// </summary>
        public static int PrintTimeout
        {
            // The cast needs a DWORD: a value stored as REG_SZ, such as "30", throws
            // InvalidCastException instead of giving 30.
            get { return (int)GetValue("PrintTimeout", 30); }
            set { SetValue("PrintTimeout", value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// タイムアウト時にアプリケーションを終了する
        /// </summary>
        public static bool PrintTimeoverKill
        {
            // This is the only flag whose default is true, so a missing value kills the print
            // application on timeout.
            get { return GetFlag("PrintTimeoverKill", true); }
            set { SetFlag("PrintTimeoverKill", value); }
        }

        /// <summary>
        /// 印刷アプリケーションをデスクトップで実行する
        /// </summary>
        public static bool InDesktop
        {
            get { return GetFlag("InDesktop", false); }
            set { SetFlag("InDesktop", value); }
        }

        public static bool DebugLog
        {
            get { return GetFlag("DebugLog", false); }
            set { SetFlag("DebugLog", value); }
        }

        public static int ServicePort
        {
            get { return (int)GetValue("ServicePort", 8080); }
            set { SetValue("ServicePort", value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// ソケットタイムアウト(秒)
        /// </summary>
        public static int ServiceSocketTimeout
        {
            get { return (int)GetValue("ServiceSocketTimeout", 30); }
            set { SetValue("ServiceSocketTimeout", value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// This property has no setter, so this class only reads the flag; the same holds for the
        /// three flags below.
        /// </summary>
        public static bool ServiceUseSsl
        {
            get { return GetFlag("ServiceUseSsl", false); }
        }

        /// <summary>
        /// 製品キーがあってもトライアルとして動作する
        /// </summary>
        public static bool TrialMode
        {
            get { return GetFlag("TrialMode", false); }
        }

        /// <summary>
        /// 管理ツールのタイトルにバージョンを出さない
        /// </summary>
        public static bool HideTitleVersion
        {
            get { return GetFlag("HideTitleVersion", false); }
        }

        /// <summary>
        /// サーバー共有プリンタ("\\server\printer")も使用できるプリンタに含める
        /// </summary>
        public static bool LfVirtualPrinter
        {
            get { return GetFlag("LfVirtualPrinter", false); }
        }

        internal static object GetValue(string name, object defaultValue)
        {
            // Registry.GetValue gives null when the key itself is missing and defaultValue when
            // only the name is missing; the ?? makes both cases give the default, so a fresh
            // machine reads ServicePort as 8080.
            return Registry.GetValue(ApplicationRegistryPath, name, defaultValue) ?? defaultValue;
        }

        internal static void SetValue(string name, object value, RegistryValueKind kind)
        {
            // Registry.SetValue creates the key if it is missing; a process without write access
            // to HKLM gets an exception here.
            Registry.SetValue(ApplicationRegistryPath, name, value, kind);
        }

        private static bool GetFlag(string name, bool defaultValue)
        {
            // The default goes in as 0 or 1 so that one int cast serves both stored and default
            // values; any nonzero DWORD, such as 2, reads as true.
            return (int)GetValue(name, defaultValue ? 1 : 0) != 0;
        }

        private static void SetFlag(string name, bool value)
        {
            SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
        }
    }
}
