// Stand-in for the host's metadata services (Sage.PL.Common.Metadata.API.Services).
using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.API.Services
{
    public interface ICustomizationTypesProvider
    {
        bool IsDataXPathSupported(string dataXPath);

        IEnumerable<string> GetSupportedDataNames();
    }
}
