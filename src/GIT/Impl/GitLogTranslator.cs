/*
 * Turns git log text into IGitCommit objects. TranslateLog cuts the text into one chunk per
 * commit, and TranslateSingleLogToRevision reads each chunk by fixed line position: id, author,
 * date, then the first message line.
 */
using ClrLib.GIT.Intf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ClrLib.GIT.Impl
{
    public static class GitLogTranslator
    {
        public static IList<IGitCommit> TranslateLog(string log)
        {
            List<IGitCommit> revisions = new List<IGitCommit>();

            // An entry starts only where a line starts with "commit "; git indents message lines.
            string[] singleLogFromGitCommand = Regex.Split(log, "^commit ", RegexOptions.Multiline);

            // When the text starts with "commit ", the split yields an empty first piece, and this
            // filter drops it.
            foreach (string singleLogFromGit in singleLogFromGitCommand.Where(entry => entry.Length > 0))
            {
                revisions.Add(TranslateSingleLogToRevision(singleLogFromGit));
            }

            return revisions;
        }

        public static IGitCommit TranslateSingleLogToRevision(string singleLog)
        {
            // Takes CRLF and LF line endings alike, as the process output is joined with
            // Environment.NewLine.
            string[] logLines = singleLog.Trim().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            
            // Chunks from TranslateLog already lack the prefix, but a chunk passed in directly may
            // still carry it.
            int commitIdIndex = logLines[0].StartsWith("commit ") ? "commit ".Length : 0;
            string commitId = logLines[0].Substring(commitIdIndex);
            string author = logLines[1].Substring("Author: ".Length).Trim();
            DateTime date = DateTime.Parse(logLines[2].Substring("Date: ".Length).Trim());

            string comment = null;
            // Only the first non-empty message line becomes the comment; for example, message
            // lines "Fix bug" and "Add test" give "Fix bug".
            if (logLines.Length > 3)
            {
                comment = logLines[3].Trim();
            }
            
            return new GitCommit(commitId, author, date, comment); 
        }
    }
}
