/*
 * Checks the module's wiring through a Unity container. The contact persons options must deny
 * permission when licensing refuses, and the customization types provider must accept the
 * Contractor path. The log-off mediator must make an explicitly managed registration give a new
 * instance after log-off. The ITG module must add itself to the modules container and register one
 * shared mapper.
 */
using System;
using AutoMapper;
using Prism.Unity;
using Sage.PL.Common.Application.LifetimeManagement;
using Sage.PL.Common.Interfaces;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module;
using Sage.PL.FK.Api.Module.Providers;
using Sage.PL.OnlineLicencing.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void ContactPersonsOptions_DenyModulePermission_WhileLicenceIsRefused()
        {
            // Wrapped in Lazy, so the licensing manager is created only when something reads
            // Value.
            var options = new FKContactPersonsOptions(new Lazy<ILicencingManager>(() => new LicencingManager()));

            Assert.False(options.HasModulePermission());
        }

        [Fact]
        public void CustomizationTypesProvider_SupportsContractor()
        {
            Assert.True(new FKCustomizationTypesProvider().IsDataXPathSupported("Contractor"));
        }

        [Fact]
        public void TelemetryCacheReset_UnloadsCurrentInstances_WhenUserLogsOff()
        {
            var container = new UnityContainer();
            var loginService = new LoginService();
            container.RegisterInstance<ILoginService>(loginService);
            // Resolved rather than constructed, so Unity can hand it the login service registered
            // just above; log-off on that same instance is what the test expects the mediator to
            // notice.
            var mediator = container.Resolve<TelemetryCacheResetOnLogoff>();
            // The lifetime manager is handed the mediator. Before log-off it keeps one object, and
            // once LogOff returns true the next Resolve must build a new one.
            container.RegisterType<object, object>(new ExplicitLifetimeManager(mediator));
            var before = container.Resolve<object>();
            Assert.Same(before, container.Resolve<object>());

            Assert.True(loginService.LogOff());

            Assert.NotSame(before, container.Resolve<object>());
        }

        [Fact]
        public void Itg_RegistersItself_AndSharesOneMapper()
        {
            var container = new UnityContainer();
            var modules = new ModulesContainer();
            container.RegisterInstance<IModulesContainer>(modules);
            using var host = new TestHost();
            container.RegisterInstance<IConnectionStringProvider>(host);

            var module = container.Resolve<FKApi4ItgModule>();
            module.RegisterTypes(new UnityContainerExtension(container));

            // Assert.Single fails unless exactly one module was added, and that module must be the
            // resolved instance itself.
            Assert.Same(module, Assert.Single(modules.Modules));
            var mapper = container.Resolve<IMapper>();
            Assert.Same(mapper, container.Resolve<IMapper>());
            // The factory must return the container's singleton mapper, not build a second one.
            Assert.Same(mapper, container.Resolve<IFactory<IMapper>>().Get());
            Assert.IsType<DocumentRepository>(container.Resolve<IDocumentRepository>());
        }
    }
}
