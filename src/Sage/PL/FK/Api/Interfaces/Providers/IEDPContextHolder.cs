using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces.Providers
{
    /// <summary>
    /// Dane, którymi wypełniany jest nowy wpis EDP.
    /// </summary>
    public interface IEDPContextHolder
    {
        EDPEntryCardIndexDTO GetEDPContext();
    }
}
