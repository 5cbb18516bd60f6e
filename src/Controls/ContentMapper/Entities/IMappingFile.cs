/*
 * Declares XML loading, saving and navigation over a tree of filter elements holding product
 * elements, looked up by id or by element, one level up or down.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ClrLib.ContentMapper;
using System.Collections;

namespace ClrLib.Controls.ContentMapper.Entities
{
    //content mapping file containing all filters and products from a brand
    public interface IMappingFile
    {
        int iFiltersDepthOfStructure { get; }
        
        void vLoad(XElement xElement);

        IEnumerable<XElement> FiltersGeneral { get; }
        XElement FirstFilterGeneral { get; }

        void vSave();
        void vSave(string sPathToSave);
        
        /// <summary>
        /// addContent takes the concrete Content class, while addContentToRoot takes any IContent.
        /// </summary>
        void addContent(Content newContent);
        void addContentToRoot(IContent newContent);
        List<IContent> StringToContent(string sXml);

        void vCorrectFloatValues();

        IEnumerable<XElement> getProduct(string sId, string sManufacturer);

        List<IContent> GetProducts();

        XElement GetFilter( string sId );

        List<XElement> GetChildFiltersNextLevel( string sId );

        /// <summary>
        /// Same lookup as above, keyed by the parent element itself instead of its id.
        /// </summary>
        List<XElement> GetChildFiltersNextLevel(XElement parent);

        XElement GetFilterPreviousLevel(XElement filterElement);
        List<XElement> GetChildProductsNextLevel( XElement parent );

        List<XElement> GetProductsOfFilter( string sId );
    }
}
