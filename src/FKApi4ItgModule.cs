/*
 * Prism module for Unity that runs after CommonModule and wires up the data layer. RegisterTypes
 * builds one AutoMapper mapper from three profiles, exposes it both as IMapper and through a
 * factory, then registers the document and contractor repositories. The constructor hands the
 * module to the modules container.
 */
using AutoMapper;
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Factories;
using Unity;
using Unity.Lifetime;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.Module
{
    [Module(ModuleName = "FKApi4ItgModule")]
    [ModuleDependency("CommonModule")]
    public class FKApi4ItgModule : IModule, IPostInitializableModule
    {
        private readonly Unity.IUnityContainer _container;

		public FKApi4ItgModule(Unity.IUnityContainer container, IModulesContainer modulesContainer)
		{
			_container = container;
            modulesContainer.Register(this);
		}
        #region IModule Members

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
	        // Auto mapper configuration.
	        var mapperConfig = new MapperConfiguration(cfg =>
	        {
		        cfg.AddProfile<DAL.AutoMapper.DocumentsAutoMapperProfile>();
		        cfg.AddProfile<DAL.AutoMapper.ContractorsAutoMapperProfile>();
		        cfg.AddProfile<DAL.AutoMapper.VatRegistersAutoMapperProfile>();
	        });
	        // The mapper is created once here, and the lambdas below capture this one instance, so
	        // every resolution of IMapper returns the same object.
	        var mapper = mapperConfig.CreateMapper();

	        // Register AutoMapper instance.
	        _container.RegisterFactory<IMapper>(c => mapper);
	        // Consumers that take a factory instead of the mapper get one whose delegate yields
	        // that same captured instance.
	        _container.RegisterFactory<Interfaces.Factories.IFactory<IMapper>>(c => new Factory<IMapper>(() => mapper));

	        // Rejestracja repozytorium dokumentów.
	        containerRegistry.Register<IDocumentRepository, Sage.PL.FK.Api.DAL.Repositories.DocumentRepository>();

			// Repozytoria dla pobierania danych odbiorcy/dostawcy.
			containerRegistry.Register<IContractorsRepository, Sage.PL.Forte.Subjects.DAL.Repositories.ContractorsRepository>();
		}

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The initialization scope is opened and disposed straight away, with nothing run
            // inside it.
            using (new ModuleInitializeScope(this) )
            {
            }
        }

        #endregion

        #region IPostInitializableModule Members

        public void PostInitialize()
        {
        }

        #endregion
    }
}
