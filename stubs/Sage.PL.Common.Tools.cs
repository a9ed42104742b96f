// Stand-in for the host shell's tools (Sage.PL.Common.Tools): the AutoMapper set-up from the
// modules' profiles, the program date provider in use, the application settings, the registration
// of validators, the UI synchronization context and the text of an exception for the user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using AutoMapper;

namespace Sage.PL.Common.Tools
{
    public static class AutoMapperRegistrar
    {
        /// <summary>
        /// A mapper with the AutoMapper profiles of the assemblies the given types belong to.
        /// </summary>
        public static IMapper Configure(Type[] types)
        {
            var assemblies = types.Select(t => t.Assembly).Distinct().ToArray();
            return new MapperConfiguration(cfg => cfg.AddMaps(assemblies)).CreateMapper();
        }
    }

    /// <summary>
    /// Keeps the date provider the program's dates come from.
    /// </summary>
    public static class CurrentProgramDateOperator
    {
        public static object DateProvider { get; private set; }

        public static void Register(object dateProvider)
        {
            DateProvider = dateProvider;
        }
    }

    public interface IAppSettingsProvider
    {
        bool UseMetadataFormCache { get; }

        T Get<T>(string key);
    }

    /// <summary>
    /// The application settings the host was given; a setting it does not have gives the default.
    /// </summary>
    public class AppSettingsProvider : IAppSettingsProvider
    {
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public bool UseMetadataFormCache
        {
            get { return Get<bool>(nameof(UseMetadataFormCache)); }
        }

        public T Get<T>(string key)
        {
            return Settings.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : default(T);
        }
    }

    public interface IFluentValidationRegistrationService
    {
        void RegisterValidatorsFromAssembly(Assembly assembly);
    }

    /// <summary>
    /// Keeps the assemblies the host takes its validators from.
    /// </summary>
    public class FluentValidationRegistrationService : IFluentValidationRegistrationService
    {
        public List<Assembly> Assemblies { get; } = new List<Assembly>();

        public void RegisterValidatorsFromAssembly(Assembly assembly)
        {
            Assemblies.Add(assembly);
        }
    }

    public interface ISynchronizationContextHelper
    {
        void EnsureUISynchronizationContext();
    }

    /// <summary>
    /// Gives the calling thread the UI dispatcher's synchronization context when it has none.
    /// </summary>
    public class SynchronizationContextHelper : ISynchronizationContextHelper
    {
        public void EnsureUISynchronizationContext()
        {
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
            }
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception's message, cut to maxLength characters when it is longer.
        /// </summary>
        public static string GetMessage(this Exception exception, int maxLength = int.MaxValue)
        {
            return Cut(exception.Message, maxLength);
        }

        /// <summary>
        /// The messages of the exception and of its inner exceptions, one a line, cut to maxLength
        /// characters when longer.
        /// </summary>
        public static string GetAllMessages(this Exception exception, int maxLength = int.MaxValue)
        {
            var messages = new List<string>();
            for (var e = exception; e != null; e = e.InnerException)
            {
                messages.Add(e.Message);
            }

            return Cut(string.Join(Environment.NewLine, messages), maxLength);
        }

        private static string Cut(string text, int maxLength)
        {
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }
    }
}
