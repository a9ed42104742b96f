namespace Sage.PL.FK.Api.Interfaces.Providers
{
    public interface IEDPContextHolder
    {
    }
}
