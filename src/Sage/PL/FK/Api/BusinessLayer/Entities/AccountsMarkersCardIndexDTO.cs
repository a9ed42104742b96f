namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounts markers list.
    /// </summary>
    public class AccountsMarkersCardIndexDTO
    {
    }
}
