/*
 * Lists every value under the application's registry key in the local machine hive as padded
 * name/value lines, masking the value named ProductKey. A failure on one value becomes an
 * "(EXCEPTION)" line for that name and the rest are still listed.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.ServiceProcess;
using LicenseAdmin;

namespace LicenseAdmin.LogTool
{
    /// <summary>
    /// レジストリを取得するクラスです。
    /// </summary>
    class RegSettings
    {
        /// <summary>
        /// 値を取得します。
        /// </summary>
        /// <returns></returns>
        public string GetValues()
        {
            StringBuilder sRet = new StringBuilder();
            string regPath = SmaPri.Server.Helper.RegistryManager.ApplicationRegistryPath;
            // The hive prefix is dropped because the key is opened from Registry.LocalMachine:
            // "HKEY_LOCAL_MACHINE\SOFTWARE\X" gives "SOFTWARE\X". With no backslash, IndexOf gives
            // -1, index is 0 and the whole path is kept.
            int index = regPath.IndexOf(@"\") + 1;
            if (regPath.Length >= index)
            {
                regPath = regPath.Substring(index);
            }

            using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (regKey == null)
                {
                    // A missing key yields this single line instead of an empty result.
                    sRet.AppendLine("Not found keys");
                    return sRet.ToString();
                }

                string[] names = regKey.GetValueNames();
                foreach (string name in names)
                {
                    string value = string.Empty;
                    try
                    {
                        // A value removed after GetValueNames returns null here, and ToString then
                        // throws into the catch below.
                        value = regKey.GetValue(name).ToString();
                        //ライセンス番号はマスキング
                        if (name.Equals("ProductKey", StringComparison.OrdinalIgnoreCase))
                        {
                            //ダイアログのマスク文字生成ロジックと同様なマスク文字生成法
                            int nLen = value.Length;
                            int n = 0;
                            int nMaskLength = 12;
                            string strConvert = string.Empty;

                            // The first 12 non-hyphen characters become '*', hyphens stay and
                            // later characters are shown: "ABCD-EFGH-IJKL-MNOP" gives
                            // "****-****-****-MNOP". A key with 12 or fewer non-hyphen characters
                            // is fully masked.
                            for (int i = 0; i < nLen; i++)
                            {
                                if (n < nMaskLength)
                                {
                                    if (value[i] != '-')
                                    {
                                        strConvert += "*";
                                        n++;
                                    }
                                    else
                                    {
                                        strConvert += "-";
                                    }
                                }
                                else
                                {
                                    strConvert += value[i];
                                }
                            }
                            value = strConvert;
                        }
                    }
                    catch (Exception ex)
                    {
                        value = "(EXCEPTION)" + ex.Message.ToString();
                    }
                    // Names of 21 characters or more are not cut, so their value follows with no
                    // space between.
                    sRet.AppendLine(name.PadRight(21) + value.ToString());

                }
            }

            return sRet.ToString();
        }
    }
}
