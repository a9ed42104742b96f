using System;
using System.Collections.Generic;
using System.Threading;
using Lorvomex.Common.Defs;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Results;
using Sage.PL.JPK.ApplicationLayer.Domain;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Deklaracje, ich e-dokumenty (e-deklaracje i raporty JPK) oraz prawa i licencje do nich.
    /// </summary>
    public interface IDeclarationsService
    {
        bool CheckUserHasEDeclarationsAccess();

        bool RDFDeclarationsLicenced();

        bool CheckPermissionToRDFModuleAccess();

        bool CheckPermissionToJPKAccess();

        /// <summary>
        /// Czy użytkownik ma dostęp do raportów JPK (prawo do JPK).
        /// </summary>
        bool CheckUserHasJPKReportsAccess();

        bool CheckPermissionToJPKDelete();

        Declaration GetDeclaration(int declarationId);

        DeclarationType GetDeclarationTypeForJPKReportType(ReportType reportType);

        bool CheckEDeclarationExistsByGuid(Guid eDeclarationGuid);

        /// <summary>
        /// Usuwa e-dokument o identyfikatorze; false, gdy go nie ma.
        /// </summary>
        bool DeleteDeclaration(IIdentifier identifier);

        void SaveStatusEDeclaration(int declarationId, int declarationState);

        CanConfirmDeclarationResult CanConfirmDeclaration(int declarationId);

        /// <summary>
        /// Sprawdza, co nie pozwala usunąć każdej z deklaracji; nic nie usuwa.
        /// </summary>
        DeclarationsDeleteResults CanDeleteDeclarations(ICollection<int> declarationsIds, IProgress<int> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Usuwa deklaracje wraz z ich e-dokumentami.
        /// </summary>
        DeclarationsDeleteResults DeleteDeclarations(ICollection<int> declarationsIds, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
