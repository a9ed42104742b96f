// Stand-in for the host's Sage.PL.JPK.ViewLayer.Services contracts.
using Sage.PL.JPK.ApplicationLayer.Interface;
namespace Sage.PL.JPK.ViewLayer.Services
{
    public class JpkExportUIService : IJpkExportUIService
    {
    }

    public class JpkParametersUIService : IJpkParametersUIService
    {
    }
}
