namespace Sage.PL.FK.Api.Interfaces.Args
{
    /// <summary>
    /// Konto, na którym nadawane lub usuwane są znaczniki.
    /// </summary>
    public class AccountMarkersOperationArgs
    {
        public int YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }
    }
}
