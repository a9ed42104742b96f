// Stand-in for the host's metadata extensions (Sage.PL.Common.Metadata.API.Extensions): data paths
// and the XML of a popup's data.
using System;
using System.Linq;
using System.Xml.Linq;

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

    public static class XmlExtensions
    {
        /// <summary>
        /// The XML document a popup's data text holds.
        /// </summary>
        public static XDocument GetXDocument(this string data)
        {
            return XDocument.Parse(data);
        }

        /// <summary>
        /// The child element of that name; throws when there is none, naming the element.
        /// </summary>
        public static XElement GetElement(this XContainer container, string name)
        {
            return container.Element(name) ?? throw new InvalidOperationException("Brak elementu " + name + ".");
        }
    }
}
