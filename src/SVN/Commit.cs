using System;
using System.Collections.Generic;

namespace ClrLib.SVN
{
    /// <summary>
    /// One revision as read from "svn log -v"; Files holds the changed paths below the branch.
    /// </summary>
    public class Commit
    {
        public string Author { get; set; }
        public string Email { get; set; }
        public DateTime Time { get; set; }
        public string Comment { get; set; }
        public int Revision { get; set; }
        public List<string> Files { get; } = new List<string>();
    }
}
