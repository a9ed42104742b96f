// Stand-in for the host shell's common contracts (Sage.PL.Common.Interfaces): the modules
// container it keeps, its message box and its service factory over the container.
using System;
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
    /// Buttons a popup offers. The shell knows three spellings of OK; they are the same value.
    /// </summary>
    public enum PossibleResults
    {
        OK,
        OkCancel,
        YesNoButtons,
        Ok = OK,
        OKButton = OK,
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
        Yes,
        No,
        Ok = OK,
    }

    /// <summary>
    /// The icon of a message.
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        Question,
        Asteriks,
    }

    public interface IShowMessage
    {
        void ShowError(string message, string caption = null, IUniqueElement owner = null);

        void ShowMessage(string message, IUniqueElement owner);

        MessageResult ShowMessage(string message, string title = null, PossibleResults buttons = PossibleResults.OK, MessageType icon = MessageType.Information);

        MessageResult ShowQuestion(string message, string caption);
    }

    /// <summary>
    /// Message box of the shell: keeps every error, message and question shown, in order; a
    /// message or question answers what the host or a test sets in <see cref="Answer"/>.
    /// </summary>
    public class ShowMessageService : IShowMessage
    {
        public List<string> Errors { get; } = new List<string>();

        public List<string> Messages { get; } = new List<string>();

        public List<string> Questions { get; } = new List<string>();

        /// <summary>
        /// The button the user closes a message or question with; None when it is not set.
        /// </summary>
        public Func<string, MessageResult> Answer { get; set; }

        public void ShowError(string message, string caption = null, IUniqueElement owner = null)
        {
            Errors.Add(message);
        }

        public void ShowMessage(string message, IUniqueElement owner)
        {
            Messages.Add(message);
        }

        public MessageResult ShowMessage(string message, string title = null, PossibleResults buttons = PossibleResults.OK, MessageType icon = MessageType.Information)
        {
            Messages.Add(message);
            return Answer?.Invoke(message) ?? MessageResult.None;
        }

        public MessageResult ShowQuestion(string message, string caption)
        {
            Questions.Add(message);
            return Answer?.Invoke(message) ?? MessageResult.None;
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

    public interface IAppBusyUIService
    {
    }

    public interface IContractorsUIService
    {
    }

    public interface IQueryTimeoutTarget
    {
    }

    public interface ITelemetryLimitedService
    {
    }

    public interface ITelemetryServiceParameters
    {
    }

    public class MessageWithHyperLink
    {
    }

    public class TelemetryPageViewDataType
    {
    }

    public class TelemetryParameterLimit
    {
    }
}
