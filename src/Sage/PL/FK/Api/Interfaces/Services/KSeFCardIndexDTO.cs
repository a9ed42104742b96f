namespace Sage.PL.FK.Api.Interfaces.Services
{
    public class KSeFCardIndexDTO
    {
    }
}
