/*
 * Declaration operations for the UI use callbacks and bool checks. AskForDeclaration delivers its
 * answer through a callback. CanDeleteDeclarations and DeleteDeclarations take the same id
 * collection and return the same result type, so the check's outcome can be shown before deleting.
 * Several checks return bool so the caller can stop at a failed step.
 */
using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Results;
using Sage.PL.JPK.ApplicationLayer.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    /// <summary>
    /// Deklaracje w oknach aplikacji: wybór deklaracji do użycia, sprawdzenia przed utworzeniem
    /// e-deklaracji lub JPK, podgląd, usuwanie i zapis e-deklaracji do pliku.
    /// </summary>
    public interface IDeclarationsUIService
    {
        /// <summary>
        /// The chosen declaration's id reaches the caller through useDeclaration instead of a
        /// return value.
        /// </summary>
        void AskForDeclaration(DeclarationType declarationType, DateTime period, bool correction, Action<int> useDeclaration);

        bool ValidateDeclarationUse(int id, LinkFilterCriteria linkFilterCriteria);

        bool CheckUserHasEDeclarationsAccess(bool messageInfo = true);

        bool IsEdxLicensed(bool messageInfo = true);

        /// <summary>
        /// Takes the e-declaration id as a Guid, whereas IFkNavigator.ViewEDetails takes it as a
        /// string.
        /// </summary>
        void ViewEDetails(int declarationType, Guid eGuid);

        DeclarationsDeleteResults DeleteDeclarations(ICollection<int> declarationsIds);

        DeclarationsDeleteResults CanDeleteDeclarations(ICollection<int> declarationsIds);

        CanConfirmDeclarationResult CanConfirmDeclaration(int declarationId);

        void CheckJPKReportCanBeCreated(JpkExportParams exportParams);

        /// <summary>
        /// Takes the e-declaration guid as a string, while ShowEDeclaration and ViewEDetails take a
        /// Guid.
        /// </summary>
        bool CheckRequirementsForEDeclarationCreating(string strEDeclarationGuid, int declarationId, int declarationType, int declarationState);

        void ShowEDeclaration(Guid eDeclarationGuid, int declarationType);

        void ShowDeclaration(int declarationType, int declarationId);

        bool SaveEDeclarationToXmlFile(string declarationKey, int declarationId, Guid dataGuid, string xmlPath);
    }
}
