/*
 * Declares the content mapper's item as one flat record of mostly string product, dimension and
 * pipe fields plus price, a command kind and a diff state. It also offers XML export, search,
 * cloning and grid-cell lookup. The two enums supply the kinds and states an item carries.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;

namespace ClrLib.ContentMapper
{
    /// <summary>
    /// No member has an explicit value, so each takes its position: BE is 0, notSupported is 12 and
    /// LI is 20. Inserting or reordering a member shifts every later number, which matters wherever
    /// the value is stored or compared as an integer.
    /// </summary>
    public enum CommandType
    {
        BE,
        CH,
        DI,
        H1,
        HV,
        K5,
        K6,
        SS,
        TP,
        VA,
        VaDrinkingWater,
        UFH,
        notSupported,
        BF,
        DiUnderFloorHeating,
        SsUnderfloorHeating,
        FL,
        GA,
        SW,
        DiPipeObject,
        LI,
    }

    /// <summary>
    /// The default value of this enum is Added (0), not None, so an unset field of this type reads
    /// as Added.
    /// </summary>
    public enum DifType {
        Added,
        Deleted,
        Changes,
        None
        
    }

    public interface IContent
    {
        string sId { get; set; }
        string sIndex { get; set; }
        string sIndexInSource { get; set; }
        string sDescription { get; set; }
        string sExtraData { get; set; }
        string sLongText { get; set; }
        decimal dPrice { get; set; }
        string sUnit { get; set; }
        decimal dNrPerPacket { get; set; }
        string sInternSymbol { get; set; }
        string sExternInfo { get; set; }
        string sExternSymbol { get; set; }
        CommandType CommandType { get; set; }
        string sPathInView { get; set; }
        string sDnIn { get; set; }
        string sDiIn { get; set; }
        string sDnOut { get; set; }
        string sDiOut { get; set; }
        string sDnBranch { get; set; }
        string sDiBranch { get; set; }
        string sDn { get; set; }
        string sDi { get; set; }
        string sLength { get; set; }
        string sInsertionDepth { get; set; }
        string sOffSet { get; set; }
        string sAngle { get; set; }
        string sLengthStart { get; set; }
        string sLengthEnd { get; set; }
        string sLengthBranch { get; set; }
        string sMaterialId { get; set; }
        string sFabricatId { get; set; }
        string sDimensionLength { get; set; }
        string sDimensionWidth { get; set; }
        string sDimensionDiameter { get; set; }
        string sType { get; set; }
        string sFormula { get; set; }
        string sRadius { get; set; }
        /// <summary>
        /// The property is get-only, but callers can still change the dictionary it returns.
        /// </summary>
        Dictionary<int, string> SpecificData { get; }
        DifType DifType { get; set; }

        string sDifType { get; }

        XElement ToXml();
        /// <summary>
        /// Every object already has ToString, so this line adds no new requirement on implementers.
        /// </summary>
        string ToString();

        bool boQuery(string sSearchId, string sSearchDescription, string sSearchExtraData);

        void SetSpecificData(string name, string value, int fieldNr);

        string getSpecificData(string name);

        IContent Clone();
        string getCellContentByColumn(DataGridViewColumn col);
    }
}
