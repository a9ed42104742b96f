using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.Module.Providers
{
    /// <summary>
    /// Provide list of data types supported in module as customisation.
    /// </summary>
    class FKCustomizationTypesProvider : ICustomizationTypesProvider
    {
        /// <summary>
        /// Data type names (== RootName of data)
        /// </summary>
        readonly string[] _customizationTypes = new string[]
        {
            "Contractor"
        };

        /// <summary>
        ///     Check if in data structure there is known data type
        /// </summary>
        /// <param name="dataXPath">Path to checked element</param>
        /// <returns></returns>
        public bool IsDataXPathSupported(string dataXPath)
        {
            // Only the first element of the path is compared with the supported names; whatever
            // follows it does not affect the result.
            var dataName = dataXPath.GetFirstElement();

            // The match is ordinal and case-sensitive, so "contractor" is not supported.
            return _customizationTypes.Any(x => string.Equals(x, dataName));
        }

        /// <summary>
        /// Gets the supported data names.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetSupportedDataNames()
        {
            // The internal array itself is returned, so a caller casting it back to an array could
            // change the supported names.
            return _customizationTypes;
        }
    }
}
