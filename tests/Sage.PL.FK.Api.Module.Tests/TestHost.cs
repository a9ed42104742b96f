/*
 * Builds a Unity container for UI-service tests over an empty database file created from the
 * FKDbContext model, with TestHost itself serving as the connection-string and date provider. The
 * constructor creates the data-operations and popup services, creates the schema, then registers
 * the instances and types the module's services resolve. Tests seed rows with Add and read them
 * back with Rows, each call through its own short-lived context. FkNavigator answers navigation
 * calls from properties the test sets and records what was opened or submitted. Disposing the host
 * deletes the database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Wpf.Interfaces;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Factories;
using Sage.PL.FK.Api.ApplicationLayer.Metadata.Services;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.DAL.AutoMapper;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module.Tests
{
    /// <summary>
    /// A Unity container with the host's stand-ins and the module's registrations of the UI
    /// services, over a fresh SQLite database created from the model.
    /// </summary>
    internal sealed class TestHost : IConnectionStringProvider, IDateProvider, IDisposable
    {
        /// <summary>
        /// Each host gets a unique file name, so two hosts never share a database;
        /// GetConnectionString builds the connection string from it on every call.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "fk-test-" + Guid.NewGuid() + ".db");

        public TestHost()
        {
            // Container is used here before any registration exists; its property initializer runs
            // before the constructor body, so it is already built.
            DataOperations = new MainDataOperationsService(Container);
            Popup = new PopupUIService(DataOperations);
            // FKDbContext reads the connection string from this host, which relies on _path being
            // set by its field initializer; EnsureCreated builds the schema from the model.
            using (var db = new FKDbContext(this))
            {
                db.Database.EnsureCreated();
            }

            Container.RegisterInstance<IConnectionStringProvider>(this);
            Container.RegisterInstance<IDateProvider>(this);
            Container.RegisterInstance<IPopupUIService>(Popup);
            Container.RegisterInstance<IMainDataOperationsService>(DataOperations);
            Container.RegisterInstance<IShellNavigator2>(Navigator);
            Container.RegisterInstance<IShowMessage>(Messages);
            Container.RegisterInstance<IPermissionsManager>(Permissions);
            Container.RegisterInstance<IBasUpdateSubscription>(BasUpdate);
            Container.RegisterInstance<IValidationInfoUIService>(ValidationInfo);
            Container.RegisterInstance<IDataMetadataService>(DataMetadata);
            Container.RegisterInstance<IUIMetadataRepository>(UIMetadata);
            Container.RegisterType<IMetadataDTOFactory, MetadataDTOFactory>();
            // This service is built directly around the same DataOperations instance the container
            // hands out.
            Container.RegisterInstance<IMetadataDTOGenericService>(new MetadataDTOGenericService(DataOperations));
            // This service is registered with DataOperations itself, keyed by its data XPaths, not
            // through the container.
            DataOperations.RegisterDataOperationsService<JPK_KR_PD_SettingsDataOperationsService>(JPK_KR_PD_SettingsDataOperationsService.DataXPaths);
            Container.RegisterType<IApplicationInfo, ApplicationInfo>();
            Container.RegisterType<IControlsFactory, ControlsFactory>();
            // ServiceFactory is mapped from two distinct IServiceFactory interfaces in different
            // namespaces, so either one resolves.
            Container.RegisterType<Sage.PL.Common.Interfaces.IServiceFactory, ServiceFactory>();
            Container.RegisterType<Sage.PL.Common.Metadata.API.Services.IServiceFactory, ServiceFactory>();

            // One mapper is configured with the accounts-markers profile, and the registered
            // factory returns that same mapper on every call.
            var mapper = new MapperConfiguration(cfg => cfg.AddProfile<AccountsMarkersAutoMapperProfile>()).CreateMapper();
            Container.RegisterFactory<IFactory<IMapper>>(c => new Factory<IMapper>(() => mapper));

            // This open generic registration resolves any IGenericRepository<T> to
            // GenericRepository<T>.
            Container.RegisterType(typeof(IGenericRepository<>), typeof(GenericRepository<>));
            Container.RegisterType<IAccountingRecordsRepository, AccountingRecordsRepository>();
            // As a container singleton, every consumer shares one filter manager.
            Container.RegisterType<Sage.PL.FK.Api.Interfaces.CardIndex.IAccountingRecordsCardIndexFilterManager, Sage.PL.FK.Api.ViewLayer.Manager.AccountingRecordsCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IAccountingRecordsRepositoryNote, AccountingRecordsRepositoryNote>();
            Container.RegisterType<IDeclarationDataRepository, DeclarationDataRepository>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IAccountNoteNoteUIService, AccountNoteUIService>();
            Container.RegisterType<IOSSProcedureDataService, OSSProcedureDataService>();
            Container.RegisterType<IOSSProcedureRepository, OSSProcedureRepository>();
            Container.RegisterType<IOssProcedureUIService, OssProcedureUIService>();
            Container.RegisterType<INoteUIService, NoteUIService>();
            Container.RegisterType<IECBCurrencyRatesRepository, ECBCurrencyRatesRepository>();
            Container.RegisterType<INonTaxAccountsUIService, NonTaxAccountsUIService>();
            Container.RegisterType<IAccountsMarkersRPDUIService, AccountsMarkersRPDUIService>();
            Container.RegisterType<IAccountsMarkersRPDService, AccountsMarkersRPDService>();
            Container.RegisterType<IAccountsMarkersExtService, AccountsMarkersExtService>();
            Container.RegisterType<IAccountsMarkersExtViewUIService, AccountsMarkersExtViewUIService>();
            Container.RegisterType<IAccountsMarkersService, AccountsMarkersService>();
            Container.RegisterType<IAccountsMarkersViewUIService, AccountsMarkersViewUIService>();
            Container.RegisterType<IAccountJpkMarkersRepository, AccountJpkMarkersRepository>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IAccountingRecordsCardIndexRepository, AccountingRecordsCardIndexRepository>();
        }

        public IUnityContainer Container { get; } = new UnityContainer();

        public MainDataOperationsService DataOperations { get; }

        public PopupUIService Popup { get; }

        public ShellNavigator Navigator { get; } = new ShellNavigator();

        public ShowMessageService Messages { get; } = new ShowMessageService();

        public PermissionsManager Permissions { get; } = new PermissionsManager();

        public BasUpdateSubscription BasUpdate { get; } = new BasUpdateSubscription();

        public ValidationInfoUIService ValidationInfo { get; } = new ValidationInfoUIService();

        public DataMetadataService DataMetadata { get; } = new DataMetadataService();

        public UIMetadataRepository UIMetadata { get; } = new UIMetadataRepository();

        /// <summary>
        /// The year id defaults to 5; a test may change it before resolving services that call
        /// GetCurrentYearId.
        /// </summary>
        public short CurrentYearId { get; set; } = 5;

        public string GetConnectionString()
        {
            // Pooling=False keeps pooled connections from holding the file open when Dispose
            // deletes it.
            return "Data Source=" + _path + ";Pooling=False";
        }

        public short GetCurrentYearId()
        {
            return CurrentYearId;
        }

        public DateTime? GetCurrentPostingDate()
        {
            // The posting date is fixed, so tests that depend on it do not change with the clock.
            return new DateTime(2024, 6, 30);
        }

        public void Add(params object[] rows)
        {
            // Each call uses a new context and saves at once; AddRange picks each entity's set
            // from its runtime type.
            using var db = new FKDbContext(this);
            db.AddRange(rows);
            db.SaveChanges();
        }

        public List<T> Rows<T>() where T : class
        {
            using var db = new FKDbContext(this);
            // A fresh context with AsNoTracking returns what is stored in the file, not entities
            // cached by an earlier context.
            return db.Set<T>().AsNoTracking().ToList();
        }

        public void Dispose()
        {
            // Add and Rows dispose their contexts, so only the file remains to be removed.
            File.Delete(_path);
        }
    }

    /// <summary>
    /// The FK application's navigator, which the host hands in: answers with the features and
    /// the declaration the test chose, and records what was opened or submitted.
    /// </summary>
    internal sealed class FkNavigator : IFkNavigator
    {
        public int[] Features { get; set; }

        public bool RowEdited { get; set; }

        public int PickedId { get; set; }

        public long[] Submitted { get; private set; }

        public LinkFilterCriteria Criteria { get; private set; }

        public List<string> Opened { get; } = new List<string>();

        public int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer, ref bool isRowEdited)
        {
            // The caller's ref flag receives RowEdited; both overloads return the Features array
            // the test chose.
            isRowEdited = RowEdited;
            return Features;
        }

        public int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer)
        {
            return Features;
        }

        public bool OpenSubmitTransactions(long[] ids)
        {
            // Records the ids and reports success.
            Submitted = ids;
            return true;
        }

        public void ChooseDeclaration(ILinkClient client, Action<UseLinkData> useLink, LinkFilterCriteria criteria)
        {
            // Runs synchronously: it stores the criteria, installs the use action on the client,
            // then has the client use a link that carries PickedId, so the choice completes before
            // this method returns.
            Criteria = criteria;
            client.Client_SetUseAction(useLink);
            client.Client_UseLink(new UseLinkData { Id = PickedId });
        }

        public void OpenDeclaration(int declarationType, int declarationId)
        {
            // Each open adds a short text to Opened, and tests compare that list in call order.
            Opened.Add($"deklaracja {declarationType}/{declarationId}");
        }

        public void ViewEDetails(int declarationType, string eGuid)
        {
            Opened.Add($"e-szczegóły {declarationType}/{eGuid}");
        }

        public void ChooseAccountsFromPlan(object owner, Action<int, List<string>> picked, Action cancelled)
        {
            // Both plan pickers record the same text and never call picked or cancelled.
            Opened.Add("plan kont");
        }

        public void ChooseAccountFromPlan(object owner, string account, Action<int, string> picked, Action cancelled)
        {
            Opened.Add("plan kont");
        }

        public void NewDeclaration(int declarationType)
        {
            Opened.Add($"nowa deklaracja {declarationType}");
        }

        public void OpenDocument(int yearId, int source, int documentId, int idForSettlement = 0)
        {
            Opened.Add($"dokument {yearId}/{source}/{documentId}/{idForSettlement}");
        }

        public void ShowJPKList()
        {
            Opened.Add("lista JPK");
        }

        public void ShowEDeclarationsList()
        {
            Opened.Add("lista e-deklaracji");
        }
    }
}
