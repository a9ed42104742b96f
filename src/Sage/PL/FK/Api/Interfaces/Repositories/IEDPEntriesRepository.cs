namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    public interface IEDPEntriesRepository
    {
        /// <summary>
        /// Usuwa wpisy EDP, których Id zwraca podzapytanie SQL.
        /// </summary>
        void Delete(string idSubquery);
    }
}
