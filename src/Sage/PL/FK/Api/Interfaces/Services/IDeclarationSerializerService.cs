using System;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    public interface IDeclarationSerializerService
    {
        /// <summary>
        /// Zapisuje e-deklarację dataGuid deklaracji declarationId do pliku XML xmlPath.
        /// </summary>
        void SerializeDeclarationToXml(string declarationKey, int declarationId, Guid dataGuid, string xmlPath);
    }
}
