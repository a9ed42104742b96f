namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    public class AccountingTurnoverParameters
    {
    }
}
