// Stand-in for the host shell's common contracts (Sage.PL.Common.Interfaces): the modules
// container it keeps, its message box and its service factory over the container.
using System.Collections.Generic;
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Unity;

namespace Sage.PL.Common.Interfaces
{
    public interface IPostInitializableModule
    {
        void PostInitialize();
    }

    public interface IModulesContainer
    {
        void Register(IModule module);
    }

    /// <summary>
    /// Keeps the modules that registered themselves, so the host can post-initialize them.
    /// </summary>
    public class ModulesContainer : IModulesContainer
    {
        public List<IModule> Modules { get; } = new List<IModule>();

        public void Register(IModule module)
        {
            Modules.Add(module);
        }
    }

    /// <summary>
    /// Buttons a popup offers. The shell knows both spellings of OK; they are the same value.
    /// </summary>
    public enum PossibleResults
    {
        OK,
        OkCancel,
        Ok = OK,
    }

    /// <summary>
    /// The button a dialog was closed with. The shell knows both spellings of OK; they are the
    /// same value.
    /// </summary>
    public enum MessageResult
    {
        None,
        OK,
        Cancel,
        Ok = OK,
    }

    public interface IShowMessage
    {
        void ShowError(string message, string caption, IUniqueElement owner = null);

        void ShowMessage(string message, IUniqueElement owner);

        void ShowMessage(string message, string caption);
    }

    /// <summary>
    /// Message box of the shell: keeps every error and message shown, in order.
    /// </summary>
    public class ShowMessageService : IShowMessage
    {
        public List<string> Errors { get; } = new List<string>();

        public List<string> Messages { get; } = new List<string>();

        public void ShowError(string message, string caption, IUniqueElement owner = null)
        {
            Errors.Add(message);
        }

        public void ShowMessage(string message, IUniqueElement owner)
        {
            Messages.Add(message);
        }

        public void ShowMessage(string message, string caption)
        {
            Messages.Add(message);
        }
    }

    public interface IServiceFactory
    {
        T Resolve<T>();
    }

    /// <summary>
    /// Resolves services from the shell's container.
    /// </summary>
    public class ServiceFactory : IServiceFactory, Sage.PL.Common.Metadata.API.Services.IServiceFactory
    {
        private readonly IUnityContainer _container;

        public ServiceFactory(IUnityContainer container)
        {
            _container = container;
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
