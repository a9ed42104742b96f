/*
 * Loads a declaration by id and checks that it carries the expected e-declaration guid. It then
 * writes the declaration to the given path with an XmlSerializer built for Declaration.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.Services
{
    /// <summary>
    /// Zapis e-deklaracji do pliku XML.
    /// </summary>
    public class DeclarationSerializerService : IDeclarationSerializerService
    {
        private readonly IDeclarationRepository _declarationRepository;

        public DeclarationSerializerService(IDeclarationRepository declarationRepository)
        {
            _declarationRepository = declarationRepository;
        }

        /// <summary>
        /// Throws when the declaration is not found or its e-declaration is not dataGuid.
        /// </summary>
        public void SerializeDeclarationToXml(string declarationKey, int declarationId, Guid dataGuid, string xmlPath)
        {
            var declaration = _declarationRepository.GetDeclaration(declarationId);
            // A missing declaration and a guid mismatch throw the same exception; declarationKey
            // is used only in its message.
            if (declaration == null || declaration.EDeclarationGuid != dataGuid)
            {
                throw new InvalidOperationException($"Nie znaleziono e-deklaracji {declarationKey} o identyfikatorze {dataGuid}.");
            }

            // The file is created only after the check passes, and File.Create overwrites any
            // existing file at that path.
            using var stream = File.Create(xmlPath);
            new XmlSerializer(typeof(Declaration)).Serialize(stream, declaration);
        }
    }
}
