namespace Sage.PL.FK.Api.Interfaces.Repositories.Telemetry
{
    /// <summary>
    /// Ile razy telemetria odnotowuje zdarzenie danego rodzaju.
    /// </summary>
    public static class Events
    {
        public const int FinancialStatementsView = 100;
    }
}
