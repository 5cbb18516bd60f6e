namespace ClrLib.SVN
{
    /// <summary>
    /// A local file and the folder below the branch, separated by backslashes, that it is committed
    /// into.
    /// </summary>
    public class SubversionCommitInfo
    {
        public string SubversionPath { get; set; }
        public string LocalPath { get; set; }
    }
}
