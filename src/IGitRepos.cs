/*
 * Declares git command execution against a settable local repository path; both methods demand
 * full trust of their callers.
 */
using System.Security.Permissions;

namespace ClrLib
{
    public interface IGitRepos
    {
        string m_sLocalPath { set; get; }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        string sCommand(string sCommand);

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        string sCommandOutput(string sCommand);
    }
}
