using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Views;

namespace Sage.PL.FK.Api.ApplicationLayer.Export
{
    public class JpkMarkersTreeListCardIndexExport : ITreeListCardIndexExport<AccountsMarkersTreeCardIndexView, AccountsMarkersParameters>
    {
    }
}
