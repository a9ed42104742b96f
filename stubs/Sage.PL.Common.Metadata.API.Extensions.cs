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
    }
}
