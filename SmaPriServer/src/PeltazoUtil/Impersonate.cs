/*
 * Logs an account on with LogonUser and impersonates it on the calling thread from construction
 * until Dispose, which undoes the impersonation and closes the logon token; wrapping it in using
 * gives the thread back its own identity.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using SmaPri.Server.Authentication;

namespace SmaPri.Server.PeltazoUtil
{
    /// <summary>
    /// 偽装: logs the account on and acts as it until disposed.
    /// </summary>
    public class Impersonate : AuthManager, IDisposable
    {
        private IntPtr _token;
        private WindowsImpersonationContext _context;

        public Impersonate(string id, string pass, string domain)
        {
            if (!LogonUser(id, domain, pass, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out _token))
            {
                // A failed logon throws with the Win32 error code before any impersonation begins.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            _context = new WindowsIdentity(_token).Impersonate();
        }

        public void Dispose()
        {
            _context.Undo();
            CloseHandle(_token);
        }
    }
}
