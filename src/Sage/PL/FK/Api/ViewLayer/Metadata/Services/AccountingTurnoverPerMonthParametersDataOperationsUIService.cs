using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów obrotów miesięcznych na kontach.
    /// </summary>
    public class AccountingTurnoverPerMonthParametersDataOperationsUIService : IDataOperationsService
    {
    }
}
