namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces
{
    public interface IDeclarationModelProvider
    {
    }
}
