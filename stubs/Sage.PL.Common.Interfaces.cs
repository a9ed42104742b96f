// Stand-in for the host shell's common contracts (Sage.PL.Common.Interfaces): the modules
// container it keeps, its message box and its service factory over the container.
using System;
using System.Collections.Generic;
using System.Linq;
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
        EventMessage,
    }

    public interface IShowMessage
    {
        MessageResult ShowError(string message, string caption = null, object owner = null);

        void ShowWarning(string message);

        void ShowInformation(string message, string caption);

        void ShowMessage(string message, IUniqueElement owner);

        MessageResult ShowMessage(string message, string title = null, PossibleResults buttons = PossibleResults.OK, MessageType icon = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null);

        MessageResult ShowQuestion(string message, string caption, object owner = null);
    }

    /// <summary>
    /// Message box of the shell: keeps every error, warning, message and question shown, in order
    /// (an information counts as a message); a message or question answers what the host or a test
    /// sets in <see cref="Answer"/>, an error is closed with OK.
    /// </summary>
    public class ShowMessageService : IShowMessage
    {
        public List<string> Errors { get; } = new List<string>();

        public List<string> Warnings { get; } = new List<string>();

        public List<string> Messages { get; } = new List<string>();

        public List<string> Questions { get; } = new List<string>();

        /// <summary>
        /// The button the user closes a message or question with; None when it is not set.
        /// </summary>
        public Func<string, MessageResult> Answer { get; set; }

        public MessageResult ShowError(string message, string caption = null, object owner = null)
        {
            Errors.Add(message);
            return MessageResult.OK;
        }

        public void ShowWarning(string message)
        {
            Warnings.Add(message);
        }

        public void ShowInformation(string message, string caption)
        {
            Messages.Add(message);
        }

        public void ShowMessage(string message, IUniqueElement owner)
        {
            Messages.Add(message);
        }

        public MessageResult ShowMessage(string message, string title = null, PossibleResults buttons = PossibleResults.OK, MessageType icon = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null)
        {
            Messages.Add(message);
            return Answer?.Invoke(message) ?? MessageResult.None;
        }

        public MessageResult ShowQuestion(string message, string caption, object owner = null)
        {
            Questions.Add(message);
            return Answer?.Invoke(message) ?? MessageResult.None;
        }
    }

    public interface IServiceFactory
    {
        T Resolve<T>();

        object Resolve(Type serviceType);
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

        public object Resolve(Type serviceType)
        {
            return _container.Resolve(serviceType);
        }

        public object ConstructService(Type serviceType)
        {
            return _container.Resolve(serviceType);
        }
    }

    public interface IAppBusyUIService
    {
        void ShowAppBusy(string message);

        void HideAppBusy();
    }

    /// <summary>
    /// The shell's busy indicator: keeps the message shown while the application is busy, null
    /// when it is not.
    /// </summary>
    public class AppBusyUIService : IAppBusyUIService
    {
        public string BusyMessage { get; private set; }

        public void ShowAppBusy(string message)
        {
            BusyMessage = message;
        }

        public void HideAppBusy()
        {
            BusyMessage = null;
        }
    }

    public interface IContractorsUIService
    {
        bool ShowContractorAgreementsView(Guid contractorGuid, string name);
    }

    /// <summary>
    /// A message with a link the user can follow, such as the one about an interrupted query.
    /// </summary>
    public class MessageWithHyperLink
    {
        public string Message { get; set; }

        public string HyperLink { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(HyperLink) ? Message : Message + " " + HyperLink;
        }
    }

    public interface IQueryTimeoutTarget
    {
        void RegisterTimeoutReporter(Action<MessageWithHyperLink> reporter);
    }

    /// <summary>
    /// Tells the registered reporters that a query was interrupted.
    /// </summary>
    public class QueryTimeoutTarget : IQueryTimeoutTarget
    {
        private readonly List<Action<MessageWithHyperLink>> _reporters = new List<Action<MessageWithHyperLink>>();

        public void RegisterTimeoutReporter(Action<MessageWithHyperLink> reporter)
        {
            _reporters.Add(reporter);
        }

        public void ReportTimeout(MessageWithHyperLink message)
        {
            foreach (var reporter in _reporters)
            {
                reporter(message);
            }
        }
    }

    public interface ITelemetryLimitedService
    {
        void TrackPageView(string name, IDictionary<string, string> properties);

        void TrackLimitedQuantityPageView(string name, int quantity, IDictionary<string, string> properties);
    }

    /// <summary>
    /// The shell's usage telemetry: keeps the page views tracked; a limited page view is kept at
    /// most as many times per name as its quantity allows.
    /// </summary>
    public class TelemetryLimitedService : ITelemetryLimitedService
    {
        public List<(string Name, IDictionary<string, string> Properties)> PageViews { get; } = new List<(string Name, IDictionary<string, string> Properties)>();

        public void TrackPageView(string name, IDictionary<string, string> properties)
        {
            PageViews.Add((name, properties));
        }

        public void TrackLimitedQuantityPageView(string name, int quantity, IDictionary<string, string> properties)
        {
            if (PageViews.Count(v => v.Name == name) < quantity)
            {
                TrackPageView(name, properties);
            }
        }
    }

    public interface ITelemetryServiceParameters
    {
        bool IsEnabled { get; }
    }

    public class TelemetryServiceParameters : ITelemetryServiceParameters
    {
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// How many page views of a kind the telemetry keeps.
    /// </summary>
    public static class TelemetryPageViewDataType
    {
        public const int TurnoversLastAnalyticalLevel = 100;
    }

    /// <summary>
    /// How many page views the telemetry keeps for a kind of use.
    /// </summary>
    public static class TelemetryParameterLimit
    {
        public const int OpenPosition = 100;

        public const int InteroperationWithOtherComponents = 50;
    }
}
