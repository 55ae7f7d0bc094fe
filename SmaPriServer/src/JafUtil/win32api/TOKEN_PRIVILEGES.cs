/*
 * Single-entry token privileges layout: a count, one LUID, its attributes.
 */
using System;

namespace SmaPri.Server.JafUtil.win32api
{
    public struct TOKEN_PRIVILEGES
    {
        public UInt32 PrivilegeCount;
        public LUID Luid;
        public UInt32 Attributes;
    }
}
