// Stand-in for the host's Lorvomex.Business.Cloud.ViewLayer.Views.KSeF contracts.
namespace Lorvomex.Business.Cloud.ViewLayer.Views.KSeF
{
    public class KSeFCardIndexView
    {
    }
}
