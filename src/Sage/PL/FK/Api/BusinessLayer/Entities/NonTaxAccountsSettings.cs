namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    public class NonTaxAccountsSettings
    {
    }
}
