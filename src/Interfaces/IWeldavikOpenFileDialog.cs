/*
 * Declares a file open dialog. It is IDisposable, so dispose it after use; FileNames is get-only,
 * so callers read it but cannot assign it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ClrLib.Interfaces 
{
    public interface IWeldavikOpenFileDialog : IDisposable 
    {
        public bool Multiselect { get; set; }
        public bool AddExtension { get; set; }
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        public IList<string> FileNames { get; }
        public string DefaultExt { get; set; }
        DialogResult ShowDialog();
    }
}
