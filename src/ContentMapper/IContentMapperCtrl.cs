/*
 * Declares the controller behind the content mapper UI: it lists import filters, imports contents
 * from a file, fills a TreeView from XML, saves the tree or exports it, and tracks the selected
 * content.
 */
using ClrLib.Controls.ContentMapper.Entities;
using ClrLib.Util;
using System.Collections.Generic;
using System.IO;

namespace ClrLib.ContentMapper
{
    public interface IContentMapperCtrl
    {
        ITreeViewSerializer TvXmlSerializer { set; get; }

        string[] GetFilter();
        void vSetContentOnTreeNodes(System.Windows.Forms.TreeNodeCollection treeNodeCollection, Stream xmlStream);
        List<IContent> ImportContents( string sPathToImportFile );
        string sGetPreviewPath(IContent content);

        bool bEvalLink(string contentUrl);
        /// <summary>
        /// vAccept has an item overload and a link-string overload; bEvalLink takes the same string
        /// form.
        /// </summary>
        void vAccept(IContent content);
        void vAccept(string contentUrl);

        void vSaveTreeNodes(System.Windows.Forms.TreeNodeCollection treeNodeCollection);
        void vSaveTreeNodes(System.Windows.Forms.TreeNodeCollection treeNodeCollection, IMappingFile sExportFile);       

        IContent SelectedContent { get; set; }
        bool boLastFilterNodeIsTag { get; }

        bool boSupportImport();

        bool boHideExtraData { get; }
        Dictionary<string, string> GetImportedFileInfo();

        void ExportToArd(System.Windows.Forms.TreeNodeCollection treeNodeCollection, string sExportFileName );

        /// <summary>
        /// The command is passed as an int, not as CommandType.
        /// </summary>
        void ExtendContentWithSpecificData(List<IContent> contentToExtend, int dCommand);
    }
}
