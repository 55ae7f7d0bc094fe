using Microsoft.Win32;

namespace LicenseAdmin
{
    static class NativeMethods
    {
        /// <summary>
        /// Opens a subkey of HKLM or HKCU in the 64-bit view, so a 32-bit process writes where
        /// Windows itself reads (not under Wow6432Node).
        /// </summary>
        public static RegistryKey Open64BitSubKey(RegistryKey root, string name, bool writable)
        {
            RegistryHive hive = root.Name == Registry.CurrentUser.Name ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                return baseKey.OpenSubKey(name, writable);
            }
        }
    }
}
