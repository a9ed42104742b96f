namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces
{
    public interface IDeclarationModelProvider
    {
        /// <summary>
        /// Kojarzy model deklaracji T z kluczem formularza i wersji, np. "CIT-8E_4".
        /// </summary>
        void RegisterDeclarationModel<T>(string key);
    }
}
