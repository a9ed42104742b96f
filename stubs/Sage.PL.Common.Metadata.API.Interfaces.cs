// Stand-in for the host's metadata contracts (Sage.PL.Common.Metadata.API.Interfaces).
namespace Sage.PL.Common.Metadata.API.Interfaces
{
    public interface IXFactoryResolver
    {
        object GetXFactory();
    }
}
