using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.ViewLayer.Views;

namespace Sage.PL.FK.Api.ApplicationLayer.Export
{
    public class AccountingTurnoversTreeListCardIndexExport : ITreeListCardIndexExport<AccountingTurnoversTreeCardIndexView, Sage.PL.FK.Api.Interfaces.Metadata.DTO.AccountingTurnoverParameters>
    {
    }
}
