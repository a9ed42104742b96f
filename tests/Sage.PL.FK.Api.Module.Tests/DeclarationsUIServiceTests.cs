/*
 * Tests the declarations UI service as Service builds it: deleting declarations together with
 * their linked e-declaration and JPK documents, the checks before a JPK report is created or
 * replaced, the e-declaration requirements, picking and validating a declaration through the
 * navigator, confirming, saving to XML and opening. Dialogs go through DynamicDialogProvider,
 * whose Answer delegate plays the user. Simple messages, questions and errors land in
 * host.Messages. A right is granted by adding its exact string to host.Permissions.Granted. Linked
 * documents sit in the static DocumentsActionManager.Documents list, so a test counts what is left
 * there to tell whether an e-declaration or JPK was deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvomex.Common.Defs;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Controls.DynamicDialogs.Common;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.DynamicDialogs;
using Sage.PL.Documents;
using Sage.PL.DocumentsSystem.Services;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Services;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Properties;
using Sage.PL.FK.Api.Module.UIServices.Declarations;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.JPK.ApplicationLayer.DTO;
using Sage.PL.OnlineLicencing.Interfaces;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class DeclarationsUIServiceTests
    {
        /// <summary>
        /// The four exact access strings, for e-declarations, the RDF module, generating JPK and
        /// deleting JPK. A test grants a right by adding the same constant to Granted.
        /// </summary>
        private const string EDeclarationsAccess = "{'Lorvomex':'EDEKLARACJE','LorvomexERP':'EDEKLARACJE'}";
        private const string RDFAccess = "{'Lorvomex':'RDF','LorvomexERP':'RDF'}";
        private const string JPKAccess = "{'Lorvomex':'JPK_GEN','LorvomexERP':'JPK_GEN'}";
        private const string JPKDeleteAccess = "{'Lorvomex':'JPK_USU','LorvomexERP':'JPK_USU'}";

        /// <summary>
        /// One random guid per test run. It serves as the e-declaration guid or the JPK guid, and
        /// AddDocument registers a document under it.
        /// </summary>
        private static readonly Guid EGuid = Guid.NewGuid();

        /// <summary>
        /// Created anew for each test, because xUnit builds a new instance per test. Service
        /// registers this instance, so the test reads the dialogs it showed and scripts its
        /// answers.
        /// </summary>
        private readonly DynamicDialogProvider _dialogs = new DynamicDialogProvider();

        private readonly FkNavigator _navigator = new FkNavigator();

        /// <summary>
        /// DocumentsActionManager.Documents is static and outlives the test instance, so it is
        /// emptied before each test to keep documents from leaking between tests.
        /// </summary>
        public DeclarationsUIServiceTests()
        {
            DocumentsActionManager.Documents.Clear();
        }

        /// <summary>
        /// The declarations service as the module registers it, with the host's stand-ins.
        /// </summary>
        private IDeclarationsUIService Service(TestHost host)
        {
            // Registered as instances, so the service resolved below talks to the same objects the
            // test inspects.
            host.Container.RegisterInstance<IDynamicDialogProvider>(_dialogs);
            host.Container.RegisterInstance<IFkNavigator>(_navigator);
            host.Container.RegisterType<ICardIndexFormsNavigator, CardIndexFormsNavigator>();
            host.Container.RegisterType<ILicencingManager, LicencingManager>();
            // Container-controlled lifetime makes every resolve within this host share one
            // instance of the repository, serializer, service and UI service.
            host.Container.RegisterType<IDeclarationRepository, DeclarationsRepository>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IQuarterOfTheYearService, QuarterOfTheYearService>();
            host.Container.RegisterType<IDeclarationSerializerService, DeclarationSerializerService>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IDeclarationsService, DeclarationsService>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IDeclarationsUIService, DeclarationsUIService>(new ContainerControlledLifetimeManager());
            return host.Container.Resolve<IDeclarationsUIService>();
        }

        /// <summary>
        /// The user agrees to delete (or not), lets the progress run, answers each obstacle with
        /// the button given and closes the summary with OK.
        /// </summary>
        private void AnswerDelete(bool delete, DialogButton.Type obstacle = DialogButton.Type.Skip)
        {
            // Questions get Yes or No. Any dialog with a Progress gets null, so it just runs.
            // Error dialogs, which report an obstacle to deletion, get the given button. The
            // remaining dialogs, such as the closing summary, get OK. The question test comes
            // first, so a question is always answered Yes or No.
            _dialogs.Answer = d =>
                d.MessageType == MessageType.Question ? (delete ? DialogButton.Type.Yes : DialogButton.Type.No)
                : d.Progress != null ? (DialogButton.Type?)null
                : d.MessageType == MessageType.Error ? obstacle
                : DialogButton.Type.OK;
        }

        private List<DynamicDialog> Shown(MessageType messageType)
        {
            // Progress dialogs are left out, so counts and single-item assertions see only the
            // dialogs the user answers.
            return _dialogs.Shown.Where(d => d.MessageType == messageType && d.Progress == null).ToList();
        }

        private static Declaration Declaration(int id, int state = 0, DeclarationEStatus? eStatus = null, bool cloud = false, Guid? eGuid = null, Guid? jpkGuid = null)
        {
            // Every declaration is a VAT-7 for March 2024, which is why obstacle messages quote
            // 'VAT-7'. State 1 is the approved state in the tests below.
            return new Declaration { Id = id, Name = "VAT-7", Period = new DateTime(2024, 3, 1), State = state, EStatus = eStatus, SentToCloud = cloud, EDeclarationGuid = eGuid, JpkGuid = jpkGuid };
        }

        private static void AddDocument(Guid guid)
        {
            // Registers the linked e-declaration or JPK document. Deleting it shows up as its
            // removal from this list.
            DocumentsActionManager.Documents.Add(new Document { Identifier = new CIdentifier(guid) });
        }

        [Fact]
        public void DeleteDeclarations_DeletesTheDeclarations_WithTheirEDeclarationAndJpk_AndSumsThemUp()
        {
            using var host = new TestHost();
            var jpkGuid = Guid.NewGuid();
            // Declaration 1 has no links, 2 has an e-declaration and 3 has a JPK, both of the
            // latter in construction status. With the e-declaration and JPK-delete rights, nothing
            // stands in the way.
            host.Add(Declaration(1), Declaration(2, eStatus: DeclarationEStatus.State_400_Construction, eGuid: EGuid),
                Declaration(3, eStatus: DeclarationEStatus.State_400_Construction, jpkGuid: jpkGuid));
            AddDocument(EGuid);
            AddDocument(jpkGuid);
            host.Permissions.Granted.UnionWith(new[] { EDeclarationsAccess, JPKDeleteAccess });
            AnswerDelete(true);

            var results = Service(host).DeleteDeclarations(new List<int> { 1, 2, 3 });

            Assert.False(results.Aborted);
            Assert.All(results, r => Assert.Equal(DeclarationDeleteStatus.Deleted, r.DeleteStatus));
            Assert.Empty(host.Rows<Declaration>());
            Assert.Empty(DocumentsActionManager.Documents);
            var summary = Assert.Single(Shown(MessageType.Information));
            // The counts take Polish endings: 3 deklaracje, 1 e-deklarację, 1 raport.
            Assert.Equal("Usunięto 3 deklaracje, 1 e-deklarację, 1 raport JPK.", summary.Message);
            // With nothing skipped or failed, the summary carries no detail lines.
            Assert.Empty(summary.SummaryInformations);
            Assert.Empty(Shown(MessageType.Error));
        }

        [Fact]
        public void DeleteDeclarations_DeletesNothing_WhenTheUserSaysNo()
        {
            using var host = new TestHost();
            host.Add(Declaration(1), Declaration(2));
            AnswerDelete(false);

            var results = Service(host).DeleteDeclarations(new List<int> { 1, 2 });

            Assert.True(results.Aborted);
            Assert.Empty(results);
            Assert.Equal(2, host.Rows<Declaration>().Count);
            // Only the question was shown, so after a No not even a progress dialog opens. The
            // question ends with the number of chosen declarations.
            var question = Assert.Single(_dialogs.Shown);
            Assert.EndsWith("Wybrano: 2.", question.Message);
        }

        /// <summary>
        /// Each case puts one obstacle on declaration 1, and no rights are granted. The obstacles
        /// are: approved without the right, a linked e-declaration, a linked JPK, e-status 404 (UPO
        /// received), 403 (sent), and 402 sent to the cloud. The last three cannot be deleted even
        /// with rights. Each case gives the error dialog text and the start of the summary line.
        /// </summary>
        [Theory]
        [InlineData(1, null, false, false, false, "Deklaracja 'VAT-7' posiada status zatwierdzona. Nie posiadasz uprawnień do usunięcia tej deklaracji.", "Użytkownik nie ma uprawnień do usuwania deklaracji zatwierdzonych. Zmiany")]
        [InlineData(0, DeclarationEStatus.State_400_Construction, false, true, false, "Deklaracja 'VAT-7' posiada wystawioną e-deklarację. Nie posiadasz uprawnień do usunięcia deklaracji z takim powiązaniem.", "Użytkownik nie ma uprawnień do usuwania deklaracji powiązanej z wystawioną e-deklaracją. Zmiany")]
        [InlineData(0, DeclarationEStatus.State_400_Construction, false, false, true, "Deklaracja 'VAT-7' posiada powiązany z nią JPK. Nie posiadasz uprawnień do usunięcia deklaracji z takim powiązaniem.", "Użytkownik nie ma uprawnień do usuwania deklaracji powiązanej z wystawionym JPK. Zmiany")]
        [InlineData(0, DeclarationEStatus.State_404_DocumentConfirmationStorage, false, true, false, "Deklaracja 'VAT-7' posiada status potwierdzony (pobrane UPO). Takiej deklaracji nie można usunąć.", "Deklaracji potwierdzonej (posiadającej pobrane UPO) nie można usunąć.")]
        [InlineData(0, DeclarationEStatus.State_403_Sent, false, true, false, "Deklaracja 'VAT-7' posiada status wysłana. Takiej deklaracji nie można usunąć.", "Deklaracja posiada status wysłana. Takiej deklaracji nie można usunąć.")]
        [InlineData(0, DeclarationEStatus.State_402_Signed, true, true, false, "Nie można usunąć eDeklaracji 'VAT-7' wysłanej do eDeklaracji w Chmurze.", "Nie można usunąć eDeklaracji wysłanej do eDeklaracji w Chmurze. Aby usunąć")]
        public void DeleteDeclarations_KeepsTheDeclarationWithAnObstacle_AndReportsItWithItsMessage(int state, DeclarationEStatus? eStatus, bool cloud, bool eDeclaration, bool jpk, string obstacleMessage, string summaryLine)
        {
            using var host = new TestHost();
            // The e-declaration and the JPK both use EGuid, so the single registered document
            // belongs to whichever link the case sets.
            host.Add(Declaration(1, state, eStatus, cloud, eDeclaration ? EGuid : null, jpk ? EGuid : null), Declaration(2));
            AddDocument(EGuid);
            AnswerDelete(true);

            var results = Service(host).DeleteDeclarations(new List<int> { 1, 2 });

            // The default Skip answer keeps declaration 1, and declaration 2 is still deleted.
            Assert.Equal(DeclarationDeleteStatus.Skipped, results.Single(r => r.DeclarationId == 1).DeleteStatus);
            Assert.Equal(1, Assert.Single(host.Rows<Declaration>()).Id);
            Assert.Single(DocumentsActionManager.Documents);
            Assert.Equal(obstacleMessage, Assert.Single(Shown(MessageType.Error)).Message);
            var summary = Assert.Single(Shown(MessageType.Information));
            // Only declaration 2 is counted, with the zero forms "e-deklaracji" and "raportów".
            Assert.Equal("Usunięto 1 deklarację, 0 e-deklaracji, 0 raportów JPK.", summary.Message);
            // One detail line per skipped declaration, with the reason.
            Assert.StartsWith(summaryLine, Assert.Single(summary.SummaryInformations).Information);
        }

        [Theory]
        [InlineData(DialogButton.Type.Skip, 2, false)]
        [InlineData(DialogButton.Type.SkipAll, 1, false)]
        [InlineData(DialogButton.Type.Break, 1, true)]
        public void DeleteDeclarations_SkipGoesOn_SkipAllHidesTheSameObstacle_BreakDeletesNothing(DialogButton.Type answer, int obstacleDialogs, bool aborted)
        {
            using var host = new TestHost();
            // Declarations 1 and 2 are approved, and without the right each one is an obstacle of
            // the same kind. Declaration 3 has none.
            host.Add(Declaration(1, state: 1), Declaration(2, state: 1), Declaration(3));
            AnswerDelete(true, answer);

            var results = Service(host).DeleteDeclarations(new List<int> { 1, 2, 3 });

            Assert.Equal(aborted, results.Aborted);
            // Skip shows a dialog for each obstacle. SkipAll hides the second, same-kind obstacle.
            // Break stops after the first.
            Assert.Equal(obstacleDialogs, Shown(MessageType.Error).Count);
            // Break leaves all three declarations, including 3, and marks the results as aborted.
            // Skip and SkipAll still delete 3.
            Assert.Equal(aborted ? new[] { 1, 2, 3 } : new[] { 1, 2 }, host.Rows<Declaration>().Select(d => d.Id).OrderBy(i => i));
        }

        [Fact]
        public void DeleteDeclarations_ReportsADeclarationNotFound_AsAnError()
        {
            using var host = new TestHost();
            host.Add(Declaration(1));
            AnswerDelete(true);

            var results = Service(host).DeleteDeclarations(new List<int> { 1, 99 });

            // An id that is not found sets Error, but the declarations that exist are still
            // deleted.
            Assert.True(results.Error);
            Assert.Empty(host.Rows<Declaration>());
            var summary = Assert.Single(Shown(MessageType.Information));
            Assert.StartsWith("Usunięto 1 deklarację,", summary.Message);
            // The summary ends by pointing to the details, and the detail line names the missing
            // id.
            Assert.EndsWith("Wystąpił błąd usuwania, szczegóły poniżej.", summary.Message);
            Assert.Equal("Nie znaleziono deklaracji o identyfikatorze 99.", Assert.Single(summary.SummaryInformations).Information);
        }

        /// <summary>
        /// Polish plural: 5 and 12 take "deklaracji", 22 takes "deklaracje" (2 to 4 in the last
        /// digit, except 12 to 14). 1 takes "deklarację", as in the tests above.
        /// </summary>
        [Theory]
        [InlineData(5, "Usunięto 5 deklaracji,")]
        [InlineData(12, "Usunięto 12 deklaracji,")]
        [InlineData(22, "Usunięto 22 deklaracje,")]
        public void DeleteDeclarations_SummaryTakesThePolishEndingOfTheCount(int count, string start)
        {
            using var host = new TestHost();
            host.Add(Enumerable.Range(1, count).Select(i => (object)Declaration(i)).ToArray());
            AnswerDelete(true);

            Service(host).DeleteDeclarations(Enumerable.Range(1, count).ToList());

            Assert.StartsWith(start, Assert.Single(Shown(MessageType.Information)).Message);
        }

        [Theory]
        [InlineData(DeclarationEStatus.State_404_DocumentConfirmationStorage, false)]
        [InlineData(DeclarationEStatus.State_402_Signed, true)]
        public void CheckJPKReportCanBeCreated_RefusesToReplaceASentOrCloudJpk_WithItsMessage(DeclarationEStatus jpkStatus, bool cloud)
        {
            using var host = new TestHost();
            // A JPK that is confirmed (404), or signed (402) and sent to the cloud, cannot be
            // replaced. All three rights are granted, so the refusal is not about rights.
            host.Add(Declaration(1, eStatus: jpkStatus, cloud: cloud, jpkGuid: EGuid));
            AddDocument(EGuid);
            host.Permissions.Granted.UnionWith(new[] { RDFAccess, JPKAccess, JPKDeleteAccess });
            var exportParams = new JpkExportParams { DeclarationId = 1, ShowGUI = true };

            Service(host).CheckJPKReportCanBeCreated(exportParams);

            // The export is cancelled without any question, and the old JPK document stays.
            Assert.True(exportParams.CancelExportProces);
            Assert.Single(DocumentsActionManager.Documents);
            Assert.Empty(host.Messages.Questions);
            if (cloud)
            {
                var dialog = Assert.Single(_dialogs.Shown);
                // The cloud case uses a dynamic dialog with resource texts, and the other case a
                // plain error telling the user to make a correction instead.
                Assert.Equal((Resources.NieMoznaNadpisac, Resources.SentToCloudJpk), (dialog.Title, dialog.Message));
            }
            else
            {
                Assert.Equal("Do wskazanej deklaracji został już wygenerowany i wysłany JPK. Aby wygenerować kolejny raport JPK, należy utworzyć korektę wybranej deklaracji.", Assert.Single(host.Messages.Errors));
            }
        }

        [Theory]
        [InlineData(MessageResult.Yes, false)]
        [InlineData(MessageResult.No, true)]
        public void CheckJPKReportCanBeCreated_ReplacesAJpkNotSentYet_OnlyWhenTheUserAgrees(MessageResult answer, bool cancelled)
        {
            using var host = new TestHost();
            // A signed JPK that was not sent to the cloud may be replaced, but only after a
            // question.
            host.Add(Declaration(1, eStatus: DeclarationEStatus.State_402_Signed, jpkGuid: EGuid));
            AddDocument(EGuid);
            host.Permissions.Granted.UnionWith(new[] { RDFAccess, JPKAccess, JPKDeleteAccess });
            host.Messages.Answer = m => answer;
            var exportParams = new JpkExportParams { DeclarationId = 1, ShowGUI = true };

            Service(host).CheckJPKReportCanBeCreated(exportParams);

            Assert.Equal(cancelled, exportParams.CancelExportProces);
            // Yes deletes the old JPK document and lets the export go on. No cancels and keeps it.
            Assert.Equal(cancelled ? 1 : 0, DocumentsActionManager.Documents.Count);
            Assert.Single(host.Messages.Questions);
            Assert.Empty(host.Messages.Errors);
        }

        /// <summary>
        /// The cases are: without the RDF right, refused first, whatever else is granted; an
        /// existing JPK with the generate right but no delete right, refused; no JPK and no
        /// generate right, refused; no JPK with only RDF and generate, allowed.
        /// </summary>
        [Theory]
        [InlineData(false, true, true, true, "Nie posiadasz uprawnień do modułu RDF.\r Zmiany")]
        [InlineData(true, true, true, false, "Wygenerowanie nowego JPK wymaga usunięcia poprzedniego i zastąpienia go nowym.\rNie posiadasz uprawnień do usuwania JPK.\r Zmiany")]
        [InlineData(true, false, false, true, "Nie posiadasz uprawnień do generowania JPK.\r Zmiany")]
        [InlineData(true, false, true, false, null)]
        public void CheckJPKReportCanBeCreated_NeedsTheRightsToGenerateOrReplace(bool rdf, bool hasJpk, bool generate, bool delete, string error)
        {
            using var host = new TestHost();
            host.Add(Declaration(1, eStatus: hasJpk ? DeclarationEStatus.State_400_Construction : null, jpkGuid: hasJpk ? EGuid : null));
            AddDocument(EGuid);
            var rights = new[] { (rdf, RDFAccess), (generate, JPKAccess), (delete, JPKDeleteAccess) };
            host.Permissions.Granted.UnionWith(rights.Where(r => r.Item1).Select(r => r.Item2));
            host.Messages.Answer = m => MessageResult.Yes;
            var exportParams = new JpkExportParams { DeclarationId = 1, ShowGUI = true };

            Service(host).CheckJPKReportCanBeCreated(exportParams);

            Assert.Equal(error != null, exportParams.CancelExportProces);
            Assert.Single(DocumentsActionManager.Documents);
            Assert.Empty(host.Messages.Questions);
            if (error != null)
            {
                Assert.StartsWith(error, Assert.Single(host.Messages.Errors));
                // Every rights refusal also points to the Administration->Zestawy praw tab.
                Assert.Contains("na zakładkę Administracja->Zestawy praw", host.Messages.Errors[0]);
            }
            else
            {
                Assert.Empty(host.Messages.Errors);
            }
        }

        [Theory]
        [InlineData(DeclarationEStatus.State_404_DocumentConfirmationStorage, 1)]
        [InlineData(DeclarationEStatus.State_400_Construction, 0)]
        public void CheckJPKReportCanBeCreated_WithoutTheUser_GoesOnWithoutAsking(DeclarationEStatus jpkStatus, int documentsLeft)
        {
            using var host = new TestHost();
            host.Add(Declaration(1, eStatus: jpkStatus, jpkGuid: EGuid));
            AddDocument(EGuid);
            host.Permissions.Granted.UnionWith(new[] { RDFAccess, JPKAccess, JPKDeleteAccess });
            // ShowGUI false means no question is asked. A confirmed (404) JPK still does not
            // cancel the export and its document stays, while a construction (400) JPK is
            // replaced: its document is deleted.
            var exportParams = new JpkExportParams { DeclarationId = 1, ShowGUI = false };

            Service(host).CheckJPKReportCanBeCreated(exportParams);

            Assert.False(exportParams.CancelExportProces);
            Assert.Equal(documentsLeft, DocumentsActionManager.Documents.Count);
            Assert.Empty(host.Messages.Questions);
            Assert.Empty(host.Messages.Errors);
        }

        /// <summary>
        /// Declaration 1 is in state 7 with a signed e-declaration. RDF is granted and the
        /// e-declaration right depends on the case. Type 16 with state 0x100 fails first on the
        /// working-status resource message. Otherwise the missing right is reported, and with the
        /// right, the missing licence. Either way nothing is changed or deleted.
        /// </summary>
        [Theory]
        [InlineData(16, 0x100, true, DeclarationEStatus.State_402_Signed, false)]
        [InlineData(1, 0, false, DeclarationEStatus.State_402_Signed, false)]
        [InlineData(1, 0, true, DeclarationEStatus.State_402_Signed, false)]
        public void CheckRequirementsForEDeclarationCreating_RefusesWithTheFirstMessage_AndTheLicenceIsAlwaysRefused(int type, int state, bool right, DeclarationEStatus eStatus, bool cloud)
        {
            using var host = new TestHost();
            host.Add(Declaration(1, state: 7, eStatus: eStatus, cloud: cloud, eGuid: EGuid));
            AddDocument(EGuid);
            host.Permissions.Granted.Add(RDFAccess);
            if (right)
            {
                host.Permissions.Granted.Add(EDeclarationsAccess);
            }

            Assert.False(Service(host).CheckRequirementsForEDeclarationCreating(EGuid.ToString(), 1, type, state));

            var expected = type == 16 ? Resources.DeklaracjaStatusRobocza : right ? "Brak licencji do modułu e-Deklaracji." : "Użytkownik nie ma uprawnień do e-deklaracji";
            Assert.Equal(expected, Assert.Single(host.Messages.Messages));
            Assert.Equal(7, Assert.Single(host.Rows<Declaration>()).State);
            Assert.Single(DocumentsActionManager.Documents);
            Assert.Empty(_dialogs.Shown);
        }

        [Fact]
        public void EDeclarationChecks_ShowNoMessage_WhenNotAskedTo()
        {
            using var host = new TestHost();
            var service = Service(host);

            // With the show flag false, both checks fail silently: no right is granted and the
            // licence check fails as above.
            Assert.False(service.CheckUserHasEDeclarationsAccess(false));
            Assert.False(service.IsEdxLicensed(false));
            Assert.Empty(host.Messages.Messages);
        }

        /// <summary>
        /// For 17 May 2024 the quarterly VAT7K filter spans 1 April to 30 June and also accepts a
        /// null period. The monthly VAT7 filter matches 1 May. The correction flag becomes the
        /// IsCorrection condition.
        /// </summary>
        [Theory]
        [InlineData(DeclarationType.VAT7K, true, "StartsWith([PatternDeclarationName], 'Deklaracja VAT-7K') And ([IsCorrection] = True) And ([PeriodDate] >= #2024-04-01# And [PeriodDate] <= #2024-06-30# Or [PeriodDate] Is Null)")]
        [InlineData(DeclarationType.VAT7, false, "StartsWith([PatternDeclarationName], 'Deklaracja VAT-7') And ([IsCorrection] = False) And ([PeriodDate] = #2024-05-01#)")]
        public void AskForDeclaration_OpensTheListFilteredByTypeAndPeriod_AndUsesThePickedDeclaration(DeclarationType type, bool correction, string filter)
        {
            using var host = new TestHost();
            // The navigator hands back id 7, which the callback must receive exactly once.
            _navigator.PickedId = 7;
            var used = new List<int>();

            Service(host).AskForDeclaration(type, new DateTime(2024, 5, 17), correction, used.Add);

            Assert.Equal(new[] { 7 }, used);
            Assert.Equal(filter, _navigator.Criteria.FilterString);
            // The filter name is "Wybór deklaracji: " followed by the quoted pattern name, here
            // taken as the text between the first pair of quotes.
            Assert.Equal("Wybór deklaracji: " + filter.Split('\'')[1], _navigator.Criteria.FilterName);
        }

        [Theory]
        [InlineData(1, "Jpk_V7M", "([IsCorrection] = False) And ([PeriodDate] = #2024-03-01#)", true)]
        [InlineData(1, "Jpk_V7M", "([IsCorrection] = False) And ([PeriodDate] = #2024-04-01#)", false)]
        [InlineData(1, "Jpk_V7M", "([IsCorrection] = True) And ([PeriodDate] = #2024-03-01#)", false)]
        [InlineData(1, "Jpk_V7K", "([IsCorrection] = False) And ([PeriodDate] = #2024-03-01#)", false)]
        [InlineData(2, "Jpk_V7K", "([IsCorrection] = False) And ([PeriodDate] >= #2024-04-01# And [PeriodDate] <= #2024-06-30#)", true)]
        [InlineData(3, "Jpk_V7M", "([IsCorrection] = False) And ([PeriodDate] = #2024-03-01#)", false)]
        public void ValidateDeclarationUse_AcceptsOnlyADeclarationOfTheFilteredKindPeriodAndCorrection(int id, string kind, string filter, bool valid)
        {
            using var host = new TestHost();
            // Declaration 1 is the monthly kind for March. Declaration 2 is the quarterly kind,
            // dated April, inside the second quarter.
            host.Add(new Declaration { Id = 1, Name = "Jpk_V7M", Period = new DateTime(2024, 3, 1) },
                new Declaration { Id = 2, Name = "Jpk_V7K", Period = new DateTime(2024, 4, 1) });
            // The kind comes from the text after the filter name prefix, and the filter string
            // gives the period and correction conditions.
            var criteria = new LinkFilterCriteria { FilterName = "Wybór deklaracji: " + kind, FilterString = filter };

            Assert.Equal(valid, Service(host).ValidateDeclarationUse(id, criteria));

            // A declaration that exists but does not match gets the warning. The missing id 3 is
            // rejected silently.
            var warned = !valid && id != 3;
            Assert.Equal(warned ? new[] { "Wskazano deklarację z parametrami innymi niż wybrane w oknie JPK. Deklaracja nie zostanie użyta." } : new string[0], host.Messages.Messages);
        }

        [Theory]
        [InlineData(2, 0, true, null)]
        [InlineData(2, 1, false, "Deklaracja jest już zatwierdzona.")]
        [InlineData(3, 0, false, "Nie znaleziono deklaracji o identyfikatorze 3.")]
        public void CanConfirmDeclaration_RefusesAnApprovedOrMissingDeclaration_WithItsMessage(int id, int state, bool canConfirm, string error)
        {
            using var host = new TestHost();
            host.Add(Declaration(2, state: state));

            // State 0 can be confirmed. State 1 is refused as already approved, and a missing id
            // is refused with its own error.
            Assert.Equal(canConfirm, Service(host).CanConfirmDeclaration(id).CanConfirm);

            Assert.Equal(error == null ? new string[0] : new[] { error }, host.Messages.Errors);
        }

        [Fact]
        public void SaveEDeclarationToXmlFile_WritesTheDeclaration_OrShowsWhyNot()
        {
            using var host = new TestHost();
            host.Add(Declaration(1, eGuid: EGuid));
            // A unique temp path, deleted in finally even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), "fk-edeklaracja-" + Guid.NewGuid() + ".xml");
            var service = Service(host);

            try
            {
                // The saved XML holds the declaration's Name and EDeclarationGuid elements.
                Assert.True(service.SaveEDeclarationToXmlFile("VAT-7_17", 1, EGuid, path));
                Assert.Contains("<Name>VAT-7</Name>", File.ReadAllText(path));
                Assert.Contains($"<EDeclarationGuid>{EGuid}</EDeclarationGuid>", File.ReadAllText(path));

                // An empty guid finds no e-declaration, so the method returns false and the error
                // quotes the given name and guid.
                Assert.False(service.SaveEDeclarationToXmlFile("VAT-7_17", 1, Guid.Empty, path));
                Assert.Equal($"Nie znaleziono e-deklaracji VAT-7_17 o identyfikatorze {Guid.Empty}.", Assert.Single(host.Messages.Errors));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ShowDeclarationAndEDeclaration_OpenThemThroughTheNavigator()
        {
            using var host = new TestHost();
            var service = Service(host);

            service.ShowDeclaration(17, 4);
            service.ShowEDeclaration(EGuid, 17);

            // The navigator records each opening in call order: the declaration with both numbers,
            // and the e-declaration with its guid.
            Assert.Equal(new[] { "deklaracja 17/4", $"e-szczegóły 17/{EGuid}" }, _navigator.Opened);
        }
    }
}
