/*
 * Answers permission and licence questions about declarations, and deletes declarations together
 * with their linked e-documents. Permission checks pass fixed access strings to SafeVerifyAccess.
 * The licence check asks the licencing manager for the RDF module. Declaration rows come from the
 * repository. E-documents are looked up by GUID in the documents system and removed through the
 * documents wizard. DeleteDeclarations does not check obstacles itself, so a caller wanting them
 * honoured runs CanDeleteDeclarations first and passes on only the ids it leaves deletable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lorvomex.Common.Defs;
using Sage.PL.Documents;
using Sage.PL.DocumentsSystem.Services;
using Sage.PL.DocumentsSystem.UI;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Results;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.JPK.ApplicationLayer.Domain;
using Sage.PL.OnlineLicencing.Interfaces;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Deklaracje z bazy i ich e-dokumenty (e-deklaracje i raporty JPK) z systemu dokumentów.
    /// </summary>
    public class DeclarationsService : IDeclarationsService
    {
        /// <summary>
        /// Module code looked up by RDFDeclarationsLicenced; any non-null licence counts as
        /// licensed.
        /// </summary>
        private const string RDFModuleCode = "RDF";
        /// <summary>
        /// Access strings passed unchanged to SafeVerifyAccess by the permission checks below. Each
        /// maps the same right code under two keys.
        /// </summary>
        private const string EDeclarationsAccess = "{'Lorvomex':'EDEKLARACJE','LorvomexERP':'EDEKLARACJE'}";
        private const string RDFModuleAccess = "{'Lorvomex':'RDF','LorvomexERP':'RDF'}";
        private const string JPKAccess = "{'Lorvomex':'JPK_GEN','LorvomexERP':'JPK_GEN'}";
        private const string JPKDeleteAccess = "{'Lorvomex':'JPK_USU','LorvomexERP':'JPK_USU'}";
        private const string ApprovedDeleteAccess = "{'Lorvomex':'DEK_USU_ZATW','LorvomexERP':'DEK_USU_ZATW'}";

        private readonly IDeclarationRepository _declarationRepository;
        private readonly IPermissionsManager _permissionsManager;
        private readonly ILicencingManager _licencingManager;

        public DeclarationsService(IDeclarationRepository declarationRepository, IPermissionsManager permissionsManager, ILicencingManager licencingManager)
        {
            _declarationRepository = declarationRepository;
            _permissionsManager = permissionsManager;
            _licencingManager = licencingManager;
        }

        /// <summary>
        /// Besides answering callers directly, this gates deletion of declarations that carry an
        /// e-declaration GUID in GetDeleteObstacle.
        /// </summary>
        public bool CheckUserHasEDeclarationsAccess()
        {
            return _permissionsManager.SafeVerifyAccess(EDeclarationsAccess);
        }

        public bool RDFDeclarationsLicenced()
        {
            return _licencingManager.GetModuleLicence(RDFModuleCode) != null;
        }

        public bool CheckPermissionToRDFModuleAccess()
        {
            return _permissionsManager.SafeVerifyAccess(RDFModuleAccess);
        }

        public bool CheckPermissionToJPKAccess()
        {
            return _permissionsManager.SafeVerifyAccess(JPKAccess);
        }

        /// <summary>
        /// Reports access is the same right as JPK generation, so both methods always agree.
        /// </summary>
        public bool CheckUserHasJPKReportsAccess()
        {
            return CheckPermissionToJPKAccess();
        }

        /// <summary>
        /// Used by GetDeleteObstacle for declarations that have a JPK GUID.
        /// </summary>
        public bool CheckPermissionToJPKDelete()
        {
            return _permissionsManager.SafeVerifyAccess(JPKDeleteAccess);
        }

        public Declaration GetDeclaration(int declarationId)
        {
            return _declarationRepository.GetDeclaration(declarationId);
        }

        /// <summary>
        /// Only the two JPK_V7 report types map to a declaration type. Any other value throws
        /// instead of falling back to a default.
        /// </summary>
        public DeclarationType GetDeclarationTypeForJPKReportType(ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Jpk_V7M:
                    return DeclarationType.VAT7;
                case ReportType.Jpk_V7K:
                    return DeclarationType.VAT7K;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportType), reportType, "Raport JPK bez deklaracji.");
            }
        }

        /// <summary>
        /// True when the documents system returns at least one document for the GUID.
        /// </summary>
        public bool CheckEDeclarationExistsByGuid(Guid eDeclarationGuid)
        {
            return GetDocuments(new CIdentifier(eDeclarationGuid)).Any();
        }

        public bool DeleteDeclaration(IIdentifier identifier)
        {
            // With no documents found, the method returns false and the wizard is never called.
            // DeleteDeclarations uses this to tell whether an e-document was removed.
            var documents = GetDocuments(identifier);
            if (!documents.Any())
            {
                return false;
            }

            // The CResult is only given a description and is not read afterwards. So true means
            // documents were handed to the wizard for deletion.
            DocumentsWizardService.PerformDeleteDocuments(new CResult("Usuwanie dokumentów"), documents);
            return true;
        }

        public void SaveStatusEDeclaration(int declarationId, int declarationState)
        {
            _declarationRepository.SaveState(declarationId, declarationState);
        }

        public CanConfirmDeclarationResult CanConfirmDeclaration(int declarationId)
        {
            // CanConfirm is set true only when the declaration exists and IsApproved finds its
            // State zero. Each other case returns a message instead.
            var declaration = _declarationRepository.GetDeclaration(declarationId);
            if (declaration == null)
            {
                return new CanConfirmDeclarationResult { Message = NotFound(declarationId) };
            }

            if (IsApproved(declaration))
            {
                return new CanConfirmDeclarationResult { Message = "Deklaracja jest już zatwierdzona." };
            }

            return new CanConfirmDeclarationResult { CanConfirm = true };
        }

        /// <summary>
        /// A declaration with an obstacle is marked Skipped, one that is not found Error; the rest
        /// stay Default and may be deleted.
        /// </summary>
        public DeclarationsDeleteResults CanDeleteDeclarations(ICollection<int> declarationsIds, IProgress<int> progress, CancellationToken cancellationToken)
        {
            // Every id gets one result entry until cancellation stops the loop.
            var results = new DeclarationsDeleteResults();
            foreach (var declarationId in declarationsIds)
            {
                // Cancellation is checked before each id; the results gathered so far are returned
                // with Aborted set.
                if (cancellationToken.IsCancellationRequested)
                {
                    results.Aborted = true;
                    break;
                }

                var result = new DeclarationDeleteResult { DeclarationId = declarationId };
                var declaration = _declarationRepository.GetDeclaration(declarationId);
                if (declaration == null)
                {
                    result.DeleteStatus = DeclarationDeleteStatus.Error;
                    result.Message = NotFound(declarationId);
                }
                else
                {
                    result.DeclarationName = declaration.Name;
                    result.EDeclarationGuid = declaration.EDeclarationGuid;
                    result.JpkGuid = declaration.JpkGuid;
                    result.DeleteObstacle = GetDeleteObstacle(declaration);
                    // With no obstacle, DeleteStatus keeps the value DeclarationDeleteResult
                    // starts with, which marks the declaration as deletable.
                    if (result.DeleteObstacle != DeclarationDeleteObstacle.NoObstacle)
                    {
                        result.DeleteStatus = DeclarationDeleteStatus.Skipped;
                    }
                }

                results.Add(result);
                // Integer percentage of ids processed. For example, with 3 ids it reports 33, 66
                // and 100. Count cannot be zero here, because the loop body only runs for a
                // present id.
                progress?.Report(results.Count * 100 / declarationsIds.Count);
            }

            return results;
        }

        public DeclarationsDeleteResults DeleteDeclarations(ICollection<int> declarationsIds, IProgress<int> progress, CancellationToken cancellationToken)
        {
            var results = new DeclarationsDeleteResults();
            foreach (var declarationId in declarationsIds)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    results.Aborted = true;
                    break;
                }

                var result = new DeclarationDeleteResult { DeclarationId = declarationId };
                try
                {
                    // A missing declaration throws, so the catch below records it as Error with
                    // the not-found message, like any other failure.
                    var declaration = _declarationRepository.GetDeclaration(declarationId)
                        ?? throw new InvalidOperationException(NotFound(declarationId));
                    // The e-documents of both GUIDs are removed before the database row, and a
                    // GUID without a value is skipped. A declaration with neither GUID goes
                    // straight to the repository delete.
                    foreach (var eGuid in new[] { declaration.EDeclarationGuid, declaration.JpkGuid }.Where(g => g.HasValue))
                    {
                        if (DeleteDeclaration(new CIdentifier(eGuid.Value)))
                        {
                            // Set when either GUID matched documents. It keeps its initial value
                            // when neither did.
                            result.EDeleteStatus = DeclarationDeleteStatus.Deleted;
                        }
                    }

                    // If this call or an e-document deletion throws, the whole declaration is
                    // recorded as Error. That holds even when some e-documents were already
                    // deleted.
                    _declarationRepository.DeleteDeclaration(declarationId);
                    result.DeleteStatus = DeclarationDeleteStatus.Deleted;
                }
                catch (Exception ex)
                {
                    result.DeleteStatus = DeclarationDeleteStatus.Error;
                    result.Message = ex.Message;
                }

                results.Add(result);
                // Same integer percentage as in CanDeleteDeclarations, counting failed ids as
                // processed.
                progress?.Report(results.Count * 100 / declarationsIds.Count);
            }

            return results;
        }

        /// <summary>
        /// States of the e-document come first, as no right lets them be deleted; then the rights
        /// the user lacks.
        /// </summary>
        private DeclarationDeleteObstacle GetDeleteObstacle(Declaration declaration)
        {
            // The checks run in order, and the first match wins. The e-document states come first,
            // because no right lifts them. The >= relies on the numeric order of
            // DeclarationEStatus, so every state at or past 404 counts as a stored confirmation.
            if (declaration.EStatus >= DeclarationEStatus.State_404_DocumentConfirmationStorage)
            {
                return DeclarationDeleteObstacle.EDeclarationStoreConfirmation;
            }
            if (declaration.EStatus == DeclarationEStatus.State_403_Sent)
            {
                return DeclarationDeleteObstacle.EDeclarationSent;
            }
            if (declaration.SentToCloud)
            {
                return DeclarationDeleteObstacle.CloudEDeclarationWithEDeclaration;
            }
            // An approved declaration passes this check when the user holds the right to delete
            // approved declarations. Later checks still apply.
            if (IsApproved(declaration) && !_permissionsManager.SafeVerifyAccess(ApprovedDeleteAccess))
            {
                return DeclarationDeleteObstacle.Approved;
            }
            if (declaration.EDeclarationGuid.HasValue && !CheckUserHasEDeclarationsAccess())
            {
                return DeclarationDeleteObstacle.EDecl;
            }
            if (declaration.JpkGuid.HasValue && !CheckPermissionToJPKDelete())
            {
                return DeclarationDeleteObstacle.JPK;
            }
            return DeclarationDeleteObstacle.NoObstacle;
        }

        private static bool IsApproved(Declaration declaration)
        {
            // Any State whose byte value is non-zero counts as approved.
            return (byte)declaration.State != 0;
        }

        private static string NotFound(int declarationId)
        {
            return $"Nie znaleziono deklaracji o identyfikatorze {declarationId}.";
        }

        private static List<IDocument> GetDocuments(IIdentifier identifier)
        {
            // Queries the documents system for the single identifier and returns the list filled
            // through the out parameter.
            DocumentsActionManager.GetDocumentsByIds(new List<IIdentifier> { identifier }, out List<IDocument> documents);
            return documents;
        }
    }
}
