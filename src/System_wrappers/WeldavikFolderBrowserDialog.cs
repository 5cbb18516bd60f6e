/*
 * Forwards SelectedPath, ShowNewFolderButton and ShowDialog to one FolderBrowserDialog created in
 * the constructor, so callers can depend on IWeldavikFolderBrowserDialog instead of the Windows
 * Forms type.
 */
using ClrLib.Interfaces;
using System;
using System.Windows.Forms;

namespace ClrLib.System_wrappers
{
    /// <summary>
    /// Wraps FolderBrowserDialog behind IWeldavikFolderBrowserDialog; the owner must dispose it.
    /// </summary>
    public sealed class WeldavikFolderBrowserDialog : IWeldavikFolderBrowserDialog, IDisposable
    {
        private FolderBrowserDialog m_FolderBrowserDialog;

        public WeldavikFolderBrowserDialog()
        {
            m_FolderBrowserDialog = new FolderBrowserDialog();
        }

        public string SelectedPath
        {
            get { return m_FolderBrowserDialog.SelectedPath; }
            set { m_FolderBrowserDialog.SelectedPath = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return m_FolderBrowserDialog.ShowNewFolderButton; }
            set { m_FolderBrowserDialog.ShowNewFolderButton = value; }
        }

        public DialogResult ShowDialog()
        {
            // Blocks until the user closes the dialog; the result tells OK from Cancel, and
            // SelectedPath then holds the chosen folder.
            return m_FolderBrowserDialog.ShowDialog();
        }

        public void Dispose()
        {
            if (m_FolderBrowserDialog != null) m_FolderBrowserDialog.Dispose();
        }
    }
}
