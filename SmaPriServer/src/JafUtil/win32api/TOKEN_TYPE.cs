/*
 * Win32 token kinds; numbering starts at 1 to match the native values.
 */
namespace SmaPri.Server.JafUtil.win32api
{
    public enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation = 2
    }
}
