// Stand-in for the JPK module's UI services (Sage.PL.JPK.ViewLayer.Services).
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
