/*
 * Mirrors the Windows TOKEN_MANDATORY_LABEL structure: one SID_AND_ATTRIBUTES holding a token's
 * integrity label.
 */
using System.Security;

namespace ClrLib.Util.IntegrityProcess
{
    internal struct TOKEN_MANDATORY_LABEL
    {
        public SID_AND_ATTRIBUTES Label;
    }
}
