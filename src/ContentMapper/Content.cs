using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ClrLib.ContentMapper
{

    /// <summary>
    /// Content class with common produkt information
    /// </summary>
    [  TypeConverter(typeof(ExpandableObjectConverter))]
    public class Content : IContent
    {
        /// <summary>
        /// Unique ID (either intern or extern produkt id) 
        /// </summary>
        public string sId { get; set; }

        /// <summary>
        /// Index in the product list (may be different from the list index)
        /// </summary>
        public string sIndex { get; set; }

        /// <summary>
        /// Index in the supplier list (may be different from the list index)
        /// </summary>
        public string sIndexInSource { get; set; }

        /// <summary>
        /// Description for the product
        /// </summary>
        public string sDescription { get; set; }

        /// <summary>
        /// additional information for printing (last column)
        /// </summary>
        public string sExtraData { get; set; }

        /// <summary>
        /// Longtext for the product
        /// </summary>
        public string sLongText { get; set; }
        /// <summary>
        /// Price for product
        /// </summary>
        public decimal dPrice { get; set; }

        /// <summary>
        /// Unit for Price etc. (m,kg or piece)
        /// </summary>
        public string sUnit { get; set; }

        /// <summary>
        /// Number of pices per packet if on piece price is the base
        /// </summary>
        public decimal dNrPerPacket { get; set; }

        /// <summary>
        /// intern productId
        /// </summary>
        public string sInternSymbol { get; set; }

        /// <summary>
        /// Info about the external productId (ie. EAN-Number)
        /// </summary>
        public string sExternInfo { get; set; }

        /// <summary>
        /// External Productid (ie EAN)
        /// </summary>
        public string sExternSymbol { get; set; }

        public string sPathInView { get; set; }
        

        // =======================================================================
        // ========= Construktoren ===============================================
        // =======================================================================
        /// <summary>
        /// empty construktor
        /// </summary>
        public Content()
        {
            sId               = "";
            sIndex            = "";
            sIndexInSource    = "";
            sDescription      = "";
            sExtraData        = "";
            sLongText         = "";
            dPrice            = 0;
            sUnit             = "";
            dNrPerPacket      = 0;
            sInternSymbol     = "";
            sExternInfo       = "";
            sExternSymbol     = "";
        }

        /// <summary>
        /// Construktor with only core values
        /// </summary>
        /// <param name="sNewId">product ID</param>
        /// <param name="sNewIndex">Index in list</param>
        /// <param name="sNewDesc">description</param>
        public Content(string sNewId,
                       string sNewIndex,
                       string sNewDesc
            , string sNewExtraData = "", string sNewLongText = "", decimal sNewPrice = 0, decimal sNewNrPerPacket = 0, string sNewUnit = "")
        {
            sId               = sNewId;
            sIndex            = sNewIndex;
            sDescription      = sNewDesc;
            sExtraData        = sNewExtraData;
            sLongText         = sNewLongText;
            dPrice            = sNewPrice;
            dNrPerPacket      = sNewNrPerPacket;
            sUnit             = sNewUnit;

            sInternSymbol     = "";
            sExternInfo       = "";
            sExternSymbol     = "";
            sIndexInSource    = "";
            // The empty constructor leaves DifType and CommandType at their enum defaults; this
            // one sets them explicitly.
            DifType = DifType.None;
            CommandType = CommandType.notSupported;
        }

        /// <summary>
        /// Construktor filled by XML element with content
        /// </summary>
        /// <param name="xml">fill information by XML element</param>
        public Content(XElement xml)
        {
            sId          = getContentValue(xml.Attribute("Id"));
            sIndex       = getContentValue(xml.Attribute("Index"));
            sIndexInSource = getContentValue(xml.Element("IndexInSource"));
            sDescription = getContentValue(xml.Element("Description"));
            // The Producer element fills sExtraData, matching the name ToXml writes.
            sExtraData   = getContentValue(xml.Element("Producer"));
            sLongText    = getContentValue(xml.Element("Longtext"));
            // An empty or missing Price element converts to 0; text that is not a number throws.
            dPrice       = getDecimalValue(xml.Element("Price"));
            dNrPerPacket = getDecimalValue(xml.Element("NumberPerPacket"));
            // Unlike the other fields this needs the NumberPerPacket element and its Unit
            // attribute to be present, otherwise it throws.
            sUnit        = xml.Element("NumberPerPacket").Attribute("Unit").Value;

            sInternSymbol = getContentValue(xml.Element("InternSymbol"));
            sExternInfo   = getContentValue(xml.Element("ExternInfo"));
            sExternSymbol = getContentValue(xml.Element("ExternSymbol"));
            DifType = DifType.None;
            CommandType = CommandType.notSupported;
        }

        /// <summary>
        /// Map Attribute content to string
        /// </summary>
        private string getContentValue(XAttribute xAttrib)
        {
            if(xAttrib==null)
            {
                return "";
            }
            return xAttrib.Value;
        }

        /// <summary>
        /// Map Element content to a number, read culture-invariant as ToXml writes it; empty is 0
        /// </summary>
        private decimal getDecimalValue(XElement xElem)
        {
            string value = getContentValue(xElem);
            return value == "" ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Map Element content to string
        /// </summary>
        private string getContentValue(XElement xElem)
        {
            if(xElem == null)
            {
                return "";
            }
            return xElem.Value;
        }


        //=====================================================================
        //============= Serveice ==============================================
        //=====================================================================

        /// <summary>
        /// Legacy - represent content by a xml element 
        /// </summary>
        /// <returns>XML element representing the content</returns>
        public XElement ToXml()
        {
            // Element names match those read by the XElement constructor, so a record survives
            // export and import.
            return new XElement("Product",
                    new XAttribute("Id", sId),
                    new XAttribute("Index", sIndex),
                    new XElement("IndexInSource", sIndexInSource),
                    new XElement("Producer", sExtraData),
                    new XElement("Description", sDescription),
                    new XElement("Longtext", sLongText),
                    new XElement("Price", dPrice),
                    new XElement("NumberPerPacket", dNrPerPacket, new XAttribute("Unit", sUnit)),
                    new XElement("InternSymbol", sInternSymbol),
                    new XElement("ExternSymbol", sExternSymbol),
                    new XElement("ExternInfo", sExternInfo)
                );
        }
        /// <summary>
        /// Override standart function for representation as text
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return sDescription;
        }

        /// <summary>
        /// Check if current element fit the search key (id and descsription)
        /// </summary>
        /// <param name="sSearchId">id querry key</param>
        /// <param name="sSearchDescription">description querry key</param>
        /// <returns></returns>
        public bool boQuery(string sSearchId, string sSearchDescription, string sSearchExtraData)
        {
            // All three keys must match; an empty key matches anything.
            return boQuery(sId, sSearchId) && boQuery(sDescription, sSearchDescription) && boQuery(sExtraData, sSearchExtraData);
        }

        /// <summary>
        /// Search in text field key
        /// </summary>
        /// <param name="sFieldText">field taxt in product</param>
        /// <param name="sSearchText">search text from user input</param>
        /// <returns></returns>
        private bool boQuery(string sFieldText, string sSearchText)
        {
            // list with all searchkeys
            List<string> splitStrings = new List<string>();

            int nCloseQuote = 0;
            int nOpenQuote = sSearchText.IndexOf('"', nCloseQuote);

            //Go trough all searchkeys in quotes
            while (nOpenQuote >= 0)
            {
                //search only if not the last letter
                if (nOpenQuote < sSearchText.Length - 1)
                {
                    //search ending quote
                    nCloseQuote = sSearchText.IndexOf('"', nOpenQuote+1);
                    if (nCloseQuote >= 0)
                    {
                        //key term in quotes
                        string sSearchPartOfText = sSearchText.Substring(nOpenQuote + 1, nCloseQuote - nOpenQuote - 1);
                        //add to list
                        splitStrings.Add(sSearchPartOfText.ToLower());
                        //remove searchkey between its quotes from searchstring; the same text
                        //elsewhere stays
                        if (sSearchPartOfText.Length > 0)
                            sSearchText = sSearchText.Remove(nOpenQuote + 1, sSearchPartOfText.Length);
                        // search next opening quote
                        nOpenQuote = sSearchText.IndexOf('"', nOpenQuote + 2);
   
                    }
                    else nOpenQuote = -1;
                }
                else nOpenQuote = -1;

            }
            //Remove the search quotes
            sSearchText = sSearchText.Replace("\"", "");

            //add the remainder wit space separated words to searchkeys
            splitStrings.AddRange(sSearchText.ToLower().Split(' '));

            //go trough all searchkeys and check if included in corresponding field
            foreach (string sSearchKey in splitStrings)
            {
                // Blank keys from double spaces are skipped rather than failing the match.
                if (!string.IsNullOrWhiteSpace(sSearchKey) && !sFieldText.ToLower().Contains(sSearchKey))
                    return false;
            }

            return true;
        }

        public string getSpecificData(string name)
        {
            throw new NotImplementedException();
        }

        public void SetSpecificData(string name, string value, int fieldNr)
        {
            throw new NotImplementedException();
        }


        // Interface functions and variables
        #region IContent interface



        public string sRadius
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Get All SpecificData from content
        /// </summary>
        public Dictionary<int, string> SpecificData
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Make a copy of current content
        /// </summary>
        /// <returns></returns>
        public IContent Clone()
        {
            // A shallow copy; since all fields are strings, decimals or enums, changing the copy
            // leaves the original unchanged.
            return (Content)this.MemberwiseClone();
        }



        string IContent.sDnIn
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDiIn
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDnOut
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDiOut
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDnBranch
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDiBranch
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDn
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sDi
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sLength
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sInsertionDepth
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sOffSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sAngle
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sLengthStart
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sLengthEnd
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        string IContent.sLengthBranch
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sMaterialId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sFabricatId
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sDimensionLength
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sDimensionWidth
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sDimensionDiameter
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sType
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string sFormula
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public DifType DifType { get; set; }

        /// <summary>
        /// Short marker for the difference state; None and any other value show "=".
        /// </summary>
        public string sDifType
        {
            get
            {
                switch (this.DifType)
                {
                    case DifType.Added:
                        return "+";
                    case DifType.Changes:
                        return "<>";
                    case DifType.Deleted:
                        return "-";
                    default:
                        return "=";

                }
            }
        }


        public CommandType CommandType { get; set; }


        /// <summary>
        /// map content value to the column with the property's name
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public string getCellContentByColumn(DataGridViewColumn col)
        {
            // Maps a grid column to the property with the same name as the column; no such
            // property gives null.
            string propertyName = col.Name;
            Type type = GetType();
            if (type.GetProperty(propertyName) == null) { return null; }
            var val = type.GetProperty(propertyName).GetValue(this, null);
            // Properties that are not strings, such as dPrice, give their value as text; a null
            // value gives "".
            return Convert.ToString(val);
        }



        #endregion
    }


}
