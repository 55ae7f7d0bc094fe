/*
 * Impersonation levels in Win32 order, so implicit values 0 to 3 match.
 */
namespace SmaPri.Server.JafUtil.win32api
{
    public enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,	// 匿名
        SecurityIdentification,	// 識別のみ
        SecurityImpersonation,
        SecurityDelegation
    }
}
