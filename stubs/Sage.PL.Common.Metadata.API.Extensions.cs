// Stand-in for the host's metadata extensions (Sage.PL.Common.Metadata.API.Extensions).
using System;
using System.Linq;

namespace Sage.PL.Common.Metadata.API.Extensions
{
    public static class XPathExtensions
    {
        /// <summary>
        /// The first element name of a data XPath ("Contractor/Name" gives "Contractor").
        /// </summary>
        public static string GetFirstElement(this string dataXPath)
        {
            return dataXPath?.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        }

        /// <summary>
        /// A data XPath from the data's root name and the elements below it ("Data", "Name" gives
        /// "Data/Name").
        /// </summary>
        public static string JoinWithRoot(this string rootName, params string[] elements)
        {
            return string.Join("/", new[] { rootName }.Concat(elements));
        }
    }
}
