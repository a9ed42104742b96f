namespace Sage.PL.FK.Api.Interfaces.Repositories.Telemetry
{
    public class Events
    {
    }
}
