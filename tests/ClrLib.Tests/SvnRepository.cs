using ClrLib.OS;

/// <summary>
/// A Subversion repository of the test's own, made with svnadmin in a temp folder: Server is the
/// file:// URL of its parent folder, and the repository "repo" holds trunk and branches.
/// </summary>
internal sealed class SvnRepository : IDisposable
{
    private readonly FileSystem.TempDir m_dir = new FileSystem.TempDir();

    public SvnRepository()
    {
        Run("svnadmin", "create \"" + System.IO.Path.Combine(m_dir.Path, "repo") + "\"");
        Run("svn", $"mkdir -q -m init {Url}/trunk {Url}/branches");
    }

    public string Path => m_dir.Path;
    public string Server => "file://" + m_dir.Path;
    public string Url => Server + "/repo";

    /// <summary>
    /// Runs a Subversion command line tool for setting up or checking, failing on any error.
    /// </summary>
    public static string Run(string program, string args, string workingDir = null)
    {
        var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(program, args)
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = workingDir ?? ""
        });
        string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0)
            throw new InvalidOperationException(program + " " + args + ": " + output);
        return output;
    }

    public string CheckOut(string branch, string name)
    {
        string target = System.IO.Path.Combine(m_dir.Path, name);
        Run("svn", $"checkout -q {Url}/{branch} \"{target}\"");
        return target;
    }

    public void Dispose() => m_dir.Dispose();
}
