/*
 * Read-only view of one git commit: id, author, message and time.
 */
using System;

namespace ClrLib.GIT.Intf
{
    public interface IGitCommit
    {
        string Id { get; }

        string Author { get; }

        string Comment { get; }

        DateTime Time { get; }
    }
}
