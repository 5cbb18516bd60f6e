/*
 * Declares conversion between XML filter elements and TreeView nodes in both directions, a
 * validity check before export, and building content from a product element.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ClrLib.ContentMapper;
using System.Windows.Forms;

namespace ClrLib.Util
{
    public interface ITreeViewSerializer
    {
        bool TreeStructureIsValidForExport(IEnumerable<TreeNode> tnCollection);
        TreeNodeCollection ConvertFromXElementToTreeViewCollection(IEnumerable<XElement> filtersGeneral, TreeNodeCollection tnCollection );
        XElement ConvertFromTreeViewCollectionToXElement(TreeNodeCollection tnCol);
        IContent GenerateIContentFromXml(XElement xmlProductNode);
    }
}
