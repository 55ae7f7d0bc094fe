/*
 * Declares the netapi32.dll user-account functions together with the structures they read and
 * write. USER_INFO_1 and USER_INFO_4 mirror the native layouts field by field, in order, and their
 * strings marshal as Unicode pointers. Reordering or removing a field therefore shifts every field
 * after it. NetUserGetInfo hands back a buffer owned by the API. The caller must copy the
 * structure out of that buffer and then release it with NetApiBufferFree.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32
{
    /// <summary>
    /// netapi32.dll: the local account calls of the admin tool.
    /// </summary>
    public static class Netapi32
    {
        /// <summary>
        /// The privilege level of an ordinary user; NetUserAdd at level 1 expects this value in
        /// priv.
        /// </summary>
        public const uint USER_PRIV_USER = 1;
        /// <summary>
        /// The UF_ values are single bits that are combined with OR in the flags field.
        /// </summary>
        public const uint UF_SCRIPT = 0x0001;
        public const uint UF_ACCOUNTDISABLE = 0x0002;
        /// <summary>
        /// The bit that stops the account's password from expiring.
        /// </summary>
        public const uint UF_DONT_EXPIRE_PASSWD = 0x10000;

        /// <summary>
        /// Sequential layout with Unicode charset makes each string field a pointer to a wide
        /// string, matching the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_INFO_1
        {
            public string name;
            public string password;
            public uint password_age;
            public uint priv;
            public string home_dir;
            public string comment;
            public uint flags;
            public string script_path;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct USER_INFO_4
        {
            public string name;
            public string password;
            public uint password_age;
            public uint priv;
            public string home_dir;
            public string comment;
            public uint flags;
            public string script_path;
            public uint auth_flags;
            public string full_name;
            public string usr_comment;
            public string parms;
            public string workstations;
            public uint last_logon;
            public uint last_logoff;
            public uint acct_expires;
            public uint max_storage;
            public uint units_per_week;
            /// <summary>
            /// logon_hours and user_sid stay raw pointers into the API buffer and are valid only
            /// until that buffer is freed.
            /// </summary>
            public IntPtr logon_hours;
            public uint bad_pw_count;
            public uint num_logons;
            public string logon_server;
            public uint country_code;
            public uint code_page;
            public IntPtr user_sid;
            public uint primary_group_id;
            public string profile;
            public string home_dir_drive;
            public uint password_expired;
        }

        /// <summary>
        /// 0 on success; bufptr then holds the level's structure.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetUserGetInfo(string servername, string username, int level, out IntPtr bufptr);

        /// <summary>
        /// Frees a buffer that NetUserGetInfo handed back.
        /// </summary>
        [DllImport("netapi32.dll")]
        public static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>
        /// The level must match the structure passed: 1 for USER_INFO_1. When the call fails on a
        /// bad field, parm_err receives that field's index.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetUserAdd(string servername, int level, ref USER_INFO_1 buf, out int parm_err);
    }
}
