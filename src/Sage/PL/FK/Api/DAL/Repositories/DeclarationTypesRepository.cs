namespace Sage.PL.FK.Api.DAL.Repositories
{
    public class DeclarationTypesRepository
    {
    }
}
