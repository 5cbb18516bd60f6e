/*
 * Mirrors the Windows TOKEN_TYPE values that separate primary tokens from impersonation tokens.
 */
namespace ClrLib.Util.IntegrityProcess
{
    internal enum TOKEN_TYPE
    {
        TokenPrimary = 0x1,
        TokenImpersonation = 0x2
    }
}
