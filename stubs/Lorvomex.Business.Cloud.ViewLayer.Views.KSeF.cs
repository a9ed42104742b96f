// Stand-in for the host's KSeF views (Lorvomex.Business.Cloud.ViewLayer.Views.KSeF): the list of
// KSeF invoices.
using System.Windows.Controls;

namespace Lorvomex.Business.Cloud.ViewLayer.Views.KSeF
{
    public class KSeFCardIndexView : UserControl
    {
    }
}
