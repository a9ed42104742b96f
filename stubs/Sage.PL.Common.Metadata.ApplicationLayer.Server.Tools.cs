// Stand-in for the host's metadata tools (Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools): the
// wrapper of a simple value that a metadata field is.
namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools
{
    public interface ISimpleTypeWrapper<T>
    {
        T Value { get; }
    }
}
