using Sage.PL.Database.Interfaces;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium wierszy <typeparamref name="TDto"/> przechowywanych w tabeli encji
    /// <typeparamref name="TEntity"/>; w bazie modułu wiersz DTO jest zapisany wprost.
    /// </summary>
    public class GenericRepositoryWithDtoMapping<TDto, TEntity> : GenericRepository<TDto> where TDto : class
    {
        public GenericRepositoryWithDtoMapping(IConnectionStringProvider connectionStringProvider)
            : base(connectionStringProvider)
        {
        }
    }
}
