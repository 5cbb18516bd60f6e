/*
 * Declares a parser yielding mapping products and a compatibility check.
 */
using System.Collections.Generic;

namespace ClrLib.Interfaces
{
    public interface IMappingFileParser
    {
        List<IMappingProduct> GetProducts();
        bool boFileCompatible();
    }
}
