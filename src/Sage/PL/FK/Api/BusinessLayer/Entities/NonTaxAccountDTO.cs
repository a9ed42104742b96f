namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Konto niepodatkowe.
    /// </summary>
    public class NonTaxAccountDTO
    {
        public string Account { get; set; }
    }
}
