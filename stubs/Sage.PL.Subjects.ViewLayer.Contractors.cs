// Stand-in for the host's Sage.PL.Subjects.ViewLayer.Contractors contracts.
namespace Sage.PL.Subjects.ViewLayer.Contractors
{
    public class ChecksArchiveMainView
    {
    }
}
