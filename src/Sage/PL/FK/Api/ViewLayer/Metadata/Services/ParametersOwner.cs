using System.Xml.Linq;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// The list that confirmed parameters belong to: the one whose id their Uid holds.
    /// </summary>
    internal class ParametersOwner : IUniqueElement
    {
        public ParametersOwner(string parameters)
        {
            UniqueId = (string)XElement.Parse(parameters).Element("Uid");
        }

        public string UniqueId { get; set; }
    }
}
